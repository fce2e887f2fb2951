// Stand-in for NGUI, the UI kit: only the widget values that the scripts set. Nothing is drawn; the
// example program prints them.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = string.Empty;
}

public class UISlider : MonoBehaviour {
	public float sliderValue;
}
