/*
 * Sliding options panel that loads the music, sound and flip settings from PlayerPrefs into static
 * flags and writes back any toggle the player changes. SetVisible and SetInvisible only set the
 * target. Update animates toward that target in real time and turns the component off once it is
 * fully hidden, and SetVisible turns it back on.
 */
using UnityEngine;

public class OptionsMenu : BaseMenu {
	
	public static bool MusicEnabled = true;
	public static bool SoundEnabled = true;
	public static bool FlipUI = false;
	public static bool ResetTutorials = false;
	
	public GUIStyle optionsMenuStyle;
	public GUIStyle optionsTextStyle;
	public GUIStyle optionsItemStyle;
	public GUIStyle buyMusicStyle;
	
	private Vector2 dimensions;
	
	private Vector3 currentPosition;
	private Vector3 currentVelocity;
	
	public bool visible;
	
	private float lastFrameTime;
	
	// Use this for initialization
	void Start () {
		// Missing keys default to music and sound on and flip off.
		MusicEnabled = (PlayerPrefs.GetInt("MusicEnabled", 1) == 1)?true:false;
		SoundEnabled = (PlayerPrefs.GetInt("SoundEnabled", 1) == 1)?true:false;
		FlipUI = (PlayerPrefs.GetInt("FlipUI", 0) == 1)?true:false;
		
		//ensure that the entire application in the right state
		if(!SoundEnabled){
			AudioListener.volume = 0;
		}else if(SoundEnabled){
			AudioListener.volume = 1;
		}
		
		// With the BottomCenter anchor used in DrawGUI, a y offset of 0 sets the panel's bottom
		// edge on the screen bottom. An offset of 111, the panel's height, pushes it fully below
		// the screen.
		dimensions = new Vector2(600, 111);
		
		currentPosition = new Vector3(0, 0, 0);
		currentVelocity = Vector3.zero;
	}
	
	protected override void Update () {
		base.Update();
		
		Vector3 target;
		
		if(visible){
			target = new Vector3(0, 0, 0);
		}else{
			target = new Vector3(0, dimensions.y, 0);
		}
		
		// Real time is used instead of Time.deltaTime, so the slide does not depend on the time
		// scale.
		float dt = Time.realtimeSinceStartup - lastFrameTime;
		lastFrameTime = Time.realtimeSinceStartup;
		
		currentPosition = Vector3.SmoothDamp(currentPosition, target, ref currentVelocity, 0.25f, 1000000, dt);
		
		if( !visible && currentPosition == new Vector3(0, dimensions.y, 0)) {
			Debug.Log("disabling options menu");
			enabled = false;
		}
	}
	
	public void ToggleVisible(){
		if(visible){
			SetInvisible();
		}else{
			SetVisible();
		}
	}
	
	public void SetVisible(){
		visible = true;
		enabled = true;
		// Resetting the clock here keeps the first frame's dt from spanning the whole time the
		// component was disabled.
		lastFrameTime = Time.realtimeSinceStartup;
	}
	
	public void SetInvisible(){
		visible = false;
	}
	
	protected override void DrawGUI () {
		Rect rect = RRect(currentPosition.x, currentPosition.y, dimensions.x, dimensions.y, Alignment.BottomCenter);
		
		GUI.depth = -20;
		
		GUILayout.BeginArea(rect, string.Empty, optionsMenuStyle);
		
		// The old values are kept so that only settings changed this frame are written to
		// PlayerPrefs.
		bool music = MusicEnabled;
		bool sound = SoundEnabled;
		bool flip = FlipUI;
		
		GUILayout.BeginHorizontal();
		
		if(GUILayout.Button(Localizer.menus["ItunesButton"], buyMusicStyle, GUILayout.Width(buyMusicStyle.normal.background.width), GUILayout.Height(buyMusicStyle.normal.background.height))){
	    	Application.OpenURL("http://itunes.apple.com/album/zombastic-fantastic-single/id447610110");
			Playtomic.Log.CustomMetric("LaunchedMusicStore", "Menu");
		}
		
		GUILayout.Label("");
		
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		MusicEnabled = GUILayout.Toggle(MusicEnabled, Localizer.menus["ToggleMusicButton"], optionsItemStyle);
		SoundEnabled = GUILayout.Toggle(SoundEnabled, Localizer.menus["ToggleSoundButton"], optionsItemStyle);
		GUILayout.EndHorizontal();
		
		FlipUI = GUILayout.Toggle(FlipUI, Localizer.menus["FlipUIButton"], optionsItemStyle);
	
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		bool changed = SoundEnabled != sound;
		
		if(!SoundEnabled && changed){
			AudioListener.volume = 0;
		}else if( SoundEnabled && changed){
			AudioListener.volume = 1;
		}
		
		if(SoundEnabled != sound)
			PlayerPrefs.SetInt("SoundEnabled", (SoundEnabled)?1:0);
		
		if(MusicEnabled != music)
			PlayerPrefs.SetInt("MusicEnabled", (MusicEnabled)?1:0);
		
		if(FlipUI != flip)
			PlayerPrefs.SetInt("FlipUI", (FlipUI)?1:0);
		
		GUILayout.EndArea();
	}
}
