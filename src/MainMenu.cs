/*
 * Runs the title screen: it resets old saved stats once, sets up analytics and menu music, finds
 * the scene's buttons, and plays a timed title-slide fade the first time the menu opens in a run.
 * Three full-screen panels (main, level select, credits) sit off-screen and slide toward their
 * targets each Update, based on currentScreen. DrawGUI draws the background, logo, flickering
 * subtitle and the panels, then lays the title slide over everything while it is still visible.
 * The panels are drawn only once the slide starts fading out. In a web player loaded from a page
 * whose URL holds neither allowed host, nothing is drawn but a message box.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 618

public class MainMenu : BaseMenu {
	/// <summary>
	/// Static, so it outlives scene reloads: returning to this scene later in the same run skips
	/// the title slide.
	/// </summary>
	private static bool SHOWEDTITLE = false;
	
	private bool isPirated = false;
		
	public LoginMenu loginMenu;
	
	public GUIStyle levelButtonStyle;
	public Texture2D titleSlide;
	public Texture2D background;
	public Texture2D creditsBG;
	public Texture2D logo;
	public Texture2D subLogo;
	public Texture2D indiecadeTag;
	public GUIStyle scoreHeaderStyle;
	public GUIStyle scoreStyle;
	
	private SuperButton creditsButton;
	private SuperButton storyButton;
	private SuperButton classicButton;
	private SuperButton optionsButton;
	private SuperButton twitterButton;
	private SuperButton ofButton;
	private SuperButton backButton;
	
	private Vector3 mainMenuPosition;
	private Vector3 mainMenuVelocity;
	
	private Vector3 levelSelectPosition;
	private Vector3 levelSelectVelocity;
	
	private Vector3 creditsMenuPosition;
	private Vector3 creditsMenuVelocity;
	
	/// <summary>
	/// Panel selector: 0 is the main panel, 1 is level select, 2 is credits. Update reads it to
	/// pick slide targets.
	/// </summary>
	private int currentScreen;
	
	/// <summary>
	/// Starts fully opaque so the slide covers the panels until the fade coroutine lowers it.
	/// DrawGUI shows the panels only while this is below 1.
	/// </summary>
	private float titleSlideAlpha = 1.0f;
	private float titleSlideBrightness;
	
	private bool showSubtitle = false;
	/// <summary>
	/// Countdown in seconds until the subtitle next toggles between shown and hidden.
	/// </summary>
	private float changeSubtitle = 0;
	
	protected override void Awake() {
		Debug.Log("Main menu awake!");
		base.Awake();
	}
	
	private void Start() {
		
		
		// Runs before anything else reads saved stats, so later code sees the migrated values.
		UpdateLocalStorage();
		
		Level.Unpause();
		
		// In a web player, only page URLs containing one of the two listed hosts leave the flag
		// clear. Any other host makes DrawGUI show just the message box.
		if ((Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)) {
			if  (!Application.absoluteURL.Contains("http://seltazo.example")
				&& !Application.absoluteURL.Contains("http://chat.kongregate.com")) {
				isPirated = true;
			}
        }
		
		
		InitializePlaytomic();
		GameObject.Find("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Menu);
		
		creditsButton = MustFind("CreditsButton").GetComponent<SuperButton>();
		creditsButton.text = Localizer.menus["CreditsButton"];
		
		optionsButton = MustFind("OptionsButton").GetComponent<SuperButton>();
		optionsButton.text = Localizer.menus["OptionsButton"];
		
		storyButton = MustFind("StoryButton").GetComponent<SuperButton>();
		storyButton.text = Localizer.menus["StoryButton"];
		
		classicButton = MustFind("ClassicButton").GetComponent<SuperButton>();
		// Demo or free builds show the classic button with blank text. Paid builds disable the
		// component, and DrawGUI never draws it there.
		if (DemoMaster.DEMO_VERSION || Main.paidOrFree == Main.StoreType.Free) {
			classicButton.text = string.Empty;
		} else {
			classicButton.enabled = false;
		}
		
		twitterButton = MustFind("NameChangeButton").GetComponent<SuperButton>();
		
		ofButton = MustFind("OFButton").GetComponent<SuperButton>();
			
		backButton = MustFind("BackButton").GetComponent<SuperButton>();
		backButton.text = Localizer.menus["BackButton"];
		
		mainMenuPosition = Vector3.zero;
		mainMenuVelocity = Vector3.zero;
		
		levelSelectPosition = Vector3.zero;
		levelSelectVelocity = Vector3.zero;
		
		// Credits begins one screen-width to the right, already at its resting target, so it
		// doesn't slide in on the first frame.
		creditsMenuPosition = new Vector3(NATIVE_WIDTH, 0, 0);
		creditsMenuVelocity = Vector3.zero;
		
		// The flag is set here as well as at the coroutine's end, so a reload mid-fade won't
		// replay the slide.
		if (!SHOWEDTITLE) {
			StartCoroutine(FadeThroughTitleSlides());
		} else {
			titleSlideAlpha = 0;
		}
		SHOWEDTITLE = true;
		if (loginMenu == null) {
			loginMenu = GameObject.Find("TheLoginMenu").GetComponent<LoginMenu>();
		}
	}
	
	/// <summary>
	/// Logs a missing object but still returns null, so the GetComponent call that follows will
	/// fail for that name.
	/// </summary>
	private GameObject MustFind(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			Debug.LogError(string.Format("Could not find {0} in the scene.", name));
		}
		return go;
	}

	/// <summary>
	/// Picks one of two credential sets by store type, then logs a view. Both calls happen on every
	/// menu Start.
	/// </summary>
	public static void InitializePlaytomic() {
		
		
		
		if (Main.paidOrFree == Main.StoreType.Paid) {
			Playtomic.Initialize(0, "PLAYTOMIC_PAID_GUID", "PLAYTOMIC_PAID_API_KEY");
		} else {
			Playtomic.Initialize(0, "PLAYTOMIC_FREE_GUID", "PLAYTOMIC_FREE_API_KEY");
		}
		
		Playtomic.Log.View();
	}
	
	/// <summary>
	/// Four phases, about 13 seconds in all. Brightness goes 0 to 1 over 1s, holds 10s, then 1 to 0
	/// over 1s. Last, alpha goes 1 to 0 over 1s. Each loop subtracts deltaTime/duration, so at 60
	/// fps a 1s phase takes about 60 frames. Values are clamped to exact ends after each loop
	/// because the last step can overshoot past zero.
	/// </summary>
	private IEnumerator FadeThroughTitleSlides() {
		float fadeInTime = 1.0f;
		float holdTime = 10.0f;
		float fadeOutTime = 1.0f;
		
		float fadeRemaining = 1f;
		while (fadeRemaining > 0f) {
			fadeRemaining -= Time.deltaTime / fadeInTime;
			titleSlideBrightness = 1f - fadeRemaining;
			yield return null;
		}
		titleSlideBrightness = 1f;
		
		//Hold title for a few seconds
		fadeRemaining = 1f;
		while (fadeRemaining > 0f) {
			fadeRemaining -= Time.deltaTime / holdTime;
			yield return null;
		}
		
		fadeRemaining = 1f;
		while (fadeRemaining > 0f) {
			fadeRemaining -= Time.deltaTime / fadeOutTime;
			titleSlideBrightness = fadeRemaining;
			yield return null;
		}
		
		titleSlideBrightness = 0f;
		fadeRemaining = 1f;
		// Uses fadeInTime as the length of the final alpha fade. Halfway through, alpha is 0.5 and
		// the panels under it show through.
		while (fadeRemaining > 0f) {
			fadeRemaining -= Time.deltaTime / fadeInTime;
			titleSlideAlpha = fadeRemaining;
			yield return null;
		}
		titleSlideAlpha = 0f;
		
		SHOWEDTITLE = true;
	}
	
	
	protected override void Update() {
		base.Update();
		
		Vector3 mainMenuTarget;
		// Panels not selected are parked off-screen: main to the left, level select below, credits
		// to the right.
		if (currentScreen == 0) {
			mainMenuTarget = Vector3.zero;
		} else {
			mainMenuTarget = new Vector3(-NATIVE_WIDTH, 0, 0);
		}
		
		Vector3 levelSelectTarget;
		if (currentScreen == 1) {
			levelSelectTarget = Vector3.zero;
		} else {
			levelSelectTarget = new Vector3(0, NATIVE_HEIGHT, 0);
		}
		
		Vector3 creditsMenuTarget;
		if (currentScreen == 2) {
			creditsMenuTarget = Vector3.zero;
		} else {
			creditsMenuTarget = new Vector3(NATIVE_WIDTH, 0, 0);
		}
		
		// SmoothDamp with a 0.25s smooth time eases each panel toward its target. The velocity
		// fields carry the motion over between frames.
		mainMenuPosition = Vector3.SmoothDamp(mainMenuPosition, mainMenuTarget, ref mainMenuVelocity, 0.25f);
		levelSelectPosition = Vector3.SmoothDamp(levelSelectPosition, levelSelectTarget, ref levelSelectVelocity, 0.25f);
		creditsMenuPosition = Vector3.SmoothDamp(creditsMenuPosition, creditsMenuTarget, ref creditsMenuVelocity, 0.25f);
		
        if (Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
		
		// The Menu key toggles the options menu just like the on-screen options button.
		if (Input.GetKeyDown(KeyCode.Menu)) {
			OptionsCommand();
		}
		
	}
	
	protected override void DrawGUI() {
		
		if (isPirated) {
			GUILayout.Box(string.Format("Application loaded from an untrusted source.\n{0}", Application.absoluteURL));
			return;
		}
		
		
		GUI.DrawTexture(StretchRect(0,0,0,0), background);
		
		GUI.DrawTexture(RRect(0,30,logo.width,logo.height,Alignment.TopCenter), logo);
		
		// The subtitle flickers. Once a countdown reaches zero it switches state and draws a new
		// duration: shown for 0.1–2.2s, hidden for 0.1–0.2s. It is mostly visible with brief
		// blinks.
		if (showSubtitle) {
		GUI.DrawTexture(RRect(0,390,subLogo.width,subLogo.height,Alignment.TopCenter), subLogo);
		}
		
		if (showSubtitle && changeSubtitle <= 0) {
			showSubtitle = false;
			changeSubtitle = Random.Range(0.1f,0.2f);
		} else if (!showSubtitle && changeSubtitle <= 0) {
			showSubtitle = true;
			changeSubtitle = Random.Range(0.1f,2.2f);
		}
		
		changeSubtitle -= Time.deltaTime;
		
		if (DemoMaster.DEMO_VERSION || Main.paidOrFree == Main.StoreType.Free) {
			GUI.DrawTexture(RRect(250,75,indiecadeTag.width,indiecadeTag.height,Alignment.TopCenter), indiecadeTag);
		}
		
		if (titleSlideAlpha < 1) {
			//Main Screen
			GUI.BeginGroup(RRect(mainMenuPosition.x, mainMenuPosition.y, NATIVE_WIDTH, NATIVE_HEIGHT, Alignment.MiddleCenter));
	
			// The profile button is drawn only outside demo builds.
			if (!DemoMaster.DEMO_VERSION && twitterButton.Draw(55, 400)) {
				loginMenu.ShowProfileManager();
			}
			
			if (storyButton.Draw(NATIVE_WIDTH/2 +  30, 625)) {
				Application.LoadLevel("map");
			}
			
			if (DemoMaster.DEMO_VERSION || Main.paidOrFree == Main.StoreType.Free) {
				if (classicButton.Draw(330, 800)) {
	                
	                UpsellScreen.LaunchUpsell();
				}
			}
			
			// Demo and free builds place the classic button at y=800, so credits and options move
			// down from 850 to 950.
			float yValue = 850;
			if (DemoMaster.DEMO_VERSION || Main.paidOrFree == Main.StoreType.Free) {
				yValue = 950;
			}
			
			if (creditsButton.Draw(NATIVE_WIDTH/2 + 150, yValue)) {
				Click();
				currentScreen = 2;
				Playtomic.Log.CustomMetric("ViewedCredits", "Menu", true);
				// Opening credits also hides the options menu, so it won't stay open over the
				// credits panel.
				OptionsMenu om = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
					if (om != null) om.SetInvisible();
			}
			
			if (optionsButton.Draw(NATIVE_WIDTH/2 - 150, yValue)) {
				Click();
				OptionsCommand();
			}
			GUI.EndGroup();
			
			//Level Select
			GUI.BeginGroup(RRect(levelSelectPosition.x, levelSelectPosition.y,
				NATIVE_WIDTH, NATIVE_HEIGHT, Alignment.MiddleCenter));
			
			GUIStyle baseStyle = new GUIStyle(GUI.skin.button);
			baseStyle.wordWrap = true;
			
			GUI.EndGroup();
			
			//Credits Screen
			GUI.BeginGroup(RRect(creditsMenuPosition.x, creditsMenuPosition.y,
				NATIVE_WIDTH, NATIVE_HEIGHT, Alignment.MiddleCenter));
			
			GUI.DrawTexture(RRect(NATIVE_WIDTH /2, NATIVE_HEIGHT - 330, creditsBG.width, creditsBG.height, Alignment.TopLeft, Alignment.MiddleCenter), creditsBG);
			
			GUI.Label(RRect(0,0,100,25,Alignment.BottomLeft), Main.version);
			
			if (backButton.Draw(NATIVE_WIDTH/2, NATIVE_HEIGHT - 70)) {
				Click();
				currentScreen = 0;
			}
			
			
			GUI.EndGroup();
		}

		// Drawn last, so it sits over everything. The RGB tint made from brightness fades the
		// slide from and to black, and alpha fades it out. The color is reset to white so later
		// draws aren't tinted.
		if (titleSlideAlpha > 0f) {
			GUI.color = new Color(titleSlideBrightness,titleSlideBrightness,titleSlideBrightness,titleSlideAlpha);
			GUI.DrawTexture(RRect(0,0,NATIVE_WIDTH,NATIVE_HEIGHT,Alignment.MiddleCenter), titleSlide);
			
			GUI.color = Color.white;
		}
		
		// Leaves an identity GUI matrix for any GUI code that runs after this menu.
		GUI.matrix = Matrix4x4.identity;
	}
	
	
	private void UpdateLocalStorage() {
		// Runs once per stored profile. A missing key reads as 0, so new installs also take this
		// path. After the reset the version is written as 3, so later starts skip the block.
		if (PlayerPrefs.GetInt("statisticsVersion", 0) < 3) {
			
			PlayerPrefs.SetInt(IntStat.levelP1BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP1BestMines.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP2BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP2BestMines.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP3BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP3BestMines.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP4BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelP4BestMines.ToString(), 0);
			
			PlayerPrefs.SetInt(IntStat.levelS1BestStars.ToString(), 0);
			// Best times start at 9999 rather than 0, and are paired with zero stars.
			PlayerPrefs.SetInt(IntStat.levelS1BestTime.ToString(), 9999);
			
			PlayerPrefs.SetInt(IntStat.levelS2BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelS2BestTime.ToString(), 9999);
			
			PlayerPrefs.SetInt(IntStat.levelS3BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelS3BestTime.ToString(), 9999);
			
			PlayerPrefs.SetInt(IntStat.levelS4BestStars.ToString(), 0);
			PlayerPrefs.SetInt(IntStat.levelS4BestTime.ToString(), 9999);
			
			PlayerPrefs.SetInt("statisticsVersion", 3);
		}
	}
	
	private void OptionsCommand() {
		// Looked up by name on each call rather than cached.
		OptionsMenu om = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
		if (om != null) om.ToggleVisible();
	}
	
	/// <summary>
	/// Both overloads play the click sound before handing the level to the shared GameSettings
	/// instance.
	/// </summary>
	private void StartCommand(LevelSettings level) {
		Click();
		GameSettings.g.LoadLevel(level);
	}
	
	private void StartCommand(string level) {
		Click();
		GameSettings.g.LoadLevel(level);
	}
	
	
	private void LaunchMusicStore() {
		// In a web player the page's own script opens a new window. Other platforms open the URL
		// through the OS. Either way a metric is logged.
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
			Application.ExternalEval("window.open('http://ixnolin.example/')");
		} else {	
			Application.OpenURL("http://ixnolin.example/");
		}
		Playtomic.Log.CustomMetric("LaunchedMusicStore", "Menu", true);
	}
	
}
