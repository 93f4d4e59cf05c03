// The host's part: the scenes and prefabs the scripts look up, with placeholder art.
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// The number of player cars. It sets how many car prefabs are registered, how many roulette
	/// items are built and how many panels each CarPanels call makes, so all three stay in step
	/// when it changes.
	/// </summary>
	public const int Cars = 10;

	// Registers the prefabs and the scene builders; the host then loads scene 0.
	public static void Setup(string persistentDataPath)
	{
		// The persistent data path is handed to the host first, before any prefab or scene is
		// registered.
		Host.SetPersistentDataPath(persistentDataPath);
		// The screen is fixed at 800 by 480 for every scene built below.
		Screen.width = 800;
		Screen.height = 480;
		// UiCamera searches Build.roots for cameras by name, so the list is emptied here to start
		// afresh for this Setup.
		Build.roots.Clear();
		// This registers ten prefabs, "Prefabs/Playable Cars/Player Car 0" to "Player Car 9". Each
		// is built by PlayerCar(i), whose speed and nitro grow with i.
		for (int i = 0; i < Cars; i++)
			Host.RegisterPrefab("Prefabs/Playable Cars/Player Car " + i, PlayerCar(i));
		// The prefab copy of the LevelSpawner gets a null extra-meshes parent. Scene 1's copy gets
		// its "Extra Level Meshes" object instead.
		Host.RegisterPrefab("LevelSpawner", LevelSpawner(Host.CreatePrefab("LevelSpawner"), null));
		// Scene indices: 0 is the splash loader, 1 is the level and 2 is the game. Game looks up
		// scene 1's "Cliff" by name, so it only finds it if that object is present when scene 2 is
		// built.
		Host.RegisterScene(0, Loader);
		Host.RegisterScene(1, Level);
		Host.RegisterScene(2, Game);
	}

	// ---- scene 0: the splash, whose LevelsLoader loads scenes 1 and 2 ----

	// LoadingScene waits on the first splash; LevelsLoader swaps that splash out once scene 1 is in,
	// which ends the wait, so its LoadLevel(1) would only come if loading took longer than that.
	static void Loader()
	{
		GameObject loader = Build.Root("Levels Loader");
		loader.AddComponent<LevelsLoader>();
		// The first splash sprite carries LoadingScene, the component that waits.
		Build.Sprite(loader, "1").gameObject.AddComponent<LoadingScene>();
		// The second splash starts switched off; `active` switches off only this object, not its
		// children.
		Build.Sprite(loader, "2").gameObject.active = false;
		GameObject cam = Build.Root("Main Camera");
		Build.Cam(cam, true);
		// Unity's Camera.main looks for the MainCamera tag, so this camera answers that lookup in
		// scene 0.
		cam.tag = "MainCamera";
	}

	// ---- scene 1: the level: the road spawner and what lies around the road ----

	static void Level()
	{
		GameObject extra = Build.Root("Extra Level Meshes");
		// The scene copy of the spawner parents its extra level meshes under the object made just
		// above.
		LevelSpawner(Build.Root("LevelSpawner"), extra);
		GameObject cliff = Build.Root("Cliff");
		// The box is 10 wide, 20 high and 200 long, placed at x 30 and z 100. FogManager in scene
		// 2 finds it by the name "Cliff", so renaming it drops it from the fog's cliffs.
		Build.Box(cliff, new Vector3(10f, 20f, 200f));
		cliff.transform.position = new Vector3(30f, 0f, 100f);
		GameObject explosion = Build.Root("Explosion");
		// The explosion's renderer starts disabled, so nothing shows until it is turned on.
		Build.Mesh(explosion).enabled = false;
		GameObject marker = Build.Root("Highscore Marker");
		// The marker is found by this tag, not by its name.
		marker.tag = "HIGHSCORE_LEVEL";
		Build.Mesh(marker);
	}

	// The LevelSpawner (scene object, and the prefab GameManager falls back on): the road's level tools and pool.
	static GameObject LevelSpawner(GameObject spawner, GameObject extraLevelMeshesParent)
	{
		LevelSequencer sequencer = spawner.AddComponent<LevelSequencer>();
		// Reflection gives every public int[] field of LevelSequencer an empty array, so the
		// fields not set below are empty rather than null. The two sequences are then overwritten.
		foreach (FieldInfo f in typeof(LevelSequencer).GetFields())
			if (f.FieldType == typeof(int[]))
				f.SetValue(sequencer, new int[0]);
		// each entry is a tier: one level of that tier is drawn for it
		sequencer.sequence0 = new int[] { 0, 0, 1 };
		// Read as tiers, {1, 0, 1} draws a tier-1 level, then a tier-0 level, then a tier-1 level.
		sequencer.sequence1 = new int[] { 1, 0, 1 };
		sequencer.randomize = new bool[] { false, true };
		spawner.AddComponent<UpdateTiers>();
		RHPool pool = spawner.AddComponent<RHPool>();
		pool.objectPrefabs = Road.Prefabs();
		// The pool sizes are cloned, so each spawner gets its own array.
		// EditorObjectPool.InitPrefabs keeps this array by reference and buffers amountToBuffer[i]
		// objects for prefab i. A prefab past the array's end gets 0 objects.
		pool.amountToBuffer = (int[])Road.PoolSizes.Clone();
		LevelManager levels = spawner.AddComponent<LevelManager>();
		// Null for the prefab copy, and the "Extra Level Meshes" object for the scene copy.
		levels.extraLevelMeshesParent = extraLevelMeshesParent;
		return spawner;
	}

	// ---- scene 2: the game: manager, cameras, sound, menus and HUD ----

	static void Game()
	{
		GameObject managerObject = Build.Root("GameManager");
		// The game's managers sit together on this one object, the GameManager.
		GameManager manager = managerObject.AddComponent<GameManager>();
		managerObject.AddComponent<PlayerProfile>();
		Life life = managerObject.AddComponent<Life>();
		managerObject.AddComponent<Nitro>();
		ScoreCalculator score = managerObject.AddComponent<ScoreCalculator>();
		managerObject.AddComponent<BulletTime>().maxBulletTimeDuration = 4f;
		managerObject.AddComponent<GameProperties>();
		managerObject.AddComponent<ApplicationPauseManager>();
		managerObject.AddComponent<BucksCalculator>();
		FogManager fog = managerObject.AddComponent<FogManager>();
		// GameObject.Find returns only active objects. With no "Cliff" present, the null check
		// leaves the fog's cliff list untouched.
		GameObject cliff = GameObject.Find("Cliff");
		if (cliff != null)
			fog.cliffs.Add(cliff);

		GameObject gas = Build.Root("Gasoline");
		gas.AddComponent<Gasoline>();
		Build.Sound(gas, "Gas Alarm", 0.5f);
		Build.Root("Gasoline Meter");

		Build.Root("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		GameObject meta = Build.Root("Meta Systems");
		meta.AddComponent<RevMobMetaSystem>();
		meta.AddComponent<SubscriptionMetaSystem>();
		meta.AddComponent<RatingDialogMetaSystem>();
		meta.AddComponent<RatingDialogMessageMeta>();
		Build.Root("RatingDialogHandler").AddComponent<RatingAlertDialog>();
		Build.Root("AdSystemListener").AddComponent<AdSystemListener>();
		GameObject store = Build.Root("InAppPurchasePlugin");
		store.AddComponent<InAppManager>();
		store.AddComponent<InAppAlertDialog>();
		// The IAP listener is this same object, which also holds InAppManager and
		// InAppAlertDialog.
		store.AddComponent<InAppPurchase>().IAPListenerObject = store;
		GameObject fps = Build.Root("FPS");
		// The GUIText goes on the same object as HUDFPS, before HUDFPS is added.
		fps.AddComponent<GUIText>();
		fps.AddComponent<HUDFPS>();

		// sound
		GameObject music = Build.Root("BG_Music");
		AudioClipsChooser playlist = music.AddComponent<AudioClipsChooser>();
		playlist.random = false;
		playlist.audioSource = Build.Sound(music, "Track 1", 120f);
		// Entry 0 is the clip that Build.Sound put on the source, so the playlist's first entry is
		// the same clip the source starts with, "Track 1". The list holds three tracks, and random
		// is off.
		playlist.audioClips = new AudioClip[] { playlist.audioSource.clip, new AudioClip("Track 2", 150f), new AudioClip("Track 3", 90f) };
		Sfx();

		// cameras
		GameObject carCamera = Build.Root("Car Camera");
		// The car camera starts disabled. It is the transition's end point and is moved by
		// SimpleFollow.
		Build.Cam(carCamera, false).enabled = false;
		carCamera.AddComponent<SimpleFollow>();
		GameObject intro = Build.Root("Animated Camera");
		// Scene 2's MainCamera is the animated intro camera, not the car camera.
		intro.tag = "MainCamera";
		Build.Cam(intro, false);
		GameObject introStart = Build.Root("Camera Start");
		// The start camera's field of view is 40, and it sits at (6, 3, 12).
		Build.Cam(introStart, false).fieldOfView = 40f;
		introStart.transform.position = new Vector3(6f, 3f, 12f);
		AnimatedCamera animated = intro.AddComponent<AnimatedCamera>();
		animated.cameraStart = introStart.transform;
		animated.cameraEnd = carCamera.transform;
		// AnimatedCamera moves between the two transforms set above, with transitionTime 2.
		animated.transitionTime = 2f;
		GameObject transition = Build.Root("Transition Camera");
		// The transition camera starts disabled. Its background sprite carries the
		// "FadeTransition" clip.
		Build.Cam(transition, true).enabled = false;
		Build.Anim(Build.Sprite(transition, "Transition Background").gameObject, 0.6f, "FadeTransition");

		// menus
		manager.gameHud = Hud(score, life);
		manager.mainMenu = MainMenu(manager);
		manager.garageMenu = Garage();
		manager.gameOverMenu = GameOver(score);
		manager.credits = Credits();
		manager.subscriptionManager = Subscription();

		GameObject ui = Build.Root("UI Manager");
		UIManager uiManager = ui.AddComponent<UIManager>();
		// These names must match the camera objects exactly. "Main Menu Ortho Camera" comes from
		// MainMenu, "Hud Camera" from Hud and "Garage Camera" from Garage. "Credits" is the
		// Credits root itself, because a component's name is its GameObject's name. Moving this
		// above the menu builders would leave every camera unset.
		uiManager.uiCameras = new EZCameraSettings[] {
			UiCamera("Main Menu Ortho Camera"), UiCamera("Hud Camera"), UiCamera("Garage Camera"), UiCamera("Credits")
		};
		// OrientationManager shares the one UIManager built here.
		ui.AddComponent<OrientationManager>().uiManager = uiManager;

		// menus that start hidden (Unity 3: every object of the tree is switched off)
		manager.mainMenu.SetActiveRecursively(false);
		manager.garageMenu.SetActiveRecursively(false);
		manager.gameOverMenu.SetActiveRecursively(false);
		manager.credits.SetActiveRecursively(false);
		// The subscription is held as a component, so its GameObject is the thing switched off.
		// The HUD is not hidden.
		manager.subscriptionManager.gameObject.SetActiveRecursively(false);
	}

	static EZCameraSettings UiCamera(string name)
	{
		// A camera that no root matches stays at whatever EZCameraSettings starts with.
		EZCameraSettings settings = new EZCameraSettings();
		// This walks every root and its children, inactive ones included, since the true argument
		// is passed. The loop never breaks, so if two cameras share a name, the last one found
		// wins.
		foreach (GameObject root in Build.roots)
			foreach (Camera cam in root.GetComponentsInChildren<Camera>(true))
				if (cam.name == name)
					settings.camera = cam;
		return settings;
	}

	// "SFXManager": the car's and the menus' sounds.
	static void Sfx()
	{
		GameObject sfx = Build.Root("SFXManager");
		CarSoundFX fx = sfx.AddComponent<CarSoundFX>();
		// Single sounds are AudioSources on their own named children, held directly in CarSoundFX
		// fields.
		fx.bucksAudioSource = Build.SoundChild(sfx, "Bucks 1");
		fx.bucksAudioSource2 = Build.SoundChild(sfx, "Bucks 2");
		fx.rampAudioSource = Build.SoundChild(sfx, "Ramp");
		fx.bulletTimeAudioSource = Build.SoundChild(sfx, "Bullet Time");
		fx.guardRailAudioSource = Build.SoundChild(sfx, "Guard Rail");
		fx.milesIntoCoinsCountingAudioSource = Build.SoundChild(sfx, "Miles Counting");
		fx.milesIntoCoinsTotalAudioSource = Build.SoundChild(sfx, "Miles Total");
		Build.SoundChild(sfx, "MissionCompleteSFX");
		fx.playGameAudioSource = Build.SoundChild(sfx, "Play Game");
		fx.buttonClickInAudioSource = Build.SoundChild(sfx, "Click In");
		fx.buttonClickOutAudioSource = Build.SoundChild(sfx, "Click Out");
		// Effects that vary go through choosers, one child per effect, rather than a single
		// AudioSource.
		fx.engineAudioChooser = Build.Chooser(sfx, "Engine");
		fx.skidChooser = Build.Chooser(sfx, "Skid");
		fx.hitChooser = Build.Chooser(sfx, "Hit");
		fx.crashDeadChooser = Build.Chooser(sfx, "Crash");
		fx.explosionChooser = Build.Chooser(sfx, "Explosion Sound");
		fx.barrelChooser = Build.Chooser(sfx, "Barrel");
		fx.nitroExplodeChooser = Build.Chooser(sfx, "Nitro Explode");
		fx.woodBreakChooser = Build.Chooser(sfx, "Wood Break");
		fx.conesChooser = Build.Chooser(sfx, "Cones");
		fx.carLandingChooser = Build.Chooser(sfx, "Landing");
		fx.truckHornChooser = Build.Chooser(sfx, "Truck Horn");
		fx.closeShaveChooser = Build.Chooser(sfx, "Close Shave");
		fx.carSelectionChooser = Build.Chooser(sfx, "Car Selection");
		fx.nitroFailsChooser = Build.Chooser(sfx, "Nitro Fails");
	}

	// The three mission slots, each with its text, a tick and one icon per mission type.
	static MissionHudManager Missions(GameObject parent, string name)
	{
		GameObject go = Build.Child(parent, name);
		MissionHudManager missions = go.AddComponent<MissionHudManager>();
		// The end position (-12, 0, 0) is the same offset the main menu gives its mission HUD as
		// its start position.
		missions.endPosition = new Vector3(-12f, 0f, 0f);
		Build.Anim(go, 0.5f, "Mission1Animate", "Mission2Animate", "Mission3Animate", "MissionsMoveIn", "MissionsMoveOut");
		// The icon sprites are named from the MissionType names, so renaming a member of that enum
		// renames its icon.
		string[] types = System.Enum.GetNames(typeof(Mission.MissionType));
		// The slots are "Mission 1" to "Mission 3", stacked one unit apart at y -1, -2 and -3.
		for (int i = 1; i <= 3; i++) {
			GameObject slot = Build.Child(go, "Mission " + i, new Vector3(0f, -i, 0f));
			Build.Text(slot, "Text", "");
			Build.Sprite(slot, "Complete");
			// Icons are made for every MissionType name except the last. With five names, each
			// slot gets the first four icons.
			for (int j = 0; j < types.Length - 1; j++)
				Build.Sprite(slot, "MissionIcon" + types[j]);
		}
		return missions;
	}

	// The score panel shown in the pause tab and on game over.
	static void Board(GameObject parent, ScoreCalculator score, MissionHudManager missions, bool countsMileage)
	{
		GameObject go = Build.Child(parent, "Scoreboard");
		Scoreboard board = go.AddComponent<Scoreboard>();
		// True for the game-over board and false for the pause board, so only the game-over board
		// updates money per mileage.
		board.updatesMoneyPerMileage = countsMileage;
		board.currentScoreText = Build.Text(go, "Score", "0");
		board.highScoreText = Build.Text(go, "High Score", "0");
		board.moneyEarnedText = Build.Text(go, "Bucks Earned", "0");
		// Mileage shows as four separate digit texts, "Miles Digit 0" to "Miles Digit 3", each
		// starting at "0".
		board.mileageText = new SpriteText[4];
		for (int i = 0; i < 4; i++)
			board.mileageText[i] = Build.Text(go, "Miles Digit " + i, "0");
		board.garageMoneyText = Build.Text(go, "Bucks Total", "$0");
		board.scoreScript = score;
		board.missionHud = missions;
	}

	// "Game HUD": score, speedometer, nitro ring, lives, feedback popups and the pause tab.
	static GameObject Hud(ScoreCalculator score, Life life)
	{
		GameObject hud = Build.Root("Game HUD");
		Game_HUD gameHud = hud.AddComponent<Game_HUD>();
		// The camera's object is named "Hud Camera" so that UiCamera finds it.
		Build.Cam(Build.Child(hud, "Hud Camera"), true);
		GameObject scoreGroup = Build.Child(hud, "Score Group");
		gameHud.scoreText = Build.Text(scoreGroup, "Score", "0");
		Build.Anim(gameHud.scoreText.gameObject, 1f, "NewHighScore");
		gameHud.comboText = Build.Text(scoreGroup, "Combo", "");
		GameObject speed = Build.Child(hud, "Speedometer");
		Build.Mesh(speed);
		gameHud.speedHud = speed.transform;
		gameHud.speedPointer = Build.Child(speed, "Pointer").transform;
		// CircularBar turns its object by minus the value about z, so a value of 90 gives a local
		// z rotation of -90 degrees.
		gameHud.nitroCircBar = Build.Child(hud, "Nitro Bar").AddComponent<CircularBar>();
		GameObject feedback = Build.Child(hud, "Bucks Feedback");
		Build.Anim(feedback, 0.5f, "BucksFeedbackAppear", "BucksFeedbackDisappear");
		gameHud.bucksFeedback = feedback.transform;
		gameHud.bucksFeedbackText = Build.Text(feedback, "Bucks", "");
		gameHud.bucksFeedbackReasonTextTop = Build.Text(feedback, "Reason Top", "");
		gameHud.bucksFeedbackReasonTextBottom = Build.Text(feedback, "Reason Bottom", "");
		GameObject secondChance = Build.Child(hud, "Second Chance Feedback");
		Build.Anim(secondChance, 0.5f, "SecondChanceFeedbackAppear", "SecondChanceFeedbackDisappear");
		gameHud.secondChanceFeedback = secondChance.transform;
		gameHud.scoreScript = score;
		GameObject lives = Build.Child(hud, "Life Meter");
		LifeMeter meter = lives.AddComponent<LifeMeter>();
		meter.lifeText = Build.Text(lives, "Lives", "");
		// This links the Life component on the GameManager object to the meter shown in the HUD.
		life.lifeMeter = meter;

		GameObject tab = Build.Child(hud, "Pause Tab");
		PauseScreen pause = tab.AddComponent<PauseScreen>();
		// The pause button hangs on the HUD itself, not in the tab. Its target argument is null,
		// unlike the Restart and Quit Run buttons, which target the PauseScreen.
		pause.pauseButton = Build.Button(hud, "Pause Button", null, "PressedPause");
		pause.resumeButton = Build.Button(tab, "Resume", null, "PressedResume");
		Build.Button(tab, "Restart", pause, "PressedRestart");
		Build.Button(tab, "Quit Run", pause, "PressedMainMenu");
		Build.Toggle(tab, "SFX Pause", pause, "PressedSFX");
		Build.Toggle(tab, "Music Pause", pause, "PressedMusic");
		MissionHudManager missions = Missions(tab, "Pause Missions");
		pause.missionHud = missions.gameObject;
		// false: the pause board does not update money per mileage.
		Board(tab, score, missions, false);
		return hud;
	}

	static GameObject MainMenu(GameManager manager)
	{
		GameObject menu = Build.Root("Main Menu");
		MainMenu main = menu.AddComponent<MainMenu>();
		main.cam = Build.Cam(Build.Child(menu, "Main Menu Ortho Camera"), true);

		// the side tab: MenuSideTabControl points its buttons at the MainMenu two levels up
		GameObject tab = Build.Child(Build.Child(menu, "Side Tab Anchor"), "Side Tab");
		MenuSideTabControl tabControl = tab.AddComponent<MenuSideTabControl>();
		// The toggle's two states are passed as "Open" then "Closed".
		tabControl.tabButton = Build.Toggle(tab, "Tab", null, "ChangeTabState", "Open", "Closed");
		// The tab starts in state 1, the second of the two state names passed.
		tabControl.tabButton.SetToggleState(1);
		Build.Button(tab, "Garage", null, "PressedGarage");
		Build.Button(tab, "Missions", null, "PressedMissions");
		Build.Button(tab, "Show Credits", null, "PressedCredits");
		Build.Button(tab, "More Games", null, "PressedMoreGames");
		Build.Button(tab, "OpenFeint", null, "PressedOpenFeint");
		Build.Toggle(tab, "SFX", null, "PressedSFX");
		Build.Toggle(tab, "Music", null, "PressedMusic");
		main.tabControl = tabControl;
		main.missionHud = Missions(menu, "Menu Missions");
		// The menu's mission HUD starts at the same (-12, 0, 0) that Missions set as its end
		// position.
		main.missionHud.transform.localPosition = new Vector3(-12f, 0f, 0f);

		// the car roulette: RouletteControl -> mover -> items "0".."9"
		GameObject rouletteObject = Build.Child(menu, "Roulette");
		RouletteControl roulette = rouletteObject.AddComponent<RouletteControl>();
		roulette.currentMenu = RouletteControl.RouletteMenu.Main;
		roulette.selectedItemScale = Vector3.one;
		roulette.otherItemsScale = new Vector3(0.7f, 0.7f, 1f);
		roulette.selectedItemNamePosition = new Vector3(0f, -1f, 0f);
		roulette.otherItemNamePosition = Vector3.zero;
		roulette.list = rouletteObject.AddComponent<UIScrollList>();
		// A viewable width of 10 against items spaced 3 apart leaves room for about three cars at
		// once.
		roulette.list.viewableArea = new Vector2(10f, 3f);
		GameObject mover = Build.Child(rouletteObject, "Mover");
		roulette.list.sceneItems = new GameObject[Cars];
		for (int i = 0; i < Cars; i++) {
			// Item i sits at x = 3i, so car 0 is at 0 and car 9 at 27.
			GameObject item = Build.Child(mover, i.ToString(), new Vector3(i * 3f, 0f, 0f));
			RouletteItem rouletteItem = item.AddComponent<RouletteItem>();
			Build.Button(item, "ItemButton", rouletteItem, "ClickedCar");
			Build.Sprite(item, "PlayOverlay");
			Build.Sprite(item, "Lock");
			Build.Sprite(item, "Background");
			Build.Sprite(item, "CarName");
			Build.Anim(item, 0.3f, "PopInMain", "PopOutMain");
			roulette.list.sceneItems[i] = item;
		}
		GameObject price = Build.Child(Build.Child(rouletteObject, "Price"), "Price BG");
		// The price background is itself a button calling "ClickedPriceBG", with PriceBGControl on
		// the same object.
		price.AddComponent<UIButton>().methodToInvoke = "ClickedPriceBG";
		price.AddComponent<PriceBGControl>();
		Build.Anim(price, 0.3f, "PriceBgIn", "PriceBgOut");
		Build.Text(price, "PriceF", "");
		Build.Text(price, "PriceB", "");
		roulette.priceBg = price;
		// The main menu builds its own ten car panels. Garage builds a second, separate set.
		roulette.carPanelManager = CarPanels(menu);
		manager.rouletteControl = roulette;

		// the showcase car and the car sprites carousel
		GameObject showcase = Build.Child(menu, "Showcase");
		MenuCarControl carControl = showcase.AddComponent<MenuCarControl>();
		carControl.car = Build.Child(showcase, "Showcase Car");
		carControl.carMeshRenderer = Build.Mesh(carControl.car);
		carControl.color = Color.red;
		carControl.carSpinDurationInSeconds = 4f;
		GameObject sprites = Build.Child(menu, "Car Sprites");
		MenuSpriteControl spriteControl = sprites.AddComponent<MenuSpriteControl>();
		spriteControl.panelManager = roulette.carPanelManager;
		spriteControl.sprites = new GameObject[7];
		for (int i = 0; i < 7; i++)
			spriteControl.sprites[i] = Build.Sprite(sprites, "Sprite " + i).gameObject;
		for (int i = 0; i < 7; i++)
			spriteControl.sprites[i].transform.localPosition = new Vector3((i <= 3 ? i : i - 7) * 2f, 0f, 0f);
		// centralSpriteScale is read at build time, so this uses whatever value MenuSpriteControl
		// starts with.
		spriteControl.sprites[0].transform.localScale = Vector3.one * spriteControl.centralSpriteScale;
		for (int i = 0; i < 3; i++) {
			// Button names count from 1 and method names from 0, so "Forward 1" calls
			// "PressedForward0".
			Build.Button(sprites, "Forward " + (i + 1), spriteControl, "PressedForward" + i);
			Build.Button(sprites, "Back " + (i + 1), spriteControl, "PressedBack" + i);
		}
		return menu;
	}

	// One panel per car, brought in as the car is chosen.
	static UIPanelManager CarPanels(GameObject parent)
	{
		GameObject go = Build.Child(parent, "Car Panels");
		UIPanelManager panels = go.AddComponent<UIPanelManager>();
		for (int i = 0; i < Cars; i++) {
			UIPanel panel = Build.Child(go, "Car Panel " + i).AddComponent<UIPanel>();
			// Each panel's index equals its car's number, and panel 0 is the one shown first.
			panel.index = i;
			Build.Mesh(panel.gameObject);
			if (i == 0)
				panels.initialPanel = panel;
		}
		return panels;
	}

	static GameObject Garage()
	{
		GameObject menu = Build.Root("Garage Menu");
		GarageMenu garage = menu.AddComponent<GarageMenu>();
		garage.cam = Build.Cam(Build.Child(menu, "Garage Camera"), true);
		GameObject bar = Build.Child(menu, "Bar Top");
		// The top bar is a PackedSprite of height 1.
		bar.AddComponent<PackedSprite>().height = 1f;
		garage.barTop = bar.transform;
		Build.Button(bar, "Back Button", garage, "PressedBack");
		garage.bucksAvailable = Build.Text(bar, "Bucks", "$ 0");
		Build.Text(bar, "Title", "Garage");
		garage.carPanelManager = CarPanels(menu);

		UIPanelManager panels = Build.Child(menu, "Panels").AddComponent<UIPanelManager>();
		garage.panelManager = panels;
		// The garage panels are indexed Main 0, Upgrades 1, Utilities 2 and Bucks 3. Main is shown
		// first.
		GameObject main = Panel(panels, "Main Panel", 0);
		panels.initialPanel = main.GetComponent<UIPanel>();
		GameObject stats = Build.Child(main, "Car Stats");
		garage.carStats = stats.transform;
		Build.Text(Build.Child(stats, "Bottom Own"), "Owned", "Owned");
		GameObject buy = Build.Child(stats, "Bottom Buy");
		Build.Text(buy, "Cost", "");
		Build.Button(buy, "Buy Car", garage, "BuyCar");
		Build.Text(stats, "Car Name", "");
		garage.carStatSlider = new UISlider[4];
		string[] statNames = { "Life", "Max Speed", "Nitro", "Handling" };
		for (int i = 0; i < 4; i++)
			garage.carStatSlider[i] = Build.Child(stats, statNames[i] + " Slider").AddComponent<UISlider>();
		garage.previousCarButton = Build.Button(main, "Previous", garage, "PreviousCar");
		garage.nextCarButton = Build.Button(main, "Next", garage, "NextCar");
		// the tab bar: each button brings "<name> Panel" in, then opens it
		GameObject tabs = Build.Child(menu, "Tabs");
		foreach (string tab in new string[] { "Upgrades", "Utilities", "Bucks" }) {
			UIBtnChangePanel button = Build.Child(tabs, tab).AddComponent<UIBtnChangePanel>();
			button.panelManager = panels;
			// The panel is named by a string, so it must match the names passed to Panel below.
			// Renaming either side breaks the tab.
			button.panel = tab + " Panel";
			button.scriptWithMethodToInvoke = garage;
			button.methodToInvoke = "OpenPanel";
		}
		Build.Button(main, "Restore Purchases", garage, "PressedRestore");
		Build.Button(main, "Achievements", garage, "PressedAchievements");

		GameObject upgrades = Build.Child(Panel(panels, "Upgrades Panel", 1), "Scroll List");
		UIScrollList upgradeList = upgrades.AddComponent<UIScrollList>();
		upgradeList.sceneItems = new GameObject[] {
			Item(upgrades, "CloseShave", "BuyCloseShaveBonus"), Item(upgrades, "Jump", "BuyJumpBonus"),
			Item(upgrades, "Life", "BuyLifeIncrease"), Item(upgrades, "Mileage", "BuyMileageBonus"),
			Item(upgrades, "NitroSize", "BuyNitroSize"), Item(upgrades, "NitroSpeed", "BuyNitroSpeed"),
			Item(upgrades, "Double Coins Value", "BuyDoubleCoinsValue")
		};
		// Entry 6 is the "Double Coins Value" item, which gets a Restore button next to its Buy
		// button.
		Build.Button(upgradeList.sceneItems[6], "Restore", null, "PressedRestore");
		GameObject utilities = Build.Child(Panel(panels, "Utilities Panel", 2), "Scroll List");
		UIScrollList utilityList = utilities.AddComponent<UIScrollList>();
		utilityList.sceneItems = new GameObject[] {
			Item(utilities, "Head Start", "BuyHeadStart"), Item(utilities, "Second Chance", "BuySecondChance"),
			Item(utilities, "Complete Mission 1", "BuyMission1"), Item(utilities, "Complete Mission 2", "BuyMission2"),
			Item(utilities, "Complete Mission 3", "BuyMission3")
		};
		GameObject bucks = Build.Child(Panel(panels, "Bucks Panel", 3), "Scroll List");
		UIScrollList bucksList = bucks.AddComponent<UIScrollList>();
		bucksList.sceneItems = new GameObject[6];
		for (int i = 0; i < 6; i++)
			bucksList.sceneItems[i] = Item(bucks, "Pack " + (i + 1), "BuyBucks" + (i + 1));
		return menu;
	}

	static GameObject Panel(UIPanelManager panels, string name, int index)
	{
		// The panel is a child of the panel manager's object and carries the given index.
		GameObject go = Build.Child(panels.gameObject, name);
		go.AddComponent<UIPanel>().index = index;
		return go;
	}

	// A shop item; GarageMenu points its Buy button at itself.
	static GameObject Item(GameObject list, string name, string buyMethod)
	{
		GameObject item = Build.Child(list, name);
		Build.Text(item, "Price", "");
		Build.Text(item, "Description", "");
		// Each item's "Level" is a UISlider.
		Build.Child(item, "Level").AddComponent<UISlider>();
		Build.Button(item, "Buy", null, buyMethod);
		Build.Sprite(item, "Background");
		return item;
	}

	static GameObject GameOver(ScoreCalculator score)
	{
		GameObject menu = Build.Root("Game Over Menu");
		GameOverMenu gameOver = menu.AddComponent<GameOverMenu>();
		// GameOverMenu points every button and toggle below at itself
		Build.Button(menu, "Menu", null, "PressedMainMenu");
		Build.Button(menu, "Garage", null, "PressedGarage");
		Build.Button(menu, "Play Again", null, "PressedPlayAgain");
		Build.Button(menu, "More Games", null, "PressedMoreGames");
		Build.Button(menu, "OpenFeint", null, "PressedOpenFeint");
		Build.Toggle(menu, "Sound", null, "PressedSFX");
		Build.Toggle(menu, "Music", null, "PressedMusic");
		gameOver.missionHud = Missions(menu, "Game Over Missions");
		// Only the game-over mission HUD sets shouldShowCompleteMissions; the pause and menu
		// copies leave it unchanged.
		gameOver.missionHud.shouldShowCompleteMissions = true;
		// true: unlike the pause board, this board updates money per mileage.
		Board(menu, score, gameOver.missionHud, true);
		return menu;
	}

	static GameObject Credits()
	{
		GameObject credits = Build.Root("Credits");
		// The camera sits on the root named "Credits", and that is the name UiCamera matches for
		// it.
		Build.Cam(credits, true);
		Build.Sprite(credits, "Background");
		Build.Button(credits, "Close", null, "RemoveCredits");
		// The names list scrolls within a 10 by 8 viewable area.
		Build.Child(credits, "Names").AddComponent<UIScrollList>().viewableArea = new Vector2(10f, 8f);
		credits.AddComponent<Credits>();
		return credits;
	}

	static SubscriptionManager Subscription()
	{
		GameObject offer = Build.Root("Subscription");
		// The whole offer is a button calling "ClickedSubscription", with its close button as a
		// child.
		offer.AddComponent<UIButton>().methodToInvoke = "ClickedSubscription";
		SubscriptionManager subscription = offer.AddComponent<SubscriptionManager>();
		subscription.closeButton = Build.Button(offer, "Close Offer", null, "CloseSubscription");
		return subscription;
	}

	// ---- the player cars ----

	// "Player Car N": the car, its wheels, colliders (on children of "Player Car", as the pick-ups check) and effects.
	static GameObject PlayerCar(int index)
	{
		GameObject car = Host.CreatePrefab("Player Car " + index);
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 1000f;
		// The body is kinematic with a mass of 1000. EditorObjectPool copies isKinematic back from
		// the prefab only for pooled objects, and these cars are not in that pool.
		body.isKinematic = true;
		Build.Box(car, new Vector3(2f, 1.2f, 4f));
		// cruise and turbo far apart: JControlledCar's lift in the air stays below gravity
		car.AddComponent<JControlledCar>().cruiseVelocity = 20f;
		PlayerProperties properties = car.AddComponent<PlayerProperties>();
		// Turbo is 70 + 2 × index and max nitro is 100 + 5 × index, so car 0 has 70 and 100, and
		// car 9 has 88 and 145.
		properties.turboVelocity = 70f + 2f * index;
		properties.maxNitro = 100f + 5f * index;
		car.AddComponent<CarSpecialFX>();
		car.AddComponent<CarMeshRenderer>();

		GameObject carBody = Build.Child(car, "CarBody");
		Build.Mesh(carBody);
		// The body's box is 1.8 wide, 0.2 narrower than the root box.
		Build.Box(carBody, new Vector3(1.8f, 1.2f, 4f));
		Build.Child(carBody, "NitroLight1").AddComponent<TrailRenderer>().enabled = false;
		Build.Child(carBody, "NitroLight2").AddComponent<TrailRenderer>().enabled = false;
		// The close-call trigger is a 6 by 6 box around the car, 1 high.
		Build.Box(Build.Child(car, "CloseCallTrigger"), new Vector3(6f, 1f, 6f));
		string[] wheels = { "Wheel FL", "Wheel FR", "Wheel RL", "Wheel RR" };
		for (int i = 0; i < 4; i++) {
			// Even indices go left (x -0.8) and indices below 2 go front (z 1.3). So FL is (-0.8,
			// 0, 1.3) and RR is (0.8, 0, -1.3).
			GameObject wheel = Build.Child(car, wheels[i], new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0f, i < 2 ? 1.3f : -1.3f));
			wheel.AddComponent<WheelCollider>().radius = 0.4f;
		}

		Build.Child(car, "Smoke").AddComponent<ParticleEmitter>();
		GameObject fire = Build.Child(car, "Fire");
		for (int i = 0; i < 3; i++)
			Build.Mesh(Build.Child(fire, "PlaneFire" + i)).enabled = false;
		GameObject nitroStart = Build.Child(car, "NitrousStart");
		Build.Mesh(Build.Child(nitroStart, "NitroStart1")).enabled = false;
		Build.Mesh(Build.Child(nitroStart, "NitroStart2")).enabled = false;
		GameObject nitroSeq = Build.Child(car, "NitrousSeq");
		Build.Mesh(Build.Child(nitroSeq, "NitroSeq1")).enabled = false;
		Build.Mesh(Build.Child(nitroSeq, "NitroSeq2")).enabled = false;
		Build.Mesh(Build.Child(car, "GasEffect")).enabled = false;
		GameObject left = Build.Child(car, "closeshaveLeft");
		Build.Mesh(left).enabled = false;
		Build.Anim(left, 0.8f, "closeShave");
		// The right close-shave mesh sits one level deeper than the left one, under
		// "closeShaveRightScale". Both use the same "closeShave" clip.
		GameObject right = Build.Child(Build.Child(car, "closeShaveRightScale"), "closeshaveRight");
		Build.Mesh(right).enabled = false;
		Build.Anim(right, 0.8f, "closeShave");
		GameObject shadow = Build.Child(car, "Shadow");
		Build.Mesh(shadow);
		shadow.AddComponent<CarShadow>();
		Build.Mesh(Build.Child(car, "Blob Shadow")).gameObject.AddComponent<BlobShadowController>();
		Build.Child(car, "Effects").AddComponent<EffectsRotation>();
		return car;
	}
}
