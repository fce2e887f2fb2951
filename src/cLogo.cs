/*
 * Splash scene script: it initializes the global tables, hides the listed menu windows that are
 * active, and after two seconds of frame time loads the MainMenu scene.
 */
using UnityEngine;

public class cLogo : MonoBehaviour {

	float m_wait = 2;
	void Start () {
		cGlobal.init();

		// hide windows menu
		GameObject obj;
		// GameObject.Find returns null for absent or inactive objects, so each check skips windows
		// this scene lacks.
		obj = GameObject.Find("win_Shop");if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Mission"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Completed"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Failed"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("PopUp"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Game");if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Levels"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("MainMenu"); if(obj)obj.SetActive(false);
		obj = GameObject.Find("win_Pause");if(obj)obj.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		m_wait -= Time.deltaTime;

		if(m_wait <= 0)
			Application.LoadLevel("MainMenu");
	}
}
