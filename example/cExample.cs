// The example program: it plays the Unity engine's part and the player's. It builds each scene's
// objects with their components and wired fields, runs frames, and turns commands typed on standard
// input into clicks, keys and the player's shots. After each command it prints what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps no state besides the name tables below; the scenes, time and keys it drives are cEngine's
/// static fields, which start() resets.
/// </summary>
public static class cExample {

	/// <summary>
	/// With frames of a thirtieth of a second, "wait 2" runs Math.Round(2 / (1/30)) = 60 frames and
	/// "wait 0.2" runs 6.
	/// </summary>
	public const float m_frameLength = 1f / 30;
	/// <summary>
	/// state() calls Find on each name and uses the result without a check, so every name must
	/// exist under the UI root; buildUI makes them from this same array, and this order is the
	/// order the windows line prints.
	/// </summary>
	static string [] m_windows = { "MainMenu", "win_Shop", "PopUp", "win_Levels", "win_LOGO", "win_Game", "win_Mission", "win_Completed", "win_Failed", "win_Pause" };
	static string [] m_menuButtons = { "butt_Start", "butt_MFG", "butt_Exit" };
	/// <summary>
	/// Each name needs a public cGame field "m_targets_" plus the name, which buildLevel1 sets by
	/// reflection; the index also fixes the point's x position.
	/// </summary>
	static string [] m_spawns = { "n_Van", "n_PitLeft", "n_PitRight", "m_HouseCentral", "f_HillLeft", "f_HillRight", "f_TruckOnHill", "f_TruckOnHill2" };
	/// <summary>
	/// Built as inactive prefabs; spawned copies get "(Clone)" appended, which is how monsters()
	/// tells them apart.
	/// </summary>
	static string [] m_monsters = { "ZombieMale1", "ZombieFat1", "ZombieFemale1", "Zombie1", "Mutant1", "Mutant2", "Dog1", "Soldier1" };

	public static void Main(string [] args) {
		// Invariant culture makes "wait 1.9" parse, and floats such as 0.8 print, with a dot on
		// any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		start(args.Length > 0 ? args[0] : "Logo");
		Console.WriteLine(state());
		string line;
		// The quit flag is checked before the next read, so a click on the exit button ends the
		// loop without waiting for more input.
		while(!cEngine.m_isQuit && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			if(!command(line)) {
				Console.WriteLine("unknown command or name: " + line);
			}
			Console.WriteLine(state());
		}
	}

	/// <summary>
	/// Drops every object, even the kept ones, and loads the first scene.
	/// </summary>
	public static void start(string scene) {
		cEngine.reset();
		cEngine.m_scenes = new Dictionary<string, Action> {
			{ "Logo", buildLogo }, { "MainMenu", buildMainMenu }, { "Intro", buildIntro }, { "Level1", buildLevel1 }, { "Shop", buildShop }
		};
		// Going through command runs the load frame and the extra one, so the first scene is built
		// and started before Main prints its state.
		command("load " + scene);
	}

