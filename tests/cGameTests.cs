using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in and cGlobal are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each of the game's jobs, driven through the example's scenes and commands.
/// </summary>
public class cGameTests {

	/// <summary>
	/// A new profile, changed by the given setup and saved, then the scene at the given level.
	/// </summary>
	internal static void start(string scene, int level = 1, Action<cProfile> setup = null) {
		// DeleteAll also rewrites the file, so the new profile below reads only its defaults.
		PlayerPrefs.DeleteAll();
		cProfile profile = new cProfile();
		setup?.Invoke(profile);
		// Saved before the scene loads, so a cProfile read during the build sees the setup.
		profile.save();
		// Set before cExample.start, which does not touch cGlobal, so the load already sees it;
		// level 3 stores 2.
		cGlobal.m_currentLevelIndex = level - 1;
		cExample.start(scene);
	}

	internal static void run(params string [] commands) {
		foreach(string c in commands) {
			Assert.True(cExample.command(c), c);
		}
	}

	/// <summary>
	/// Each line is one of those that the example prints.
	/// </summary>
	internal static void sees(params string [] lines) {
		// With this leading newline and the trailing one from state(), an expected line matches
		// only whole: "monsters: 1" will not match "monsters: 12".
		string state = "\n" + cExample.state();
		foreach(string line in lines) {
			Assert.Contains("\n" + line + "\n", state);
		}
	}

