using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the scenes that example/ builds, from a freshly loaded one, time scale 1
// and a preferences file of its own.
public class GameTests : System.IDisposable {
	StringWriter output = new StringWriter();

	public GameTests () {
		PlayerPrefs.file = Path.GetTempFileName();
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
		Assert.DoesNotContain("[scene]", Play("wait 0.44"));
		Assert.Contains("[scene] loading level 1", Play("wait 0.04"));
		Assert.NotNull(Find("Car"));
	}
}
