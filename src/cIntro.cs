using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Waits 4 seconds and then loads Level1.
/// </summary>
public class cIntro : MonoBehaviour {

	Image m_fade;
	int m_mode = 0;
	float m_wait = 4;
	void Start () {
		m_mode = 0;
	}

	// Update is called once per frame
	void Update () {
		m_wait -= Time.deltaTime;
		
		if(m_wait <= 0) {
			// This stays true on every later frame, so the load request repeats until the scene
			// changes.
			Application.LoadLevel("Level1");
		}
	}
}
