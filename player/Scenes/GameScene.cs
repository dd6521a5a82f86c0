/*
 * Registers what a level needs and builds it on demand: sprite collections for the six maps,
 * Richie, the GUI, the pickups and the appliances, the prefab builders, and the GameScene builder.
 * The collections are kept in static fields that RegisterGameScene fills before it registers any
 * builder. Sprite, Part, Button and the prefab builders all read those fields, so none of them can
 * run before registration. BuildGameScene puts a camera, the HUD and menus from BuildGameGUI,
 * Richie and a disabled LevelLoader under one tagged root; most menu pieces are created hidden,
 * with their buttons disabled.
 */
using UnityEngine;

// The builder of "GameScene" (a level: LevelLoader makes the map when the loading screen enables it) and of the prefabs
// its scripts load: Resources "Prefabs/Orb", "Prefabs/Portal", "Prefabs/CloseButton" and the ten appliances.
public static partial class Scenes
{
	/// <summary>
	/// This is the orthographic half height, so the view is 1536 units tall; at the 960 x 640
	/// screen's 1.5 aspect it is 2304 wide, the width used by the maps' Background sprite and the
	/// dialog's fade collider.
	/// </summary>
	public const float GameCameraSize = 768f;

	/// <summary>
	/// Filled by RegisterGameScene and shared by every builder below; they stay null until it has
	/// run.
	/// </summary>
	static tk2dSpriteCollectionData s_GameGUIArt;
	static tk2dSpriteCollectionData s_RichieArt;
	static tk2dSpriteCollectionData s_ObjectsArt;
	static tk2dSpriteCollectionData s_ApplianceArt;

	/// <summary>
	/// Each name becomes a "-BODY" and a "-HAT" sprite in Richie's collection, 36 in all, which is
	/// what lets BuildRichie default to "UK-BODY" and "UK-HAT".
	/// </summary>
	static readonly string[] s_Costumes = { "BELGIUM", "BRAZIL", "CHINA", "CZECH", "FINLAND", "FRENCH", "GERMAN", "JAPAN", "NETHERLANDS",
		"SOUTH-AFRICA", "SOUTH-KOREA", "SPAIN", "SWEDEN", "SWITZERLAND", "TAIWAN", "UK", "UKRAINE", "USA" };

