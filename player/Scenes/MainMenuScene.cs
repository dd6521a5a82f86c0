/*
 * Registers every menu scene factory with EngineHost and builds the main menu scene.
 * BuildMainMenuScene first makes the sound manager and the tagged menu-sounds box only when none
 * exist yet, then creates a root node with a default camera and a scene camera and hangs the main
 * menu and its four side screens (continue, info orbs, scores, settings) under it. Each Build
 * method returns the component it attached; scroll views, sliders, the earth and the template
 * buttons start disabled. Buttons given a target pass their menu's own GameObject and a method
 * name.
 */
using UnityEngine;

// MainMenuScene: the main menu (MainMenu, its earth, robot, orbs, flying objects and buttons), the Continue Game, Info Orbs,
// Scores and Settings screens it slides to, the sound manager with the menu sounds, and the camera.
public static partial class Scenes
{
	// The menus' scenes: main menu, the wipe between menus, world map, zone maps and the loading screen.
	static void RegisterMenus()
	{
		// These builders take no arguments, so the method groups are registered directly.
		EngineHost.RegisterScene("MainMenuScene", BuildMainMenuScene);
		EngineHost.RegisterScene("MenuTransition", BuildMenuTransitionScene);
		// Adds the world-map and continent scenes, as declared in LevelSelectScenes.
		RegisterLevelSelect();
		EngineHost.RegisterScene("LoadingScene", BuildLoadingScene);
	}

	static void BuildMainMenuScene()
	{
		// The sound manager and the menu sounds outlive the menu (it is destroyed on Play): a reload keeps the first ones.
		if (SoundManager.Current == null)
		{
			BuildSoundManager(null);
		}
		// The lookup uses the same tag that BuildMenuSounds sets; if the two strings differ, every
		// reload builds another box.
		if (GameObject.FindGameObjectWithTag("MenuSounds") == null)
		{
			BuildMenuSounds(null);
		}
		Transform root = new GameObject("MainMenuScene").transform;
		// The editor's default camera, which MainMenu.AppearAndEnable removes
		Art.Camera("DefaultCamera", root, MenuParts.ScreenHalfHeight);
		// Only the main menu receives this camera; the side screens are built without one.
		Camera sceneCamera = MenuParts.SceneCamera(root);
		BuildMainMenu(root, sceneCamera);
		BuildContinueGame(root);
		BuildInfoOrbs(root);
		BuildScores(root);
		BuildSettings(root);
	}

	public static SoundManager BuildSoundManager(Transform parent)
	{
		GameObject go = Art.Node("SoundManager", parent);
		// The AudioSource is added before the SoundManager, so it is already on the object when
		// the manager is attached.
		go.AddComponent<AudioSource>();
		return go.AddComponent<SoundManager>();
	}

	// The SoundBox tagged "MenuSounds" whose "ButtonPressed" sound every tk2dButton plays.
	public static SoundBox BuildMenuSounds(Transform parent)
	{
		GameObject go = Art.Node("MenuSounds", parent);
		go.tag = "MenuSounds";
		// Passes the button sound and no music, where the level select passes no button sound and
		// "BackgroundMusic".
		return MenuParts.Sounds(go, "ButtonPressed", null);
	}

