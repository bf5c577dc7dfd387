/*
 * Pause overlay shown during a level. On start it slides the options panel into view. Resume hides
 * that panel and the pause menu; restart and quit end the level statistics and load another scene.
 */
using UnityEngine;

public class PauseMenu : BaseMenu {
	public GUIStyle resumeButton;
	public GUIStyle restartButton;
	public GUIStyle quitButton;
	public Texture2D background;
	
	void Start () {
		OptionsMenu ops = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
		if(ops != null){
			ops.SetVisible();
		}
	}
	
	protected override void Update () {
		base.Update();
		
		// Escape and the Menu key both resume, like the on-screen button.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			ResumeCommand();
	}

	protected override void DrawGUI () {
		GUI.DrawTexture(RRect(0, 0, background.width, background.height, Alignment.MiddleCenter), background);
		
		// The three buttons are stacked about the screen center at vertical offsets -80, 10 and
		// 120 virtual units.
		if(GUI.Button(RRect(0, -80, resumeButton.normal.background.width, resumeButton.normal.background.height, Alignment.MiddleCenter),
		   	Localizer.menus["ResumeButton"], resumeButton)){
			Click();
			ResumeCommand();
		}
		
		if(GUI.Button(RRect(0, 10, restartButton.normal.background.width, restartButton.normal.background.height, Alignment.MiddleCenter),
		   	Localizer.menus["RestartButton"], restartButton)){
			Click();
			RestartCommand();
		}
		
		if(GUI.Button(RRect(0, 120, quitButton.normal.background.width, quitButton.normal.background.height, Alignment.MiddleCenter),
		   	Localizer.menus["QuitButton"], quitButton)){
			Click();
			QuitCommand();
		}
	}
	
	void QuitCommand(){
		Statistics.EndLevel();
		Application.LoadLevel("map");
	}
	
	void RestartCommand(){
		Statistics.EndLevel();
		// Reloads the level held by GameSettings.l after EndLevel closes out its statistics.
		GameSettings.g.LoadLevel(GameSettings.l.LEVELID);
	}
	
	public void ResumeCommand(){
		OptionsMenu ops = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
		if(ops != null){
			ops.SetInvisible();
		}
		
		Level.HidePauseMenu();
	}
}
