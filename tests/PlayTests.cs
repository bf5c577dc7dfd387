// Playing a story level: the briefing, the field built from the level's segments, walking and
// revealing, flags, mines and dying, the score and the pause menu, played through typed commands.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact starts its own GameRun inside a using block and drives it with Do, whose strings are
/// typed commands such as press, run, wait, click (screen), clickw, holdw and mousew (world x and
/// z); results are read back from the live objects.
/// </summary>
public class PlayTests {
	// Story, Play and a tap on the briefing start the tutorial.
	static GameRun Tutorial() {
		GameRun game = new GameRun();
		// The click at 384 500 lands mid-screen on the briefing: 384 is half the 768-pixel width
		// that Hidden assumes.
		game.Do("press Story", "run 3", "press Play", "run 5", "click 384 500", "run 3");
		return game;
	}

	// A level picked on the map once the cheats have unlocked every level; without a start dialogue
	// it is played at once.
	static GameRun Story(string id) {
		GameRun game = new GameRun();
		// Unlock All Levels is pressed between two presses of CHEATS, before Story opens the map,
		// so the requested level's button can be found and played.
		game.Do("press CHEATS", "press Unlock All Levels", "press CHEATS", "press Story", "run 3");
		// First throws when no map button carries the id, so an unknown id fails the test here.
		MapLevelButton button = Object.FindObjectsOfType(typeof(MapLevelButton)).Cast<MapLevelButton>().First(b => b.levelID == id);
		// Map buttons are pressed by their control Index, found by matching the control's Owner to
		// the button; the asserts then prove the level loaded and went straight to PLAYING.
		game.Do("press " + PlayerLoop.Controls.First(c => c.Owner == button).Index, "run 2", "press Play", "run 5");
		Assert.Equal(id, GameSettings.l.LEVELID);
		Assert.Equal(Level.GameState.PLAYING, Level.State());
		return game;
	}

	static int Stat(IntStat s) { return Statistics.LevelGet(s); }
	static Vector3 Spawner() { return GameObject.Find("PlayerSpawner").transform.position; }
	/// <summary>
	/// Plots are addressed by X and Y, where Y runs along the world's z axis; At maps any world
	/// point to the nearest plot.
	/// </summary>
	static Plot At(Vector3 p) { return Level.Field().NearestPlot(p); }
	static List<Plot> Around(Plot p) { return Level.Field().GetNearbyNodes(p.X, p.Y); }
	/// <summary>
	/// Plots walks the whole field by enumerating from FieldGraphNode.Root().
	/// </summary>
	static IEnumerable<Plot> Plots() { foreach (Plot p in FieldGraphNode.Root()) yield return p; }
	/// <summary>
	/// Builds a world click at x = X, z = Y; button is " right" for a right click or "" for a left
	/// click.
	/// </summary>
	static string Click(Plot p, string button) { return "clickw " + p.X + " " + p.Y + button; }

	// The screen point of a HUD widget, seen through the HUD camera.
	static Vector3 Hud(string name) {
		// z is dropped so the point can be used in a screen click and in Hidden's on-screen
		// distance checks.
		Vector3 s = GameObject.Find("HUDCam").GetComponent<Camera>().WorldToScreenPoint(GameObject.Find(name).transform.position);
		return new Vector3(s.x, s.y, 0);
	}

	static string Tap(string name) { return "click " + Hud(name).x + " " + Hud(name).y; }

	// Empty unrevealed plots (mined or not) on the screen and off the HUD's buttons, the player's nearest first.
	static List<Plot> Hidden(bool mined) {
		Vector3 at = Level.Player().transform.position;
		// A plot with any surface component, such as a Flag, is left out.
		return Plots().Where(p => !p.isRevealed && !p.isBlocked && p.isMined == mined && p.GetSurfaceComponent<SurfaceComponent>() == null)
			.Where(p => { Vector3 s = Camera.main.WorldToScreenPoint(p.position); s.z = 0;
				// The screen is taken as 768 by 1024, and plots within 50 pixels of the flag or
				// menu button are skipped so a click on them cannot hit the HUD.
				return s.x > 0 && s.x < 768 && s.y > 0 && s.y < 1024 && new[] {"flagButton(Clone)", "MenuButton(Clone)"}.All(b => (Hud(b) - s).magnitude > 50); })
			.OrderBy(p => (p.position - at).sqrMagnitude).ToList();
	}