	public static MainMenu BuildMainMenu(Transform parent, Camera sceneCamera)
	{
		tk2dSpriteCollectionData art = Art.Collection("MainMenu", 200f, 200f,
			"BG", "Left-hand", "Right-hand", "Head", "Logo", "Torso", "Green-planet", "Sun", "Earth", "Cloud-front", "Cloud-back",
			"Asteroid", "Satellite", "Shooting-star");
		tk2dSpriteCollectionData buttons = Art.Collection("MainMenuButtons", 160f, 100f,
			"Play-up", "Play-down", "Continue-up", "Continue-down", "Info-orbs-up", "Info-orbs-down", "Scores-up", "Scores-down",
			"Settings-up", "Settings-down", "Facebook-up", "Facebook-down", "Twitter-up", "Twitter-down", "Sponsor-up", "Sponsor-down",
			"Sound-off", "Sound-on");
		GameObject go = Art.Node("MainMenu", parent);
		Transform t = go.transform;
		MainMenu menu = go.AddComponent<MainMenu>();
		menu.sceneCamera = sceneCamera;

		// The background sits at local z 50, the largest z in the menu, beyond the flying-object
		// creator at 40.
		MenuParts.Sprite("BG", t, art, "BG", 0f, 0f).transform.localPosition = new Vector3(0f, 0f, 50f);
		// Both hands ride on one drifting node (amount 20), landing at x 350 and 850; the head
		// drifts on its own (30) and the torso does not drift.
		Transform bodyParts = Art.Node("BodyParts", t, 600f, -100f).transform;
		MenuParts.Drift(bodyParts.gameObject, 20f);
		MenuParts.Sprite("LeftHand", bodyParts, art, "Left-hand", -250f, 0f);
		MenuParts.Sprite("RightHand", bodyParts, art, "Right-hand", 250f, 0f);
		MenuParts.Drift(MenuParts.Sprite("Head", t, art, "Head", 600f, 250f).gameObject, 30f);
		MenuParts.Drift(MenuParts.Sprite("Logo", t, art, "Logo", -500f, 450f).gameObject, 15f);
		MenuParts.Sprite("Torso", t, art, "Torso", 600f, 0f);
		// The green planet and the sun turn with amounts 40 and 60.
		MenuParts.Turn(MenuParts.Sprite("GreenPlanet", t, art, "Green-planet", -1140f, 775f).gameObject, 40f);
		MenuParts.Turn(MenuParts.Sprite("Sun", t, art, "Sun", -750f, -325f).gameObject, 60f);

		MainMenuEarth earth = Art.Node("MainMenuEarth", t, 1035f, -400f).AddComponent<MainMenuEarth>();
		// Three durations are given; the earth starts disabled with the front cloud, the earth and
		// the back cloud as children in that order.
		earth.durations = new float[] { 20f, 30f, 25f };
		earth.enabled = false;
		MenuParts.Sprite("CloudFront", earth.transform, art, "Cloud-front", 0f, 0f);
		MenuParts.Sprite("Earth", earth.transform, art, "Earth", 0f, 0f);
		MenuParts.Sprite("CloudBack", earth.transform, art, "Cloud-back", 0f, 0f);

		// The asteroid sits at (-900, 600) under its own "Asteroids" node, with its emitter and
		// renderer switched off.
		GameObject asteroid = Art.Node("Asteroid", Art.Node("Asteroids", t).transform, -900f, 600f);
		asteroid.AddComponent<ParticleEmitter>().enabled = false;
		asteroid.AddComponent<ParticleRenderer>().enabled = false;

		Transform orbs = Art.Node("Orbs", t).transform;
		BuildMenuOrb("Orb1", orbs, -200f, 150f);
		BuildMenuOrb("Orb2", orbs, 250f, 400f);

		MainMenuBGObjectCreator creator = Art.Node("BGObjectCreator", t, 0f, 0f, 40f).AddComponent<MainMenuBGObjectCreator>();
		// The creator draws from the main menu's own art, so the Asteroid, Satellite and
		// Shooting-star sprite names below resolve in it.
		creator.spriteCollection = MenuParts.EditorCollection(art);
		creator.flyingObjects = new FlyingObject[] {
			MenuParts.Flying("Asteroid", 3, 10f, false, Vector2.zero, new Vector3(-1400f, 900f, 0f), new Vector3(1400f, 1000f, 0f), 1f, 3f),
			MenuParts.Flying("Satellite", 1, 14f, true, new Vector2(1f, -0.2f), new Vector3(-1500f, 200f, 0f), new Vector3(-1400f, 600f, 0f), 2f, 5f),
			MenuParts.Flying("Shooting-star", 1, 2f, true, new Vector2(-1f, -0.5f), new Vector3(800f, 700f, 0f), new Vector3(1300f, 900f, 0f), 3f, 6f) };

		// Each main button sends its named message to the menu's root object; Play's message is
		// "coPlayPressed".
		MenuParts.Button("PlayButton", t, buttons, "Play-up", "Play-down", 0f, -250f, go, "coPlayPressed");
		MenuParts.Button("ContinueButton", t, buttons, "Continue-up", "Continue-down", -450f, -250f, go, "ContinuePressed");
		MenuParts.Button("InfoOrbsButton", t, buttons, "Info-orbs-up", "Info-orbs-down", -400f, -500f, go, "InfoOrbsPressed");
		MenuParts.Button("ScoreButton", t, buttons, "Scores-up", "Scores-down", 0f, -550f, go, "ScorePressed");
		MenuParts.Button("SettingsButton", t, buttons, "Settings-up", "Settings-down", 400f, -500f, go, "SettingsPressed");
		Transform botLeft = Art.Node("BotLeftButtonTrans", t, -1000f, -650f).transform;
		MenuParts.Button("FacebookButton", botLeft, buttons, "Facebook-up", "Facebook-down", 0f, 0f, go, "FacebookButtonPressed");
		MenuParts.Button("TwitterButton", botLeft, buttons, "Twitter-up", "Twitter-down", 200f, 0f, go, "TwitterButtonPressed");
		// The sponsor button sits at (0, 0) inside its own node in the bottom-right corner.
		MenuParts.Button("NorranorButton", Art.Node("NorranorButtonTrans", t, 1000f, -650f).transform, buttons, "Sponsor-up", "Sponsor-down", 0f, 0f,
			go, "NorranorButtonPressed");
		MenuParts.SoundButton(t, buttons, 1000f, 650f);
		return menu;
	}

