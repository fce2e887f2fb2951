/*
 * Weapon upgrade stats with defaults, which cGame copies onto a weapon's damage, fire rate,
 * spread, clip and reload settings.
 */
using UnityEngine;

public class cWeaponUpgrade : cUpgradeData
{
    public int m_damage = 10;
    public float m_fireRate = 0.097f;
    public float m_shotSpread = 0.005f;

    public int m_bulletsPerClip = 10;
    public float m_reloadTime = 2.35f;
    public float m_reloadAnimSpeed = 1.1f;

    /// <summary>
    /// Copies the six stat fields but not the inherited name, description or price.
    /// </summary>
    public void copyParams(cWeaponUpgrade source)
    {
        m_damage = source.m_damage;
        m_fireRate = source.m_fireRate;
        m_shotSpread = source.m_shotSpread;

        m_bulletsPerClip = source.m_bulletsPerClip;
        m_reloadTime = source.m_reloadTime;
        m_reloadAnimSpeed = source.m_reloadAnimSpeed;
    }
}
