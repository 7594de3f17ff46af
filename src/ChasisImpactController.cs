/*
 * Plays a crash sound through the car's crash audio when this car's chassis collider hits
 * something.
 */
using UnityEngine;

public class ChasisImpactController : MonoBehaviour {

	private CarControllerV1_9 carController;

	public GameObject chassis;

	public AudioClip[] crashSounds;

	void Awake () {
		carController = transform.GetComponent<CarControllerV1_9>();	
	}

	void Start () {
		if(chassis != null) {
			chassis.tag = "chassis";		
		}
	}

	void OnCollisionEnter(Collision collision) {

		if(collision.contacts.Length < 1) return;

		//crash
		if(collision.contacts[0].thisCollider.tag == "chassis" && crashSounds.Length > 0) {
			// Random.Range with ints excludes the upper bound, so three clips give index 0, 1 or
			// 2. The pitch is picked between 1 and 1.2.
			carController.crashAudio.audio.clip = crashSounds[ Random.Range(0, crashSounds.Length)];
			carController.crashAudio.audio.pitch = Random.Range(1f, 1.2f);
			carController.crashAudio.audio.Play();
		}	
	}
}
