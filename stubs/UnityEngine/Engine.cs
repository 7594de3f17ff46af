// Stands in for the Unity engine and the Android phone it runs on: time, input, screen, storage,
// scene loads and native calls. What reaches the device is printed, e.g. "[android] ...".
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	// The host sets the keys and axes of the next frame; they are cleared after it.
	public static class Input {
		public static HashSet<string> keysDown = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(string name) {
			return keysDown.Contains(name);
		}
		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	public static class Screen {
		public static int width = 1280;
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void LoadLevel(int index) {
			Player.pendingLevel = index;
		}
	}

	// The phone's storage: Save writes the values to the file, which is read back on first use.
	public static class PlayerPrefs {
		public static string file = "playerprefs.txt";
		static string loadedFrom;
		static Dictionary<string, float> values;

		static Dictionary<string, float> Values {
			get {
				if (loadedFrom != file) {
					loadedFrom = file;
					values = new Dictionary<string, float>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] pair = line.Split('\t');
							values[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		public static float GetFloat(string key, float defaultValue) {
			float value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetFloat(string key, float value) {
			Values[key] = value;
		}
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, float> pair in Values) {
				lines.Add(pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine("[log] " + message);
		}
	}

	// Editor drawing: nothing is drawn here.
	public static class Gizmos {
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) {
		}
		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}

	public class RequireComponent : System.Attribute {
		public RequireComponent(System.Type type) {
		}
	}

	public class AddComponentMenu : System.Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	public class HideInInspector : System.Attribute {
	}

	// The Java half is the phone's and an ad service's: each call prints one line.
	public class AndroidJavaClass {
		string className;

		public AndroidJavaClass(string className) {
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args) {
			System.Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	// The Unity player's loop, which the host runs one frame at a time, and the scenes it loads.
	public static class Player {
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<int, System.Action> levels = new Dictionary<int, System.Action>();
		internal static int pendingLevel = -1;
		internal static double time;
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invoke> invokes = new List<Invoke>();

		internal class Routine {
			public IEnumerator routine;
			public double due;
			public MonoBehaviour target;
			public string methodName;
		}

		internal class Invoke {
			public MonoBehaviour target;
			public string methodName;
			public double due;
			public float rate;
		}

		public static void Frame(float length) {
			Time.deltaTime = length * Time.timeScale;
			List<Component> fresh = new List<Component>();
			foreach (GameObject o in scene.ToArray()) {
				if (o.activeInHierarchy) fresh.AddRange(o.components.FindAll(c => !c.awoken));
			}
			foreach (Component c in fresh) {
				c.awoken = true;
				Send(c, "Awake", null);
			}
			foreach (Component c in fresh) Send(c, "Start", null);
			foreach (GameObject o in scene.ToArray()) {
				foreach (Component c in o.components.ToArray()) {
					if (c.awoken && o.activeInHierarchy) Send(c, "Update", null);
				}
			}

			// Scaled time: with a time scale of 0, WaitForSeconds stalls.
			time += Time.deltaTime;
			foreach (Routine r in routines.ToArray()) {
				if (r.due <= time + 0.001) Step(r);
			}
			foreach (Invoke i in invokes.ToArray()) {
				if (i.due <= time + 0.001) {
					i.due += i.rate;
					Send(i.target, i.methodName, null);
				}
			}
			Input.keysDown.Clear();
			Input.axes.Clear();

			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				scene.Clear();
				routines.Clear();
				invokes.Clear();
				System.Console.WriteLine("[scene] loading level " + level);
				levels[level]();
			}
		}

		internal static void Step(Routine r) {
			routines.Remove(r);
			if (r.routine.MoveNext()) {
				WaitForSeconds wait = r.routine.Current as WaitForSeconds;
				r.due = time + (wait != null ? wait.seconds : 0);
				routines.Add(r);
			}
		}

		// Messages reach private methods by name, as Unity's do.
		internal static object Send(Component c, string methodName, object value) {
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m != null ? m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }) : null;
		}
	}
}
