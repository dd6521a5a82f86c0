/*
 * Plays the seven mini games end to end on a simulated engine host and checks their HUD, scores,
 * timers, orbs and scene changes. Each test resets the host, captures its log and registers the
 * scenes. It then loads a scene and steps it frame by frame, feeding mouse presses on buttons'
 * screen points or phone tilt, and asserts on component state. Enter starts a mini game from its
 * loading scene with a given score, orb flags and battery. The G1 tests reach the same loader
 * through a real level's portal and check that these values go to the run and come back to the
 * level. The shared helpers read HUD menus by fixed part indices and follow orbs through their
 * collected and disappeared events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Mini games G1-G7: a level's portal hands the level to MiniGameLoader (<Game>Loading), which loads <Game> and starts its master;
// the mini game's HUD (CustomGUI in mini-game mode) ends it and goes back to GameScene, where the level resumes at the portal.
public class MiniGameTests
{
	/// <summary>
	/// Holds every line the engine host logs. xUnit builds a new instance for each test, so the
	/// list starts empty for each one.
	/// </summary>
	List<string> m_Log = new List<string>();

	/// <summary>
	/// Resets the host first, so no objects or scenes from an earlier test remain. The log is then
	/// routed into m_Log before the scenes register, so anything logged during registration is
	/// captured too.
	/// </summary>
	void Begin()
	{
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		Scenes.RegisterAll();
	}

	/// <summary>
	/// Fails the test if any logged line starts with "Exception:". Only lines logged after Begin
	/// installed the hook are seen.
	/// </summary>
	void NoExceptions()
	{
		Assert.DoesNotContain(m_Log, line => line.StartsWith("Exception:"));
	}

	// GAME as Portal.coLoadMiniGame starts it (a level with SCORE, one of five info orbs and BATTERY), run until its master starts.
	GameObject Enter(string game, int score = 5000, float battery = 0.5f)
	{
		// Begin wipes the host, so Enter has to be the first step of a test that uses it.
		Begin();
		EngineHost.LoadScene(game + "Loading");
		// The loader sits on the root named "<game>LoadingScene". Its fields are written in the
		// same frame as AnimIn, before any frame runs, so they are in place once the loader goes
		// on.
		MiniGameLoader loader = GameObject.Find(game + "LoadingScene").GetComponent<MiniGameLoader>();
		loader.AnimIn();
		loader.currentScore = score;
		// Only the first of the five info orbs is marked collected.
		loader.collectedGreenOrbs = new bool[] { true, false, false, false, false };
		loader.batteryPercentage = battery;
		// Steps at most 400 frames and stops as soon as the master is enabled. The assertion below
		// fails the test if the cap came first.
		for (int i = 0; i < 400 && !Started(game); i++)
			EngineHost.Frame();
		Assert.True(Started(game));
		return GameObject.Find(game + "Scene");
	}

	/// <summary>
	/// True only once the "&lt;game&gt;Scene" root exists and its MiniGameMaster is enabled. A
	/// loaded root whose master is still disabled counts as not started.
	/// </summary>
	static bool Started(string game)
	{
		GameObject root = GameObject.Find(game + "Scene");
		return root != null && root.GetComponent<MiniGameMaster>().enabled;
	}

	/// <summary>
	/// The mini game's HUD may sit anywhere under the root, so it is searched among all children.
	/// </summary>
	static CustomGUI Gui(GameObject root)
	{
		return root.transform.GetComponentInChildren<CustomGUI>();
	}

	static bool WellDoneShown(CustomGUI gui)
	{
		// The well-done menu counts as shown when the button of its part at index 3 is enabled.
		// GameOverShown reads the same index of the game-over menu.
		return gui.cachedMinigameWellDoneMenu[3].cachedButton.enabled;
	}

	static bool GameOverShown(CustomGUI gui)
	{
		return gui.cachedMinigameGameOverMenu[3].cachedButton.enabled;
	}

	static void Press(GameObject button, bool down)
	{
		// Only moves the simulated mouse and sets its button state. No frame runs here, so the
		// press acts on the next frame.
		EngineHost.SetMouse(EngineHost.ScreenPointOf(button), down);
	}

	// A tap: down for a frame, then up.
	static void Tap(GameObject target)
	{
		// The button is held through one frame and released through the next, so a tap costs two
		// frames.
		Press(target, true);
		EngineHost.Frame();
		Press(target, false);
		EngineHost.Frame();
	}

	// A tap on a HUD button, and the frames its press takes to answer (its scale pop).
	static void TapButton(GameObject button)
	{
		Tap(button);
		// Six more frames follow the tap, so a button tap takes eight frames in all.
		EngineHost.Frames(6);
	}

	static IEnumerable<Orb> Orbs()
	{
		// Searches the loaded scenes again on each call, so the result includes orbs spawned since
		// the last call and leaves out destroyed ones.
		return UnityEngine.Object.FindSceneObjectsOfType(typeof(Orb)).Cast<Orb>();
	}

	// The orbs a mini game sends, as they come and go.
	class OrbWatch
	{
		/// <summary>
		/// Every orb seen so far, in the order first found. An orb stays in the list after it is
		/// destroyed.
		/// </summary>
		public List<Orb> sent = new List<Orb>();
		/// <summary>
		/// Counts OrbCollectedEvent firings. gone counts OrbDisappearedEvent firings.
		/// </summary>
		public int collected;
		public int gone;
		/// <summary>
		/// The highest number of orbs that were collectable at the same moment, over all Update
		/// calls.
		/// </summary>
		public int mostInPlay;

		/// <summary>
		/// Must run every frame: an orb that appears and vanishes between two calls is never seen,
		/// and events it fires before it is found are not counted. Handlers are attached once per
		/// orb, because only orbs not yet in sent get them.
		/// </summary>
		public void Update()
		{
			foreach (Orb orb in Orbs().Where(o => !sent.Contains(o)))
			{
				sent.Add(orb);
				orb.OrbCollectedEvent += o => collected++;
				orb.OrbDisappearedEvent += o => gone++;
			}
			// Counts only orbs with isCollectable set. For example, one collectable orb plus one
			// that has stopped being collectable counts as 1.
			mostInPlay = Math.Max(mostInPlay, Orbs().Count(o => o.isCollectable));
		}
	}

	#region G1 Portal and mini-game transition

	const string LevelGUI = "GameScene/GUI/";

	/// <summary>
	/// Looks up GameScene again on every read, so it still works after the level scene is unloaded
	/// and loaded again. While GameScene is absent, Find returns null and the GetComponent call
	/// throws.
	/// </summary>
	static CustomGUI LevelGui
	{
		get { return GameObject.Find("GameScene/GUI").GetComponent<CustomGUI>(); }
	}

	// LEVEL as the loading screen starts it, run right (closing the facts its green orbs bring, jumping its gap) until its portal asks.
	void RunToItsPortal(Level level)
	{
		Begin();
		// Saved data is reset and the pref is written before StartLevel, so both are in place when
		// the level starts.
		SavedGameManager.Inst.ResetData();
		PlayerPrefs.SetInt("ShownFirstInstructions", 1);
		LevelTests.StartLevel(level);
		LevelTests.WithoutAppliances(BaseTileMap.currentMap);	// none stands in his way
		// Holds the level's right button for up to 1200 frames and stops early once the portal
		// menu part at index 5 has its button enabled.
		LevelTests.Run(LevelGUI + "RightLeftTrans/RightButton", 1200, true, () => LevelGui.cachedPortalMenu[5].cachedButton.enabled);
		// After ten more frames, the prompt must still be up.
		EngineHost.Frames(10);
		Assert.True(LevelGui.cachedPortalMenu[5].cachedButton.enabled);
	}

	// Yes: the Underground's loader drops over the level, loads the run and starts it with the level's score, orbs and battery.
	GameObject SayYesToThePortal(out int score, out float battery, out bool[] orbs, out Vector3 cells)
	{
		// The level's score, battery, orb flags and map offset are read before Yes is tapped,
		// because GameScene is unloaded once the run loads. The flags are cloned so that later
		// writes to the level's array leave the snapshot unchanged.
		CustomGUI level = LevelGui;
		Assert.Equal("Would you like to play the\n'Underground' minigame?", level.cachedPortalMenu[4].cachedText.text);
		score = level.scoreForCurrentScene;
		battery = level.batteryPercentage;
		orbs = (bool[])level.cachedInfoOrbManager.orbCollected.Clone();
		// The map's scroll offset. Vector3 is a struct, so this is a copy.
		cells = BaseTileMap.currentMap.cachedCells.localPosition;
		Assert.True(Player.Tap(LevelGUI + "PortalMenu/YesButton"));
		// Up to 400 frames for the loader to drop over the level, load the Underground and enable
		// its master.
		for (int i = 0; i < 400 && !Started("Underground"); i++)
			EngineHost.Frame();
		Assert.True(Started("Underground"));
		return GameObject.Find("UndergroundScene");
	}

	// Runs until the level's countdown back from the mini game is over.
	static void ComeBackToTheLevel()
	{
		// Waits up to 300 frames for GameScene to be back and for the resume countdown renderer at
		// index 2 to show. GameScene is checked first, since LevelGui throws while it is missing.
		for (int i = 0; i < 300 && (GameObject.Find("GameScene") == null || !LevelGui.cachedResumeMinigame[2].cachedRenderer.enabled); i++)
			EngineHost.Frame();
		Assert.True(LevelGui.cachedResumeMinigame[2].cachedRenderer.enabled);
		// The countdown reads "3" when it first shows.
		Assert.Equal("3", LevelGui.cachedResumeTimeText.text);
		// Waits for the countdown to hide again. The right button must then be usable once more.
		for (int i = 0; i < 300 && LevelGui.cachedResumeMinigame[2].cachedRenderer.enabled; i++)
			EngineHost.Frame();
		Assert.False(LevelGui.cachedResumeMinigame[2].cachedRenderer.enabled);
		Assert.True(LevelGui.cachedRightButton.enabled);
	}

	[Fact]
	public void G1_YesAtTheUKPortalPlaysTheUndergroundRunAndContinueResumesTheLevelThereWithTheRunsScore()
	{
		RunToItsPortal(Level.UK);
		int score;
		float battery;
		bool[] orbs;
		Vector3 cells;
		GameObject run = SayYesToThePortal(out score, out battery, out orbs, out cells);
		// loadedScenes records every scene load in order, with the loader scene between the level
		// and the run.
		Assert.Equal(new[] { "GameScene", "UndergroundLoading", "Underground" }, EngineHost.loadedScenes);
		// Neither the level's root nor the loader's root survives once the run starts.
		Assert.Null(GameObject.Find("GameScene"));
		Assert.Null(GameObject.Find("UndergroundLoadingScene"));
		// The run's data manager carries the level, its score, battery, orb flags and map offset.
		MiniGameDataManager data = run.GetComponent<MiniGameDataManager>();
		Assert.Equal(Level.UK, data.previousLevel);
		Assert.Equal(score, data.currentScore);
		Assert.Equal(battery, data.batteryPercentage);
		Assert.Equal(orbs, data.collectedGreenOrbs);
		Assert.Equal(cells, data.levelPosition);
		Assert.Equal(score.ToString(), Gui(run).cachedScoreNum.text);
		Assert.Equal(battery, Gui(run).batteryPercentage);

		// the run, jumped well, ends well; Continue takes its orbs' score back to the level
		RunUnderground(run, true, 2400, () => WellDoneShown(Gui(run)));
		Assert.True(WellDoneShown(Gui(run)));
		// The run's own score, kept apart from the score carried in. G2 shows 1000 per caught orb,
		// so at least 1000 means at least one orb.
		int won = Gui(run).scoreForCurrentScene;
		Assert.True(won >= 1000);
		// The battery at the end of the run, which the level must take over unchanged.
		float charged = Gui(run).batteryPercentage;
		Assert.True(Player.Tap("UndergroundScene/GUI/PauseMenus/MinigameWellDone/WellDoneBox/ContinueButton"));
		ComeBackToTheLevel();
		// Continue goes back through the loading scene, so five loads in all.
		Assert.Equal(new[] { "GameScene", "UndergroundLoading", "Underground", "UndergroundLoading", "GameScene" }, EngineHost.loadedScenes);
		Assert.Null(GameObject.Find("UndergroundScene"));
		Assert.Equal(Level.UK, LevelGui.level);
		// The level adds the run's score to its own. For example, a level score of 4200 and two
		// caught orbs (2000) show "6200".
		Assert.Equal((score + won).ToString(), LevelGui.cachedScoreNum.text);
		Assert.Equal(score + won, LevelGui.scoreForCurrentScene);
		Assert.Equal(charged, LevelGui.batteryPercentage);
		Assert.Equal(orbs, LevelGui.cachedInfoOrbManager.orbCollected);
		// Only x is compared, rounded to one decimal place.
		Assert.Equal(cells.x, BaseTileMap.currentMap.cachedCells.localPosition.x, 1);
		Portal portal;
		Assert.True(BaseTileMap.currentMap.TryFindPortal(out portal));
		// The portal's collider is off when the level resumes there.
		Assert.False(portal.cachedCollider.enabled);

		// and the level goes on
		Assert.True(Player.Hold(LevelGUI + "RightLeftTrans/RightButton", 30));
		// Richie running right scrolls the map left, so its x must fall by more than 100.
		Assert.True(BaseTileMap.currentMap.cachedCells.localPosition.x < cells.x - 100f);
		NoExceptions();
	}

	[Fact]
	public void G1_QuitAfterAGameOverResumesTheLevelWithTheScoreAndOrbsItHadAtThePortal_AndAfterATouchRichieLandsThere()
	{
		RunToItsPortal(Level.Germany);
		int score;
		float battery;
		bool[] orbs;
		Vector3 cells;
		GameObject run = SayYesToThePortal(out score, out battery, out orbs, out cells);
		// Without jumping, the run is given up to 900 frames to end in game over.
		RunUnderground(run, false, 900, () => GameOverShown(Gui(run)));
		Assert.True(GameOverShown(Gui(run)));
		// The game-over total, in the menu part at index 8, is the carried score alone. The run's
		// orbs add nothing to it.
		Assert.Equal(score.ToString(), Gui(run).cachedMinigameGameOverMenu[8].cachedText.text);
		float charge = Gui(run).batteryPercentage;	// the level's, and an orb's for each caught before he was pushed off
		// The battery is not below what it came in with.
		Assert.True(charge >= battery);
		Assert.True(Player.Tap("UndergroundScene/GUI/PauseMenus/MinigameGameOver/GameOverBox/QuitButton"));
		ComeBackToTheLevel();
		Assert.Equal(score.ToString(), LevelGui.cachedScoreNum.text);
		Assert.Equal(score, LevelGui.scoreForCurrentScene);
		Assert.Equal(charge, LevelGui.batteryPercentage);
		Assert.Equal(orbs, LevelGui.cachedInfoOrbManager.orbCollected);
		Assert.Equal(cells.x, BaseTileMap.currentMap.cachedCells.localPosition.x, 1);

		// Germany's map is built there with a gap column first (BaseTileMap.minY); an oven hops at him and throws him back onto the ground
		RichieController richie = GameObject.Find("GameScene/Richie").GetComponent<RichieController>();
		// An oven is put on the ground 300 to Richie's right.
		LevelTests.SpawnOnGround(Appliance.Oven, richie.transform.position.x + 300f);
		// Waits up to 120 frames for his animation index to reach 9, then requires that he is
		// falling.
		for (int i = 0; i < 120 && richie.currentAnimation != 9; i++)
			EngineHost.Frame();
		Assert.True(richie.isFalling);
		for (int i = 0; i < 150 && richie.isFalling; i++)
			EngineHost.Frame();
		Assert.False(richie.isFalling);
		// Once he has landed, the map's y matches the stored offset, so he is back at the height
		// the level had at the portal.
		Assert.Equal(cells.y, BaseTileMap.currentMap.cachedCells.localPosition.y, 1);
		// After 60 more frames, holding right must scroll the map again.
		EngineHost.Frames(60);
		float x = BaseTileMap.currentMap.cachedCells.localPosition.x;
		Assert.True(Player.Hold(LevelGUI + "RightLeftTrans/RightButton", 30));
		Assert.True(BaseTileMap.currentMap.cachedCells.localPosition.x < x - 100f);
		NoExceptions();
	}

	#endregion

	#region G2 Underground run

	// Runs the Underground for up to FRAMES frames until UNTIL holds; JUMP: taps Jump as each obstacle comes up to Richie.
	static OrbWatch RunUnderground(GameObject root, bool jump, int frames, Func<bool> until)
	{
		Transform richie = root.transform.Find("Richie");
		GameObject jumpButton = Gui(root).cachedJumpButton.gameObject;
		// The obstacles are read once. Children added to World/Obstacles later are not looked at.
		Transform[] obstacles = root.transform.Find("World/Obstacles").Cast<Transform>().ToArray();
		OrbWatch watch = new OrbWatch();
		bool down = false;
		for (int i = 0; i < frames && !until(); i++)
		{
			// The gap is the obstacle's x minus 100, minus Richie's x plus 105, and Jump is
			// pressed when 0 < gap < 200. With Richie at 0, an obstacle at 300 gives 95 (near),
			// one at 205 gives 0 (not near) and one at 405 gives 200 (not near).
			bool near = obstacles.Any(o => o.position.x - 100f - (richie.position.x + 105f) is > 0f and < 200f);
			// Jump alternates between press and release. A pressed frame is always followed by a
			// release, so the button is never held for two frames, and a new press only starts
			// from up.
			if (down)
				Press(jumpButton, down = false);
			else if (jump && near)
				Press(jumpButton, down = true);
			EngineHost.Frame();
			// The watch is updated after each frame so that it sees orbs spawned in that frame.
			watch.Update();
		}
		return watch;
	}

	[Fact]
	public void G2_JumpingTheObstaclesRichieCatchesOrbsAndTheFifthOrbEndsTheRunWell()
	{
		GameObject root = Enter("Underground");
		CustomGUI gui = Gui(root);
		Transform richie = root.transform.Find("Richie");
		OrbWatch orbs = RunUnderground(root, true, 2400, () => WellDoneShown(gui));
		Assert.True(WellDoneShown(gui));
		// Richie stays at x 0. The world moves past him.
		Assert.Equal(0f, richie.position.x);

		// five orbs, one after the other; the last one (caught or gone) ends the run
		Assert.Equal(5, orbs.sent.Count);
		// A mostInPlay of 1 means no two orbs were ever collectable at once: each comes after the
		// last one is caught or gone.
		Assert.Equal(1, orbs.mostInPlay);
		Assert.True(orbs.sent[4].isFinalOrb);
		Assert.True(orbs.collected >= 1);
		Assert.Equal(5, orbs.collected + orbs.gone);
		// OrbMover.welldone is static, so it outlives the scene. G2_PushedOff sets it before its
		// run.
		Assert.True(OrbMover.welldone);
		Assert.False(richie.GetComponent<UndergroundController>().enabled);
		// 1000 per caught orb. Three caught orbs give 3000.
		Assert.Equal(1000 * orbs.collected, gui.scoreForCurrentScene);
		// The HUD counts up to the total over time, so the test waits 120 frames. Three orbs show
		// 5000 + 3000 = "8000".
		EngineHost.Frames(120);
		Assert.Equal((5000 + 1000 * orbs.collected).ToString(), gui.cachedScoreNum.text);
		Assert.Equal((5000 + 1000 * orbs.collected).ToString(), gui.cachedMinigameWellDoneMenu[8].cachedText.text);
		NoExceptions();
	}

	[Fact]
	public void G2_PushedOffTheLeftTheRunIsOverEvenAfterAnEarlierRunEndedWell()
	{
		// A true flag left over from an earlier run, set before Enter. The push-off must still end
		// this run in game over.
		OrbMover.welldone = true;	// an earlier run's
		GameObject root = Enter("Underground", 3000);
		CustomGUI gui = Gui(root);
		Transform richie = root.transform.Find("Richie");
		RunUnderground(root, false, 900, () => GameOverShown(gui));
		Assert.True(GameOverShown(gui));
		// Without jumps, Richie is pushed left past local x -1152.
		Assert.True(richie.localPosition.x < -1152f);
		Assert.False(richie.GetComponent<UndergroundController>().enabled);
		Assert.True(gui.isPaused);
		// The score of 3000 given to Enter is shown unchanged.
		Assert.Equal("3000", gui.cachedScoreNum.text);
		Assert.Equal("3000", gui.cachedMinigameGameOverMenu[8].cachedText.text);

		// Play again: the run again, with the level's score
		Assert.True(Player.Tap("UndergroundScene/GUI/PauseMenus/MinigameGameOver/GameOverBox/PlayAgainButton"));
		// Waits for a new root, because the old root's master was already started. The wait ends
		// when the found root is a different object and its master is enabled.
		for (int i = 0; i < 400 && !(Started("Underground") && GameObject.Find("UndergroundScene") != root); i++)
			EngineHost.Frame();
		GameObject again = GameObject.Find("UndergroundScene");
		Assert.NotSame(root, again);
		// Play again passes the same carried score of 3000 to the new run.
		Assert.Equal(3000, again.GetComponent<MiniGameDataManager>().currentScore);
		Assert.Equal("3000", Gui(again).cachedScoreNum.text);
		Assert.False(GameOverShown(Gui(again)));
		NoExceptions();
	}

	[Fact]
	public void G2_ARepeatorOfOneObjectBringsItBackEachTimeItPassesItsMinimum()
	{
		GameObject root = Enter("Underground");
		ObjectRepeator repeator = new GameObject("Lamps").AddComponent<ObjectRepeator>();
		repeator.transform.parent = root.transform.Find("World");
		Transform lamp = new GameObject("Lamp").transform;
		lamp.parent = repeator.transform;
		// A single object to tile, so each repeat moves the same lamp.
		repeator.objectsToTile = new Transform[] { lamp };	// one object to tile
		repeator.distanceBetweenObjects = 1000f;
		// The lamp moves left at 1000 per second toward the minimum of -500. Over 100 frames
		// exactly two repeats are expected, and afterwards the lamp must be above the minimum.
		repeator.moveSpeed = -1000f;
		repeator.minimumValue = -500f;
		int repeats = 0;
		repeator.Repeated += r => repeats++;
		EngineHost.Frames(100);
		Assert.Equal(2, repeats);
		Assert.True(lamp.localPosition.x > repeator.minimumValue);
		NoExceptions();
	}

	#endregion

	#region G3 Cheese maze

	// Tilts the phone with the player's "tilt X Y Z" (as Input.acceleration) for FRAMES frames; the maze is played with the phone held at z -0.4.
	static void Tilt(float x, float y, float z, int frames)
	{
		// InvariantCulture keeps the decimal point a dot on any machine culture, giving for
		// example "tilt 0 -1 -0.4". The script's text output is thrown away.
		Player.Run(new[] { string.Format(CultureInfo.InvariantCulture, "tilt {0} {1} {2}", x, y, z), "frames " + (frames - 1) }, TextWriter.Null);
	}

	[Fact]
	public void G3_TiltingSteersTheMouseToTheOrbsEachAddsItsScoreOnceAndTheLastEndsTheMazeWell()
	{
		GameObject root = Enter("CheeseMaze");
		CustomGUI gui = Gui(root);
		Transform movable = root.transform.Find("CheeseMazeMovableObjects");
		Timer timer = movable.Find("UI").GetComponent<Timer>();
		Tilt(0f, 0f, -0.4f, 30);
		// At the resting tilt z -0.4, the movable group stays at the origin.
		Assert.Equal(Vector3.zero, movable.position);

		// down (phone upright), right, up (phone flat): the camera, HUD and timer move with the mouse
		Tilt(0f, 0f, 0f, 33);
		// Holding the phone upright (z 0) moves the mouse down while x stays put.
		Assert.Equal(0f, movable.position.x, 1);
		Assert.True(movable.position.y < -400f);
		Tilt(0f, 0f, 0f, 30);
		Tilt(0f, -1f, -0.4f, 60);
		Tilt(0f, 0f, -0.4f, 40);
		// 9000 is the carried 5000 plus 4000 from four orbs. The run's own score is 4000.
		Assert.Equal("9000", gui.cachedScoreNum.text);
		Assert.Equal(4000, gui.scoreForCurrentScene);
		Assert.False(WellDoneShown(gui));
		// A flatter tilt (z -0.8) takes the mouse up to the last orb, which ends the maze well.
		Tilt(0f, 0f, -0.8f, 40);
		Assert.True(WellDoneShown(gui));
		Assert.False(movable.Find("Player").GetComponent<CheeseMazeCharController>().enabled);
		// The timer pauses on well done, and its text must not change over the next 60 frames.
		Assert.True(timer.isPaused);
		string time = timer.cachedTimer.text;
		EngineHost.Frames(60);
		// Five orbs: 5000 + 5000.
		Assert.Equal("10000", gui.cachedScoreNum.text);
		Assert.Equal("10000", gui.cachedMinigameWellDoneMenu[8].cachedText.text);
		Assert.Equal(time, timer.cachedTimer.text);
		NoExceptions();
	}

	[Fact]
	public void G3_TimeUpEndsTheMazeInGameOverWithTheLevelsScore()
	{
		GameObject root = Enter("CheeseMaze");
		CustomGUI gui = Gui(root);
		Transform movable = root.transform.Find("CheeseMazeMovableObjects");
		Timer timer = movable.Find("UI").GetComponent<Timer>();
		// The countdown is cut to 6 seconds.
		timer.seconds = 6;
		Tilt(0f, 0f, 0f, 40);	// one orb
		Tilt(0f, 0f, -0.4f, 20);
		// One orb caught: 5000 + 1000.
		Assert.Equal("6000", gui.cachedScoreNum.text);
		float mouseY = movable.Find("UI/Time/TimeMouse").localPosition.y;
		// Six seconds at 60 frames each, during which the time mouse moves down.
		EngineHost.Frames(6 * 60);
		Assert.True(movable.Find("UI/Time/TimeMouse").localPosition.y < mouseY);
		Assert.True(GameOverShown(gui));
		Assert.False(movable.Find("Player").GetComponent<CheeseMazeCharController>().enabled);
		Assert.Equal("0", timer.cachedTimer.text);
		// On game over the HUD drops the run's 1000 and shows only the carried 5000.
		Assert.Equal("5000", gui.cachedScoreNum.text);
		Assert.Equal("5000", gui.cachedMinigameGameOverMenu[8].cachedText.text);
		NoExceptions();
	}

	#endregion

	#region G4 Dragon chase

	[Fact]
	public void G4_TapsSpeedRichiesDragonUpToCatchTheDragonsForTheirOrbsAndTheFifthEndsTheChaseWell()
	{
		GameObject root = Enter("DragonChase");
		CustomGUI gui = Gui(root);
		DragonController richie = root.transform.Find("RichieDragon").GetComponent<DragonController>();
		Timer timer = root.transform.Find("Timer").GetComponent<Timer>();
		MovementManager movement = root.transform.Find("MainObjects").GetComponent<MovementManager>();
		// The scene's camera must carry the MainCamera tag.
		Assert.Equal("MainCamera", root.transform.Find("Main Camera").tag);

		// the title fades, the dragons fly in with Richie's, the background starts, "start tapping"
		EngineHost.Frames(300);
		// After the 300-frame intro, Richie's dragon sits at x -140 and the other dragons' parent
		// at x 0.
		Assert.Equal(-140f, richie.transform.localPosition.x, 1);
		Assert.Equal(0f, movement.dragonsParent.localPosition.x, 1);
		// Background layer 3 is moving left. The timer and the right button wait for the first
		// tap.
		Assert.True(movement.backgroundLayers[3].moveSpeed < 0f);
		Assert.True(root.transform.Find("StartTapping").renderer.enabled);
		Assert.True(richie.enabled);
		Assert.False(timer.enabled);
		Assert.False(gui.cachedRightButton.enabled);

		// the first tap starts the timer and the steering; taps speed him up, the background with him
		Tap(richie.gameObject);
		Assert.True(timer.enabled);
		Assert.True(gui.cachedRightButton.enabled);
		Assert.True(root.transform.Find("NextDragon").GetComponent<NextDragon>().enabled);
		// Sixty more taps take 120 frames and must push his speed above 900.
		for (int i = 0; i < 60; i++)
			Tap(richie.gameObject);
		Assert.True(richie.moveSpeed > 900f);
		Assert.True(movement.backgroundLayers[3].moveSpeed < -1000f);
		Assert.True(root.transform.Find("NextDragon/Arrow").renderer.enabled);

		// right steers up
		float y = richie.transform.localPosition.y;
		// Right is held for 30 frames. Higher y means it steers him up.
		Press(gui.cachedRightButton.gameObject, true);
		EngineHost.Frames(30);
		Press(gui.cachedRightButton.gameObject, false);
		EngineHost.Frame();
		Assert.True(richie.transform.localPosition.y > y);

		OrbWatch orbs = new OrbWatch();
		// Each turn is a two-frame tap, so the chase is given at most 1200 frames.
		for (int i = 0; i < 600 && !WellDoneShown(gui); i++)
		{
			Tap(richie.gameObject);
			orbs.Update();
		}
		Assert.Equal(5, orbs.collected);
		Assert.True(WellDoneShown(gui));
		// Five orbs at 1000 each.
		Assert.Equal(5000, gui.scoreForCurrentScene);
		Assert.True(root.GetComponent<DragonChaseGameMaster>().wellDone);
		Assert.True(timer.isPaused);
		// The seconds left when well done came. The timer text must not change over the next 120
		// frames.
		int left = int.Parse(timer.cachedTimer.text);
		EngineHost.Frames(120);
		Assert.Equal(left.ToString(), timer.cachedTimer.text);
		// 10000 is the carried 5000 plus the run's 5000.
		Assert.Equal("10000", gui.cachedMinigameWellDoneMenu[8].cachedText.text);
		Assert.Equal("10000", gui.cachedScoreNum.text);
		NoExceptions();
	}

	[Fact]
	public void G4_TimeUpEndsTheChaseInGameOverAndTheLastTenSecondsFlashTheTimer()
	{
		GameObject root = Enter("DragonChase");
		CustomGUI gui = Gui(root);
		DragonController richie = root.transform.Find("RichieDragon").GetComponent<DragonController>();
		Timer timer = root.transform.Find("Timer").GetComponent<Timer>();
		EngineHost.Frames(300);
		// The timer is set to 11 seconds after the intro and before the first tap starts it.
		timer.seconds = 11;
		// The sprite name is stored under the second shown on the timer. Index 11 is taken before
		// the timer runs.
		string[] sprites = new string[12];
		sprites[11] = timer.cachedSlicedSprite.collection.spriteDefinitions[timer.cachedSlicedSprite.spriteId].name;
		Tap(richie.gameObject);
		for (int s = 10; s >= 0; s--)
		{
			// Waits up to 70 frames for the text to drop to s, then records the sprite for that
			// second.
			for (int i = 0; i < 70 && int.Parse(timer.cachedTimer.text) > s; i++)
				EngineHost.Frame();
			sprites[s] = timer.cachedSlicedSprite.collection.spriteDefinitions[timer.cachedSlicedSprite.spriteId].name;
		}
		// From 11 down to 8 the sprite swaps each second between "Button-slice-lo" and "Timer-hi",
		// which is the flashing. At 0 it shows "Timer-hi".
		Assert.Equal(new[] { "Button-slice-lo", "Timer-hi", "Button-slice-lo", "Timer-hi" }, new[] { sprites[11], sprites[10], sprites[9], sprites[8] });
		Assert.Equal("Timer-hi", sprites[0]);
		// Five frames after the last second, the chase must be in game over with the master and
		// Richie's dragon off.
		EngineHost.Frames(5);
		Assert.True(GameOverShown(gui));
		Assert.False(root.GetComponent<DragonChaseGameMaster>().enabled);
		Assert.False(richie.enabled);
		Assert.Equal("5000", gui.cachedMinigameGameOverMenu[8].cachedText.text);
		NoExceptions();
	}

	[Fact]
	public void G4_SpeedLinesGoAndComeBackWithTheSpeedAndEachMovesOneStepAFrame()
	{
		Begin();
		// The chase scene is loaded directly, without its loading scene.
		EngineHost.LoadScene("DragonChase");
		GameObject root = GameObject.Find("DragonChaseScene");
		DragonController richie = root.transform.Find("RichieDragon").GetComponent<DragonController>();
		SpeedLineManager lines = root.transform.Find("SpeedLines").GetComponent<SpeedLineManager>();
		Dictionary<Transform, float> last = new Dictionary<Transform, float>();
		int most = 0;
		for (int i = 0; i < 300; i++)
		{
			// speeding up and slowing down by turns, as taps come and stop
			richie.moveSpeed = (i / 20) % 2 == 0 ? 300f : 100f;
			// SpeedChanged is called by hand each frame with the new speed.
			lines.SpeedChanged(richie);
			EngineHost.Frame();
			// One frame's move at 60 frames per second. A lineMoveSpeed of 600 gives a step of 10.
			float step = lines.lineMoveSpeed / 60f;
			List<Transform> shown = lines.transform.Cast<Transform>().Where(t => t.renderer.enabled).ToList();
			most = Math.Max(most, shown.Count);
			foreach (Transform line in shown)
			{
				// A visible line that moved twice the step, within 1, fails the test. With a step
				// of 10, a move between 19 and 21 fails.
				if (last.ContainsKey(line) && Mathf.Abs(line.localPosition.x - last[line] - 2f * step) < 1f)
					Assert.Fail("a speed line moved two steps in frame " + i);
			}
			// Positions are recorded for every line, hidden ones too, so a line that shows again
			// is compared with where it was hidden.
			foreach (Transform line in lines.transform)
				last[line] = line.localPosition.x;
		}
		// At some frame, the number of shown lines reached numberOfLines.
		Assert.True(most >= lines.numberOfLines);
		richie.moveSpeed = 0f;
		lines.SpeedChanged(richie);
		// At speed 0, numberOfLines drops to 0 at once, and within 120 frames every line is
		// hidden.
		Assert.Equal(0, lines.numberOfLines);
		EngineHost.Frames(120);
		Assert.DoesNotContain(lines.transform.Cast<Transform>(), t => t.renderer.enabled);
		NoExceptions();
	}

	#endregion

	#region G5 Statue of Liberty, G6 Eiffel Tower

	// Richie's controls: R, L, J(ump) or nothing; holds the one wanted, lets go of the one held.
	class Controls
	{
		CustomGUI m_Gui;
		/// <summary>
		/// The direction button held down: "R", "L" or "" for none. Jump is never kept held.
		/// </summary>
		string m_Held = "";

		public Controls(CustomGUI gui)
		{
			m_Gui = gui;
		}

		/// <summary>
		/// Any value but "R" picks the left button, so "L" is the only other value passed.
		/// </summary>
		GameObject Button(string which)
		{
			return which == "R" ? m_Gui.cachedRightButton.gameObject : m_Gui.cachedLeftButton.gameObject;
		}

		/// <summary>
		/// Asking again for the button already held just runs one frame with it down. Any other
		/// request releases the held button with one frame, presses the new one and runs a frame.
		/// "J" also releases Jump with one more frame. From "R", asking for "L" costs two frames
		/// and "J" costs four. From nothing, "R" costs one frame.
		/// </summary>
		public void Frame(string want)
		{
			if (want == "J" || want != m_Held)
			{
				if (m_Held != "")
				{
					Press(Button(m_Held), false);
					EngineHost.Frame();
					m_Held = "";
				}
				if (want == "J")
					Press(m_Gui.cachedJumpButton.gameObject, true);
				else if (want != "")
					Press(Button(want), true);
				if (want != "J")
					m_Held = want;
			}
			EngineHost.Frame();
			if (want == "J")
			{
				Press(m_Gui.cachedJumpButton.gameObject, false);
				EngineHost.Frame();
			}
		}
	}

	// The orb Richie can catch (out of the mouth or the pigeon's claws), if any.
	static Orb Catchable()
	{
		// Takes the first match in scene search order. Orbs whose parent's name starts with
		// "Pigeon" are left out.
		return Orbs().FirstOrDefault(o => o.isCollectable && o.shouldAnim && !o.cachedTransform.parent.name.StartsWith("Pigeon"));
	}

	// Goes under the catchable orb and jumps up to it when it is higher than he reaches.
	static string ToTheOrb(Transform richie, int i)
	{
		Orb orb = Catchable();
		if (orb == null)
			return "";
		float dx = orb.cachedTransform.position.x - richie.position.x;
		float dy = orb.cachedTransform.position.y - richie.position.y;
		// Horizontal distance comes first: beyond 60 he walks toward the orb. Within 60 he jumps
		// only if the orb is more than 350 above him and i is a multiple of 20. For example, dx 40
		// and dy 400 give "J" at i 40 and "" at i 41.
		if (Mathf.Abs(dx) > 60f)
			return dx > 0f ? "R" : "L";
		return dy > 350f && i % 20 == 0 ? "J" : "";
	}

	[Fact]
	public void G5_RichieCatchesTheOrbsThePigeonDropsOnThePlatformsAndAfterFiveTheGameEndsWell()
	{
		GameObject root = Enter("StatueOfLiberty");
		CustomGUI gui = Gui(root);
		Transform richie = root.transform.Find("Richie");
		Transform world = root.transform.Find("World");
		StatueOfLiberty statue = world.Find("Statue").GetComponent<StatueOfLiberty>();
		Controls controls = new Controls(gui);
		OrbWatch orbs = new OrbWatch();
		bool pigeonFlew = false;
		// Each turn is at least one frame. The loop stops at either end menu, and the asserts
		// below require well done.
		for (int i = 0; i < 4000 && !WellDoneShown(gui) && !GameOverShown(gui); i++)
		{
			controls.Frame(ToTheOrb(richie, i));
			orbs.Update();
			// Records whether the pigeon was enabled at any point.
			pigeonFlew |= world.Find("Pigeon").GetComponent<PigeonController>().enabled;
		}
		Assert.True(WellDoneShown(gui));
		Assert.True(pigeonFlew);
		Assert.Equal(5, orbs.sent.Count);
		Assert.True(orbs.collected >= 1);
		Assert.Equal(5, orbs.collected + orbs.gone);
		Assert.Equal(1000 * orbs.collected, gui.scoreForCurrentScene);
		// The torch sprite counts caught orbs plus one. Three caught orbs show "Torch-4".
		Assert.Equal("Torch-" + (orbs.collected + 1), statue.cachedFlame.collection.spriteDefinitions[statue.cachedFlame.spriteId].name);
		// Richie stays at x 0 while the world has moved.
		Assert.Equal(0f, richie.position.x);
		Assert.NotEqual(0f, world.position.x);
		NoExceptions();
	}

	[Fact]
	public void G5_ThePigeonCarriesTheOrbToAPlatformWhereverRichieStandsAndFallingOffEndsTheGame()
	{
		GameObject root = Enter("StatueOfLiberty");
		EngineHost.Seed(1);
		CustomGUI gui = Gui(root);
		Transform world = root.transform.Find("World");
		Controls controls = new Controls(gui);

		// at the right end of the platforms, no platform lies ahead of a pigeon coming from the right: it takes the orb to one anyway
		PigeonController pigeon = world.Find("Pigeon").GetComponent<PigeonController>();
		bool pigeonFlew = false;
		Orb landed = null;
		for (int i = 0; i < 1200 && landed == null; i++)
		{
			// After 120 turns he runs right until the world has scrolled to x -2300 or beyond.
			controls.Frame(i > 120 && world.position.x > -2300f ? "R" : "");
			pigeonFlew |= pigeon.enabled;
			// Only after the pigeon has flown, the first collectable orb parented straight to
			// World counts as landed.
			landed = pigeonFlew ? Orbs().FirstOrDefault(o => o.isCollectable && o.cachedTransform.parent == world) : null;
		}
		Assert.NotNull(landed);
		// The landed orb's x lies within 1 of some platform's x.
		Assert.Contains(pigeon.platforms, p => Mathf.Abs(p.localPosition.x - landed.cachedTransform.localPosition.x) < 1f);
		NoExceptions();

		// waiting there till the orb fades, then running off the end as it goes: game over, though no orb is about
		for (int i = 0; i < 900 && landed; i++)
			controls.Frame(landed.cachedSprite.color.a < 0.06f ? "R" : "");
		for (int i = 0; i < 200 && !GameOverShown(gui); i++)
			controls.Frame("R");
		Assert.True(GameOverShown(gui));
		// Running off the end drops him below y -1100.
		Assert.True(root.transform.Find("Richie").localPosition.y < -1100f);
		Assert.False(root.transform.Find("Richie").GetComponent<StatueOfLibertyController>().enabled);
		Assert.Equal("5000", gui.cachedMinigameGameOverMenu[8].cachedText.text);
		NoExceptions();
	}

	[Fact]
	public void G6_RichieClimbsTheTowerToTheOrbsAndCatchingAnyEndsTheGameWell()
	{
		GameObject root = Enter("EiffelTower");
		CustomGUI gui = Gui(root);
		Transform richie = root.transform.Find("Character/Richie");
		Controls controls = new Controls(gui);
		OrbWatch orbs = new OrbWatch();
		for (int i = 0; i < 3000 && !WellDoneShown(gui) && !GameOverShown(gui); i++)
		{
			controls.Frame(ToTheOrb(richie, i));
			orbs.Update();
		}
		Assert.True(WellDoneShown(gui));
		Assert.Equal(5, orbs.sent.Count);
		Assert.True(orbs.collected >= 1);
		Assert.Equal(1000 * orbs.collected, gui.scoreForCurrentScene);
		// Ending above y 230 means he climbed.
		Assert.True(richie.position.y > 230f);	// he climbed
		NoExceptions();
	}

	[Fact]
	public void G6_OrbsComeAwayFromRichieAndFadeAPauseBeforeTheFirstAndAFallEndTheGame()
	{
		GameObject root = Enter("EiffelTower");
		CustomGUI gui = Gui(root);
		Transform richie = root.transform.Find("Character/Richie");
		EiffelTowerOrbCreator creator = root.transform.Find("Platforms").GetComponent<EiffelTowerOrbCreator>();
		EngineHost.Seed(2);

		// paused before the first orb and resumed
		for (int i = 0; i < 300 && !gui.cachedPauseButton.enabled; i++)
			EngineHost.Frame();
		TapButton(gui.cachedPauseButton.gameObject);
		Assert.True(gui.isPaused);
		EngineHost.Frames(30);
		// No orb appears during 30 paused frames.
		Assert.Empty(Orbs());
		TapButton(gui.transform.Find("PauseMenus/Pause/PauseBox/ResumeButton").gameObject);
		Assert.False(gui.isPaused);
		NoExceptions();

		// standing still: each orb comes on a platform at least minDistanceFromChar away and fades out
		OrbWatch orbs = new OrbWatch();
		List<float> distances = new List<float>();
		// Richie stands still for up to 1200 frames until three orbs have been seen.
		for (int i = 0; i < 1200 && orbs.sent.Count < 3; i++)
		{
			EngineHost.Frame();
			int before = orbs.sent.Count;
			orbs.Update();
			if (orbs.sent.Count > before)
				distances.Add(Mathf.Sqrt((orbs.sent.Last().cachedTransform.position - new Vector3(0f, 400f, 0f) - richie.position).sqrMagnitude));
		}
		Assert.Equal(3, distances.Count);
		Assert.All(distances, d => Assert.True(d >= creator.minDistanceFromChar, "an orb " + d + " from Richie"));
		Assert.Equal(0, orbs.collected);
		// None caught while he stood, and at least two faded out.
		Assert.True(orbs.gone >= 2);

		// falling off the tower: GameEnd stops the orb's fading, game over
		for (int i = 0; i < 300 && !GameOverShown(gui); i++)
		{
			// Right is held every frame until game over, at most 300 frames.
			Press(gui.cachedRightButton.gameObject, true);
			EngineHost.Frame();
		}
		Assert.True(GameOverShown(gui));
		// After game over, the last orb's alpha must stay the same for 60 frames.
		float alpha = orbs.sent.Last().cachedSprite.color.a;
		EngineHost.Frames(60);
		Assert.Equal(alpha, orbs.sent.Last().cachedSprite.color.a);
		NoExceptions();
	}

	#endregion

	#region G7 Countdown

	[Fact]
	public void G7_TheTimerCountsItsTextDownTicksEachSecondHoldsWhilePausedAndEndsOnce()
	{
		GameObject root = Enter("CheeseMaze");
		CustomGUI gui = Gui(root);
		Timer timer = root.transform.Find("CheeseMazeMovableObjects/UI").GetComponent<Timer>();
		// At z -0.4 the mouse rests (as in G3), so no orb ends the maze.
		EngineHost.SetAcceleration(new Vector3(0f, 0f, -0.4f));
		List<string> ticks = new List<string>();
		int ended = 0;
		// Each tick records the text shown at that moment.
		timer.Tick += t => ticks.Add(t.cachedTimer.text);
		timer.TimerEnded += t => ended++;
		timer.seconds = 4;
		// With 4 seconds set, 125 frames bring two ticks, "3" and "2".
		EngineHost.Frames(125);
		Assert.Equal(new[] { "3", "2" }, ticks);

		// pause holds it, resume lets it go on
		for (int i = 0; i < 200 && !gui.cachedPauseButton.enabled; i++)
			EngineHost.Frame();
		TapButton(gui.cachedPauseButton.gameObject);
		Assert.True(timer.isPaused);
		// While paused for 180 frames, no new tick comes.
		int count = ticks.Count;
		EngineHost.Frames(180);
		Assert.Equal(count, ticks.Count);
		TapButton(gui.transform.Find("PauseMenus/Pause/PauseBox/ResumeButton").gameObject);
		Assert.False(timer.isPaused);
		EngineHost.Frames(180);
		// After resuming, the remaining ticks "1" and "0" follow.
		Assert.Equal(new[] { "3", "2", "1", "0" }, ticks);
		Assert.Equal("0", timer.cachedTimer.text);
		// TimerEnded fires once, and not again in the next 120 frames.
		Assert.Equal(1, ended);
		EngineHost.Frames(120);
		Assert.Equal(1, ended);
		NoExceptions();
	}

	#endregion
}