	/// <summary>
	/// Runs one command; false when the command or the name it gives is unknown.
	/// </summary>
	public static bool command(string line) {
		string [] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		// Only an object active in the hierarchy is found, so a click on a button inside a hidden
		// window returns false.
		GameObject go = GameObject.Find(arg);
		// Found even while inactive: in Level1 the registry sits on the Player, which stays
		// inactive until the mission starts.
		NPCRegistry npcs = Object.FindObjectOfType<NPCRegistry>(true);
		switch(words.Length > 0 ? words[0] : string.Empty) {
		case "wait":
			// Returning here skips the single frame at the end of the method; each iteration may
			// run two engine frames when a load happens.
			for(int i = (int)Math.Round(float.Parse(arg) / m_frameLength); i > 0; i--) {
				frame();
			}
			return true;
		case "click":
		case "hover":
			if(!go) {
				return false;
			}
			go.SendMessage(words[0] == "click" ? "OnClick" : "OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
			break;
		case "key":
			if(!Enum.TryParse(arg, out KeyCode key)) {
				return false;
			}
			cEngine.pressKey(key);
			break;
		case "kill":
		case "reach":
			if(!npcs) {
				return false;
			}
			// monsters() returns a new list, so unregistering inside the loop does not change what
			// is enumerated; Take caps at the live count, so "kill 20" with three monsters takes
			// three.
			foreach(AI ai in monsters(npcs).Take(int.Parse(arg))) {
				if(words[0] == "reach") {
					// The monster goes to cGame's trigger handler as if it had reached the
					// shelter; continue skips the kill bookkeeping, so what becomes of it is up to
					// that handler.
					Object.FindObjectOfType<cGame>(true).SendMessage("OnTriggerEnter", ai.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
					continue;
				}
				// These steps play a player's shot: leave the registry, count the kill, count a
				// special kill when the clone's name equals the special prefab name, and record
				// the position for a headshot label.
				npcs.UnregisterNPC(ai);
				cGlobal.m_monstersDestroyedOnLevel++;
				if(ai.name == cGlobal.m_specialMonsterPrefabName) {
					cGlobal.m_specialMonstersDestroyedOnLevel++;
				}
				if(words.Length > 2 && words[2] == "head") {
					cGlobal.m_popupHeadshotsPos.Add(ai.transform.position);
				}
				// Destruction waits until the end of the frame run below.
				Object.Destroy(ai.gameObject);
			}
			break;
		case "turn":
			cClaimCameraRotation cam = Object.FindObjectOfType<cClaimCameraRotation>(true);
			if(!cam) {
				return false;
			}
			Vector3 euler = cam.transform.eulerAngles;
			euler.y = float.Parse(arg);
			cam.transform.eulerAngles = euler;
			break;
		case "level":
			cGlobal.m_currentLevelIndex = int.Parse(arg) - 1;
			return true;
		case "load":
			// Checked here because the engine indexes m_scenes with this name at the end of the
			// frame and would throw for an unknown one.
			if(!cEngine.m_scenes.ContainsKey(arg)) {
				return false;
			}
			Application.LoadLevel(arg);
			break;
		case "show":
			foreach(GameObject o in cEngine.m_objects.Where(o => o.name == arg && o.activeInHierarchy)) {
				Console.WriteLine(o.name + " at " + o.transform.position + " angles " + o.transform.eulerAngles);
			}
			// True only when an active object of that name exists; no frame runs, so showing never
			// advances time.
			return go;
		default:
			return false;
		}
		frame();
		return true;
	}

	/// <summary>
	/// One frame, and one more when it ended in a scene load, so that the new scene has started.
	/// </summary>
	static void frame() {
		// A load builds the new scene at the end of the frame, but its components get Start only
		// in a later frame, hence the second one.
		if(cEngine.frame(m_frameLength)) {
			cEngine.frame(m_frameLength);
		}
	}

	/// <summary>
	/// The scene, the windows shown, the live monsters, the time scale, the cursor, then each shown
	/// label with text and each shown slider.
	/// </summary>
	public static string state() {
		List<string> lines = new List<string>();
		lines.Add("scene: " + Application.loadedLevelName);
		GameObject ui = GameObject.Find("UI");
		if(ui) {
			// Uses each window's own active flag, joined in m_windows order, e.g. "win_Game,
			// win_Pause" while paused.
			lines.Add("windows: " + string.Join(", ", m_windows.Where(w => ui.transform.Find(w).gameObject.activeSelf)));
		}
		NPCRegistry npcs = Object.FindObjectOfType<NPCRegistry>(true);
		if(npcs) {
			lines.Add("monsters: " + monsters(npcs).Count);
		}
		lines.Add("time scale: " + Time.timeScale);
		lines.Add("cursor: " + Cursor.lockState);
		foreach(GameObject go in cEngine.m_objects.Where(o => o.activeInHierarchy)) {
			UILabel label = go.GetComponent<UILabel>();
			// Empty labels are skipped, and each line break becomes " | " so a label stays on one
			// printed line.
			if(label && label.text != string.Empty) {
				lines.Add(go.name + ": " + label.text.Replace("\n", " | "));
			}
			UISlider slider = go.GetComponent<UISlider>();
			if(slider) {
				lines.Add(go.name + ": " + slider.sliderValue);
			}
		}
		// The trailing newline ends the last entry too, so callers can match any entry as a whole
		// line between two newlines.
		return string.Join("\n", lines) + "\n";
	}

	/// <summary>
	/// The live monsters of the registry, which holds the towers' soldiers too.
	/// </summary>
	public static List<AI> monsters(NPCRegistry npcs) {
		// Spawned monsters are copies named with "(Clone)"; the tower soldiers built in
		// buildLevel1 are not, so they are left out.
		return npcs.Npcs.Where(ai => ai.name.EndsWith("(Clone)")).ToList();
	}

	/// <summary>
	/// The active flag is set before the parent; a component added to an object not active in the
	/// hierarchy gets no Awake until the object becomes active.
	/// </summary>
	static GameObject make(string name, Transform parent, bool isActive = true) {
		GameObject go = new GameObject(name);
		go.SetActive(isActive);
		go.transform.parent = parent;
		return go;
	}

	static void label(string name, Transform parent, string text = "") {
		make(name, parent).AddComponent<UILabel>().text = text;
	}

	/// <summary>
	/// The UI root with every window and the children that the scripts look up.
	/// </summary>
	static Transform buildUI() {
		// Every window starts active, for the scripts to hide or show. Text_Reward and
		// butt_Continue exist under several windows, so Find and the click command reach the first
		// active one in creation order.
		Transform ui = make("UI", null).transform;
		foreach(string w in m_windows) {
			make(w, ui);
		}
		foreach(string b in m_menuButtons) {
			make(b, ui.Find("MainMenu"));
		}
		Transform win = ui.Find("win_Game");
		label("Cash", win);
		GameObject bar = make("HealthBar", win);
		bar.AddComponent<UISlider>();
		label("Health", bar.transform);
		label("MissionProgress", win);
		label("HelpMessage", win);
		win = ui.Find("win_Mission");
		label("Text_LevelNum", win);
		label("Text_Mission", win);
		label("Text_EnemyDesc", win);
		label("Text_NewEnemyHeader", win, "NEW ENEMY");
		foreach(string ico in new[] { "ico_ZombieCrowd", "ico_Zombie1", "ico_Mutant1", "ico_Mutant2", "ico_Dog1", "ico_Soldier1" }) {
			make(ico, win);
		}
		foreach(string w in new[] { "win_Mission", "win_Completed", "win_Failed", "win_Pause" }) {
			make("butt_Continue", ui.Find(w));
		}
		label("Text_Reward", ui.Find("win_Completed"));
		label("Text_Reward", ui.Find("win_Failed"));
		make("butt_MainMenu", ui.Find("win_Pause"));
		return ui;
	}

	static void buildLogo() {
		buildUI();
		make("Logo", null).AddComponent<cLogo>();
		GameObject music = make("MenuMusicGlobalObject", null);
		music.AddComponent<AudioSource>();
		music.AddComponent<cMenuMusic>();
	}

	static void buildMainMenu() {
		Transform menu = buildUI().Find("MainMenu");
		GameObject logic = make("Menu", null);
		logic.AddComponent<cMainMenu>();
		string [] handlers = { "onStartGame", "onMFG", "onExit" };
		for(int i = 0; i < handlers.Length; i++) {
			cButton button = menu.Find(m_menuButtons[i]).gameObject.AddComponent<cButton>();
			button.m_target = logic;
			button.m_functionName = handlers[i];
		}
		GameObject cam = make("MenuCamera", null);
		cam.AddComponent<Camera>();
		cam.AddComponent<cCameraMainMenu>();
	}

	static void buildIntro() {
		make("Intro", null).AddComponent<cIntro>();
	}

	static void buildLevel1() {
		buildUI();
		GameObject shelter = make("Shelter", null);
		cGame game = shelter.AddComponent<cGame>();
		shelter.AddComponent<AudioSource>();
		shelter.AddComponent<Collider>();
		game.m_audioHitBase = new AudioClip { name = "HitBase" };
		GameObject target = make("ShelterTarget", null);
		target.AddComponent<BreakableObject>();
		game.m_targetMain = new[] { target.transform };

		// the player is inactive until the mission starts
		GameObject player = make("Player", null, false);
		game.m_player = player;
		game.m_playerObj = player.AddComponent<FPSPlayer>();
		game.m_npcs = player.AddComponent<NPCRegistry>();
		// This order fixes the indices: m_weapons[1] is the Shotgun and m_weapons[3] the Rifle.
		game.m_weapons = new[] { "Pistol", "Shotgun", "AssaultRifle", "Rifle" }.Select(w => make(w, player.transform).AddComponent<WeaponBehavior>()).ToArray();
		GameObject cam = make("GameCamera", player.transform);
		game.m_camGame = cam.AddComponent<Camera>();
		cam.AddComponent<cClaimCameraRotation>();
		cam.transform.eulerAngles = new Vector3(0, 180, 0);
		game.m_camWindows = make("WindowsCamera", null).AddComponent<Camera>();

		game.m_spawnPoints = new Transform [m_spawns.Length];
		for(int i = 0; i < m_spawns.Length; i++) {
			game.m_spawnPoints[i] = make(m_spawns[i], null).transform;
			// Points lie along x in steps of ten, e.g. n_PitLeft, index 1, at (10, 0, 60).
			game.m_spawnPoints[i].position = new Vector3(i * 10, 0, 60);
			Transform [] targets = { make(m_spawns[i] + "_target1", null).transform, make(m_spawns[i] + "_target2", null).transform };
			typeof(cGame).GetField("m_targets_" + m_spawns[i]).SetValue(game, targets);
		}
		game.m_monstersPrefabs = m_monsters.Select(m => {
			// Prefabs stay inactive, so their AI never starts and they never register themselves.
			GameObject prefab = make(m, null, false);
			prefab.AddComponent<AI>();
			prefab.AddComponent<NPCAttack>().damage = 20;
			prefab.AddComponent<Collider>();
			return prefab;
		}).ToArray();
		game.m_billboardPref = make("Headshot", null, false);
		game.m_billboardPref.AddComponent<cBillboard>();
		game.m_billboardPref.AddComponent<UILabel>().text = "HEADSHOT!";
		make("BaseProjector", null);
		make("BaseBarrels", null);
		game.m_baseTowers = make("Towers", null);
		// the towers' two soldiers are the kit's NPCs as well
		make("TowerSoldier1", game.m_baseTowers.transform).AddComponent<AI>();
		make("TowerSoldier2", game.m_baseTowers.transform).AddComponent<AI>();
	}

	static void buildShop() {
		buildUI();
		// One item per upgrade, named by the enum value so that "hover Rifle" finds it, with the
		// enum's integer as its id.
		foreach(cGlobal.eUPGRADES u in Enum.GetValues(typeof(cGlobal.eUPGRADES))) {
			make(u.ToString(), null).AddComponent<cPopUpWindowShop>().setID((int)u);
		}
	}
}
