/*
 * Stores each race's best time in PlayerPrefs under "race:" plus its id, and returns -1 when none
 * is saved.
 */
using UnityEngine;

public class UserData {
	public static float GetBestTime(string raceId) {
		return PlayerPrefs.GetFloat ("race:" + raceId, -1);
	}

	public static void SetBestTime(string raceId, float time) {
		PlayerPrefs.SetFloat ("race:" + raceId, time);
		PlayerPrefs.Save ();
	}
}
