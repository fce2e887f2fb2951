/*
 * Holds game-wide static state and the fixed shop tables: weapon upgrades indexed by weapon id and
 * level, two armor levels, and single-level spotlight, tower and barrel upgrades. init fills these
 * tables once, guarded by a flag, and getUpgradePrice and getMaxArmor read them, so init must run
 * before either is called. The remaining fields are plain shared values that scene scripts write
 * and read, such as the shop popup timer set by cPopUpWindowShop and the exit flag set by
 * cMainMenu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class cGlobal {

	/// <summary>
	/// Set to true by cMainMenu.onExit just before it calls Application.Quit.
	/// </summary>
	public static bool        m_isExitFromMenu   = false;

	public  static string m_version = "12.02.2016";
	/// <summary>
	/// cPopUpWindowShop.OnMouseOver sets this to 0.2 on every frame the pointer is over it,
	/// together with m_popupID.
	/// </summary>
	public static float m_timeShowPopUpInShop = 0;
	/// <summary>
	/// Id of the shop element the pointer last hovered, copied from that cPopUpWindowShop's m_id.
	/// </summary>
	public static int  m_popupID = 0;
	/// <summary>
	/// Base armor before upgrades; getMaxArmor adds the armor of each owned armor level to it.
	/// </summary>
	public static int m_startArmor = 100;

	// uprgades
	public enum eUPGRADES {
		/// <summary>
		/// Values 0 to 3 are also the first index into m_weaponUpgrades, and 4 selects
		/// m_armorUpgrade; getUpgradePrice relies on this numbering.
		/// </summary>
		Pistol = 0,
		Shotgun  = 1,
		AssaultRifle = 2,
		Rifle  = 3,
		Armor = 4,
		Spotlights = 5,
		Towers = 6,
		Barrels = 7
	};

	/// <summary>
	/// First index is the weapon id (0 to 3), second the upgrade level: 0 is the base weapon, 1 the
	/// improved one.
	/// </summary>
	public static cWeaponUpgrade [,] m_weaponUpgrades;
	/// <summary>
	/// Two entries: index 0 adds no armor and costs nothing, index 1 adds 100.
	/// </summary>
	public static cArmorUpgrade []     m_armorUpgrade;
	public static cUpgradeData m_spotlightsUpgrade;
	public static cUpgradeData m_towersUpgrade;
	public static cUpgradeData m_barrelsUpgrade;

	//
	public static int [] m_ammoPrices = {10, 10, 20, 30};
	public static int    m_fixPrice   =  500;

	public static float m_criticalShotFactor = 2.6f;
	public static List<Vector3> m_popupHeadshotsPos = new List<Vector3>(); // world positions of heashots popup

	// rewards
	public static int m_monstersDestroyedOnLevel = 0;
	public static string m_specialMonsterPrefabName = string.Empty;
	public static int m_specialMonstersDestroyedOnLevel = 0;
	public static int m_rewardForMonstersOnLevel = 0;

	// methods
	private static bool m_isInit = false;
	public static int m_currentLevelIndex = 0;
	/// <summary>
	/// Both cLogo and cMainMenu call this from Start. The flag is set before the tables are built,
	/// so every later call returns at once and the tables are built only once.
	/// </summary>
	public static void init() {
		if(m_isInit)
			return;

		m_isInit = true;
	
		initWeaponUpgrades();
		initBaseUpgrades();

		// Sums the reward formula cMission uses, 500 + level*50, over levels 0 to 44, only for the
		// log: 45*500 + 50*(0+1+...+44) = 22500 + 49500 = 72000.
		int reward = 0;
		for(int i = 0; i < 45; i++) {
			reward += 500 + i*50;
		}

		Debug.Log("Total reward for all missions = " + reward);
	}


	private static void initWeaponUpgrades() {
		m_weaponUpgrades = new cWeaponUpgrade [4, 2];

		// 1. Pistol
		cWeaponUpgrade u;
		// Base pistol, free at level 0 and named as already owned.
		cWeaponUpgrade p = new cWeaponUpgrade();
		p.m_name         = "Pistol(already have)";
		p.m_desc         = string.Empty;
		p.m_price        = 0;
		p.m_damage       = 10;
		p.m_fireRate     = 0.097f;
		p.m_shotSpread   = 0.01f;
		p.m_bulletsPerClip = 10;
		p.m_reloadTime     = 2.35f;
		p.m_reloadAnimSpeed = 1.1f;
		m_weaponUpgrades[(int)eUPGRADES.Pistol, 0] = p;

		u = new cWeaponUpgrade();
		// The improved entry takes its other fields from the base entry through copyParams, so
		// only the fields that change are set after it.
		u.copyParams(p);
		u.m_name   = "Improved Pistol";
		u.m_desc   = "Accuracy increased. Bullets in cartridge clip increased.";
		u.m_price  = 700;
		u.m_shotSpread = 0.007f; // increase accuracy
		u.m_bulletsPerClip = 16; // increase clip
		m_weaponUpgrades[(int)eUPGRADES.Pistol, 1] = u;


		// 2. Shotgun
		cWeaponUpgrade s = new cWeaponUpgrade();
		s.m_name         = "Shotgun";
		s.m_desc         = "Effective at close distance.";
		s.m_price        = 1500;
		s.m_damage       = 12;
		s.m_fireRate     = 1f;
		s.m_shotSpread   = 0.075f;
		s.m_bulletsPerClip = 7;
		s.m_reloadTime     = 0.6f;
		s.m_reloadAnimSpeed = 0.75f;
		m_weaponUpgrades[(int)eUPGRADES.Shotgun, 0] = s;

		u = new cWeaponUpgrade();
		u.copyParams(s);
		u.m_name   = "Improved Shotgun";
		u.m_desc   = "Damage increased. Bullets in cartridge clip increased.";
		u.m_price  = 4000;
		u.m_damage = 14;
		u.m_bulletsPerClip = 10;
		m_weaponUpgrades[(int)eUPGRADES.Shotgun, 1] = u;


		// 3. Assault Rifle
		cWeaponUpgrade a = new cWeaponUpgrade();
		a.m_name         = "Assault Rifle";
		a.m_desc         = "Efficient at middle distance.";
		a.m_price        = 2500;
		a.m_damage       = 15;
		a.m_fireRate     = 0.101f;
		a.m_shotSpread   = 0.015f;
		a.m_bulletsPerClip = 30;
		a.m_reloadTime     = 2.2f;
		a.m_reloadAnimSpeed = 1.1f;
		m_weaponUpgrades[(int)eUPGRADES.AssaultRifle, 0] = a;

		u = new cWeaponUpgrade();
		u.copyParams(a);
		u.m_name         = "Improved Assault Rifle";
		u.m_desc         = "Accuracy increased. Bullets in cartridge clip increased.";
		u.m_price        = 8000;
		u.m_shotSpread   = 0.01f; // increase accuracy
		u.m_bulletsPerClip = 40; // increase clip
		m_weaponUpgrades[(int)eUPGRADES.AssaultRifle, 1] = u;


		// 4. Rifle
		cWeaponUpgrade r = new cWeaponUpgrade();
		r.m_name         = "Rifle";
		r.m_desc         = "High damage and accuracy. Efficient at long distance against strong enemies. Aim to the head.";
		r.m_price        = 4000;
		r.m_damage       = 45;
		r.m_fireRate     = 1.3f;
		r.m_shotSpread   = 0.001f; // increase accuracy
		r.m_bulletsPerClip = 5;
		r.m_reloadTime     = 2.5f;
		r.m_reloadAnimSpeed = 1.25f;
		m_weaponUpgrades[(int)eUPGRADES.Rifle, 0] = r;
		
		u = new cWeaponUpgrade();
		u.copyParams(r);
		u.m_name   = "Improved Rifle";
		u.m_desc   = "Fire rate increased. Bullets in cartridge clip increased.";
		u.m_price  = 12000;
		u.m_fireRate = 1; // faster shot rate
		u.m_bulletsPerClip = 7; // increase clip
		m_weaponUpgrades[(int)eUPGRADES.Rifle, 1] = u;
	}

	private static void initBaseUpgrades() {
		// Armor level 0 is the starting state; level 1 raises max armor from 100 to 200 through
		// getMaxArmor.
		m_armorUpgrade = new cArmorUpgrade[2];
		m_armorUpgrade[0] = new cArmorUpgrade();
		m_armorUpgrade[0].m_name = "ДАЕТСЯ СРАЗУ С НАЧАЛА ИГРЫ!";
		m_armorUpgrade[0].m_desc = "Укрепляет баррикады стальными листами повышая прочность на 250 единиц.";
		m_armorUpgrade[0].m_price = 0;
		m_armorUpgrade[0].m_armor = 0;

		m_armorUpgrade[1] = new cArmorUpgrade();
		m_armorUpgrade[1].m_name = "Improved Barricades";
		m_armorUpgrade[1].m_desc = "Increase barricade's armor by 100%.";
		m_armorUpgrade[1].m_price = 10000;
		m_armorUpgrade[1].m_armor = 100;
		
		// Spotlights, towers and barrels have a single level each, so getUpgradePrice returns
		// their price whatever ulvl is.
		m_spotlightsUpgrade = new cUpgradeData();
		m_spotlightsUpgrade.m_name  = "Spotlights";
		m_spotlightsUpgrade.m_desc  = "Add spotlights to your base.";
		m_spotlightsUpgrade.m_price = 4000;

		m_towersUpgrade = new cUpgradeData();
		m_towersUpgrade.m_name   = "Machine-gun towers";
		m_towersUpgrade.m_desc   = "The soldiers in the towers will help you in the battle.";
		m_towersUpgrade.m_price  = 12000;

		m_barrelsUpgrade = new cUpgradeData();
		m_barrelsUpgrade.m_name   = "Explosive Barrels";
		m_barrelsUpgrade.m_desc   = "Places several explosive barrels in front of your shelter. Shoot the barrels to blow them up and kill enemy crowds.";
		m_barrelsUpgrade.m_price  = 8000;
	}

	/// <summary>
	/// Adds m_armor of every level from 0 up to upgrLvl to the base: upgrLvl 0 gives 100 + 0 = 100,
	/// upgrLvl 1 gives 100 + 0 + 100 = 200. Only 0 and 1 index into the two-entry array.
	/// </summary>
	public static int getMaxArmor(int upgrLvl) {
		int a = cGlobal.m_startArmor;
		for(int i = 0; i <= upgrLvl; i++) {
			a += m_armorUpgrade[i].m_armor;
		}

		return a;
	}


	/// <summary>
	/// ulvl is the level already owned, so this returns the price of the next level, ulvl+1. For
	/// weapons and armor, ulvl+1 must be at most 1. An id outside 0 to 7 returns 0.
	/// </summary>
	public static int getUpgradePrice(int id, int ulvl) {
		int price = 0;

		// Weapon ids 0 to 3 map straight onto the first index of m_weaponUpgrades; e.g. id 1 with
		// ulvl 0 reads the improved shotgun, price 4000.
		if(id >= (int)eUPGRADES.Pistol && id <= (int)eUPGRADES.Rifle) { // weapons
			price = m_weaponUpgrades[id, ulvl+1].m_price;
		} else if(id == (int)eUPGRADES.Armor) {
			// e.g. ulvl 0 reads m_armorUpgrade[1], price 10000.
			price = m_armorUpgrade[ulvl+1].m_price;
		} else if(id == (int)eUPGRADES.Spotlights) {
			price = m_spotlightsUpgrade.m_price;
		} else if(id == (int)eUPGRADES.Towers) {
			price = m_towersUpgrade.m_price;
		} else if(id == (int)eUPGRADES.Barrels) {
			price = m_barrelsUpgrade.m_price;
		}

		return price;
	}

	private static string getRandomElement(string [] m) {
		int id = UnityEngine.Random.Range(0, m.Length);
		return m[id];
	}
}
