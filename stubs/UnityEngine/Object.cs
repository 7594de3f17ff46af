// Stands in for the Unity engine: objects, components and the scene hierarchy. Nothing is drawn,
// simulated or heard; a sound prints one line.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null is false here; in Unity a destroyed object also converts to false.
		/// </summary>
		public static implicit operator bool (Object o) {
			return o != null;
		}

		/// <summary>
		/// Inactive objects are searched too, unlike Unity's FindObjectOfType, which skips them.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Component {
			foreach (GameObject o in Player.scene) {
				T c = o.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			Player.scene.Add(this);
			AddComponent<Transform>();
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			// A RectTransform takes the place of the Transform, as in Unity.
			if (c is Transform) {
				components.Remove(transform);
				transform = c as Transform;
			}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		/// <summary>
		/// Inactive children are included here; Unity's default call leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			T own = GetComponent<T>();
			if (own != null) found.Add(own);
			foreach (Transform child in transform.children) {
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		/// <summary>
		/// Finds inactive objects as well, while Unity's GameObject.Find returns only active ones.
		/// </summary>
		public static GameObject Find(string name) {
			return Player.scene.Find(o => o.name == name);
		}

		// Like Unity's, it reaches no inactive object.
		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) {
				Player.Send(c, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform {
			get { return gameObject.transform; }
		}
		public string tag {
			get { return gameObject.tag; }
		}
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}
		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}
		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}
	}

	// World values only: a parent gives the hierarchy, not an offset.
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			// A null value throws here, where Unity unparents the transform.
			set {
				parentTransform = value;
				value.children.Add(this);
			}
		}

		public Vector3 localEulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public void Rotate(float x, float y, float z) {
			rotation = rotation * Quaternion.Euler(x, y, z);
		}
		public void Rotate(Vector3 eulerAngles) {
			Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}
		/// <summary>
		/// Scale is ignored here; Unity's InverseTransformPoint also divides by it.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 point) {
			return Quaternion.Inverse(rotation) * (point - position);
		}
	}

	public class RectTransform : Transform {
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) {
			Player.Step(new Player.Routine { routine = routine });
		}
		// Only a coroutine started by name can be stopped by name.
		public void StartCoroutine(string methodName) {
			Player.Step(new Player.Routine { routine = (IEnumerator)Player.Send(this, methodName, null), target = this, methodName = methodName });
		}
		public void StopCoroutine(string methodName) {
			Player.routines.RemoveAll(r => r.target == this && r.methodName == methodName);
		}
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Player.invokes.Add(new Player.Invoke { target = this, methodName = methodName, due = Player.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) {
			Player.invokes.RemoveAll(i => i.target == this && i.methodName == methodName);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class AudioClip : Object {
	}

	// No sound device here: each play prints the clip's name.
	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1;

		public void Play() {
			System.Console.WriteLine("[sound] " + clip.name + " " + pitch.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		}
		public void PlayOneShot(AudioClip clip) {
			System.Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class Collider : Component {
	}

	public class Collision {
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Collider thisCollider;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
