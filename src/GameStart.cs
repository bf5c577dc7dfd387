/*
 * The game's start: builds each scene by name, as the editor's scene and prefab files would hold
 * it — the objects the scripts find by name or type, their components, the public fields they
 * read, and the prefabs they instantiate. Art and sound are blank placeholders: textures with a
 * size, clips with a name. The engine hands every Application.LoadLevel to BuildScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStart {
	public static void BuildScene(string scene) {
		// This runs before the switch, so every scene has layer 8 named HUD. That is the layer
		// that HudIcon, HudText and the vignette put their objects on.
		PlayerLoop.RegisterLayer(8, "HUD");
		switch (scene) {
		case "main": BuildMain(); break;
		case "mainMenu": BuildMainMenu(); break;
		case "map": BuildMap(); break;
		case "level": BuildLevel(); break;
		case "end": BuildEnd(); break;
		case "blank": break;
		// An unknown name only logs an error, and the scene still gets a camera below. "blank" is
		// likewise built with nothing but the camera.
		default: Debug.LogError("No scene named " + scene); break;
		}
		// This is called after the scene's builders, so a camera they already made, as BuildLevel
		// does, is found through Camera.main and kept rather than duplicated.
		MainCamera();
	}

	// ---------------------------------------------------------------- placeholders

	static Texture2D Tex(int width, int height) {
		Texture2D t = new Texture2D(width, height);
		// Every placeholder texture carries this name; only Trophies renames its own.
		t.name = "blank";
		return t;
	}

	static GUIStyle Style(string name, int width, int height) {
		GUIStyle s = new GUIStyle();
		s.name = name;
		// A width of zero or less leaves the style without a background texture, as the
		// one-argument overload always does. For example, Style("box", 500, 300) gets a 500 by 300
		// blank background.
		if (width > 0) s.normal.background = Tex(width, height);
		return s;
	}

	static GUIStyle Style(string name) {
		return Style(name, 0, 0);
	}

	static AudioClip Clip(string name) {
		return new AudioClip(name, 1f);
	}

	static T Make<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	static T Asset<T>(string name) where T : Component {
		// Built through Prefab.Create rather than as a plain scene object, for the objects the
		// scripts instantiate. Model below does the same without adding a component.
		return Prefab.Create(name).AddComponent<T>();
	}

	static GameObject Model(string name) {
		return Prefab.Create(name);
	}

	static Camera MainCamera() {
		// Camera.main looks for the object tagged MainCamera, so the tag set below is what lets a
		// later call return this camera instead of making another.
		if (Camera.main != null) return Camera.main;
		Camera cam = Make<Camera>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		return cam;
	}

	// ---------------------------------------------------------------- main: loading and the persistent objects

	static void BuildMain() {
		Main main = Make<Main>("Main");
		main.majorVersion = 1;
		main.minorVersion = 0;
		main.releaseVersion = 0;
		main.platform = Main.TexturePlatform.Generic;
		main.storeType = Main.StoreType.Free;
		main.loadingText = Style("loadingText");

		// The object is named TheGameSettings here, but GameSettings.Awake renames it and then
		// keeps it or destroys it, depending on whether an earlier object still holds that name.
		GameSettings settings = Make<GameSettings>("TheGameSettings");
		settings.loadingBackground = Tex(768, 1024);

		MaestroStatic maestro = Make<MaestroStatic>("TheMaestro");
		// The music source loops; the three clips are the menu music and the puzzle and speed
		// music.
		maestro.gameObject.AddComponent<AudioSource>().loop = true;
		maestro.menuLoop = new AudioClip("menuLoop", 60f);
		maestro.puzzleAudio = new AudioClip("puzzleMusic", 60f);
		maestro.speedAudio = new AudioClip("speedMusic", 60f);

		LoginMenu login = Make<LoginMenu>("TheLoginMenu");
		// Only the styles given a size get a background texture; the label, text, input and list
		// styles here get none.
		login.boxStyle = Style("box", 500, 300);
		login.boxLabelStyle = Style("boxLabel");
		login.boxTweetLabelStyle = Style("boxTweetLabel");
		login.boxDescriptionStyle = Style("boxDescription");
		login.boxMaintextStyle = Style("boxMaintext");
		login.boxMaintextStyleNoBG = Style("boxMaintextNoBG");
		login.boxButtonStyle = Style("boxButton");
		login.boxInputStyle = Style("boxInput");
		login.tweetConnectStyle = Style("tweetConnect", 200, 60);
		login.listNameButtonStyle = Style("listNameButton");
		login.listDeleteButtonStyle = Style("listDeleteButton");
		login.listScrollbarStyle = Style("listScrollbar");
		login.confirmBoxStyle = Style("confirmBox", 500, 250);
		login.confirmTitleStyle = Style("confirmTitle");
		login.confirmMessageStyle = Style("confirmMessage");
		login.doneButtonStyle = Style("doneButton", 180, 70);

		CheatsMenu cheats = Make<CheatsMenu>("TheCheats");
		cheats.enableCheatsMenu = true;
		cheats.fakeAdBackground = Tex(320, 50);
		// The cheats menu uses the skin held by GUI.skin at build time.
		cheats.cheatSkin = GUI.skin;

		Make<KongregateLink>("TheKongregateLink");
		Make<ScreenRotator>("TheScreenRotator");
		Make<MobclixManager>("MobclixManager");
	}

	// ---------------------------------------------------------------- mainMenu

	static void BuildMainMenu() {
		MainMenu menu = Make<MainMenu>("MainMenu");
		menu.clickSound = Clip("click");
		menu.background = Tex(768, 1024);
		menu.titleSlide = Tex(768, 1024);
		menu.creditsBG = Tex(600, 500);
		menu.logo = Tex(600, 300);
		menu.subLogo = Tex(400, 60);
		menu.indiecadeTag = Tex(120, 120);
		menu.levelButtonStyle = Style("levelButton");
		menu.scoreHeaderStyle = Style("scoreHeader");
		menu.scoreStyle = Style("score");

		// Each button is a separate scene object named by this list, and each gets its own 240 by
		// 90 style and empty text.
		foreach (string name in new string[] {"CreditsButton", "OptionsButton", "StoryButton", "ClassicButton", "NameChangeButton", "OFButton", "BackButton"}) {
			SuperButton b = Make<SuperButton>(name);
			b.style = Style(name, 240, 90);
			b.text = string.Empty;
		}
		// The level scene builds its options menu through this same method, so both scenes set it
		// up alike.
		BuildOptionsMenu();
	}

	static void BuildOptionsMenu() {
		OptionsMenu options = Make<OptionsMenu>("OptionsMenu");
		options.clickSound = Clip("click");
		options.optionsMenuStyle = Style("optionsMenu");
		options.optionsTextStyle = Style("optionsText");
		options.optionsItemStyle = Style("optionsItem");
		options.buyMusicStyle = Style("buyMusic", 180, 100);
	}

	// ---------------------------------------------------------------- map

	static void BuildMap() {
		MapMenu map = Make<MapMenu>("MapMenu");
		map.clickSound = Clip("click");
		map.mapBackground = Tex(1024, 1024);
		map.mapPointOffset = Vector2.zero;
		map.backButtonStyle = Style("mapBackButton", 200, 80);
		map.scoresButtonStyle = Style("scoresButton", 400, 80);
		map.scoresStyle = Style("scores");

		MapLevelButton button = Asset<MapLevelButton>("MapLevelButton");
		// Shares the map's click clip rather than making another.
		button.clickSound = map.clickSound;
		button.levelVisited = Tex(64, 64);
		button.levelVisitedPressed = Tex(64, 64);
		button.levelUnvisited = Tex(64, 64);
		button.levelUnvisitedPressed = Tex(64, 64);
		button.demoLevel = Tex(64, 64);
		map.mapButtonPrefab = button;

		// The level scene's Level gets its info panel from the same builder, so the map and the
		// level use panels built alike.
		map.mapInfoPanelPrefab = InfoPanel();

		UpsellScreen upsell = Asset<UpsellScreen>("UpsellScreen");
		// Each popup builds its own shade style; the two are separate objects that share a name.
		upsell.shadeBackground = Style("shade", 16, 16);
		upsell.background = Style("upsellBackground", 500, 600);
		upsell.sellButton = Style("sellButton", 240, 90);
		upsell.cancelButton = Style("cancelButton", 240, 90);
		upsell.upsell2 = Style("upsell2", 500, 600);
		upsell.sellButton2 = Style("sellButton2", 240, 90);
		map.upsellScreenPrefab = upsell;

		RatePopup rate = Asset<RatePopup>("RatePopup");
		rate.shadeBackground = Style("shade", 16, 16);
		rate.window = Style("rateWindow", 500, 500);
		rate.stars = Style("stars", 300, 60);
		rate.titleText = Style("rateTitle");
		rate.launchButton = Style("rateButton", 240, 90);
		rate.cancelButton = Style("rateCancel", 240, 90);
		map.ratePopupPrefab = rate;
	}

	static MapInfoPanel InfoPanel() {
		MapInfoPanel panel = Asset<MapInfoPanel>("MapInfoPanel");
		panel.windowBG = Tex(600, 300);
		panel.girlIcon = Tex(80, 100);
		panel.backButton = Style("infoBack", 160, 70);
		panel.playButton = Style("play", 200, 80);
		panel.levelTitleStyle = Style("levelTitle");
		panel.levelDescStyle = Style("levelDesc");
		panel.levelScoreStyle = Style("levelScore");
		panel.backgroundStyle = Style("infoBackground");
		panel.dialoguePrefab = DialoguePrefab();
		panel.scoreTalliesPrefab = Tallies();
		return panel;
	}

	static ScoreTallies Tallies() {
		ScoreTallies tallies = Asset<ScoreTallies>("ScoreTallies");
		tallies.minesTrophies = Trophies("mines");
		tallies.zombiesTrophies = Trophies("zombies");
		tallies.triesTrophies = Trophies("tries");
		tallies.mineCountsStyle = Style("mineCounts");
		tallies.incorrectMineCountsStyle = Style("incorrectMineCounts");
		tallies.mineCountsShadowStyle = Style("mineCountsShadow");
		tallies.completionTipStyle = Style("completionTip", 180, 60);
		return tallies;
	}

	// One per medal rank (none, bronze, silver, gold), named after the rank so the drawn medal can be read.
	static Texture2D[] Trophies(string kind) {
		Texture2D[] t = {Tex(100, 100), Tex(100, 100), Tex(100, 100), Tex(100, 100)};
		// For example, Trophies("mines") names them minesMedal0 to minesMedal3, where index i is
		// the i-th rank in the order above.
		for (int i = 0; i < t.Length; i++) t[i].name = kind + "Medal" + i;
		return t;
	}

	static Dialogue DialoguePrefab() {
		Dialogue dialogue = Asset<Dialogue>("Dialogue");
		// The 600 by 100 box texture matches Dialogue's WIDTH and LINE_HEIGHT, the size of the box
		// for one line.
		dialogue.boxStyle = Style("dialogueBox", 600, 100);
		dialogue.nameStyle = Style("dialogueName");
		dialogue.textStyle = Style("dialogueText");
		// Word wrap keeps a line inside Dialogue's text rectangle, which is WIDTH - 40 = 560 wide
		// and LINE_HEIGHT - 45 = 55 high.
		dialogue.textStyle.wordWrap = true;
		return dialogue;
	}

	// ---------------------------------------------------------------- end and level

	static void BuildEnd() {
		GameEndScreen end = Make<GameEndScreen>("GameEndScreen");
		end.clickSound = Clip("click");
		end.background = Tex(768, 1024);
		end.dialoguePrefab = DialoguePrefab();
		// The end scene's LevelElements holds only music, with no atlas, doodads, zombies or
		// powerups.
		LevelElements elements = Make<LevelElements>("LevelElements");
		elements.music = new AudioClip("levelMusic", 60f);
	}

	static void BuildLevel() {
		TextureAtlas atlas = Asset<TextureAtlas>("LevelAtlas");
		// One atlas serves the plot master, the plot effect master and its material, and
		// LevelElements.levelAtlas.
		atlas.atlasTexture = Tex(128, 128);

		Level level = Make<Level>("Level");
		level.emptyShotgunSound = Clip("emptyShotgun");
		level.pauseMenuPrefab = PauseMenuPrefab();
		level.mapInfoPanelPrefab = InfoPanel();
		level.dialogueReference = DialoguePrefab();
		level.cursorReference = Asset<MouseCursorChanger>("MouseCursor");
		level.endMenuPrefab = EndMenuPrefab();
		// One explosion effect is handed both to the mines that PlotMaster holds and to the
		// landmine prefab.
		GameObject explosion = Effect("Explosion", "explosion");
		// This is separate from the MineBlast that each Mine gets in MinePrefab, the only one
		// given a blastRadius.
		level.mineBlasPrefab = Asset<MineBlast>("MineBlast");
		level.plotMasterPrefab = Asset<PlotMaster>("PlotMaster");
		level.plotMasterPrefab.atlas = atlas;
		level.plotMasterPrefab.minePrefab = MinePrefab(explosion);
		level.plotEffectMasterPrefab = Asset<PlotEffectMaster>("PlotEffectMaster");
		level.plotEffectMasterPrefab.atlas = atlas;
		// This renderer's material shows the shared atlas texture, whereas each sheet material
		// gets a fresh blank texture.
		level.plotEffectMasterPrefab.renderer.sharedMaterial = Mat(atlas.atlasTexture);
		level.borderPlotEffectMasterPrefab = Asset<BorderPlotEffectMaster>("BorderPlotEffectMaster");

		// The Inventory is read from Level's own object, so Level must bring one; GetComponent
		// returns null otherwise, and the next line would throw.
		Inventory inventory = level.GetComponent<Inventory>();
		inventory.flagPrefab = Surface<Flag>("Flag");
		inventory.flagPrefab.placeSound = Clip("flagPlace");
		inventory.flagPrefab.removeSound = Clip("flagRemove");
		inventory.landminePrefab = Surface<Landmine>("Landmine");
		inventory.landminePrefab.explosionEffect = explosion;
		inventory.landminePrefab.mineBlastPrefab = Asset<LandmineBlast>("LandmineBlast");
		inventory.landminePrefab.placeSound = Clip("landminePlace");
		inventory.lurePrefab = Surface<Lure>("Lure");
		inventory.shotgunSound = Clip("shotgun");

		level.gameObject.AddComponent<ComboSystem>().comboPrefab = ComboPrefab();
		level.gameObject.AddComponent<LocalHighScores>();

		FieldCreator field;
		// GameSettings.l must already be set, and GameSettings.LoadLevel sets it before loading
		// this scene. The tutorial id is checked before levelType, and every other story level is
		// Linear through GameSettings.Add, so it gets a LinearFieldCreator.
		if (GameSettings.l.LEVELID == "tutorial") {
			field = Make<TutorialFieldCreator>("FieldCreator");
		} else if (GameSettings.l.levelType == LevelSettings.LevelType.Classic) {
			field = Make<ClassicFieldCreator>("FieldCreator");
		} else {
			field = Make<LinearFieldCreator>("FieldCreator");
		}
		field.gameObject.AddComponent<BoxCollider>();
		field.chunkRef = ChunkPrefab(explosion);

		LevelElements elements = Make<LevelElements>("LevelElements");
		elements.levelAtlas = atlas;
		elements.groundTexture = Tex(128, 128);
		elements.borderTexture = Tex(128, 128);
		elements.boundsTexture = Tex(128, 128);
		elements.cameraBackground = Color.black;
		// The three arrays line up by index and must keep the same length. DoodadCollection skips
		// the null slot 0, whose frequency is 0. With one Tall and one Tiny doodad, each height's
		// total weight is 1, so Random.value * 1 is always at most 1 and a draw of that height
		// returns its single prefab.
		elements.doodads = new Doodad[] {null, DoodadPrefab("Blocker", Doodad.Height.Tall), DoodadPrefab("Bush", Doodad.Height.Tiny)};
		elements.doodadFrequency = new float[] {0, 1, 1};
		// Of the three slots, only the Blocker's is true.
		elements.blocked = new bool[] {false, true, false};
		elements.zombies = new Zombie[] {ZombiePrefab()};
		elements.music = new AudioClip("levelMusic", 60f);
		elements.powerups = new Inventory.Item[] {Inventory.Item.Shotgun, Inventory.Item.Landmine, Inventory.Item.Lure, Inventory.Item.Revealer, Inventory.Item.Health};

		// The HUD gets its own 64 by 64 atlas, apart from the level atlas.
		TextureAtlas hudAtlas = Asset<TextureAtlas>("HUDAtlas");
		hudAtlas.atlasTexture = Tex(64, 64);
		BuildHUD(hudAtlas);
		Make<Tutorializer>("Tutorializer");
		BuildOptionsMenu();

		Camera cam = MainCamera();
		cam.transform.rotation = Quaternion.Euler(48, 337, 0);
		cam.gameObject.AddComponent<FollowCamera>();
	}

	// A visual effect that plays its sound and removes itself (MetaEffect ends once it has no children).
	static GameObject Effect(string name, string sound) {
		// Each call makes a new effect, so Player and Zombie each get their own Giblets prefab
		// rather than a shared one.
		MetaEffect effect = Asset<MetaEffect>(name);
		effect.oneshot = Clip(sound);
		return effect.gameObject;
	}

	// A model: a blank sprite from the level's atlas.
	static GameObject SpriteModel(string name) {
		GameObject model = Model(name);
		AtlasSprite sprite = model.AddComponent<AtlasSprite>();
		// The sprite's texture name is the object's name, so a model named Flag asks its atlas for
		// Flag.
		sprite.textureName = name;
		return model;
	}

	// A character's model: a camera-facing sprite sheet with one frame per animation.
	static GameObject CharacterModel(string name) {
		GameObject model = Model(name);
		model.AddComponent<FacingSprite>();
		model.GetComponent<MeshRenderer>().sharedMaterial = SheetMaterial();
		CharacterAnimatedSpriteSheet sheet = model.AddComponent<CharacterAnimatedSpriteSheet>();
		// There is one frame and one column per Anim value, and animation i starts and ends on
		// frame i with frameRate 10. For an enum of n values the sheet is n frames in one row, and
		// each animation is a single still frame.
		int anims = System.Enum.GetValues(typeof(CharacterAnimatedSpriteSheet.Anim)).Length;
		sheet.frames = anims;
		sheet.columns = anims;
		sheet.animDefs = new CharacterAnimatedSpriteSheet.AnimationDefinition[anims];
		for (int i = 0; i < anims; i++) {
			sheet.animDefs[i] = new CharacterAnimatedSpriteSheet.AnimationDefinition();
			sheet.animDefs[i].anim = (CharacterAnimatedSpriteSheet.Anim)i;
			sheet.animDefs[i].startFrame = i;
			sheet.animDefs[i].endFrame = i;
			sheet.animDefs[i].frameRate = 10;
		}
		return model;
	}

	static GameObject AnimatedModel(string name, int frames) {
		GameObject model = Model(name);
		model.AddComponent<FacingSprite>();
		model.GetComponent<MeshRenderer>().sharedMaterial = SheetMaterial();
		AnimatedSpriteSheet sheet = model.AddComponent<AnimatedSpriteSheet>();
		sheet.frames = frames;
		// All frames sit in one row, so VictoryGirlModel's 11 frames take 11 columns and
		// VictoryPose is a single frame.
		sheet.columns = frames;
		return model;
	}

	static Material SheetMaterial() {
		// Each call makes a new material with its own 512 by 512 blank texture, so no two models
		// share one.
		Material m = new Material(Shader.Find("Sprite/Solid Sprite"));
		m.mainTexture = Tex(512, 512);
		return m;
	}

	// A material showing a texture (a font's, an overlay's, an atlas'), as every renderer of the editor's prefabs has one.
	static Material Mat(Texture texture) {
		Material m = new Material(Shader.Find("Sprite/Solid Sprite"));
		m.mainTexture = texture;
		return m;
	}

	static T Surface<T>(string name) where T : ModelBehavior {
		T component = Asset<T>(name);
		// Pairs the component with a sprite model of the same name; for example,
		// Surface<Flag>("Flag") gives a Flag prefab whose model asks the atlas for Flag.
		component.modelReference = SpriteModel(name);
		return component;
	}

	static Mine MinePrefab(GameObject explosion) {
		Mine mine = Surface<Mine>("Mine");
		mine.mineBlastPrefab = Asset<MineBlast>("MineBlast");
		mine.mineBlastPrefab.blastRadius = 2f;
		mine.explosionEffect = explosion;
		mine.triggerSound = Clip("mineTrigger");
		// The charred flag is a Tiny doodad, but it is not in LevelElements.doodads, so
		// DoodadCollection never draws it.
		mine.charredFlagModel = DoodadPrefab("CharredFlag", Doodad.Height.Tiny);
		return mine;
	}

	static Doodad DoodadPrefab(string name, Doodad.Height height) {
		Doodad doodad = SpriteModel(name).AddComponent<Doodad>();
		doodad.height = height;
		return doodad;
	}

	static PathChunk ChunkPrefab(GameObject explosion) {
		PathChunk chunk = Asset<PathChunk>("PathChunk");
		PowerupSpinner spinner = Surface<PowerupSpinner>("PowerupSpinner");
		// Each of the five powerup kinds gets an icon name and a pickup clip, one for each item in
		// LevelElements.powerups.
		spinner.shotgunIcon = "icon_shotgun";
		spinner.bombIcon = "icon_landmine";
		spinner.lureIcon = "icon_lure";
		spinner.revealerIcon = "icon_radar";
		spinner.healthIcon = "icon_health";
		spinner.shotgunSound = Clip("pickupShotgun");
		spinner.bombSound = Clip("pickupLandmine");
		spinner.lureSound = Clip("pickupLure");
		spinner.revealerSound = Clip("pickupRadar");
		spinner.healthSound = Clip("pickupHealth");
		spinner.pickupEffect = SpriteModel("PickupEffect").AddComponent<PickupPlotEffect>();
		chunk.powerupSpinnerPrefab = spinner;
		chunk.zombieDenPrefab = Surface<ZombieDen>("ZombieDen");

		HomeBase home = Surface<HomeBase>("HomeBase");
		home.objectiveModelPrefab = SpriteModel("Objective");
		// The glow is a child of the objective model, so instantiating that model copies the glow
		// with it.
		SpriteModel("ObjectiveGlow").transform.parent = home.objectiveModelPrefab.transform;
		home.pickupSound = Clip("objective");
		home.ambientSound = Clip("objectiveAmbient");
		VictoryGirl girl = Asset<VictoryGirl>("VictoryGirl");
		girl.modelReference = AnimatedModel("VictoryGirlModel", 11);
		girl.secondModelReference = AnimatedModel("VictoryPose", 1);
		home.victoryGirlModel = girl;
		chunk.objectiveReference = home;

		PlayerSpawner spawner = Surface<PlayerSpawner>("PlayerSpawner");
		spawner.playerReference = PlayerPrefab();
		chunk.playerSpawnerReference = spawner;
		return chunk;
	}

	static Player PlayerPrefab() {
		Player player = Asset<Player>("Player");
		player.gameObject.AddComponent<AudioSource>();
		player.modelReference = CharacterModel("PlayerModel");
		player.gibletsPrefab = Effect("Giblets", "splat");
		player.spawnSound = Clip("playerSpawn");
		player.deathSound = Clip("playerDeath");
		// The player moves at speed 4, against the zombie controller's speed of 1.5.
		player.gameObject.AddComponent<MouseController>().speed = 4f;
		// Read from the player's own object, so Player must bring a GroundRules component; its
		// three costs are all set to -1.
		GroundRules rules = player.GetComponent<GroundRules>();
		rules.obstacleCost = -1;
		rules.revealedMineCost = -1;
		rules.flagCost = -1;
		return player;
	}

	static Zombie ZombiePrefab() {
		Zombie zombie = Asset<Zombie>("Zombie");
		zombie.gameObject.layer = 9;
		zombie.gameObject.AddComponent<AudioSource>();
		// A box 0.8 wide and deep and 2 tall, on the zombie's own object rather than on its model.
		zombie.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 2f, 0.8f);
		zombie.modelReference = CharacterModel("ZombieModel");
		zombie.gibletsPrefab = Effect("Giblets", "splat");
		zombie.spawnSound = Clip("zombieSpawn");
		zombie.deathSound = Clip("zombieDeath");
		zombie.gameObject.AddComponent<ZombieController>().speed = 1.5f;
		return zombie;
	}

	static ComboEffect ComboPrefab() {
		ComboEffect combo = Asset<ComboEffect>("ComboEffect");
		// The combo text and its shadow each get a MeshRenderer, a material and a TextMesh; the
		// shadow is a child, so it is copied along with the combo.
		combo.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat(Tex(64, 64));
		combo.gameObject.AddComponent<TextMesh>();
		GameObject shadow = Model("ComboShadow");
		shadow.AddComponent<MeshRenderer>().sharedMaterial = Mat(Tex(64, 64));
		shadow.AddComponent<TextMesh>();
		shadow.transform.parent = combo.transform;
		combo.comboSounds = new AudioClip[] {Clip("combo1"), Clip("combo2"), Clip("combo3")};
		combo.progressSound = Clip("progress");
		combo.flagModel = SpriteModel("ComboFlag");
		combo.progressModel = SpriteModel("ComboProgress");
		combo.killModel = SpriteModel("ComboKill");
		combo.positiveFontMaterial = Mat(Tex(64, 64));
		combo.negativeFontMaterial = Mat(Tex(64, 64));
		return combo;
	}

	static PauseMenu PauseMenuPrefab() {
		PauseMenu pause = Asset<PauseMenu>("PauseMenu");
		pause.clickSound = Clip("click");
		pause.background = Tex(500, 500);
		pause.resumeButton = Style("resume", 240, 80);
		pause.restartButton = Style("restart", 240, 80);
		pause.quitButton = Style("quit", 240, 80);
		return pause;
	}

	static LevelEndMenu EndMenuPrefab() {
		LevelEndMenu end = Asset<LevelEndMenu>("LevelEndMenu");
		end.clickSound = Clip("click");
		end.backgroundStyle = Style("endBackground");
		end.backgroundFadeTime = 0.5f;
		end.scaleInTime = 0.5f;
		end.winBackground = Tex(768, 1024);
		end.loseBackground = Tex(768, 1024);
		end.winSound = Clip("win");
		end.loseSound = Clip("lose");
		end.scoreTalliesPrefab = Tallies();
		end.levelTitleStyle = Style("endTitle");
		end.tweetStyle = Style("tweet");
		end.tweetNextButtonStyle = Style("tweetNext", 240, 80);
		end.scoreBackgroundSprite = Tex(400, 200);
		end.scoreText = Style("scoreText");
		end.backButtonStyle = Style("endBack", 200, 80);
		end.nextButtonStyle = Style("endNext", 200, 80);
		return end;
	}

	// ---------------------------------------------------------------- the in-level interface (HUD layer)

	static void BuildHUD(TextureAtlas atlas) {
		HUDMaster hud = Make<HUDMaster>("HUDMaster");
		// The three item buttons are anchored bottom-left at x 70, stacked at y 300, 450 and 600.
		hud.flagIconPrefab = ShiftButtonPrefab(atlas, "flag", Inventory.Item.Flag, new Vector2(70, 300));
		hud.lureIconPrefab = ShiftButtonPrefab(atlas, "lure", Inventory.Item.Lure, new Vector2(70, 450));
		hud.landmineIconPrefab = ShiftButtonPrefab(atlas, "landmine", Inventory.Item.Landmine, new Vector2(70, 600));
		RadarButtonIcon radar = HudIcon<RadarButtonIcon>(atlas, "RadarButton", "radar_up", Alignment.BottomRight, new Vector2(-70, 300));
		radar.upImage = "radar_up";
		radar.overImage = "radar_over";
		radar.downImage = "radar_down";
		radar.disabledImage = "radar_disabled";
		// The radar's hidden x of 200 has the opposite sign to its shown x of -70, just as the
		// left-anchored item buttons show at 70 and hide at -200.
		radar.hiddenOffset = new Vector2(200, 300);
		radar.tallyPrefab = TallyPrefab(atlas);
		// The x of -40 mirrors the item buttons' tally offset of (40, 40) for a button anchored on
		// the right.
		radar.tallyOffset = new Vector2(-40, 40);
		hud.radarIconPrefab = radar;
		IngameMenuButton menu = HudIcon<IngameMenuButton>(atlas, "MenuButton", "menu_up", Alignment.TopRight, new Vector2(-70, -70));
		menu.upImage = "menu_up";
		menu.overImage = "menu_over";
		menu.downImage = "menu_down";
		hud.ingameMenuButtonPrefab = menu;
		ShotgunIndicator shotgun = HudIcon<ShotgunIndicator>(atlas, "ShotgunIndicator", "shotgun", Alignment.TopLeft, new Vector2(70, -70));
		shotgun.hiddenOffset = new Vector2(-200, -70);
		shotgun.firstTallyOffset = new Vector2(60, 0);
		shotgun.nextTallyOffset = new Vector2(12, 0);
		shotgun.tallyPrefab = HudIcon<SimpleIcon>(atlas, "ShotgunShell", "shell", Alignment.TopLeft, Vector2.zero);
		hud.shotgunIndicatorPrefab = shotgun;
		ScoreCounter score = HudText<ScoreCounter>("ScoreCounter", Alignment.TopCenter, new Vector2(0, -60));
		// Both are 60 below the top centre, with the star 80 to the left of the score.
		score.starIconPrefab = HudIcon<SimpleIcon>(atlas, "StarIcon", "star", Alignment.TopCenter, new Vector2(-80, -60));
		hud.scoreCounterPrefab = score;
		// The same anchor and offset as the score counter.
		hud.mineCounterPrefab = HudText<MineCounter>("MineCounter", Alignment.TopCenter, new Vector2(0, -60));
		Overlay vignette = Asset<Overlay>("Vignette");
		vignette.gameObject.layer = 8;
		vignette.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat(Tex(64, 64));
		hud.vignette = vignette;
	}

	static T HudIcon<T>(TextureAtlas atlas, string name, string texture, Alignment alignment, Vector2 offset) where T : SimpleIcon {
		T icon = Asset<T>(name);
		// Every HUD icon goes on layer 8 and gets a MeshRenderer with no material, whereas HudText
		// gives its text a material of its own.
		icon.gameObject.layer = 8;
		icon.gameObject.AddComponent<MeshRenderer>();
		icon.atlas = atlas;
		icon.textureName = texture;
		icon.alignment = alignment;
		icon.offset = offset;
		return icon;
	}

	static T HudText<T>(string name, Alignment alignment, Vector2 offset) where T : SimpleText {
		T text = Asset<T>(name);
		text.gameObject.layer = 8;
		text.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat(Tex(64, 64));
		text.gameObject.AddComponent<TextMesh>();
		text.alignment = alignment;
		text.offset = offset;
		text.textScale = 0.05f;
		return text;
	}

	static Tally TallyPrefab(TextureAtlas atlas) {
		Tally tally = HudIcon<Tally>(atlas, "Tally", "count_0", Alignment.BottomLeft, Vector2.zero);
		// Twenty names, count_0 through count_19, where entry i holds "count_" + i.
		// CounterIcon.setTally hides the tally for a negative count and otherwise hands the count
		// to SetFrame.
		tally.counts = new string[20];
		for (int i = 0; i < tally.counts.Length; i++) {
			tally.counts[i] = "count_" + i;
		}
		return tally;
	}

	static ShiftButton ShiftButtonPrefab(TextureAtlas atlas, string name, Inventory.Item item, Vector2 offset) {
		ShiftButton button = HudIcon<ShiftButton>(atlas, name + "Button", name + "_up", Alignment.BottomLeft, offset);
		button.item = item;
		button.upImage = name + "_up";
		button.downImage = name + "_down";
		button.lockImage = name + "_lock";
		button.disabledImage = name + "_disabled";
		// The hidden x is -200 on the button's own y, so each button has its own hidden spot level
		// with where it stands.
		button.hiddenOffset = new Vector2(-200, offset.y);
		button.tallyPrefab = TallyPrefab(atlas);
		button.tallyOffset = new Vector2(40, 40);
		return button;
	}
}
