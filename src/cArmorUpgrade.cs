/*
 * Upgrade record that adds an integer armor amount to the shared name, description and price.
 */
using UnityEngine;

public class cArmorUpgrade : cUpgradeData
{
    public int m_armor;
}