	static void RegisterGameScene()
	{
		// The maps' collections (BaseTileMap: index 0 the level's own, 1 generic props, 2 objects)
		foreach (string map in new string[] { "UK", "Netherlands", "Paris", "USA", "Germany", "China" })
		{
			if (map == "UK")
				MapArt(map, "Text-1", "Text-2", "Text-3");
			else
				MapArt(map);
		}
		// Not kept in a field: it is reached only through the resource path that Art.Collection
		// registers.
		Art.Collection("Generic", 200f, 100f, "Bush");
		s_ObjectsArt = Art.Collection("Objects", 100f, 100f, "Green-orb", "Blue-orb", "Orb-flash", "Portal");
		// Only the Portal's second bounds entry is replaced, from 100 x 100 to 100 x 300, matching
		// the trigger box BuildPortalPrefab gives it.
		s_ObjectsArt.spriteDefinitions[s_ObjectsArt.GetSpriteIdByName("Portal")].boundsData[1] = new Vector3(100f, 300f, 0f);	// a door Richie walks into, standing on the ground

		System.Collections.Generic.List<string> richie = new System.Collections.Generic.List<string> { "Body", "Head", "Balls", "Eyes-right", "Eyes-left",
			"Eyes-closed", "Hat", "Smile-open", "Smile-closed", "Foot", "Hand", "Shirt", "Shadow" };
		foreach (string costume in s_Costumes)
		{
			richie.Add(costume + "-BODY");
			richie.Add(costume + "-HAT");
		}
		s_RichieArt = Art.Collection("Richie", 120f, 120f, richie.ToArray());

		// Button looks up a "-down" twin for each sprite: Pause finds "Pause-down", while Box,
		// Facebook and Twitter have none and press with their up sprite.
		s_GameGUIArt = Art.Collection("GameGUI", 200f, 200f, "Left", "Left-down", "Right", "Right-down", "Jump", "Jump-down", "Pause", "Pause-down",
			"Button", "Button-down", "Close", "Close-down", "Sound-on", "Sound-off", "Box", "Score-back", "Info-back", "Info-orb", "Orb-light",
			"Orb-collected", "Battery-mid", "Battery-Green-Glow", "Battery-Red-Glow", "Line", "Facebook", "Twitter");

		// Each Appliance value adds six sprites: its name plus its eye, eye shut, mouth, mouth
		// closed and mouth sad variants. Together with the fixed Bulb face entries and the shared
		// "Part", these cover every name BuildAppliancePrefab and ApplianceFacialAnimations ask
		// for.
		System.Collections.Generic.List<string> appliances = new System.Collections.Generic.List<string> { "Bulb", "Bulb-off", "Bulb eyes",
			"Bulb eyes closed", "Bulb mouth", "Bulb mouth sad", "Phone eye closed", "TV eye shut", "Washing machine eye shut", "Part" };
		foreach (Appliance type in System.Enum.GetValues(typeof(Appliance)))
		{
			appliances.Add(type + "");
			appliances.Add(type + " eye");
			appliances.Add(type + " eye shut");
			appliances.Add(type + " mouth");
			appliances.Add(type + " mouth closed");
			appliances.Add(type + " mouth sad");
		}
		s_ApplianceArt = Art.Collection("Appliances", 160f, 160f, appliances.ToArray());

		// The Orb and Portal builders read s_ObjectsArt and the others read s_GameGUIArt or
		// s_ApplianceArt, all assigned above; the close button has no target and an empty message.
		EngineHost.BuildPrefab("Prefabs/Orb", BuildOrbPrefab);
		EngineHost.BuildPrefab("Prefabs/Portal", BuildPortalPrefab);
		EngineHost.BuildPrefab("Prefabs/CloseButton", delegate
		{
			GameObject close = new GameObject("CloseButton");
			Art.Button(close, s_GameGUIArt, "Close", "Close-down", null, "");
			return close;
		});
		foreach (Appliance type in System.Enum.GetValues(typeof(Appliance)))
		{
			// Every appliance but HairDryer gets a builder, so nothing here answers
			// "Prefabs/HairDryer".
			if (type != Appliance.HairDryer)
			{
				// Each iteration makes its own copy, so each delegate builds its own type whatever
				// foreach capture rule the language version applies.
				Appliance captured = type;
				EngineHost.BuildPrefab("Prefabs/" + type, delegate { return BuildAppliancePrefab(captured); });
			}
		}

		EngineHost.RegisterScene("GameScene", delegate { BuildGameScene(); });
	}

	// A map's own collection: backdrop, title, ground and platform sprites (and the UK's instruction texts).
	static void MapArt(string map, params string[] extra)
	{
		// The bounds are set by index, so the name order Background, Title, Ground, Platform is
		// fixed. Ground keeps the 256 x 240 default, and the UK's three extras become indices 4 to
		// 6 at 1200 x 400 each.
		tk2dSpriteCollectionData data = Art.Collection(map, 256f, 240f, "Background", "Title", "Ground", "Platform");
		data.spriteDefinitions[0].boundsData[1] = new Vector3(2304f, 600f, 0f);
		data.spriteDefinitions[1].boundsData[1] = new Vector3(800f, 200f, 0f);
		data.spriteDefinitions[3].boundsData[1] = new Vector3(192f, 40f, 0f);
		if (extra.Length > 0)
		{
			// Array.Resize swaps a longer copy in through the ref field and keeps the first four
			// definitions.
			System.Array.Resize(ref data.spriteDefinitions, 4 + extra.Length);
			for (int i = 0; i < extra.Length; ++i)
			{
				data.spriteDefinitions[4 + i] = new tk2dSpriteDefinition();
				data.spriteDefinitions[4 + i].name = extra[i];
				data.spriteDefinitions[4 + i].boundsData = new Vector3[] { Vector3.zero, new Vector3(1200f, 400f, 0f) };
			}
		}
	}

	// The GameScene as the loading screen finds it: camera, GUI, Richie, and the LevelLoader left disabled.
	public static GameObject BuildGameScene()
	{
		// The camera moves to z -1000, past the -100 that Art.Camera sets, so it stays behind the
		// GUI at z -300 and everything else while looking toward positive z.
		GameObject root = new GameObject("GameScene");
		root.tag = "GameScene";
		Camera camera = Art.Camera("Main Camera", root.transform, GameCameraSize);
		camera.transform.localPosition = new Vector3(0f, 0f, -1000f);
		BuildGameGUI(root.transform, camera);
		BuildRichie(root.transform);

		// Its SoundBox carries BackgroundMusic as the only music key.
		GameObject loader = Art.Node("LevelLoader", root.transform);
		loader.AddComponent<LevelLoader>().enabled = false;
		Sounds(loader.AddComponent<SoundBox>(), true, "BackgroundMusic");
		return root;
	}

