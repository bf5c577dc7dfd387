// The zombie and item jobs in a story level: zombies, the powerup spinner, shotgun, landmine, lure, radar,
// combos and custom chunks, played with typed commands; positions are read from the game's objects.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ZombieItemTests {
	/// <summary>
	/// Invariant culture keeps a dot as the decimal point, so 1.3 stays "1.3" in commands whatever
	/// the machine's locale.
	/// </summary>
	static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }

	// From the main menu into a story level (the tutorial, or the next one once the tutorial is completed), playing.
	static void Play(GameRun game, string level) {
		// Marks the tutorial as completed in the current profile's prefs, so that the next story
		// level can be picked on the map.
		if (level != "tutorial") PlayerPrefs.SetInt(PlayerPrefs.GetString("currentProfile") + "::Level/Max>>tutorial_levelCompleted", 1);
		game.Do("press Story", "run 2");
		// The map button is pressed by the Index of the control owned by the MapLevelButton that
		// has the wanted levelID.
		if (level != "tutorial") game.Do("press " + PlayerLoop.Controls.First(c => c.Owner is MapLevelButton && ((MapLevelButton)c.Owner).levelID == level).Index, "run 2");
		// The click dismisses the briefing; the long runs let the level load and start.
		game.Do("press Play", "run 20", "click 384 500", "run 10");
		Assert.Equal(Level.GameState.PLAYING, Level.State());
	}

	/// <summary>
	/// Godmode is a toggle, so each test turns it on only once.
	/// </summary>
	static void GodMode(GameRun game) { game.Do("press CHEATS", "press Toggle Godmode"); }

	// Holds the ground ahead (the player walks north as the camera follows), then lets the player stop.
	static string Walk(GameRun game, float seconds) { return game.Do("holdw 0 1", "wait " + F(seconds), "release", "wait 2"); }

	static string ClickAt(GameRun game, Vector3 p, string button = "") { return game.Do("clickw " + F(p.x) + " " + F(p.z) + button); }

	// Taps a HUD button at its place on the screen, once it has slid in.
	static string Tap(GameRun game, SimpleIcon button) {
		game.Do("wait 1.5");
		// HUD buttons live under the HUD camera, so the screen point is taken through it.
		Vector3 s = GameObject.Find("HUDCam").GetComponent<Camera>().WorldToScreenPoint(button.transform.position);
		return game.Do("click " + F(s.x) + " " + F(s.y), "run 1");
	}

	static string Tally(SimpleIcon button) {
		// Returns the texture name of the first child Tally, such as "count_2", or null when there
		// is none.
		foreach (Transform t in button.transform) if (t.GetComponent<Tally>() != null) return t.GetComponent<Tally>().textureName;
		return null;
	}

	/// <summary>
	/// Each shotgun round is shown as one ShotgunShell icon, so the icon count equals the shotgun
	/// count.
	/// </summary>
	static int Shells() { return Object.FindObjectsOfType(typeof(SimpleIcon)).Count(o => o.name == "ShotgunShell(Clone)"); }

	// The unrevealed mined plots within r plots of the player.
	static Plot[] MinesNear(int r) {
		Plot c = Level.Field().NearestPlot(Level.Player().transform.position);
		// Scans a square of side 2r + 1 around the player's plot, for example 7 by 7 = 49 plots
		// for r = 3; GetPlot's null results past the field's edge are dropped.
		return Enumerable.Range(-r, 2 * r + 1).SelectMany(x => Enumerable.Range(-r, 2 * r + 1).Select(y => Level.Field().GetPlot(c.X + x, c.Y + y)))
			.Where(p => p != null && p.isMined && !p.isRevealed).OrderBy(p => (p.position - c.position).sqrMagnitude).ToArray();
	}

	[Fact]
	public void DensSpawnZombiesUnderPressureOnlyInZombieFields() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			GodMode(game);
			// With no walking, no zombie spawns.
			Assert.DoesNotContain("sound: zombieSpawn", game.Do("wait 3"));
			Assert.Contains("sound: zombieSpawn", Walk(game, 5) + game.Do("wait 3"));
			// Walking five seconds north takes the player more than 10 past the start, where
			// zombies begin to appear.
			Assert.True(Level.Player().transform.position.z > 10);
			Assert.NotEmpty(Level.AllZombies());
		}
	}

	[Fact]
	public void AZombieClimbsOutOfItsDenChasesAndKillsThePlayerThenDiesInTheRespawnBlast() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			Assert.Contains("sound: zombieSpawn", game.Do("key P", "run 2"));
			// Single fails unless the P key spawned exactly one zombie, found on a den plot while
			// still climbing out.
			Zombie zombie = Level.AllZombies().Single();
			Assert.Equal(Character.CharacterState.Spawning, zombie.characterState);
			Assert.NotNull(Level.Field().NearestPlot(zombie.transform.position).GetGroundComponent<ZombieDen>());
			// Twelve seconds cover the chase, three hits, the death and the respawn blast that
			// kills the zombie.
			string fight = game.Do("wait 12");
			Assert.Contains("GAMESTATE is now DEAD", fight);
			Assert.Equal(3, Statistics.LevelGet(IntStat.hits));
			Assert.Contains("sound: zombieDeath", fight);
			Assert.Empty(Level.AllZombies());
			Assert.Equal(1, Statistics.LevelGet(IntStat.zombiesKilled));
			// One zombie kill is worth 105.
			Assert.Equal(105, Level.GetInventory().score);
		}
	}

	[Fact]
	public void TheSpinnerGivesAnItemOfTheLevelShownOnTheHud() {
		using (GameRun game = new GameRun()) {
			Play(game, "SuburbsStart");
			Assert.Equal(0, Shells());
			GodMode(game);
			Vector3 spinner = ((PowerupSpinner)Object.FindObjectOfType(typeof(PowerupSpinner))).transform.position;
			string walk = "";
			// Walks at most 4 plots north per step, for up to 20 steps, until the player stands
			// within 0.5 of the spinner (squared 0.25).
			for (int i = 0; i < 20 && (Level.Player().transform.position - spinner).sqrMagnitude > 0.25f; i++)
				walk += game.Do("holdw " + F(spinner.x) + " " + F(Mathf.Min(spinner.z, Level.Player().transform.position.z + 4)), "wait 0.5");
			walk += game.Do("release", "run 2");
			Inventory inventory = Level.GetInventory();
			Assert.Equal(1, Statistics.LevelGet(IntStat.powerupsCollected));
			Assert.Contains("sound: pickup", walk);
			// The icon leans toward the camera just enough that its point at the lean height stands over the plot.
			AtlasSprite icon = GameObject.Find("PickupEffect(Clone)").GetComponent<AtlasSprite>();
			Vector3 up = icon.transform.rotation * new Vector3(0, 1, 0);
			// h = min(0.5, Size.y × 0.25); moving h / up.y along the tilted up vector rises by h,
			// so a sprite 1 high with up.y 0.8 moves 0.3125 to rise 0.25.
			Vector3 over = icon.transform.position + up * (Mathf.Min(0.5f, icon.Size.y * 0.25f) / up.y);
			// That point must stand within 0.005 of the spinner horizontally.
			Assert.InRange(new Vector3(over.x - spinner.x, 0, over.z - spinner.z).magnitude, 0f, 0.005f);
			HUDMaster hud = Level.GetHudMaster();
			Assert.Equal(inventory.counts[Inventory.Item.Shotgun], Shells());
			// Each item button shows its count as a tally texture named count_ followed by the
			// number.
			Assert.Equal("count_" + inventory.counts[Inventory.Item.Landmine], Tally(hud.GetLandmineButton()));
			Assert.Equal("count_" + inventory.counts[Inventory.Item.Lure], Tally(hud.GetLureButton()));
			Assert.Equal("count_" + inventory.counts[Inventory.Item.Revealer], Tally(hud.GetRadarButton()));
		}
	}

	[Fact]
	public void TheShotgunClicksWhenEmptyAndKillsTheClickedZombieWithRounds() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			game.Do("key P", "wait 2");
			Zombie zombie = Level.AllZombies().Single();
			// Clicking a zombie with no rounds only plays the empty sound.
			Assert.Contains("sound: emptyShotgun", ClickAt(game, zombie.transform.position));
			Level.GetInventory().AdjustCount(Inventory.Item.Shotgun, 2);
			Assert.Equal(2, Shells());
			// With two rounds one shot kills the zombie and leaves one shell.
			string shot = ClickAt(game, zombie.transform.position);
			Assert.Contains("sound: shotgun", shot);
			Assert.Contains("sound: zombieDeath", shot);
			Assert.Empty(Level.AllZombies());
			Assert.Equal(1, Shells());
			Assert.Equal(1, Statistics.LevelGet(IntStat.zombiesKilledWithShotgun));
			Assert.Equal(1, Statistics.LevelGet(IntStat.highestShotgunCombo));
		}
	}

	[Fact]
	public void ALandminePlacedOnAZombieBlowsUpTheZombiesInRangeAsAPaidChain() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			GodMode(game);
			Level.GetInventory().AdjustCount(Inventory.Item.Landmine, 1);
			// Two P presses a few frames apart spawn two zombies; the wait lets them come out.
			game.Do("key P", "run 5", "key P", "wait 1.5");
			Assert.Equal(2, Level.AllZombies().Count);
			// The landmine button arms the next click, which places the mine on the first zombie.
			Tap(game, Level.GetHudMaster().GetLandmineButton());
			Assert.Contains("sound: landminePlace", ClickAt(game, Level.AllZombies()[0].transform.position));
			Assert.Contains("sound: explosion", game.Do("wait 1"));
			Assert.Empty(Level.AllZombies());
			Assert.Equal(2, Statistics.LevelGet(IntStat.zombiesKilledWithBombs));
			Assert.Equal(2, Statistics.LevelGet(IntStat.highestBombCombo));
			// The chain pays 105 + 2 × 105 = 315 for the two zombies.
			Assert.Equal(100 + 5 + 2 * (100 + 5), Level.GetInventory().score);
			Assert.NotNull(GameObject.Find("ComboKill(Clone)"));
		}
	}

	// The player waits beside the mine, where the blast that the zombie sets off hurts him.
	[Fact]
	public void ALureDrawsTheZombieOntoItsMineForALureKillAndTheBlastHurtsThePlayerBeside() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			Walk(game, 1.3f);
			// The nearest unrevealed mine within four plots after a short walk north.
			Plot mine = MinesNear(4).First();
			Vector3 at = Level.Player().transform.position;
			// The unmined walkable neighbour of the mine that is nearest the player.
			Plot beside = Level.Field().GetNearbyNodes(mine.X, mine.Y).Where(p => !p.isMined && !p.isBlocked).OrderBy(p => (p.position - at).sqrMagnitude).First();
			game.Do("holdw " + F(beside.X) + " " + F(beside.Y), "run 2", "release", "wait 2");
			Assert.Equal(beside.position, Level.Player().transform.position);
			Level.GetInventory().AdjustCount(Inventory.Item.Lure, 1);
			game.Do("key P");
			Tap(game, Level.GetHudMaster().GetLureButton());
			// With the lure armed, the click puts a Lure on the mine's surface.
			ClickAt(game, mine.position);
			Assert.NotNull(mine.GetSurfaceComponent<Lure>());
			// The zombie follows the lure onto the mine, which triggers at the mine's position
			// within six seconds.
			Assert.Contains("sound: mineTrigger at " + mine.position, game.Do("wait 6"));
			Assert.Empty(Level.AllZombies());
			Assert.Equal(1, Statistics.LevelGet(IntStat.zombiesKilledWithLure));
			Assert.Equal(1, Statistics.LevelGet(IntStat.hits));
			// The single hit from the blast leaves 2 health.
			Assert.Equal(2, Level.GetInventory().counts[Inventory.Item.Health]);
		}
	}

	[Fact]
	public void TheRadarRevealsTheMinesAroundThePlayer() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			Walk(game, 1.3f);
			// The radar must have mines to reveal within three plots.
			Plot[] near = MinesNear(3);
			Assert.NotEmpty(near);
			Level.GetInventory().AdjustCount(Inventory.Item.Revealer, 1);
			Tap(game, Level.GetHudMaster().GetRadarButton());
			Assert.All(near, p => Assert.Equal(Plot.FlagStatus.Revealed, p.flagStatus));
			// Each mine's model, hidden in the ground until now, shows its sprite.
			Assert.All(near, p => Assert.Equal(4, p.GetGroundComponent<Mine>().Model().GetComponent<MeshFilter>().sharedMesh.vertices.Length));
			Assert.Equal(near.Length, Statistics.LevelGet(IntStat.minesRevealed));
			// One radar is used up.
			Assert.Equal(0, Level.GetInventory().counts[Inventory.Item.Revealer]);
		}
	}

	[Fact]
	public void FlaggingFiveMinesShowsTheMilestonePopup() {
		using (GameRun game = new GameRun()) {
			Play(game, "SuburbsStart");
			GodMode(game);
			Walk(game, 2);
			Assert.Null(GameObject.Find("ComboFlag(Clone)"));
			// Takes at most five mines within five plots, nearest first.
			foreach (Plot p in MinesNear(5).Take(5)) ClickAt(game, p.position, " right");
			// At least five, since every flag lands on a mine.
			Assert.True(Statistics.LevelGet(IntStat.minesCleared) >= 5);
			Assert.NotNull(GameObject.Find("ComboFlag(Clone)"));
		}
	}

	[Fact]
	public void EnteringTheCustomChunkShowsItsDialogueAndAwardsItsLandmine() {
		using (GameRun game = new GameRun()) {
			Play(game, "tutorial");
			Assert.Equal(0, Level.GetInventory().counts[Inventory.Item.Landmine]);
			// The short walk enters the level's first custom chunk.
			Walk(game, 1.3f);
			CustomChunk chunk = GameSettings.l.customChunks[0];
			Assert.Contains(PlayerLoop.Controls, c => c.Text == chunk.dialogue[0].text);
			// The chunk awards one landmine, and the HUD tally shows it.
			Assert.Equal(1, Level.GetInventory().counts[Inventory.Item.Landmine]);
			Assert.Equal("count_1", Tally(Level.GetHudMaster().GetLandmineButton()));
		}
	}
}
