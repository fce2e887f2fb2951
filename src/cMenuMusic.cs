/*
 * Keeps one audio object alive across scenes, stopping its music in Level1 and resuming it in any
 * other scene.
 */
using UnityEngine;

public class cMenuMusic : MonoBehaviour {

	string m_curScene;

	void Awake() {
		DontDestroyOnLoad(transform.gameObject);
		m_curScene = string.Empty;
	}

	void Update () {
		// The check runs only when the scene changes.
		if(m_curScene != Application.loadedLevelName) {
			m_curScene = Application.loadedLevelName;
			AudioSource au = GetComponent<AudioSource>();

			if(Application.loadedLevelName == "Level1") {
				au.Stop();
			} else if(!au.isPlaying){
				au.Play();
			}
		}
	}
}