	// Holds the left button on the ground point, lets go, and again, until the player stands there.
	static void Walk(GameRun game, Vector3 to) {
		// Tries at most ten hold-and-release rounds and stops as soon as the position matches
		// exactly; the assert then fails if ten rounds were not enough.
		for (int i = 0; i < 10 && Level.Player().transform.position != to; i++) game.Do("holdw " + to.x + " " + to.z, "run 2", "release", "wait 1");
		Assert.Equal(to, Level.Player().transform.position);
	}

	[Fact]
	public void TheBriefingShowsTheStartDialogueAndATapStartsPlay() {
		using (GameRun game = new GameRun()) {
			game.Do("press Story", "run 3", "press Play", "run 5");
			// Until the briefing is tapped the level waits in START, showing the level's name and
			// the first line of its start dialogue.
			Assert.Equal(Level.GameState.START, Level.State());
			Assert.Contains(PlayerLoop.Controls, c => c.Owner is MapInfoPanel && c.Text == "Tutorial");
			Assert.Contains(PlayerLoop.Controls, c => c.Owner is Dialogue && c.Text == GameSettings.l.levelStartDialogue[0].text);
			game.Do("click 384 500", "run 2");
			Assert.Equal(Level.GameState.PLAYING, Level.State());
		}
	}

	[Fact]
	public void TheFieldIsBuiltFromTheSegmentsWithTheSpawnerFirstAndTheHomeBaseLast() {
		using (GameRun game = Story("SuburbsStart")) {
			// Chunks are sorted by their rect's y, which holds the world z, as the Contains checks
			// below show.
			List<PathChunk> chunks = Object.FindObjectsOfType(typeof(PathChunk)).Cast<PathChunk>().OrderBy(c => c.boundingRect.y).ToList();
			Assert.Equal(GameSettings.l.pattern.segments.Count, chunks.Count);
			// Each segment starts beyond the previous one's end, so segments never overlap and
			// follow one another northward.
			for (int i = 1; i < chunks.Count; i++) Assert.True(chunks[i].boundingRect.yMin > chunks[i - 1].boundingRect.yMax);
			Vector3 home = GameObject.Find("HomeBase").transform.position;
			Assert.True(chunks[0].boundingRect.Contains(new Vector2(Spawner().x, Spawner().z)));
			Assert.True(chunks.Last().boundingRect.Contains(new Vector2(home.x, home.z)));
			// Borders close the field: every walkable plot has its eight neighbours.
			Assert.All(Plots().Where(p => !p.isBlocked), p => Assert.Equal(8, Around(p).Count));
			Assert.True(Stat(IntStat.minesGenerated) > 0);
			// The generated-mines statistic must match the number of mined plots exactly.
			Assert.Equal(Stat(IntStat.minesGenerated), Plots().Count(p => p.isMined));
			// GameObject.Find returns null when no active object has the name, so each of these
			// kinds appears at least once.
			foreach (string name in new[] {"Blocker(Clone)", "ZombieDen(Clone)", "PowerupSpinner(Clone)"}) Assert.NotNull(GameObject.Find(name));
		}
	}