	// Richie: his parts as RichiePart orders them (Body, Head, Balls, Eyes, Hat, Mouth, LeftFoot, LeftHand, RightFoot,
	// RightHand, Shirt), the controller (enabled by LevelLoader once the map is built), his face and his shadow.
	public static GameObject BuildRichie(Transform parent)
	{
		// Every part sits at its parent's origin. Body hangs under Richie, the face parts under
		// Head, and the feet, hands and Shirt under Body, created in the listed order. The costume
		// defaults to UK, and the Shadow, 130 below and 5 behind, carries no BaseCharacterPart.
		GameObject richie = Art.Node("Richie", parent, 0f, -270f, 0f);
		richie.tag = "Player";
		richie.AddComponent<Richie>();
		GameObject body = Part("Body", richie.transform, "Body");
		GameObject head = Part("Head", body.transform, "Head");
		Part("Balls", head.transform, "Balls");
		Part("Eyes", head.transform, "Eyes-right");
		Part("Hat", head.transform, "UK-HAT");
		Part("Mouth", head.transform, "Smile-open");
		Part("LeftFoot", body.transform, "Foot");
		Part("LeftHand", body.transform, "Hand");
		Part("RightFoot", body.transform, "Foot");
		Part("RightHand", body.transform, "Hand");
		Part("Shirt", body.transform, "UK-BODY");
		richie.AddComponent<RichieController>().enabled = false;
		richie.AddComponent<FacialAnimations>();
		Art.Sprite<tk2dSprite>(Art.Node("Shadow", richie.transform, 0f, -130f, 5f), s_RichieArt, "Shadow");
		return richie;
	}

	/// <summary>
	/// Each part is a child at the parent's origin with a sprite from Richie's collection and a
	/// BaseCharacterPart.
	/// </summary>
	static GameObject Part(string name, Transform parent, string sprite)
	{
		GameObject part = Art.Node(name, parent);
		Art.Sprite<tk2dSprite>(part, s_RichieArt, sprite);
		part.AddComponent<BaseCharacterPart>();
		return part;
	}

	#region The GUI

