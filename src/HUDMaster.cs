/*
 * Builds and runs the in-game interface. Start creates an orthographic camera that draws only the
 * HUD layer, takes that layer away from the main camera, and then creates every widget from its
 * prefab. The game passes pointer input through CheckInput, which gives every widget a chance to
 * react and reports whether any of them took the pointer. Counts arrive through the Set methods,
 * which also slide item buttons in or out. ShiftedItem and ClearShift read and reset the selection
 * across the three item buttons. Start must run before any other member is used, because the
 * widget fields are null until then.
 */
using UnityEngine;

public class HUDMaster : MonoBehaviour{
	
	public ShiftButton flagIconPrefab;
	public ShiftButton lureIconPrefab;
	public ShiftButton landmineIconPrefab;
	public RadarButtonIcon radarIconPrefab;

	private ShiftButton flagIcon;
	private ShiftButton lureIcon;
	private ShiftButton landmineIcon;	
	private RadarButtonIcon radarIcon;

	public IngameMenuButton ingameMenuButtonPrefab;
	private IngameMenuButton ingameMenuButton;
	
	public ShotgunIndicator shotgunIndicatorPrefab;
	private ShotgunIndicator shotgunIndicator;
	
	public MineCounter mineCounterPrefab;
	private MineCounter mineCounter;
	
	public ScoreCounter scoreCounterPrefab;
	private ScoreCounter scoreCounter;
	
	public Overlay vignette;
	private Camera hudCam;
	
	public SimpleIcon GetFlagButton(){
		return flagIcon;
	}

	public SimpleIcon GetLureButton(){
		return lureIcon;
	}
	
	public SimpleIcon GetLandmineButton(){
		return landmineIcon;
	}
	
	public SimpleIcon GetRadarButton(){
		return radarIcon;
	}
	
	private void Start(){
		
		// The camera is created before any widget because Overlay.Awake finds it by the name
		// "HUDCam" when the vignette is instantiated below.
		GameObject cam = new GameObject("HUDCam");
		hudCam = cam.AddComponent<Camera>();
	
		//set camera attributes
		hudCam.clearFlags = CameraClearFlags.Depth;
		hudCam.orthographic = true;
		// A size of 0.5 makes the view one unit tall.
		hudCam.orthographicSize = 0.5f;
		// A depth of 1 renders after cameras with lower depth, so the HUD is drawn on top of them.
		hudCam.depth = 1f;
		// Centring at half the aspect makes the view span x from 0 to aspect and y from 0 to 1. At
		// 16:9, for example, x runs from 0 to about 1.78.
		hudCam.transform.position = new Vector3(0.5f * hudCam.aspect, 0.5f, -500f);
		
		//make sure that the hud layer is being shown to the hud camera
		int hud = 1 << LayerMask.NameToLayer("HUD");
		// NameToLayer returns -1 when no layer is named HUD, and the shift then gives bit 31
		// rather than an empty mask.
		hudCam.cullingMask = hud;
		
		//make sure that the game camera doesn't show the hud layer
		Camera.main.cullingMask = Camera.main.cullingMask & ~hud;
		
		
		flagIcon = (ShiftButton) Instantiate(flagIconPrefab);
		lureIcon = (ShiftButton) Instantiate(lureIconPrefab);
		landmineIcon = (ShiftButton) Instantiate(landmineIconPrefab);
		radarIcon = (RadarButtonIcon) Instantiate(radarIconPrefab);
		
		// Linear levels get a score counter and every other level type gets a mine counter.
		// Exactly one of the two fields is non-null, and SetScore and Remove rely on that.
		if (GameSettings.l.levelType == LevelSettings.LevelType.Linear){
			scoreCounter = (ScoreCounter) Instantiate(scoreCounterPrefab);
		}else{
			mineCounter = (MineCounter) Instantiate(mineCounterPrefab);
		}
		
		shotgunIndicator = (ShotgunIndicator) Instantiate(shotgunIndicatorPrefab);
		
		ingameMenuButton = (IngameMenuButton) Instantiate(ingameMenuButtonPrefab);
		
		Instantiate(vignette);
		
		flagIcon.UnHide();		
		flagIcon.setTally(-1);
		
	}
	
