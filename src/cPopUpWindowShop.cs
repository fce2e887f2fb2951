using UnityEngine;

/// <summary>
/// Shop item that reports hover, so the global popup shows the description for m_id.
/// </summary>
public class cPopUpWindowShop : MonoBehaviour {

	public int  m_id;
	void OnMouseOver() {
		// Unity calls this every frame the cursor is over the collider. That keeps the timer at
		// 0.2 while the cursor hovers.
		cGlobal.m_timeShowPopUpInShop = 0.2f;
		cGlobal.m_popupID = m_id;
	}

	public void setID(int id) {
		m_id = id;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