	// The level's HUD and menus (CustomGUI with every child it looks up), for GameScene and the mini games.
	public static CustomGUI BuildGameGUI(Transform parent, Camera camera)
	{
		// Placed at z -300, nearer the camera than the scene; every sound effect key gets a silent
		// clip.
		GameObject guiObject = Art.Node("GUI", parent, 0f, 0f, -300f);
		CustomGUI gui = guiObject.AddComponent<CustomGUI>();
		gui.sceneCamera = camera;
		Sounds(guiObject.AddComponent<SoundBox>(), false, "ButtonPressed", "EnemyDead", "EnemyJump", "Appliance-BulbOn", "RichieInjured1",
			"RichieInjured2", "RichieJump1", "RichieJump2", "RichieDead", "PointsIncreased", "PointsDecreased", "BlueOrbCollected",
			"GreenOrbCollected", "GreenOrbTopSpin", "TimerLow");
		Transform g = guiObject.transform;

		// Score and the info-orb slots
		Transform score = Art.Node("Score", g, -150f, 680f).transform;
		// ScoreNum is found through FindChild on the Back node just made. The HUD's info-orb slot
		// is the only one created shown; the end menus' copies start hidden.
		Sprite("Back", score, -500f, 0f, "Score-back", true);
		Text("ScoreNum", score.FindChild("Back"), 0f, 0f, "0", true);
		tk2dSprite infoBack = Sprite("InfoBack", score, 250f, 0f, "Info-back", true);
		infoBack.scale = new Vector3(3f, 0.6f, 1f);
		infoBack.gameObject.AddComponent<InfoOrbManager>();
		OrbSlot(Art.Node("InfoOrbs", infoBack.transform).transform, true);

		// Battery
		Transform battery = Art.Node("Battery", g, 1000f, 650f).transform;
		// The sprite scale of 0.3 x 0.01 and the transform's 1 x 45 multiply, making the bar 60
		// wide and 90 high out of its 200 x 200 box.
		tk2dSprite mid = Sprite("Mid", battery, 0f, 0f, "Battery-mid", true);
		mid.scale = new Vector3(0.3f, 0.01f, 1f);
		mid.cachedTransform.localScale = new Vector3(1f, 45f, 1f);
		Sprite("BatteryGlow", battery, 0f, 0f, "Battery-Green-Glow", false);

		// Controls
		Button("PauseButton", Art.Node("PauseBtnTrans", g, -1030f, 650f).transform, 0f, 0f, "Pause", guiObject, "PausePressed", true, null);
		// Left and Right sit 150 either side of RightLeftTrans at (-850, -620); they and Jump
		// carry no target and an empty message, unlike Pause.
		Transform rightLeft = Art.Node("RightLeftTrans", g, -850f, -620f).transform;
		Button("LeftButton", rightLeft, -150f, 0f, "Left", null, "", true, null);
		Button("RightButton", rightLeft, 150f, 0f, "Right", null, "", true, null);
		Button("JumpButton", g, 950f, -620f, "Jump", null, "", true, null);

		// The marquee message box and the info-orb popup (enabled when they have something to say)
		GameObject messageBox = Art.Node("MessageBox", g, 0f, 450f, -20f);
		// The five Line sprites are stacked at one spot and shown; the MarqueeText and MessageBox
		// scripts start disabled.
		foreach (string line in new string[] { "BG", "BotLine", "TopLine", "LeftLine", "RightLine" })
			Sprite(line, messageBox.transform, 0f, 0f, "Line", true);
		GameObject marquee = Art.Node("MarqueeText", messageBox.transform);
		Art.Text(marquee, "");
		marquee.AddComponent<MarqueeText>().enabled = false;
		messageBox.AddComponent<MessageBox>().enabled = false;

		// The popup's close button sends OrbInfoClosePressed to the popup itself rather than the
		// GUI; its box, fade, text and script all start off.
		GameObject popup = Art.Node("OrbPopup", g, 0f, 0f, -40f);
		Art.Sprite<tk2dSlicedSprite>(Art.Node("BGBox", popup.transform), s_GameGUIArt, "Box").cachedRenderer.enabled = false;
		Gradient("BGBoxFade", popup.transform);
		Button("CloseButton", popup.transform, -725f, 525f, "Close", popup, "OrbInfoClosePressed", false, null);
		Text("Text", popup.transform, 0f, 0f, "", false);
		popup.AddComponent<InfoOrbPopUp>().enabled = false;

		// Pause, settings, well done, game over, quit and the mini games' menus
		Transform menus = Art.Node("PauseMenus", g, 0f, 0f, -50f).transform;
		// Every menu below is a child of PauseMenus at z -50, beside this Fade, and is built
		// hidden because all its pieces pass shown false.
		Gradient("Fade", menus);
		MenuParts.SoundButton(menus, s_GameGUIArt, 1000f, 600f);

		Transform pause = Art.Node("Pause", menus).transform;
		Text("Title", pause, 0f, 500f, "Paused", false);
		Transform pauseBox = SlicedBox("PauseBox", pause, 0f, 0f);
		Button("QuitButton", pauseBox, 0f, -250f, "Button", guiObject, "QuitPressed", false, "Quit");
		Button("ResumeButton", pauseBox, 0f, 250f, "Button", guiObject, "ResumePressed", false, "Resume");
		Button("SettingsButton", pauseBox, 0f, 0f, "Button", guiObject, "SettingsPressed", false, "Settings");

		Transform settings = Art.Node("Settings", menus).AddComponent<SettingsMenu>().transform;	// SettingsMenu finds its sliders under SettingsBox/
		Text("Title", settings, 0f, 500f, "Settings", false);
		Transform settingsBox = SlicedBox("SettingsBox", settings, 0f, 0f);
		Text("EffectsVolText", settingsBox, -400f, 250f, "Effects", false);
		BuildVolumeSlider("EffectsVolSlider", settingsBox, 250f);
		Text("MusicVolText", settingsBox, -400f, 50f, "Music", false);
		BuildVolumeSlider("MusicVolSlider", settingsBox, 50f);
		Button("BackButton", settingsBox, -400f, -300f, "Button", guiObject, "SettingsBackPressed", false, "Back");
		Text("ResetGameText", settingsBox, -400f, -150f, "Reset game", false);
		Button("ResetButton", settingsBox, 400f, -150f, "Button", guiObject, "SettingsResetPressed", false, "Reset");
		// Nested in SettingsBox at z -10, so the confirmation lies in front of the settings
		// buttons it covers.
		Transform reset = Art.Node("ResetPopup", settingsBox, 0f, 0f, -10f).transform;
		Art.Sprite<tk2dSlicedSprite>(Art.Node("BGBox", reset), s_GameGUIArt, "Box").cachedRenderer.enabled = false;
		Gradient("BGBoxFade", reset);
		Button("NoButton", reset, -300f, -200f, "Button", guiObject, "SettingsResetNoPressed", false, "No");
		Text("ResetGameTitleText", reset, 0f, 200f, "Reset game", false);
		Text("ResetGameText", reset, 0f, 0f, "Are you sure?", false);
		Button("YesButton", reset, 300f, -200f, "Button", guiObject, "SettingsResetYesPressed", false, "Yes");

		// Names such as QuitButton, ScoreText and InfoOrbs recur under several menus, so a lookup
		// path has to include the menu to pick one.
		Transform wellDone = Art.Node("WellDone", menus).transform;
		Text("Title", wellDone, 0f, 550f, "Well done!", false);
		Transform wellDoneBox = SlicedBox("WellDoneBox", wellDone, 0f, 0f);
		Button("ContinueButton", wellDoneBox, 450f, -400f, "Button", guiObject, "ContinuePressed", false, "Continue");
		Button("PlayAgainButton", wellDoneBox, 0f, -400f, "Button", guiObject, "PlayAgainPressed", false, "Play again");
		Button("SubmitButton", wellDoneBox, -450f, -400f, "Button", guiObject, "SubmitPressed", false, "Submit");
		// This Quit sends QuitYesPressed straight away, without going through the Quit menu's
		// question.
		Button("QuitButton", wellDoneBox, -450f, -150f, "Button", guiObject, "QuitYesPressed", false, "Quit");
		Button("FacebookButton", wellDoneBox, 300f, -150f, "Facebook", guiObject, "FacebookPressed", false, null);
		Button("TwitterButton", wellDoneBox, 550f, -150f, "Twitter", guiObject, "TwitterPressed", false, null);
		Text("ScoreText", wellDoneBox, -200f, 300f, "Score", false);
		Text("ScoreNumText", wellDoneBox, 200f, 300f, "0", false);
		Text("HighScore", wellDoneBox, 0f, 200f, "New high score!", false);
		OrbSlot(Art.Node("InfoOrbs", Sprite("InfoBack", wellDoneBox, 0f, 50f, "Info-back", false).transform).transform, false);
		// Drawn at z -10 over the WellDone box. Its BGBox is a button sending
		// EnterNameTextPressed, and the NameText under it starts empty.
		Transform enterName = Art.Node("EnterName", wellDoneBox, 0f, 0f, -10f).transform;
		Gradient("Fade", enterName);
		Text("EnterNameText", enterName, 0f, 320f, "Enter your name (Max 4 characters)", false);
		tk2dButton nameBox = Button("BGBox", enterName, 0f, 100f, "Button", guiObject, "EnterNameTextPressed", false, null);
		Text("NameText", nameBox.transform, 0f, 0f, "", false);
		Button("AcceptButton", enterName, 275f, -150f, "Button", guiObject, "EnterNameAcceptPressed", false, "Accept");
		Button("CancelButton", enterName, -275f, -150f, "Button", guiObject, "EnterNameCancelPressed", false, "Cancel");

		Transform gameOver = Art.Node("GameOver", menus).transform;
		Text("Title", gameOver, 0f, 550f, "Game over", false);
		Transform gameOverBox = SlicedBox("GameOverBox", gameOver, 0f, 0f);
		Button("PlayAgainButton", gameOverBox, 300f, -400f, "Button", guiObject, "PlayAgainPressed", false, "Play again");
		Button("QuitButton", gameOverBox, -300f, -400f, "Button", guiObject, "QuitYesPressed", false, "Quit");
		Text("ScoreText", gameOverBox, -200f, 300f, "Score", false);
		Text("ScoreNumText", gameOverBox, 200f, 300f, "0", false);
		OrbSlot(Art.Node("InfoOrbs", Sprite("InfoBack", gameOverBox, 0f, 50f, "Info-back", false).transform).transform, false);

		Transform finalInfo = Art.Node("FinalLevelInfo", menus, 0f, 0f, -20f).transform;
		// The Fade here is a Box button with no target, its collider sized by the Box sprite's 200
		// x 200 bounds.
		Button("Fade", finalInfo, 0f, 0f, "Box", null, "", false, null);
		Text("Text", finalInfo, 0f, 0f, "You have completed every level!", false);

		Transform quit = Art.Node("Quit", menus, 0f, 0f, -10f).transform;
		Text("Title", quit, 0f, 500f, "Quit", false);
		Transform quitBox = SlicedBox("QuitBox", quit, 0f, 0f);
		Text("Text", quitBox, 0f, 200f, "Are you sure?", false);
		Button("YesButton", quitBox, 300f, -200f, "Button", guiObject, "QuitYesPressed", false, "Yes");
		Button("NoButton", quitBox, -300f, -200f, "Button", guiObject, "QuitNoPressed", false, "No");

		Transform miniWellDone = Art.Node("MinigameWellDone", menus).transform;
		Text("Title", miniWellDone, 0f, 550f, "Well done!", false);
		Transform miniWellDoneBox = SlicedBox("WellDoneBox", miniWellDone, 0f, 0f);
		Button("ContinueButton", miniWellDoneBox, 300f, -400f, "Button", guiObject, "ContinuePressed", false, "Continue");
		Button("PlayAgainButton", miniWellDoneBox, -300f, -400f, "Button", guiObject, "PlayAgainPressed", false, "Play again");
		Text("ScoreText", miniWellDoneBox, -200f, 300f, "Score", false);
		Text("ScoreNumText", miniWellDoneBox, 200f, 300f, "0", false);

		Transform miniGameOver = Art.Node("MinigameGameOver", menus).transform;
		Text("Title", miniGameOver, 0f, 550f, "Game over", false);
		Transform miniGameOverBox = SlicedBox("GameOverBox", miniGameOver, 0f, 0f);
		// Unlike the other end menus, this Play again sends PlayAgainPressedMinigame.
		Button("PlayAgainButton", miniGameOverBox, 300f, -400f, "Button", guiObject, "PlayAgainPressedMinigame", false, "Play again");
		Button("QuitButton", miniGameOverBox, -300f, -400f, "Button", guiObject, "QuitYesPressed", false, "Quit");
		Text("ScoreText", miniGameOverBox, -200f, 300f, "Score", false);
		Text("ScoreNumText", miniGameOverBox, 200f, 300f, "0", false);

		// The dialog is a sliced box itself, moved to z -30 ahead of the other menus, and its
		// fade's collider spans the whole 2304 x 1536 view. FindChild picks up the Fade that
		// Gradient just made.
		Transform dialog = SlicedBox("DialogBox", menus, 0f, 0f);
		dialog.localPosition = new Vector3(0f, 0f, -30f);
		Gradient("Fade", dialog).gameObject.AddComponent<BoxCollider>().size = new Vector3(2304f, 1536f, 20f);
		tk2dButton dialogButton = dialog.FindChild("Fade").gameObject.AddComponent<tk2dButton>();
		dialogButton.buttonUpSprite = dialogButton.buttonDownSprite = dialogButton.buttonPressedSprite = "";	// a fade: no sprite to swap
		dialogButton.enabled = false;
		Text("ScoreText", dialog, 0f, 0f, "", false);

		// The portal's question and the count down back from a mini game
		Transform portal = Art.Node("PortalMenu", g, 0f, 0f, -60f).transform;
		// The portal question and the resume countdown sit directly under the GUI at z -60,
		// outside PauseMenus; TimeText starts at 3.
		Art.Sprite<tk2dSlicedSprite>(Art.Node("BGBox", portal), s_GameGUIArt, "Box").cachedRenderer.enabled = false;
		Gradient("Fade", portal);
		Button("NoButton", portal, -300f, -200f, "Button", guiObject, "PortalNoPressed", false, "No");
		Text("PortalText", portal, 0f, 150f, "", false);
		Button("YesButton", portal, 300f, -200f, "Button", guiObject, "PortalYesPressed", false, "Yes");

		Transform resume = Art.Node("MinigameResume", g, 0f, 0f, -60f).transform;
		Gradient("Fade", resume);
		Art.Sprite<tk2dSlicedSprite>(Art.Node("BGBox", resume), s_GameGUIArt, "Box").cachedRenderer.enabled = false;
		Text("ResumeText", resume, 0f, 100f, "Resuming in", false);
		Text("TimeText", resume, 0f, -100f, "3", false);
		return gui;
	}

