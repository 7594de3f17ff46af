/*
 * Runs the driving scene's HUD and a four-state race flow on top of the car controller and the
 * active race. UI buttons send input straight to the car, and pausing sets timeScale to 0.
 * RACE_START prepares the race, locks the car and runs a three-second countdown that switches to
 * RACE_ACTIVE. RACE_END restores the buttons and returns to FREE_DRIVE two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent (typeof (AudioSource))]
public class GameController : MonoBehaviour {

	enum GameState {FREE_DRIVE, RACE_START, RACE_ACTIVE, RACE_END};

	public CarControllerV1_9 carController;
	// Menu Panels
	public GameObject menuPause;
	public GameObject topLeftHUD;
	public GameObject topCeneterHUD;

	// References to Labels
	public Text lblTime;
	public Text lblCheckpointPassed;
	public Text lblBestTime;
	public Text lblCountDown;
	
	public GameObject btnStartRace;
	public GameObject btnEndRace;

	public RaceController activeRace;

	// SFX
	public AudioClip countClip;
	public AudioClip countFinishClip;

	/// <summary>
	/// HideRaceLabels reads this to tell whether a new race began during its two-second delay.
	/// </summary>
	private GameState state;

	public NativeHandler nativeHandler;

	void Awake () {
		nativeHandler = gameObject.GetComponent<NativeHandler>();
	}
	
	void Start () {
		changeState(GameState.FREE_DRIVE);
		carController.engineStarted = true;
		topLeftHUD.SetActive(false);

		nativeHandler.showBannerAd();
	}
	
	void Update () {		
		// Unity reports the Android back button as escape, so that button also pauses the game.
		if (Input.GetKeyDown("escape")) {
			OnPauseClicked();	
		}
	}

	//--------------------------------------------------------------------------
	// UI Event Handlers
	public void OnPauseClicked() {
		// WaitForSeconds runs on scaled time, so a zero timeScale also freezes the countdown and
		// label-hiding coroutines.
		Time.timeScale = 0;
		carController.engineStarted = false;
		carController.pause();
		menuPause.SetActive(true);
	}
	public void OnRestoreClicked() {
		carController.transform.position = activeRace.startPosition;
		carController.transform.rotation = Quaternion.identity;
		carController.speed = 0;
		OnResumeClicked();
	}
	public void OnRaceStartClicked() {
		changeState(GameState.RACE_START);
	}
	public void OnExitRaceClicked() {
		activeRace.ExitRace();
	}
	public void OnResumeClicked() {
		carController.engineStarted = true;
		carController.resume();
		Time.timeScale = 1;
		menuPause.SetActive(false);	
	}
	public void OnQuitClicked() {
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}
	public void OnForward(bool fw) {
		carController.OnForward(fw);
	}
	public void OnBackward(bool bw) {
		carController.OnBackward(bw);
	}
	public void OnLeft(bool left) {
		carController.OnLeft(left);
	}
	public void OnRight(bool right) {
		carController.OnRight(right);
	}
	public void OnBrake(bool brake) {
		carController.OnHandBrake(brake);	
	}

	//--------------------------------------------------------------------------
	// Game Event Handlers
	private void changeState(GameState state) {
		switch(state) {
			case GameState.FREE_DRIVE:
				topCeneterHUD.SetActive(false);
				nativeHandler.showBannerAd();
				break;

			case GameState.RACE_START:
				activeRace.PrepareRace();

				topCeneterHUD.SetActive(true);
				btnStartRace.SetActive(false);
				btnEndRace.SetActive(true);
	
				lblCountDown.gameObject.SetActive(true);
				// It is started by name so that StopCoroutine with the same string can cancel it
				// in RACE_END.
				StartCoroutine("RaceStartCountdown");
				// The car is held during the countdown; RACE_ACTIVE or RACE_END releases it.
				carController.lockedInPlace = true;
				break;	

			case GameState.RACE_ACTIVE:
				carController.lockedInPlace = false;
				activeRace.StartRace();
				break;
			
			case GameState.RACE_END:
				// A race ended during its countdown must not start, and its car is released.
				StopCoroutine("RaceStartCountdown");
				lblCountDown.gameObject.SetActive(false);
				carController.lockedInPlace = false;
				btnStartRace.SetActive(true);
				btnEndRace.SetActive(false);
	
				topLeftHUD.SetActive(false);
				StartCoroutine(HideRaceLabels());
				break;
		}

		// The parameter shadows the field. The field is set only after the switch, so during a
		// case body it still holds the previous state.
		this.state = state;
	}

	IEnumerator RaceStartCountdown () {
		// This plays through the AudioSource that RequireComponent guarantees. Each step waits one
		// second, so "Go!" appears three seconds after the start.
		audio.PlayOneShot(countClip);
		lblCountDown.text = "3";
		
		yield return new WaitForSeconds (1f);
		audio.PlayOneShot(countClip);
		lblCountDown.text = "2";
		
		yield return new WaitForSeconds (1f);
		audio.PlayOneShot(countClip);
		lblCountDown.text = "1";
		
		yield return new WaitForSeconds (1f);
		audio.PlayOneShot(countFinishClip);
		lblCountDown.text = "Go!";
		
		changeState(GameState.RACE_ACTIVE);

		// The race is already live while "Go!" stays on screen for one more second.
		yield return new WaitForSeconds (1f);
		lblCountDown.gameObject.SetActive(false);		
	}

	public void OnRaceFinished() {
		changeState(GameState.RACE_END);
	}

	IEnumerator HideRaceLabels () {
		yield return new WaitForSeconds (2f);
		// This skips the reset when a race was started within the two seconds, so that race's HUD
		// stays visible.
		if(state != GameState.RACE_START){
			topCeneterHUD.SetActive(false);
			changeState(GameState.FREE_DRIVE);
		}
	}
}