	// Orbs float by the robot (no score: they cannot be collected here).
	static Orb BuildMenuOrb(string name, Transform parent, float x, float y)
	{
		tk2dSpriteCollectionData art = Art.Collection("MenuOrbs", 180f, 180f, "Green-orb", "Blue-orb", "Orb-flash");
		GameObject go = Art.Node(name, parent, x, y);
		Orb orb = go.AddComponent<Orb>();
		orb.orbColour = OrbColour.Green;
		// A green orb that cannot be collected, for display only.
		orb.isCollectable = false;
		// The sprite gets its own child node, and the emitters and the flash hang under the
		// sprite's transform.
		tk2dSprite sprite = Art.Sprite<tk2dSprite>(Art.Node("OrbSprite", go.transform), art, "Green-orb");
		foreach (string emitter in new string[] { "OrbEmitter", "OrbTrailEmitter" })
		{
			GameObject e = Art.Node(emitter, sprite.transform);
			e.AddComponent<ParticleSystem>();
			// Each emitter's particle renderer is added switched off.
			e.AddComponent<ParticleSystemRenderer>().enabled = false;
		}
		MenuParts.Sprite("OrbFlash", sprite.transform, art, "Orb-flash", 0f, 0f);
		return orb;
	}

	public static ContinueGameMenu BuildContinueGame(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("SaveMenu", 1200f, 500f, "Save-box", "Name-box");
		tk2dSpriteCollectionData buttons = Art.Collection("SaveMenuButtons", 200f, 100f, "Delete-up", "Delete-down", "Menu-up", "Menu-down");
		GameObject go = Art.Node("ContinueGame", parent);
		ContinueGameMenu menu = go.AddComponent<ContinueGameMenu>();
		MenuParts.Button("MenuButton", Art.Node("MenuButtonTrans", go.transform, -1000f, 650f).transform, buttons, "Menu-up", "Menu-down", 0f, 0f);
		// The slot that Populate copies five times into the scroller
		Transform box = MenuParts.Sprite("SaveBox", go.transform, art, "Save-box", 0f, -2000f).transform;
		tk2dButton delete = MenuParts.Button("DeleteButton", box, buttons, "Delete-up", "Delete-down", 450f, -150f);
		MenuParts.Text("Text", delete.transform, "Delete", 0f, 0f);
		MenuParts.Text("LevelNameText", box, "", -300f, 150f);
		// The "Save" label is a child of the name box, so it moves with it.
		MenuParts.Text("Text", MenuParts.Sprite("SaveGameName", box, art, "Name-box", -300f, 0f).transform, "Save", 0f, 0f);
		MenuParts.Text("ScoreText", box, "0", 300f, 150f);
		tk2dScrollView scroller = Art.Node("SaveScroller", go.transform).AddComponent<tk2dScrollView>();
		scroller.horizontalScroll = true;
		scroller.ignoreScrollBounds = true;
		// Paging and the trigger distance are both 1400 across, so the 2800-wide area holds two
		// pages.
		scroller.pagingVals = new Vector2(1400f, 0f);
		scroller.triggerScrollDistance = new Vector2(1400f, 1f);
		MenuParts.ScrollArea(scroller, 2800f, 1000f);
		// The scroller stays off until the menu turns it on.
		scroller.enabled = false;
		return menu;
	}

