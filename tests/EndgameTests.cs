// Winning a level, the level-end screen and the end of the story; the cheats menu, music, ads, the
// portal link and screen rotation: played through typed commands, reading what the game prints and holds.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own GameRun, and GameRun.Do fails the test if the game quits or prints an
/// exception.
/// </summary>
public class EndgameTests {
	// Story, Play, and a tap on the briefing start the tutorial.
	static void PlayTutorial(GameRun game) {
		game.Do("press Story", "run 3", "press Play", "run 30", "click 384 500", "run 10");
		Assert.Equal(Level.GameState.PLAYING, Level.State());
	}

	/// <summary>
	/// Gives the first drawn control that matches, or null; its Index is what a press command
	/// takes, and Shown needs the exact text.
	/// </summary>
	static GUIControl Control(Func<GUIControl, bool> match) { return PlayerLoop.Controls.FirstOrDefault(match); }
	static bool Shown(string text) { return Control(c => c.Text == text) != null; }
	static bool MusicPlaying() { return GameObject.Find("TheMaestro").GetComponent<AudioSource>().isPlaying; }

	// Presses through the two-line end dialogue.
	static string EndDialogue(GameRun game) {
		string printed = "";
		// The dialogue's pressable control is looked up again before each press, so the second
		// press targets what the dialogue draws after the first run; if none is drawn, Control
		// gives null and the test fails on Index.
		for (int i = 0; i < 2; i++) printed += game.Do("press " + Control(c => c.Owner is Dialogue && c.Pressable).Index, "run 2");
		return printed;
	}

	// Wins by the cheat, presses through the end dialogue and lets the sequence finish.
	static string WinAndEndDialogue(GameRun game) {
		string printed = game.Do("press CHEATS", "press Win Level", "run 3");
		// The outputs are joined so callers can search the whole win, dialogue and end sequence
		// for sounds such as explosions.
		return printed + EndDialogue(game) + game.Do("wait 20");
	}

