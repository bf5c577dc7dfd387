/*
 * Keeps a single music object alive across scene loads; PlaySong and StopSong only record
 * requests, which a subclass's Update then applies.
 */
using UnityEngine;

public abstract class Maestro : MonoBehaviour {
	
	public enum Kind {
		Menu,
		Puzzle,
		Speed,
		Level
	}
	
	protected Kind currentKind;
	protected Kind previousKind;
	protected bool choked;
	protected bool wasChoked;
	protected bool wasEnabled;

	//A function to reset our music
	protected void Awake() {
		// Renaming first keeps Find from matching this object itself.
		name = "MaestroWannabe";
		if(GameObject.Find("TheMaestro") != null) {
			Debug.Log("Found a maestro, destroying this new one.");
			Destroy(gameObject);
			return;
		}
		Debug.Log("I am the maestro!!");
		name = "TheMaestro";
		DontDestroyOnLoad(gameObject);
		// Starting opposite to the option makes the first Update see a change and start the music.
		wasEnabled = !OptionsMenu.MusicEnabled;
	}
	
	public void PlaySong(Kind kind) {
		currentKind = kind;
		choked = false;
	}
	
	public void StopSong() {
		choked = true;
	}
	
	
}