	// An info-orb slot as the HUD and the end menus copy it: InfoOrb with OrbLight and OrbCollected.
	static void OrbSlot(Transform infoOrbs, bool shown)
	{
		// A tk2d sprite's scale applies to its own mesh and is not inherited, so OrbLight and
		// OrbCollected need their own 0.4 to match InfoOrb; both always start hidden.
		tk2dSprite orb = Sprite("InfoOrb", infoOrbs, 0f, 0f, "Info-orb", shown);
		orb.scale = new Vector3(0.4f, 0.4f, 1f);
		Sprite("OrbLight", orb.transform, 0f, 0f, "Orb-light", false).scale = new Vector3(0.4f, 0.4f, 1f);
		Sprite("OrbCollected", orb.transform, 0f, 0f, "Orb-collected", false).scale = new Vector3(0.4f, 0.4f, 1f);
	}

	/// <summary>
	/// Always draws from the GUI collection; SHOWN sets only the renderer.
	/// </summary>
	static tk2dSprite Sprite(string name, Transform parent, float x, float y, string sprite, bool shown)
	{
		tk2dSprite s = Art.Sprite<tk2dSprite>(Art.Node(name, parent, x, y), s_GameGUIArt, sprite);
		s.cachedRenderer.enabled = shown;
		return s;
	}

