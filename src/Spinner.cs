using UnityEngine;

public class Spinner : MonoBehaviour {
	public RectTransform spinner;
	
	// Use this for initialization
	void Start () {
		spinner = gameObject.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		if (spinner != null) {
			// Rotates 250 degrees per second clockwise on screen, independent of frame rate.
			spinner.Rotate(Vector3.back * Time.deltaTime * 250f);
		}
	}
}
