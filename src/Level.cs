/*
 * Runs one level as a scene-wide singleton whose state machine moves through LOADING, POPULATING,
 * START and PLAYING, with DEAD, PAUSED and WON as side states. Static accessors hand out the
 * instance's subsystems to other scripts, and return null (or LOADING) until Start has set the
 * instance. Update dispatches on the state: LOADING builds the field and director, POPULATING
 * spawns the player, and PLAYING routes mouse, touch or fake clicks through HandleInput to the
 * HUD, zombies or field plots. Win switches to WON, and the next Update starts LevelEndSequence,
 * which tallies flags, animates detonations and records medal statistics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

using System;

[RequireComponent(typeof (Inventory))]
public class Level : MonoBehaviour {
	/// <summary>
	/// Static flags keep their value across scene loads, because no instance owns them.
	/// </summary>
	public static bool	CHEATS = true;
	public static bool	DEBUGGUI = false;
	public static string LastLevelID = "mainMenu";
	private static Level instance;
	
	public enum GameState {LOADING, POPULATING, PLAYING, START, WON, DEAD, PAUSED};
	public static GameState State()
	{
		// Before Start assigns the instance, callers see LOADING rather than a null dereference.
		return instance != null ? instance.state : GameState.LOADING;
	}
	
	public AudioClip emptyShotgunSound;

	//The state of the game
	[System.NonSerialized]
	public GameState state;
	/// <summary>
	/// Holds the state that Pause replaced, so that Unpause can return to it.
	/// </summary>
	private GameState unpausedState;
	
	public PauseMenu pauseMenuPrefab;
	private PauseMenu pauseMenu;
	
	public MapInfoPanel mapInfoPanelPrefab;
	private MapInfoPanel mapInfoPanel;
	
	
	/// <summary>
	/// Kept ordered by AddZombieTarget, with objects carrying a Player component at the front.
	/// </summary>
	private List<GameObject> zombieTargets;
	
	/// <summary>
	/// These lists are handed out by reference through the AllXxx accessors, so other scripts fill
	/// and empty them directly.
	/// </summary>
	private List<Zombie> allZombies;
	private List<Flag> allFlags;
	private List<ZombieDen> allZombieDens;
	private List<Plot> allImportantPlots;
	
	/// <summary>
	/// Counts packs reported through AddHealthPack and RemoveHealthPack; AvailableHealthPacks
	/// reports one fewer than this count.
	/// </summary>
	private int availableHealthPacks;
	
	public FieldCreator fieldCreatorReference;
	
	/// <summary>
	/// Set in PrepareLevel; the three typed references below are filled only when the found creator
	/// is of that subclass, and stay null otherwise.
	/// </summary>
	private FieldCreator field;
	
	private LinearFieldCreator linearField;
	private ClassicFieldCreator classicField;
	
	private TutorialFieldCreator tutorialField;
	public static FieldCreator Field()
	{
		return instance != null ? instance.field : null;
	}
	
	public static LinearFieldCreator LinearField()
	{
		return instance != null ? instance.linearField : null;
	}
	
	public static ClassicFieldCreator ClassicField()
	{
		return instance != null ? instance.classicField : null;
	}
	
	public static TutorialFieldCreator TutorialField()
	{
		return instance != null ? instance.tutorialField : null;
	}
	
	public Director directorReference;
	public Dialogue dialogueReference;
	
	public MineBlast mineBlasPrefab;
	public PlotMaster plotMasterPrefab;
	public PlotEffectMaster plotEffectMasterPrefab;
	public BorderPlotEffectMaster borderPlotEffectMasterPrefab;
	
	
	
	private Player player;
	
	/// <summary>
	/// Unlike the guarded getters, this dereferences the instance directly, so it must not be
	/// called before Start.
	/// </summary>
	public static void SetPlayer(Player p)
	{
		instance.player = p;
	}
	
	public static Player Player()
	{
		return instance != null ? instance.player : null;
	}
	
	private Inventory inventory;
	
	public static Inventory GetInventory()
	{
		return instance != null ? instance.inventory : null;
	}
	
	private Director director;
	public static Director Director()
	{
		return instance != null ? instance.director : null;
	}
	
	private ComboSystem comboSystem;
	
	public static ComboSystem GetComboSystem()
	{
		return instance != null ? instance.comboSystem : null;
	}
	
	private LocalHighScores localHighScores;
	
	public static LocalHighScores GetLocalHighScores()
	{
		return instance != null ? instance.localHighScores : null;
	}
	
	private LevelElements levelElements;
	
	public static LevelElements GetLevelElements()
	{
		return instance != null ? instance.levelElements : null;
	}
	
	private PlotMaster plotMaster;
	public static PlotMaster GetPlotMaster()
	{
		return instance != null ? instance.plotMaster : null;
	}
	
	private PlotEffectMaster plotEffectMaster;
	public static PlotEffectMaster GetPlotEffectMaster()
	{
		return instance != null ? instance.plotEffectMaster : null;
	}
	
	private BorderPlotEffectMaster borderPlotEffectMaster;
	public static BorderPlotEffectMaster GetBorderPlotEffectMaster()
	{
		return instance != null ? instance.borderPlotEffectMaster : null;
	}
	
	public MouseCursorChanger cursorReference;
	private MouseCursorChanger cursor;
	
	private HUDMaster hudMaster;
	
	public static HUDMaster GetHudMaster()
	{
		return instance != null ? instance.hudMaster : null;
	}
	
	public LevelEndMenu endMenuPrefab;
	private LevelEndMenu endMenu;

	//Keeps track of what state we unpaused into
	//If we want to enter pause while already paused
	//we want to preserve that
	private bool wasPreviouslyPaused = false;
	
	/// <summary>
	/// Stays non-null once started, so the in-level achievement check is launched only once per
	/// level.
	/// </summary>
	private Coroutine duringLevelAchievements;
	
	/// <summary>
	/// Awake runs before Start, so the lists exist before any script can reach them through the
	/// instance.
	/// </summary>
	void Awake()
	{
		//if we got directly to this level, there is no game settings, so we set them
		if(GameSettings.l == null)
		{
			// With no level settings, the level cannot be built, so the main scene is loaded and
			// list setup is skipped.
			Application.LoadLevel("main");
			return;
		} else {

			Statistics.SetGlobal(StringStat.currentLevel, GameSettings.l.LEVELID);
			
			Statistics.BeginLevel();
			
			Statistics.Increment(IntStat.levelLoaded);
			
			Playtomic.Log.ForceSend();
		}
	
	
		//If this is a dev build, enable debug gui
		if(!Debug.isDebugBuild)
		{
			DEBUGGUI = false;
		}
		
		//init our holders
		zombieTargets = new List<GameObject>();
		allZombies = new List<Zombie>();
		allFlags = new List<Flag>();
		allZombieDens = new List<ZombieDen>();
		allImportantPlots = new List<Plot>();
		// exploredTiles is static, so it is cleared here to avoid carrying a count over from the
		// previous level.
		exploredTiles = 0;
		
		levelEnded = false;
	}

	
	// Use this for initialization
	void Start () 
	{
		// The instance is assigned here rather than in Awake, so static calls made during other
		// scripts' Awake still see a null instance.
		instance = this;
		state = GameState.LOADING;
		
		// timeScale is global and survives scene loads; Pause sets it to 0, so a fresh level
		// resets it.
		Time.timeScale = 1f;
	
		cursor = (MouseCursorChanger)Instantiate(cursorReference);
	
		comboSystem = GetComponent<ComboSystem>();
		inventory = GetComponent<Inventory>();
		localHighScores = GetComponent<LocalHighScores>();
		hudMaster = (HUDMaster)FindObjectOfType(typeof(HUDMaster));
		
		GameObject.Find("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Level);
		
		MobclixManager.CreateBanner();
	}
	

	/// <summary>
	/// Starts at the enum default LOADING, so the first state change is logged only when the level
	/// leaves LOADING.
	/// </summary>
	private GameState lastState;
	
	// Update is called once per frame
	void Update () 
	{	
		if(state != lastState)
		{
			print("GAMESTATE is now " + state);
			lastState = state;
		}
	
		// PrepareLevel runs on every frame that the state stays LOADING; the state leaves LOADING
		// only when LevelPrepared is called.
		if(state == GameState.LOADING)
		{
			if(mapInfoPanel == null)
			{
				ShowInfoScreen();
			}
			
			PrepareLevel();
		}
		else if(state == GameState.POPULATING)
		{
			PopulateLevel();
		}
		else if(state == GameState.START)
		{
			// With no start dialogue, play begins at once; otherwise the level waits in START
			// until the info panel's begin callback calls BeginPlaying.
			if(GameSettings.l.levelStartDialogue == null)
			{
				BeginPlaying();
			}
			
			Playtomic.Log.Freeze();
			MobclixManager.LoadFullscreenAd();
			
		}
		else if(state == GameState.WON)
		{
			if(!levelEnded)
			{
				Playtomic.Log.UnFreeze();
				StartCoroutine(LevelEndSequence());
				levelEnded = true;
			}
		}
		else if(state == GameState.DEAD)
		{
			//after a two seconds, respawn the player
			if(Time.time > deathTime + 2.0f)
			{
				SpawnPlayer();
				state = GameState.PLAYING;
			}
		}
		else if(state == GameState.PLAYING)
		{
			Statistics.Increment(IntStat.ticks);
			// Elapsed time is measured from the start time that PopulateLevel recorded.
			Statistics.Set(FloatStat.elapsedTime, Time.time - Statistics.LevelGet(FloatStat.startTime));
			
			if(duringLevelAchievements == null)
			{
				duringLevelAchievements = StartCoroutine(Achievements.CheckDuringLevelAchievements());
			}
		
			//check our camera, dude.
			if(hasFakeClick)
			{
				Debug.Log("Handling fake inputs!");
				holdingMovement = false;
				HandleInput(fakeClickPosition, true, true, false);
				hasFakeClick = false;
			} 
			else if(Input.multiTouchEnabled)
			{
				
				foreach(Touch t in Input.touches)
				{
					// A touch counts as a click only on its first frame and as a hold until it
					// ends or is cancelled; touch input never produces a right click.
					bool left = (t.phase == TouchPhase.Began);
					bool hold = !(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
					HandleInput(t.position, left, hold, false);
				}
			}
			else
			{ 
				//control and click is right click, to make it usable on macs
				bool right = Input.GetMouseButtonDown(1) || ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetMouseButtonDown(0));
				// When the frame counts as a right click, left is forced off, so a control-click
				// is not also handled as a left click.
				bool left = !right ? Input.GetMouseButtonDown(0) : false;
				bool hold = Input.GetMouseButton(0);
	
				HandleInput(Input.mousePosition, left, hold, right);
			}
			
			// Escape or Pause is polled in both PLAYING and PAUSED, because Update keeps running
			// while timeScale is 0; ShowPauseMenu toggles the menu.
			if((Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.Pause))
			{
				ShowPauseMenu();
			}
		}
		else if(state == GameState.PAUSED)
		{
			if((Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.Pause))
			{
				ShowPauseMenu();
			}
		}
	}
	
	/// <summary>
	/// Static and reset in Awake.
	/// </summary>
	public static int exploredTiles = 0;
	
	IEnumerator LevelEndSequence()
	{
		Statistics.Increment(IntStat.levelEnded);
		
		// The state is read during the coroutine's first synchronous step, right after Update saw
		// WON.
		if(state == GameState.WON)
		{
			Statistics.Increment(IntStat.levelCompleted);
		}
		
		GetHudMaster().Remove();
	
		if(state == GameState.WON)
		{
					
			FollowCamera cam = Camera.mainCamera.GetComponent<FollowCamera>();
			
			HomeBase homeBase = GameObject.Find("HomeBase").GetComponent<HomeBase>();
			
			homeBase.SwapOutPlayer();
			
			// The camera offset modifier is changed at each stage of the ending: 0.7 for the
			// dialogue, 1.3 while mines detonate and 0.4 for the victory pose.
			cam.offsetModifier = 0.7f;
			
			cam.target = homeBase.victoryCameraTarget.transform;
			
			if(GameSettings.l.levelEndDialogue != null)
			{
				// Instantiate the object        
				Dialogue d = (Dialogue)Instantiate(dialogueReference);
				d.SetConverstation(GameSettings.l.levelEndDialogue, true);
				
				// Waits frame by frame until the dialogue reports it is done, then removes it
				// before the tally.
				while(!d.done)
				{
					yield return null;
				}
				
				d.Remove();
			}
			
			endMenu = (LevelEndMenu)Instantiate(endMenuPrefab);
			
			homeBase.ActivateDetonator();
			
			cam.offsetModifier = 1.3f;
			
			yield return new WaitForSeconds(1f);
			
			List<Plot> allMinesAndFlags = new List<Plot>();
			
			foreach(Plot p in allImportantPlots)
			{
				// Collects every plot that is flagged in any way, or that holds a mine, so
				// unflagged mines are visited too.
				if(p.flagStatus != Plot.FlagStatus.Off || p.isMined)
				{
					allMinesAndFlags.Add(p);
				}
			}
			
			//sort our revealed mines by their ID, that way they detonate in nice order
			List<Plot> sortedMinesAndFlags = new List<Plot>(allMinesAndFlags);
			// Plots are sorted by ascending ID; for example, IDs 7, 2 and 5 are visited in the
			// order 2, 5, 7.
			sortedMinesAndFlags.Sort(delegate(Plot a, Plot b) { return a.ID.CompareTo(b.ID); });
			
			foreach(Plot p in sortedMinesAndFlags)
			{
				cam.TargetPosition(p.position);
				yield return null;
							
				// The camera still pans to an unflagged mine, but the plot gets no score, count or
				// explosion.
				if(p.flagStatus == Plot.FlagStatus.Off && p.isMined)
				{
					continue;
				}
		
				//wait until the camera is close to start flower animataion
				float minDelayTime = Time.time;
				// Waits until the camera is within 3 units of the plot before the detonation
				// plays.
				while(cam.DistanceFromTarget() > 3f || Time.time < minDelayTime)
				{
					yield return null;
				}
	
				if(p.flagStatus == Plot.FlagStatus.Revealed || p.flagStatus == Plot.FlagStatus.Flagged)
				{
					// Revealed and flagged plots already hold a Mine ground component, so that
					// mine is detonated; each correct plot adds a 10-point bonus.
					endMenu.correctMinesCount++;
					p.GetGroundComponent<Mine>().Detonate();
					GetComboSystem().Bonus(p.position, 10);
				}
				else if(p.flagStatus == Plot.FlagStatus.Detonated)
				{
					endMenu.correctMinesCount++;
				    // A detonated plot no longer has its mine, so a new one is placed from the
				    // plot master's prefab just to play the explosion.
				    Mine	mine = (Mine)p.SetGroundComponent(p.master.minePrefab, false);
					mine.Detonate();
					GetComboSystem().Bonus(p.position, 10);
				}
				else if(p.flagStatus == Plot.FlagStatus.Incorrect)
				{
					endMenu.incorrectMinesCount++;
					// A wrongly flagged plot costs 10 points and raises the incorrect count.
					GetComboSystem().Bonus(p.position, -10);
				}
			}
			
			cam.target = homeBase.victoryCameraTarget.transform;
			yield return null;
			while(cam.DistanceFromTarget() > 0.1f)
			{
				yield return null;
			}
			
			// Clearing tallying tells the end menu that the counts are final.
			endMenu.tallying = false;
			cam.offsetModifier = 0.4f;
		
			homeBase.DisplayVictoryPose();
			
		} else {
			endMenu = (LevelEndMenu)Instantiate(endMenuPrefab);
		
			//count up the mines
			foreach(Plot p in allImportantPlots)
			{
				if(p.flagStatus == Plot.FlagStatus.Revealed || p.flagStatus == Plot.FlagStatus.Flagged)
				{
					endMenu.correctMinesCount += 1;
				} else if(p.flagStatus == Plot.FlagStatus.Detonated){
					endMenu.correctMinesCount += 1;
				} else if(p.flagStatus == Plot.FlagStatus.Incorrect)
				{
					endMenu.incorrectMinesCount++;
				}
			}
			
			endMenu.tallying = false;
		}
	
		// Each medal compares an achieved value with a target; for mines, cleared minus wrong
		// guesses is set against the mines generated.
		Statistics.Set(IntStat.medalLevelMines, ScoreTallies.MedalRank(Statistics.LevelGet(IntStat.minesCleared) - Statistics.LevelGet(IntStat.minesIncorrectlyGuessed), Statistics.LevelGet(IntStat.minesGenerated)));
		
		Statistics.Set(IntStat.medalLevelZombies, ScoreTallies.MedalRank(Statistics.LevelGet(IntStat.zombiesKilled), GameSettings.l.goldZombieAmount));
		
		// Deaths are inverted so that fewer is better: with a bronze amount of 10 and 3 deaths, 7
		// is ranked against 10, and 12 deaths gives -2.
		int positiveDeaths = GameSettings.l.bronzeDeathsAmount - Statistics.LevelGet(IntStat.deaths);
		Statistics.Set(IntStat.medalLevelDeaths, ScoreTallies.MedalRank(positiveDeaths,    GameSettings.l.bronzeDeathsAmount));
		
		// Statistics are closed only after all three medal values are written, and the level-end
		// achievements are checked last.
		Statistics.EndLevel();
		
		Achievements.CheckLevelEndAchievements();
		
	}
	
	public static void DisplayDialogue(List<Dialogue.Definition> dialogue)
	{
		// A static entry point, so callers without a MonoBehaviour can run the dialogue on the
		// level's instance.
		instance.StartCoroutine(instance.DoDialogue(dialogue));
		
	}
	
	public IEnumerator DoDialogue(List<Dialogue.Definition> dialogue)
	{
		// Instantiate the object        
		Dialogue d = (Dialogue)Instantiate(dialogueReference);
		d.SetConverstation(dialogue, true);
		
		while(!d.done)
		{
			yield return null;
		}
		
		d.Remove();
		
	}
	
	private void ShowInfoScreen()
	{
		mapInfoPanel = (MapInfoPanel)Instantiate(mapInfoPanelPrefab);
		// The panel receives ReturnToMap and BeginPlaying as its two callbacks.
		mapInfoPanel.Init(false, GameSettings.l.LEVELID, ReturnToMap, BeginPlaying, new Vector2(-1000, -1000));
		
		// Static, so the last played level ID outlives this scene.
		LastLevelID = GameSettings.l.LEVELID;
	}
	
	private void ReturnToMap()
	{
		Application.LoadLevel("map");
	}
	
	private void BeginPlaying()
	{
		// BeginPlaying can run with no panel when START is skipped, so the panel is removed only
		// if it exists.
		if(mapInfoPanel != null)
		{
			mapInfoPanel.Remove(true);
		}
	
		state = GameState.PLAYING;
	}
	
	public static void FakeClick(Vector3 cusorPosition)
	{
		// Throttles fake clicks to one per 0.3 s; with the last click at 5.0, any call before 5.3
		// is ignored.
		if(Time.time > instance.lastFakeClickTime + 0.3f)
		{
			instance.lastFakeClickTime = Time.time;
			instance.hasFakeClick = true;
			instance.fakeClickPosition = cusorPosition;
		} 
	}
		
	private bool hasFakeClick = false;
	private Vector3 fakeClickPosition;
	private float lastFakeClickTime;
	
	private bool holdingMovement = false;

	
	private void			HandleInput(Vector3 cursorPosition, bool leftClick, bool leftHold, bool rightClick) 
	{
		// A drag ends only when there is neither a click nor a hold in this frame.
		if(leftClick == false && leftHold == false)
		{
			holdingMovement = false;
		}

		Ray	ray = Camera.mainCamera.ScreenPointToRay(cursorPosition);
		
		//Look at this - we cast from the screen directly into the scene
		//so we get a directLook for the current moment instead of current - frame position
		//this increases responsiveness to our actions 
		ray.origin -= Camera.mainCamera.GetComponent<FollowCamera>().GetCurrentVelocity() * Time.deltaTime;
		
		//Do hudmaster testing
		if(!holdingMovement && hudMaster.CheckInput(Camera.mainCamera.ScreenToViewportPoint(cursorPosition), leftClick, leftHold))
		{
		
			cursor.ChangeCursor(Inventory.Item.None);
			player.ClearAttackTarget();
			
			//hud takes precidence over all
			return;
		}

		//////////////////////////////////////////
		//HERE WE DO THE ACTUAL INPUC STUFF
		RaycastHit           hit;
		// Only colliders on layer 9 are hit, within 100 units; a hit here stops the field from
		// being tested.
		if(!holdingMovement && Physics.Raycast(ray, out hit, 100.0f, 1 << 9)) 
		{
		    Zombie  zombie = hit.collider.gameObject.GetComponent<Zombie>();

			// With the landmine shifted on the HUD, a click on a zombie applies the mine to the
			// plot under the zombie, then drops the shift.
			if(hudMaster.ShiftedItem() == Inventory.Item.Landmine)
			{
				
				if(zombie != null)
				{
					if(leftClick)
					{				
						Plot p = field.GetPlot(zombie.gameObject.transform.position.x, zombie.gameObject.transform.position.z);
						inventory.ApplySpecificPowerupToPlot(hudMaster.ShiftedItem(), p);
						
						//if attempt to use mine on zombie, drop the shift
						hudMaster.ClearShift();
					}
				
				}
			
			}
			else if(inventory.counts[Inventory.Item.Shotgun] == 0)
			{
				

					if(zombie != null)
					{
						// With no shotgun ammo, any click on a zombie only plays the empty sound.
						if(rightClick || leftClick)
						{
							AudioSource.PlayClipAtPoint(emptyShotgunSound, player.transform.position);
						}						
					}
				
			} else if(inventory.counts[Inventory.Item.Shotgun] > 0)
			{
				cursor.ChangeCursor(Inventory.Item.Shotgun);
				if(zombie != null)
					player.SetAttackTarget(zombie.transform);
				
								
				// Right and left clicks each fire once; a single frame sets at most one of them,
				// because the mouse path forces left off whenever right is set.
				if(zombie != null && rightClick)
				{
					inventory.FireShotgun(zombie);
					
					Statistics.Increment(IntStat.totalActions);
				}
				
				if(zombie != null && leftClick)
				{
					inventory.FireShotgun(zombie);
					
					Statistics.Increment(IntStat.totalActions);
				}
			}
			
			
			
		} else if(field.collider.Raycast(ray, out hit, 100.0f)) {
			//NOTICE: we moved this here to enforce using hud powerups on zombies or guns
		
			
			player.ClearAttackTarget();
			
			
		    // Hit points are converted to grid coordinates, and GetPlot may return null, which the
		    // next check rules out.
		    Vector2 pos = field.GlobalToGrid(hit.point);
			
			//most of our inputs rely on a selected plot, so get that
			Plot    plot = field.GetPlot(pos.x, pos.y);
								
			//sanity checks
			if(plot != null && !plot.isBlocked)
			{
				plot.Hilight();
				// The cursor previews whichever powerup the inventory would apply next to this
				// plot.
				cursor.ChangeCursor(inventory.CheckNextPowerupForPlot(plot));
				
				//right click lays mine
				//left click on hud plans the shifted effect
				//left hold lays down flags		
				if(rightClick)
				{
					inventory.ApplyPowerupToPlot(plot);
					
					Statistics.Increment(IntStat.totalActions);
				}
				else if(leftHold && hudMaster.ShiftedItem() == Inventory.Item.None)
				{
					//if left button is down, or we were previously draggin, then continue
					if(leftClick || holdingMovement)
					{
						holdingMovement = true;
						player.GetComponent<MouseController>().SetTarget(hit.point);
						plot.ClickHilight();
						
						Statistics.Increment(IntStat.totalActions);
					}
				}
				else if(leftClick)
				{
					inventory.ApplySpecificPowerupToPlot(hudMaster.ShiftedItem(), plot);
					hudMaster.ClearShift();

					plot.ClickHilight();
					
					Statistics.Increment(IntStat.totalActions);
				}
				
			}
			
		} else {
			cursor.ChangeCursor(Inventory.Item.None);
		}
	}

	
	private void	PrepareLevel() 
	{	
		// The three plot masters are created fresh at the origin, before the field is initialized.
		plotMaster = (PlotMaster)Instantiate(plotMasterPrefab, Vector3.zero, Quaternion.identity);
		plotEffectMaster = (PlotEffectMaster)Instantiate(plotEffectMasterPrefab, Vector3.zero, Quaternion.identity);
		borderPlotEffectMaster = (BorderPlotEffectMaster)Instantiate(borderPlotEffectMasterPrefab, Vector3.zero, Quaternion.identity);
		
		levelElements = GameObject.Find("LevelElements").GetComponent<LevelElements>();
			
		//we create a specialized field creator that we will use for processing level specific
		//creation requests
		
		field = GameObject.Find("FieldCreator").GetComponent<FieldCreator>();
		
		if(field is ClassicFieldCreator)
		{
			classicField = field as ClassicFieldCreator;
		}
		
		if(field is LinearFieldCreator)
		{
			linearField = field as LinearFieldCreator;
		}
		
		if(field is TutorialFieldCreator)
		{
			tutorialField = field as TutorialFieldCreator;
		}

		field.Initialize();
		
		// Linear levels use the base Director and every other type uses ClassicDirector; either is
		// added to this object and initialized after the field.
		if(GameSettings.l.levelType == LevelSettings.LevelType.Linear)
		{
			director = gameObject.AddComponent<Director>();
		} else {
			director = gameObject.AddComponent<ClassicDirector>();
		}
		
		director.Initialize();
		
		
		
	}

	/// <summary>
	/// Runs on the single frame spent in POPULATING, because it moves the state to START at once
	/// and records the start time used for elapsed time.
	/// </summary>
	private void	PopulateLevel() 
	{	
		//now we spawn the player
		SpawnPlayer();
		state = GameState.START;
		
		Statistics.Increment(IntStat.levelStarted);
		Statistics.Set(FloatStat.startTime, Time.time);
		
	}
	
	private void SpawnPlayer()
	{
		GameObject	spawner = GameObject.Find("PlayerSpawner");
		
		// With no PlayerSpawner in the scene, neither the player nor the blast is spawned.
		if(spawner == null)
		{
			return;
		}
		
		spawner.GetComponent<PlayerSpawner>().Spawn();
		// The blast is created at the spawner on the first spawn and on every respawn.
		Instantiate(mineBlasPrefab, spawner.transform.position, spawner.transform.rotation);
	}
	
	public static void LevelPrepared()
	{
		instance.state = GameState.POPULATING;
	}
	
	public static void PlayerDied()
	{
		// A death after winning is ignored, so the respawn path in Update cannot replace the WON
		// state.
		if(instance.state == GameState.WON) 
		{
			return;
		}
		
		instance.state = GameState.DEAD;
		instance.deathTime = Time.time;
	}
	
	private float deathTime = 0;
	
	private bool levelEnded = false;

	
	public static void Win()
	{
		// Win only sets the state; the end sequence starts on the next Update, guarded by
		// levelEnded so it starts once.
		instance.state = GameState.WON;
		
		instance.localHighScores.SubmitScore("Player1", instance.inventory.score);
		
		GameObject.Find("TheMaestro").GetComponent<Maestro>().StopSong();
	GameObject.Find("Tutorializer").GetComponent<Tutorializer>().CancelAllTutorials();
	}
	
	public static GameObject TastiestTarget()
	{
	    if(instance.zombieTargets.Count == 0)
	    {
	        return  null;
	    }
	    
	    // Returns the last entry; since players are sorted to the front, this is a non-player
	    // target whenever one exists.
	    return instance.zombieTargets[instance.zombieTargets.Count - 1];
	}
	
	public static void AddZombieTarget(GameObject target)
	{
	    instance.zombieTargets.Add(target);
	    
	    // The comparer ranks objects with a Player component before all others and calls every
	    // other pair equal; List.Sort is unstable, so the order among non-players is not kept.
	    instance.zombieTargets.Sort(delegate(GameObject a, GameObject b) {
			if(a.GetComponent<Player>() != null)
			{
				return b.GetComponent<Player>() != null ? 0 : -1;
			} 
			else if(b.GetComponent<Player>() != null)
			{
				return 1;
			}
			
			return 0;
		});
	}
	
	public static void RemoveZombieTarget(GameObject target)
	{
	    instance.zombieTargets.Remove(target);
	}
	
	public static void AllZombiesRetarget()
	{
		// Asks every registered zombie's controller to choose a new target, for example after the
		// target list changes.
		foreach(Zombie ze in instance.allZombies)
		{
			ze.GetComponent<CharacterControllerBase>().GetNewTarget();
		}
	}
	
	void OnDrawGizmos() {
	
		Gizmos.DrawCube(this.transform.position, Vector3.one);
		
	}

	#region Pause
	public static void ShowPauseMenu()
	{
		if(instance.pauseMenu != null)
		{
			// A second press while the menu is open resumes through the menu instead of opening
			// another one.
			instance.pauseMenu.ResumeCommand();
		} else {
			instance.pauseMenu = (PauseMenu)Instantiate(instance.pauseMenuPrefab);
			
			//if the game is paused already,, we want to preserve that fact
			//when we unpause the game
			if(instance.state == GameState.PAUSED)
			{
				instance.wasPreviouslyPaused = true;
			} else {
				Pause();
			}
			
			// Clears held input so the key or click that opened the menu does not act in the game.
			Input.ResetInputAxes();
		}
	}
	
	//Our new UI system calls this directly, instead of via the resume command()
	public static void HidePauseMenu()
	{
		Destroy(instance.pauseMenu.gameObject);
		
		// Unpauses only when this menu did the pausing.
		if(instance.wasPreviouslyPaused)
		{
			instance.wasPreviouslyPaused = false;
		} else {
			Unpause();
		}
	}
	
	public static void Pause()
	{
		if(instance != null)
		{
			// Unpause restores the saved state but sets timeScale to 1 rather than to any earlier
			// value.
			instance.unpausedState = instance.state;
			instance.state = GameState.PAUSED;
	
		    Time.timeScale = 0.0f;
		
			print("pausing"); 
		}
	}
	
	public static void Unpause()
	{
		if(instance != null)
		{
			instance.state = instance.unpausedState;
			
			 Time.timeScale = 1.0f;
			
			Input.ResetInputAxes();
			print("unpausing to " + instance.state); 
		}
	}
	#endregion
	
	public static IEnumerator HilightZombiesCoroutine(ZombieTrigger trigger, PathChunk spawnChunk)
	{
		// Time is frozen during the camera tour and restored to its earlier scale at the end.
		float oldTimeScale =  Time.timeScale;
		
		Time.timeScale = 0f;
		
		FollowCamera cam = Camera.mainCamera.GetComponent<FollowCamera>();
		cam.target = trigger.transform;
		yield return null;
		while(cam.DistanceFromTarget() > 0.1f)
		{
			yield return null;
		}
		
		// Real time is used for the one-second holds because scaled time does not advance while
		// timeScale is 0.
		float finishTime = Time.realtimeSinceStartup + 1f;
		while(Time.realtimeSinceStartup < finishTime)
		{
			yield return null;
		}
		
		cam.target = spawnChunk.transform;
		yield return null;
		while(cam.DistanceFromTarget() > 0.1f)
		{
			yield return null;
		}
		
		finishTime = Time.realtimeSinceStartup + 1f;
		while(Time.realtimeSinceStartup < finishTime)
		{
			yield return null;
		}
		
		// The tour visits the trigger, then the spawn chunk, then the player, and waits until the
		// camera is within 0.1 units of each.
		cam.target = Player().transform;
		yield return null;
		while(cam.DistanceFromTarget() > 0.1f)
		{
			yield return null;
		}
	
		Time.timeScale = oldTimeScale;
	}
	
	public static List<Zombie> AllZombies()
	{
		return instance.allZombies;
	}
	
		
	public static List<Flag> AllFlags()
	{
		return instance.allFlags;
	}
	
	
	public static List<ZombieDen> AllZombieDens()
	{
		return instance.allZombieDens;
	}
	
	
	public static List<Plot> AllImportantPlots()
	{
		return instance.allImportantPlots;
	}
	
	public static void AddHealthPack()
	{
		instance.availableHealthPacks++;
	}
	
	public static void RemoveHealthPack()
	{
		instance.availableHealthPacks--;
	}
	
	public static int AvailableHealthPacks()
	{
		// Reports one fewer than the count, never below zero: 3 packs give 2, and 1 or 0 give 0.
		return Mathf.Max(instance.availableHealthPacks - 1, 0);
	}
	
	
}
