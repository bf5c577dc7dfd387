/*
 * World map screen. On start it walks the level chain from the tutorial and places a button for
 * each completed level plus the next playable one. It selects the saved current level and totals
 * stars and gold medals from the suburbs levels onward. Choosing a button opens an info panel
 * whose launch callback loads currentLevel, and the scores button opens an upsell screen in demo
 * builds. Two static flags let other scenes ask for an end upsell or a rating popup on the next
 * map load; each is cleared once shown.
 */
using UnityEngine;

public class MapMenu : BaseMenu {
	public Texture2D mapBackground;
	public Vector2 mapPointOffset;
	public MapLevelButton mapButtonPrefab;
	public MapInfoPanel mapInfoPanelPrefab;
	public GUIStyle backButtonStyle;
	public GUIStyle scoresButtonStyle;
	public GUIStyle scoresStyle;
	string currentLevel;
	int goldMedals, totalStars;
	
	public UpsellScreen upsellScreenPrefab;
	private UpsellScreen upsellScreen;
	public RatePopup ratePopupPrefab;
	
	public static bool showRatePopupOnNextLoad;
	
	public static bool showEndUpsellOnNextLoad = false;
	
	void Start () {
		MobclixManager.DestroyBanner();
		MainMenu.InitializePlaytomic();
		Playtomic.Log.UnFreeze();
		
		GameObject.Find ("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Menu);
		
		// Defaults to tutorial and writes the value back, so the global exists after the first
		// visit.
		currentLevel = Statistics.GetGlobal(StringStat.currentLevel, "tutorial");
		Statistics.SetGlobal(StringStat.currentLevel, currentLevel);
		
		string id = "tutorial";
		
		while(id != null){
			LevelSettings level = GameSettings.g.GetLevel(id);
			
			bool completed = Statistics.GetSavedStat(IntStat.levelCompleted, level.LEVELID, StatTarget.Level, StatMixType.Max, 0) == 1; //whether level is completed
			
			// The flag is checked at the end of Start, so reaching Town3 in this walk shows the
			// rating popup during this same load.
			if( id == "Town3" ){
				showRatePopupOnNextLoad = true;
			}
			
			MapLevelButton b = (MapLevelButton)Instantiate(mapButtonPrefab);
			b.Init(this, id, level.mapPosition+mapPointOffset, completed, level.DEMO);
			
			if(currentLevel.Equals(level.LEVELID)){
				SelectLevel(level.LEVELID, level.mapPosition + mapPointOffset);
			}
			
			// The walk stops at the first unfinished level, which still gets its button, or in the
			// demo at the first non-demo level.
			if(!completed || (DemoMaster.DEMO_VERSION && !level.DEMO)){
				break; //start button has shown, no reason to go on
			}
			
			id = level.NEXT; //repeat through the linked list
		}
		
		guiDepth = 1;
		
		goldMedals = 0;
		totalStars = 0;
		
		string tally = "SuburbsStart";
		
		while(tally != null){
			LevelSettings level = GameSettings.g.GetLevel(tally);
			
			// Each of the three medal stats whose saved maximum is 3 adds one gold medal, so a
			// level adds 0 to 3.
			bool goldD = Statistics.GetSavedStat(IntStat.medalLevelDeaths, tally, StatTarget.Level, StatMixType.Max, 0) == 3;
			bool goldM = Statistics.GetSavedStat(IntStat.medalLevelMines, tally, StatTarget.Level, StatMixType.Max, 0) == 3;
			bool goldZ = Statistics.GetSavedStat(IntStat.medalLevelZombies, tally, StatTarget.Level, StatMixType.Max, 0) == 3;
			
			if(goldD) {
				goldMedals++;
			}
			if(goldM) {
				goldMedals++;
			}
			if(goldZ) {
				goldMedals++;
			}
			
			totalStars += Statistics.GetSavedStat(IntStat.totalScoreAttained, tally, StatTarget.Level, StatMixType.Max, 0);
			
			tally = level.NEXT;
		}
		
		Level.LastLevelID = "map";
		
		// A tweet left pending in the saved globals is sent again through the login menu.
		if( !string.IsNullOrEmpty(Statistics.GetGlobal(StringStat.pendingTweet, string.Empty)) ) {
			LoginMenu login = GameObject.Find("TheLoginMenu").GetComponent<LoginMenu>();
			login.SendTweet(Statistics.GetGlobal(StringStat.pendingTweet, string.Empty), null);
		}
		
		Resources.UnloadUnusedAssets();
		
		// When both flags are set, the end upsell is created before the rating popup.
		if(showEndUpsellOnNextLoad){
			EndUpsell();
			showEndUpsellOnNextLoad = false;
		}
		
		if(showRatePopupOnNextLoad){
			RatePopup();
			showRatePopupOnNextLoad = false;
		}
		
		Debug.Log ("Map menu initialized.");
	}
	
	protected override void Update () {
		base.Update();
		
		//back button
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("mainMenu");
		}
	}
	
