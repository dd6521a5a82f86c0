/*
 * Drives the game's menu scenes through the engine host: each test starts the player or loads a
 * fresh set of scenes, then taps, drags or holds objects by hierarchy path, steps frames, and
 * checks renderers, sprite names, texts, button states, the save and player prefs. m_Log is the
 * shared record: StartPlayer fills it with the start's console output and then routes engine log
 * lines into it, and NoExceptions scans it at the end of most tests. StartGame or Load must run
 * before any lookup, since they build the scenes and reset the save held by SavedGameManager.Inst,
 * which the Save property always reads afresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so each test gets its own empty log.
	/// </summary>
	List<string> m_Log = new List<string>();

	// The player's start with FIRSTSCENE as the first scene of the build; what it prints, then the engine's log, kept in LOG.
	internal static void StartPlayer(List<string> log, string firstScene = "MainMenuScene")
	{
		// Everything Player.Start writes to the console is captured here rather than printed, so
		// it can be checked like engine log lines.
		StringWriter start = new StringWriter();
		TextWriter console = Console.Out;
		// The finally block puts the previous writer back even if the start throws, so later
		// console output is not left going into this writer.
		Console.SetOut(start);
		try
		{
			Player.Start(firstScene);
		}
		finally
		{
			Console.SetOut(console);
		}
		// Splitting on '\n' alone keeps any '\r' at line ends and leaves an empty last entry when
		// output ends with a newline. Neither affects the prefix check in NoExceptions.
		log.AddRange(start.ToString().Split('\n'));
		// Set only after the start has returned, so the log holds the start's output first and
		// engine lines after it.
		EngineHost.log = log.Add;
	}

	// The game as the player starts it: MenuTransition and MainMenuScene loaded, the main menu shown. The save holds only UK.
	void StartGame()
	{
		StartPlayer(m_Log);
		// The reset comes after the start, so the menu the start built came from the earlier save.
		// Save changes a test makes later only show on screens opened after them.
		SavedGameManager.Inst.ResetData();
	}

	// A fresh engine with SCENES loaded, as the menus load them, and their Start run. The save holds only UK.
	void Load(params string[] scenes)
	{
		// The log hook is set after the reset, so lines from the scenes loaded below land in
		// m_Log.
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		// Scenes are registered before any LoadScene by name. Load() with no scenes still gives a
		// fresh engine and a reset save.
		Scenes.RegisterAll();
		SavedGameManager.Inst.ResetData();
		foreach (string scene in scenes)
		{
			EngineHost.LoadScene(scene);
		}
		// One frame runs the Start of everything loaded above before the test looks at it.
		EngineHost.Frame();
	}

	void NoExceptions()
	{
		// Covers the whole log, including the output captured during the player's start.
		Assert.DoesNotContain(m_Log, line => line.StartsWith("Exception:"));
	}

	static void Tap(string path)
	{
		// Player.Tap reports whether the path resolved, and the message names the missing path.
		Assert.True(Player.Tap(path), path + " not found");
	}

	static T Find<T>(string path) where T : Component
	{
		GameObject go = GameObject.Find(path);
		// The assertion covers only the object. A missing component comes back as null and fails
		// at the caller's first use.
		Assert.True(go != null, path + " not found");
		return go.GetComponent<T>();
	}

	internal static string SpriteOf(string path)
	{
		tk2dBaseSprite sprite = Find<tk2dBaseSprite>(path);
		// Reads the name of the sprite definition at spriteId in the sprite's collection, so tests
		// compare art by name.
		return sprite.collection.spriteDefinitions[sprite.spriteId].name;
	}

	static bool Shown(string path)
	{
		// No existence check here: a missing path fails with a null reference instead of a named
		// message. Only the renderer's enabled flag counts; alpha is checked separately where it
		// matters.
		return GameObject.Find(path).renderer.enabled;
	}

	static string TextOf(string path)
	{
		return Find<tk2dTextMesh>(path).text;
	}

	static SaveGame Save
	{
		// Read each time, so it is the save left after ResetData.
		get { return SavedGameManager.Inst.currentSave; }
	}

	// M1 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M1_StartShowsTheMainMenuWithItsEarthFlyingObjectsAndSoundButton()
	{
		StartGame();
		const string menu = "MainMenuScene/MainMenu";
		foreach (string part in new[] { "BG", "Head", "Logo", "Torso", "BodyParts/LeftHand", "GreenPlanet", "Sun", "MainMenuEarth/Earth",
			"PlayButton", "ContinueButton", "InfoOrbsButton", "ScoreButton", "SettingsButton", "BotLeftButtonTrans/FacebookButton" })
		{
			// The part name is the failure message, so a hidden part is named.
			Assert.True(Shown(menu + "/" + part), part);
		}
		Assert.True(Find<tk2dButton>(menu + "/PlayButton").enabled);
		Assert.Equal("Sound-on", SpriteOf(menu + "/SoundButtonTrans/SoundButton"));
		Assert.True(Find<tk2dButton>(menu + "/SoundButtonTrans/SoundButton").isToggled);
		// The scene's default camera must be gone while Main Camera renders.
		Assert.Null(GameObject.Find("MainMenuScene/DefaultCamera"));
		Assert.True(Find<Camera>("MainMenuScene/Main Camera").enabled);

		// Those spawned at once fly on along their paths: not sent back to a spawn point while still shown
		Transform flying = GameObject.Find(menu + "/BGObjectCreator").transform;
		// Only children already rendered on the first frame are tracked as spawned at once.
		List<Transform> atOnce = flying.Cast<Transform>().Where(f => f.renderer.enabled).ToList();
		Assert.NotEmpty(atOnce);
		// Each frame compares a position with the one from the frame before. A step of 150 or more
		// in x plus y counts as a jump back to a spawn point. For example, 10 units a frame
		// passes, while a reset from x 900 to x -900 fails.
		for (int frame = 0; frame < 400; ++frame)
		{
			Dictionary<Transform, Vector3> was = atOnce.ToDictionary(f => f, f => f.localPosition);
			EngineHost.Frame();
			// Objects that hid drop out before the check, so one that finished its path and
			// respawned is not taken for a jump.
			atOnce.RemoveAll(f => !f.renderer.enabled);
			Assert.All(atOnce, f => Assert.True(Mathf.Abs(f.localPosition.x - was[f].x) + Mathf.Abs(f.localPosition.y - was[f].y) < 150f, f.name));
		}

		// Both rotations are sampled now and must differ after 60 frames, so the earth and the
		// green planet are still turning.
		Quaternion earth = GameObject.Find(menu + "/MainMenuEarth/Earth").transform.rotation;
		Vector3 planet = GameObject.Find(menu + "/GreenPlanet").transform.localRotation.eulerAngles;
		EngineHost.Frames(60);
		Assert.NotEqual(earth, GameObject.Find(menu + "/MainMenuEarth/Earth").transform.rotation);
		Assert.NotEqual(planet, GameObject.Find(menu + "/GreenPlanet").transform.localRotation.eulerAngles);
		int count = 0, shown = 0;
		foreach (Transform f in flying)
		{
			count++;
			shown += f.renderer.enabled ? 1 : 0;
		}
		// The creator owns exactly five flying objects, and at least one of them is on screen.
		Assert.Equal(5, count);
		Assert.True(shown > 0);

		// Off and on again: each flies once more
		MainMenuBGObjectCreator creator = flying.GetComponent<MainMenuBGObjectCreator>();
		// After 540 more frames the creator is switched off for one frame and on again, so its
		// disable and enable run in that order.
		EngineHost.Frames(540);
		creator.enabled = false;
		EngineHost.Frame();
		creator.enabled = true;
		// again[i] stays true once child i is rendered on any of the 900 frames. Children are
		// enumerated in the same order each frame, so each index keeps its object.
		bool[] again = new bool[count];
		for (int frame = 0; frame < 900; ++frame)
		{
			EngineHost.Frame();
			int i = 0;
			foreach (Transform f in flying)
			{
				again[i++] |= f.renderer.enabled;
			}
		}
		// Each of the five must have flown at least once after re-enabling.
		Assert.All(again, Assert.True);
		NoExceptions();
	}

	// M2 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M2_MainMenuButtonsOpenUrlsMuteSlideToASubMenuAndBackAndPlayLoadsTheWorldMap()
	{
		StartGame();
		const string menu = "MainMenuScene/MainMenu";
		Tap(menu + "/BotLeftButtonTrans/FacebookButton");
		Tap(menu + "/BotLeftButtonTrans/TwitterButton");
		Tap(menu + "/NorranorButtonTrans/NorranorButton");
		// The three taps must have opened their URLs in tap order within five frames.
		EngineHost.Frames(5);
		Assert.Equal(new[] { "http://en-gb.facebook.com/example.game", "https://twitter.com/#!/examplegroup", "http://www.sponsor.example/game/" },
			EngineHost.openedUrls);

		// Muting is persisted: the pref "sound_muted" becomes 1 and the button switches to its off
		// sprite.
		Tap(menu + "/SoundButtonTrans/SoundButton");
		EngineHost.Frames(5);
		Assert.True(SoundManager.Current.isMuted);
		Assert.Equal(1, PlayerPrefs.GetInt("sound_muted", 0));
		Assert.Equal("Sound-off", SpriteOf(menu + "/SoundButtonTrans/SoundButton"));

		// Settings: the buttons fade, the robot flies off, the earth rolls to the centre, the screen fades in
		Tap(menu + "/SettingsButton");
		// 130 frames cover the whole transition to the settings screen.
		EngineHost.Frames(130);
		Assert.False(Shown(menu + "/PlayButton"));
		Assert.False(Find<tk2dButton>(menu + "/PlayButton").enabled);
		Assert.False(Shown(menu + "/ContinueButton"));
		Assert.False(Find<tk2dButton>(menu + "/ContinueButton").enabled);
		// The torso's off-screen position and the earth at the origin are the transition's end
		// values.
		Assert.Equal(new Vector3(-2505f, 1200f, 0f), GameObject.Find(menu + "/Torso").transform.localPosition);
		Assert.Equal(Vector3.zero, GameObject.Find(menu + "/MainMenuEarth").transform.localPosition);
		Assert.True(Shown("MainMenuScene/Settings/Title"));
		Assert.Equal(1f, Find<tk2dSprite>("MainMenuScene/Settings/Title").color.a);
		Assert.True(Find<tk2dButton>("MainMenuScene/Settings/MenuButtonTrans/MenuButton").enabled);

		Tap("MainMenuScene/Settings/MenuButtonTrans/MenuButton");
		EngineHost.Frames(130);
		// The Menu button reverses the transition, and the earth returns to the position it
		// started from.
		Assert.False(Shown("MainMenuScene/Settings/Title"));
		Assert.True(Shown(menu + "/PlayButton"));
		Assert.True(Find<tk2dButton>(menu + "/PlayButton").enabled);
		Assert.Equal(new Vector3(1035f, -400f, 0f), GameObject.Find(menu + "/MainMenuEarth").transform.localPosition);
		// The orbs bob again
		Transform orb = GameObject.Find(menu + "/Orbs/Orb1/OrbSprite").transform;
		// The orb's y is sampled and must change within 10 frames.
		float orbY = orb.localPosition.y;
		EngineHost.Frames(10);
		Assert.NotEqual(orbY, orb.localPosition.y);

		// Play: the wipe covers the screen, the world map comes in, the main menu goes
		Tap(menu + "/PlayButton");
		// At 36 frames the wipe is checked at its covering x and Continue is already disabled. By
		// 86 frames the world map is loaded, the main menu destroyed, and the wipe at its end x
		// with its clouds hidden.
		EngineHost.Frames(36);
		Assert.Equal(-1350f, GameObject.Find("MenuTransition").transform.localPosition.x);
		Assert.False(Find<tk2dButton>(menu + "/ContinueButton").enabled);
		EngineHost.Frames(50);
		Assert.Contains("LevelSelect", EngineHost.loadedScenes);
		Assert.Null(GameObject.Find("MainMenuScene"));
		Assert.True(Shown("LevelSelect/Title"));
		Assert.Equal(-4500f, GameObject.Find("MenuTransition").transform.localPosition.x);
		Assert.False(Shown("MenuTransition/Clouds"));
		NoExceptions();
	}

	// M3 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M3_WorldMapShowsTheContinentsFromTheSaveAndPlayOpensTheZone()
	{
		StartGame();
		// China is unlocked with no score or orbs, and Asia is unlocked. With Europe open from the
		// reset, locks 1 and 5 show large unlocked padlocks.
		Save.SetDataForLevel(Level.China, 0, new bool[5], true);
		Save.UnlockLocation(WorldLocation.Asia);
		Tap("MainMenuScene/MainMenu/PlayButton");
		EngineHost.Frames(90);
		Assert.Equal("Zone 1: Europe", TextOf("LevelSelect/Info/InfoTitle"));
		Assert.Equal("Unlocked-padlock", SpriteOf("LevelSelect/Info/InfoLock"));
		// Lock i stands for zone i; zone 1 is Europe and zone 5 is Asia, as the titles in this
		// test show.
		Assert.Equal(new[] { "Large-Unlocked-padlock", "Locked-padlock", "Locked-padlock", "Locked-padlock", "Large-Unlocked-padlock" },
			new[] { 1, 2, 3, 4, 5 }.Select(i => SpriteOf("LevelSelect/World/Lock" + i)));
		Assert.True(Shown("LevelSelect/PlayButton"));

		// Right: North America, locked, no Play
		Tap("LevelSelect/RightButton");
		EngineHost.Frames(40);
		Assert.Equal("Zone 2: North America", TextOf("LevelSelect/Info/InfoTitle"));
		Assert.Equal("Locked-padlock", SpriteOf("LevelSelect/Info/InfoLock"));
		Assert.False(Shown("LevelSelect/PlayButton"));
		Assert.False(Find<tk2dButton>("LevelSelect/PlayButton").enabled);

		// Drag the glass over Asia, Play
		Assert.True(Player.Drag("LevelSelect/World/Lock5", 0f, 0f, 40));
		EngineHost.Frames(40);
		Assert.Equal("Zone 5: Asia", TextOf("LevelSelect/Info/InfoTitle"));
		Assert.True(Shown("LevelSelect/PlayButton"));
		Tap("LevelSelect/PlayButton");
		EngineHost.Frames(60);
		// Asia's Play loads LevelSelectZoneChina and the world map scene is destroyed.
		Assert.Contains("LevelSelectZoneChina", EngineHost.loadedScenes);
		Assert.Null(GameObject.Find("LevelSelect"));
		Assert.True(Shown("LevelSelectZoneChina/Asia/BG"));
		Assert.True(Shown("LevelSelectZoneChina/Asia/China/Flag"));
		NoExceptions();
	}

	[Fact]
	public void WorldMapPlayOnSouthAmericaOpensAZoneMap()
	{
		StartGame();
		// Only South America is unlocked here, and two Rights move from zone 1 to zone 3.
		Save.UnlockLocation(WorldLocation.SouthAmerica);
		Tap("MainMenuScene/MainMenu/PlayButton");
		EngineHost.Frames(90);
		Tap("LevelSelect/RightButton");
		EngineHost.Frames(40);
		Tap("LevelSelect/RightButton");
		EngineHost.Frames(40);
		Assert.Equal("Zone 3: South America", TextOf("LevelSelect/Info/InfoTitle"));
		Tap("LevelSelect/PlayButton");
		EngineHost.Frames(60);
		Assert.Null(GameObject.Find("LevelSelect"));
		// The zone that opens for zone 3 is checked through the LevelSelectZoneEurope scene.
		Assert.True(Shown("LevelSelectZoneEurope/Europe/BG"));
		NoExceptions();
	}

	// M4 -------------------------------------------------------------------------------------------------------------

	// The zone map as LevelSelectWorld.coSwapZone opens it.
	internal static void OpenZone(string scene, WorldLocation location)
	{
		// The frame after AppearAndEnable lets the zone map's update run before tests look at it.
		GameObject.Find(scene).GetComponent<LevelSelectZone>().AppearAndEnable(location);
		EngineHost.Frame();
	}

	[Fact]
	public void M4_ZoneMapShowsEachLevelFromTheSaveAndPlayYesOpensTheLoadingScreen()
	{
		// No main menu here: only the wipe and the zone scene, on a reset save.
		Load("MenuTransition", "LevelSelectZoneEurope");
		// UK has score 20000 and orbs 1 and 3. Netherlands is unlocked with nothing collected.
		Save.SetDataForLevel(Level.UK, 20000, new[] { true, false, true, false, false }, true);
		Save.SetDataForLevel(Level.Netherlands, 0, new bool[5], true);
		OpenZone("LevelSelectZoneEurope", WorldLocation.Europe);
		const string zone = "LevelSelectZoneEurope";
		Assert.True(Shown(zone + "/Title"));
		// A score of 20000 gives UK two of five stars. The later test shows 41000 gives five.
		Assert.Equal(new[] { "Hi-star", "Hi-star", "Lo-star", "Lo-star", "Lo-star" },
			new[] { 1, 2, 3, 4, 5 }.Select(i => SpriteOf(zone + "/Europe/UK/Flag/Star" + i)));
		// An unlocked level hides its lock and shows its flag. France, not unlocked, shows the
		// lock and hides the flag.
		Assert.False(Shown(zone + "/Europe/UK/Lock"));
		Assert.True(Shown(zone + "/Europe/Netherlands/Flag"));
		Assert.True(Shown(zone + "/Europe/France/Lock"));
		Assert.False(Shown(zone + "/Europe/France/Flag"));

		// A locked level's flag does nothing
		Tap(zone + "/Europe/France/Flag");
		EngineHost.Frames(5);
		Assert.False(Shown(zone + "/ZonePopup/BG"));

		Tap(zone + "/Europe/UK/Flag");
		EngineHost.Frames(5);
		Assert.Equal("Level 1: UK", TextOf(zone + "/ZonePopup/ZoneTitle"));
		Assert.Equal("British-flag", SpriteOf(zone + "/ZonePopup/Flag"));
		Assert.Equal("England-level-thumbnail", SpriteOf(zone + "/ZonePopup/Thumbnail"));
		Assert.Equal(new[] { "Hi-star", "Hi-star", "Lo-star", "Lo-star", "Lo-star" },
			new[] { 1, 2, 3, 4, 5 }.Select(i => SpriteOf(zone + "/ZonePopup/Stars/Star" + i)));
		// Orb sprites follow UK's collected flags: true at 1 and 3 gives Green-orb-hi there and
		// backing at 2, 4 and 5.
		Assert.Equal(new[] { "Green-orb-hi", "Orb-backing-lo", "Green-orb-hi", "Orb-backing-lo", "Orb-backing-lo" },
			new[] { 1, 2, 3, 4, 5 }.Select(i => SpriteOf(zone + "/ZonePopup/Orbs/Orb" + i)));
		// Other flags are disabled while the popup is open.
		Assert.False(Find<tk2dButton>(zone + "/Europe/Netherlands/Flag").enabled);

		// Play asks; No goes back to the level's popup; Play, Yes: the loading curtain drops and is told the level
		Tap(zone + "/ZonePopup/PlayButton");
		EngineHost.Frames(5);
		Assert.True(Shown(zone + "/PlayLevelPopup/YesButton"));
		Tap(zone + "/PlayLevelPopup/NoButton");
		EngineHost.Frames(5);
		Assert.False(Shown(zone + "/PlayLevelPopup/YesButton"));
		Assert.Equal("Level 1: UK", TextOf(zone + "/ZonePopup/ZoneTitle"));
		Tap(zone + "/ZonePopup/PlayButton");
		EngineHost.Frames(5);
		Tap(zone + "/PlayLevelPopup/YesButton");
		LoadingScreen loading = null;
		// Steps up to 100 frames and stops as soon as a LoadingScreen exists and has been told UK.
		// The checks below then decide the result.
		for (int i = 0; i < 100 && (loading == null || loading.levelToLoad != Level.UK); ++i)
		{
			EngineHost.Frame();
			GameObject go = GameObject.Find("LoadingScreen");
			loading = go == null ? null : go.GetComponent<LoadingScreen>();
		}
		Assert.Equal(Level.UK, loading.levelToLoad);
		// y 0 is the curtain fully down. The zone map and the wipe are already destroyed by then.
		Assert.Equal(0f, loading.transform.localPosition.y);
		Assert.Null(GameObject.Find(zone));
		Assert.Null(GameObject.Find("MenuTransition"));
		NoExceptions();
	}

	// M5 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M5_LoadingScreenDropsInThenLoadsTheMenusOrTheGameScene()
	{
		StartGame();
		// Back to the menus (a level's Quit): world map and wipe loaded, the world map's music, the curtain falls away
		EngineHost.LoadScene("LoadingScene");
		LoadingScreen loading = Find<LoadingScreen>("LoadingScreen");
		// 61 frames after AnimIn the curtain rests at y 0 with its own camera tagged MainCamera.
		loading.AnimIn();
		EngineHost.Frames(61);
		Assert.Equal(0f, loading.transform.localPosition.y);
		Assert.True(Shown("LoadingScreen/BG"));
		Assert.True(Find<Camera>("LoadingScreen/Main Camera").enabled);
		Assert.Equal("MainCamera", GameObject.Find("LoadingScreen/Main Camera").tag);
		// AnimOut(true) goes back to the menus rather than on to a level.
		loading.AnimOut(true);
		EngineHost.Frames(5);
		Assert.Contains("LevelSelect", EngineHost.loadedScenes);
		// Skip(2) passes over the start's own two loads, so only a MenuTransition loaded after
		// them counts.
		Assert.Contains("MenuTransition", EngineHost.loadedScenes.Skip(2));
		Assert.True(Shown("LevelSelect/Title"));
		Assert.False(Find<Camera>("LoadingScreen/Main Camera").enabled);
		EngineHost.Frames(100);
		// After 100 more frames the loading screen is gone. The playing clip must be the very
		// object the world map's SoundBox gives for "BackgroundMusic".
		Assert.Null(GameObject.Find("LoadingScreen"));
		Assert.Same(GameObject.Find("LevelSelect").GetComponent<SoundBox>().GetMusicForKey("BackgroundMusic"), SoundManager.Current.audio.clip);

		// On to a level: GameScene loaded and its LevelLoader (when the levels' scene is there) told the level
		EngineHost.LoadScene("LoadingScene");
		loading = Find<LoadingScreen>("LoadingScreen");
		loading.AnimIn();
		EngineHost.Frames(61);
		// levelToLoad is set once the curtain is down and before AnimOut(false) reads it.
		loading.levelToLoad = Level.Germany;
		loading.AnimOut(false);
		EngineHost.Frames(3);
		Assert.Contains("GameScene", EngineHost.loadedScenes);
		GameObject loader = GameObject.Find("GameScene/LevelLoader");
		// The loader is checked only when the levels' scene provides it.
		if (loader != null)
		{
			Assert.Equal(Level.Germany, loader.GetComponent<LevelLoader>().levelToLoad);
			Assert.True(loader.GetComponent<LevelLoader>().enabled);
		}
		// Only lines logged before GameScene was loaded are checked. If no line ends with that
		// text, FindIndex gives -1, Take(-1) yields nothing, and the check passes with nothing to
		// check.
		int gameScene = m_Log.FindIndex(line => line.EndsWith("scene GameScene"));
		Assert.DoesNotContain(m_Log.Take(gameScene), line => line.StartsWith("Exception:"));
	}

	// M6 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M6_InfoOrbsListsTheCollectedFactsShowsOneOnPressAndScrolls()
	{
		StartGame();
		// UK's first orb and Netherlands' second orb are collected.
		Save.SetDataForLevel(Level.UK, 0, new[] { true, false, false, false, false }, true);
		Save.SetDataForLevel(Level.Netherlands, 0, new[] { false, true, false, false, false }, true);
		Tap("MainMenuScene/MainMenu/InfoOrbsButton");
		EngineHost.Frames(130);
		const string list = "MainMenuScene/InfoOrbs/ScrollView/";
		InfoOrbsMenu menu = Find<InfoOrbsMenu>("MainMenuScene/InfoOrbs");
		// The list holds 30 buttons. UK's first orb maps to button 1 (fact 0) and Netherlands'
		// second orb to button 7 (fact 6); a fact not collected shows "???" and a lock, and its
		// button is disabled.
		Assert.Equal(30, menu.cachedInfoOrbButtons.Count);
		Assert.Equal(menu.cachedNuclearFacts[0], TextOf(list + "InfoOrbButton1/Text"));
		Assert.False(Shown(list + "InfoOrbButton1/Lock"));
		Assert.Equal("???", TextOf(list + "InfoOrbButton2/Text"));
		Assert.True(Shown(list + "InfoOrbButton2/Lock"));
		Assert.Equal(menu.cachedNuclearFacts[6], TextOf(list + "InfoOrbButton7/Text"));
		Assert.True(Find<tk2dButton>(list + "InfoOrbButton7").enabled);
		Assert.False(Find<tk2dButton>(list + "InfoOrbButton2").enabled);

		// The popup shows the pressed button's fact, and Close hides it again within 20 frames.
		Tap(list + "InfoOrbButton1");
		EngineHost.Frames(20);
		Assert.Equal(menu.cachedNuclearFacts[0], TextOf("MainMenuScene/InfoOrbs/OrbPopup/Text"));
		Assert.True(Shown("MainMenuScene/InfoOrbs/OrbPopup/BGBox"));
		Tap("MainMenuScene/InfoOrbs/OrbPopup/CloseButton");
		EngineHost.Frames(20);
		Assert.False(Shown("MainMenuScene/InfoOrbs/OrbPopup/BGBox"));

		// Drag the list up: it follows within its limits
		Assert.True(Player.Drag("MainMenuScene/InfoOrbs/ScrollView", 0f, 120f, 12));
		EngineHost.Frames(60);
		float y = GameObject.Find("MainMenuScene/InfoOrbs/ScrollView").transform.localPosition.y;
		Assert.InRange(y, 100f, menu.cachedScrollView.maxScrollVals.y);
		// Up again, then the same drag down: the fling travels as far down as up, back where the first one rested
		Assert.True(Player.Drag("MainMenuScene/InfoOrbs/ScrollView", 0f, 120f, 12));
		EngineHost.Frames(60);
		Assert.True(Player.Drag("MainMenuScene/InfoOrbs/ScrollView", 0f, -120f, 12));
		EngineHost.Frames(60);
		// Precision 0 rounds both values to whole units, so the down fling must end within
		// rounding of the first rest point.
		Assert.Equal(y, GameObject.Find("MainMenuScene/InfoOrbs/ScrollView").transform.localPosition.y, 0);
		NoExceptions();
	}

	// M7 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M7_ScoresChecksThenShowsTheTopScoresOfTheService()
	{
		StartGame();
		// Two scores are posted with empty callbacks. TopTen's callback fills top, which the loop
		// below reads after the screen has had 160 frames.
		Leaderboard.PostScore("ANN", 41000, s => { }, e => { });
		Leaderboard.PostScore("BOB", 38000, s => { }, e => { });
		LeaderboardScore[] top = null;
		Leaderboard.TopTen(s => top = s, e => { });
		Tap("MainMenuScene/MainMenu/ScoreButton");
		EngineHost.Frames(100);
		// After 100 frames row 5 still shows the waiting text.
		Assert.Equal("Checking Scores, \nPlease Wait...", TextOf("MainMenuScene/Scores/PreviousScores/PreviousScore5"));
		Assert.True(Shown("MainMenuScene/Scores/PreviousScores/PreviousScore5"));
		EngineHost.Frames(60);
		for (int i = 0; i < top.Length; ++i)
		{
			// Each row is rank, spaces, name, with score in its own text. Row 10 (i == 9) uses one
			// space fewer than the others.
			Assert.Equal(top[i].rank + (i == 9 ? "            " : "             ") + top[i].name, TextOf("MainMenuScene/Scores/PreviousScores/PreviousScore" + (i + 1)));
			Assert.Equal(top[i].score.ToString(), TextOf("MainMenuScene/Scores/PreviousScores/Score" + (i + 1)));
			Assert.True(Shown("MainMenuScene/Scores/PreviousScores/Score" + (i + 1)));
		}
		Assert.True(Shown("MainMenuScene/Scores/ScoresTitle"));
		NoExceptions();
	}

	// M8 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M8_SettingsSlidersSetTheVolumesAndResetYesClearsTheSave()
	{
		StartGame();
		// Netherlands is unlocked with 5000 points so the reset has something to clear.
		Save.SetDataForLevel(Level.Netherlands, 5000, new[] { true, true, false, false, false }, true);
		Tap("MainMenuScene/MainMenu/SettingsButton");
		EngineHost.Frames(130);
		const string settings = "MainMenuScene/Settings/";
		Assert.True(Shown(settings + "MusicVolSlider/Part0"));
		// Holding part k sets volume (k + 1) / 10: Part4 gives music 0.5 and Part1 gives effects
		// 0.2. Music volume also reaches the playing audio source.
		Assert.True(Player.Hold(settings + "MusicVolSlider/Part4", 5));
		Assert.True(Player.Hold(settings + "EffectsVolSlider/Part1", 5));
		Assert.Equal(0.5f, SoundManager.Current.musicVolume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("music_volume", 0f));
		Assert.Equal(0.5f, SoundManager.Current.audio.volume);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("sound_effect_volume", 0f));
		// Parts up to and including the held one show down_image, later ones up_image.
		Assert.Equal("down_image", SpriteOf(settings + "MusicVolSlider/Part4"));
		Assert.Equal("up_image", SpriteOf(settings + "MusicVolSlider/Part5"));

		Tap(settings + "ResetButton");
		EngineHost.Frames(20);
		Assert.True(Shown(settings + "ResetPopup/YesButton"));
		Tap(settings + "ResetPopup/YesButton");
		EngineHost.Frames(20);
		Assert.False(Shown(settings + "ResetPopup/YesButton"));
		// Reset Yes relocks Netherlands and zeroes its stored score, but UK stays unlocked and the
		// Reset button works again.
		Assert.False(Save.GetDataForLevel(Level.Netherlands).levelUnlocked);
		Assert.Equal(0, PlayerPrefs.GetInt("SaveGame_Level_Netherlands_Score", -1));
		Assert.True(Save.GetDataForLevel(Level.UK).levelUnlocked);
		Assert.True(Find<tk2dButton>(settings + "ResetButton").enabled);
		NoExceptions();
	}

	// M9 -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void M9_ContinueGameAnimatesInItsSaveSlotsAndMenuGoesBack()
	{
		StartGame();
		Tap("MainMenuScene/MainMenu/ContinueButton");
		EngineHost.Frames(130);
		List<string> names = new List<string>();
		// Each save slot must be shown at full alpha with a working Delete button, and the slots
		// hold the five fixed names in order.
		foreach (Transform slot in GameObject.Find("MainMenuScene/ContinueGame/SaveScroller").transform)
		{
			names.Add(slot.FindChild("LevelNameText").GetComponent<tk2dTextMesh>().text);
			Assert.True(slot.renderer.enabled);
			Assert.Equal(1f, slot.GetComponent<tk2dSprite>().color.a);
			Assert.True(slot.FindChild("DeleteButton").GetComponent<tk2dButton>().enabled);
		}
		Assert.Equal(new[] { "RAWR1", "BLA", "POSAKDASD", "LFDSJF", "ASDLKAJSD" }, names);
		// While the slots are up, the main menu's Play is disabled and Continue hidden.
		Assert.False(Find<tk2dButton>("MainMenuScene/MainMenu/PlayButton").enabled);
		Assert.False(Shown("MainMenuScene/MainMenu/ContinueButton"));

		// Menu: the slots fade out, the robot comes back and the main menu's buttons work again; Continue shows new slots
		Tap("MainMenuScene/ContinueGame/MenuButtonTrans/MenuButton");
		EngineHost.Frames(130);
		Assert.False(Shown("MainMenuScene/ContinueGame/MenuButtonTrans/MenuButton"));
		// Menu hides every sprite under the scroller and brings the torso back to its home
		// position.
		Assert.All(GameObject.Find("MainMenuScene/ContinueGame/SaveScroller").transform.GetComponentsInChildren<tk2dSprite>(), slot => Assert.False(slot.renderer.enabled));
		Assert.Equal(new Vector3(600f, 0f, 0f), GameObject.Find("MainMenuScene/MainMenu/Torso").transform.localPosition);
		Assert.True(Shown("MainMenuScene/MainMenu/ContinueButton"));
		Assert.True(Find<tk2dButton>("MainMenuScene/MainMenu/PlayButton").enabled);
		Tap("MainMenuScene/MainMenu/ContinueButton");
		EngineHost.Frames(130);
		// A second Continue must show all the slots' sprites again, not leave them hidden from the
		// first exit.
		tk2dSprite[] shown = GameObject.Find("MainMenuScene/ContinueGame/SaveScroller").transform.GetComponentsInChildren<tk2dSprite>();
		Assert.Equal(15, shown.Length); // five slots, each its box, Delete button and name box
		Assert.All(shown, slot => Assert.True(slot.renderer.enabled));
		NoExceptions();
	}

	// Rules and branches ---------------------------------------------------------------------------------------------

	[Fact]
	public void WorldMapButtonsStayOffWhileItLeaves()
	{
		StartGame();
		Tap("MainMenuScene/MainMenu/PlayButton");
		EngineHost.Frames(90);
		// Play: the wipe runs once, a second press does not start it again
		Tap("LevelSelect/PlayButton");
		EngineHost.Frames(10);
		Assert.False(Find<tk2dButton>("LevelSelect/PlayButton").enabled);
		float wipe = GameObject.Find("MenuTransition").transform.localPosition.x;
		Tap("LevelSelect/PlayButton");
		// A second tap must leave the wipe still moving to smaller x rather than restarting it.
		Assert.True(GameObject.Find("MenuTransition").transform.localPosition.x < wipe);
		EngineHost.Frames(60);
		// The zone scene is loaded exactly once despite the two taps.
		Assert.Equal(1, EngineHost.loadedScenes.Count(scene => scene == "LevelSelectZoneEurope"));
		NoExceptions();
	}

	[Fact]
	public void WorldMapMenuGoesBackToTheMainMenuAndZoneBackToTheWorldMap()
	{
		StartGame();
		Tap("MainMenuScene/MainMenu/PlayButton");
		EngineHost.Frames(90);
		Tap("LevelSelect/MenuButtonTrans/MenuButton");
		EngineHost.Frames(10);
		Assert.False(Find<tk2dButton>("LevelSelect/PlayButton").enabled);
		EngineHost.Frames(80);
		// MainMenuScene is loaded twice: once at the start and once on this return.
		Assert.Equal(2, EngineHost.loadedScenes.Count(scene => scene == "MainMenuScene"));
		Assert.Null(GameObject.Find("LevelSelect"));
		Assert.True(Shown("MainMenuScene/MainMenu/PlayButton"));
		Assert.True(Find<tk2dButton>("MainMenuScene/MainMenu/PlayButton").enabled);
		Assert.True(Find<Camera>("MainMenuScene/Main Camera").enabled);
		// the sound manager and the menu sounds are the first ones
		Assert.Single(GameObject.FindGameObjectsWithTag("MenuSounds"));
		Assert.Single(UnityEngine.Object.FindSceneObjectsOfType(typeof(SoundManager)));

		// A fresh engine with the USA zone open. Back leads to the world map, which shows zone 1
		// whatever zone was left.
		Load("MenuTransition", "LevelSelectZoneUSA");
		OpenZone("LevelSelectZoneUSA", WorldLocation.NorthAmerica);
		Tap("LevelSelectZoneUSA/BackButtonTrans/BackButton");
		EngineHost.Frames(90);
		Assert.Contains("LevelSelect", EngineHost.loadedScenes);
		Assert.Null(GameObject.Find("LevelSelectZoneUSA"));
		Assert.True(Shown("LevelSelect/Title"));
		Assert.Equal("Zone 1: Europe", TextOf("LevelSelect/Info/InfoTitle"));
		NoExceptions();
	}

	[Fact]
	public void ZoneMapDisappearHidesWhatItsAppearShowed()
	{
		// Only the zone scene is loaded, so nothing else can hide its parts.
		Load("LevelSelectZoneEurope");
		LevelSelectZone zone = Find<LevelSelectZone>("LevelSelectZoneEurope");
		zone.AppearAndEnable(WorldLocation.Europe);
		EngineHost.Frame();
		zone.DisappearAndDisable(WorldLocation.Europe);
		EngineHost.Frame();
		Assert.False(Shown("LevelSelectZoneEurope/Title"));
		Assert.False(Shown("LevelSelectZoneEurope/Europe/BG"));
		Assert.False(Shown("LevelSelectZoneEurope/BackButtonTrans/BackButton"));
		// GameObject.Find returns only active objects, so the UK area must be inactive or
		// destroyed after DisappearAndDisable.
		Assert.Null(GameObject.Find("LevelSelectZoneEurope/Europe/UK"));
		Assert.False(zone.appeared);
		NoExceptions();
	}

	[Fact]
	public void ContinentsAndLevelsUnlockInTheOrderOfTheSave()
	{
		Load();
		// UK to France done: USA and North America next; Germany still locked
		Save.GetNextLevelAndUnlock(Level.UK);
		Save.GetNextLevelAndUnlock(Level.Netherlands);
		Save.GetNextLevelAndUnlock(Level.France);
		Save.SetDataForLevel(Level.UK, 41000, new bool[5], true);
		EngineHost.LoadScene("LevelSelect");
		EngineHost.Frame();
		// Locks 1 and 2, Europe and North America, are open; the rest stay locked.
		Assert.Equal(new[] { "Large-Unlocked-padlock", "Large-Unlocked-padlock", "Locked-padlock", "Locked-padlock", "Locked-padlock" },
			new[] { 1, 2, 3, 4, 5 }.Select(i => SpriteOf("LevelSelect/World/Lock" + i)));

		EngineHost.LoadScene("LevelSelectZoneUSA");
		EngineHost.LoadScene("LevelSelectZoneEurope");
		EngineHost.Frame();
		OpenZone("LevelSelectZoneUSA", WorldLocation.NorthAmerica);
		OpenZone("LevelSelectZoneEurope", WorldLocation.Europe);
		Assert.True(Shown("LevelSelectZoneUSA/USA/USA/Flag"));
		Assert.True(Shown("LevelSelectZoneEurope/Europe/France/Flag"));
		Assert.True(Shown("LevelSelectZoneEurope/Europe/Germany/Lock"));
		// Germany, after USA in the order, stays locked and its flag does not respond.
		Assert.False(Find<tk2dButton>("LevelSelectZoneEurope/Europe/Germany/Flag").enabled);
		// Stars: the level's score in blue orbs (1000 each) out of its blue orbs, in fifths
		Assert.Equal(5, Find<ZoneArea>("LevelSelectZoneEurope/Europe/UK").numStars);
		Assert.Equal(0, Find<ZoneArea>("LevelSelectZoneEurope/Europe/France").numStars);
		NoExceptions();
	}

	// Each volume set with a slider shows on the slider the next time the menu is loaded.
	[Fact]
	public void SettingsSliderShowsTheVolumeItSet()
	{
		StartGame();
		// Holding part m sets music to (m + 1) / 10: 0 gives 0.1, 2 gives 0.3, and 6 gives 0.7.
		foreach (int marker in new[] { 0, 2, 6 })
		{
			Tap("MainMenuScene/MainMenu/SettingsButton");
			EngineHost.Frames(130);
			Assert.True(Player.Hold("MainMenuScene/Settings/MusicVolSlider/Part" + marker, 5));
			Assert.Equal((marker + 1) / 10f, SoundManager.Current.musicVolume);
			// Back to the main menu as the world map's Menu does: a new MainMenuScene
			UnityEngine.Object.Destroy(GameObject.Find("MainMenuScene"));
			EngineHost.Frame();
			EngineHost.LoadScene("MainMenuScene");
			EngineHost.Frame();
			GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().AppearAndEnable();
			// For marker 2, parts 0 to 2 show down_image and the rest up_image, read back in the
			// newly loaded menu.
			for (int i = 0; i < Scenes.VolumeMarkers; ++i)
			{
				Assert.Equal(i <= marker ? "down_image" : "up_image", SpriteOf("MainMenuScene/Settings/MusicVolSlider/Part" + i));
			}
		}
		NoExceptions();
	}

	[Fact]
	public void ScoresShowTheServicesError()
	{
		StartGame();
		Tap("MainMenuScene/MainMenu/ScoreButton");
		EngineHost.Frames(110);
		// The error is delivered by message once the screen has waited 110 frames. After 60 more,
		// row 5 shows the error text at full alpha.
		GameObject.Find("MainMenuScene/Scores").SendMessage("GetScoresError", "Could not reach the score server");
		EngineHost.Frames(60);
		Assert.Equal("Could not reach the score server", TextOf("MainMenuScene/Scores/PreviousScores/PreviousScore5"));
		Assert.Equal(1f, Find<tk2dTextMesh>("MainMenuScene/Scores/PreviousScores/PreviousScore5").color.a);
		NoExceptions();
	}
}
