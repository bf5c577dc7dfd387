// The menu jobs: credits, options, classic/quit, profiles, the Twitter link, the map, level select, rate popup.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Matches the owner's runtime type name exactly, so subclasses are left out, and skips
	/// controls with no owner.
	/// </summary>
	static List<GUIControl> Drawn(string owner) {
		return PlayerLoop.Controls.Where(c => c.Owner != null && c.Owner.GetType().Name == owner).ToList();
	}

	static GUIControl Find(string owner, string text) {
		return Drawn(owner).FirstOrDefault(c => c.Text == text);
	}

	// Presses the main menu's button drawn with the given style (some have no text).
	static string PressStyled(GameRun game, string style) {
		// First throws when no control has that style, failing the test.
		return game.Do("press " + PlayerLoop.Controls.First(c => c.Style == style).Index);
	}

	/// <summary>
	/// Per-profile keys join the current profile, "::" and the stat, so profile default and stat
	/// Level/Max&gt;&gt;Cabin_levelCompleted give default::Level/Max&gt;&gt;Cabin_levelCompleted,
	/// the key read later in this file.
	/// </summary>
	static string Key(string stat) {
		return PlayerPrefs.GetString("currentProfile") + "::" + stat;
	}

	/// <summary>
	/// Writes a completion straight into PlayerPrefs for the current profile, so the map treats the
	/// level as finished without playing it.
	/// </summary>
	static void Completed(string level) {
		PlayerPrefs.SetInt(Key("Level/Max>>" + level + "_levelCompleted"), 1);
	}

	// Types into the login menu's text field (the name or the PIN).
	static void Type(GameRun game, string text) {
		game.Do("type " + Drawn("LoginMenu").First(c => c.Kind == "TextField").Index + " " + text);
	}

	// Opens the profile manager from the main menu (the NameChange button).
	static void Manager(GameRun game) {
		PressStyled(game, "NameChangeButton");
		game.Do("run 1");
	}

	// Connect, then the PIN the stand-in's authorization page shows.
	static string Connect(GameRun game) {
		// The connect button is the login menu's control with empty text; with no PIN in the
		// output the match gives the empty string.
		string printed = game.Do("press " + Find("LoginMenu", "").Index, "run 2");
		return Regex.Match(printed, @"shows PIN (\d+)").Groups[1].Value;
	}

	/// <summary>
	/// Runs the connect flow to the end: the PIN is typed, Submit links the account and Done closes
	/// the manager.
	/// </summary>
	static void Link(GameRun game) {
		Manager(game);
		string pin = Connect(game);
		game.Do("wait 6");
		Type(game, pin); game.Do("press Submit", "run 1", "press Done", "run 1");
	}

	[Fact]
	public void CreditsSlidesInWithTheVersionAndBackReturns() {
		using (GameRun game = new GameRun()) {
			game.Do("press Credits", "wait 1");
			// After Credits the version label has slid to near the left edge and Story off to the
			// left; Back moves them the other way.
			Assert.InRange(Find("MainMenu", Main.version).Rect.x, 0f, 10f);
			Assert.True(Find("MainMenu", "Story").Rect.x < 0);
			game.Do("press Back", "wait 1");
			Assert.True(Find("MainMenu", Main.version).Rect.x > 700);
			Assert.True(Find("MainMenu", "Story").Rect.x > 0);
		}
	}

	[Fact]
	public void OptionsTogglesTakeEffectAndSurviveARestart() {
		using (GameRun game = new GameRun()) {
			AudioSource music = GameObject.Find("TheMaestro").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			game.Do("press Options", "wait 1");
			// A y below 1000 means the options panel is on screen; once closed it is either not
			// drawn or moved past that.
			Assert.True(Find("OptionsMenu", "Music").Rect.y < 1000);
			game.Do("press Music", "run 1", "press Sound", "run 1", "press Flip UI", "run 1");
			// Music off stops the music, Sound off sets the listener volume to 0, and Flip UI sets
			// the static FlipUI.
			Assert.False(music.isPlaying);
			Assert.Equal(0f, AudioListener.volume);
			Assert.Contains("url: http://itunes.apple.com/", game.Do("press Get the music"));
			game.Do("key Menu", "wait 2");
			Assert.True(Find("OptionsMenu", "Music") == null || Find("OptionsMenu", "Music").Rect.y > 1000);

			// Start restarts at the loading scene with the same prefs file, so all three settings
			// must be read back from it.
			game.Start();
			Assert.False(GameObject.Find("TheMaestro").GetComponent<AudioSource>().isPlaying);
			Assert.Equal(0f, AudioListener.volume);
			Assert.True(OptionsMenu.FlipUI);
			game.Do("key Menu", "wait 1", "press Music", "run 1");
			Assert.True(GameObject.Find("TheMaestro").GetComponent<AudioSource>().isPlaying);
		}
	}

	[Fact]
	public void FlipUIMirrorsTheHudInALevel() {
		using (GameRun game = new GameRun()) {
			game.Do("press Options", "wait 1", "press Flip UI", "run 1", "press Story", "run 3", "press Play", "run 5");
			Assert.True(GameObject.Find("flagButton(Clone)").transform.position.x > GameObject.Find("RadarButton(Clone)").transform.position.x);
			// The HUD is drawn over the game view, clearing only depth.
			Assert.Equal(CameraClearFlags.Depth, GameObject.Find("HUDCam").GetComponent<Camera>().clearFlags);
		}
	}

	[Fact]
	public void ClassicOpensTheStoreAndEscapeQuits() {
		using (GameRun game = new GameRun()) {
			Assert.Contains("url: market://details?id=com.galnetia.zombieminesweeper.full", PressStyled(game, "ClassicButton"));
			// Execute is called directly because Do would fail the test on quitting; false means
			// Escape on the main menu quit the program.
			Assert.False(PlayerLoop.Execute("key Escape"));
		}
	}

	[Fact]
	public void ProfilesAreCreatedPickedAndDeletedFromTheManager() {
		using (GameRun game = new GameRun()) {
			// A fresh prefs file starts with the single profile default; allProfiles holds names
			// separated by tabs.
			Assert.Equal("default", PlayerPrefs.GetString("allProfiles"));
			Assert.Equal("default", PlayerPrefs.GetString("currentProfile"));
			Manager(game);
			game.Do("press Profiles", "run 1");
			Assert.NotNull(Find("LoginMenu", "default"));
			game.Do("press New Profile", "run 1", "press Done", "run 1");
			// Done with an empty name shows this prompt, and OK returns to name entry.
			Assert.NotNull(Find("LoginMenu", "Please enter a name for the profile."));
			game.Do("press OK", "run 1");
			Type(game, "alice"); game.Do("press Done", "run 1");
			Assert.Equal("default\talice", PlayerPrefs.GetString("allProfiles"));
			Assert.Equal("alice", PlayerPrefs.GetString("currentProfile"));
			game.Do("press Profiles", "run 1", "press default", "run 1");
			Assert.Equal("default", PlayerPrefs.GetString("currentProfile"));
			game.Do("press Profiles", "run 1");
			// The last X belongs to the last listed profile, alice, so pressing it deletes that
			// profile and leaves default.
			game.Do("press " + Drawn("LoginMenu").Where(c => c.Text == "X").Last().Index, "run 1");
			Assert.Equal("default", PlayerPrefs.GetString("allProfiles"));
			Assert.Null(Find("LoginMenu", "alice"));
		}
	}

	[Fact]
	public void ProgressAndTheTwitterLinkFollowTheCurrentProfile() {
		using (GameRun game = new GameRun()) {
			Link(game);
			game.Do("press Story", "run 2", "press CHEATS", "press Unlock All Levels", "key Escape", "run 2");
			// Unlocking all levels under default writes its completion keys with the default::
			// prefix.
			Assert.Equal(1, PlayerPrefs.GetInt("default::Level/Max>>Cabin_levelCompleted"));
			Manager(game);
			game.Do("press Profiles", "run 1", "press New Profile", "run 1");
			Type(game, "bob"); game.Do("press Done", "run 1");
			// A new profile has no Twitter link and, with no progress, just one map button;
			// switching back to default shows its linked account again.
			Assert.NotNull(Find("LoginMenu", "Connect to Twitter"));
			game.Do("press Done", "run 1", "press Story", "run 3");
			Assert.Single(Drawn("MapLevelButton"));
			game.Do("key Escape", "run 2");
			Manager(game);
			game.Do("press Profiles", "run 1", "press default", "run 1");
			Assert.NotNull(Find("LoginMenu", "@StandInPlayer"));
		}
	}

	[Fact]
	public void TwitterConnectLaunchesThenTheRightPinLinksAndChangeUnlinks() {
		using (GameRun game = new GameRun()) {
			Manager(game);
			game.Do("press " + Find("LoginMenu", "").Index, "run 1");
			Assert.NotNull(Find("LoginMenu", "Contacting Twitter..."));
			string printed = game.Do("run 1");
			// Connect first shows Contacting Twitter..., and one run later opens the authorization
			// address.
			Assert.Contains("url: https://twitter.example.com/oauth/authorize", printed);
			Assert.NotNull(Find("LoginMenu", "Opening Twitter..."));
			string pin = Regex.Match(printed, @"shows PIN (\d+)").Groups[1].Value;
			game.Do("wait 6");
			Type(game, pin); game.Do("press Submit", "run 1");
			Assert.NotNull(Find("LoginMenu", "@StandInPlayer"));
			game.Do("press Change", "run 1");
			Assert.NotNull(Find("LoginMenu", "Connect to Twitter"));
			// Change unlinks and stores an empty token under the profile's key.
			Assert.Equal("", PlayerPrefs.GetString(Key("Global/Set>>twitterTokenToken")));
			game.Do("press Done", "run 1");
			Assert.Empty(Drawn("LoginMenu"));
		}
	}

	[Fact]
	public void AWrongPinShowsTheError() {
		using (GameRun game = new GameRun()) {
			Manager(game);
			Connect(game);
			game.Do("wait 6");
			// 0 is not the PIN the page showed, so the rejection is shown and OK leads back to the
			// connect button.
			Type(game, "0"); game.Do("press Submit", "run 1");
			Assert.NotNull(Find("LoginMenu", "Twitter did not accept the PIN."));
			game.Do("press OK", "run 1");
			Assert.NotNull(Find("LoginMenu", "Connect to Twitter"));
		}
	}

	[Fact]
	public void ARestartWithARequestTokenPendingResumesAtThePinEntry() {
		using (GameRun game = new GameRun()) {
			Manager(game);
			string pin = Connect(game);
			// The restart happens with the request token pending; the manager opens straight to
			// PIN entry, where the earlier PIN still links.
			game.Start();
			Manager(game);
			Assert.NotNull(Find("LoginMenu", "Enter the PIN that Twitter shows you"));
			Type(game, pin); game.Do("press Submit", "run 1");
			Assert.NotNull(Find("LoginMenu", "@StandInPlayer"));
		}
	}

	[Fact]
	public void TheMapShowsTheChainToTheFirstOpenLevelWithTheCurrentOneAndTheTotals() {
		using (GameRun game = new GameRun()) {
			// Seeds progress: tutorial and SuburbsStart finished, SuburbsStart with medals and set
			// as the current level.
			Completed("tutorial");
			Completed("SuburbsStart");
			PlayerPrefs.SetInt(Key("Level/Max>>SuburbsStart_totalScoreAttained"), 7);
			PlayerPrefs.SetInt(Key("Level/Max>>SuburbsStart_medalLevelDeaths"), 3);
			PlayerPrefs.SetInt(Key("Level/Max>>SuburbsStart_medalLevelMines"), 3);
			PlayerPrefs.SetInt(Key("Level/Max>>SuburbsStart_medalLevelZombies"), 2);
			PlayerPrefs.SetString(Key("Global/Set>>currentLevel"), "SuburbsStart");
			game.Do("press Story", "run 3");
			MapLevelButton[] buttons = Object.FindObjectsOfType(typeof(MapLevelButton)).Cast<MapLevelButton>().ToArray();
			// Ordinal order puts capital S before lowercase t; the three buttons are the two
			// finished levels and SuburbsStore.
			Assert.Equal(new[] {"SuburbsStart", "SuburbsStore", "tutorial"}, buttons.Select(b => b.levelID).OrderBy(i => i, System.StringComparer.Ordinal));
			// style is private, so reflection reads it: SuburbsStore, never visited, has the
			// unvisited texture and the others the visited one.
			FieldInfo style = typeof(MapLevelButton).GetField("style", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (MapLevelButton b in buttons) {
				Assert.Same(b.levelID == "SuburbsStore" ? b.levelUnvisited : b.levelVisited, ((GUIStyle)style.GetValue(b)).normal.background);
			}
			Assert.NotNull(Find("MapInfoPanel", "The Suburbs"));
			Assert.NotNull(Find("MapInfoPanel", "7"));
			// The tallies draw the saved medals as texture names, tries 3, mines 3 and zombies 2,
			// and the map's two labels read 7 and 2.
			Assert.Equal(new[] {"triesMedal3", "minesMedal3", "zombiesMedal2"}, Drawn("ScoreTallies").Select(c => c.Text));
			Assert.Equal(new[] {"7", "2"}, Drawn("MapMenu").Where(c => c.Kind == "Label").Select(c => c.Text));
			// With two levels finished no rate popup shows; the rating test finishes three.
			Assert.Null(Find("RatePopup", "Rate"));
		}
	}

	[Fact]
	public void PickingAnotherLevelReplacesThePanelAndPlayLoadsIt() {
		using (GameRun game = new GameRun()) {
			Completed("tutorial");
			game.Do("press Story", "run 3");
			MapLevelButton next = Object.FindObjectsOfType(typeof(MapLevelButton)).Cast<MapLevelButton>().First(b => b.levelID == "SuburbsStart");
			game.Do("press " + Drawn("MapLevelButton").First(c => c.Owner == next).Index, "run 1");
			// Picking a level replaces the panel and tallies rather than adding a second set.
			Assert.Single(Object.FindObjectsOfType(typeof(MapInfoPanel)));
			Assert.Single(Object.FindObjectsOfType(typeof(ScoreTallies)));
			Assert.NotNull(Find("MapInfoPanel", "The Suburbs"));
			Assert.Contains("Loading level SuburbsStart", game.Do("press Play", "run 2"));
			Assert.Equal("SuburbsStart", GameSettings.l.LEVELID);
		}
	}

	[Fact]
	public void TheMainMenuButtonAndEscapeLeaveTheMap() {
		using (GameRun game = new GameRun()) {
			// Both the map's Main Menu button and Escape bring back the main menu, which prints
			// that line when it wakes.
			Assert.Contains("Main menu awake!", game.Do("press Story", "run 3", "press Main Menu", "run 2"));
			Assert.Contains("Main menu awake!", game.Do("press Story", "run 3", "key Escape", "run 2"));
		}
	}

	[Fact]
	public void APendingTweetIsSentWhenTheMapLoads() {
		using (GameRun game = new GameRun()) {
			Link(game);
			// The tweet is saved as pending under the linked profile and sent after the restart,
			// which clears the key and counts one sent tweet.
			PlayerPrefs.SetString(Key("Global/Set>>pendingTweet"), "Swept the suburbs!");
			game.Start();
			Assert.Contains("posted \"Swept the suburbs!\"", game.Do("run 3"));
			Assert.NotNull(Find("LoginMenu", "Tweet sent!"));
			Assert.Equal("", PlayerPrefs.GetString(Key("Global/Set>>pendingTweet")));
			Assert.Equal(1, PlayerPrefs.GetInt(Key("Global/Set>>tweetsSent")));
		}
	}

	[Fact]
	public void OnceTown3IsReachedTheMapAsksForARating() {
		using (GameRun game = new GameRun()) {
			Completed("tutorial");
			Completed("SuburbsStart");
			Completed("SuburbsStore");
			game.Do("press Story", "run 3");
			// The Rate link reads Main.paidOrFree when pressed, so switching it to Paid changes
			// the store page from free to full.
			Assert.Contains("url: market://details?id=com.galnetia.zombieminesweeper.free", game.Do("press Rate"));
			Main.paidOrFree = Main.StoreType.Paid;
			Assert.Contains("url: market://details?id=com.galnetia.zombieminesweeper.full", game.Do("press Rate"));
			game.Do("press Not now", "run 1");
			Assert.Empty(Drawn("RatePopup"));
		}
	}

	[Fact]
	public void WinningALevelOpensTheNextAndUnlockAllOpensEveryLevel() {
		using (GameRun game = new GameRun()) {
			game.Do("press Story", "run 3", "press Play", "run 10", "click 384 500", "run 5", "press CHEATS", "press Win Level");
			// Taps whatever dialogue button is drawn, else waits, for at most sixty steps, until
			// the level-end menu draws Map.
			for (int i = 0; i < 60 && Find("LevelEndMenu", "Map") == null; i++) {
				GUIControl tap = Drawn("Dialogue").FirstOrDefault(c => c.Kind == "Button");
				game.Do(tap != null ? "press " + tap.Index : "wait 1");
			}
			game.Do("wait 10", "press Map", "run 5");
			// Winning the tutorial opens one more level, two buttons in all; Unlock All then shows
			// all nine.
			Assert.Equal(2, Drawn("MapLevelButton").Count);
			Assert.NotNull(Find("MapInfoPanel", "The Suburbs"));
			game.Do("press CHEATS", "press Unlock All Levels", "key Escape", "run 2", "press Story", "run 3");
			Assert.Equal(9, Drawn("MapLevelButton").Count);
		}
	}
}
