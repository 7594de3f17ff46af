/*
 * Reports the first trigger entry to the race, then deactivates itself.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
	public RaceController race;

	private bool passed = false;

	void Start () {
		Reset();
	}

	public void Reset () {
		passed = false;
	}

	void OnTriggerEnter (Collider other) {
		if(!passed) { 
			race.OnCheckpointPassed();
			passed = true;
		}
		// Runs on every trigger entry, even after the checkpoint was already passed.
		gameObject.SetActive(false);
	}
}
