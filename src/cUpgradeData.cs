/*
 * Base record for an upgrade holding its name, description and price.
 */
using UnityEngine;

public class cUpgradeData
{
    public string m_name;
    public string m_desc;
    public int m_price;
}