	internal static string text(string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	internal static List<AI> monsters() {
		return cExample.monsters(Object.FindObjectOfType<NPCRegistry>(true));
	}

	static StringWriter console() {
		StringWriter w = new StringWriter();
		Console.SetError(w);
		return w;
	}

	[Fact]
	public void profileIsSavedAndLoaded() {
		PlayerPrefs.DeleteAll();
		cProfile p = new cProfile();
		// The two given upgrades, pistol and armor, default to 0 and sit at indices 0 and 4; the
		// rest read -1, not bought.
		Assert.Equal(new[] { 0, -1, -1, -1, 0, -1, -1, -1 }, p.m_upgrades);
		Assert.Equal(0, p.cash + p.level + p.m_ammo.Sum() + p.m_isAlreadyUsedShotgun + p.m_isAlreadyUsedAssault + p.m_isAlreadyUsedRifle);
		p.cash = 1200;
		p.level = 3;
		p.m_upgrades[1] = 1;
		p.m_ammo[2] = 40;
		p.m_isAlreadyUsedAssault = 1;
		p.save();
		cProfile q = new cProfile();
		// The second profile reads back through the PlayerPrefs cache that save() also wrote to
		// the file.
		Assert.Equal((1200, 3, 1, 40, 1), (q.cash, q.level, q.m_upgrades[1], q.m_ammo[2], q.m_isAlreadyUsedAssault));
	}

	[Fact]
	public void bootShowsTheLogoThenTheMainMenu() {
		start("Logo");
		sees("windows: win_LOGO");
		Assert.NotNull(cGlobal.m_weaponUpgrades);
		// The switch to the menu comes between 1.9 and 2.1 seconds of waiting.
		run("wait 1.9");
		sees("scene: Logo");
		run("wait 0.2");
		sees("scene: MainMenu");
	}

	[Fact]
	public void mainMenuStartsStatsAndExit() {
		StringWriter log = console();
		start("MainMenu");
		sees("windows: MainMenu");
		Transform cam = GameObject.Find("MenuCamera").transform;
		run("wait 0.9");
		// The menu camera is still at yaw 0 after 0.9 seconds and has turned by 1.4.
		Assert.Equal(0, cam.eulerAngles.y);
		run("wait 0.5");
		Assert.InRange(cam.eulerAngles.y, 165.1f, 185);
		run("click butt_MFG");
		Assert.Contains("Application.OpenURL http", log.ToString());
		run("click butt_Start");
		sees("scene: Level1");
		// A profile that has level 1 done sends Start to the Shop instead of Level1.
		start("MainMenu", 1, p => p.level = 1);
		run("click butt_Start");
		sees("scene: Shop");
		start("MainMenu");
		cGlobal.m_isExitFromMenu = false;
		run("click butt_Exit");
		Assert.True(cGlobal.m_isExitFromMenu && cEngine.m_isQuit);
	}

	[Fact]
	public void menuMusicOutlivesLoadsAndStopsInTheLevel() {
		start("Logo");
		AudioSource music = GameObject.Find("MenuMusicGlobalObject").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		run("wait 2.1");
		sees("scene: MainMenu");
		// The implicit bool is false for a destroyed object, so this shows the music outlived the
		// load.
		Assert.True(music && music.isPlaying);
		run("load Level1");
		Assert.True(music);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void introLoadsTheLevel() {
		start("Intro");
		run("wait 3.9");
		sees("scene: Intro");
		run("wait 0.2");
		sees("scene: Level1");
	}

	[Fact]
	public void briefingShowsTheMissionAndTheProfile() {
		start("Level1", 3, p => {
			p.cash = 700;
			p.m_upgrades[(int)cGlobal.eUPGRADES.Armor] = 1;
			p.m_upgrades[(int)cGlobal.eUPGRADES.Shotgun] = 1;
			// Towers at 0 counts as owned, so the towers show, while projector and barrels, left
			// at -1, stay hidden.
			p.m_upgrades[(int)cGlobal.eUPGRADES.Towers] = 0;
		});
		sees("windows: win_Mission", "Text_LevelNum: LEVEL: 3", "Text_NewEnemyHeader: NEW ENEMY",
			"Text_EnemyDesc: Butchers. They are stronger and faster than other zombies.");
		Assert.EndsWith("\nSave our shelter from zombies attack!", text("Text_Mission"));
		Assert.True(GameObject.Find("ico_Zombie1"));
		Assert.False(GameObject.Find("ico_ZombieCrowd"));
		Assert.False(GameObject.Find("BaseProjector") || GameObject.Find("BaseBarrels"));
		Assert.True(GameObject.Find("Towers"));
		WeaponBehavior [] w = Object.FindObjectOfType<cGame>(true).m_weapons;
		Assert.Equal((true, 14f, 10, 10), (w[1].haveWeapon, w[1].damage, w[1].bulletsPerClip, w[1].bulletsLeft));
		Assert.Equal((true, 0.01f, false), (w[0].haveWeapon, w[0].shotSpread, w[3].haveWeapon));
		run("click butt_Continue");
		// Health 200 matches getMaxArmor(1), the armor level set above; the bar prints 1 when
		// full.
		sees("windows: win_Game", "Cash: $700", "Health: 200 / 200", "HealthBar: 1");
		Assert.True(GameObject.Find("Player"));

		start("Level1", 2);
		Assert.Equal(string.Empty, text("Text_EnemyDesc") + text("Text_NewEnemyHeader"));
		Assert.False(GameObject.Find("ico_ZombieCrowd") || GameObject.Find("Towers"));
	}

	[Fact]
	public void waveMissionSpawnsWavesUntilWon() {
		start("Level1");
		run("click butt_Continue", "wait 3.5");
		sees("monsters: 3", "MissionProgress: Wave 1 of 2");
		foreach(AI ai in monsters()) {
			// each comes at its spawn point and goes for one of that point's targets
			string spawn = ai.m_specialTarget.name.Split("_target")[0];
			Assert.Equal(GameObject.Find(spawn).transform.position, ai.transform.position);
		}
		run("wait 18");
		// With all but one killed the wave does not advance; killing the last brings the final
		// wave within 1.1 seconds.
		run("kill " + (monsters().Count - 1), "wait 2");
		sees("monsters: 1", "MissionProgress: Wave 1 of 2");
		run("kill 1", "wait 1.1");
		sees("monsters: 1", "MissionProgress: Final Wave!");
		// kill 20 takes whatever is left; the completed window appears between 3 and 3.2 seconds
		// later.
		run("wait 20", "kill 20", "wait 3");
		sees("windows: win_Game");
		run("wait 0.2");
		sees("windows: win_Completed");
	}

	[Fact]
	public void timeMissionIsWonWhenTheTimeIsUp() {
		start("Level1", 4);
		run("click butt_Continue", "wait 1");
		// Minutes and seconds, zero padded; after 238.5 more seconds the clock reads zero.
		sees("MissionProgress: Time Left: 03 : 58");
		run("wait 238.5");
		sees("MissionProgress: Time Left: 00 : 00");
		run("wait 0.5", "wait 3.1");
		sees("windows: win_Completed");
	}

	[Fact]
	public void killMissionsAreWonAtTheirGoal() {
		start("Level1", 6);
		run("click butt_Continue", "wait 2", "kill 1");
		sees("MissionProgress: Killed Monsters 1 of 75");
		// Set directly so that one kill reaches the goal of 75 without spawning 74 monsters.
		cGlobal.m_monstersDestroyedOnLevel = 74;
		run("kill 1", "wait 3.1");
		sees("windows: win_Completed");

		start("Level1", 5);
		// The name includes "(Clone)", the form the kill command compares against.
		Assert.Equal("Dog1(Clone)", cGlobal.m_specialMonsterPrefabName);
		run("click butt_Continue", "wait 2");
		sees("MissionProgress: Killed Hound 0 of 3");
		cGlobal.m_specialMonstersDestroyedOnLevel = 3;
		run("wait 3.1");
		sees("windows: win_Completed");
	}

	[Fact]
	public void shelterIsHitAndTheMissionFails() {
		StringWriter log = console();
		start("Level1");
		run("click butt_Continue", "wait 3", "reach 1");
		// One reach removes that monster and takes 20 health, the NPCAttack damage set in
		// buildLevel1: 100 to 80.
		sees("monsters: 2", "Health: 80 / 100", "HealthBar: 0.8");
		Assert.Contains("AudioSource.PlayOneShot HitBase", log.ToString());
		Assert.Contains("FPSPlayer.showPainObject", log.ToString());
		// Ammo left in weapon 1 when the mission fails is expected in the saved m_ammo[1].
		Object.FindObjectOfType<cGame>(true).m_weapons[1].ammo = 30;
		// Four more reaches take the rest: 80 - 4 × 20 = 0.
		run("wait 2", "reach 4", "wait 2.9");
		sees("Health: 0 / 100", "windows: win_Game");
		run("wait 0.2");
		sees("windows: win_Failed", "cursor: None");
		Assert.EndsWith("TRY AGAIN!", text("Text_Reward"));
		Assert.Equal(30, new cProfile().m_ammo[1]);
		run("click butt_Continue");
		sees("scene: Shop");

		start("Level1");
		run("click butt_Continue", "key O", "wait 3.1");
		sees("windows: win_Failed");
	}

	[Fact]
	public void winPaysOutAndSaves() {
		start("Level1", 3, p => p.cash = 100);
		run("click butt_Continue", "wait 2", "kill 2", "key I", "wait 2.9");
		sees("windows: win_Game");
		run("wait 0.2");
		sees("windows: win_Completed", "cursor: None",
			"Text_Reward: Monsters Killed: 2 |  | Reward for Killing: $0 |  | Level Reward: $600 |  | TOTAL: $600 |  | ");
		cProfile p = new cProfile();
		// Cash 100 plus the total of 600 is saved as 700, with level 3 recorded as done.
		Assert.Equal((700, 3), (p.cash, p.level));
		run("click butt_Continue");
		sees("scene: Shop");
	}

	[Fact]
	public void pauseStopsTimeUntilResumedOrLeft() {
		start("Level1");
		run("click butt_Continue", "key P");
		sees("windows: win_Game, win_Pause", "time scale: 0", "cursor: None");
		run("wait 2");
		// With time scale 0 the engine's deltaTime is 0, so two seconds of frames spawn nothing.
		sees("monsters: 0");
		run("click butt_Continue");
		sees("windows: win_Game", "time scale: 1", "cursor: Locked");
		run("key Escape", "click butt_MainMenu");
		// Leaving from the pause menu brings time back to 1 in the new scene.
		sees("scene: MainMenu", "time scale: 1");
	}

	[Fact]
	public void hintsShowOncePerProfile() {
		start("Level1", 2, p => p.m_upgrades[(int)cGlobal.eUPGRADES.Shotgun] = 0);
		run("click butt_Continue", "wait 1.4");
		Assert.Equal(string.Empty, text("HelpMessage"));
		run("wait 0.2");
		// The hint appears between 1.4 and 1.6 seconds and is cleared five seconds later.
		Assert.Equal("Press button [2] to switch to the Shotgun.", text("HelpMessage"));
		run("wait 5");
		Assert.Equal(string.Empty, text("HelpMessage"));
		Assert.Equal(1, new cProfile().m_isAlreadyUsedShotgun);
		// cExample.start keeps PlayerPrefs, so the saved flag keeps the hint from showing again.
		cExample.start("Level1");
		run("click butt_Continue", "wait 2");
		Assert.Equal(string.Empty, text("HelpMessage"));

		start("Level1");
		run("click butt_Continue", "wait 2");
		Assert.Equal("Press 'R' or Right Mouse Button to reload weapon.", text("HelpMessage"));
		run("wait 5");
		Assert.Equal(string.Empty, text("HelpMessage"));
	}

	[Fact]
	public void headshotLabelTurnsRisesAndGoes() {
		start("Level1");
		run("click butt_Continue", "wait 2");
		// Read before the kill, whose destroy runs at the end of that frame.
		Vector3 pos = monsters()[0].transform.position;
		run("kill 1 head");
		GameObject label = GameObject.Find("Headshot(Clone)");
		Assert.Equal(pos, label.transform.position);
		run("turn 200", "wait 0.1");
		// The label takes the camera's yaw and rises; a second later it is destroyed, so its
		// implicit bool reads false.
		Assert.Equal(200, label.transform.eulerAngles.y);
		Assert.True(label.transform.position.y > pos.y);
		run("wait 1");
		Assert.False(label);
	}

	[Fact]
	public void gameCameraYawIsClamped() {
		start("Level1");
		run("click butt_Continue");
		Transform cam = GameObject.Find("GameCamera").transform;
		run("turn 90");
		// Yaw is held within 105 to 255: 90 is raised to 105, 300 lowered to 255, and 200 kept.
		Assert.Equal(105, cam.eulerAngles.y);
		run("turn 300");
		Assert.Equal(255, cam.eulerAngles.y);
		run("turn 200");
		Assert.Equal(200, cam.eulerAngles.y);
	}

	[Fact]
	public void hoveringAShopItemShowsItsPopup() {
		start("Shop");
		// Zeroed first so the 0.2 read after the hover comes from it; the Rifle's popup id is 3.
		cGlobal.m_timeShowPopUpInShop = 0;
		run("hover Rifle");
		Assert.Equal((0.2f, 3), (cGlobal.m_timeShowPopUpInShop, cGlobal.m_popupID));
	}

	[Fact]
	public void upgradeTablesGivePricesAndArmor() {
		cGlobal.init();
		Assert.Equal(700, cGlobal.getUpgradePrice((int)cGlobal.eUPGRADES.Pistol, 0));
		Assert.Equal(2500, cGlobal.getUpgradePrice((int)cGlobal.eUPGRADES.AssaultRifle, -1));
		Assert.Equal(10000, cGlobal.getUpgradePrice((int)cGlobal.eUPGRADES.Armor, 0));
		Assert.Equal(4000, cGlobal.getUpgradePrice((int)cGlobal.eUPGRADES.Spotlights, -1));
		Assert.Equal(12000, cGlobal.getUpgradePrice((int)cGlobal.eUPGRADES.Towers, -1));
		Assert.Equal(8000, cGlobal.getUpgradePrice((int)cGlobal.eUPGRADES.Barrels, -1));
		// Index 8 is past the last upgrade and prices at 0.
		Assert.Equal(0, cGlobal.getUpgradePrice(8, 0));
		Assert.Equal((100, 200), (cGlobal.getMaxArmor(0), cGlobal.getMaxArmor(1)));
		// every armor level the table holds has its data, so the last one a shop reads has a price
		Assert.DoesNotContain(null, cGlobal.m_armorUpgrade);
	}
}