	/// <summary>
	/// Destroys the widgets this component created and then its own object. Each counter is
	/// null-checked because only one of them was created.
	/// </summary>
	public void Remove(){
		Destroy(flagIcon.gameObject);
		Destroy(lureIcon.gameObject);
		Destroy(landmineIcon.gameObject);
		Destroy(radarIcon.gameObject);
		if (scoreCounter != null){
			Destroy(scoreCounter.gameObject);
		}
		if (mineCounter != null){
			Destroy(mineCounter.gameObject);
		}
		Destroy(shotgunIndicator.gameObject);
		Destroy(ingameMenuButton.gameObject);
		Destroy(hudCam.gameObject);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Shows the flag button again every frame, so a Hide call from anywhere else lasts at most one
	/// frame.
	/// </summary>
	private void Update(){
		flagIcon.UnHide();
	}
	
	/// <summary>
	/// Each widget call is written before "|| hitUi", so every widget still receives the input
	/// after an earlier one reports a hit. Putting hitUi first would short-circuit and skip the
	/// remaining widgets. The method returns true if any widget claimed the position.
	/// </summary>
	public bool CheckInput(Vector3 position, bool click, bool hold){
		
		bool hitUi = false;
		
		hitUi = radarIcon.CheckInput(position, click, hold) || hitUi;
		hitUi = lureIcon.CheckInput(position, click, hold) || hitUi;
		hitUi = landmineIcon.CheckInput(position, click, hold) || hitUi;
		hitUi = flagIcon.CheckInput(position, click, hold) || hitUi;
		hitUi = ingameMenuButton.CheckInput(position, click, hold) || hitUi;
			
		return hitUi;
		
	}
	
	/// <summary>
	/// The order of checks sets the priority: lure, then landmine, then flag. If several buttons
	/// are shifted, only the first non-None one is reported.
	/// </summary>
	public Inventory.Item ShiftedItem(){
		
		if (lureIcon.Shifted() != Inventory.Item.None){
			return lureIcon.Shifted();
		}
		
		if (landmineIcon.Shifted() != Inventory.Item.None){
			return landmineIcon.Shifted();
		}
		
		if (flagIcon.Shifted() != Inventory.Item.None){
			return flagIcon.Shifted();
		}
		
		return Inventory.Item.None;
		
	}
	
	/// <summary>
	/// Deactivates all three item buttons, not just the one ShiftedItem would return.
	/// </summary>
	public void ClearShift(){
		lureIcon.Deactivate();
		landmineIcon.Deactivate();
		flagIcon.Deactivate();
	}
	
	public void SetScore(int score){
		// Only linear levels have a score counter, so on other level types the score is dropped
		// rather than sent to a null field.
		if (GameSettings.l.levelType == LevelSettings.LevelType.Linear){
			scoreCounter.SetScore(score);
		}
	}
	
	public void SetLures(int count){
		lureIcon.setTally(count);
		// Any positive count shows the button with its tally. Zero or a negative count hides it,
		// while the tally is still updated.
		if (count > 0){
			lureIcon.UnHide();
		}else{
			lureIcon.Hide();
		}
	}
	public void SetBombs(int count){
		landmineIcon.setTally(count);
		
		// Same rule as the lures: the button is visible only while count is above zero.
		if (count > 0){
			landmineIcon.UnHide();
		}else{
			landmineIcon.Hide();
		}
		
	}
	
	public void SetRadars(int count){
		radarIcon.setTally(count);
		// The radar button is hidden at zero. While hidden, RadarButtonIcon shows its disabled
		// image and ignores input.
		if (count > 0){
			radarIcon.UnHide();
		}else{
			radarIcon.Hide();
		}
	}
	
	public void SetHealth(int count, int total){
		
	}
	
	public void SetShotgunRounds(int count){
		shotgunIndicator.setRounds(count);
		// The indicator slides away when no rounds are left.
		if (count > 0){
			shotgunIndicator.UnHide();
		}else{
			shotgunIndicator.Hide();
		}
	}
	
	public void SetProgress(float percent){
	}
	
}