	public static InfoOrbsMenu BuildInfoOrbs(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("InfoOrbs", 300f, 100f, "Info-orbs-title", "Popup-box", "Lock");
		tk2dSpriteCollectionData buttons = Art.Collection("InfoOrbsButtons", 160f, 100f, "Menu-up", "Menu-down", "Close-up", "Close-down");
		tk2dSpriteCollectionData facts = Art.Collection("InfoOrbFacts", 600f, 150f, "Info-button", "Info-button-locked");
		GameObject go = Art.Node("InfoOrbs", parent);
		InfoOrbsMenu menu = go.AddComponent<InfoOrbsMenu>();
		Transform t = go.transform;
		MenuParts.Sprite("Title", t, art, "Info-orbs-title", 0f, 650f);
		MenuParts.Button("MenuButton", Art.Node("MenuButtonTrans", t, -1000f, 650f).transform, buttons, "Menu-up", "Menu-down", 0f, 0f);
		tk2dScrollView view = Art.Node("ScrollView", t).AddComponent<tk2dScrollView>();
		view.verticalScroll = true;
		MenuParts.ScrollArea(view, 2000f, 1200f);
		view.enabled = false;
		// The first fact's button: the menu copies it for every fact
		GameObject fact = Art.Node("InfoOrbButton1", view.transform, 0f, 250f);
		// The template's sliced backing is hidden, its button shows "Info-button" in every state
		// and is off, and its collider box matches the 600 × 150 fact art.
		Art.Sprite<tk2dSlicedSprite>(fact, facts, "Info-button").renderer.enabled = false;
		Art.Box(fact, 600f, 150f);
		tk2dButton factButton = fact.AddComponent<tk2dButton>();
		factButton.buttonUpSprite = factButton.buttonDownSprite = factButton.buttonPressedSprite = "Info-button";
		factButton.enabled = false;
		fact.AddComponent<InfoOrbButton>();
		// Each fact starts as "???" with a lock at x 500.
		MenuParts.Text("Text", fact.transform, "???", 0f, 0f);
		MenuParts.Sprite("Lock", fact.transform, art, "Lock", 500f, 0f);
		Transform popup = Art.Node("OrbPopup", t, 0f, 0f, -20f).transform;
		// The fact popup sits at local z -20, in front of the list.
		MenuParts.Button("CloseButton", popup, buttons, "Close-up", "Close-down", 800f, 400f);
		MenuParts.Sliced("BGBox", popup, art, "Popup-box", 0f, 0f);
		MenuParts.Gradient("BGBoxFade", popup, 0f, 0f);
		MenuParts.Text("Text", popup, "", 0f, 0f);
		return menu;
	}

	public static ScoresMenu BuildScores(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("Scores", 300f, 100f, "Scores-title", "Scores-box");
		tk2dSpriteCollectionData buttons = Art.Collection("ScoresButtons", 160f, 100f, "Menu-up", "Menu-down");
		GameObject go = Art.Node("Scores", parent);
		ScoresMenu menu = go.AddComponent<ScoresMenu>();
		Transform t = go.transform;
		MenuParts.Sprite("Title", t, art, "Scores-title", 0f, 650f);
		MenuParts.Button("MenuButton", Art.Node("MenuButtonTrans", t, -1000f, 650f).transform, buttons, "Menu-up", "Menu-down", 0f, 0f);
		MenuParts.Sliced("BGBox", t, art, "Scores-box", 0f, 0f);
		MenuParts.Text("ScoresTitle", t, "Rank   Name   Score", 0f, 450f);
		Transform previous = Art.Node("PreviousScores", t).transform;
		// Rows run from y 320 (i = 1) down to -400 (i = 10) in 80-unit steps, names at x -300 and
		// scores at x 400, under the header at 450.
		for (int i = 1; i <= 10; ++i)
		{
			MenuParts.Text("PreviousScore" + i, previous, "", -300f, 400f - i * 80f);
			MenuParts.Text("Score" + i, previous, "", 400f, 400f - i * 80f);
		}
		return menu;
	}

