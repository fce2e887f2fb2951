/*
 * Runs one level from its start to its result. Start builds the profile and mission, hides menu
 * windows and wires window buttons through cButton to methods here. It also sets up weapons from
 * upgrade levels and indexes monster prefabs and spawn points by name. Update dispatches on
 * m_mode: the intro does nothing until onStartMission switches to play, updateGame refreshes the
 * HUD, spawns waves and decides win or loss, and the done and fail handlers each show their window
 * once after a delay and save the profile. Kill counts, kill rewards and headshot positions pass
 * through static fields on cGlobal.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class cGame : MonoBehaviour
{
    /// <summary>
    /// Level phases; the mode moves from intro to play and then to done or fail, never back.
    /// </summary>
    enum eMODE
    {
        eINTRO,
        eGAME,
        eDONE,
        eFAIL
    }

    public AudioClip m_audioHitBase;
    public Camera m_camWindows;
    public Camera m_camGame;
    public GameObject m_player;
    private BreakableObject m_baseHealth;
    public GameObject m_billboardPref;//headshot billboard

    /// <summary>
    /// Seconds between the level ending and its result window; only one of the done or fail paths
    /// counts it down.
    /// </summary>
    private float m_waitBeforeShowEndWindow = 3;
    /// <summary>
    /// While positive, updateGame only counts this down, turning the HUD on at zero and skipping
    /// all other game logic for those frames.
    /// </summary>
    private float m_waitBeforeShowGUI;
    /// <summary>
    /// Element 0 supplies the shelter's health component and is the Soldier1 target.
    /// </summary>
    public Transform[] m_targetMain; //the safe shelter
    /// <summary>
    /// Each array holds destinations for monsters from the spawn point with the matching name
    /// suffix; spawn picks one at random.
    /// </summary>
    public Transform[] m_targets_n_Van; //targets for monster 
    public Transform[] m_targets_n_PitRight;
    public Transform[] m_targets_n_PitLeft;
    public Transform[] m_targets_m_HouseCentral;
    public Transform[] m_targets_f_HillLeft;
    public Transform[] m_targets_f_HillRight;
    public Transform[] m_targets_f_TruckOnHill;
    public Transform[] m_targets_f_TruckOnHill2;
    /// <summary>
    /// Its Npcs count is compared with m_numMobsLeftToStartWave to decide when a new wave starts.
    /// </summary>
    public NPCRegistry m_npcs;
    /// <summary>
    /// Keyed by prefab name in m_monstersDic, so names must be unique and must match the monster
    /// names the waves pass to spawn.
    /// </summary>
    public GameObject[] m_monstersPrefabs; //contains all monstres 
    /// <summary>
    /// Keyed by object name; spawn also compares these names with fixed strings to choose a target
    /// array.
    /// </summary>
    public Transform[] m_spawnPoints;
    /// <summary>
    /// Indexed 0 to 3 in parallel with the profile's upgrade and ammo arrays.
    /// </summary>
    public WeaponBehavior[] m_weapons;
    public FPSPlayer m_playerObj;

    private bool m_isGameStarted = false;

    //UI
    private cProfile m_profile;
    private GameObject m_uiMain;
    private UILabel m_cashLabel;
    private UILabel m_healthLabel;
    private UISlider m_healthSlider;
    private UILabel m_ammoLabel;
    private UILabel m_missionProgress;
    private UILabel m_helpMessage;
    private GameObject m_winGameUI;
    private GameObject m_winMissionStart;
    private GameObject m_winMissionDone;
    private GameObject m_winMissionFail;
    private GameObject m_winPause;
    private GameObject m_monstersContainer;

    //logic
    private eMODE m_mode;
    private cMission m_mission;
    private Dictionary<string, GameObject> m_monstersDic;
    private Dictionary<string, Transform> m_spawnsDic;
    private bool m_spawnNow; //true if spawn new wave 
    private int m_currentWave;
    /// <summary>
    /// Last target index chosen by spawn, shared across all spawn points.
    /// </summary>
    private int m_lastTargetIndex;
    private bool m_isEndWindowShown; //true if we show win or fail window
    /// <summary>
    /// Seconds accumulated by updateGame; it stops while paused because Time.deltaTime is zero at
    /// timeScale 0.
    /// </summary>
    private float m_missionTime;
    private bool m_isShowHelpMessage;
    /// <summary>
    /// Shelter hit points from the previous frame, used to detect damage between frames.
    /// </summary>
    private float m_preHealth;

    //consumable upgrades
    private GameObject m_baseProjector;
    private GameObject m_baseBarrels;
    public GameObject m_baseTowers;
    private int m_numMobsLeftToStartWave; //when a number of mobs are left > this value, the next wave starts

    // Use this for initialization
	void Start () 
    {
        // Called before the cGlobal reads that follow.
        cGlobal.init();

        m_profile = new cProfile();

        //init health
        m_baseHealth = m_targetMain[0].GetComponent<BreakableObject>();

        //load mission
        m_mission = new cMission(cGlobal.m_currentLevelIndex);
        // Per-level counters on cGlobal start at zero; updateGame and updateDone read them for
        // progress, cash and the reward summary.
        cGlobal.m_monstersDestroyedOnLevel = 0;
        cGlobal.m_specialMonstersDestroyedOnLevel = 0;
        cGlobal.m_specialMonsterPrefabName = m_mission.getSpecialMonsterPrefabName();
        cGlobal.m_rewardForMonstersOnLevel = 0;

        // Empty object that parents every spawned monster.
        m_monstersContainer = new GameObject();
        m_monstersContainer.name = "Monster's Container";

        //disable MainMenu
        m_uiMain = GameObject.Find("UI");
        // Each menu window is looked up by name and deactivated only if present.
        GameObject go = GameObject.Find("MainMenu");
        if (go)
        {
            go.SetActive(false);
        }
        go = GameObject.Find("win_Shop");
        if (go)
        {
            go.SetActive(false);
        }
        go = GameObject.Find("PopUp");
        if (go)
        {
            go.SetActive(false);
        }
        go = GameObject.Find("win_Levels");
        if (go)
        {
            go.SetActive(false);
        }
        go = GameObject.Find("win_LOGO");
        if (go)
        {
            go.SetActive(false);
        }

        m_winGameUI = GameObject.Find("win_Game");

        //init health
		int armor = cGlobal.getMaxArmor(m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Armor]);
        m_baseHealth.hitPoints = armor;

        // Seeded with the starting value so the first damage check sees no drop.
        m_preHealth = m_baseHealth.hitPoints;

        //init UI elements
        m_cashLabel = m_winGameUI.transform.Find("Cash").GetComponent<UILabel>();
        m_healthLabel = m_winGameUI.transform.Find("HealthBar").Find("Health").GetComponent<UILabel>();
        m_healthSlider = m_winGameUI.transform.Find("HealthBar").GetComponent<UISlider>();
        m_missionProgress = m_winGameUI.transform.Find("MissionProgress").GetComponent<UILabel>();
        m_helpMessage = m_winGameUI.transform.Find("HelpMessage").GetComponent<UILabel>();
        m_helpMessage.text = string.Empty;
        m_isShowHelpMessage = false;

        m_cashLabel.text = "$" + m_profile.cash ;
		m_healthLabel.text = armor.ToString() + " / " + armor;
        m_healthSlider.sliderValue = 1;

        m_winMissionStart = GameObject.Find("win_Mission");
        m_winMissionDone = GameObject.Find("win_Completed");
        m_winMissionFail = GameObject.Find("win_Failed");
        m_winPause = GameObject.Find("win_Pause");

        // Each window button gets a cButton aimed at this object, so a click calls the named
        // method here through SendMessage with an empty string. That is why the handlers take a
        // string parameter.
        Transform transButton = m_winMissionStart.transform.FindChild("butt_Continue");
        cButton but = transButton.gameObject.AddComponent<cButton>();
        but.m_functionName = "onStartMission";
        but.m_target = gameObject;

        transButton = m_winMissionDone.transform.FindChild("butt_Continue");
        but = transButton.gameObject.AddComponent<cButton>();
        but.m_functionName = "onMissionDone";
        but.m_target = gameObject;

        transButton = m_winMissionFail.transform.FindChild("butt_Continue");
        but = transButton.gameObject.AddComponent<cButton>();
        but.m_functionName = "onMissionDone";
        but.m_target = gameObject;

        transButton = m_winPause.transform.FindChild("butt_Continue");
        but = transButton.gameObject.AddComponent<cButton>();
        but.m_functionName = "onResume";
        but.m_target = gameObject;

        transButton = m_winPause.transform.FindChild("butt_MainMenu");
        but = transButton.gameObject.AddComponent<cButton>();
        but.m_functionName = "onMainMenu";
        but.m_target = gameObject;

        // Only the mission start window stays visible; the HUD appears when onStartMission runs.
        m_winGameUI.SetActive(false);
        m_winMissionDone.SetActive(false);
        m_winMissionFail.SetActive(false);
        m_winPause.SetActive(false);
        m_winMissionStart.SetActive(true);

        UILabel label = m_winMissionStart.transform.FindChild("Text_LevelNum").GetComponent<UILabel>();
        label.text = "LEVEL: " + (cGlobal.m_currentLevelIndex + 1);

        label = m_winMissionStart.transform.FindChild("Text_Mission").GetComponent<UILabel>();
        label.text = m_mission.m_missionObjectivities;

        // Every icon except the one the mission names is hidden, and a match also fills in the
        // enemy description. Example: for ico_Dog1 the other five go inactive. If nothing matches,
        // all six are hidden and both the description and header are blanked.
        string[] names = { "ico_ZombieCrowd", "ico_Zombie1", "ico_Mutant1", "ico_Mutant2", "ico_Dog1", "ico_Soldier1" };
        bool isFinded = false;
        foreach(string name in names)
        {
            if (name == m_mission.m_newEnemyIconName)
            {
                label = m_winMissionStart.transform.FindChild("Text_EnemyDesc").GetComponent<UILabel>();
                label.text = m_mission.m_newEnemyDescription;
                isFinded = true;
            }
            else
            {
                GameObject go1 = m_winMissionStart.transform.FindChild(name).gameObject;
                go1.SetActive(false);
            }
        }

        if (!isFinded)
        {
            label = m_winMissionStart.transform.FindChild("Text_EnemyDesc").GetComponent<UILabel>();
            label.text = string.Empty;
			label = m_winMissionStart.transform.FindChild("Text_NewEnemyHeader").GetComponent<UILabel>();
			label.text = string.Empty;
        } 

        //init weapons
        for (int i = 0; i < 4; ++i)
        {
            int lvl = m_profile.m_upgrades[i];
            if (lvl < 0)
            {
                m_weapons[i].haveWeapon = false;
            }
            else
            {
                m_weapons[i].haveWeapon = true;
                m_weapons[i].ammo = m_profile.m_ammo[i];

                cWeaponUpgrade wUpgrade = cGlobal.m_weaponUpgrades[i, lvl];
                m_weapons[i].damage = wUpgrade.m_damage;
                m_weapons[i].fireRate = wUpgrade.m_fireRate;
                m_weapons[i].shotSpread = wUpgrade.m_shotSpread;
                m_weapons[i].bulletsPerClip = wUpgrade.m_bulletsPerClip;
                m_weapons[i].bulletsLeft = wUpgrade.m_bulletsPerClip;
                m_weapons[i].bulletsToReload = wUpgrade.m_bulletsPerClip;
                m_weapons[i].reloadTime = wUpgrade.m_reloadTime;
                m_weapons[i].reloadAnimSpeed = wUpgrade.m_reloadAnimSpeed;

                Debug.Log("Weapon " + m_weapons[i].name + " " + i + " lvl = " + lvl + " bullets per clip = " + wUpgrade.m_bulletsPerClip);
            }
        }


        //init monster dictionary
        m_monstersDic = new Dictionary<string, GameObject>();
        // Dictionary.Add throws ArgumentException on a repeated name, so prefab names and spawn
        // point names must each be unique.
        for (int i = 0; i < m_monstersPrefabs.Length; ++i)
        {
            m_monstersDic.Add(m_monstersPrefabs[i].name, m_monstersPrefabs[i]);
        }


        //init spawns
        m_spawnsDic = new Dictionary<string, Transform>();
        for (int i = 0; i < m_spawnPoints.Length; ++i)
        {
            m_spawnsDic.Add(m_spawnPoints[i].name, m_spawnPoints[i]);
        }

        //game parameters
        m_spawnNow = false;
        m_lastTargetIndex = 0;
        m_currentWave = 0;
        m_missionTime = 0;
        // The next wave starts when the registered NPC count equals this value exactly. It is two
        // by default and zero when towers are not bought.
        m_numMobsLeftToStartWave = 2;

        //turn off consumable upgrades
        m_baseProjector = GameObject.Find("BaseProjector");
        m_baseBarrels = GameObject.Find("BaseBarrels");
        // The projector is the spotlights upgrade; -1 means not bought, so the item is hidden.
        if (m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Spotlights] == -1)
        {
            m_baseProjector.SetActive(false);
        }
        if (m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Barrels] == -1)
        {
            m_baseBarrels.SetActive(false);
        }
        // Without towers the threshold is zero, so each new wave waits until no NPCs remain
        // registered.
        if (m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Towers] == -1)
        {
            m_baseTowers.SetActive(false);
            m_numMobsLeftToStartWave = 0;
        }

        // The start event is sent here, before the player presses Continue; play begins only
        // through onStartMission because updateIntro does nothing.
        analyticLevelStart();
        m_mode = eMODE.eINTRO;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (m_mode == eMODE.eINTRO)
        {
            updateIntro();
        }
        else if (m_mode == eMODE.eGAME)
        {
            updateGame();
        }
        else if (m_mode == eMODE.eDONE)
        {
            updateDone();
        }  
        else if (m_mode == eMODE.eFAIL)
        {
            updateFail();
        }
	}

    void updateIntro()
    { 

    }

    /// <summary>
    /// Counts down, then runs once: it swaps the HUD for the completion window, disables the player
    /// and places the windows camera at the game camera's pose. It then credits the reward, raises
    /// the saved level, copies ammo back, saves and frees the cursor.
    /// </summary>
    void updateDone()
    {
        if (!m_isEndWindowShown)
        {
            m_waitBeforeShowEndWindow -= Time.deltaTime;
            if (m_waitBeforeShowEndWindow <= 0)
            {
                m_isEndWindowShown = true;

                m_winGameUI.SetActive(false);
                m_winMissionDone.SetActive(true);
                m_player.SetActive(false);

                m_camWindows.transform.position = m_camGame.transform.position;
                m_camWindows.transform.rotation = m_camGame.transform.rotation;
                m_camWindows.gameObject.SetActive(true);

                UILabel label = m_winMissionDone.transform.FindChild("Text_Reward").GetComponent<UILabel>();

                // Example: a mission reward of 500 and 120 earned from kills give TOTAL $620,
                // which is added to the profile cash.
                int totalReward = m_mission.m_missionReward + cGlobal.m_rewardForMonstersOnLevel;

                string outString;
                outString = "Monsters Killed: " + cGlobal.m_monstersDestroyedOnLevel + "\n\n";
                outString += "Reward for Killing: $" + cGlobal.m_rewardForMonstersOnLevel + "\n\n";
                outString += "Level Reward: $" + m_mission.m_missionReward + "\n\n";
                outString += "TOTAL: $" + totalReward + "\n\n";

                label.text = outString;

                m_profile.cash += totalReward;
                // Saved progress only rises: completing index 2 sets at least 3, and replaying an
                // earlier level leaves a higher stored level alone.
                if (m_profile.level < cGlobal.m_currentLevelIndex + 1)
                {
                    m_profile.level = cGlobal.m_currentLevelIndex + 1;
                }

                //update ammo
                for (int i = 1; i < 4; ++i)//NOTE !!! dirty hack !! def weapon!!!
                {
                    m_profile.m_ammo[i] = m_weapons[i].ammo;
                }

                m_profile.save();

                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
    }

    /// <summary>
    /// Follows the same delayed one-time window sequence as updateDone but leaves cash and level
    /// unchanged; ammo is still written back and saved.
    /// </summary>
    void updateFail()
    {
        if (!m_isEndWindowShown)
        {
            m_waitBeforeShowEndWindow -= Time.deltaTime;
            if (m_waitBeforeShowEndWindow <= 0)
            {
                m_isEndWindowShown = true;

                m_winGameUI.SetActive(false);
                m_winMissionFail.SetActive(true);
                m_player.SetActive(false);

                m_camWindows.transform.position = m_camGame.transform.position;
                m_camWindows.transform.rotation = m_camGame.transform.rotation;
                m_camWindows.gameObject.SetActive(true);

                //update ammo
                for (int i = 1; i < 4; ++i)//NOTE !!! dirty hack !! def weapon!!!
                {
                    m_profile.m_ammo[i] = m_weapons[i].ammo;
                }
                m_profile.save();

                UILabel label = m_winMissionFail.transform.FindChild("Text_Reward").GetComponent<UILabel>();
                label.text = "The Shelter has been destroyed by\n\nzombies!\n\nTRY AGAIN!";

                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
    }
    
   
    /// <summary>
    /// One play frame runs in this order: headshot popups, the HUD delay, HUD and progress text,
    /// help hints, keys, result checks, then wave start and spawning, then the mode switch.
    /// gameEvent is 0 to continue, 1 for done and 2 for fail. Later checks overwrite earlier ones,
    /// so completion found in the same frame as zero health wins.
    /// </summary>
    void updateGame()
    {
        //headshot popup
        foreach (Vector3 v in cGlobal.m_popupHeadshotsPos)
        {
            GameObject hb = Instantiate(m_billboardPref) as GameObject;
            hb.transform.position = v;
            hb.SetActive(true);
        }
        cGlobal.m_popupHeadshotsPos = new List<Vector3>();

        //hide the game panel not to overlap win_pause
        if (m_waitBeforeShowGUI > 0)
        {
            m_waitBeforeShowGUI -= Time.deltaTime;
            if (m_waitBeforeShowGUI <= 0)
            {
                m_winGameUI.SetActive(true);
            }
            return;
        }

        m_missionTime += Time.deltaTime;

        //update HUD
        m_cashLabel.text = "$" + (m_profile.cash + cGlobal.m_rewardForMonstersOnLevel); 
        int health = (int)m_baseHealth.hitPoints;
        int armor = cGlobal.getMaxArmor(m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Armor]);
        m_healthLabel.text = health + " / " + armor;
        // Casting before the division gives the slider a fraction: 75 of 100 gives 0.75, whereas
        // integer division would give 0.
        m_healthSlider.sliderValue = (float)health / armor;

        // Any drop in hit points since the last frame plays the hit sound once and shows the
        // player's pain effect.
        if (m_preHealth > m_baseHealth.hitPoints)
        {
            AudioSource audio = GetComponent<AudioSource>();
            audio.PlayOneShot(m_audioHitBase);              
            m_playerObj.showPainObject();
        }
        m_preHealth = m_baseHealth.hitPoints;

        if (m_mission.m_type == cMission.eMissionType.eWAVES)
        {
            // m_currentWave counts waves started. With 3 waves the HUD reads Wave 0 of 3 before
            // the first, Wave 1 or 2 during those, and Final Wave! from the third on.
            if (m_currentWave < m_mission.getNumWaves())
            {
                m_missionProgress.text = "Wave " + m_currentWave + " of " + m_mission.getNumWaves();
            }
            else
            {
                m_missionProgress.text = "Final Wave!";
            }
        }
        else if (m_mission.m_type == cMission.eMissionType.eTIME)
        {
            // Remaining time is clamped at zero; a 180 s limit after 60.5 s shows 01 : 59.
            float time = m_mission.m_timeTimeMode - m_missionTime;
            if (time < 0)
            {
                time = 0;
            }
            m_missionProgress.text = "Time Left: " + numberToTimeString(time);
        }
        else if (m_mission.m_type == cMission.eMissionType.eKILLMOBS)
        {
            m_missionProgress.text = "Killed Monsters " + cGlobal.m_monstersDestroyedOnLevel + " of " + m_mission.m_numMonstersToKill;
        }
        else if (m_mission.m_type == cMission.eMissionType.eKILLSPECIAL)
        {
            m_missionProgress.text = "Killed " + m_mission.getSpecialMonsterUserName() 
                + " " + cGlobal.m_specialMonstersDestroyedOnLevel + " of " + m_mission.m_numMonstersToKill;
        }

        // Hints are tried in this order, and each weapon hint sets its profile flag to 1 as it
        // shows, so its branch does not run again. Every hint waits for 1.5 s of mission time, and
        // the reload hint applies only to level index 0.
        if ((m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Shotgun] >= 0) && (m_profile.m_isAlreadyUsedShotgun == 0)
            && (m_missionTime > 1.5f))
        {
            m_isShowHelpMessage = true;
            m_helpMessage.text = "Press button [2] to switch to the Shotgun.";
            m_profile.m_isAlreadyUsedShotgun = 1;
        }
        else if ((m_profile.m_upgrades[(int)cGlobal.eUPGRADES.AssaultRifle] >= 0) && (m_profile.m_isAlreadyUsedAssault == 0)
            && (m_missionTime > 1.5f))
        {
            m_isShowHelpMessage = true;
            m_helpMessage.text = "Press button [3] to switch to the Assault Rifle.";
            m_profile.m_isAlreadyUsedAssault = 1;
        }
        else if ((m_profile.m_upgrades[(int)cGlobal.eUPGRADES.Rifle] >= 0) && (m_profile.m_isAlreadyUsedRifle == 0)
            && (m_missionTime > 1.5f))
        {
            m_isShowHelpMessage = true;
            m_helpMessage.text = "Press button [4] to switch to the Rifle.";
            m_profile.m_isAlreadyUsedRifle = 1;
        }
        else if ((cGlobal.m_currentLevelIndex == 0) && (m_missionTime > 1.5f))
        {
            m_isShowHelpMessage = true;
            m_helpMessage.text = "Press 'R' or Right Mouse Button to reload weapon.";

        }

        // After 6.5 s an active hint is cleared and the profile saved, which stores any flag set
        // above.
        if (m_isShowHelpMessage && (m_missionTime > 6.5f))
        {
            m_isShowHelpMessage = false;
            m_helpMessage.text = string.Empty;
            m_profile.save(); //save changes
        }

        int gameEvent = 0;

        if (Input.GetKeyDown(KeyCode.I)) //debug level done
        {
            gameEvent = 1;
        }
        else if (Input.GetKeyDown(KeyCode.O)) //debug level fail
        {
            gameEvent = 2;
        }

        // P or Escape pauses; this method keeps running while paused, with zero deltaTime.
        if ((Input.GetKeyDown(KeyCode.P)) || (Input.GetKeyDown(KeyCode.Escape)))
        {
            onPause();
        }

        //check for the level fail
        if (health <= 0)
        {
            gameEvent = 2;
        }

        //check for the level done
        if (m_mission.m_type == cMission.eMissionType.eTIME)
        {
            if (m_missionTime >= m_mission.m_timeTimeMode)
            {
                gameEvent = 1;
            }
        }
        else if (m_mission.m_type == cMission.eMissionType.eKILLMOBS)
        {
            if (cGlobal.m_monstersDestroyedOnLevel >= m_mission.m_numMonstersToKill)
            {
                gameEvent = 1;
            }
        }
        else if (m_mission.m_type == cMission.eMissionType.eKILLSPECIAL)
        {
            if (cGlobal.m_specialMonstersDestroyedOnLevel >= m_mission.m_numMonstersToKill)
            {
                gameEvent = 1;
            }
        }


        //wave logic
        if (m_npcs.Npcs.Count == m_numMobsLeftToStartWave)
        {
            if (m_currentWave > m_mission.getNumWaves() && m_mission.m_type == cMission.eMissionType.eWAVES)
            {
                gameEvent = 1;
            }
            else
            {
                if (m_spawnNow == false)
                {
                    m_spawnNow = true;
                    m_currentWave++;
                }
            }
        }

        // Each frame the current entry's delay counts down, and when it expires one monster is
        // spawned and the cursor advances. When the list runs out, the mission moves to its next
        // wave and spawning stops until the count condition holds again.
        if (m_spawnNow)
        {
            cEnemyWave ew = m_mission.getCurrentWave();
            if (ew.updateDelayBeforeSpawnNextMonster())
            {
                string monsterName = ew.getCurrentMonster();
                string spawnName = ew.getCurrentSpawn();

                spawn(monsterName, spawnName);

                if (ew.next())
                {
                    m_mission.next();
                    m_spawnNow = false;
                }
            }
        }

        //change mode if level done or failed
        if (gameEvent == 1)
        {
            m_mode = eMODE.eDONE;
            m_missionProgress.text = string.Empty;
            analyticLevelDone();
        }
        else if (gameEvent == 2)
        {
            m_mode = eMODE.eFAIL;
            m_missionProgress.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows the pause window, disables the player, moves the windows camera to the game camera's
    /// pose, frees the cursor and sets timeScale to 0, which halts every Time.deltaTime timer here.
    /// </summary>
    void onPause()
    {
        m_winPause.SetActive(true);
        m_player.SetActive(false);

        m_camWindows.transform.position = m_camGame.transform.position;
        m_camWindows.transform.rotation = m_camGame.transform.rotation;
        m_camWindows.gameObject.SetActive(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reverses onPause, locking and hiding the cursor again and restoring timeScale 1.
    /// </summary>
    void onResume(string value)
    {
        m_winPause.SetActive(false);
        m_player.SetActive(true);

        m_camWindows.gameObject.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Time.timeScale = 1;
    }

    /// <summary>
    /// timeScale is global and survives scene loads, so it is reset before leaving a paused game.
    /// </summary>
    void onMainMenu(string value)
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    void onStartMission(string value)
    {
        m_winGameUI.SetActive(true);
        m_winMissionStart.SetActive(false);

        m_camWindows.gameObject.SetActive(false);

       m_player.SetActive(true);

        m_mode = eMODE.eGAME;
    }

    /// <summary>
    /// The Continue buttons on both the completion and failure windows lead here; results were
    /// already saved by updateDone or updateFail.
    /// </summary>
    void onMissionDone(string value)
    {
        Application.LoadLevel("Shop");
    }

    
    /// <summary>
    /// Instantiates the named prefab at the named spawn point, assigns a target, parents it under
    /// the monster container and returns it. An unknown name in either dictionary makes the indexer
    /// throw KeyNotFoundException.
    /// </summary>
    GameObject spawn(string monsterName, string spawnName)
    {
        GameObject monsterPrefab = m_monstersDic[monsterName];
        Vector3 spawnPos = m_spawnsDic[spawnName].position;

        GameObject go = Instantiate(monsterPrefab) as GameObject;
        go.transform.position = spawnPos;
        go.SetActive(true);

        // Spawn names that match none of these fall back to the n_Van targets.
        Transform[] monsterTargets = m_targets_n_Van;
        if (spawnName == "n_Van")
        {
            monsterTargets = m_targets_n_Van;
        }
        else if (spawnName == "n_PitLeft")
        {
            monsterTargets = m_targets_n_PitLeft;
        }
        else if (spawnName == "n_PitRight")
        {
            monsterTargets = m_targets_n_PitRight;
        }
        else if (spawnName == "m_HouseCentral")
        {
            monsterTargets = m_targets_m_HouseCentral;
        }
        else if (spawnName == "f_HillLeft")
        {
            monsterTargets = m_targets_f_HillLeft;
        }
        else if (spawnName == "f_HillRight")
        {
            monsterTargets = m_targets_f_HillRight;
        }
        else if (spawnName == "f_TruckOnHill")
        {
            monsterTargets = m_targets_f_TruckOnHill;
        }
        else if (spawnName == "f_TruckOnHill2")
        {
            monsterTargets = m_targets_f_TruckOnHill2;
        }

        // With several targets, it draws until the index differs from the last one chosen at any
        // spawn point; integer Random.Range excludes its upper bound. Three targets with a last
        // index of 1 yield 0 or 2. A single target always gets index 0 and leaves
        // m_lastTargetIndex unchanged.
        int ind = m_lastTargetIndex;
        if (monsterTargets.Length == 1)
        {
            ind = 0;
        }
        else
        {
            ind = m_lastTargetIndex;

            while (ind == m_lastTargetIndex)
            {
                ind = Random.Range(0, monsterTargets.Length);
            }
            m_lastTargetIndex = ind;
        }

        AI ai = go.GetComponent<AI>();
        ai.m_specialTarget = monsterTargets[ind];

        // Prefabs named Soldier1 get the shelter, element 0 of m_targetMain, as their special
        // target instead.
        if (monsterPrefab.name == "Soldier1")
        {
            ai.m_specialTarget = m_targetMain[0];
        }

        go.transform.parent = m_monstersContainer.transform;
        return go;
    }

    /// <summary>
    /// Any collider entering this object's trigger is deactivated, applies its NPCAttack damage to
    /// the shelter if it has one, is unregistered from m_npcs if it has an AI component and is then
    /// destroyed. The next updateGame frame detects the health drop through m_preHealth.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        GameObject go = other.gameObject;
        go.SetActive(false);

        NPCAttack na = go.GetComponent<NPCAttack>();
        if (na)
        {
            m_baseHealth.ApplyDamage(na.damage);
        }

        AI ai = go.GetComponent<AI>();
        if (ai)
        {
            m_npcs.UnregisterNPC(ai);
        }

        Destroy(go);
    }


    /// <summary>
    /// Returns an element of indexes chosen uniformly at random; an empty array gives Range 0 and
    /// then an IndexOutOfRangeException.
    /// </summary>
    int getRandomIndex(int[] indexes)
    {
        int index = Random.Range(0, indexes.Length);
        return indexes[index];
    }

    /// <summary>
    /// Formats seconds as two-digit minutes and seconds, truncating fractions: 125.7 gives 02 : 05,
    /// and 100 or more minutes print all their digits.
    /// </summary>
    string numberToTimeString(float time)
    {
        int minutes = (int)(time / 60);
        int seconds = (int)(time - minutes * 60);

        string minString = string.Empty + minutes;
        if (minutes < 10)
        {
            minString = "0" + minutes;
        }

        string secString = string.Empty + seconds;
        if (seconds < 10)
        {
            secString = "0" + seconds;
        }

        return minString + " : " + secString;
    }

    /// <summary>
    /// The event name is levelDone plus the one-based level padded to two digits: index 2 gives
    /// levelDone03 and index 11 gives levelDone12.
    /// </summary>
    void analyticLevelDone()
    {
        string eventName = "levelDone";
        int chapterNum = cGlobal.m_currentLevelIndex + 1;
        if (chapterNum < 10)
        {
            eventName += "0" + chapterNum;
        }
        else
        {
            eventName += string.Empty + chapterNum;
        }

        var parameters = new Dictionary<string, object>();
        parameters.Add("levelNumber", chapterNum);

        // send the event
        Analytics.CustomEvent(eventName, parameters);

        Debug.Log("Analitycs: " + eventName);
    }

    /// <summary>
    /// Uses the same naming as analyticLevelDone with the levelStart prefix.
    /// </summary>
    void analyticLevelStart()
    {
        string eventName = "levelStart";
        int chapterNum = cGlobal.m_currentLevelIndex + 1;
        if (chapterNum < 10)
        {
            eventName += "0" + chapterNum;
        }
        else
        {
            eventName += string.Empty + chapterNum;
        }

        var parameters = new Dictionary<string, object>();
        parameters.Add("levelNumber", chapterNum);

        // send the event
        Analytics.CustomEvent(eventName, parameters);

        Debug.Log("Analitycs: " + eventName);
    }
}
