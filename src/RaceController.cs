/*
 * Runs one timed checkpoint race. Entering this object's trigger zone picks the race. PrepareRace,
 * StartRace and repeated OnCheckpointPassed calls then carry it to FinishRace, or ExitRace ends it
 * early. Checkpoints are activated one at a time in array order, and currentCheckpointIndex counts
 * those shown so far. Time adds up each frame while started and is written to the shared
 * GameController labels twice a second. The best time is loaded from and saved to UserData, where
 * a negative value means none is stored.
 */
using UnityEngine;

public class RaceController : MonoBehaviour {
	public string raceId;
	public Vector3 startPosition;
	public CheckPoint [] checkpoints;

	private GameController gameController;

	public float elapsedTime = 0;
	private bool started = false;
	private int currentCheckpointIndex = 0;
	/// <summary>
	/// Negative when no time is stored for raceId, because UserData returns -1 by default.
	/// </summary>
	private float bestTime;

	private void Awake() {
		gameController = FindObjectOfType<GameController> ();
	}

	private void Start() {
		bestTime = UserData.GetBestTime (raceId);
	}
	
	private void Update() {
		if (started) {
			elapsedTime += Time.deltaTime;
		}
	}

	private void ShowBestTime() {
		if (bestTime < 0) {
			gameController.lblBestTime.text = "Best time: -";
		} else {
			gameController.lblBestTime.text = "Best time: " + GetFormatedTime(bestTime);
		}
	}

	public void PrepareRace() {
		Debug.Log("preparing race...");
		// Hides this start zone's renderer during the race; StopRace shows it again.
		renderer.enabled = false;
		currentCheckpointIndex = 0;
		gameController.lblCheckpointPassed.text = "0/" + checkpoints.Length;
		gameController.lblTime.text = "Time: 00:00:00";

		// Checkpoint 0 is hidden as a preview and then activated by ShowNextCheckpoint, which
		// leaves the index at 1.
		PreviewFirstCheckPoint (false);
		ShowNextCheckpoint ();
	}

	public void StartRace() {
		Debug.Log("race started");
		elapsedTime = 0;
		started = true;
		// Refreshes the time label every half second rather than every frame, so StopRace must
		// cancel it.
		InvokeRepeating ("UpdateElapsedTime", 0.5f, 0.5f);
	}

	public void FinishRace() {
		StopRace ();

		gameController.lblTime.text = "Race finished!";

		//new record
		if (bestTime < 0 || bestTime > elapsedTime) {
			gameController.lblCheckpointPassed.text = "NEW RECORD!\n" + GetFormatedTime(elapsedTime);
			UserData.SetBestTime(raceId, elapsedTime);
			bestTime = elapsedTime;
		} else {
			gameController.lblCheckpointPassed.text = "Time: " + GetFormatedTime(elapsedTime);
		}
		
		gameController.OnRaceFinished ();
	}

	public void ExitRace() {
		StopRace ();

		gameController.lblTime.text = "Race finished!";
		gameController.lblCheckpointPassed.text = " ";

		gameController.OnRaceFinished ();
	}

	private void StopRace() {
		CancelInvoke ("UpdateElapsedTime");

		for (int i = 0; i < checkpoints.Length; i++) {
			checkpoints[i].gameObject.SetActive(false);
		}
		
		renderer.enabled = true;
		started = false;
	}

	private void UpdateElapsedTime() {
		gameController.lblTime.text = "Time: " + GetElapsedTime ();
	}

	public string GetElapsedTime() {
		return GetFormatedTime (elapsedTime);
	}

	/// <summary>
	/// Truncates to whole tenths with no zero padding. For example, 75.35 gives 1 minute, 15
	/// seconds and 3 tenths, shown as "1:15:3".
	/// </summary>
	public string GetFormatedTime(float time) {
		int efftime = (int)time;
		int minutes = efftime / 60;
		int seconds = efftime % 60;
		int decimals = (int)((time - efftime)*10f);

		return minutes + ":" + seconds + ":" + decimals;
	}

	public void OnCheckpointPassed() {
		// The index counts checkpoints already activated. After the last of N is passed, the label
		// shows N/N and ShowNextCheckpoint finishes the race.
		gameController.lblCheckpointPassed.text = currentCheckpointIndex + "/" + checkpoints.Length;
		ShowNextCheckpoint ();
	}

	public void ShowNextCheckpoint() {
		if (currentCheckpointIndex == checkpoints.Length) {
			FinishRace();
			return;
		}

		checkpoints [currentCheckpointIndex].Reset ();
		checkpoints [currentCheckpointIndex].gameObject.SetActive (true);
		currentCheckpointIndex ++;
	}

	public void PreviewFirstCheckPoint(bool active) {
		checkpoints [0].gameObject.SetActive (active);
	}

	private void OnTriggerEnter(Collider other) {
		// While a race runs, no start zone may take over from it.
		if (gameController.activeRace.started) {
			return;
		}
		gameController.activeRace = this;
		gameController.nativeHandler.hideBannerAd ();
		ShowBestTime ();
		gameController.topLeftHUD.SetActive (true);
		PreviewFirstCheckPoint (true);
	}
	
	private void OnTriggerExit(Collider other) {
		// During a race the car leaves start zones, so the HUD and preview must stay and the
		// banner stays hidden.
		if (!gameController.activeRace.started) {
			gameController.topLeftHUD.SetActive (false);
			PreviewFirstCheckPoint (false);
			gameController.nativeHandler.showBannerAd ();
		}
	}
}