	public static SettingsMenu BuildSettings(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("Settings", 300f, 100f, "Settings-title", "Settings-box", "Popup-box");
		tk2dSpriteCollectionData buttons = Art.Collection("SettingsButtons", 160f, 100f, "Menu-up", "Menu-down", "Reset-up", "Reset-down",
			"Yes-up", "Yes-down", "No-up", "No-down");
		GameObject go = Art.Node("Settings", parent);
		SettingsMenu menu = go.AddComponent<SettingsMenu>();
		Transform t = go.transform;
		MenuParts.Sprite("Title", t, art, "Settings-title", 0f, 650f);
		MenuParts.Button("MenuButton", Art.Node("MenuButtonTrans", t, -1000f, 650f).transform, buttons, "Menu-up", "Menu-down", 0f, 0f);
		MenuParts.Sliced("BGBox", t, art, "Settings-box", 0f, 0f);
		MenuParts.Text("MusicVolText", t, "Music Volume", -600f, 250f);
		MenuParts.Text("EffectsVolText", t, "Effects Volume", -600f, 0f);
		MenuParts.Text("ResetGameText", t, "Reset Game", -600f, -250f);
		// The sliders sit at the same heights as their labels (250 and 0); the reset button is at
		// -250.
		BuildVolumeSlider("MusicVolSlider", t, 250f);
		BuildVolumeSlider("EffectsVolSlider", t, 0f);
		MenuParts.Button("ResetButton", t, buttons, "Reset-up", "Reset-down", 0f, -250f, go, "ResetPressed");
		// The confirmation popup sits at local z -20; its backing and fade are added after its
		// texts and buttons.
		Transform popup = Art.Node("ResetPopup", t, 0f, 0f, -20f).transform;
		MenuParts.Text("ResetGameTitleText", popup, "Reset Game", 0f, 250f);
		MenuParts.Text("ResetGameText", popup, "All your progress will be lost. Are you sure?", 0f, 100f);
		MenuParts.Button("YesButton", popup, buttons, "Yes-up", "Yes-down", -250f, -150f, go, "YesPressed");
		MenuParts.Button("NoButton", popup, buttons, "No-up", "No-down", 250f, -150f, go, "NoPressed");
		MenuParts.Sliced("BGBox", popup, art, "Popup-box", 0f, 0f);
		MenuParts.Gradient("BGBoxFade", popup, 0f, 0f);
		return menu;
	}

	// A slider of ten 60-unit markers, 75 apart as tk2dSlider lays them out (a marker and a quarter), off until the settings
	// screen animates in.
	public const int VolumeMarkers = 10;

	static tk2dSlider BuildVolumeSlider(string name, Transform parent, float y)
	{
		tk2dSpriteCollectionData art = Art.Collection("Slider", 60f, 100f, "up_image", "down_image");
		GameObject go = Art.Node(name, parent, -100f, y);
		for (int i = 0; i < VolumeMarkers; ++i)
		{
			// Markers run from x 0 to 675 inside a node at x -100; the 75-unit step must follow 60
			// × (1 + spacingPercentOfWidth), or the sprites and the slider's layout fall out of
			// step.
			MenuParts.Sprite("Part" + i, go.transform, art, "up_image", i * 75f, 0f);
		}
		tk2dSlider slider = go.AddComponent<tk2dSlider>();
		slider.spriteCollectionData = art;
		slider.numberOfMarkers = VolumeMarkers;
		slider.spacingPercentOfWidth = 0.25f;
		// The slider stays off until the settings screen turns it on.
		slider.enabled = false;
		return slider;
	}
}
