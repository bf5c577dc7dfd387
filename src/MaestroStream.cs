/*
 * Streams Puzzle and Speed music through WWW from files beside the game data, while the menu loop
 * is a built-in clip. Update applies the same change check as the static player. It creates each
 * loader only when that kind is first needed, and plays the track only once its download has
 * finished.
 */
using UnityEngine;

public class MaestroStream : Maestro {
		
	public string puzzleMusicFilename;
	public string speedMusicFilename;
	public AudioClip menuLoop;
	
	
	private WWW puzzleAudioLoader;
	private WWW speedAudioLoader;
	
	//A function to load a song
	private void LoadSong(Kind kind) {
		string path = Application.dataPath;
		if(!path.Contains("://"))
			path = string.Format("file:///{0}", path.TrimStart('/'));
		
		if(kind == Kind.Puzzle) {
			// Each loader is created at most once and then reused for later plays, so a file is
			// requested only once.
			if(puzzleAudioLoader == null) {
				Debug.Log(string.Format("Attempting to load music: {0}/{1}", path, puzzleMusicFilename));
				puzzleAudioLoader = new WWW(string.Format("{0}/{1}", path, puzzleMusicFilename));
			} else {
				Debug.Log("Music is already loaded, restarting it.");
			}
		} else if(kind == Kind.Speed) {
			if(speedAudioLoader == null) {
				Debug.Log(string.Format("Attempting to load music: {0}/{1}", path, speedMusicFilename));
				speedAudioLoader = new WWW(string.Format("{0}/{1}", path, speedMusicFilename));
			} else {
				Debug.Log("Music is already loaded, restarting it.");
			}
		}
	} //End LoadSong()
	
	//A function to play music
	void Update() {
		if(currentKind != previousKind || wasEnabled != OptionsMenu.MusicEnabled || wasChoked != choked) {
			//Stop the current track
			audio.Stop();
			
			wasChoked = choked;
			
			//If the music should be playing...
			if(OptionsMenu.MusicEnabled && !choked) {
				if(currentKind == Kind.Puzzle) {
					if(puzzleAudioLoader == null) {
						LoadSong(Kind.Puzzle);
					}
					// Until the download is done without error, previousKind stays unchanged, so
					// the check above passes again next frame and keeps polling the loader.
					if(puzzleAudioLoader.isDone && puzzleAudioLoader.error == null) {
						if(!audio.isPlaying) {
							audio.clip = puzzleAudioLoader.GetAudioClip(false);
							audio.Play();
							previousKind = Kind.Puzzle;
							wasEnabled = OptionsMenu.MusicEnabled;
						}
					}
				} else if(currentKind == Kind.Speed) {
					if(speedAudioLoader == null) {
						LoadSong(Kind.Speed);
					}
					if(speedAudioLoader.isDone && speedAudioLoader.error == null) {
						if(!audio.isPlaying) {
							audio.clip = speedAudioLoader.GetAudioClip(false);
							audio.Play();
							previousKind = Kind.Speed;
							wasEnabled = OptionsMenu.MusicEnabled;
						}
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
				wasEnabled = OptionsMenu.MusicEnabled;
			}
		}
	} //End Update()
	
} //End MaestroStream