	// From the spawn, stepping only on plots the numbers prove safe leads to the home base.
	[Fact]
	public void TheMinesLeaveTheWayToTheHomeBaseDeducible() {
		foreach (string id in new[] {"SuburbsStart", "SuburbsStore", "Town3"}) {
			using (GameRun game = Story(id)) {
				HashSet<Plot> safe = new HashSet<Plot>(), mines = new HashSet<Plot>();
				// The search starts from the spawn plot, which is taken as known safe.
				Stack<Plot> next = new Stack<Plot>(new[] {At(Spawner())});
				// known starts at -1 so the first pass runs; passes repeat while a pass added to
				// safe or mines or plots wait on the stack.
				for (int known = -1; known != safe.Count + mines.Count || next.Count > 0; ) {
					known = safe.Count + mines.Count;
					while (next.Count > 0) {
						Plot p = next.Pop();
						// Blocked plots and plots already in safe are skipped, so each safe plot
						// is expanded once.
						if (p.isBlocked || !safe.Add(p)) continue;
						Assert.False(p.isMined);
						// A zero has no mined neighbours, so every neighbour is pushed as safe.
						if (p.NearbyMines == 0) Around(p).ForEach(next.Push);
					}
					foreach (Plot p in safe.ToList()) {
						List<Plot> open = Around(p).Where(n => !n.isBlocked && !safe.Contains(n) && !mines.Contains(n)).ToList();
						// left is how many of p's mines are not yet known; for example, a 1 beside
						// one known mine gives left 0, so its open neighbours are pushed as safe.
						int left = p.NearbyMines - Around(p).Count(mines.Contains);
						if (open.Count > 0 && left == 0) open.ForEach(next.Push);
						// When the unknown mines equal the open neighbours, all of them are mines;
						// for example, a 2 with no known mines and exactly two open neighbours
						// marks both.
						if (open.Count > 0 && left == open.Count) mines.UnionWith(open);
					}
				}
				// The home base plot must have been proved safe by this deduction alone.
				Assert.Contains(At(GameObject.Find("HomeBase").transform.position), safe);
			}
		}
	}

	[Fact]
	public void HoldingTheGroundWalksThePlayerPlotByPlotAndRevealsAroundEachStep() {
		using (GameRun game = Story("SuburbsStart")) {
			// The player steps on the plot it spawned on.
			Assert.True(At(Spawner()).isRevealed);
			// Three plots north of the spawn.
			Vector3 to = Spawner() + new Vector3(0, 0, 3);
			Walk(game, to);
			Plot here = At(to);
			Assert.True(here.isRevealed);
			// Revealing a zero also reveals its whole neighbourhood.
			if (here.NearbyMines == 0) Assert.All(Around(here), p => Assert.True(p.isRevealed));
			// The numbers count the mines around.
			Assert.All(Plots().Where(p => p.isRevealed && !p.isBlocked), p => Assert.Equal(Around(p).Count(n => n.isMined), p.NearbyMines));
			// Flags across the first hidden row wall the field off: a click beyond it walks the player up to the flags, not through them.
			int wall = Enumerable.Range((int)here.Y + 1, 20).First(y => Plots().Where(p => p.Y == y && !p.isBlocked).All(p => !p.isRevealed));
			foreach (Plot p in Plots().Where(p => p.Y == wall && !p.isBlocked)) game.Do(Click(p, " right"));
			// The target is the unmined walkable plot just past the wall that lies closest to the
			// player's column.
			Plot beyond = Plots().Where(p => p.Y == wall + 1 && !p.isBlocked && !p.isMined).OrderBy(p => Mathf.Abs(p.X - here.X)).First();
			game.Do("press CHEATS", "press Toggle Godmode", Click(beyond, ""), "wait 4");
			// The player stops on the row just before the flags, since its z equals a plot's Y.
			Assert.Equal(wall - 1, Level.Player().transform.position.z);
		}
	}

	// The hilight's quad lies 0.065 above the plot's centre while it lasts.
	static bool Hilighted(Plot p) {
		Vector3[] v = GameObject.Find("PlotEffectMaster(Clone)").GetComponent<MeshFilter>().sharedMesh.vertices;
		// Every four vertices make one quad; i + 3 < Length ignores any trailing vertices that do
		// not fill a quad.
		for (int i = 0; i + 3 < v.Length; i += 4) {
			// For example, corners at x 2±0.5 and z 5±0.5 at height 0.065 average to (2, 0.065,
			// 5), which matches the plot with X 2 and Y 5.
			Vector3 c = (v[i] + v[i + 1] + v[i + 2] + v[i + 3]) * 0.25f;
			if (Mathf.Abs(c.y - 0.065f) < 0.001f && Mathf.Abs(c.x - p.X) < 0.01f && Mathf.Abs(c.z - p.Y) < 0.01f) return true;
		}
		return false;
	}

