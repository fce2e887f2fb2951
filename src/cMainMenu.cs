/*
 * Main menu script: it initializes the global tables and hides the listed windows on start, then
 * handles the start, stats-page and exit actions.
 */
using UnityEngine;

public class cMainMenu : MonoBehaviour {

	void Start () {
		cGlobal.init();

		// hide windows menu
		GameObject obj;
		obj = GameObject.Find("win_Shop");if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Mission"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Completed"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Failed"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("PopUp"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Game");if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Levels"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_LOGO"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Pause");if(obj)obj.SetActive(false);
		GameObject musObj = GameObject.Find("MenuMusicGlobalObject");
	}

	/// <summary>
	/// If the profile's level is above 0 the player goes to the Shop scene; otherwise the game
	/// starts Level1 directly.
	/// </summary>
	void onStartGame() {
		cProfile profile = new cProfile();
		if(profile.level > 0) {
			Application.LoadLevel("Shop");
		} else {
			Application.LoadLevel("Level1");
		}
	}

	void onMFG() {
		Application.OpenURL("http://www.games-portal.example/stats/zombie-apocalypse.html");
	}
	/// <summary>
	/// Sets the shared exit flag before quitting, so code that reads cGlobal can see the quit came
	/// from the menu.
	/// </summary>
	void onExit() {
		cGlobal.m_isExitFromMenu = true;
		Application.Quit();
	}
	void Update() {
	}
}
