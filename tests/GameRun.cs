// Drives the real game through the engine stand-in's player loop with the typed commands a
// player would use, with its own PlayerPrefs file, and collects what the game prints.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable {
	readonly StringWriter output = new StringWriter();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	public GameRun() {
		Start();
	}

	// Starts the program anew at the loading scene, keeping the PlayerPrefs file, as a restart does.
	public void Start() {
		// The tests start past the title slide, which the program's first start shows for 13 seconds.
		typeof(MainMenu).GetField("SHOWEDTITLE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		PlayerLoop.PrefsPath = prefs;
		PlayerLoop.Seed = 1;
		PlayerLoop.Out = output;
		PlayerLoop.Start(GameStart.BuildScene, "main");
		Do("run 6");
	}

	// Runs the commands and returns what the game printed meanwhile.
	public string Do(params string[] commands) {
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) {
			Assert.True(PlayerLoop.Execute(command), "the program quit at: " + command);
		}
		string printed = output.ToString().Substring(from);
		Assert.DoesNotContain("exception in", printed);
		return printed;
	}

	public void Dispose() {
		File.Delete(prefs);
	}
}
