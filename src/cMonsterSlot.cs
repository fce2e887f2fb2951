/*
 * Describes one monster type for wave building: its prefab name, its display name and the spawn
 * points it may use. addToWave picks a spawn point at random and adds the monster to a cEnemyWave.
 * With m_isNeverRepeatSpawn, the chosen point is removed from m_avSpawns and the list is refilled
 * from m_spawns once it is empty, so no point is reused until all have been used. The slot lives
 * as long as its cMission, so this cycle carries across waves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cMonsterSlot {

	public string m_monsterName;
	int m_id;

	List<string> m_spawns;
	List<string> m_avSpawns;
	bool m_isNeverRepeatSpawn;

	public string   m_nameForUser; // user friendly name

	public cMonsterSlot(string monsterName, int id, string nameForUser) {
		m_monsterName = monsterName;
		m_nameForUser = nameForUser;
		m_id          = id;
		init();
	}

	//
	public void addToWave(cEnemyWave w, float delay) {
		// Without the no-repeat flag, the full list is used directly and nothing is removed, so
		// points may repeat.
		if(!m_isNeverRepeatSpawn) {
			m_avSpawns = m_spawns;
		}

		// e.g. ZombieCrowd has four points: four calls use each once in random order, and the
		// fifth call refills the list.
		if(m_avSpawns.Count == 0) {
			m_avSpawns = new List<string>();
			for(int i = 0; i  < m_spawns.Count; i++) {
				m_avSpawns.Add(m_spawns[i]);
			}
		}

		int spawnId     = UnityEngine.Random.Range(0, m_avSpawns.Count);
		string spawnName = m_avSpawns[spawnId];
		if(m_isNeverRepeatSpawn) {
			m_avSpawns.RemoveAt(spawnId);
		}
		
		if(m_monsterName == "ZombieCrowd") {
			int numZombs = 1;
			// numZombs is 1, so one of three zombie prefab names is chosen with the caller's
			// delay; the 0.5 s delay would apply only to further zombies.
			string [] zombs = new string [] {"ZombieMale1", "ZombieFat1", "ZombieFemale1"};

			float d = delay;
			for(int i = 0; i < numZombs; i++) {
				string zName = zombs[UnityEngine.Random.Range(0, zombs.Length)];
				w.addMonster(zName, spawnName, d);
				d = 0.5f;
			}
		} else {
			w.addMonster(m_monsterName, spawnName, delay);
		}
	}

	private void init() {
		m_isNeverRepeatSpawn = false;
		m_spawns = new List<string>();
		m_avSpawns = new List<string>();
			// common spawn places for monsters
		if(m_monsterName == "ZombieCrowd") {
			m_spawns.Add("n_Van");
			m_spawns.Add("n_PitLeft");
			m_spawns.Add("n_PitRight");
			m_spawns.Add("m_HouseCentral");
			m_isNeverRepeatSpawn = true;
		} else if(m_monsterName == "Zombie1") {
			m_spawns.Add("n_Van");
			m_spawns.Add("n_PitLeft");
			m_spawns.Add("n_PitRight");
			m_spawns.Add("m_HouseCentral");
			m_isNeverRepeatSpawn = true;
		} else if(m_monsterName == "Dog1") {
			m_spawns.Add("f_HillLeft");
			m_spawns.Add("f_HillRight");
			m_spawns.Add("f_TruckOnHill");
			m_spawns.Add("f_TruckOnHill2");
			m_spawns.Add("m_HouseCentral");
			m_isNeverRepeatSpawn = true;
		} else if(m_monsterName == "Soldier1") {
			m_spawns.Add("f_HillLeft");
			m_spawns.Add("f_HillRight");
			m_spawns.Add("f_TruckOnHill");
			m_spawns.Add("f_TruckOnHill2");
			m_spawns.Add("m_HouseCentral");
			m_spawns.Add("n_PitLeft");
			m_spawns.Add("n_PitRight");
			m_isNeverRepeatSpawn = true;
		} else if(m_monsterName == "Mutant1") {
			m_spawns.Add("f_TruckOnHill");
			m_spawns.Add("f_TruckOnHill2");
			m_isNeverRepeatSpawn = true;
		} else if(m_monsterName == "Mutant2") {
			m_spawns.Add("n_PitLeft");
			m_spawns.Add("n_PitRight");
			m_spawns.Add("m_HouseCentral");
			m_spawns.Add("f_TruckOnHill");
			m_spawns.Add("f_TruckOnHill2");
			m_spawns.Add("f_HillLeft");
			m_spawns.Add("f_HillRight");
			m_isNeverRepeatSpawn = true;
		}
	}
}
