/*
 * Holds one wave as three parallel lists of monster name, spawn point name and delay, walked by a
 * cursor. A caller counts down the current entry's delay, reads its monster and spawn names, then
 * advances with next, which reports when the list is used up. reset only rewinds the cursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class cEnemyWave
{
    private List<string> m_monsterID;
    private List<string> m_spawnID;
    private List<float> m_delay;
    private int m_currentIndex;

    public cEnemyWave()
    {
        m_monsterID = new List<string>();
        m_spawnID = new List<string>();
        m_delay = new List<float>();
        m_currentIndex = 0;
    }

    public void addMonster(string monsterName, string spawnName, float delay = 0)
    {
        m_monsterID.Add(monsterName);
        m_spawnID.Add(spawnName);
        m_delay.Add(delay);
    }

    /// <summary>
    /// Needs at least one entry and a cursor that next has not moved past the end; otherwise the
    /// List indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public string getCurrentMonster()
    {
        return m_monsterID[m_currentIndex];
    }

    public string getCurrentSpawn()
    {
        return m_spawnID[m_currentIndex];
    }

    public bool next()
    {
        m_currentIndex++;
        if (m_currentIndex >= m_monsterID.Count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decrements the stored delay itself, so the countdown is consumed. A delay of 0 is ready on
    /// the first call; 0.5 takes about 30 calls at 60 frames per second.
    /// </summary>
    public bool updateDelayBeforeSpawnNextMonster()
    {
        m_delay[m_currentIndex] -= Time.deltaTime;
        if (m_delay[m_currentIndex] <= 0)
        {
            return true;
        }
        return false;
    }

    public void reset()
    {
        m_currentIndex = 0;
    }
}
