// Scenes.cs: the scene builders (what Unity's scene files hold): MainMenu, Play, Game and End.
using UnityEngine;

/// <summary>
/// Each builder below creates its scene's objects in code once Register has named it to the engine.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Prefabs.Build runs before any scene is registered, so Prefabs' fields are already set when
	/// Game and End read them.
	/// </summary>
	public static void Register()
	{
		Prefabs.Build();
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("Play", Play);
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("End", End);
	}

	// The Go button: NGUI's button message that loads a scene.
	public class LoadLevelOnClick : MonoBehaviour
	{
		/// <summary>
		/// The scene name passed to Application.LoadLevel; MainMenu's Go button sets it to Play.
		/// </summary>
		public string level;

		void OnClick()
		{
			Application.LoadLevel(level);
		}
	}

	/// <summary>
	/// A null parent leaves the object at the top of the scene. Otherwise SetParent with false
	/// keeps the local transform, so the object starts at the parent's origin.
	/// </summary>
	static GameObject Make(string name, GameObject parent)
	{
		GameObject made = new GameObject(name);
		if(parent != null)
			made.transform.SetParent(parent.transform, false);
		return made;
	}

	/// <summary>
	/// The position is local to parent, or a world position when parent is null.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject made = Make(name, parent);
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	/// <summary>
	/// Made and turned off at once. Program.Touch reports such an object as inactive and does not
	/// touch it until something turns it on.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject made = Make(name, parent);
		made.SetActive(false);
		return made;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// A checkbox; in a group (not 0) checking one unchecks the others. On each change it sends
	// function to receiver.
	static UIToggle Toggle(string name, GameObject parent, int group, GameObject receiver, string function)
	{
		UIToggle toggle = Make(name, parent).AddComponent<UIToggle>();
		toggle.group = group;
		toggle.eventReceiver = receiver;
		toggle.functionName = function;
		return toggle;
	}

	// A button that shows and hides objects and sends function to receiver.
	static ExtraBtnReceiver Sender(string name, GameObject parent, GameObject receiver, string function)
	{
		ExtraBtnReceiver button = Make(name, parent).AddComponent<ExtraBtnReceiver>();
		button.eventReceiver = receiver;
		button.functionName = function;
		return button;
	}

	// A button that broadcasts message with state.
	static UIBroadMessengerBoolean Broadcaster(string name, GameObject parent, string message, bool state)
	{
		UIBroadMessengerBoolean button = Make(name, parent).AddComponent<UIBroadMessengerBoolean>();
		button.message = message;
		button.state = state;
		return button;
	}

	static SlidingItem Sliding(string name, GameObject parent, float y)
	{
		// The item's object and its org start at the same place, x -20; the target sits 20 units
		// to the right at the same height. For example, y 1 gives (-20, 1, 0) and (0, 1, 0). org
		// is a separate object, so it stays where the item started.
		SlidingItem item = new SlidingItem();
		item.gameObject = Make(name, parent, -20f, y, 0f);
		item.org = Make(name + "Org", parent, -20f, y, 0f).transform;
		item.target = Make(name + "Target", parent, 0f, y, 0f).transform;
		return item;
	}

	// ---------------------------------------------------------------- MainMenu

	static void MainMenu()
	{
		// Found or made first, because OptionsDone below needs the saved game as its receiver.
		GameObject savedGame = KeptObjects();
		GameObject menu = Make("Menu", null);

		// Options: a page opened from the menu (its checkboxes show the saved options when it
		// opens) and saved when the player closes it.
		GameObject options = Hidden("OptionsPage", menu);
		// Group 0 makes the four option toggles independent of each other, and none of them has a
		// receiver or function set.
		Toggle("Music", options, 0, null, null).gameObject.AddComponent<BtnMusic>();
		Toggle("SoundFX", options, 0, null, null).gameObject.AddComponent<BtnSoundFX>();
		Toggle("Vibration", options, 0, null, null).gameObject.AddComponent<BtnVibration>();
		Toggle("Invert", options, 0, null, null).gameObject.AddComponent<BtnInvert>();
		// disappearObject is the page itself, so the same button that sends SaveGameOptions also
		// closes the page.
		Sender("OptionsDone", options, savedGame, "SaveGameOptions").disappearObject = options;
		// The Options button sends nothing (null receiver and function); its one appear item is
		// the hidden options page.
		ExtraBtnReceiver open = Sender("Options", menu, null, null);
		open.appearitems = new AppearObject[]{new AppearObject()};
		open.appearitems[0].appearObject = options;

		// Control and mode choice before a game, with the Go button.
		GameObject select = Make("SelectController", menu);
		BtnSelectController selectController = select.AddComponent<BtnSelectController>();
		// Groups 1 and 2 keep one controller and one game mode checked at a time. Every one of
		// these toggles reports to the SelectController object.
		selectController.controllers = new UIToggle[]{
			Toggle("Joypad", select, 1, select, "OnJoypadSelected"),
			Toggle("Basic", select, 1, select, "OnBasicSelected"),
			Toggle("Advanced", select, 1, select, "OnAdvancedSelected")};
		selectController.gameModes = new UIToggle[]{
			Toggle("Classic", select, 2, select, "OnClassicSelected"),
			Toggle("FPS", select, 2, select, "OnFPSSelected"),
			Toggle("Hyper", select, 2, select, "OnHyperSelected")};
		selectController.descController = Label("ControllerDesc", select, "");
		// Go carries only LoadLevelOnClick; BtnSelectController receives it as btnGo.
		GameObject go = Make("Go", select);
		go.AddComponent<LoadLevelOnClick>().level = "Play";
		selectController.btnGo = go;

		// The settings page's input and camera modes.
		GameObject modes = Make("ControllerModePage", menu);
		ControllerModePage modePage = modes.AddComponent<ControllerModePage>();
		// Groups 3 and 4 keep one input mode and one camera mode checked at a time, and each
		// toggle reports to the ControllerModePage object.
		modePage.uiInputModes = new UIToggle[]{
			Toggle("InputMode0", modes, 3, modes, "OnInputMode0"),
			Toggle("InputMode1", modes, 3, modes, "OnInputMode1"),
			Toggle("InputMode2", modes, 3, modes, "OnInputMode2")};
		modePage.uiCameraModes = new UIToggle[]{
			Toggle("CameraMode0", modes, 4, modes, "OnCameraMode0"),
			Toggle("CameraMode1", modes, 4, modes, "OnCameraMode1"),
			Toggle("CameraMode2", modes, 4, modes, "OnCameraMode2")};

		// Pilots: each button names its pilot's handler.
		GameObject pilots = Make("PilotSelect", menu);
		UIPilotSelect pilotSelect = pilots.AddComponent<UIPilotSelect>();
		string[] pilotNames = {"Kate", "Liem", "Sali", "Michel"};
		pilotSelect.pilots = new UIToggle[pilotNames.Length];
		pilotSelect.lockedStamp = new GameObject[pilotNames.Length];
		for(int i = 0; i < pilotNames.Length; i++)
		{
			// Group 5 keeps one pilot checked. The toggle itself has no receiver; the
			// ExtraBtnReceiver on the same object sends "On" plus the pilot's name (OnKate,
			// OnLiem, and so on) to the PilotSelect object.
			UIToggle pilot = Toggle("Pilot" + pilotNames[i], pilots, 5, null, null);
			ExtraBtnReceiver handler = pilot.gameObject.AddComponent<ExtraBtnReceiver>();
			handler.eventReceiver = pilots;
			handler.functionName = "On" + pilotNames[i];
			pilotSelect.pilots[i] = pilot;
			// Locked stamps are numbered from 0 (PilotLocked0 goes with Kate), while the pilot
			// objects are named after their pilots.
			pilotSelect.lockedStamp[i] = Make("PilotLocked" + i, pilots);
		}
		pilotSelect.labelPrice = Label("PilotPrice", pilots, "").gameObject;
		pilotSelect.labelGold = Label("PilotGold", pilots, "").gameObject;
		pilotSelect.buttonUnlock = Sender("PilotUnlock", pilots, pilots, "OnUnlock").gameObject;
		pilotSelect.buttonSelect = Sender("PilotChoose", pilots, pilots, "OnSelect").gameObject;
		pilotSelect.armoryPaper = Make("ArmoryPaper", pilots);

		// Enemy panel: stars and a label per enemy.
		GameObject enemies = Make("EnemyStrength", menu);
		UIEnemyStrength strength = enemies.AddComponent<UIEnemyStrength>();
		// Same order as Game's regularEnemies, and each label shows the prefab's name.
		string[] enemyNames = {"EnemyPlane1", "EnemyPlane2", "EnemyPlane3", "EnemyZeppelin"};
		strength.enemies = new UIToggle[enemyNames.Length];
		strength.labels = new GameObject[enemyNames.Length];
		for(int i = 0; i < enemyNames.Length; i++)
		{
			// Names and handlers count from 1, so Enemy1 sends OnEnemy1; all four are in group 6.
			strength.enemies[i] = Toggle("Enemy" + (i + 1), enemies, 6, enemies, "OnEnemy" + (i + 1));
			strength.labels[i] = Label("EnemyLabel" + (i + 1), enemies, enemyNames[i]).gameObject;
		}
		// Five stars each for armour and for speed, numbered from 1.
		strength.armoryStars = new GameObject[5];
		strength.speedStars = new GameObject[5];
		for(int i = 0; i < 5; i++)
		{
			strength.armoryStars[i] = Make("ArmorStar" + (i + 1), enemies);
			strength.speedStars[i] = Make("SpeedStar" + (i + 1), enemies);
		}

		// Sliding pages of the extras: armory, records, archives, missions.
		GameObject extra = Make("ExtraPage", menu);
		UIExtraPageController extraPage = extra.AddComponent<UIExtraPageController>();
		// One sliding item per page, stacked at y 0 to 3. Each button below sends its click
		// handler to the ExtraPage object.
		extraPage.armoryItems = new SlidingItem[]{Sliding("ArmoryPanel", extra, 0f)};
		extraPage.recordsItems = new SlidingItem[]{Sliding("RecordsPanel", extra, 1f)};
		extraPage.archivedItems = new SlidingItem[]{Sliding("ArchivesPanel", extra, 2f)};
		extraPage.missionsItems = new SlidingItem[]{Sliding("MissionsPanel", extra, 3f)};
		Sender("BtnArmory", extra, extra, "OnArmoryClick");
		Sender("BtnRecords", extra, extra, "OnRecordsClick");
		Sender("BtnArchives", extra, extra, "OnArchivesClick");
		Sender("BtnMissions", extra, extra, "OnMissionsClick");

		GameObject archive = Make("ArchivePage", menu);
		ArchivePageController archivePage = archive.AddComponent<ArchivePageController>();
		// The archive's four pages, Back included, use the same layout, and their buttons report
		// to the ArchivePage object.
		archivePage.pilotItems = new SlidingItem[]{Sliding("ArchivePilots", archive, 0f)};
		archivePage.planeItems = new SlidingItem[]{Sliding("ArchivePlanes", archive, 1f)};
		archivePage.enemyItems = new SlidingItem[]{Sliding("ArchiveEnemies", archive, 2f)};
		archivePage.backItems = new SlidingItem[]{Sliding("ArchiveBack", archive, 3f)};
		Sender("BtnArchivePilots", archive, archive, "OnPilotClick");
		Sender("BtnArchivePlanes", archive, archive, "OnPlaneClick");
		Sender("BtnArchiveEnemies", archive, archive, "OnEnemyClick");
		Sender("BtnArchiveBack", archive, archive, "OnBackClick");

		// The gallery: the first entry shows, the arrows step through.
		GameObject gallery = Make("Gallery", menu);
		// Three entries. From the second entry on, the photo, name and tip all start off, so only
		// entry 0 shows.
		Items[] items = new Items[3];
		for(int i = 0; i < items.Length; i++)
		{
			items[i] = new Items();
			items[i].photo = Make("Item" + i + "Photo", gallery);
			items[i].name = Make("Item" + i + "Name", gallery);
			items[i].tip = Make("Item" + i + "Tip", gallery);
			if(i > 0)
			{
				items[i].photo.SetActive(false);
				items[i].name.SetActive(false);
				items[i].tip.SetActive(false);
			}
		}
		// Both arrows share one items array; next is true on the forward arrow and false on the
		// other.
		ItemController next = Make("GalleryNext", gallery).AddComponent<ItemController>();
		next.items = items;
		next.next = true;
		ItemController previous = Make("GalleryPrev", gallery).AddComponent<ItemController>();
		previous.items = items;
		previous.next = false;
	}

	// The saved game, the score and the messenger helper: made once, kept across scenes by
	// their own Awake.
	static GameObject KeptObjects()
	{
		// Found by name, so a later MainMenu load reuses the existing object and its saved data
		// instead of making a second one.
		GameObject savedGame = Engine.Find("SavedGame");
		if(savedGame == null)
		{
			savedGame = Make("SavedGame", null);
			savedGame.tag = "Saved Game";
			savedGame.AddComponent<SaveGameController>();
			savedGame.AddComponent<ArmoryStatus>();
			savedGame.AddComponent<PlayerRecords>();
			SavedOptions options = savedGame.AddComponent<SavedOptions>();
			// Music and sound start on; the other options keep their components' defaults.
			options.optionMusic = true;
			options.optionSound = true;
			savedGame.AddComponent<SavedMissions>();
		}
		// Score and MessengerHelper are checked on their own, so each is made only when it is
		// missing.
		if(Engine.Find("Score") == null)
		{
			GameObject score = Make("Score", null);
			score.tag = "Score";
			score.AddComponent<CurrentScore>();
		}
		if(Engine.Find("MessengerHelper") == null)
		{
			Make("MessengerHelper", null).AddComponent<MessengerHelper>();
		}
		// Returns either the saved game that was found or the one just made.
		return savedGame;
	}

	// ---------------------------------------------------------------- Play

	// The loading screen; it loads Game beside itself and goes once the player taps.
	static void Play()
	{
		GameObject loader = Make("Loader", null);
		LoadingController loading = loader.AddComponent<LoadingController>();
		// Both labels start empty.
		loading.telegramText = Label("TelegramText", loader, "");
		loading.loadingText = Label("LoadingText", loader, "");
	}

	// ---------------------------------------------------------------- Game

	static void Game()
	{
		// One object tagged GameController carries the level's game-wide components.
		GameObject controller = Make("GameController", null);
		controller.tag = "GameController";
		controller.AddComponent<LevelInfo>();
		EnemyStats stats = controller.AddComponent<EnemyStats>();
		// The four regular kinds are in the same order as the menu's enemy panel. The kamikaze
		// boss slot holds the controller, not the plane it spawns.
		stats.regularEnemies = new GameObject[]{Prefabs.EnemyPlane1, Prefabs.EnemyPlane2, Prefabs.EnemyPlane3, Prefabs.EnemyZeppelin};
		stats.bosses = new GameObject[]{Prefabs.BossHorton, Prefabs.KamikazeController, Prefabs.BossArado};
		controller.AddComponent<MissionsController>();
		// IslandSpawn gets the seven island prefabs and the big ship.
		IslandSpawn islands = controller.AddComponent<IslandSpawn>();
		islands.island1 = Prefabs.Island1;
		islands.island2 = Prefabs.Island2;
		islands.island3 = Prefabs.Island3;
		islands.islandLand = Prefabs.IslandLand;
		islands.islandBig1 = Prefabs.IslandBig1;
		islands.islandBig2 = Prefabs.IslandBig2;
		islands.islandBig3 = Prefabs.IslandBig3;
		islands.BigShip1 = Prefabs.BigShip1;

		// The camera sits 1 unit above and 12 units behind the origin.
		GameObject camera = Make("MainCamera", null, 0f, 1f, -12f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraShake>();

		GameObject audio = Make("Audio", null);
		audio.tag = "Audio";
		audio.AddComponent<AudioController>();

		// The sea: what falling planes splash into.
		GameObject water = Make("Water", null, 0f, -15f, 60f);
		water.tag = "Water";
		// A 400×1×400 box centred at (0, -15, 60). It spans x from -200 to 200 and z from -140 to
		// 260, 15 units below the origin's height.
		water.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);

		// The sky, its clouds and the rain (off until a wave brings it).
		GameObject sky = Make("Sky", null, 0f, 0f, 100f);
		SkyController skyController = sky.AddComponent<SkyController>();
		GameObject rain = Make("Rain", null, 0f, 0f, 20f);
		rain.AddComponent<MeshRenderer>();
		rain.AddComponent<AnimatedTexture>();
		rain.AddComponent<Lightning>().lightningEffect = Prefabs.LightningEffect;
		RainController rainController = rain.AddComponent<RainController>();
		// The clouds are children of the sky, but the rain controller holds them. cloudBack is
		// also the sky's secondaryCloud, so both controllers reach that one object.
		rainController.cloud1 = Cloud("Cloud1", sky);
		rainController.cloud2 = Cloud("Cloud2", sky);
		rainController.cloud3 = Cloud("Cloud3", sky);
		rainController.cloudFront = Cloud("CloudFront", sky);
		rainController.cloudBack = Cloud("CloudBack", sky);
		skyController.secondaryCloud = rainController.cloudBack.transform;

		Hud();
	}

	/// <summary>
	/// A cloud is only a named child with a MeshRenderer.
	/// </summary>
	static GameObject Cloud(string name, GameObject sky)
	{
		GameObject cloud = Make(name, sky);
		cloud.AddComponent<MeshRenderer>();
		return cloud;
	}

	// The HUD, kept far above the play area so that its buttons' colliders meet nothing.
	static void Hud()
	{
		GameObject hud = Make("GUI", null, 0f, 1000f, 0f);
		hud.tag = "GUI";
		GUIInterface gui = hud.AddComponent<GUIInterface>();

		// The left and right anchors sit 600 units to each side of the HUD's centre; the centre
		// anchor sits at the centre.
		gui.leftAnchor = Make("LeftAnchor", hud, -600f, 0f, 0f);
		gui.rightAnchor = Make("RightAnchor", hud, 600f, 0f, 0f);
		gui.centerAnchor = Make("CenterAnchor", hud);
		gui.UIBg = Make("UIBg", hud);
		gui.fadeLayer = Make("FadeLayer", hud).AddComponent<UISprite>();

		// Tutorial hints; a tap on one closes it and moves the tutorial on.
		gui.tutorialX = Tutorial("TutorialX", gui.centerAnchor);
		gui.tutorialY = Tutorial("TutorialY", gui.centerAnchor);
		gui.tutorialShoot = Tutorial("TutorialShoot", gui.centerAnchor);
		gui.tutorialComplete = Tutorial("TutorialComplete", gui.centerAnchor);
		gui.tutorialJoypad = Tutorial("TutorialJoypad", gui.centerAnchor);
		gui.tutorialShootJoypad = Tutorial("TutorialShootJoypad", gui.centerAnchor);

		// Starts full, at 1.
		gui.healthBar = Make("HealthBar", gui.leftAnchor).AddComponent<UIProgressBar>();
		gui.healthBar.value = 1f;
		// Each counter starts at "0"; only the kills label also gets DisplayKills.
		gui.killsText = Label("KillsText", gui.leftAnchor, "0").gameObject;
		gui.killsText.AddComponent<DisplayKills>();
		gui.waveText = Label("WaveText", gui.leftAnchor, "0").gameObject;
		gui.goldText = Label("GoldText", gui.rightAnchor, "0").gameObject;
		gui.medalsText = Label("MedalsText", gui.rightAnchor, "0").gameObject;
		gui.doubleDamageIndicator = Make("DoubleDamageIndicator", gui.rightAnchor);
		gui.invincibleIndicator = Make("InvincibleIndicator", gui.rightAnchor);
		gui.spreadShotIndicator = Make("SpreadShotIndicator", gui.rightAnchor);
		gui.homingMissileIndicator = Make("HomingMissileIndicator", gui.rightAnchor);

		// Banners, by WarningSplash's 1-based message id.
		GameObject warnings = Make("Warnings", gui.centerAnchor);
		gui.warningController = warnings.AddComponent<WarningSplash>();
		string[] signs = {"WarningBoss", "WarningKamikaze", "WarningWave", "WarningSpread",
			"WarningDoubleDamage", "WarningShield", "WarningMissile", "WarningMission"};
		gui.warningController.signs = new GameObject[signs.Length];
		for(int i = 0; i < signs.Length; i++)
		{
			gui.warningController.signs[i] = Hidden(signs[i], warnings);
		}

		// Controls: the stick (joypad control only) and the fire button.
		gui.joystickLeft = Make("JoystickLeft", gui.leftAnchor);
		gui.joystickLeft.AddComponent<UIJoystickButton>();
		gui.joystickRight = Make("FireButton", gui.rightAnchor);
		gui.joystickRight.AddComponent<FireButton>();

		// Consumables: the one equipped is shown at the start of a game.
		UILabel ammo = Label("AmmoText", gui.rightAnchor, "");
		ammo.gameObject.SetActive(false);
		gui.ammoText = ammo.gameObject;
		gui.btnBomb = Consumable<BtnBomb>("BtnBomb", gui.rightAnchor).gameObject;
		gui.btnBomb.GetComponent<BtnBomb>().ammoText = ammo;
		gui.btnRepair = Consumable<BtnRepair>("BtnRepair", gui.rightAnchor).gameObject;
		gui.btnRepair.GetComponent<BtnRepair>().ammoText = ammo;
		gui.btnFlare = Consumable<BtnFlare>("BtnFlare", gui.rightAnchor).gameObject;
		gui.btnFlare.GetComponent<BtnFlare>().ammoText = ammo;

		// Pause: the button, and the menu it opens.
		gui.btnPause = Broadcaster("Pause", gui.rightAnchor, "PauseButtonPress", true).gameObject;
		// The halo is a child of the pause button, so hiding the button also hides the halo.
		gui.buttonHalo = Make("ButtonHalo", gui.btnPause);
		gui.pauseMenu = Make("PauseMenu", gui.centerAnchor);
		Broadcaster("Resume", gui.pauseMenu, "PauseButtonPress", false);
		Broadcaster("Quit", gui.pauseMenu, "EndingGame", true);
		gui.pauseCalibrateText = Label("CalibrateText", gui.pauseMenu, "").gameObject;
		gui.pauseCalibrateButton = Make("CalibrateButton", gui.pauseMenu);
	}

	static GameObject Tutorial(string name, GameObject parent)
	{
		GameObject panel = Hidden(name, parent);
		panel.AddComponent<TutorialPanel>();
		return panel;
	}

	static T Consumable<T>(string name, GameObject parent) where T : MonoBehaviour
	{
		// Hidden and given an enabled BoxCollider, so once it is shown Program.Touch can reach it.
		GameObject button = Hidden(name, parent);
		button.AddComponent<BoxCollider>();
		return button.AddComponent<T>();
	}

	// ---------------------------------------------------------------- End

	static void End()
	{
		// Same place and tag as Game's camera.
		GameObject camera = Make("EndCamera", null, 0f, 1f, -12f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject plugins = Make("PluginsController", null);
		plugins.tag = "PluginsController";
		plugins.AddComponent<ChartboostController>();

		GameObject screen = Make("GameOver", null);
		GameOverController gameOver = screen.AddComponent<GameOverController>();
		// One wreck prefab per nation, from Prefabs' Dead fields; SlamSplash is the splash object.
		gameOver.deadUS = Prefabs.DeadUS;
		gameOver.deadRUS = Prefabs.DeadRUS;
		gameOver.deadUK = Prefabs.DeadUK;
		gameOver.deadFrench = Prefabs.DeadFrench;
		gameOver.deadKor = Prefabs.DeadKor;
		gameOver.splashObj = Prefabs.SlamSplash;
		gameOver.lblKills = Label("EndKills", screen, "");
		gameOver.lblWave = Label("EndWave", screen, "");
		gameOver.lblGold = Label("EndGold", screen, "");
		gameOver.lblMedals = Label("EndMedals", screen, "");
		gameOver.lblTotalGold = Label("EndTotalGold", screen, "");
		gameOver.lblRankTitle = Label("EndRankTitle", screen, "");
		gameOver.lblRank = Label("EndRank", screen, "");
		gameOver.lblRankProgession = Label("EndRankProgress", screen, "");
		// MainMenuButton broadcasts MainMenuButtonPress with true.
		gameOver.buttonMainMenu = Broadcaster("MainMenuButton", screen, "MainMenuButtonPress", true).gameObject;
		gameOver.buttonFacebook = Make("BtnFacebook", screen);
		gameOver.buttonTwitter = Make("BtnTwitter", screen);
		gameOver.MessagePanelObject = Make("MessagePanel", screen);

		// The reward offer: watch a video to continue, or not.
		gameOver.rewardVideoUI = Hidden("RewardOffer", screen);
		// The offer starts hidden. Its two buttons send their answers to the GameOver object,
		// which holds GameOverController.
		Sender("RewardAccept", gameOver.rewardVideoUI, screen, "OnRewardVideoAccept");
		Sender("RewardCancel", gameOver.rewardVideoUI, screen, "OnRewardVideoCancel");
	}
}
