/*
 * Drives both scenes through Example.Do command lines and checks the objects, labels, positions
 * and printed device lines that result. xUnit builds a new instance for each test, and its
 * constructor points PlayerPrefs at a new temporary file, resets the static time scale and screen
 * width, and sends Console output to a StringWriter. Play empties that writer before each batch,
 * so it returns only that batch's lines. Tests run one at a time because the scene, input, time
 * and preferences they touch are all static.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the scenes that example/ builds, from a freshly loaded one, time scale 1
// and a preferences file of its own.
public class GameTests : System.IDisposable {
	StringWriter output = new StringWriter();

	public GameTests () {
		// PlayerPrefs reloads whenever file changes, so best times saved by one test never reach
		// another; Dispose deletes the file.
		PlayerPrefs.file = Path.GetTempFileName();
		// A test that stops while paused would otherwise leave the static time scale at 0 for the
		// next.
		Time.timeScale = 1;
		Screen.width = 1280;
		System.Console.SetOut(output);
	}

	public void Dispose () {
		File.Delete(PlayerPrefs.file);
	}

	// Plays the lines and returns what reached the device meanwhile.
	string Play (params string[] lines) {
		output.GetStringBuilder().Clear();
		foreach(string line in lines) Example.Do(line);
		return output.ToString();
	}

	static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	static bool Shown (string name) {
		return Find(name).activeInHierarchy;
	}

	static string Label (string name) {
		return Find(name).GetComponent<Text>().text;
	}

	[Fact]
	public void PlayShowsTheLoadingPanelThenLoadsTheTrack () {
		Example.Load(0);
		Play("click OnPlayClicked");
		Assert.True(Shown("LoadingPanel"));
		// The click frame plus 22 frames make 0.46 seconds, with no load yet; 2 more frames, 0.50
		// seconds in all, bring it.
		Assert.DoesNotContain("[scene]", Play("wait 0.44"));
		Assert.Contains("[scene] loading level 1", Play("wait 0.04"));
		Assert.NotNull(Find("Car"));
	}

	[Fact]
	public void MenuReachesTheNativeSideAndSpinsWhileLoading () {
		Example.Load(0);
		// On the menu, escape asks the phone to exit.
		string sent = Play("click OnMoreGamesClicked", "click OnWebClicked", "key escape");
		Assert.Contains("NativeHandler.goToMoreApps()", sent);
		Assert.Contains("NativeHandler.goToUrl(http://studio.example?f=rally)", sent);
		Assert.Contains("NativeHandler.exitGame()", sent);
		Assert.False(Shown("BtnUpdateGame"));
		Play("update 1.1 is out");
		Assert.True(Shown("BtnUpdateGame"));
		Assert.Equal(0, Find("LoadingPanel").transform.localEulerAngles.z);
		// The spinner turns the panel only once loading begins; 'wait 0.2' is 10 frames.
		Play("click OnPlayClicked", "wait 0.2");
		Assert.NotEqual(0, Find("LoadingPanel").transform.localEulerAngles.z);
	}

	[Fact]
	public void MenuCameraFliesToEachWaypointInTurnAndLoops () {
		Example.Load(0);
		Transform camera = Find("Camera").transform;
		// The list starts with -1 so a last entry always exists. A waypoint is recorded on coming
		// within 10 units, and only when it differs from the previous one, over 3000 frames or 60
		// seconds.
		List<int> reached = new List<int> { -1 };
		for(int frame = 0; frame < 3000; frame++) {
			Play("wait 0.02");
			for(int i = 0; i < WaypointCam.waypoints.Length; i++) {
				if((WaypointCam.waypoints[i].position - camera.position).magnitude < 10 && reached[reached.Count - 1] != i) reached.Add(i);
			}
		}
		// The three waypoints are visited in order, then the first again.
		Assert.Equal("-1,0,1,2,0,1,2", string.Join(",", reached.GetRange(0, 7)));
	}

	[Fact]
	public void MenuScalesByScreenWidthAndLowResFactor () {
		Screen.width = 640;
		Example.Load(0);
		// At 640 the scale is 640/1280 = 0.5 with no factor; at 400 the factor applies, 0.3125 ×
		// 1.5 = 0.46875.
		Assert.Equal(0.5f, Find("MenuButtons").transform.localScale.x);
		Screen.width = 400;
		Example.Load(0);
		Assert.Equal(400f / 1280 * 1.5f, Find("MenuButtons").transform.localScale.x, 5);
	}

	[Fact]
	public void CarDrivesTurnsWhileMovingBrakesAndReverses () {
		Example.Load(1);
		Transform car = Find("Car").transform;
		// Turning scales with speed, so steering a stopped car neither moves nor turns it.
		Play("click OnRight true", "wait 0.5", "click OnRight false");
		Assert.Equal("(0.0, 0.0, 0.0)", car.position.ToString());
		Assert.Equal(0, car.localEulerAngles.y);
		// About 51 frames of forward at acceleration 10 give a speed near 10 and roughly 5 units
		// of travel straight along +z.
		Play("click OnForward true", "wait 1", "click OnForward false");
		Assert.Equal(0, car.position.x);
		Assert.True(car.position.z > 3);
		Play("click OnBrake true");
		// Captured after the brake click's frame, so the car is already held.
		float z = car.position.z;
		Play("wait 0.5", "click OnBrake false");
		Assert.Equal(z, car.position.z);
		// The brake left speed at 0, so backward now drives toward −z.
		Play("click OnBackward true", "wait 1");
		Assert.True(car.position.z < z);
		Play("click OnLeft true", "wait 0.5");
		// While the car moves, steering turns it.
		Assert.NotEqual(0, car.localEulerAngles.y);
	}

	[Fact]
	public void PauseStopsTimeUntilResumeAndQuitRestoresIt () {
		Example.Load(1);
		Transform car = Find("Car").transform;
		Play("click OnForward true", "key escape");
		Assert.True(Shown("MenuPause"));
		// Time scale 0 makes every frame's deltaTime 0, so neither the car nor the coroutines
		// advance.
		Assert.Equal(0f, Time.timeScale);
		float z = car.position.z;
		Play("wait 1");
		Assert.Equal(z, car.position.z);
		Play("click OnResumeClicked", "wait 0.5");
		Assert.False(Shown("MenuPause"));
		Assert.True(car.position.z > z);

		// Paused during the countdown, the label stays at 3; 1.1 seconds after resume it reads 2.
		Play("enter StartZone", "click OnRaceStartClicked", "click OnPauseClicked", "wait 2");
		Assert.Equal("3", Label("LblCountDown"));
		Play("click OnResumeClicked", "wait 1.1");
		Assert.Equal("2", Label("LblCountDown"));

		// Quitting from pause loads the menu and sets the time scale back to 1.
		Assert.Contains("[scene] loading level 0", Play("click OnPauseClicked", "click OnQuitClicked"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void StartZoneShowsTheRaceUntilLeftButNotDuringARace () {
		Example.Load(1);
		// Ad calls show as [android] lines.
		Assert.Contains("hideBannerAd", Play("enter StartZone"));
		Assert.True(Shown("TopLeftHUD"));
		Assert.Equal("Best time: -", Label("LblBestTime"));
		Assert.True(Shown("Checkpoint1"));
		Assert.Contains("showBannerAd", Play("leave StartZone"));
		Assert.False(Shown("TopLeftHUD"));
		Assert.False(Shown("Checkpoint1"));
		// Once a race runs, leaving the zone keeps the HUD and checkpoints.
		Play("enter StartZone", "click OnRaceStartClicked", "wait 3.1", "leave StartZone");
		Assert.True(Shown("TopLeftHUD"));
		Assert.True(Shown("Checkpoint1"));
	}

	[Fact]
	public void RaceCountsDownCountsCheckpointsAndKeepsTheRecord () {
		Example.Load(1);
		Transform car = Find("Car").transform;
		// The car stays at z 0 through the countdown even with forward held; about 3.1 seconds in,
		// the label reads Go! after three count sounds and countFinish.
		string sounds = Play("enter StartZone", "click OnRaceStartClicked", "click OnForward true", "wait 2");
		Assert.Equal("1", Label("LblCountDown"));
		Assert.Equal(0, car.position.z);
		sounds += Play("wait 1.1");
		Assert.Equal("Go!", Label("LblCountDown"));
		Assert.Contains("[sound] count\n[sound] count\n[sound] count\n[sound] countFinish\n", sounds);
		Assert.True(car.position.z > 0);

		// The second enter is lost: the first hides Checkpoint1 and SendMessage skips inactive
		// objects, so the count stays 1/3.
		Play("enter Checkpoint1", "enter Checkpoint1");
		Assert.Equal("1/3", Label("LblCheckpointPassed"));
		Assert.False(Shown("Checkpoint1"));
		Play("enter Checkpoint2");
		Assert.Equal("2/3", Label("LblCheckpointPassed"));
		Play("enter Checkpoint3");
		Assert.StartsWith("NEW RECORD!\n", Label("LblCheckpointPassed"));
		float record = UserData.GetBestTime("hills");
		Assert.True(record > 0);
		// About 2 seconds after finishing, the HUD closes and the banner ad returns.
		Assert.Contains("showBannerAd", Play("wait 2.1"));
		Assert.False(Shown("TopCenterHUD"));

		// The last checkpoint comes about 204 frames after the start click here, against about 160
		// in the first race, so this time is slower and the record stays.
		Play("enter StartZone", "click OnRaceStartClicked", "wait 4", "enter Checkpoint1", "enter Checkpoint2", "enter Checkpoint3");
		Assert.StartsWith("Time: ", Label("LblCheckpointPassed"));
		Assert.Equal(record, UserData.GetBestTime("hills"));
	}

	[Fact]
	public void EndingARaceEarlyHidesCheckpointsAndSavesNoTime () {
		Example.Load(1);
		Play("enter StartZone", "click OnRaceStartClicked", "wait 3.1", "enter Checkpoint1", "click OnExitRaceClicked");
		Assert.Equal("Race finished!", Label("LblTime"));
		Assert.All(new[] { "Checkpoint1", "Checkpoint2", "Checkpoint3" }, name => Assert.False(Shown(name)));
		Assert.True(Find("StartZone").GetComponent<Renderer>().enabled);
		// -1 means no best time is saved.
		Assert.Equal(-1, UserData.GetBestTime("hills"));

		// Ending during the countdown still frees the car to drive.
		Play("click OnRaceStartClicked", "wait 1", "click OnExitRaceClicked", "click OnForward true", "wait 4");
		Assert.Equal("Race finished!", Label("LblTime"));
		Assert.True(Find("Car").transform.position.z > 0);
	}

	[Fact]
	public void RecordStaysAfterQuitAndShowsFormatted () {
		Example.Load(1);
		// Quit loads the menu, and 'wait 1' covers the half-second before the track is rebuilt;
		// the best time survives the scene change.
		Play("enter StartZone", "click OnRaceStartClicked", "wait 4", "enter Checkpoint1", "enter Checkpoint2", "enter Checkpoint3", "click OnQuitClicked", "click OnPlayClicked", "wait 1", "enter StartZone");
		RaceController race = Object.FindObjectOfType<RaceController>();
		Assert.Equal("Best time: " + race.GetFormatedTime(UserData.GetBestTime("hills")), Label("LblBestTime"));
		// 65.37 seconds prints as 1:5:3, with no zero padding.
		Assert.Equal("1:5:3", race.GetFormatedTime(65.37f));
	}

	[Fact]
	public void OnlyAChassisContactPlaysACrashSound () {
		Example.Load(1);
		// The captured group is the pitch the AudioSource prints, expected between 1 and 1.2.
		Match crash = Regex.Match(Play("crash Chassis"), @"\[sound\] crash[12] (\S+)");
		Assert.True(crash.Success);
		Assert.InRange(float.Parse(crash.Groups[1].Value, CultureInfo.InvariantCulture), 1f, 1.2f);
		// A contact on the car's own collider, or no contact at all, plays nothing.
		Assert.DoesNotContain("[sound]", Play("crash Car", "crash"));
	}

	[Fact]
	public void MouseTurnsTheCameraAndPitchStopsAtTheLimits () {
		Example.Load(1);
		Transform camera = Find("Camera").transform;
		Play("mouse 1 0");
		// One unit of mouse X turns the camera 15 degrees.
		Assert.Equal(15, camera.localEulerAngles.y, 3);
		Play("mouse 0 10");
		// Ten units up would be 150 degrees, but pitch stops at −60, which eulerAngles reports as
		// 300.
		Assert.Equal(300, camera.localEulerAngles.x, 3);
		Play("mouse 0 -20");
		// −20 units swing 300 degrees down from −60, stopping at +60.
		Assert.Equal(60, camera.localEulerAngles.x, 3);
	}

	[Fact]
	public void RestoreSetsTheCarUprightAtTheStartAndPlayGoesOn () {
		Example.Load(1);
		Transform car = Find("Car").transform;
		Play("click OnForward true", "click OnLeft true", "wait 2", "click OnForward false", "click OnLeft false", "key escape", "click OnRestoreClicked", "wait 1");
		// Restore puts the car at the race's startPosition facing +z and closes the pause menu.
		Assert.Equal("(0.0, 0.0, 2.0)", car.position.ToString());
		Assert.Equal(0, car.localEulerAngles.y);
		Assert.False(Shown("MenuPause"));
		Play("click OnForward true", "wait 1");
		Assert.Equal(0, car.position.x);
		Assert.True(car.position.z > 2);
	}
}
