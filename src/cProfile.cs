using UnityEngine;

/// <summary>
/// The player's saved profile: cash, the highest level done, the upgrades and ammo owned and the
/// weapon hints already shown. A new cProfile reads it from PlayerPrefs; save() writes it back.
/// </summary>
public class cProfile {

	public int cash;
	public int level;
	// indexed by cGlobal.eUPGRADES: -1 not bought, else the upgrade level owned
	public int [] m_upgrades = new int [8];
	public int [] m_ammo = new int [4];
	public int m_isAlreadyUsedShotgun;
	public int m_isAlreadyUsedAssault;
	public int m_isAlreadyUsedRifle;

	public cProfile() {
		cash  = PlayerPrefs.GetInt("cash", 0);
		level = PlayerPrefs.GetInt("level", 0);
		for(int i = 0; i < m_upgrades.Length; i++) {
			// The pistol and the base armor are given from the start.
			bool isGiven = (i == (int)cGlobal.eUPGRADES.Pistol) || (i == (int)cGlobal.eUPGRADES.Armor);
			m_upgrades[i] = PlayerPrefs.GetInt("upgrade" + i, isGiven ? 0 : -1);
		}
		for(int i = 0; i < m_ammo.Length; i++) {
			m_ammo[i] = PlayerPrefs.GetInt("ammo" + i, 0);
		}
		m_isAlreadyUsedShotgun = PlayerPrefs.GetInt("isAlreadyUsedShotgun", 0);
		m_isAlreadyUsedAssault = PlayerPrefs.GetInt("isAlreadyUsedAssault", 0);
		m_isAlreadyUsedRifle   = PlayerPrefs.GetInt("isAlreadyUsedRifle", 0);
	}

	public void save() {
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("level", level);
		for(int i = 0; i < m_upgrades.Length; i++) {
			PlayerPrefs.SetInt("upgrade" + i, m_upgrades[i]);
		}
		for(int i = 0; i < m_ammo.Length; i++) {
			PlayerPrefs.SetInt("ammo" + i, m_ammo[i]);
		}
		PlayerPrefs.SetInt("isAlreadyUsedShotgun", m_isAlreadyUsedShotgun);
		PlayerPrefs.SetInt("isAlreadyUsedAssault", m_isAlreadyUsedAssault);
		PlayerPrefs.SetInt("isAlreadyUsedRifle", m_isAlreadyUsedRifle);
		PlayerPrefs.Save();
	}
}
