// Plays the Unity player's part: builds the two scenes as the editor's scene files hold them and
// turns typed lines into taps, keys and physics events, each line followed by one frame.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Example {
	const float FrameLength = 0.02f;

	/// <summary>
	/// Player.Frame calls levels[index]() when a pending load comes due, so both builders must be
	/// registered before the first Load; index 0 is the menu and 1 the track.
	/// </summary>
	static Example () {
		Player.levels[0] = Menu;
		Player.levels[1] = Track;
	}

	/// <summary>
	/// Runs until standard input ends; a bad line prints the usage and play goes on.
	/// </summary>
	static void Main () {
		Load(0);
		string line;
		while((line = System.Console.ReadLine()) != null) {
			Do(line);
		}
	}

	// Loads the scene of that build index and runs its first frame.
	public static void Load (int level) {
		Application.LoadLevel(level);
		// LoadLevel only records the index. This zero-length frame clears the old scene and calls
		// the builder at its end, and the next frame gives the new components Awake and Start
		// before their first Update.
		Player.Frame(0);
		Player.Frame(FrameLength);
	}

	public static void Do (string line) {
		string[] words = line.Trim().Split(' ');
		// Every command but wait is followed by one frame, so the next Update sees its effect.
		int frames = 1;
		try {
			switch(words[0]) {
				case "click":
					// Taps reach MenuController in the menu scene, else GameController; a third
					// word becomes a bool argument, so 'click OnForward true' sends true.
					MonoBehaviour controller = Object.FindObjectOfType<MenuController>();
					(controller ?? Object.FindObjectOfType<GameController>()).gameObject.SendMessage(words[1], words.Length > 2 ? (object)bool.Parse(words[2]) : null);
					break;
				case "key":
					// Frame clears keysDown after the Updates, so the key counts as pressed for
					// that one frame only.
					Input.keysDown.Add(words[1]);
					break;
				case "mouse":
					// Axes are cleared after the frame too, so a mouse move lasts one frame;
					// numbers take a dot as the decimal mark in any culture.
					Input.axes["Mouse X"] = float.Parse(words[1], CultureInfo.InvariantCulture);
					Input.axes["Mouse Y"] = float.Parse(words[2], CultureInfo.InvariantCulture);
					break;
				case "wait":
					// Seconds become a rounded count of 0.02-second frames: 'wait 0.44' gives 22
					// frames and 'wait 0' none.
					frames = (int)System.Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength);
					break;
				case "enter":
				case "leave":
					// The named object gets the car's Collider. An inactive object, such as a
					// checkpoint not yet shown, gets nothing, since SendMessage skips it.
					GameObject.Find(words[1]).SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Car().GetComponent<Collider>());
					break;
				case "crash":
					// With no name the car gets a collision without contacts; 'crash Chassis'
					// gives one contact whose thisCollider is the chassis collider.
					Collision collision = new Collision { contacts = new ContactPoint[0] };
					if(words.Length > 1) {
						collision.contacts = new[] { new ContactPoint { thisCollider = GameObject.Find(words[1]).GetComponent<Collider>() } };
					}
					Car().SendMessage("OnCollisionEnter", collision);
					break;
				case "update":
					// Drops the command word: 'update 1.1 is out' passes '1.1 is out'.
					Object.FindObjectOfType<NativeHandler>().gameObject.SendMessage("OnUpdateAvailable", line.Trim().Substring(6).Trim());
					break;
				case "show":
					Show();
					break;
				default:
					throw new System.FormatException();
			}
		} catch(System.Exception e) when (!(e is System.Reflection.TargetInvocationException)) {
			System.Console.WriteLine("click HANDLER [true|false] | key NAME | mouse DX DY | wait SECONDS | enter NAME | leave NAME | crash [NAME] | update MESSAGE | show");
		}
		for(int i = 0; i < frames; i++) {
			Player.Frame(FrameLength);
		}
	}

	/// <summary>
	/// Throws NullReferenceException in the menu scene, which has no car; Do then prints the usage.
	/// </summary>
	static GameObject Car () {
		return Object.FindObjectOfType<CarControllerV1_9>().gameObject;
	}

	static void Show () {
		// Lists active objects in creation order, with a Text's label and the position of objects
		// named Car or Camera.
		foreach(GameObject o in Player.scene) {
			if(o.activeInHierarchy) {
				Text label = o.GetComponent<Text>();
				System.Console.WriteLine(o.name + (label != null ? ": " + label.text : "") + (o.name == "Car" || o.name == "Camera" ? " at " + o.transform.position : ""));
			}
		}
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject o = new GameObject(name);
		// Parenting only places the object in the hierarchy: an inactive parent hides its children
		// through activeInHierarchy.
		if(parent != null) o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static Text Label (string name, GameObject parent) {
		return Make(name, parent).AddComponent<Text>();
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static void Menu () {
		GameObject menu = Make("Menu");
		MenuController menuController = menu.AddComponent<MenuController>();
		// The update button starts hidden until an 'update' line sends OnUpdateAvailable.
		menu.AddComponent<NativeHandler>().btnUpdateGame = Make("BtnUpdateGame", null, false);

		menuController.loadingPanel = Make("LoadingPanel");
		menuController.loadingPanel.AddComponent<RectTransform>();
		menuController.loadingPanel.AddComponent<Spinner>();

		GameObject buttons = Make("MenuButtons");
		UIAdapter adapter = buttons.AddComponent<UIAdapter>();
		// The tests expect this scale to be 0.5 at width 640 and 400/1280 × 1.5 at width 400.
		adapter.uiComponents = new[] { buttons.AddComponent<RectTransform>() };
		adapter.lowResFactor = 1.5f;

		Make("Camera").AddComponent<FlyCam>().transform.position = new Vector3(0, 10, -40);
		GameObject path = Make("Path");
		path.AddComponent<WaypointCam>();
		path.transform.position = new Vector3(0, 10, 0);
		Make("Waypoint1", path).transform.position = new Vector3(0, 10, 80);
		Make("Waypoint2", path).transform.position = new Vector3(80, 10, 80);
	}

	static void Track () {
		GameObject game = Make("Game");
		GameController gameController = game.AddComponent<GameController>();
		game.AddComponent<AudioSource>();
		game.AddComponent<NativeHandler>();
		gameController.countClip = Clip("count");
		gameController.countFinishClip = Clip("countFinish");

		// The pause menu and, below, the end-race button start hidden.
		gameController.menuPause = Make("MenuPause", null, false);
		gameController.topLeftHUD = Make("TopLeftHUD");
		gameController.lblBestTime = Label("LblBestTime", gameController.topLeftHUD);
		gameController.btnStartRace = Make("BtnStartRace", gameController.topLeftHUD);
		gameController.btnEndRace = Make("BtnEndRace", gameController.topLeftHUD, false);
		gameController.topCeneterHUD = Make("TopCenterHUD");
		gameController.lblTime = Label("LblTime", gameController.topCeneterHUD);
		gameController.lblCheckpointPassed = Label("LblCheckpointPassed", gameController.topCeneterHUD);
		gameController.lblCountDown = Label("LblCountDown", gameController.topCeneterHUD);

		GameObject car = Make("Car");
		gameController.carController = car.AddComponent<CarControllerV1_9>();
		ChasisImpactController impact = car.AddComponent<ChasisImpactController>();
		// The car's Collider is what enter and leave pass to triggers; a crash contact must name
		// the chassis Collider to play a sound.
		car.AddComponent<Collider>();
		impact.chassis = Make("Chassis", car);
		impact.chassis.AddComponent<Collider>();
		impact.crashSounds = new[] { Clip("crash1"), Clip("crash2") };
		gameController.carController.crashAudio = Make("CrashAudio", car);
		gameController.carController.crashAudio.AddComponent<AudioSource>();

		Make("Camera").AddComponent<MouseLook>().transform.position = new Vector3(0, 3, -8);

		GameObject zone = Make("StartZone");
		RaceController race = zone.AddComponent<RaceController>();
		zone.AddComponent<Renderer>();
		zone.AddComponent<Collider>();
		// raceId keys the saved best time; startPosition (0, 0, 2) is where restoring puts the
		// car, as a test checks.
		race.raceId = "hills";
		race.startPosition = new Vector3(0, 0, 2);
		race.checkpoints = new CheckPoint[3];
		for(int i = 0; i < race.checkpoints.Length; i++) {
			// Checkpoints start hidden, so triggers reach them only once the race shows them; each
			// keeps a link back to its race.
			GameObject checkpoint = Make("Checkpoint" + (i + 1), null, false);
			checkpoint.AddComponent<Collider>();
			race.checkpoints[i] = checkpoint.AddComponent<CheckPoint>();
			race.checkpoints[i].race = race;
		}
		gameController.activeRace = race;
	}
}
