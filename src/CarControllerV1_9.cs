using UnityEngine;

/// <summary>
/// Drives the car along its facing from the on-screen buttons, which stay held while pressed.
/// </summary>
public class CarControllerV1_9 : MonoBehaviour {

	public bool engineStarted = false;
	// Holds the car still, as during the race countdown.
	public bool lockedInPlace = false;

	// Holds the crash AudioSource.
	public GameObject crashAudio;

	public float topSpeed = 30f;
	public float acceleration = 10f;
	public float turnSpeed = 60f;
	public float speed = 0;

	private bool paused = false;
	private bool forward = false;
	private bool backward = false;
	private bool left = false;
	private bool right = false;
	private bool handBrake = false;

	void Update () {
		if(paused) return;

		if(lockedInPlace || handBrake) {
			speed = 0;
		} else if(engineStarted) {
			float throttle = (forward ? 1 : 0) - (backward ? 1 : 0);
			speed = Mathf.Clamp(speed + throttle * acceleration * Time.deltaTime, -topSpeed, topSpeed);
		}

		// Turns in proportion to speed, so only while moving, and the other way when reversing.
		float steer = (right ? 1 : 0) - (left ? 1 : 0);
		transform.Rotate(0, steer * turnSpeed * Time.deltaTime * speed / topSpeed, 0);
		transform.position += transform.TransformDirection(Vector3.forward) * speed * Time.deltaTime;
	}

	public void pause() {
		paused = true;
	}
	public void resume() {
		paused = false;
	}

	public void OnForward(bool fw) {
		forward = fw;
	}
	public void OnBackward(bool bw) {
		backward = bw;
	}
	public void OnLeft(bool left) {
		this.left = left;
	}
	public void OnRight(bool right) {
		this.right = right;
	}
	public void OnHandBrake(bool brake) {
		handBrake = brake;
	}
}
