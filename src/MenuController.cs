/*
 * Runs the main menu. Play shows a loading panel and loads scene 1 half a second later. Escape and
 * the other buttons hand off to the native handler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

	public GameObject loadingPanel;

	public NativeHandler nativeHandler;

	void Awake () {
		nativeHandler = gameObject.GetComponent<NativeHandler>();
	}
	
	// Use this for initialization
	void Start () {
		loadingPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("escape")) {
			nativeHandler.exitGame();
		}	
	}

	public void OnPlayClicked() {
		loadingPanel.SetActive(true);
		StartCoroutine(LoadLevelDelayed());	
	}

	IEnumerator LoadLevelDelayed () {
		// The delay gives the loading panel a chance to appear before the level load starts.
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel(1);
	}

	public void OnMoreGamesClicked() {
		nativeHandler.goToMoreApps();
	}

	public void OnWebClicked() {
		nativeHandler.goToUrl("http://studio.example?f=rally");
	}
}
