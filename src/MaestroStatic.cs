/*
 * Plays a built-in clip for the requested kind, and restarts only when the kind, the music option
 * or the muted state differs from the values last applied.
 */
using UnityEngine;

public class MaestroStatic : Maestro {
		
	public AudioClip puzzleAudio;
	public AudioClip speedAudio;
	public AudioClip menuLoop;	
	
	//A function to load and play the different kinds of music
	void Update() {
		// A change in any of the three tracked values restarts playback; otherwise the current
		// track keeps playing untouched.
		if(currentKind != previousKind || wasEnabled != OptionsMenu.MusicEnabled || wasChoked != choked) {
			//Stop the current track
			audio.Stop();
			
			wasChoked = choked;
			
			//If the music should be playing...
			if(OptionsMenu.MusicEnabled && !choked) {
				if(currentKind == Kind.Puzzle) {
					if(!audio.isPlaying) {
						audio.clip = puzzleAudio;
						audio.Play();
						previousKind = Kind.Puzzle;
						wasEnabled = OptionsMenu.MusicEnabled;
					}
				} else if(currentKind == Kind.Speed) {
					if(!audio.isPlaying) {
						audio.clip = speedAudio;
						audio.Play();
						previousKind = Kind.Speed;
						wasEnabled = OptionsMenu.MusicEnabled;
					}
				} else if(currentKind == Kind.Level) {
					if(!audio.isPlaying) {
						// Level music comes from the LevelElements object in the current scene,
						// which must exist whenever Level is requested.
						audio.clip = GameObject.Find("LevelElements").GetComponent<LevelElements>().music;
						audio.Play();
						previousKind = Kind.Level;
						wasEnabled = OptionsMenu.MusicEnabled;
					}
				} else if(currentKind == Kind.Menu) {
					if(!audio.isPlaying) {
						audio.clip = menuLoop;
						audio.Play();
						previousKind = Kind.Menu;
						wasEnabled = OptionsMenu.MusicEnabled;
					}
				}
			} else {
				// Recording the option here keeps a muted or disabled state from retriggering
				// every frame.
				wasEnabled = OptionsMenu.MusicEnabled;
			}
		}
	} //End Update()
	
} //End MaestroStatic