	[Fact]
	public void SteppingOnTheHomeBaseWinsAndRunsTheVictorySequence() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			Vector3 home = GameObject.Find("HomeBase").transform.position;
			string walk = game.Do("press CHEATS", "press Toggle Godmode");
			// Walks toward the home base's x and z at most four times, stopping once State reads
			// WON; every pass's output is kept in walk, so the objective sound counts from
			// whichever pass reached it.
			for (int i = 0; i < 4 && Level.State() != Level.GameState.WON; i++) walk += game.Do("holdw " + home.x + " " + home.z, "release", "wait 4");
			Assert.Contains("sound: objective at", walk);
			// Once won, the high score is saved, the music stops, and the HUD, flag button, HUD
			// camera and player are gone.
			Assert.True(PlayerPrefs.HasKey("HighScore0"));
			Assert.False(MusicPlaying());
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(HUDMaster)));
			Assert.Null(GameObject.Find("flagButton(Clone)"));
			Assert.Null(GameObject.Find("HUDCam"));
			Assert.True(GameObject.Find("Player(Clone)") == null);
			GameObject girl = GameObject.Find("VictoryGirl(Clone)");
			// The victory figure stands exactly on the home base, and the follow camera aims 0.7
			// above it.
			Assert.Equal(home, girl.transform.position);
			Assert.Equal(home + new Vector3(0, 0.7f, 0), Camera.main.GetComponent<FollowCamera>().target.position);
			Assert.True(Shown("Nice work! That was the easy part."));
			EndDialogue(game);
			game.Do("wait 20");
			Assert.Equal("VictoryPose(Clone)", girl.transform.GetChild(0).name);
		}
	}

	[Fact]
	public void TheTourDetonatesCorrectFlagsForTenAndTakesTenForAWrongOne() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			// The two mined plots with the lowest Y, plus an unmined, unrevealed, unblocked
			// neighbour of the first to serve as a wrong flag.
			Plot[] mines = Level.AllImportantPlots().Where(p => p.isMined).OrderBy(p => p.Y).Take(2).ToArray();
			Plot wrong = Level.Field().GetNearbyNodes(mines[0].X, mines[0].Y).First(p => !p.isMined && !p.isRevealed && !p.isBlocked);
			foreach (Plot p in mines.Concat(new[] {wrong})) game.Do("clickw " + p.X + " " + p.Y + " right");
			string tour = WinAndEndDialogue(game);
			foreach (Plot p in mines) Assert.Contains("sound: explosion at " + p.position, tour);
			// Only correctly flagged mines explode: one explosion at each, exactly two in all,
			// none for the wrong flag.
			Assert.Equal(2, Regex.Matches(tour, "sound: explosion").Count);
			// Two correct flags and one wrong one leave a level score of 10, and the end screen
			// draws the labels 10, 2 and -1.
			Assert.Equal(10, Statistics.LevelGet(IntStat.totalScoreAttained));
			Assert.True(Shown("10") && Shown("2") && Shown("-1"));
			// Two of the nine mines cleared, so a puzzle level gives two stars.
			Assert.Equal(2, Statistics.GetSavedStat(IntStat.stars, "tutorial", StatTarget.Level, StatMixType.Max, 0));
		}
	}

	[Fact]
	public void EveryMineFlaggedGivesFiveStarsAndTheGoldMinesMedal() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			foreach (Plot p in Level.AllImportantPlots().Where(p => p.isMined).ToArray()) game.Do("clickw " + p.X + " " + p.Y + " right");
			WinAndEndDialogue(game);
			Assert.Equal(5, Statistics.GetSavedStat(IntStat.stars, "tutorial", StatTarget.Level, StatMixType.Max, 0));
			Assert.Equal(3, Statistics.GetSavedStat(IntStat.medalLevelMines, "tutorial", StatTarget.Level, StatMixType.Max, 0));
		}
	}

	[Fact]
	public void TheLevelEndScreenTalliesAndSavesWhatTheMapReadsBack() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			WinAndEndDialogue(game);
			// The end screen saves the tries medal as 3; after picking the level on the map, the
			// same medal texture is drawn again from the saved stat.
			Assert.True(Shown("Level passed!") && Shown("Tries") && Shown("Mines") && Shown("Zombies"));
			Assert.NotNull(Control(c => c.Text == "triesMedal3" && c.Owner is ScoreTallies));
			Assert.Equal(3, Statistics.GetSavedStat(IntStat.medalLevelDeaths, "tutorial", StatTarget.Level, StatMixType.Max, 0));
			Assert.Contains("full-screen ad shown", game.Do("press Map", "run 3"));
			game.Do("press " + Control(c => c.Owner is MapLevelButton).Index, "run 2");
			Assert.True(Shown("Tutorial"));
			Assert.NotNull(Control(c => c.Text == "triesMedal3" && c.Owner is ScoreTallies));
		}
	}

	[Fact]
	public void NextGoesThroughTheFullScreenAdToTheMapWithTheNextLevelSelected() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			WinAndEndDialogue(game);
			string printed = game.Do("press Next", "run 3");
			Assert.Contains("full-screen ad shown", printed);
			Assert.Equal("map", Application.loadedLevelName);
			// The map then holds two level buttons, the finished tutorial and one more, with the
			// suburbs panel showing.
			Assert.Equal(2, PlayerLoop.Controls.Count(c => c.Owner is MapLevelButton));
			Assert.True(Shown("The Suburbs"));
		}
	}

	[Fact]
	public void TweetLinksTwitterFirstThenPostsTheLevelsTweetAndGoesOn() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			WinAndEndDialogue(game);
			game.Do("press Tweet", "run 2");
			// The authorization page prints a PIN that is parsed from the output; with no match
			// the group value is empty and the post assertion fails.
			string page = game.Do("press " + Control(c => c.Style == "tweetConnect").Index, "wait 10");
			string pin = Regex.Match(page, @"PIN (\d+)").Groups[1].Value;
			string printed = game.Do("type " + Control(c => c.Kind == "TextField").Index + " " + pin, "press Submit", "wait 3");
			Assert.Contains("posted \"I just learned to sweep mines and dodge zombies! http://game.example/play\"", printed);
			Assert.Equal("map", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AfterTheCabinNextOpensTheEndSceneWhichFadesToTheMap() {
		using (GameRun game = new GameRun()) {
			game.Do("press CHEATS", "press Unlock All Levels", "press Story", "run 3");
			// Unlock All makes every level selectable, and the last map button is the Cabin.
			game.Do("press " + PlayerLoop.Controls.Last(c => c.Owner is MapLevelButton).Index, "run 2", "press Play", "run 30", "click 384 500", "run 10");
			Assert.Equal("Cabin", GameSettings.l.LEVELID);
			WinAndEndDialogue(game);
			game.Do("press Next", "run 3");
			Assert.Equal("end", Application.loadedLevelName);
			Assert.True(Shown("We are safe at last.") && MusicPlaying());
			// A click starts the fade: after wait 3 the end scene is still loaded, after a further
			// wait 2 the map has loaded.
			game.Do("click 384 500", "wait 3");
			Assert.Equal("end", Application.loadedLevelName);
			game.Do("wait 2");
			Assert.Equal("map", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AutoplayTurnedOnBeforeAnyLevelPlaysToTheHomeBaseAndOnToTheNextLevel() {
		using (GameRun game = new GameRun()) {
			try {
				// The button text shows the current setting, so pressing Autoplay: False turns
				// autoplay on; Story then reaches the home base with no further input.
				string printed = game.Do("press CHEATS", "press Autoplay: False", "wait 3", "press Story", "wait 40");
				Assert.Contains("sound: objective at", printed);
				Assert.Equal(Level.GameState.WON, Level.State());
				printed = EndDialogue(game) + game.Do("wait 15");
				Assert.Contains("Autolaunching SuburbsStart", printed);
				Assert.Equal("SuburbsStart", GameSettings.l.LEVELID);
			} finally {
				// autoplay is static and would stay on for later tests in this process, so it is
				// reset even when an assertion fails.
				CheatsMenu.autoplay = false;
			}
		}
	}

	[Fact]
	public void CheatsMenuItemsWorkInALevel() {
		using (GameRun game = new GameRun()) {
			PlayTutorial(game);
			game.Do("press CHEATS");
			// A slider value of 0.8 scales the field of view: 28 × 0.8 = 22.4, compared to three
			// decimal places.
			game.Do("type " + Control(c => c.Kind == "Slider").Index + " 0.8", "run 2");
			Assert.Equal(28 * 0.8f, Camera.main.fov, 3);
			// These items are checked only by running without a printed exception, which Do
			// rejects; the count also draws its Unique Textures label.
			game.Do("press Count Render Objects", "press Dump Objects to Console", "press Force Unity Garbagecollect", "press Unload Unused Assets");
			Assert.NotNull(Control(c => c.Text.StartsWith("Unique Textures: ")));
			game.Do("press Kill Ad", "press Create Ad", "press Show Ad");
			Assert.True(Shown("'Ad'"));
			// With render toggling off, pressing the Plots and PlotEffects toggles disables both
			// masters' renderers.
			game.Do("press Hide Ad", "press Disable Render Toggling", "run 1", "press Plots:True", "press PlotEffects:True", "run 1");
			Assert.False(Level.GetPlotMaster().renderer.enabled);
			Assert.False(Level.GetPlotEffectMaster().renderer.enabled);
			game.Do("press Enable Render Toggling", "press Load Blank Level", "run 2");
			Assert.Equal("blank", Application.loadedLevelName);
			game.Do("press Delete Player Prefs");
			Assert.False(PlayerPrefs.HasKey("currentProfile"));
		}
	}

	[Fact]
	public void MusicFollowsTheMenusTheLevelAndTheMusicOption() {
		using (GameRun game = new GameRun()) {
			AudioSource music = GameObject.Find("TheMaestro").GetComponent<AudioSource>();
			Assert.True(music.isPlaying && music.clip.name == "menuLoop");
			// The Menu key opens the options, where Music turns music off; it stays off into the
			// level until the pause menu's Music turns it back on with the level clip.
			game.Do("key Menu", "run 10", "press Music", "run 2");
			Assert.False(music.isPlaying);
			PlayTutorial(game);
			Assert.False(music.isPlaying);
			game.Do("key Escape", "run 2", "press Music", "run 2");
			Assert.True(music.isPlaying && music.clip.name == "levelMusic");
		}
	}

	[Fact]
	public void TheBannerShowsInALevelAndTheFullScreenAdLoadsOnceInTheBriefing() {
		using (GameRun game = new GameRun()) {
			string printed = game.Do("press Story", "run 3", "press Play", "run 60");
			Assert.Contains("Banner ad shown", printed);
			// After sixty runs in the briefing a banner shows and a full-screen ad is ready,
			// loaded at most once.
			Assert.True(MobclixManager.bannerShowing && MobclixAndroid.isFullScreenAdReady());
			Assert.True(Regex.Matches(printed, "full-screen ad loaded").Count <= 1);
			// The cheats button sits just above the banner: its bottom equals the screen height
			// less the ad height, to one decimal place.
			Assert.Equal(Screen.height - MobclixManager.adHeight, Control(c => c.Text == "CHEATS").Rect.yMax, 1);
			printed = game.Do("click 384 500", "run 10", "key Escape", "run 2", "press Quit", "run 3");
			Assert.Contains("banner removed", printed);
			Assert.False(MobclixManager.bannerShowing);
		}
	}

	[Fact]
	public void ThePortalLinkKeepsItsStateAcrossScenes() {
		using (GameRun game = new GameRun()) {
			KongregateLink link = GameObject.Find("TheKongregateLink").GetComponent<KongregateLink>();
			PlayTutorial(game);
			// The same component instance survives loading the level, and its connected flag
			// mirrors the portal's own state.
			Assert.Same(link, GameObject.Find("TheKongregateLink").GetComponent<KongregateLink>());
			Assert.Equal(Kongregate.isConnected, link.connected);
		}
	}

	[Fact]
	public void TurningTheDeviceRollsTheCameraAndSetsItsFieldOfViewTimesTheZoom() {
		using (GameRun game = new GameRun()) {
			game.Do("wait 1", "press CHEATS");
			game.Do("type " + Control(c => c.Kind == "Slider").Index + " 0.8", "orient upsidedown", "run 2");
			Assert.InRange(Camera.main.transform.rotation.eulerAngles.z, 90, 270);
			game.Do("wait 1");
			// Both sides go through eulerAngles, so the expected rotation is normalized the same
			// way as the camera's; the zoom still scales the field of view.
			Assert.Equal(Quaternion.Euler(48, 337, 0).eulerAngles, Camera.main.transform.rotation.eulerAngles);
			Assert.Equal(28 * 0.8f, Camera.main.fov, 3);
		}
	}
}
