using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Levels L1-L4, L9, L10 and a level's end: GameScene as the loading screen loads it (LoadingScreen.cs:92-95), played with the
// HUD's Left, Right and Jump buttons.
public class LevelTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so each test gets its own log.
	/// </summary>
	List<string> m_Log = new List<string>();

	const string GUI = "GameScene/GUI/";
	const string Right = GUI + "RightLeftTrans/RightButton";
	const string Left = GUI + "RightLeftTrans/LeftButton";
	const string Jump = GUI + "JumpButton";

	// The six levels with a map (LevelLoader)
	static readonly Level[] s_Maps = { Level.UK, Level.Netherlands, Level.France, Level.USA, Level.Germany, Level.China };

	// Where Richie stands on a ground map's ground (RichieController.OnEnable: m_AbsoluteGround) with the UK's ground row.
	const float UKGroundCellsY = -(270f + 120f * 2f + 75f);

	// LEVEL as the loading screen starts it; the save holds only UK; TUTORIALSEEN: UK's first-play texts are not shown.
	BaseTileMap Load(Level level, bool tutorialSeen = true)
	{
		// EngineHost.log is hooked after Reset, so every line logged during the load ends up in
		// m_Log.
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		Scenes.RegisterAll();
		// SavedGameManager.ResetData runs before every load, so no test sees another test's scores
		// or unlocks.
		SavedGameManager.Inst.ResetData();
		if (tutorialSeen)
		{
			PlayerPrefs.SetInt("ShownFirstInstructions", 1);
		}
		StartLevel(level);
		return BaseTileMap.currentMap;
	}

	internal static void StartLevel(Level level)
	{
		EngineHost.LoadScene("GameScene");
		LevelLoader loader = GameObject.Find("GameScene/LevelLoader").GetComponent<LevelLoader>();
		loader.levelToLoad = level;
		loader.enabled = true;
		// The loader gets three frames to build the map; L1 relies on isReady being true
		// afterwards.
		EngineHost.Frames(3);
	}

	void NoExceptions()
	{
		// Exceptions are logged rather than thrown, so each test ends with this check.
		Assert.DoesNotContain(m_Log, line => line.StartsWith("Exception:"));
	}

	static CustomGUI Gui
	{
		get { return GameObject.Find("GameScene/GUI").GetComponent<CustomGUI>(); }
	}

	static RichieController Richie
	{
		get { return GameObject.Find("GameScene/Richie").GetComponent<RichieController>(); }
	}

	static Transform Cells
	{
		get { return BaseTileMap.currentMap.cachedCells; }
	}

	static string SpriteOf(tk2dBaseSprite sprite)
	{
		return sprite.collection.spriteDefinitions[sprite.spriteId].name;
	}

	static BaseTileMapColumn Column(int index)
	{
		return Cells.GetComponentsInChildren<BaseTileMapColumn>().Single(c => c.columnIndex == index);
	}

	// its title: after the last level (China) its Continue stays off
	static bool WellDoneShown
	{
		get { return Gui.cachedWellDoneMenu[1].cachedRenderer.enabled; }
	}

	static bool GameOverShown
	{
		get { return Gui.cachedGameOverMenu[3].cachedButton.enabled; }
	}

	static bool PortalAsks
	{
		get { return Gui.cachedPortalMenu[5].cachedButton.enabled; }
	}

	// A fact's popup: closed; the portal's question: no.
	static void AnswerPopups()
	{
		if (Gui.cachedInfoOrbPopUp.enabled)
		{
			// its close button works once the popup is in
			EngineHost.SetTouches();
			EngineHost.Frames(20);
			Assert.True(Player.Tap(GUI + "OrbPopup/CloseButton"));
			// Wait until the popup has closed before the portal check.
			EngineHost.Frames(20);
		}
		if (PortalAsks)
		{
			// Run may still be holding its fingers down, so they are lifted first and the tap is a
			// touch of its own.
			EngineHost.SetTouches();
			EngineHost.Frame();
			Assert.True(Player.Tap(GUI + "PortalMenu/NoButton"));
			EngineHost.Frames(10);
		}
	}

	// Runs with one finger on BUTTON for up to FRAMES frames, answering popups, until UNTIL holds; STOMP: a second finger taps
	// Jump when an appliance comes near in front of him on the ground, or the ground ahead ends.
	internal static void Run(string button, int frames, bool stomp, Func<bool> until)
	{
		Vector3 run = EngineHost.ScreenPointOf(GameObject.Find(button));
		Vector3 jump = EngineHost.ScreenPointOf(GameObject.Find(Jump));
		int jumping = 0;
		for (int i = 0; i < frames && !until(); i++)
		{
			AnswerPopups();
			// A new jump starts only when none is under way and he is neither falling nor showing
			// animation 2, which the jump test sees right after Jump. Appliances count only when
			// moving, 150 to 500 units ahead and below world y -200. Destroyed appliances can stay
			// in the list, and Unity compares them equal to null, so they are skipped.
			if (stomp && jumping == 0 && !Richie.isFalling && Richie.currentAnimation != 2 && (NoGroundAhead() || BaseTileMap.currentMap.appliances.Any(a => a != null
				&& a.currentState == ApplianceState.Move && a.cachedTransform.position.x - Richie.transform.position.x is > 150f and < 500f && a.cachedTransform.position.y < -200f)))
				jumping = 4;
			// A trigger sets 4, so Jump is held for three frames (3, 2, 1) and lifted on the
			// fourth (0). Only after that frame can another jump begin.
			if (jumping > 0 && --jumping > 0)
				EngineHost.SetTouches(run, jump);
			else
				EngineHost.SetTouches(run);
			EngineHost.Frame();
		}
		// All fingers are lifted for one frame, so whatever follows starts with nothing held.
		EngineHost.SetTouches();
		EngineHost.Frame();
	}

	// The column 200 units ahead of Richie has nothing in its ground row (Germany's and China's gap).
	static bool NoGroundAhead()
	{
		TileMapColumn[] data = BaseTileMap.currentMap.tileMapData;
		// Columns are 256 units wide. For example, Richie at x 0 with the cells at -1024 gives (0
		// + 200 + 1024) / 256 = 4.78, so column 5. The index is capped at the last column, so near
		// the right end the last column is read.
		int column = Math.Min(Mathf.RoundToInt((Richie.transform.position.x + 200f - Cells.position.x) / 256f), data.Length - 1);
		// The last row is the ground row. All() is true for a row with no tiles, so an empty
		// ground row, like Germany's columns 11 and 12, counts as a gap.
		return data[column].rows[data[column].rows.Length - 1].tiles.All(t => t.isNull);
	}

	// A map whose columns have all been seen places no appliances (BaseTileMap.MoveColumnRight): a run about the map's data.
	internal static BaseTileMap WithoutAppliances(BaseTileMap map)
	{
		// This changes the map passed in and returns the same one, so it can wrap Load.
		foreach (TileMapColumn column in map.tileMapData)
			column.hasMadeFirstAppearance = true;
		return map;
	}

	// An appliance placed at world x as BaseTileMap.SpawnOnGround places the map's walkers and hoppers (Resources "Prefabs/<Type>");
	// ONTO: a platform it is dropped onto instead, as SpawnOnPlatform drops one, to walk to and fro on it.
	internal static BaseAppliance SpawnOnGround(Appliance type, float worldX, Transform onto = null)
	{
		BaseTileMap map = BaseTileMap.currentMap;
		// Resources.Load returns null for an unknown path, and the GetComponent call then throws.
		BaseAppliance prefab = (Resources.Load("Prefabs/" + type, typeof(GameObject)) as GameObject).GetComponent<BaseAppliance>();
		BaseAppliance spawn = UnityEngine.Object.Instantiate(prefab) as BaseAppliance;
		spawn.cachedTransform.parent = Cells.FindChild("Appliances");
		// World x is turned into the cells' local x by subtracting their world x; it sits at the
		// map's ground height.
		spawn.cachedTransform.localPosition = new Vector3(worldX - Cells.position.x, map.cachedGroundY, -10);
		if (onto != null)
			spawn.cachedTransform.position = new Vector3(worldX, onto.position.y + 200f, -10);
		spawn.usesMinGround = onto == null;
		spawn.minGroundY = map.cachedGroundY * 2;
		spawn.moveDistance = 315f * 2;
		map.appliances.Add(spawn);
		// It starts falling, so it settles on the ground or platform first; L3 sees isFalling
		// false afterwards.
		spawn.isFalling = true;
		spawn.target = map.cachedCharacter.cachedTransform;
		spawn.columnData = map.tileMapData;
		// This uses the same 256-unit column width as NoGroundAhead, clamped to 0..last so a spawn
		// off either end still gets a column.
		spawn.currentIndex = Mathf.Clamp(Mathf.RoundToInt((worldX - Cells.position.x) / 256f), 0, map.tileMapData.Length - 1);
		// The appliance is registered on the first tile of its column's ground row. L3 checks that
		// this tile's aiChars is null again once the appliance is gone.
		spawn.columnData[spawn.currentIndex].rows[spawn.columnData[spawn.currentIndex].rows.Length - 1].tiles[0].AddAIChar(spawn);
		return spawn;
	}

	static string RepoFile(string relative)
	{
		// Walks up from the test binary's folder to the first ancestor that has src/RELATIVE. If
		// none does, it throws FileNotFoundException.
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			if (File.Exists(Path.Combine(dir.FullName, "src", relative)))
				return Path.Combine(dir.FullName, "src", relative);
		}
		throw new FileNotFoundException(relative);
	}

	// L1 ----------------------------------------------------------------------------------------------------------------

	[Fact]
	public void L1_EachOfTheSixMapsLoadsFromTheLevelLoader()
	{
		Level[] levels = { Level.UK, Level.Netherlands, Level.France, Level.USA, Level.Germany, Level.China };
		string[] maps = { "UK", "Netherlands", "Paris", "USA", "Germany", "China" };
		for (int i = 0; i < levels.Length; i++)
		{
			BaseTileMap map = Load(levels[i]);
			// France's map type is named Paris.
			Assert.Equal(maps[i], map.GetType().Name);
			Assert.Equal("GameScene", map.cachedTransform.parent.name);
			Assert.True(map.isReady, maps[i]);
			Assert.Equal(levels[i], Gui.level);
			// screen width / column width + 2 * padding columns: 0..14
			Assert.Equal(Enumerable.Range(0, 15), Cells.GetComponentsInChildren<BaseTileMapColumn>().Select(c => c.columnIndex).OrderBy(c => c));
			Assert.Equal(5, Gui.cachedInfoOrbManager.orbCollected.Length);
			// This matches the five slots in orbCollected.
			Assert.Equal(5, map.tileMapData.SelectMany(c => c.rows).SelectMany(r => r.tiles).Count(t => t.tileType == TileInfo.Type.Orb && t.isGreen));
			Assert.True(Richie.enabled);
			if (levels[i] == Level.UK)
			{
				Assert.Equal(40, map.tileMapData.Length);
				// Columns are 256 apart: 2 × 256 = 512 and 3 × 256 = 768.
				Assert.Equal(new[] { 512f, 768f }, new[] { 2, 3 }.Select(c => Column(c).cachedTransform.localPosition.x));
				// UK.Data: the ground in every row 2, the start in column 4, a green orb with its fact in column 5, a blue orb in 6, a platform in 7
				Assert.All(Enumerable.Range(0, 15), c => Assert.Equal("Ground", SpriteOf(Column(c).rows[2].cachedTiles[0])));
				Assert.True(Column(4).hasStartLocation);
				Orb green = Column(5).rows[1].GetComponentInChildren<Orb>();
				Assert.Equal(OrbColour.Green, green.orbColour);
				Assert.Equal(1, green.positionID);
				Assert.Equal("In Europe, 35% of all electricity is produced by nuclear power plants.", green.orbInfo);
				Assert.Equal(OrbColour.Blue, Column(6).rows[1].GetComponentInChildren<Orb>().orbColour);
				Transform platform = Column(7).rows[1].cachedTransform.FindChild("Platform");
				Assert.Equal(LayerMask.NameToLayer("Collidable"), platform.gameObject.layer);
				Assert.True(platform.collider.isTrigger);
				Assert.Equal(192f, ((BoxCollider)platform.collider).size.x);
			}
			EngineHost.Frames(30);
			Assert.Equal(5, Richie.currentAnimation);
		}
		NoExceptions();
	}

	// L2 ----------------------------------------------------------------------------------------------------------------

	[Fact]
	public void L2_RichieRunsFacesAndJumpsWithTheHudButtons()
	{
		Load(Level.UK);
		Vector3 start = Cells.localPosition;

		// Jump: the map drops under him, he falls back and lands on the ground
		Assert.True(Player.Tap(Jump));
		EngineHost.Frames(10);
		Assert.Equal(2, Richie.currentAnimation);
		// A jump moves the map down, not Richie, so the cells' y drops by more than 100.
		Assert.True(Cells.localPosition.y < start.y - 100f);
		int fell = -1, landed = -1;
		for (int i = 0; i < 120 && landed < 0; i++)
		{
			EngineHost.Frame();
			if (fell < 0 && Richie.currentAnimation == 3) fell = i;
			if (fell >= 0 && Richie.currentAnimation == 8) landed = i;
		}
		Assert.True(fell >= 0 && landed > fell);
		// The cells' y is back at the ground's -585, within one decimal place.
		Assert.Equal(UKGroundCellsY, Cells.localPosition.y, 1);
		EngineHost.Frames(20);
		Assert.Equal(5, Richie.currentAnimation);

		// Left: he turns to the left; Right: he turns back and the map scrolls under him while he runs
		Assert.True(Player.Hold(Left, 5));
		Assert.True(Richie.transform.localScale.x < 0f);
		float x = Cells.localPosition.x;
		Vector3 right = EngineHost.ScreenPointOf(GameObject.Find(Right));
		// The mouse stays down on Right across frames until it is released below.
		EngineHost.SetMouse(right, true);
		EngineHost.Frames(15);
		Assert.True(Richie.transform.localScale.x > 0f);
		Assert.Equal(1, Richie.currentAnimation);
		Assert.True(Cells.localPosition.x < x - 100f);
		EngineHost.SetMouse(right, false);
		EngineHost.Frames(10);
		// Ten frames after release the map must have stopped; it may not move over the next ten.
		float stopped = Cells.localPosition.x;
		EngineHost.Frames(10);
		Assert.Equal(stopped, Cells.localPosition.x);
		Assert.Equal(5, Richie.currentAnimation);
		NoExceptions();
	}

	[Fact]
	public void L2_FallingIntoAGapEndsInGameOverAndPlayAgainLoadsTheLevelAgain()
	{
		Load(Level.Germany);
		// Germany has no ground to stand on but its hidden platforms; columns 11 and 12 have none
		Assert.False(BaseTileMap.currentMap.isGroundCollidable);
		Run(Right, 600, false, () => GameOverShown);
		Assert.True(GameOverShown);
		Assert.False(Richie.enabled);
		Assert.True(Richie.transform.localPosition.y < -1100f);
		Assert.True(Gui.cachedGameOverMenu[1].cachedRenderer.enabled);
		Assert.Equal(Gui.scoreForCurrentScene.ToString(), Gui.cachedGameOverMenu[8].cachedText.text);

		Assert.True(Player.Tap(GUI + "PauseMenus/GameOver/GameOverBox/PlayAgainButton"));
		BaseTileMap first = BaseTileMap.currentMap;
		// The old map stays current until the new one replaces it. The wait ends on a different
		// map that is ready, or after 300 frames.
		for (int i = 0; i < 300 && (BaseTileMap.currentMap == first || BaseTileMap.currentMap == null || !BaseTileMap.currentMap.isReady); i++)
			EngineHost.Frame();
		Assert.Equal(new[] { "GameScene", "LoadingScene", "GameScene" }, EngineHost.loadedScenes);
		Assert.Equal("Germany", BaseTileMap.currentMap.GetType().Name);
		// Only one GameScene exists, so the old one is gone.
		Assert.Single(GameObject.FindGameObjectsWithTag("GameScene"));
		EngineHost.Frames(10);
		Assert.True(Richie.enabled);
		Assert.Equal("0", Gui.cachedScoreNum.text);
		NoExceptions();
	}

	[Fact]
	public void L2_EachMapStartsWithRichieStandingAtItsLeftEnd_LeftMovesHimNotTheMap()
	{
		foreach (Level level in s_Maps)
		{
			Load(level);
			// the map's left end is at the screen's, where RichieController stops it: -screen width + column width
			Assert.Equal(-1152f + 128f, Cells.position.x);
			// he stands on the ground: a jump lands him where he started
			float start = Cells.localPosition.y;
			Assert.True(Player.Tap(Jump));
			for (int i = 0; i < 150 && (Richie.currentAnimation != 5 || Richie.isFalling); i++)
				EngineHost.Frame();
			Assert.Equal(start, Cells.localPosition.y, 1);
			Assert.True(Player.Hold(Left, 30));
			// Still -1024 after holding Left, so the map did not move; only Richie did.
			Assert.Equal(-1024f, Cells.position.x);
			Assert.True(Richie.transform.position.x < -300f, level + ": " + Richie.transform.position);
		}
		NoExceptions();
	}

	// L3 ----------------------------------------------------------------------------------------------------------------

	[Fact]
	public void L3_AppliancesWalkAndHopStompedTheyDieForPointsTouchedTheyHurtRichie()
	{
		Load(Level.UK);
		BaseAppliance toaster = SpawnOnGround(Appliance.Toaster, 800f);
		BaseAppliance oven = SpawnOnGround(Appliance.Oven, 1100f);
		List<BaseAppliance> died = new List<BaseAppliance>();
		toaster.ApplianceDied += died.Add;
		float ovenGround = 0f;
		float ovenTop = float.MinValue;
		for (int i = 0; i < 200 && toaster.cachedTransform.position.x > 450f; i++)
		{
			EngineHost.Frame();
			// The oven's height after five frames is the baseline; a hop must rise more than 100
			// above it.
			if (i == 5) ovenGround = oven.cachedTransform.position.y;
			ovenTop = Mathf.Max(ovenTop, oven.cachedTransform.position.y);
		}
		// Fallen onto the ground, the walker picks Move itself and walks to Richie; the hopper hops
		Assert.Equal(ApplianceState.Move, toaster.currentState);
		Assert.False(toaster.isFalling);
		Assert.Equal(240f, toaster.cachedTransform.localPosition.y);
		Assert.True(toaster.cachedTransform.position.x <= 450f);
		Assert.True(ovenTop > ovenGround + 100f);

		// Jump onto the walker: it dies (sad, eyes shut, no collider), +500, Richie bounces off it
		Assert.True(Player.Tap(Jump));
		for (int i = 0; i < 120 && died.Count == 0; i++)
			EngineHost.Frame();
		Assert.Equal(new[] { toaster }, died);
		Assert.Equal(ApplianceState.Die, toaster.currentState);
		Assert.False(toaster.cachedCollider.enabled);
		Assert.Equal("Toaster mouth sad", SpriteOf(toaster.cachedMouth));
		Assert.Equal("Toaster eye shut", SpriteOf(toaster.cachedEyeLeft));
		Assert.Equal("500", Gui.cachedScoreNum.text);
		Assert.Equal(2, Richie.currentAnimation);
		int column = toaster.currentIndex;
		EngineHost.Frames(90);
		// It falls out and is gone, off its tile, having died once
		for (int i = 0; i < 110 && toaster != null; i++)
			EngineHost.Frame();
		Assert.True(toaster == null);
		Assert.Null(BaseTileMap.currentMap.tileMapData[column].rows[2].tiles[0].aiChars);
		Assert.Single(died);

		// Walk into one: Richie is hurt and thrown back (the buttons off until he lands), the appliance pauses, the battery drops
		// and the score by the kind's cost; no orbs or hopper about while he is thrown
		foreach (Orb orb in Cells.GetComponentsInChildren<Orb>())
			UnityEngine.Object.Destroy(orb.gameObject);
		UnityEngine.Object.Destroy(oven.gameObject);
		// The text and the score field are both set, so each hit starts from the same 9000. Costs
		// of 1000, 2000 and 3000 give 9000 → 8000 → 6000 → 3000.
		Gui.cachedScoreNum.text = "9000";
		Gui.scoreForCurrentScene = 9000;
		string[] expected = { "8000", "6000", "3000" };
		Appliance[] kinds = { Appliance.Phone, Appliance.Microwave, Appliance.Iron };
		for (int k = 0; k < kinds.Length; k++)
		{
			float battery = Gui.batteryPercentage;
			// It is spawned 260 ahead of Richie so it walks into him.
			BaseAppliance appliance = SpawnOnGround(kinds[k], Richie.transform.position.x + 260f);
			for (int i = 0; i < 150 && Richie.currentAnimation != 9; i++)
				EngineHost.Frame();
			Assert.Equal(9, Richie.currentAnimation);
			Assert.Equal(expected[k], Gui.cachedScoreNum.text);
			Assert.True(Gui.batteryPercentage < battery);
			Assert.False(Gui.cachedRightButton.enabled);
			Assert.Equal(0.75f, appliance.pauseTime);
			Assert.Equal(ApplianceState.Move, appliance.currentState);
			for (int i = 0; i < 150 && Richie.isFalling; i++)
				EngineHost.Frame();
			// After he lands, five more frames pass before the buttons are expected back on.
			EngineHost.Frames(5);
			Assert.True(Gui.cachedRightButton.enabled);
			// The appliance is removed so the next kind is not hit by this one.
			UnityEngine.Object.Destroy(appliance.gameObject);
			EngineHost.Frames(5);
		}
		// Three hits in a row must not end the game.
		Assert.False(GameOverShown);

		// Germany's ground is hidden platforms: a walker on one keeps to the columns it walks through
		Load(Level.Germany);
		// The first platform in column 8 with its renderer off.
		Transform hidden = Column(8).GetComponentsInChildren<Transform>().First(t => t.name == "Platform" && !t.renderer.enabled);
		BaseAppliance walker = SpawnOnGround(Appliance.Fridge, hidden.position.x + 64f, hidden);
		EngineHost.Frames(120);
		Assert.Equal(ApplianceState.Move, walker.currentState);
		Assert.InRange(walker.currentIndex, 8 - 3, 8 + 3);
		NoExceptions();
	}

	// L4 ----------------------------------------------------------------------------------------------------------------

	[Fact]
	public void L4_RichiesPartsFollowHisAnimationsHeBlinksAndWearsTheLevelsCostume()
	{
		Load(Level.France);
		BaseCharacter richie = Richie.cachedCharacter;
		Assert.Equal(11, richie.cachedParts.Length);
		Assert.Equal("FRENCH-BODY", SpriteOf(richie.cachedParts[(int)RichiePart.Shirt].cachedSprite));
		Assert.Equal("FRENCH-HAT", SpriteOf(richie.cachedParts[(int)RichiePart.Hat].cachedSprite));

		// Idle: each part keeps within its poses in RichieIdleAnimation's frames, and moves; the eyes blink
		BaseCharacterAnimationFrame[] idle = RichieIdleAnimation.staticFrames;
		HashSet<Vector3> headPoses = new HashSet<Vector3>();
		bool closed = false, opened = false;
		FacialAnimations face = Richie.GetComponent<FacialAnimations>();
		EngineHost.Frames(20);
		for (int f = 0; f < 300 && !(closed && opened); f++)
		{
			EngineHost.Frame();
			for (int i = 0; i < richie.cachedParts.Length; i++)
			{
				Vector3 p = richie.cachedParts[i].cachedTransform.localPosition;
				// A tolerance of 0.01 either side of the idle frames' range for this part.
				Assert.InRange(p.x, idle.Min(k => k.data[i].position.x) - 0.01f, idle.Max(k => k.data[i].position.x) + 0.01f);
				Assert.InRange(p.y, idle.Min(k => k.data[i].position.y) - 0.01f, idle.Max(k => k.data[i].position.y) + 0.01f);
			}
			headPoses.Add(richie.cachedParts[(int)RichiePart.Head].cachedTransform.localPosition);
			string eyes = SpriteOf(face.cachedEyes);
			closed |= eyes == "Eyes-closed";
			// Open eyes count only after closed ones, so a full blink is needed.
			opened |= closed && eyes != "Eyes-closed";
		}
		Assert.True(headPoses.Count > 3);
		Assert.True(closed && opened);

		// Callbacks: the jump plays once, then the fall; the landing's completion (RichieController.AnimationComplete) goes idle
		Assert.True(Player.Tap(Jump));
		List<int> played = new List<int>();
		for (int f = 0; f < 150; f++)
		{
			EngineHost.Frame();
			if (played.Count == 0 || played[played.Count - 1] != Richie.currentAnimation)
				played.Add(Richie.currentAnimation);
		}
		// Idle frames before the jump starts are skipped.
		Assert.Equal(new[] { 2, 3, 8, 5 }, played.SkipWhile(a => a == 5));

		// A chain of animations plays each once: tip the hat, jump, then land (its completion counted)
		int landed = 0;
		// Only Land has a callback, so landed counts how often the end of the chain ran.
		richie.PlayAnimation((int)RichieAnimation.TipHat, null, 0f, 0.1f, 0, new BaseCharacterQueuedAnimation((int)RichieAnimation.Jump, null, 0f, 0.1f, 0,
			new BaseCharacterQueuedAnimation((int)RichieAnimation.Land, delegate { landed++; }, 0f, 0.1f, 0)));
		EngineHost.Frames(300);
		Assert.Equal(1, landed);

		// A prop's default pose (set up by its Build, which BaseCharacter.Start runs for a prop without parts) has a pose per part
		Toaster toaster = SpawnOnGround(Appliance.Toaster, 900f).GetComponent<Toaster>();
		// One frame lets Start run before Build is called directly.
		EngineHost.Frame();
		toaster.Build();
		Assert.Equal(toaster.cachedParts.Length, toaster.GetDefaultFrame().Length);
		NoExceptions();
	}

	// L9 ----------------------------------------------------------------------------------------------------------------

	static string CurrentText(BaseTileMap map)
	{
		return map.currText == null ? null : map.currText.name;
	}

	[Fact]
	public void L9_TheFirstPlayOfUKShowsItsThreeInstructionTextsOnce()
	{
		BaseTileMap map = Load(Level.UK, false);
		for (int i = 0; i < 400 && CurrentText(map) != "Text-1"; i++)
			EngineHost.Frame();
		Assert.Equal("Text-1", CurrentText(map));
		// The game itself writes the key when the first text shows.
		Assert.Equal(1, PlayerPrefs.GetInt("ShownFirstInstructions", 0));
		Assert.False(Gui.cachedRightButton.enabled);
		Assert.True(Gui.cachedPauseMenu[0].cachedRenderer.enabled);

		// The close button goes on to the next text, the last one gives the level back
		EngineHost.Frames(30);
		Assert.True(Player.Tap("GameScene/UK/CloseButton(Clone)"));
		EngineHost.Frames(30);
		Assert.Equal("Text-2", CurrentText(map));
		Assert.True(Player.Tap("GameScene/UK/CloseButton(Clone)"));
		EngineHost.Frames(30);
		Assert.Equal("Text-3", CurrentText(map));
		Assert.False(Gui.cachedRightButton.enabled);
		Assert.True(Player.Tap("GameScene/UK/CloseButton(Clone)"));
		EngineHost.Frames(30);
		Assert.True(Gui.cachedRightButton.enabled);
		Assert.False(Gui.cachedPauseMenu[0].cachedRenderer.enabled);

		// Once: the next play of UK shows none
		UnityEngine.Object.Destroy(GameObject.Find("GameScene"));
		EngineHost.Frame();
		StartLevel(Level.UK);
		EngineHost.Frames(400);
		Assert.Null(BaseTileMap.currentMap.currText);
		Assert.True(Gui.cachedRightButton.enabled);
		NoExceptions();
	}

	[Fact]
	public void L9_UnansweredTheTextsFollowEachOther()
	{
		BaseTileMap map = Load(Level.UK, false);
		List<string> shown = new List<string>();
		for (int i = 0; i < 1800 && !(shown.Contains("Text-3") && Gui.cachedRightButton.enabled); i++)
		{
			EngineHost.Frame();
			// Each change of text is recorded once; frames without a text are ignored.
			if (CurrentText(map) != null && (shown.Count == 0 || shown[shown.Count - 1] != CurrentText(map)))
				shown.Add(CurrentText(map));
		}
		Assert.Equal(new[] { "Text-1", "Text-2", "Text-3" }, shown);
		Assert.True(Gui.cachedRightButton.enabled);
		NoExceptions();
	}

	// L10 ---------------------------------------------------------------------------------------------------------------

	static List<List<TileMapCell>> ParseMap(string dataFile)
	{
		// Carriage returns are stripped so that only '\n' ends a line for the searches below.
		string data = File.ReadAllText(RepoFile(dataFile)).Replace("\r", "");
		int first = data.IndexOf("new TileMapColumn(");
		// Data is cut to the start of the line holding the first column, so parsing begins there.
		// The file must hold at least one column.
		data = data.Substring(data.LastIndexOf('\n', first) + 1);
		List<List<TileMapCell>> columns = new List<List<TileMapCell>>();
		while (data.Contains("new TileMapColumn("))
		{
			List<TileMapCell> column = new List<TileMapCell>();
			// Each call must consume its column from DATA, or the loop never ends.
			TileMapColumn.ParseColumnData(columns.Count, ref column, ref data);
			columns.Add(column);
		}
		return columns;
	}

	[Fact]
	public void L10_TheLevelEditorsParsersReadAMapsDataFileBackIntoCells()
	{
		List<List<TileMapCell>> uk = ParseMap("Assets/Scripts/Tilemap/Maps/UK.Data.cs");
		Assert.Equal(40, uk.Count);
		Assert.All(uk, column => Assert.Equal(new float[] { 100, 100, 120 }, column.Select(c => c.height)));
		Assert.All(uk, column => Assert.All(column, c => Assert.Equal(128f, c.width)));
		Assert.Equal(new[] { 4, 1 }, new[] { uk[4][1].xIndex, uk[4][1].yIndex });
		Assert.All(uk, column => Assert.True(column[2].tiles[0].spriteName == "Ground" && column[2].tiles[0].stretchWidth && column[2].tiles[0].stretchHeight));
		Assert.Equal("Bush", uk[3][2].generics[0].spriteName);
		// the start stands above the ground: its place in the row above, given as a share of Richie's size
		Assert.Equal("StartLocation", uk[4][1].objects[0].spriteName);
		Assert.Equal(TileAnchor.UpperLeft, uk[4][1].objects[0].cellAnchor);
		Assert.Equal(TileAnchor.Custom, uk[4][1].objects[0].spriteAnchor);
		Assert.Equal(new Vector2(0f, 0.432f), uk[4][1].objects[0].anchorPercent);
		Assert.Equal("Green-orb", uk[5][1].objects[0].spriteName);
		Assert.Equal("In Europe, 35% of all electricity is produced by nuclear power plants.", uk[5][1].objects[0].orbInfo);
		Assert.Equal("Blue-orb", uk[6][1].objects[0].spriteName);
		Assert.True(uk[7][1].tiles[0].isPlatform);
		Assert.Equal(96, uk[7][1].tiles[0].width);
		Assert.Equal("Portal", uk[21][1].objects[0].spriteName);
		Assert.Equal("Underground", uk[21][1].objects[0].portalDestination);
		Assert.Equal(5, uk.SelectMany(c => c).SelectMany(c => c.objects).Count(o => o.spriteName == "Green-orb"));

		// Germany stands on hidden platforms, with a gap in columns 11 and 12
		List<List<TileMapCell>> germany = ParseMap("germany/scripts/Germany.Data.cs");
		Assert.False(germany[0][2].tiles.Single(t => t.isPlatform).isVisible);
		Assert.Empty(germany[11][2].tiles);
		Assert.Empty(germany[12][2].tiles);
	}

	// The level's end ---------------------------------------------------------------------------------------------------

	[Fact]
	public void LevelEnd_TheMapsRightEndShowsWellDoneSavesAndContinueLoadsTheNextLevel()
	{
		Load(Level.UK);
		Run(Right, 1500, true, () => WellDoneShown || GameOverShown);
		Assert.True(WellDoneShown);
		Assert.True(BaseTileMap.currentMap.isAtMaxColumn);
		// The right end stops him at x 1024.
		Assert.Equal(1024f, Richie.transform.position.x);
		Assert.False(Richie.enabled);
		int score = int.Parse(Gui.cachedScoreNum.text);
		Assert.True(score > 0);
		Assert.Equal(score, SavedGameManager.Inst.currentSave.GetDataForLevel(Level.UK).levelScore);
		Assert.True(SavedGameManager.Inst.currentSave.GetDataForLevel(Level.Netherlands).levelUnlocked);

		Assert.True(Player.Tap(GUI + "PauseMenus/WellDone/WellDoneBox/ContinueButton"));
		for (int i = 0; i < 300 && (BaseTileMap.currentMap == null || BaseTileMap.currentMap.GetType() != typeof(Netherlands)); i++)
			EngineHost.Frame();
		Assert.Equal("Netherlands", BaseTileMap.currentMap.GetType().Name);
		Assert.Equal(new[] { "GameScene", "LoadingScene", "GameScene" }, EngineHost.loadedScenes);
		Assert.Equal(Level.Netherlands, Gui.level);
		EngineHost.Frames(120);
		Assert.Single(GameObject.FindGameObjectsWithTag("GameScene"));
		// The loading screen is gone after the switch.
		Assert.Null(GameObject.Find("LoadingScreen"));
		Assert.True(Richie.enabled);
		NoExceptions();
	}

	// The portal -------------------------------------------------------------------------------------------------------

	// Each map's portal asks a running Richie; after No an appliance the map keeps on a platform (BaseTileMap.SpawnOnPlatform)
	// may throw him back when he runs into it (RichieController.coGetHurt), but not onto the portal again.
	[Fact]
	public void G1_EachMapsPortalAsks_NoMapKeepsAnApplianceWhereItThrowsRichieBackOntoIt()
	{
		foreach (Level level in s_Maps)
		{
			// The map places no appliances of its own, so only the kettle can hurt him.
			BaseTileMap map = WithoutAppliances(Load(level));
			Run(Right, 900, true, () => PortalAsks);
			Assert.True(PortalAsks, level + "'s portal");
			AnswerPopups();
			// a kettle on the first platform in sight after the portal
			int portal = Array.FindIndex(map.tileMapData, c => c.rows.Any(r => r.tiles.Any(t => t.tileType == TileInfo.Type.Portal)));
			// The search starts at the portal's column. A map with no visible platform from there
			// on gets -1, and the next line throws.
			int next = Array.FindIndex(map.tileMapData, portal, c => c.rows.Any(r => r.tiles.Any(t => t.tileType == TileInfo.Type.Platform && t.isVisible)));
			// The column has a transform only once it has been placed.
			Run(Right, 300, false, () => map.tileMapData[next].transform != null);
			Transform platform = map.tileMapData[next].transform.GetComponentsInChildren<Transform>().Single(t => t.name == "Platform" && t.renderer.enabled);
			// Half of 192, UK's platform width.
			SpawnOnGround(Appliance.Kettle, platform.position.x + 96f, platform);
			Run(Right, 300, false, () => Richie.currentAnimation == 9 || PortalAsks);
			Assert.Equal(9, Richie.currentAnimation);
			for (int i = 0; i < 150 && Richie.isFalling; i++)
				EngineHost.Frame();
			Assert.False(PortalAsks, level + "'s portal asked again");
		}
		NoExceptions();
	}

	// Stars -------------------------------------------------------------------------------------------------------------

	// LevelSelectZone.SetupLocation gives a level's flag a star per fifth of its blue orbs (s_NumBlueOrbsInLevels) in its score.
	[Fact]
	public void M4_EachMapsBlueOrbsCollectedToItsEnd_AfterNoAtItsPortal_ShowFiveStarsOnItsZoneMap()
	{
		int[] blueOrbs = { 41, 36, 35, 39, 37, 33 };
		string[] games = { "Underground", "CheeseMaze", "EiffelTower", "StatueOfLiberty", "Underground", "DragonChase" };
		for (int m = 0; m < s_Maps.Length; m++)
		{
			BaseTileMap map = WithoutAppliances(Load(s_Maps[m]));
			Run(Right, 900, true, () => PortalAsks);
			Assert.Equal("Would you like to play the\n'" + games[m] + "' minigame?", Gui.cachedPortalMenu[4].cachedText.text);
			AnswerPopups();
			Run(Right, 1200, true, () => PortalAsks || WellDoneShown || GameOverShown);
			Assert.True(WellDoneShown, s_Maps[m] + ": asked again or fell");
			IEnumerable<TileInfo> blue = map.tileMapData.SelectMany(c => c.rows).SelectMany(r => r.tiles).Where(t => t.tileType == TileInfo.Type.Orb && !t.isGreen);
			Assert.Equal(blueOrbs[m], blue.Count());
			Assert.All(blue, t => Assert.True(t.orbCollected));
			// Each blue orb is worth 1000, so UK's 41 give 41000. This only holds because
			// WithoutAppliances keeps stomp points out of the score.
			Assert.Equal(blueOrbs[m] * 1000, SavedGameManager.Inst.currentSave.GetDataForLevel(s_Maps[m]).levelScore);

			// the zone map as LevelSelectWorld opens it: the level's flag and its popup
			string zone = s_Maps[m] == Level.USA ? "USA" : s_Maps[m] == Level.China ? "China" : "Europe";
			// The game scene is destroyed and a frame passes before the menu scenes are loaded.
			UnityEngine.Object.Destroy(GameObject.Find("GameScene"));
			EngineHost.Frame();
			EngineHost.LoadScene("MenuTransition");
			EngineHost.LoadScene("LevelSelectZone" + zone);
			EngineHost.Frame();
			MenuTests.OpenZone("LevelSelectZone" + zone, zone == "USA" ? WorldLocation.NorthAmerica : zone == "China" ? WorldLocation.Asia : WorldLocation.Europe);
			string flag = "LevelSelectZone" + zone + "/" + (zone == "China" ? "Asia" : zone) + "/" + s_Maps[m] + "/Flag";
			Assert.True(Player.Tap(flag));
			EngineHost.Frames(5);
			Assert.All(new[] { 1, 2, 3, 4, 5 }, i => Assert.Equal("Hi-star", MenuTests.SpriteOf(flag + "/Star" + i)));
			Assert.All(new[] { 1, 2, 3, 4, 5 }, i => Assert.Equal("Hi-star", MenuTests.SpriteOf("LevelSelectZone" + zone + "/ZonePopup/Stars/Star" + i)));
		}
		NoExceptions();
	}

	// Rules -------------------------------------------------------------------------------------------------------------

	[Fact]
	public void Landing_OnAPlatformFromAJumpThenWalkingOffItFallsBackToTheGround()
	{
		Load(Level.UK);
		// To the first fact's orb and past its popup
		Run(Right, 200, false, () => Gui.cachedInfoOrbPopUp.enabled);
		AnswerPopups();
		EngineHost.Frames(40);

		// Run, jump, run on: he lands on column 7's platform, higher than the ground
		Assert.True(Player.Hold(Right, 8));
		Assert.True(Player.Tap(Jump));
		Assert.True(Player.Hold(Right, 22));
		for (int i = 0; i < 150 && (Richie.currentAnimation != 5 || Richie.isFalling); i++)
			EngineHost.Frame();
		Transform platform = Column(7).rows[1].cachedTransform.FindChild("Platform");
		// A lower cells y means he stands higher: below -605 is at least 20 above the ground.
		Assert.True(Cells.localPosition.y < UKGroundCellsY - 20f, "cells " + Cells.localPosition + " platform " + platform.position);
		// The platform's collider is 192 wide from its x.
		Assert.True(Richie.transform.position.x >= platform.position.x && Richie.transform.position.x <= platform.position.x + 192f, "richie " + Richie.transform.position + " platform " + platform.position + " cells " + Cells.localPosition);
		Assert.False(Richie.isFalling, "cells " + Cells.localPosition + " anim " + Richie.currentAnimation + " platform " + platform.position);
		Assert.Equal(5, Richie.currentAnimation);

		// Off its right end: he falls and lands on the ground again
		bool fell = false;
		// fell |= keeps true once he has fallen, even after he lands.
		Run(Right, 60, false, () => fell |= Richie.isFalling);
		Assert.True(fell);
		EngineHost.Frames(30);
		Assert.False(Richie.isFalling);
		Assert.Equal(UKGroundCellsY, Cells.localPosition.y, 1);
		NoExceptions();
	}

	[Fact]
	public void ColumnRecycling_ColumnsMoveAheadAsRichieRunsAndBackAsHeReturns()
	{
		Load(Level.UK);
		Func<int> first = () => Cells.GetComponentsInChildren<BaseTileMapColumn>().Min(c => c.columnIndex);
		// Stops at the first moment the lowest live column is 5 or more.
		Run(Right, 600, false, () => first() >= 5);
		int k = first();
		Assert.True(k >= 5);
		BaseTileMapColumn[] columns = Cells.GetComponentsInChildren<BaseTileMapColumn>();
		Assert.Equal(Enumerable.Range(k, 15), columns.Select(c => c.columnIndex).OrderBy(i => i));
		// the column that showed the start (column 4) shows another now: neither it nor its rows report the start
		Assert.All(columns, c => Assert.False(c.hasStartLocation || c.rows.Any(r => r.hasStartLocation), "column " + c.columnIndex));
		// each column sits at its index's place and shows its data
		Assert.All(columns, c => Assert.Equal(c.columnIndex * 256f, c.cachedTransform.localPosition.x));
		Assert.All(columns, c => Assert.Same(c.cachedTransform, BaseTileMap.currentMap.tileMapData[c.columnIndex].transform));
		// Columns 0 to k+14 have all been shown; k+15 has not been shown yet.
		Assert.All(Enumerable.Range(0, k + 15), i => Assert.True(BaseTileMap.currentMap.tileMapData[i].hasMadeFirstAppearance));
		Assert.False(BaseTileMap.currentMap.tileMapData[k + 15].hasMadeFirstAppearance);
		Assert.False(BaseTileMap.currentMap.isAtMinColumn);

		// Back to the left: the columns go back
		Run(Left, 600, false, () => first() == 0);
		Assert.Equal(Enumerable.Range(0, 15), Cells.GetComponentsInChildren<BaseTileMapColumn>().Select(c => c.columnIndex).OrderBy(i => i));
		Assert.True(BaseTileMap.currentMap.isAtMinColumn);
		NoExceptions();
	}
}