	// The hilight fades and removes itself inside PlotEffectMaster.Update's loop over the effects.
	[Fact]
	public void ThePlotUnderTheCursorIsHilightedUntilTheCursorLeaves() {
		using (GameRun game = Story("SuburbsStart")) {
			// p lies one plot east and one north of the spawn, and other two plots west and two
			// north, so they are different plots.
			Plot p = At(Spawner() + new Vector3(1, 0, 1)), other = At(Spawner() + new Vector3(-2, 0, 2));
			game.Do("wait 2", "mousew " + p.X + " " + p.Y, "run 2");
			Assert.True(Hilighted(p));
			// The cursor rests a second on other, then is set there again before both hilights are
			// checked.
			game.Do("mousew " + other.X + " " + other.Y, "wait 1", "mousew " + other.X + " " + other.Y);
			Assert.False(Hilighted(p));
			Assert.True(Hilighted(other));
		}
	}

	[Fact]
	public void RightOrCtrlClickFlagsAPlotAndAgainUnflagsItCountingRightAndWrongFlags() {
		using (GameRun game = Story("SuburbsStart")) {
			Walk(game, Spawner() + new Vector3(0, 0, 3));
			Plot mine = Hidden(true)[0], empty = Hidden(false)[0];
			// One plot is flagged by a right click and the other by a left click held with
			// LeftControl.
			game.Do(Click(mine, " right"), "keydown LeftControl", Click(empty, ""), "keyup LeftControl");
			Assert.Equal(Plot.FlagStatus.Flagged, mine.flagStatus);
			// A flag on an unmined plot is marked Incorrect, but it still places a Flag.
			Assert.Equal(Plot.FlagStatus.Incorrect, empty.flagStatus);
			Assert.NotNull(empty.GetSurfaceComponent<Flag>());
			// One right and one wrong flag give 1 and 1, and the combined count is their sum, 2.
			Assert.Equal(new[] {1, 1, 2}, new[] {Stat(IntStat.minesCleared), Stat(IntStat.minesIncorrectlyGuessed), Stat(IntStat.minesClearedOrGuessed)});
			// Flagging a flagged plot again removes the flag, and every counter drops back to 0.
			game.Do(Click(mine, " right"), Click(empty, " right"));
			Assert.Equal(Plot.FlagStatus.Off, mine.flagStatus);
			Assert.Null(empty.GetSurfaceComponent<Flag>());
			Assert.Equal(new[] {0, 0, 0}, new[] {Stat(IntStat.minesCleared), Stat(IntStat.minesIncorrectlyGuessed), Stat(IntStat.minesClearedOrGuessed)});
		}
	}

	[Fact]
	public void TheFlagButtonTurnsTheNextLeftClickIntoAFlag() {
		using (GameRun game = Story("SuburbsStart")) {
			Vector3 at = Level.Player().transform.position;
			Plot plot = Hidden(false)[0];
			game.Do(Tap("flagButton(Clone)"), "run 1", Click(plot, ""), "run 10");
			Assert.Equal(Plot.FlagStatus.Incorrect, plot.flagStatus);
			// The flagged click does not move the player, and the flag mode ends after one click.
			Assert.Equal(at, Level.Player().transform.position);
			Assert.Equal(Inventory.Item.None, Level.GetHudMaster().ShiftedItem());
		}
	}

