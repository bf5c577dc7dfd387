/*
 * Keeps the ten best scores in memory, sorted high to low, and mirrors them into PlayerPrefs under
 * HighScore{i} and HighScoreName{i} keys. Start must run before SubmitScore, since it creates and
 * loads the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalHighScores : MonoBehaviour {
	
	private List<ScoreEntry> scores;
	
	private const int totalNumScores = 10;
	
	// Use this for initialization
	void Start () {
		scores = new List<ScoreEntry>();
		LoadScores();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public List<ScoreEntry> GetScores() {
		// Returns a copy, so callers cannot reorder or trim the table.
		return new List<ScoreEntry>(scores);
	}
	
	public void SubmitScore(string name, int score) {
		ScoreEntry submittedEntry = new ScoreEntry();
		submittedEntry.name = name;
		submittedEntry.score = score;
		
		scores.Add(submittedEntry);
		SortScores();
		// The list holds at most ten entries before each add, so removing the lowest one restores
		// the limit.
		if(scores.Count > totalNumScores) {
			scores.RemoveAt(scores.Count - 1);
		}
		
		
		for(int i = 0; i < scores.Count; i++) {
			string scoreKey = "HighScore" + i;
			string nameKey = "HighScoreName" + i;
			
			PlayerPrefs.SetInt(scoreKey, scores[i].score);
			PlayerPrefs.SetString(nameKey, scores[i].name);
		}
	}
	
	private void LoadScores() {
		for(int i = 0; i < totalNumScores; i++) {
			string scoreKey = "HighScore" + i;
			string nameKey = "HighScoreName" + i;
			
			// Loading stops at the first missing name key.
			if(PlayerPrefs.HasKey(nameKey)) {
				ScoreEntry curEntry = new ScoreEntry();
				curEntry.score = PlayerPrefs.GetInt(scoreKey);
				curEntry.name = PlayerPrefs.GetString(nameKey);
				scores.Add(curEntry);
			} else {
				break;
			}
		}
		
		SortScores();
	}
	
	private void SortScores() {
		scores.Sort(
			delegate(ScoreEntry a, ScoreEntry b) {
				return b.score.CompareTo(a.score);
			}
		);
	}
}
