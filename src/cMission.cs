/*
 * Builds the rules and enemy waves of one mission from a level index. The constructor creates six
 * monster slots, turns that level's spawn percentages into a weighted list, picks the mission
 * type, wave count, timer and kill target, writes the briefing text, sets the reward and generates
 * wave 0. These steps run in that order because each reads what the earlier ones set: waves need
 * the weighted list and slots, and the briefing needs the type and kill target. next then advances
 * the index and rolls a fresh random wave, while the slots keep their spawn-point state across
 * waves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cMission {
	
	/// <summary>
	/// eWAVES is the default; the other types are assigned to specific levels in
	/// setMissionBaseParam.
	/// </summary>
	public enum eMissionType {
		eWAVES  = 0,
		eTIME = 1,
		eKILLMOBS = 2,
		eKILLSPECIAL = 3,
	}

	public eMissionType m_type;
	public string m_missionObjectivities;
	public string m_newEnemyDescription;
	public string m_newEnemyIconName;
	public int    m_missionReward;
	/// <summary>
	/// Length of a timed mission in seconds, computed for every level even when the type is not
	/// eTIME.
	/// </summary>
	public float  m_timeTimeMode;
	/// <summary>
	/// Index into m_ms of the target monster; set only for eKILLSPECIAL levels and left at 0
	/// otherwise.
	/// </summary>
	int    m_monsterIDForSpecialKill;
	/// <summary>
	/// For eKILLSPECIAL this holds the special-monster target instead of the general kill count.
	/// </summary>
	public int    m_numMonstersToKill;
	int m_level;
	cMonsterSlot [] m_ms;


	// monsters id
	enum eMonsterType {
		/// <summary>
		/// Values 0 to 5 index both m_ms and the probs array, and Soldier1 as the last value sets
		/// the loop bound in createMonstersProbabilityList.
		/// </summary>
		eZombieCrownd = 0,
		eZombie1 = 1,
		eMutant1 = 2,
		eMutant2 = 3,
		Dog1 = 4,
		Soldier1 = 5,
	}

	/// <summary>
	/// Each monster id repeated by its percentage, 100 entries in all for levels 0 and up, so a
	/// uniform pick follows the level's odds.
	/// </summary>
	List <int> m_monstersList;
	/// <summary>
	/// Starts at -1 before the first wave; the constructor's call to next makes it 0.
	/// </summary>
	int m_currentWave;
	int m_numWaves;
	cEnemyWave m_wave;
	public  cMission(int level) {
		m_type = eMissionType.eWAVES;
		m_newEnemyIconName = string.Empty;
		m_missionObjectivities = string.Empty;
		m_newEnemyDescription = string.Empty;
		
		m_level = level;

		// init monsters
		m_ms = new cMonsterSlot[6];
		m_ms[(int)eMonsterType.eZombieCrownd] = new cMonsterSlot("ZombieCrowd", (int)eMonsterType.eZombieCrownd, "Walking Dead");
		m_ms[(int)eMonsterType.eZombie1] = new cMonsterSlot("Zombie1", (int)eMonsterType.eZombie1, "Butcher");
		m_ms[(int)eMonsterType.eMutant1] = new cMonsterSlot("Mutant1", (int)eMonsterType.eMutant1, "Big Boss");
		m_ms[(int)eMonsterType.eMutant2] = new cMonsterSlot("Mutant2", (int)eMonsterType.eMutant2, "Unknown Horror");
		m_ms[(int)eMonsterType.Dog1] = new cMonsterSlot("Dog1", (int)eMonsterType.Dog1, "Hound");
		m_ms[(int)eMonsterType.Soldier1] = new cMonsterSlot("Soldier1", (int)eMonsterType.Soldier1, "Mad Scout");

		// set parameters
		createMonstersProbabilityList(m_level);
		setMissionBaseParam(level);
		setMissionDesc(level);

		//
		m_missionReward = 500 + level*50;

		// Starting at -1 lets next produce wave 0 and its monsters at once, so getCurrentWave has
		// a wave as soon as the constructor returns.
		m_currentWave = -1;
		next();
	}

	public cEnemyWave getCurrentWave() {
		return m_wave;
	}

	//
	public void next() {
		m_currentWave++;
		m_wave = generateWave(m_level, m_currentWave);
	}
	/// <summary>
	/// Only rewinds the index; m_wave keeps the last generated wave until next runs again, which
	/// then generates wave 0.
	/// </summary>
	public void reset() {
		m_currentWave = -1;
	}

	public int getCurrentWaveIndex() {
		return m_currentWave;
	}

	public int getNumWaves() {
		return m_numWaves;
	}

	/// <summary>
	/// Returns "none" for any type other than eKILLSPECIAL.
	/// </summary>
	public string getSpecialMonsterUserName() {
		if(m_type == eMissionType.eKILLSPECIAL) {
			return m_ms[m_monsterIDForSpecialKill].m_nameForUser;
		}
		
		return "none";
	}

	public string getSpecialMonsterPrefabName() {
		if(m_type == eMissionType.eKILLSPECIAL) {
			// Appends "(Clone)", the suffix Unity gives objects made with Instantiate, so the
			// result can be compared with the names of spawned instances.
			return m_ms[m_monsterIDForSpecialKill].m_monsterName + "(Clone)";
		}
		
		return "none";
	}
	

	//
	private cEnemyWave generateWave(int level, int wave) {
		cEnemyWave wv = new cEnemyWave();
		int numMonsters = setNumMonstersInWave(level, wave);
		for(int i = 0; i < numMonsters; i++) {
			// Each monster is drawn independently with a uniform index into m_monstersList, so ids
			// come up at the level's percentages; e.g. at level 2 about 80 of 100 draws are
			// ZombieCrowd. Every monster is added with a delay of 1.
			int monsterID = m_monstersList[UnityEngine.Random.Range(0, m_monstersList.Count)];
			m_ms[monsterID].addToWave(wv, 1);
		}

		return wv;
	}


	private void setMissionBaseParam(int level) {
		// Types come from two if-chains over separate levels: 3, 7, 11, 15, 23 and 27 are timed;
		// 5, 13, 17, 21 and 25 are kill-count; 4, 9, 19 and 29 target Dog1, Soldier1, Mutant1 and
		// Mutant2; every other level stays eWAVES.
		m_type = eMissionType.eWAVES;
		if(level == 3) {
			m_type = eMissionType.eTIME;
		} else if(level == 4) {
			m_type = eMissionType.eKILLSPECIAL;
			m_monsterIDForSpecialKill = (int)eMonsterType.Dog1;
		} else if(level == 5) {
			m_type = eMissionType.eKILLMOBS;
		}

		if(level == 7) {
			m_type = eMissionType.eTIME;
		} else if(level == 9) {
			m_type = eMissionType.eKILLSPECIAL;
			m_monsterIDForSpecialKill = (int)eMonsterType.Soldier1;
		} else if(level == 11) {
			m_type = eMissionType.eTIME;
		} else if(level == 13) {
			m_type = eMissionType.eKILLMOBS;
		} else if(level == 15) {
			m_type = eMissionType.eTIME;
		} else if(level == 17) {
			m_type = eMissionType.eKILLMOBS;
		} else if(level == 19) {
			m_type = eMissionType.eKILLSPECIAL;
			m_monsterIDForSpecialKill = (int)eMonsterType.eMutant1;
		} else if(level  == 21 || level == 25) {
			m_type = eMissionType.eKILLMOBS;
		} else if(level  == 23 || level == 27) {
			m_type = eMissionType.eTIME;
		} else if(level == 29) {
			m_type = eMissionType.eKILLSPECIAL;
			m_monsterIDForSpecialKill = (int)eMonsterType.eMutant2;
		} 

		// set num waves
		m_numWaves = setNumWaves(level);
		m_timeTimeMode = setTimeInTimeMode(level);

		// set num monsters to kill to pass mission
		m_numMonstersToKill = setNumMonstersToKill(level);

		// set num monsters to kill for eKILLSPECIAL mission
		if(m_type == eMissionType.eKILLSPECIAL)
			m_numMonstersToKill = setNumMonstersToKillSpecial(level);
	}

	/// <summary>
	/// Levels 0, 1 and 2 get 2, 3 and 4 waves; 3-9 get 5, 10-19 get 6, 20-29 get 7 and 30-39 get 8,
	/// while 40 and above, as well as negative levels, reach the final else and get 10.
	/// </summary>
	private int setNumWaves(int level) {
		int numWaves = 1;
		if(level == 0) {
			numWaves = 2;
		} else if(level == 1) {
			numWaves = 3;
		} else if(level == 2) {
			numWaves = 4;
		} else if(level >=3 && level < 10) {
			numWaves = 5;
		} else if(level >= 10 && level < 15) {
			numWaves = 6;
		} else if(level >= 15 && level < 20) {
			numWaves = 6;
		} else if(level >= 20 && level < 25) {
			numWaves = 7;
		} else if(level >= 25 && level < 30) {
			numWaves = 7;
		} else if(level >= 30 && level < 35) {
			numWaves = 8;
		} else if(level >= 35 && level < 40) {
			numWaves = 8;
		} else { // >= 40
			numWaves = 10;
		}

		return numWaves;
	}

	private float setTimeInTimeMode(int level) {
		float t = 3; // time in minutes

		// Levels 0 to 2 match none of these ranges and fall into the final else, so they get 8
		// minutes rather than the initial 3; e.g. level 12 gives 5*60 = 300 seconds.
		if(level >=3 && level < 10) {
			t = 4f;
		} else if(level >= 10 && level < 15) {
			t = 5f;
		} else if(level >= 15 && level < 20) {
			t = 5.5f;
		} else if(level >= 20 && level < 25) {
			t = 6f;
		} else if(level >= 25 && level < 30) {
			t = 6.5f;
		} else if(level >= 30 && level < 35) {
			t = 7f;
		} else if(level >= 35 && level < 40) {
			t = 7.5f;
		} else { // >= 40
			t = 8f;
		}

		return t*60; // return value in seconds
	}
	
	private int setNumMonstersInWave(int level, int waveIndex) {
		int numMonsters = 1;
		
		if(level == 0 || level == 1) {
			// Random.Range with int arguments excludes the upper bound, so this gives 15 to 20
			// monsters; the later branches give 21-25 or 17-21, and levels 15 and up, along with
			// any negative level, use 21-25.
			numMonsters = UnityEngine.Random.Range(15, 21);
		} else if(level == 2 || level == 3) {
			numMonsters = UnityEngine.Random.Range(21, 26);
		} else if(level == 4) {
			numMonsters = UnityEngine.Random.Range(21, 26);
		} else if(level == 5 || level == 6) {
			numMonsters = UnityEngine.Random.Range(17, 22);
		} else if(level >= 7 && level < 15) {
			numMonsters = UnityEngine.Random.Range(17, 22);
		} else {  //>= 15
			numMonsters = UnityEngine.Random.Range(21, 26);
		}
		
		return numMonsters;
	}

	private int setNumMonstersToKill(int level) {
		int num = 1;
		// Rises in bands of five levels from 50 to 200; 20-29 both give 150, and 35 and up give
		// 200. A negative level also falls through to 200.
		if(level >=0 && level < 5) {
			num = 50;
		} else if(level >= 5 && level < 10) {
			num = 75;
		} else if(level >= 10 && level < 15) {
			num = 100;
		} else if(level >= 15 && level < 20) {
			num = 125;
		} else if(level >= 20 && level < 25) {
			num = 150;
		} else if(level >= 25 && level < 30) {
			num = 150; 
		} else if(level >= 30 && level < 35) {
			num = 175;
		} else if(level >= 35 && level < 40) {
			num = 200;
		} else {
			num = 200;
		}

		return num;
	}

	private int setNumMonstersToKillSpecial(int level) {
		int num = 1;

		// e.g. level 4 gives 3, level 9 gives 5, and levels 19 and 29 give 10.
		if(level >=0 && level < 5) {
			num = 3;
		} else if(level >= 5 && level < 10) {
			num = 5;
		} else if(level >= 10 && level < 15) {
			num = 7;
		} else if(level >= 15 && level < 20) {
			num = 10;
		} else if(level >= 20 && level < 25) {
			num = 10;
		} else if(level >= 25 && level < 30) {
			num = 10;
		} else if(level >= 30 && level < 35) {
			num = 12;
		} else if(level >= 35 && level < 40) {
			num = 15;
		} else { // more then 40
			num = 15;
		}

		return num;
	}

	private void createMonstersProbabilityList(int level) {
		int [] probs = new int [6];


		// Each row of percentages sums to 100, e.g. level 4 is 70 + 20 + 10 for Dog1. A negative
		// level matches no branch, which leaves every entry 0 and the list empty.
		if(level == 0 || level == 1) {   //100%         0%         0%         0%              0%                  0%
			probs[(int)eMonsterType.eZombieCrownd] = 100; probs[(int)eMonsterType.eZombie1] = 0; probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 0; probs[(int)eMonsterType.Soldier1] = 0;
		} else if(level == 2) {   //80%          20%        0%         0%              0%                  0%
			probs[(int)eMonsterType.eZombieCrownd] = 80;  probs[(int)eMonsterType.eZombie1] = 20;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 0; probs[(int)eMonsterType.Soldier1] = 0;
		} else if(level == 3) {   //75%          25%        0%         0%              0%                  0%
			probs[(int)eMonsterType.eZombieCrownd] = 75;  probs[(int)eMonsterType.eZombie1] = 25;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 0; probs[(int)eMonsterType.Soldier1] = 0;
		} else if(level == 4) {   //70%          20%        0%         0%              10%                 0%
			probs[(int)eMonsterType.eZombieCrownd] = 70; probs[(int)eMonsterType.eZombie1] = 20;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 10; probs[(int)eMonsterType.Soldier1] = 0;
		} else if(level == 5 || level == 6) {  //60%         30%        0%         0%              10%                 0%
			probs[(int)eMonsterType.eZombieCrownd] = 60; probs[(int)eMonsterType.eZombie1] = 30;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 10; probs[(int)eMonsterType.Soldier1] = 0;
		} else if(level == 7 || level == 8) {  //60%         25%        0%         0%              15%                 0%
			probs[(int)eMonsterType.eZombieCrownd] = 60; probs[(int)eMonsterType.eZombie1] = 25;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 15; probs[(int)eMonsterType.Soldier1] = 0;
		} else if(level == 9) {  //60%         25%        0%         0%               5%                 10%
			probs[(int)eMonsterType.eZombieCrownd] = 60; probs[(int)eMonsterType.eZombie1] = 25;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 5; probs[(int)eMonsterType.Soldier1] = 10;
		} else if(level >= 10 && level < 15) {  //60%         20%        0%         0%              10%                 10%
			probs[(int)eMonsterType.eZombieCrownd] = 60; probs[(int)eMonsterType.eZombie1] = 20;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 10; probs[(int)eMonsterType.Soldier1] = 10;
		} else if(level >= 15 && level < 19) {  //50%        30%        0%         0%              10%                 10%
			probs[(int)eMonsterType.eZombieCrownd] = 50; probs[(int)eMonsterType.eZombie1] = 30;  probs[(int)eMonsterType.eMutant1] = 0; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 10; probs[(int)eMonsterType.Soldier1] = 10;
		} else if(level == 19) {  //40%             25%        10%        0%              15%                 10%
			probs[(int)eMonsterType.eZombieCrownd] = 40; probs[(int)eMonsterType.eZombie1] = 25;  probs[(int)eMonsterType.eMutant1] = 10; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 15; probs[(int)eMonsterType.Soldier1] = 10;
		} else if(level >= 20 && level < 29) {  //40%        35%        5%         0%              15%                 5%
			probs[(int)eMonsterType.eZombieCrownd] = 40; probs[(int)eMonsterType.eZombie1] = 35;  probs[(int)eMonsterType.eMutant1] = 5; probs[(int)eMonsterType.eMutant2] = 0;  probs[(int)eMonsterType.Dog1] = 15; probs[(int)eMonsterType.Soldier1] = 5;
		} else if(level == 29) {  //35%         25%        5%         10%            15%                 10%
			probs[(int)eMonsterType.eZombieCrownd] = 35; probs[(int)eMonsterType.eZombie1] = 25;  probs[(int)eMonsterType.eMutant1] = 5; probs[(int)eMonsterType.eMutant2] = 10;  probs[(int)eMonsterType.Dog1] = 15; probs[(int)eMonsterType.Soldier1] = 10;
		} else if(level >= 30 && level < 39) {  //30%       35%        5%         10%             15%                 5%
			probs[(int)eMonsterType.eZombieCrownd] = 30; probs[(int)eMonsterType.eZombie1] = 35;  probs[(int)eMonsterType.eMutant1] = 5; probs[(int)eMonsterType.eMutant2] = 10;  probs[(int)eMonsterType.Dog1] = 15; probs[(int)eMonsterType.Soldier1] = 5;
		} else if(level >= 39) {      //0%          53%        7%        15%             15%                  10%
			probs[(int)eMonsterType.eZombieCrownd] = 0; probs[(int)eMonsterType.eZombie1] = 53;  probs[(int)eMonsterType.eMutant1] = 7; probs[(int)eMonsterType.eMutant2] = 15;  probs[(int)eMonsterType.Dog1] = 15; probs[(int)eMonsterType.Soldier1] = 10;
		}

		//
		m_monstersList = new List<int>();
		// Appends id i probs[i] times; e.g. level 9 gives 60 zeros, 25 ones, 5 fours and 10 fives,
		// and an id at 0% never appears.
		for(int i = 0; i < (int)(eMonsterType.Soldier1+1); i++)  {
			for(int j = 0; j < probs[i]; j++) {
				m_monstersList.Add(i);
			}
		}
	}
	
	private void setMissionDesc(int level) {
		// Only levels that open the story or bring a new monster get fixed text; the icon name
		// stays empty where no new enemy is shown.
		if(level == 0) {
			m_missionObjectivities = "The disaster has turned people into zombies.\nThe survivors are hiding in the shelters.";
			m_newEnemyIconName     = "ico_ZombieCrowd";
			m_newEnemyDescription  = "Walking dead. They are weak and vulnerable, but always attack in huge crowd.";
		} else if(level == 1) {
			m_missionObjectivities = "When zombies force through the barricades they attack our people and damage the shelter.\nIf barricades will be broken the shelter become defenseless and all survivors will die.";
			m_newEnemyIconName     = string.Empty;
			m_newEnemyDescription  = string.Empty;
		} else if(level == 2) {
			m_missionObjectivities = "Our scouts detected a huge crowd of zombies near the shelter.";
			m_newEnemyIconName     = "ico_Zombie1";
			m_newEnemyDescription  = "Butchers. They are stronger and faster than other zombies.";
		} else if(level == 3) {
			m_missionObjectivities = "Our main forces are far from shelter, but huge crowd of monsters are near and ready to attack us.";
			m_newEnemyIconName     = string.Empty;
			m_newEnemyDescription  = string.Empty;
		} else if(level == 4) {
			m_missionObjectivities = "The disease struck the animals. Zombie Hounds make impossible exploration the nearby area!";
			m_newEnemyIconName     = "ico_Dog1";
			m_newEnemyDescription  = "Zombie Hounds. Very fast and dangerous creatures.";
		} else if(level == 9) {
			m_missionObjectivities = "Some of our scouts transform to zombies and attacks our shelter.";
			m_newEnemyIconName     = "ico_Soldier1";
			m_newEnemyDescription  = "Mad Scout. Armed with a firearm. Destroy them first.";
		} else if(level == 19) {
			m_missionObjectivities = "Huge monsters came to attack our shelter. Be ready to destroy them all.";
			m_newEnemyIconName     = "ico_Mutant1";
			m_newEnemyDescription  = "'Big Boss'. Huge and armored monster. Use rifle and aim to the head!";
		} else if(level == 29) {
			m_missionObjectivities = string.Empty;
			m_newEnemyIconName     = "ico_Mutant2";
			m_newEnemyDescription  = "Unknown Horror. Strong and dangerous creature.";
		} else {
			m_missionObjectivities = string.Empty;
			m_newEnemyIconName     = string.Empty;
			m_newEnemyDescription  = string.Empty;
		}

		// Appends the goal line from the type and kill target already set, e.g. level 13 adds
		// "Kill 100 monsters!" and level 4 adds "Kill 3 Hounds".
		if(m_type == eMissionType.eWAVES) {
			m_missionObjectivities += "\nSave our shelter from zombies attack!";
		} else if(m_type == eMissionType.eTIME) {
			m_missionObjectivities += "\nHold the position until reinforcements!";
		} else if (m_type == eMissionType.eKILLMOBS) {
			m_missionObjectivities += "\nKill " + m_numMonstersToKill + " monsters!";
		} else if(m_type == eMissionType.eKILLSPECIAL) {
			m_missionObjectivities += "\nKill " + m_numMonstersToKill + " " + m_ms[m_monsterIDForSpecialKill].m_nameForUser + "s";
		}
	}
}
