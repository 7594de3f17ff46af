/*
 * Scales each listed UI element once at start by screen width over the design width, times
 * lowResFactor below 500 pixels. A 640-wide screen gives 0.5.
 */
using UnityEngine;

public class UIAdapter : MonoBehaviour {
	public RectTransform [] uiComponents;
	public float uiDesignWidth = 1280;
	public float lowResFactor = 1f;

	// Use this for initialization
	void Start () {
		float factor = Screen.width / uiDesignWidth;

		if (Screen.width < 500)
			factor *= lowResFactor;

		for (int i = 0; i < uiComponents.Length; i++) {
			Vector3 localScale = uiComponents[i].localScale;
			uiComponents[i].localScale = new Vector3(localScale.x * factor, localScale.y * factor, localScale.z * factor);
		}
	}
}
