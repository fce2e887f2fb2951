/*
 * xUnit checks of the game rules, from pure objects up to whole scenes. cMission is built from a
 * level number and asked for its goals and waves. cEnemyWave and cMonsterSlot are stepped by hand
 * to check their order, spawn points and delays. The scene tests use the start, run and sees
 * helpers from cGameTests and share the static cEngine state, so each one sets that state first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static cGameTests;

/// <summary>
/// The rules that the jobs rest on: missions, waves, spawn points, delays and buttons.
/// </summary>
public class cRulesTests {

	[Theory]
	[InlineData(0, cMission.eMissionType.eWAVES, 2, 480, 50, "none")]
	[InlineData(1, cMission.eMissionType.eWAVES, 3, 480, 50, "none")]
	[InlineData(2, cMission.eMissionType.eWAVES, 4, 480, 50, "none")]
	[InlineData(3, cMission.eMissionType.eTIME, 5, 240, 50, "none")]
	[InlineData(4, cMission.eMissionType.eKILLSPECIAL, 5, 240, 3, "Hound")]
	[InlineData(5, cMission.eMissionType.eKILLMOBS, 5, 240, 75, "none")]
	[InlineData(9, cMission.eMissionType.eKILLSPECIAL, 5, 240, 5, "Mad Scout")]
	[InlineData(10, cMission.eMissionType.eWAVES, 6, 300, 100, "none")]
	[InlineData(19, cMission.eMissionType.eKILLSPECIAL, 6, 330, 10, "Big Boss")]
	[InlineData(25, cMission.eMissionType.eKILLMOBS, 7, 390, 150, "none")]
	[InlineData(29, cMission.eMissionType.eKILLSPECIAL, 7, 390, 10, "Unknown Horror")]
	[InlineData(40, cMission.eMissionType.eWAVES, 10, 480, 200, "none")]
	public void missionTypeAndGoalsFollowTheLevel(int level, cMission.eMissionType type, int waves, float time, int kills, string special) {
		cMission m = new cMission(level);
		// The goals are compared as one tuple, so a failing level shows all five values at once.
		Assert.Equal((type, waves, time, kills, special), (m.m_type, m.getNumWaves(), m.m_timeTimeMode, m.m_numMonstersToKill, m.getSpecialMonsterUserName()));
		// Only special-kill missions are checked for the objective text. For example, level 4 must
		// end with "\nKill 3 Hounds".
		if(type == cMission.eMissionType.eKILLSPECIAL) {
			Assert.EndsWith("\nKill " + kills + " " + special + "s", m.m_missionObjectivities);
		}
	}

	[Theory]
	[InlineData(0, 15, 20, "ZombieFat1 ZombieFemale1 ZombieMale1")]
	[InlineData(2, 21, 25, "Zombie1 ZombieFat1 ZombieFemale1 ZombieMale1")]
	[InlineData(5, 17, 21, "Dog1 Zombie1 ZombieFat1 ZombieFemale1 ZombieMale1")]
	[InlineData(39, 21, 25, "Dog1 Mutant1 Mutant2 Soldier1 Zombie1")]
	public void wavesHoldTheLevelsMonsters(int level, int min, int max, string kinds) {
		cMission m = new cMission(level);
		HashSet<string> seen = new HashSet<string>();
		// Steps through 40 waves in a row with m.next(), and seen gathers the monster kinds of all
		// of them.
		for(int i = 0; i < 40; i++, m.next()) {
			cEnemyWave w = m.getCurrentWave();
			int count = 0;
			// A do-while loop is used because next() returns true only once the wave is past its
			// last monster. The last monster is still counted before the loop ends.
			do {
				seen.Add(w.getCurrentMonster());
				count++;
			} while(!w.next());
			Assert.InRange(count, min, max);
		}
		// Ordinal sorting gives a fixed order for the expected kind list.
		Assert.Equal(kinds, string.Join(" ", seen.OrderBy(k => k, System.StringComparer.Ordinal)));
	}

	[Fact]
	public void monsterSlotUsesEachSpawnPointOnceARound() {
		// Ten calls add ten Dog1 entries, which is two full rounds over the five spawn points
		// checked below.
		cMonsterSlot slot = new cMonsterSlot("Dog1", 4, "Hound");
		cEnemyWave w = new cEnemyWave();
		for(int i = 0; i < 10; i++) {
			slot.addToWave(w, 1);
		}
		string [] points = { "f_HillLeft", "f_HillRight", "f_TruckOnHill", "f_TruckOnHill2", "m_HouseCentral" };
		for(int round = 0; round < 2; round++) {
			List<string> spawns = new List<string>();
			for(int i = 0; i < 5; i++, w.next()) {
				Assert.Equal("Dog1", w.getCurrentMonster());
				spawns.Add(w.getCurrentSpawn());
			}
			Assert.Equal(points, spawns.OrderBy(s => s, System.StringComparer.Ordinal));
		}
	}

	[Fact]
	public void enemyWaveWaitsEachDelayAndEnds() {
		// Resets the engine and sets a frame of 0.3 so that the delay checks below are repeatable.
		cEngine.reset();
		cEngine.frame(0.3f);
		cEnemyWave w = new cEnemyWave();
		w.addMonster("Dog1", "f_HillLeft", 0.5f);
		w.addMonster("Zombie1", "n_Van");
		// With 0.3 a frame, the first update is short of the 0.5 delay, and the second update
		// passes it.
		Assert.False(w.updateDelayBeforeSpawnNextMonster());
		Assert.True(w.updateDelayBeforeSpawnNextMonster());
		// next() returns false while a monster remains. The Zombie1 added without a delay is then
		// ready on its first update.
		Assert.False(w.next());
		Assert.True(w.updateDelayBeforeSpawnNextMonster());
		Assert.Equal(("Zombie1", "n_Van"), (w.getCurrentMonster(), w.getCurrentSpawn()));
		Assert.True(w.next());
	}

	[Fact]
	public void buttonWithoutReceiverIsIgnoredAndWithoutTargetCallsItsOwnObject() {
		start("MainMenu");
		// Clicking a button whose function has no receiver must change neither the scene, nor the
		// windows, nor the quit flag.
		new GameObject("butt_Nothing").AddComponent<cButton>().m_functionName = "onNothing";
		run("click butt_Nothing");
		sees("scene: MainMenu", "windows: MainMenu");
		Assert.False(cEngine.m_isQuit);
		// This button has no target, so onExit is called on the Menu object that holds it.
		GameObject.Find("Menu").AddComponent<cButton>().m_functionName = "onExit";
		run("click Menu");
		Assert.True(cEngine.m_isQuit);
	}

	[Fact]
	public void towerSoldiersCountAsTheTwoLeftForTheNextWave() {
		start("Level1", 1, p => p.m_upgrades[(int)cGlobal.eUPGRADES.Towers] = 0);
		run("click butt_Continue", "wait 21.5");
		// The NPC registry holds two more entries than the live monsters.
		Assert.Equal(monsters().Count + 2, UnityEngine.Object.FindObjectOfType<NPCRegistry>(true).Npcs.Count);
		// All monsters but one are killed, and the mission stays on wave 1.
		run("kill " + (monsters().Count - 1), "wait 2");
		sees("monsters: 1", "MissionProgress: Wave 1 of 2");
		run("kill 1", "wait 1.1");
		sees("monsters: 1", "MissionProgress: Final Wave!");
	}

	[Fact]
	public void replayingAnEarlierLevelKeepsTheLevelReached() {
		start("Level1", 2, p => p.level = 5);
		run("click butt_Continue", "key I", "wait 3.1");
		sees("windows: win_Completed");
		// New cProfile objects are used to read the level and cash after the win.
		Assert.Equal((5, 550), (new cProfile().level, new cProfile().cash));
	}
}
