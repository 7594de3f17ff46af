/*
 * Forwards ads, links, more-apps and exit requests as static calls to a Java class on Android. On
 * any other platform the class stays null and every call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeHandler : MonoBehaviour {

	/// <summary>
	/// This is static, so it is created once and shared by every instance across scene loads.
	/// </summary>
	private static AndroidJavaClass nativeHandlerClass;
	public GameObject btnUpdateGame;

	void Start () {
		// On Android, calls made before the first instance's Start has run do nothing.
		if(Application.platform == RuntimePlatform.Android && nativeHandlerClass == null) {
			nativeHandlerClass = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		}	
	}

	public void showBannerAd() {
		if(nativeHandlerClass != null) {
			nativeHandlerClass.CallStatic("showBannerAd");	
		}
	}

	public void hideBannerAd() {
		if(nativeHandlerClass != null) {
			nativeHandlerClass.CallStatic("hideBannerAd");	
		}
	}

	public void showInterstitial() {
		if(nativeHandlerClass != null) {
			nativeHandlerClass.CallStatic("showInterstitial");	
		}
	}

	public void goToUrl(string url) {
		if(nativeHandlerClass != null) {
			nativeHandlerClass.CallStatic("goToUrl", url);	
		}
	}

	public void goToMoreApps () {
		if(nativeHandlerClass != null) {
			nativeHandlerClass.CallStatic("goToMoreApps");	
		}
	}

	public void exitGame () {
		if(nativeHandlerClass != null) {
			nativeHandlerClass.CallStatic("exitGame");	
		}
	}

	//--------------------------------------------------------------------------
	// Callbacks

	public void OnUpdateAvailable (string message) {
		if(btnUpdateGame != null) {
			btnUpdateGame.SetActive(true);
		}
	}
}
