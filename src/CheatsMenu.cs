/*
 * A debug overlay that keeps one copy of itself alive across scene loads. It offers buttons for
 * god mode, clearing saved prefs, winning, unlocking levels, autoplay, zoom, asset counts, object
 * dumps, scene loads, banner tests and per-category render toggling. DrawGUI flips flags from
 * button presses, Update drives autoplay from the static autoplay flag, and LateUpdate applies the
 * draw flags each frame while render toggling is on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityObject = UnityEngine.Object;

public class CheatsMenu : ResolutionIndependentMenu {
	/// <summary>
	/// Checked first in DrawGUI: while false, neither the button nor the menu is drawn. Update and
	/// LateUpdate still run.
	/// </summary>
	public bool enableCheatsMenu = false;
	private bool showing = false;
	public bool R_ASSETCOUNTS = false;
	public bool R_RENDERTOGGLE = false;
	public Texture2D fakeAdBackground;
	public GUISkin cheatSkin;
	
	/// <summary>
	/// Static, so every instance shares the setting and it keeps its value across scene loads.
	/// </summary>
	public static bool autoplay = false;
	/// <summary>
	/// Time of the last autoplay tick. It starts at 0, so the first tick comes once Time.time
	/// passes 2 seconds.
	/// </summary>
	private float lastAutoclick = 0f;
	
	protected override void Awake() {
		// The rename comes first so this object's own name cannot match the Find below. If an
		// object named "TheCheats" already exists, this copy destroys itself and skips base.Awake.
		name = "CheatsWannabe";
		if(GameObject.Find("TheCheats") != null) {
			Destroy(gameObject);
			return;
		}
		name = "TheCheats";
		
		// Keeps the single instance alive across scene loads, which the name check above relies
		// on.
		DontDestroyOnLoad(gameObject);
		
		base.Awake();
	}
	
	protected override void Update() {
		base.Update();
		
		// Autoplay acts at most once every 2 seconds of game time.
		if(autoplay && Time.time > lastAutoclick + 2f)
		{
			lastAutoclick = Time.time;
			Debug.Log("Autoplay!");
			if(Level.State() == Level.GameState.PLAYING)
			{
				// During play it makes the player invincible, then sends a click at the home
				// base's screen position, so the game gets a tap on the base on every tick.
				var home = GameObject.Find("HomeBase").GetComponent<HomeBase>();
				Vector3 screenpoint = Camera.main.WorldToScreenPoint(home.transform.position);
				Debug.Log("Autoclicking to " + screenpoint.ToString());
				Level.Player().MakeInvincible(Player.InvincibilityType.GodMode);
				Level.FakeClick(screenpoint);
			}
			else if(Application.loadedLevelName == "map")
			{
				// On the map scene it loads the saved current level, falling back to
				// "SuburbsStart" when none is stored. A stored "Cabin" is also replaced by
				// "SuburbsStart".
				string currentLevel = Statistics.GetGlobal(StringStat.currentLevel, "SuburbsStart");
				if(currentLevel == "Cabin")
					currentLevel = "SuburbsStart";
				Debug.Log("Autolaunching " + currentLevel);
				GameSettings.g.LoadLevel(currentLevel);
			}
		}
	}
	
	/// <summary>
	/// Per-category visibility flags, flipped by the buttons in DrawGUI and applied in LateUpdate.
	/// </summary>
	private bool drawCharacters = true;
	private bool drawPlots = true;
	private bool drawDoodads = true;
	private bool drawPlotEffects = true;
	private bool drawGUITextures = true;
	private bool drawGUIText = true;
	private bool drawBorders = true;
	private bool drawPlotComponents = true;
	private bool drawHUD = true;
	private bool drawShadows = true;
	/// <summary>
	/// Runs after every Update, so while toggling is on, these writes override renderer changes
	/// made earlier in the frame. Each category is searched for again every frame. Turning toggling
	/// off stops the writes and leaves renderers as they were last set.
	/// </summary>
	protected void LateUpdate() {
		if(R_RENDERTOGGLE) {
			foreach(Character c in FindObjectsOfType(typeof(Character)))
				c.Model().renderer.enabled = drawCharacters;
			if(Level.GetPlotMaster() != null)
				Level.GetPlotMaster().renderer.enabled = drawPlots;
			foreach(Doodad d in FindObjectsOfType(typeof(Doodad)))
				d.renderer.enabled = drawDoodads;
			if(Level.GetPlotEffectMaster() != null)
				Level.GetPlotEffectMaster().renderer.enabled = drawPlotEffects;
			foreach(GUITexture gu in FindObjectsOfType(typeof(GUITexture)))
				gu.enabled = drawGUITextures;
			foreach(GUIText gut in FindObjectsOfType(typeof(GUIText)))
				gut.enabled = drawGUIText;
			foreach(Border b in FindObjectsOfType(typeof(Border)))
				b.renderer.enabled = drawBorders;
			foreach(PlotComponent pc in FindObjectsOfType(typeof(PlotComponent)))
				pc.Model().renderer.enabled = drawPlotComponents;
			foreach(SimpleIcon icon in FindObjectsOfType(typeof(SimpleIcon)))
				icon.renderer.enabled = drawHUD;
			foreach(ShadowSprite sprite in FindObjectsOfType(typeof(ShadowSprite)))
				sprite.renderer.enabled = drawShadows;
		}
	}
	
	protected override void DrawGUI() {
		if(!enableCheatsMenu) return;
		
		// A low depth draws this GUI above other OnGUI output.
		GUI.depth = -1000;
		
		// The cheat skin replaces the current skin, which is restored at the end of the open-menu
		// block.
		GUISkin oldskin = GUI.skin;
		GUI.skin = cheatSkin;

		// A 50 by 50 button in the bottom right corner that opens and closes the menu.
		if(GUI.Button(RRect(0f,0f,50f,50f,Alignment.BottomRight), "CHEATS"))
			showing = !showing;
		
		if(showing) {
			
			GUILayout.BeginArea(RRect(50,50,300,1000,Alignment.BottomLeft), GUI.skin.box);
			
			GUILayout.Label("Frame Delta: " + Time.deltaTime);
			
			// Most one-shot actions also close the menu so the game is visible again.
			if(GUILayout.Button("Toggle Godmode")) {
				Level.Player().ToggleGodMode();
				showing = false;
			}
			if(GUILayout.Button("Delete Player Prefs")) {
				PlayerPrefs.DeleteAll();
				showing = false;
			}
			if(GUILayout.Button("Win Level")) {
				Level.Win();
				showing = false;
			}
			if(GUILayout.Button("Unlock All Levels")) {
				// Walks the level chain from "tutorial" through each NEXT until it is null. For
				// every level on the way it writes 1 into the max-mixed levelCompleted key.
				string currentLevel = "tutorial";
				while(currentLevel != null) {
					LevelSettings settings = GameSettings.g.GetLevel(currentLevel);
					PlayerPrefs.SetInt(Statistics.GetLocalKey(
						IntStat.levelCompleted.ToString(),
						settings.LEVELID,
						StatTarget.Level, StatMixType.Max),
						1);
					currentLevel = settings.NEXT;
				}
				showing = false;
			}
			if(GUILayout.Button("Autoplay: " + autoplay)) {
				autoplay = !autoplay;
				showing = false;
			}
			
			// The slider writes straight into the static zoom multiplier, kept between 0.5 and
			// 1.2.
			ScreenRotator.fovMultiplier = GUILayout.HorizontalSlider(ScreenRotator.fovMultiplier, 0.5f, 1.2f, GUILayout.Width(270));
			GUILayout.Label(string.Format("Zoom: {0:0.00}", ScreenRotator.fovMultiplier));
			
			if(GUILayout.Button ("Count Render Objects")) {
				// Counts are rebuilt from scratch on each press. First it records one material
				// entry per MeshRenderer, repeats included, then tallies how many entries share
				// each material and each main texture. For example, three renderers sharing one
				// textured material give Materials 3, Unique Materials 1 and Unique Textures 1.
				materials = new List<Material>();
				uniqueMaterials = new Dictionary<Material, int>();
				uniqueTextures = new Dictionary<Texture, int>();
				MeshRenderer[] renderers = (MeshRenderer[])UnityObject.FindObjectsOfType(typeof(MeshRenderer));
				foreach(MeshRenderer m in renderers) {
					materials.Add(m.sharedMaterial);
				}
				foreach(Material m in materials) {
					if(uniqueMaterials.ContainsKey(m)) {
						uniqueMaterials[m]++;
					}
					else {
						uniqueMaterials.Add(m, 1);
					}
				}
				foreach(Material m in materials) {
					if(m.mainTexture == null) {
						continue;
					}
					if(uniqueTextures.ContainsKey(m.mainTexture)) {
						uniqueTextures[m.mainTexture]++;
					}
					else {
						uniqueTextures.Add(m.mainTexture, 1);
					}
				}
			}
			
			// These labels appear only after the first count, since the collections start null.
			if (materials != null) {
				GUILayout.Label ("Materials: " + materials.Count);
				GUILayout.Label ("Unique Materials: " + uniqueMaterials.Count);
				GUILayout.Label ("Unique Textures: " + uniqueTextures.Count);
			}				
			
			if(GUILayout.Button ("Dump Objects to Console")) {
				// The gathering and the printing are timed separately. Output goes to the process
				// console through System.Console, not to the Unity log.
				System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
				watch.Start();
				
				System.Console.WriteLine("@@@@ COLLECTING ALL SCENE OBJECTS @@@@\n");
				// FindObjectsOfTypeAll also returns loaded assets and hidden objects, not only
				// objects in the scene hierarchy.
				UnityObject[] all = Resources.FindObjectsOfTypeAll(typeof(UnityObject));
				
				watch.Stop();
				System.Console.WriteLine("Found {0} objects in {1} seconds.\n", all.Length, watch.Elapsed);
				
				watch.Reset();
				watch.Start();
				
				System.Console.WriteLine("@@@@ DUMPING ALL SCENE OBJECTS @@@@\n");
				System.Console.WriteLine("Hash\tType\tName");
				foreach(UnityObject o in all)
					System.Console.WriteLine("{0}\t{1}\t{2}", o.GetHashCode(), o.GetType().ToString(), o.name);
				
				watch.Stop();
				System.Console.WriteLine("\nDumped {0} objects in {1} seconds.\n", all.Length, watch.Elapsed);
				
				System.Console.WriteLine("@@@@ DUMP COMPLETE @@@@");
			}
			
			if(GUILayout.Button ("Force Unity Garbagecollect")) {
				Resources.UnloadUnusedAssets();
			}
			
			if(GUILayout.Button("Unload Unused Assets")) {
				Resources.UnloadUnusedAssets();
			}
			
			if(GUILayout.Button("Load Blank Level")) {
				Application.LoadLevel("blank");
			}
			
			if(GUILayout.Button("Load End")) {
				Application.LoadLevel("end");
			}
			
			GUILayout.BeginHorizontal();
			// The banner calls are paired with showFakeAd, so a placeholder box marks where the
			// banner should appear.
			if(GUILayout.Button("Create Ad")) {
				MobclixManager.CreateBanner();
			}
			
			if(GUILayout.Button("Kill Ad")) {
				MobclixManager.DestroyBanner();
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Show Ad")) {
				MobclixManager.ShowBanner();
				showFakeAd = true;
			}
			
			if(GUILayout.Button("Hide Ad")) {
				MobclixManager.HideBanner();
				showFakeAd = false;
			}
			GUILayout.EndHorizontal();

			// The label names the action a press will take, not the current state.
			if(GUILayout.Button((R_RENDERTOGGLE?"Enable":"Disable")+" Render Toggling")) {
				R_RENDERTOGGLE = !R_RENDERTOGGLE;
			}
			if(R_RENDERTOGGLE) {
				GUILayout.Label("Drawing Enabled:");
				// These two flip static GameSettings flags rather than the local draw flags used
				// by LateUpdate.
				if(GUILayout.Button ("ALL FacingSprites:" + GameSettings.r_facingsprites)) {
					GameSettings.r_facingsprites = !GameSettings.r_facingsprites;
				}
				if(GUILayout.Button ("ALL TileSprites:" + GameSettings.r_tilesprites)) {
					GameSettings.r_tilesprites = !GameSettings.r_tilesprites;
				}
				if(GUILayout.Button ("Characters:" + drawCharacters))
					drawCharacters = !drawCharacters;
				if(GUILayout.Button ("Plots:" + drawPlots))
					drawPlots = !drawPlots;
				if(GUILayout.Button ("PlotComponents:" + drawPlotComponents))
					drawPlotComponents = !drawPlotComponents;
				if(GUILayout.Button ("PlotEffects:" + drawPlotEffects))
					drawPlotEffects = !drawPlotEffects;
				if(GUILayout.Button ("Doodads:" + drawDoodads))
					drawDoodads = !drawDoodads;
				if(GUILayout.Button ("Borders:" + drawBorders))
					drawBorders = !drawBorders;
				if(GUILayout.Button ("HUD:" + drawHUD))
					drawHUD = !drawHUD;
				if(GUILayout.Button ("GUIText:" + drawGUIText))
					drawGUIText = !drawGUIText;
				if(GUILayout.Button ("GUITextures:" + drawGUITextures))
					drawGUITextures = !drawGUITextures;
				if(GUILayout.Button ("Shadows:" + drawShadows))
					drawShadows = !drawShadows;
			}
			GUILayout.EndArea();
			
			// The placeholder is drawn only while the menu is open.
			if(showFakeAd) {
				// An identity matrix places the box in raw screen pixels, ignoring whatever
				// GUI.matrix was in effect; that matrix is restored afterwards. The box sits
				// centred on the bottom edge, 2 pixels larger than the ad on each side. For a 320
				// by 50 ad on a 640-wide screen, it starts at x 158 and is 324 by 54.
				Matrix4x4 oldmatrix = GUI.matrix;
				GUI.matrix = Matrix4x4.identity;
				GUIStyle boxstyle = new GUIStyle();
				boxstyle.normal.background = fakeAdBackground;
				GUI.Box(new Rect(Screen.width/2f - MobclixManager.adWidth/2f - 2f, Screen.height - MobclixManager.adHeight - 2f, MobclixManager.adWidth + 4f, MobclixManager.adHeight + 4f), "'Ad'", boxstyle);
				GUI.matrix = oldmatrix;
			}
			
			GUI.skin = oldskin;
		}
	}
	
	/// <summary>
	/// Filled by the count button and kept until the next press.
	/// </summary>
	private List<Material> materials = null;
	
	private Dictionary<Material, int> uniqueMaterials = null;
	
	private Dictionary<Texture, int> uniqueTextures = null;
	
	
	/// <summary>
	/// Set by Show Ad and cleared by Hide Ad.
	/// </summary>
	private bool showFakeAd = false;
}
