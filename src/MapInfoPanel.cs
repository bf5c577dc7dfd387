/*
 * Info panel for one map level: it shows the level name, best total score and a character icon,
 * and optionally the level's opening dialogue and a score-tallies display. Init must be called
 * right after instantiation, since DrawGUI reads levelID on its first draw. forwardAction fires on
 * a full-screen click (not on the map screen), when the play button is pressed (map screen) or
 * through autoplay. Remove tears the panel down either at once or after a 4-second fade, during
 * which no input is handled.
 */
using UnityEngine;
using System;
using System.Collections;

#pragma warning disable 618

public class MapInfoPanel : ResolutionIndependentMenu {
	public delegate void MapAction();
	
	public Texture2D windowBG;
	public Texture2D girlIcon;
	
	/// <summary>
	/// Set through Init, not the inspector.
	/// </summary>
	[NonSerialized]public Vector2 girlIconPosition;
	
	public GUIStyle backButton;
	public GUIStyle playButton;
	public GUIStyle levelTitleStyle;
	public GUIStyle levelDescStyle;
	public GUIStyle levelScoreStyle;
	
	public Dialogue dialoguePrefab;
	
	private Dialogue dialogue;
	
	private string levelID;
	
	public ScoreTallies scoreTalliesPrefab;
	private ScoreTallies scoreTallies;
	private int scoreStars;
	
	private MapAction forwardAction;
	
	public GUIStyle backgroundStyle;
	private bool mapScreen = true;
	
	private bool destroying;
	
	private float spawnTime;
	
	protected override void Awake() {
		gameObject.name = "MapInfoPanel";
		spawnTime = Time.time;
		
		base.Awake();
	}
	
	public void Init(bool mapScreen,
		string levelID,
		MapAction backAction,
		MapAction forwardAction,
		Vector2 girlIconPosition) {
		
		this.mapScreen = mapScreen;
		this.levelID = levelID;
		this.forwardAction = forwardAction;
		this.girlIconPosition = girlIconPosition;
		// Dialogue is created only off the map screen and only when the level has start dialogue.
		// It is shifted 240 units down.
		if (!mapScreen && GameSettings.g.GetLevel(levelID).levelStartDialogue != null) {
			dialogue = (Dialogue)Instantiate(dialoguePrefab);
			dialogue.offset = new Vector2(0, 240);
			dialogue.SetConverstation(GameSettings.g.GetLevel(levelID).levelStartDialogue, false);
		}
		
		// The tallies object is separate and not parented here, so both removal paths destroy it
		// explicitly.
		scoreTallies = (ScoreTallies)Instantiate(scoreTalliesPrefab);
		scoreTallies.Set(
			Statistics.GetSavedStat(IntStat.medalLevelMines, levelID, StatTarget.Level, StatMixType.Max, 0), 
			Statistics.GetSavedStat(IntStat.medalLevelDeaths, levelID, StatTarget.Level, StatMixType.Max, 0), 
			Statistics.GetSavedStat(IntStat.medalLevelZombies, levelID, StatTarget.Level, StatMixType.Max, 0));
		scoreTallies.alignment = Alignment.MiddleCenter;
		scoreTallies.position = new Vector2(0, 410);
		scoreTallies.scale = 0.5f;
		scoreTallies.showFull = false;
		
		// Max mix of the saved total score for this level. It defaults to 0 when nothing is
		// stored.
		scoreStars = Statistics.GetSavedStat(IntStat.totalScoreAttained, levelID, StatTarget.Level, StatMixType.Max, 0);
	}
	
	protected override void DrawGUI() {
		// Negative depth keeps the panel above GUI drawn at higher depths.
		GUI.depth = -10;
		
		GUI.Label(RRect(0,-90,500,100,Alignment.BottomCenter), GameSettings.g.GetLevel(levelID).name, levelTitleStyle);
		
		
		GUI.Label(RRect(50,-3,300,65,Alignment.BottomCenter), scoreStars.ToString(), levelScoreStyle);
		
		
		// The icon is raised by 45% of its height, so its lower part sits at the given position.
		GUI.DrawTexture(RRect(girlIconPosition.x,
			girlIconPosition.y - girlIcon.height * 0.45f,
			girlIcon.width,girlIcon.height,Alignment.MiddleCenter), girlIcon);
		
		// While fading out, no button or autoplay can trigger forwardAction a second time.
		if (!destroying) {
		
			if (!mapScreen && GUI.Button(StretchRect(0,0,0,0), string.Empty, new GUIStyle())) {
				forwardAction();
			}
			
			// Autoplay advances only after 3 seconds and only once a dialogue exists and has
			// finished. Without a dialogue this path never fires.
			if (CheatsMenu.autoplay && Time.time > spawnTime + 3.0f && 
				dialogue != null && dialogue.done) {
				
				forwardAction();
			}
			
			if (mapScreen && GUI.Button(RRect(0,425,playButton.normal.background.width,playButton.normal.background.height,Alignment.MiddleRight),
			                Localizer.menus["PlayLevel"],playButton)) {
				forwardAction();
			}
		}
	}
	
	public void Remove(bool fade) {
		// A fade already in progress ignores further removal requests, including a later immediate
		// one.
		if (destroying) return;
		
		if (fade == false) {
			if (dialogue != null) dialogue.Remove();
			
			Destroy(scoreTallies.gameObject); 
			Destroy(gameObject);
		} else {
			StartCoroutine(FadeRemove());
		}
	}
	
	/// <summary>
	/// Alpha falls from 1 to 0 over 4s, and the same tint goes to the panel and the tallies. The
	/// yield comes before the decrement, so the first frame still draws at full alpha. After 2s
	/// alpha is about 0.5.
	/// </summary>
	private IEnumerator FadeRemove() {
		destroying = true;
		
		if (dialogue != null) dialogue.Remove();
		
		float alpha = 1.0f;
	
		float fadeTime = 4.0f;
		
		while(alpha > 0) {
			Color fadeTint = new Color(1, 1, 1, alpha);
			scoreTallies.tint = fadeTint;
			tint = fadeTint;
			
			yield return null;
			
			alpha -= Time.deltaTime / fadeTime;
		}
		
		Destroy(scoreTallies.gameObject); 
		Destroy(gameObject);
	}
}