	protected override void DrawGUI () {
		GUI.DrawTexture(RRect(new Rect(0, 0, 1024, 1024), Alignment.MiddleCenter), mapBackground);
		
		if(GUI.Button(RRect(0, 0, backButtonStyle.normal.background.width, backButtonStyle.normal.background.height, Alignment.BottomLeft), 
		   	Localizer.menus["MainMenuButton"], backButtonStyle)){
			Application.LoadLevel("mainMenu");
		}
		
		if(GUI.Button(RRect(0, 0, scoresButtonStyle.normal.background.width, scoresButtonStyle.normal.background.height, Alignment.TopCenter), 
		   	"", scoresButtonStyle))
		{
			if(DemoMaster.DEMO_VERSION){
				ShowUpsell(false);
			}
		}
		
		GUI.Label(RRect(-10, 10, 100, 50, Alignment.TopCenter), totalStars.ToString(), scoresStyle);
		GUI.Label(RRect(165, 10, 100, 50, Alignment.TopCenter), goldMedals.ToString(), scoresStyle);
	}
	
	public void RatePopup(){
		Instantiate(ratePopupPrefab);
	}
	
	public void EndUpsell(){
		// The null check stops a second upsell from opening while one exists. Unity's equality
		// reports destroyed objects as null, so a new one can be made after CloseUpsell.
		if(upsellScreen == null){
			upsellScreen = (UpsellScreen)Instantiate(upsellScreenPrefab);
			upsellScreen.onCloseFunction = CloseUpsell;
			upsellScreen.endStyle = true;
		}
	}
	
	void ShowUpsell(bool launchLevel){
		if(upsellScreen == null){
			upsellScreen = (UpsellScreen)Instantiate(upsellScreenPrefab);
			if(launchLevel){
				upsellScreen.onCloseFunction = CloseAndLaunchUpsell;
			}else{
				upsellScreen.onCloseFunction = CloseUpsell;
			}
		}
	}
	
	void CloseUpsell(){
		if(upsellScreen != null){
			Destroy(upsellScreen.gameObject);
		}
	}
	
	void CloseAndLaunchUpsell(){
		if(upsellScreen != null){
			Destroy(upsellScreen.gameObject);
			DoLaunchLevel();
		}
	}
	
	public void SelectLevel(string id, Vector2 position){
		// An existing panel found under this object name is removed first, so the new selection
		// replaces it.
		GameObject old = GameObject.Find("MapInfoPanel");
		if(old != null){
			old.GetComponent<MapInfoPanel>().Remove(false);
		}
		
		Click();
		currentLevel = id;
		
		MapInfoPanel mip = (MapInfoPanel)Instantiate(mapInfoPanelPrefab);
		mip.Init(true, currentLevel, null, LaunchLevel, position);
	}
	
	void LaunchLevel () {
		DoLaunchLevel();
	}
	
	void DoLaunchLevel () {
		Debug.Log ("Loading level " + currentLevel);
		GameSettings.g.LoadLevel(currentLevel);
	}
}