	static IEnumerable<string> Combos() {
		// Reads the shown text of every ComboEffect, such as "5".
		return Object.FindObjectsOfType(typeof(ComboEffect)).Cast<ComboEffect>().Select(c => c.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheFifthClearedMineShowsAMilestone() {
		using (GameRun game = Story("SuburbsStart")) {
			Walk(game, Spawner() + new Vector3(0, 0, 3));
			// At least five hidden mines must be on screen; mines[4] is the fifth nearest.
			List<Plot> mines = Hidden(true);
			foreach (Plot m in mines.Take(4)) game.Do(Click(m, " right"));
			Assert.DoesNotContain("4", Combos());
			game.Do(Click(mines[4], " right"));
			Assert.Contains("5", Combos());
		}
	}

	[Fact]
	public void SteppingOnAMineBlowsItUpKillsThePlayerAndRespawnsHimAtTheSpawner() {
		using (GameRun game = Story("SuburbsStart")) {
			// The spawn plot is not revealed yet; a flag must not take the spawner's place.
			game.Do(Click(At(Spawner()), " right"));
			Assert.Equal(Plot.FlagStatus.Off, At(Spawner()).flagStatus);
			Walk(game, Spawner() + new Vector3(0, 0, 3));
			// A left click on the nearest hidden mine sends the player onto it.
			game.Do(Click(Hidden(true)[0], ""));
			// Runs in steps, at most 30, until the state leaves PLAYING.
			for (int i = 0; i < 30 && Level.State() == Level.GameState.PLAYING; i++) game.Do("run 5");
			Assert.Equal(Level.GameState.DEAD, Level.State());
			// Compared with == so that Unity's overloaded equality treats a destroyed player as
			// null, which Assert.Null would not.
			Assert.True(Level.Player() == null);
			Assert.Equal(1, Stat(IntStat.deaths));
			Plot blown = Plots().First(p => p.flagStatus == Plot.FlagStatus.Detonated);
			// The charred flag lies on the plot marked Detonated.
			Assert.Equal(blown, At(GameObject.Find("CharredFlag(Clone)").transform.position));
			game.Do("wait 2");
			Assert.Equal(Level.GameState.PLAYING, Level.State());
			Assert.Equal(Spawner(), Level.Player().transform.position);
		}
	}

	[Fact]
	public void CoinsForKilledZombiesGoToTheInventoryAndTheScoreCounter() {
		using (GameRun game = Story("SuburbsStart")) {
			// Each P key press spawns a zombie, as the zombie tests show, so two appear here.
			game.Do("key P", "run 3", "key P");
			// Runs until the first coins arrive, at most 30 steps.
			for (int i = 0; i < 30 && Level.GetInventory().score == 0; i++) game.Do("run 10");
			Assert.True(Level.GetInventory().score > 0);
			// The wait lets the on-screen counter catch up with the inventory's score.
			game.Do("wait 8");
			Assert.Equal(Level.GetInventory().score, ((ScoreCounter)Object.FindObjectOfType(typeof(ScoreCounter))).score);
		}
	}

	static void Paused(bool paused) {
		// Pausing sets the state, stops time (timeScale 0) and shows both the options menu and a
		// Resume control; resuming undoes all four.
		Assert.Equal(paused ? Level.GameState.PAUSED : Level.GameState.PLAYING, Level.State());
		Assert.Equal(paused ? 0f : 1f, Time.timeScale);
		Assert.Equal(paused, GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().visible);
		Assert.Equal(paused, PlayerLoop.Controls.Any(c => c.Owner is PauseMenu && c.Text == "Resume"));
	}

	[Fact]
	public void EscapeOrTheMenuButtonPausesAndEscapeOrResumeGoesOn() {
		using (GameRun game = Tutorial()) {
			game.Do("key Escape", "run 1");
			Paused(true);
			game.Do("key Escape", "run 1");
			Paused(false);
			game.Do(Tap("MenuButton(Clone)"), "run 1");
			Paused(true);
			game.Do("press Resume", "run 1");
			Paused(false);
		}
	}

	[Fact]
	public void RestartPlaysTheSameLevelAnewAndQuitGoesBackToTheMap() {
		using (GameRun game = Story("SuburbsStart")) {
			// The old Level is kept so its destruction on restart can be checked with Unity's ==
			// null.
			Object level = Object.FindObjectOfType(typeof(Level));
			game.Do(Click(Hidden(false)[0], " right"), "key Escape", "press Restart", "run 5");
			Assert.True(level == null);
			Assert.Equal("SuburbsStart", GameSettings.l.LEVELID);
			Assert.Equal(Level.GameState.PLAYING, Level.State());
			// The restarted level's statistics start again from zero.
			Assert.Equal(0, Stat(IntStat.minesCleared));
			game.Do("key Escape", "press Quit", "run 2");
			// Quit loads the scene named "map".
			Assert.Equal("map", Application.loadedLevelName);
		}
	}
}
