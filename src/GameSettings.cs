/*
 * Lives on the persistent "TheGameSettings" object: holds every level's settings, built in code,
 * and the current level (l, the same object as level); LoadLevel makes a level current and loads
 * the level scene. Later copies find the named original and destroy themselves.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only the instance that survives Awake builds the level table and sets g; a later copy destroys
/// itself before touching either static.
/// </summary>
public class GameSettings : MonoBehaviour {
	public static GameSettings g;
	/// <summary>
	/// The current level, set together with level in LoadLevel. The level scene's build reads it,
	/// because GameStart picks its field creator from l.LEVELID and l.levelType, so it must be set
	/// before that scene loads.
	/// </summary>
	public static LevelSettings l;
	
	// Render toggles of the cheats menu.
	public static bool r_facingsprites = true;
	public static bool r_tilesprites = true;
	
	public Texture2D loadingBackground;
	
	[System.NonSerialized]
	public LevelSettings level;
	
	/// <summary>
	/// Keyed by LEVELID and filled once by BuildLevels.
	/// </summary>
	Dictionary<string, LevelSettings> levels;
	
	void Awake() {
		// The rename comes first so the Find below cannot return this very object. Only an earlier
		// instance can still carry the name TheGameSettings, and in that case this copy removes
		// itself and skips BuildLevels.
		name = "GameSettingsWannabe";
		if (GameObject.Find("TheGameSettings") != null) {
			Destroy(gameObject);
			return;
		}
		name = "TheGameSettings";
		// The survivor outlives scene loads, so g, the table and the current level carry across
		// every LoadLevel.
		DontDestroyOnLoad(gameObject);
		g = this;
		BuildLevels();
	}
	
	public LevelSettings GetLevel(string id) {
		// The dictionary indexer throws KeyNotFoundException for an id that BuildLevels never
		// added, and ArgumentNullException for a null id.
		return levels[id];
	}
	
	public void LoadLevel(string id) {
		LoadLevel(GetLevel(id));
	}
	
	public void LoadLevel(LevelSettings level) {
		// Both fields are pointed at the same object before the scene load starts.
		l = this.level = level;
		Application.LoadLevel("level");
	}
	
	// The story chain, tutorial to Cabin, then the entry that only carries the ending's dialogue.
	void BuildLevels() {
		levels = new Dictionary<string, LevelSettings>();
		LevelSettings s;
		
		// Each Add links a level to its neighbours through PREV and NEXT. The chain runs tutorial,
		// SuburbsStart, SuburbsStore, Town3, Bridge, Fields2, Mausoleum, Stream, Cabin; tutorial
		// has no PREV and Cabin has no NEXT.
		s = Add("tutorial", null, "SuburbsStart", "Tutorial", "Learn to read the numbers and flag the mines.",
			"I just learned to sweep mines and dodge zombies!", -200, 250, LevelSettings.Kind.Puzzle, 2);
		s.levelStartDialogue = Lines(
			Boy("Can you hear me? The town is full of zombies, and the fields are full of mines."),
			Girl("I hear you. How do I get to the cabin?"),
			Boy("Head north. A number tells how many mines touch that square."),
			Girl("So I flag the mines and walk around them. Easy."));
		s.levelEndDialogue = Lines(
			Boy("Nice work! That was the easy part."),
			Girl("Then I had better keep moving."));
		CustomChunk chunk = new CustomChunk();
		// Ten rows of nine entries, the same 10 by 9 size as the generated segment below that
		// passes 0 to CustomChunk. This chunk is the only entry in customChunks, at index 0.
		chunk.data = new int[,] {
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,1,0,1,0,0,1},
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,1,0,1,0,0,1},
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,0,0,0,0,0,1},
			{1,0,0,0,0,0,0,0,1}};
		chunk.entranceSide = PathChunk.Direction.South;
		// The entrance and exit spans, 1 to 7, lie inside the nine columns numbered 0 to 8.
		chunk.entranceMin = 1;
		chunk.entranceMax = 7;
		chunk.exitSide = PathChunk.Direction.North;
		chunk.exitMin = 1;
		chunk.exitMax = 7;
		chunk.dialogue = Lines(
			Boy("I left a landmine for you there. Drop it where a zombie will walk."),
			Girl("Got it. Zombies go boom."));
		chunk.awardedItem = Inventory.Item.Landmine;
		chunk.awardedItemAmount = 1;
		s.customChunks = new List<CustomChunk>();
		s.customChunks.Add(chunk);
		// The level becomes start, this 10 by 9 segment, a 10 by 7 field, then end. The segment's
		// mine value of 0.05 is below that of every Field call here, the lowest of which is 0.1.
		Segments(s, new LevelSegment().Generated(10, 9, 0, LevelSegment.Direction.Forwards).CustomChunk(0).Mines(0.05f),
			Field(10, 7, 0.1f, 1.5f, 0f));
		
		s = Add("SuburbsStart", "tutorial", "SuburbsStore", "The Suburbs", "Quiet streets, noisy neighbours.",
			"I made it out of the suburbs alive!", -60, 200, LevelSettings.Kind.Puzzle, 3);
		Segments(s, Field(12, 7, 0.12f, 1.5f, 0f), Field(12, 8, 0.15f, 1.5f, 0.05f));
		
		s = Add("SuburbsStore", "SuburbsStart", "Town3", "The Store", "Grab supplies, mind the aisles.",
			"Went shopping in a minefield. Still have all my toes!", 90, 150, LevelSettings.Kind.Puzzle, 3);
		Segments(s, Field(12, 8, 0.15f, 1.5f, 0.05f), Field(12, 8, 0.18f, 2f, 0.05f));
		
		s = Add("Town3", "SuburbsStore", "Bridge", "Downtown", "The streets are packed with the undead.",
			"Downtown is crawling with zombies. I crawled faster.", 220, 60, LevelSettings.Kind.Puzzle, 4);
		Segments(s, Field(12, 8, 0.18f, 2f, 0.05f), Field(12, 9, 0.2f, 2f, 0.08f));
		
		s = Add("Bridge", "Town3", "Fields2", "The Bridge", "A narrow crossing. Run!",
			"Raced across the bridge with zombies on my heels!", 80, -20, LevelSettings.Kind.Speed, 4);
		Segments(s, Field(14, 6, 0.15f, 2f, 0f), Field(14, 6, 0.18f, 2.5f, 0f));
		
		s = Add("Fields2", "Bridge", "Mausoleum", "The Fields", "Open fields, hidden mines.",
			"Crossed the fields without losing a leg!", -100, -80, LevelSettings.Kind.Puzzle, 5);
		Segments(s, Field(12, 9, 0.2f, 2f, 0.05f), Field(12, 9, 0.22f, 2.5f, 0.05f));
		
		s = Add("Mausoleum", "Fields2", "Stream", "The Mausoleum", "Where the zombies come from.",
			"Sneaked past the mausoleum. Nobody woke up. Mostly.", -220, -180, LevelSettings.Kind.Puzzle, 6);
		Segments(s, Field(12, 8, 0.22f, 2.5f, 0.1f), Field(12, 8, 0.22f, 3f, 0.1f));
		
		s = Add("Stream", "Mausoleum", "Cabin", "The Stream", "Follow the water before they follow you.",
			"Followed the stream and lost the zombies!", -60, -280, LevelSettings.Kind.Speed, 6);
		Segments(s, Field(14, 7, 0.18f, 2.5f, 0.05f), Field(14, 7, 0.2f, 3f, 0.05f));
		
		s = Add("Cabin", "Stream", null, "The Cabin", "The last field before the cabin.",
			"I reached the cabin!", 150, -350, LevelSettings.Kind.Puzzle, 8);
		s.levelStartDialogue = Lines(
			Boy("I can see you from the cabin window!"),
			Girl("One more field. Keep the door open for me."));
		s.levelEndDialogue = Lines(
			Boy("You made it!"),
			Girl("I told you I would. Now lock that door."));
		Segments(s, Field(12, 9, 0.22f, 3f, 0.1f), Field(12, 9, 0.25f, 3f, 0.1f), Field(10, 8, 0.25f, 3f, 0.1f));
		
		// Built without Add, so it gets none of Add's defaults, no PREV or NEXT, and no segments:
		// only its id and its start dialogue.
		s = new LevelSettings();
		s.LEVELID = "end";
		s.levelStartDialogue = Lines(
			Girl("We are safe at last."),
			Boy("For tonight, anyway."),
			Girl("Then tomorrow we sweep the next town."));
		// Dictionary.Add throws ArgumentException on a repeated key, so every LEVELID here must be
		// unique.
		levels.Add(s.LEVELID, s);
	}
	
	LevelSettings Add(string id, string prev, string next, string name, string description, string tweet,
		float x, float y, LevelSettings.Kind kind, int goldZombies) {
		// Values shared by every story level. Each is Linear and DEMO, has bronzeDeathsAmount 5,
		// starts at zero zombie and mine density and has the same caps; only the arguments differ
		// from level to level.
		LevelSettings s = new LevelSettings();
		s.LEVELID = id;
		s.PREV = prev;
		s.NEXT = next;
		s.name = name;
		s.description = description;
		s.tweet = tweet;
		s.tweetSuffix = "http://game.example/play";
		s.mapPosition = new Vector2(x, y);
		s.kind = kind;
		s.levelType = LevelSettings.LevelType.Linear;
		s.DEMO = true;
		s.goldZombieAmount = goldZombies;
		s.bronzeDeathsAmount = 5;
		s.baseDifficulty = 1f;
		s.baseZombieDensity = 0f;
		s.maxZombieDensity = 4f;
		s.maxZombieDifficulty = 3f;
		s.baseMineDensity = 0f;
		s.basePowerupDensity = 0.5f;
		s.doodadDensity = 0.2f;
		levels.Add(id, s);
		return s;
	}
	
	// A start segment that places the player, the given segments, and an end segment that places the home base.
	static void Segments(LevelSettings s, params LevelSegment[] middle) {
		// Start and end are both Generated(6, 7, 0, Forwards), where Field passes 1 as the third
		// value. Start and End mark them, and the middle segments keep the order they are given
		// in.
		s.pattern.AddSegment(new LevelSegment().Generated(6, 7, 0, LevelSegment.Direction.Forwards).Start());
		foreach (LevelSegment segment in middle) {
			s.pattern.AddSegment(segment);
		}
		s.pattern.AddSegment(new LevelSegment().Generated(6, 7, 0, LevelSegment.Direction.Forwards).End());
	}
	
	static LevelSegment Field(int length, int width, float mines, float zombies, float blockers) {
		// Only length, width, mines, zombies and blockers vary. For example, Field(12, 8, 0.15f,
		// 1.5f, 0.05f) is Generated(12, 8, 1), Mines(0.15), Zombies(1.5, 3, 0), Powerups(0.2) and
		// Blockers(0.05).
		return new LevelSegment().Generated(length, width, 1, LevelSegment.Direction.Forwards)
			.Mines(mines).Zombies(zombies, 3f, 0).Powerups(0.2f).Blockers(blockers);
	}
	
	static List<Dialogue.Definition> Lines(params Dialogue.Definition[] lines) {
		return new List<Dialogue.Definition>(lines);
	}
	
	static Dialogue.Definition Girl(string text) {
		// leftSide is true, so Dialogue draws the girl's name at box.x + 20, on the left of the
		// box.
		return new Dialogue.Definition(Dialogue.Speaker.Girl, text, true);
	}
	
	static Dialogue.Definition Boy(string text) {
		// The two-argument constructor leaves leftSide false, so the name goes at box.xMax - 220,
		// which puts its 200-wide label 20 in from the right edge.
		return new Dialogue.Definition(Dialogue.Speaker.Boy, text);
	}
}
