/*
 * Holds one high-score row: a player name and its score.
 */
using UnityEngine;

public class ScoreEntry {
	
	public int score;
	public string name;
}
