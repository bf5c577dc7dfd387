/*
 * Holds one level's configuration: identity and map data, medal targets, difficulty and density
 * tuning, dialogue, and a segment pattern. Level reads it through GameSettings.l. Segments are
 * drawn one at a time by NextSegment from an enumerator it creates on first use, Reset discards
 * that enumerator, and LevelLength caches the pattern's length.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSettings {

	public enum Kind
	{
		Puzzle, Speed
	}
	
	public Kind	kind;
	
	public string LEVELID = string.Empty;
	public string name = string.Empty;
	public string tweet = string.Empty;
	public string tweetSuffix = string.Empty;
	public string description = string.Empty;
	
	public Vector2	mapPosition;
	
	public enum LevelType 
	{
		Classic, Linear
	}
	/// <summary>
	/// Defaults to Linear, which makes Level add the base Director rather than ClassicDirector.
	/// </summary>
	public LevelType levelType = LevelType.Linear;

	public bool	DEMO;
	public string	PREV;
	public string	NEXT;
	
	public int goldZombieAmount = 10;
	public int bronzeDeathsAmount = 10;
	
	/// <summary>
	/// Zero means not yet computed, so a pattern whose length is 0 is measured again on every call.
	/// </summary>
	private int levelLength;
	
	//
	// The follwoing values determine the level's starting difficulty and its growth rate
	//	
	public float baseDifficulty;
	public float difficultyPerTime;
	public float difficultyPerDistance = 0.01f;
	public float maxDifficulty = 999.0f;
	
	public float baseZombieDensity;
	public float maxZombieDensity = 999.0f;
	public float maxZombieDifficulty = 10.0f;

	public float baseMineDensity;
	
	public int maxMineCounter = 8;
	public float maxMineDensity = 1.0f;
	
	public float basePowerupDensity = 0.5f;
	
	public int tileSet;
	public int doodadSet = 0;
	public int zombieSet;
	public int powerupSet;
	
	public int classicWidth = 10;
	public int classicHeight = 10;
	public int totalMines = 1;
	
	public float doodadDensity = 0.2f;
	
	public List<CustomChunk> customChunks;
	
	public List<Dialogue.Definition> levelStartDialogue;
	public List<Dialogue.Definition> levelEndDialogue;
	
	public LevelSegmentPattern	pattern;

	/// <summary>
	/// Created lazily from the pattern, so replacing the pattern has no effect until Reset clears
	/// it.
	/// </summary>
	private System.Collections.Generic.IEnumerator<LevelSegment>	segmentEnum;
	
	public LevelSettings()
	{
		pattern = new LevelSegmentPattern(LevelSegmentPattern.Type.Linear);
	}
	
	public LevelSegment NextSegment()
	{
		if(segmentEnum == null)
		{
			segmentEnum = pattern.GetEnumerator();
		}
		
		// Once the pattern is exhausted, this and every later call return null until Reset.
		bool good =	segmentEnum.MoveNext();
		if(good)
		{
			return segmentEnum.Current;
		}
		return null;
	}
	
	public void Reset()
	{
		// The next NextSegment call starts again from the pattern's first segment; the cached
		// length is kept.
		segmentEnum = null;
	}
	
	//cache our length
	public int LevelLength()
	{
		if(levelLength != 0)
		{
			return levelLength;
		}
		
		levelLength	= pattern.Length();
		return levelLength;
	}
}