	/// <summary>
	/// A fixed 600 x 400 box, hidden until its menu shows it.
	/// </summary>
	static Transform SlicedBox(string name, Transform parent, float x, float y)
	{
		tk2dSlicedSprite box = Art.Sprite<tk2dSlicedSprite>(Art.Node(name, parent, x, y), s_GameGUIArt, "Box");
		box.dimensions = new Vector2(600f, 400f);
		box.cachedRenderer.enabled = false;
		return box.transform;
	}

	static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text, bool shown)
	{
		tk2dTextMesh mesh = Art.Text(Art.Node(name, parent, x, y), text);
		mesh.cachedRenderer.enabled = shown;
		return mesh;
	}

	/// <summary>
	/// Placed at z 5 behind its siblings, scaled to 1152 x 768 (half the 2304 x 1536 view), and
	/// hidden.
	/// </summary>
	static FourVertexGradient Gradient(string name, Transform parent)
	{
		GameObject fade = Art.Node(name, parent, 0f, 0f, 5f);
		FourVertexGradient gradient = fade.AddComponent<FourVertexGradient>();
		fade.transform.localScale = new Vector3(1152f, GameCameraSize, 1f);
		fade.renderer.enabled = false;
		return gradient;
	}

	// A button that sends MESSAGE to TARGET; a hidden one is also disabled until its menu shows it. LABEL: a "Text" child.
	static tk2dButton Button(string name, Transform parent, float x, float y, string sprite, GameObject target, string message, bool shown, string label)
	{
		GameObject go = Art.Node(name, parent, x, y);
		// For example, "Pause" finds "Pause-down", while "Twitter" has no twin and uses itself for
		// both. The label's Text follows SHOWN, so a hidden button's label is hidden too.
		string down = s_GameGUIArt.TryGetSpriteIdByName(sprite + "-down", out int unused) ? sprite + "-down" : sprite;
		tk2dButton button = Art.Button(go, s_GameGUIArt, sprite, down, target, message);
		if (label != null)
			Text("Text", go.transform, 0f, 0f, label, shown);
		if (!shown)
		{
			go.renderer.enabled = false;
			button.enabled = false;
		}
		return button;
	}

	// A sound box holding a (silent) clip for each key, as music or as sound effects.
	static void Sounds(SoundBox box, bool music, params string[] keys)
	{
		// Keys and clips are appended in pairs, so index i of the keys matches index i of the
		// values.
		foreach (string key in keys)
		{
			(music ? box.musicKeys : box.soundEffectKeys).Add(key);
			(music ? box.musicVals : box.soundEffectVals).Add(new AudioClip());
		}
	}

	#endregion

	#region Prefabs

	// Orb: OrbSprite (seen by the camera) with its emitters and flash; a trigger on the layer Richie's ground checks skip.
	static GameObject BuildOrbPrefab()
	{
		// The trigger sphere's radius of 90 reaches past the 100 x 100 sprite. Both emitters have
		// their renderers off, the flash is hidden, and the orb starts as Blue-orb.
		GameObject orb = new GameObject("Orb");
		orb.layer = LayerMask.NameToLayer("OtherCollidable");
		SphereCollider sphere = orb.AddComponent<SphereCollider>();
		sphere.radius = 90f;
		sphere.isTrigger = true;
		orb.AddComponent<Orb>();
		GameObject sprite = Art.Node("OrbSprite", orb.transform);
		Art.Sprite<tk2dSprite>(sprite, s_ObjectsArt, "Blue-orb");
		sprite.AddComponent<OrbVisibilityChecker>();
		foreach (string emitter in new string[] { "OrbEmitter", "OrbTrailEmitter" })
		{
			GameObject e = Art.Node(emitter, sprite.transform);
			e.AddComponent<ParticleSystem>();
			e.AddComponent<ParticleSystemRenderer>().enabled = false;
		}
		Art.Sprite<tk2dSprite>(Art.Node("OrbFlash", sprite.transform), s_ObjectsArt, "Orb-flash").cachedRenderer.enabled = false;
		return orb;
	}

	static GameObject BuildPortalPrefab()
	{
		GameObject portal = new GameObject("Portal");
		portal.layer = LayerMask.NameToLayer("OtherCollidable");
		Art.Sprite<tk2dSprite>(portal, s_ObjectsArt, "Portal");
		Art.Box(portal, 100f, 300f, true);
		portal.AddComponent<Portal>();
		return portal;
	}

	// An appliance: tagged "Enemy", a solid box from its feet up, its parts as its <Type>Part enum names them.
	static GameObject BuildAppliancePrefab(Appliance type)
	{
		// The 150 x 160 box centred at y 80 runs from y 0 to 160, so the origin is the feet; every
		// part starts at (0, 80, -1).
		GameObject go = new GameObject(type.ToString());
		go.tag = "Enemy";
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(150f, 160f, 40f);
		box.center = new Vector3(0f, 80f, 0f);
		BaseAppliance appliance = go.AddComponent<BaseAppliance>();
		appliance.applianceType = type;

		// Needs an enum named after the type plus "Part" in Assembly-CSharp (Kettle reads
		// KettlePart), and a name equal to the type itself is skipped. Body takes the type's
		// sprite, names starting with Eye take its eye sprite, Mouth takes its mouth sprite and
		// the rest take "Part". A Bulb maps Body, Eyes and anything else to its own three sprites
		// instead.
		System.Type parts = System.Type.GetType(type + "Part, Assembly-CSharp");
		foreach (string part in System.Enum.GetNames(parts))
		{
			if (part == type.ToString())
				continue;
			GameObject p = Art.Node(part, go.transform, 0f, 80f, -1f);
			string sprite = part == "Body" ? type.ToString() : part.StartsWith("Eye") ? type + " eye" : part == "Mouth" ? type + " mouth" : "Part";
			if (type == Appliance.Bulb)
				sprite = part == "Body" ? "Bulb" : part == "Eyes" ? "Bulb eyes" : "Bulb mouth";
			Art.Sprite<tk2dSprite>(p, s_ApplianceArt, sprite);
			p.AddComponent<BaseCharacterPart>();
			// For a Bulb the root box shrinks to y 0 to 80, and the Body part at y 80 gets a box
			// from 80 to 160, so the two stack without overlapping.
			if (type == Appliance.Bulb && part == "Body")
			{
				// the glass: a collider of its own above the base's (one stomp meets one of them)
				Art.Box(p, 150f, 80f).center = new Vector3(0f, 40f, 0f);
				box.size = new Vector3(150f, 80f, 40f);
				box.center = new Vector3(0f, 40f, 0f);
			}
		}
		// Feet, where the part enum has them, drop to y 10.
		foreach (string foot in new string[] { "FootLeft", "FootRight" })
		{
			Transform f = go.transform.FindChild(foot);
			if (f != null)
				f.localPosition = new Vector3(0f, 10f, -1f);
		}

		// Every appliance gets the Bulb's two-eye names plus its own single-eye and mouth names,
		// such as "Kettle eye shut" and "Kettle mouth closed", all made by the collection loop.
		ApplianceFacialAnimations face = go.AddComponent<ApplianceFacialAnimations>();
		face.eyesOpen = "Bulb eyes";
		face.eyesClosed = "Bulb eyes closed";
		face.eyeOpen = type + " eye";
		face.eyeClosed = type + " eye shut";
		face.mouthOpen = type + " mouth";
		face.mouthClosed = type + " mouth closed";

		// The props that give the appliances their part poses
		switch (type)
		{
		// Only these eight types get a component; Bulb, HairDryer and any other type get none.
		case Appliance.Iron: go.AddComponent<Iron>(); break;
		case Appliance.Kettle: go.AddComponent<Kettle>(); break;
		case Appliance.Microwave: go.AddComponent<Microwave>(); break;
		case Appliance.Oven: go.AddComponent<Oven>(); break;
		case Appliance.Phone: go.AddComponent<Phone>(); break;
		case Appliance.Television: go.AddComponent<Television>(); break;
		case Appliance.Toaster: go.AddComponent<Toaster>(); break;
		case Appliance.WashingMachine: go.AddComponent<WashingMachine>(); break;
		}
		return go;
	}

	#endregion
}
