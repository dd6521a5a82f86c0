using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Levels L5-L8: orbs, the HUD and its menus, the save, and the level items, played in GameScene as the loading screen loads it
// (and the items on the objects the trailer's and mini games' scenes hold).
public class LevelHudTests
{
	/// <summary>
	/// Every engine log line for the test lands here, because Play and Items point EngineHost.log
	/// at it after each Reset. NoExceptions scans it for lines starting "Exception:".
	/// </summary>
	List<string> m_Log = new List<string>();

	const string GUI = "GameScene/GUI/";
	const string Menus = GUI + "PauseMenus/";

	// LEVEL as LoadingScreen.cs:92-95 starts it (UK tutorial already seen); FRESHSAVE: the save holds only UK.
	CustomGUI Play(Level level, bool freshSave = true)
	{
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		Scenes.RegisterAll();
		// the sound manager and menu sounds that the main menu leaves to every level (MainMenuScene.cs:19-26), the menu gone
		EngineHost.LoadScene("MainMenuScene");
		// Only the main menu's root is destroyed, so whatever it left outside that root stays for
		// the level.
		UnityEngine.Object.DestroyImmediate(GameObject.Find("MainMenuScene"));
		// Cleared so that the scene asserts later in a test start from "GameScene".
		EngineHost.loadedScenes.Clear();
		if (freshSave)
		{
			// With freshSave false, the save SavedGameManager.Inst already holds is kept, so a
			// test can play on from its previous Play.
			SavedGameManager.Inst.ResetData();
		}
		PlayerPrefs.SetInt("ShownFirstInstructions", 1);
		EngineHost.LoadScene("GameScene");
		LevelLoader loader = GameObject.Find("GameScene/LevelLoader").GetComponent<LevelLoader>();
		// The level is set before the loader is enabled, so the loader starts with this level.
		loader.levelToLoad = level;
		loader.enabled = true;
		// These frames let the loader build the level before the HUD is looked up.
		EngineHost.Frames(3);
		return GameObject.Find("GameScene/GUI").GetComponent<CustomGUI>();
	}

	void NoExceptions()
	{
		Assert.DoesNotContain(m_Log, line => line.StartsWith("Exception:"));
	}

	// A tk2dButton sends its message once its press animation is over: give it the frames.
	static void Tap(string path)
	{
		Assert.True(Player.Tap(path), path + " not found");
		EngineHost.Frames(30);
	}

	static bool Shown(string path)
	{
		GameObject go = GameObject.Find(path);
		// A path that is not found counts as not shown rather than failing here.
		return go != null && go.renderer.enabled;
	}

	static bool Enabled(string path)
	{
		return GameObject.Find(path).GetComponent<tk2dButton>().enabled;
	}

	static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
	}

	static List<Orb> Orbs()
	{
		return GameObject.Find("GameScene").transform.GetComponentsInChildren<Orb>().ToList();
	}

	static SaveLevelData Saved(Level level)
	{
		return SavedGameManager.Inst.currentSave.GetDataForLevel(level);
	}

	// Frames until the HUD's score shows TEXT (a blue orb flies to it first).
	static void UntilScoreShows(CustomGUI gui, string text)
	{
		// This waits at most 150 frames. On timeout the assert reports the text last shown.
		for (int i = 0; i < 150 && gui.cachedScoreNum.text != text; i++)
		{
			EngineHost.Frame();
		}
		Assert.Equal(text, gui.cachedScoreNum.text);
	}

	#region Jobs

	[Fact]
	public void L5_RunningIntoOrbs_BlueScoresAndGreenShowsItsFact()
	{
		CustomGUI gui = Play(Level.UK);
		List<Orb> orbs = Orbs();
		Orb green = orbs.First(o => o.orbColour == OrbColour.Green && o.positionID == 1);
		Orb blue = orbs.Where(o => o.orbColour == OrbColour.Blue).OrderBy(o => o.transform.position.x).First();
		// Orbs on the screen can be caught; those beyond its right edge wait until they scroll in
		Assert.True(green.cachedCollider.enabled);
		// Orbs within 90 of the 1152 right edge are checked neither way.
		Assert.All(orbs.Where(o => o.transform.position.x > 1152f + 90f), o => Assert.False(o.cachedCollider.enabled));

		// Holds right for 60 frames, then gives 30 more for the pop-up to open.
		Player.Hold(GUI + "RightLeftTrans/RightButton", 60);
		EngineHost.Frames(30);
		// green: its HUD slot is filled and its fact pops up, the level waits
		Assert.Equal(new[] { true, false, false, false, false }, gui.cachedInfoOrbManager.orbCollected);
		Assert.True(gui.cachedInfoOrbManager.OrbForIndex(1)[2].cachedRenderer.enabled);
		Assert.True(gui.cachedInfoOrbPopUp.enabled);
		Assert.Equal("In Europe, 35% of all electricity is produced by nuclear power plants.", Text(GUI + "OrbPopup/Text"));
		Assert.True(Shown(GUI + "OrbPopup/Text"));
		Assert.False(Enabled(GUI + "JumpButton"));
		Tap(GUI + "OrbPopup/CloseButton");
		Assert.False(gui.cachedInfoOrbPopUp.enabled);
		Assert.False(Shown(GUI + "OrbPopup/Text"));
		Assert.True(Enabled(GUI + "JumpButton"));

		// blue: +1000 at once, shown on the HUD when it reaches the score, and the battery fills by 1000 of 14000
		Assert.Equal(1000, gui.scoreForCurrentScene);
		UntilScoreShows(gui, "1000");
		// These frames let the gauge catch up with the new percentage.
		EngineHost.Frames(40);
		// 0.5 + 1000 / 14000 ≈ 0.5714.
		Assert.Equal(0.5f + 1000f / 14000f, gui.batteryPercentage, 4);
		// The gauge is 90 high when full, so 0.5714 * 90 ≈ 51.43.
		Assert.Equal(gui.batteryPercentage * 90f, gui.cachedBatteryGradient.cachedTransform.localScale.y, 2);
		// Both collected orbs are destroyed, and Unity's == treats a destroyed object as null.
		Assert.True(green == null && blue == null);

		// a row whose data has an empty tile before its blue orb, shown again: collecting the orb marks the orb's own tile
		TileMapColumn column = BaseTileMap.currentMap.tileMapData.First(c => c.transform != null && c.rows.Any(r => r.tiles.Any(t => t.tileType == TileInfo.Type.Orb && !t.isGreen && !t.orbCollected)));
		TileMapRow row = column.rows.First(r => r.tiles.Any(t => t.tileType == TileInfo.Type.Orb && !t.orbCollected));
		// Putting an empty tile first shifts every tile one place, so the orb's tile no longer
		// sits at its old index.
		row.tiles = new[] { new TileInfo() }.Concat(row.tiles).ToArray();
		// This rebuilds the column's objects from the changed data, and the next frame applies it.
		column.transform.GetComponent<BaseTileMapColumn>().SetColumnData(column);
		EngineHost.Frame();
		Orb moved = column.transform.GetComponentsInChildren<Orb>().Single(o => o.orbColour == OrbColour.Blue);
		// Putting the orb on Richie makes them touch, as scrolling would.
		moved.transform.position = GameObject.Find("GameScene/Richie").transform.position;
		EngineHost.Frames(3);
		Assert.True(row.tiles.Single(t => t.tileType == TileInfo.Type.Orb).orbCollected);

		// an orb's fade, stopped (as a collected one's is) and started again, fades it out and tells so
		Orb fading = Orbs().First(o => o.orbColour == OrbColour.Blue && o != moved);
		int gone = 0;
		fading.OrbDisappearedEvent += delegate { gone++; };
		fading.StartDisappearTimer(0.2f);
		// The stopped fade must not raise OrbDisappearedEvent, even after the 0.2 s has passed.
		fading.StopDisappear(true);
		EngineHost.Frames(20);
		Assert.Equal(0, gone);
		fading.StartDisappearTimer(0.2f);
		EngineHost.Frames(20);
		Assert.Equal(1, gone);
		Assert.Equal(0f, fading.cachedSprite.color.a);
		NoExceptions();
	}

	[Fact]
	public void L6_PauseSettingsQuitAndResume()
	{
		CustomGUI gui = Play(Level.UK);
		Tap(GUI + "PauseBtnTrans/PauseButton");
		Assert.True(gui.isPaused);
		Assert.True(Shown(Menus + "Pause/PauseBox/ResumeButton") && Enabled(Menus + "Pause/PauseBox/ResumeButton"));
		Assert.False(Enabled(GUI + "JumpButton") || Enabled(GUI + "RightLeftTrans/LeftButton") || Enabled(GUI + "PauseBtnTrans/PauseButton"));
		// the sound button, toggled while the sound is on as the menus' is, mutes on the first tap
		Assert.Equal("Sound-on", MenuTests.SpriteOf(Menus + "SoundButtonTrans/SoundButton"));
		Tap(Menus + "SoundButtonTrans/SoundButton");
		Assert.True(SoundManager.Current.isMuted);
		Assert.Equal("Sound-off", MenuTests.SpriteOf(Menus + "SoundButtonTrans/SoundButton"));

		Tap(Menus + "Pause/PauseBox/SettingsButton");
		Assert.True(Shown(Menus + "Settings/SettingsBox/BackButton"));
		Assert.False(Shown(Menus + "Pause/PauseBox/ResumeButton"));
		// the sliders open at the saved volumes (music 0.75: eight markers) and set them
		Assert.Equal("down_image", MenuTests.SpriteOf(Menus + "Settings/SettingsBox/MusicVolSlider/Part7"));
		Assert.Equal("up_image", MenuTests.SpriteOf(Menus + "Settings/SettingsBox/MusicVolSlider/Part8"));
		// Dragging left from Part4 by 60 in 5 steps sets 0.3.
		Assert.True(Player.Drag(Menus + "Settings/SettingsBox/MusicVolSlider/Part4", -60f, 0f, 5));
		Assert.Equal(0.3f, SoundManager.Current.musicVolume);
		// The new volume is written to the prefs as well as to the sound manager.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("music_volume", 0f));
		Tap(Menus + "Settings/SettingsBox/BackButton");
		Assert.False(Shown(Menus + "Settings/SettingsBox/BackButton"));

		Tap(Menus + "Pause/PauseBox/QuitButton");
		Assert.True(Shown(Menus + "Quit/QuitBox/YesButton"));
		Tap(Menus + "Quit/QuitBox/NoButton");
		Assert.False(Shown(Menus + "Quit/QuitBox/YesButton"));

		Tap(Menus + "Pause/PauseBox/ResumeButton");
		Assert.False(gui.isPaused);
		Assert.False(Shown(Menus + "Pause/PauseBox/ResumeButton") || Shown(Menus + "Fade"));
		Assert.True(Enabled(GUI + "JumpButton") && Enabled(GUI + "RightLeftTrans/RightButton") && Enabled(GUI + "PauseBtnTrans/PauseButton"));
		// Quit then No, and Resume, load no scene.
		Assert.Equal(new[] { "GameScene" }, EngineHost.loadedScenes);
		NoExceptions();
	}

	[Fact]
	public void L6_WellDone_ShareSubmitAndContinueToTheNextLevel()
	{
		CustomGUI gui = Play(Level.UK);
		// The 70 frames give the score time to count up before well done reads it.
		gui.StartCoroutine(gui.coAddScore(500));	// a stomped appliance (RichieController.cs:473)
		EngineHost.Frames(70);
		gui.ShowWellDone();							// Richie at the map's end (RichieController.cs:1123)
		EngineHost.Frame();
		Assert.True(Shown(Menus + "WellDone/Title"));
		Assert.Equal("500", Text(Menus + "WellDone/WellDoneBox/ScoreNumText"));

		Tap(Menus + "WellDone/WellDoneBox/FacebookButton");
		Assert.Equal("Score posted to Facebook.", Text(Menus + "DialogBox/ScoreText"));
		Assert.True(Shown(Menus + "DialogBox/ScoreText"));
		// Continue stays disabled while the dialog is open.
		Assert.False(Enabled(Menus + "WellDone/WellDoneBox/ContinueButton"));
		// Tapping the dialog's Fade closes it.
		Tap(Menus + "DialogBox/Fade");
		Assert.False(Shown(Menus + "DialogBox/ScoreText"));
		Assert.True(Enabled(Menus + "WellDone/WellDoneBox/TwitterButton"));
		Tap(Menus + "WellDone/WellDoneBox/TwitterButton");
		Assert.Equal("Score shared on Twitter.", Text(Menus + "DialogBox/ScoreText"));
		Tap(Menus + "DialogBox/Fade");
		Assert.Contains(m_Log, line => line.StartsWith("Facebook post: I've just scored 500 points"));
		Assert.Contains(m_Log, line => line.StartsWith("Tweet: I've just scored 500 points"));

		Tap(Menus + "WellDone/WellDoneBox/SubmitButton");
		Assert.True(Shown(Menus + "WellDone/WellDoneBox/EnterName/AcceptButton"));
		// The prompt text is unchanged, so nothing was submitted.
		Tap(Menus + "WellDone/WellDoneBox/EnterName/AcceptButton");	// no name: refused
		Assert.Equal("Enter your name (Max 4 characters)", Text(Menus + "WellDone/WellDoneBox/EnterName/EnterNameText"));
		// the name box opens the keyboard; the player types into it and closes it, the field keeps four characters
		Tap(Menus + "WellDone/WellDoneBox/EnterName/BGBox");
		// The typed text goes to the open keyboard. TextWriter.Null drops the runner's output.
		Player.Run(new[] { "type RICHIE" }, System.IO.TextWriter.Null);
		// "RICHIE" is cut to its first four characters, "RICH".
		Assert.Equal("RICH", Text(Menus + "WellDone/WellDoneBox/EnterName/BGBox/NameText"));
		Tap(Menus + "WellDone/WellDoneBox/EnterName/AcceptButton");
		Assert.Equal("Score submitted.", Text(Menus + "WellDone/WellDoneBox/EnterName/EnterNameText"));
		LeaderboardScore[] table = null;
		// table is read right away, so this relies on TopTen calling back before it returns.
		// Otherwise table is still null.
		Leaderboard.TopTen(delegate(LeaderboardScore[] scores) { table = scores; }, null);
		Assert.Contains(table, s => s.name == "RICH" && s.score == 500);
		Tap(Menus + "WellDone/WellDoneBox/EnterName/CancelButton");	// now labelled "Close"
		Assert.True(Enabled(Menus + "WellDone/WellDoneBox/ContinueButton"));

		Tap(Menus + "WellDone/WellDoneBox/ContinueButton");
		// 120 frames let the loading scene run through to the next GameScene.
		EngineHost.Frames(120);
		Assert.Equal(new[] { "GameScene", "LoadingScene", "GameScene" }, EngineHost.loadedScenes);
		Assert.Equal(Level.Netherlands, GameObject.Find("GameScene/GUI").GetComponent<CustomGUI>().level);
		Assert.True(GameObject.Find("GameScene/Netherlands") != null);
		Assert.True(GameObject.Find("GameScene/UK") == null);
		NoExceptions();
	}

	[Fact]
	public void L7_WellDoneSavesTheLevelAndUnlocksTheNext_SettingsResetClearsIt()
	{
		CustomGUI gui = Play(Level.UK);
		Assert.False(Saved(Level.Netherlands).levelUnlocked);
		// unlockedLocations is indexed from Europe, so Europe is [0].
		Assert.False(SavedGameManager.Inst.currentSave.unlockedLocations[WorldLocation.NorthAmerica - WorldLocation.Europe]);
		gui.StartCoroutine(gui.coAddScore(500));
		EngineHost.Frames(70);
		gui.ShowWellDone();
		EngineHost.Frame();
		// Well done writes the save to the prefs at once, under these keys.
		Assert.Equal(500, PlayerPrefs.GetInt("SaveGame_Level_UK_Score", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("SaveGame_Level_UK_isUnlocked", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("SaveGame_Level_Netherlands_isUnlocked", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("SaveGame_Location_EuropeUnlocked", 0));
		Assert.Equal(500, Saved(Level.UK).levelScore);
		Assert.True(Saved(Level.Netherlands).levelUnlocked);
		Assert.True(Shown(Menus + "WellDone/WellDoneBox/HighScore"));

		// the next level, from the same save: pause, settings, reset, yes
		Play(Level.Netherlands, false);
		Tap(GUI + "PauseBtnTrans/PauseButton");
		Tap(Menus + "Pause/PauseBox/SettingsButton");
		Tap(Menus + "Settings/SettingsBox/ResetButton");
		Assert.True(Shown(Menus + "Settings/SettingsBox/ResetPopup/YesButton"));
		Tap(Menus + "Settings/SettingsBox/ResetPopup/YesButton");
		EngineHost.Frames(120);
		Assert.Equal(0, PlayerPrefs.GetInt("SaveGame_Level_UK_Score", 0));
		Assert.True(Saved(Level.UK).levelUnlocked);
		Assert.False(Saved(Level.Netherlands).levelUnlocked);
		// Reset goes back through the loading scene to level select, and GameScene is unloaded.
		Assert.Equal(new[] { "GameScene", "LoadingScene", "LevelSelect", "MenuTransition" }, EngineHost.loadedScenes);
		Assert.True(GameObject.Find("GameScene") == null);
		NoExceptions();
	}

	// The trailer's UK page (Trailer.cs:794-857): "Trams" with MoveAndTile and TrainBounce, each tram a Tile and MovablePlatform
	// whose "TramColliderTop" (Train1Collided) puts Richie on it.
	[Fact]
	public void L8_TramsBounceCarryRichieAndTileOn()
	{
		Items(delegate(Transform root)
		{
			GameObject world = Art.Node("World", root);
			GameObject trams = Art.Node("Trams", world.transform, 0f, -100f);
			trams.AddComponent<MoveAndTile>().duration = 0.5f;
			trams.AddComponent<TrainBounce>();
			for (int i = 0; i < 3; i++)
			{
				GameObject tram = Art.Node("Tram" + (i + 1), trams.transform, i * 200f, 0f);
				Art.Sprite<tk2dSprite>(tram, s_ItemArt, "Tram");	// 200 wide
				tram.AddComponent<Tile>();
				tram.AddComponent<MovablePlatform>();
				GameObject top = Art.Node("TramColliderTop", tram.transform, 0f, 50f);
				// With only Tram1's top enabled, Richie lands on Tram1 alone.
				Art.Box(top, 200f, 20f, true).enabled = i == 0;	// as the trailer, only the tram Richie lands on takes him
				top.AddComponent<Train1Collided>();
			}
			// Richie riding: the level's controller is not part of the trailer's tram ride
			GameObject richie = Scenes.BuildRichie(root);
			// Without the level's controller, only the tram moves Richie.
			UnityEngine.Object.DestroyImmediate(richie.GetComponent<RichieController>());
			richie.transform.localPosition = new Vector3(0f, -20f, 0f);
			Art.Box(richie, 100f, 100f);
			// Unity sends trigger messages only when one of the two has a Rigidbody. useGravity is
			// off so he does not fall.
			richie.AddComponent<Rigidbody>().useGravity = false;
		});
		// A fixed seed makes the bounce the same on every run.
		EngineHost.Seed(1);
		MoveAndTile trams = GameObject.Find("World/Trams").GetComponent<MoveAndTile>();
		MovablePlatform tram1 = GameObject.Find("Trams/Tram1").GetComponent<MovablePlatform>();
		Transform richie = GameObject.Find("Items/Richie").transform;
		List<string> movedToEnd = new List<string>();
		trams.TileMovedToEnd += delegate(MoveAndTile sender, Tile tile, Direction side) { movedToEnd.Add(tile.name + " " + side); };

		// Richie lands on the first tram; it bounces and he goes up and down with it, on it all the way
		float highest = 0f, highestRichie = -20f, gapLow = float.MaxValue, gapHigh = float.MinValue;
		for (int i = 0; i < 30; i++)
		{
			EngineHost.Frame();
			highest = Mathf.Max(highest, tram1.cachedTransform.localPosition.y);
			highestRichie = Mathf.Max(highestRichie, richie.localPosition.y);
			if (tram1.cachedCharacter != null)
			{
				gapLow = Mathf.Min(gapLow, richie.localPosition.y - tram1.cachedTransform.localPosition.y);
				gapHigh = Mathf.Max(gapHigh, richie.localPosition.y - tram1.cachedTransform.localPosition.y);
			}
		}
		// The gap stays constant while he is on the tram, which shows he moved with it.
		Assert.Equal(gapLow, gapHigh, 1);
		Assert.True(tram1.cachedCharacter == richie.GetComponent<Richie>());
		Assert.InRange(highest, 1f, 20f);
		// Richie starts at -20, so his peak is -20 plus the tram's peak.
		Assert.Equal(-20f + highest, highestRichie, 1);
		// the trams roll one tram width left and start over
		Assert.InRange(trams.cachedTransform.localPosition.x, -200f, -150f);

		// as the world scrolls left, a tram that has gone off the left is put after the last
		Transform world = GameObject.Find("Items/World").transform;
		// At -300 Tram1, which spans 0-200 in the trams, is past the left edge. Tram2 is only
		// partly past it.
		world.localPosition = new Vector3(-300f, 0f, 0f);
		EngineHost.Frames(40);
		Assert.Equal(new[] { "Tram1 Right" }, movedToEnd);
		// Tram1 moves after Tram3 at 400, giving 400 + 200 = 600.
		Assert.Equal(600f, tram1.cachedTransform.localPosition.x);
		Assert.Equal(new[] { "Tram2", "Tram3", "Tram1" }, trams.cachedTiles.Select(t => t.name));
		NoExceptions();
	}

	#endregion

	#region Rules

	[Fact]
	public void ScoreAndBattery_StompAddsHurtTakesNeverBelowZero_BlueOrbsFillToFull_EmptyIsGameOverThenPlayAgain()
	{
		CustomGUI gui = Play(Level.UK);
		// Each level starts with the battery half full.
		Assert.Equal(0.5f, gui.batteryPercentage);

		// a stomp: +500, the battery stays
		gui.StartCoroutine(gui.coAddScore(500));
		EngineHost.Frames(70);
		Assert.Equal("500", gui.cachedScoreNum.text);
		Assert.Equal(500, gui.scoreForCurrentScene);
		Assert.Equal(0.5f, gui.batteryPercentage);
		// 0.5 * 90 = 45.
		Assert.Equal(45f, gui.cachedBatteryGradient.cachedTransform.localScale.y, 2);

		// hurt by a bulb: -1000, the score stops at 0, the battery loses 1000 of 14000 and drains on the HUD
		gui.StartCoroutine(gui.coLoseScore(1000));
		EngineHost.Frames(70);
		// 0 - 1000 stops at 0, not -1000.
		Assert.Equal("0", gui.cachedScoreNum.text);
		Assert.Equal(0, gui.scoreForCurrentScene);
		// 0.5 - 1000 / 14000 ≈ 0.4286.
		Assert.Equal(0.5f - 1000f / 14000f, gui.batteryPercentage, 4);
		Assert.Equal(gui.batteryPercentage * 90f, gui.cachedBatteryGradient.cachedTransform.localScale.y, 2);
		Assert.False(gui.cachedBatteryGlow.cachedRenderer.enabled);

		// a blue orb on a nearly full battery fills it to full, no more
		gui.batteryPercentage = 0.98f;
		Orb blue = Orbs().First(o => o.orbColour == OrbColour.Blue && o.cachedCollider.enabled);
		blue.transform.position = GameObject.Find("GameScene/Richie").transform.position;	// the map brings it to Richie
		EngineHost.Frame();
		UntilScoreShows(gui, "1000");
		EngineHost.Frames(20);
		Assert.Equal(1f, gui.batteryPercentage);
		Assert.Equal(90f, gui.cachedBatteryGradient.cachedTransform.localScale.y, 2);

		// hurt until the battery is empty: game over, Richie stops
		for (int i = 0; i < 5; i++)
		{
			// Each hit takes 3000 / 14000 ≈ 0.214. Five take ≈ 1.07, which is more than the
			// battery holds.
			gui.StartCoroutine(gui.coLoseScore(3000));
		}
		EngineHost.Frames(70);
		Assert.Equal(0f, gui.batteryPercentage);
		Assert.True(Shown(Menus + "GameOver/GameOverBox/PlayAgainButton"));
		Assert.Equal("0", Text(Menus + "GameOver/GameOverBox/ScoreNumText"));
		Assert.False(GameObject.Find("GameScene/Richie").GetComponent<Richie>().enabled);
		Assert.False(Enabled(GUI + "JumpButton"));

		Tap(Menus + "GameOver/GameOverBox/PlayAgainButton");
		EngineHost.Frames(120);
		Assert.Equal(new[] { "GameScene", "LoadingScene", "GameScene" }, EngineHost.loadedScenes);
		CustomGUI again = GameObject.Find("GameScene/GUI").GetComponent<CustomGUI>();
		Assert.Equal(Level.UK, again.level);
		Assert.Equal("0", again.cachedScoreNum.text);
		// Play again starts the level over, at 0 and half a battery.
		Assert.Equal(0.5f, again.batteryPercentage);
		NoExceptions();
	}

	[Fact]
	public void Save_ReplayKeepsTheBestScoreAndFoundOrbs_NextLevelKeepsItsPlay_ContinentsUnlock_FinalLevelEnds()
	{
		// UK played before: 5000 and orbs 1, 2; the Netherlands played too: 3000 and orb 4
		CustomGUI gui = Play(Level.UK);
		// The last argument marks the level unlocked.
		SavedGameManager.Inst.currentSave.SetDataForLevel(Level.UK, 5000, new[] { true, true, false, false, false }, true);
		SavedGameManager.Inst.currentSave.SetDataForLevel(Level.Netherlands, 3000, new[] { false, false, false, true, false }, true);
		gui.StartCoroutine(gui.coAddScore(500));
		EngineHost.Frames(70);
		gui.ShowWellDone();
		EngineHost.Frame();
		// A replay scoring 500 keeps the best, 5000, and its orbs. HighScore stays hidden.
		Assert.Equal(5000, Saved(Level.UK).levelScore);
		Assert.Equal(new[] { true, true, false, false, false }, Saved(Level.UK).orbsCollected);
		Assert.False(Shown(Menus + "WellDone/WellDoneBox/HighScore"));
		// Unlocking the Netherlands again keeps what it already has.
		Assert.Equal(3000, Saved(Level.Netherlands).levelScore);
		Assert.Equal(new[] { false, false, false, true, false }, Saved(Level.Netherlands).orbsCollected);
		Assert.True(Saved(Level.Netherlands).levelUnlocked);

		// each next level unlocks its continent: after France the USA (North America), after Germany China (Asia)
		SaveGame save = SavedGameManager.Inst.currentSave;
		Assert.Equal(Level.USA, save.GetNextLevelAndUnlock(Level.France));
		Assert.True(save.unlockedLocations[WorldLocation.NorthAmerica - WorldLocation.Europe]);
		Assert.False(save.unlockedLocations[WorldLocation.Asia - WorldLocation.Europe]);
		Assert.Equal(Level.China, save.GetNextLevelAndUnlock(Level.Germany));
		Assert.True(save.unlockedLocations[WorldLocation.Asia - WorldLocation.Europe]);
		Assert.Equal(1, PlayerPrefs.GetInt("SaveGame_Location_AsiaUnlocked", 0));
		Assert.True(Saved(Level.China).levelUnlocked);

		// China is the last: well done tells so and offers no next level
		gui = Play(Level.China, false);
		gui.ShowWellDone();
		EngineHost.Frame();
		Assert.True(Shown(Menus + "FinalLevelInfo/Text"));
		Assert.False(Enabled(Menus + "WellDone/WellDoneBox/ContinueButton"));
		Assert.True(Saved(Level.China).levelUnlocked);

		// every level open, the last (Ukraine) played: unlocking the next level keeps its score and orbs
		foreach (Level open in SaveGame.s_LevelOrder)
			save.SetDataForLevel(open, open == Level.Ukraine ? 2000 : 0, new[] { open == Level.Ukraine, false, false, false, false }, true);
		// With no level after Ukraine, UnlockNextLevel answers Ukraine itself.
		Assert.Equal(Level.Ukraine, save.UnlockNextLevel());
		Assert.Equal(2000, Saved(Level.Ukraine).levelScore);
		Assert.True(Saved(Level.Ukraine).orbsCollected[0]);

		// a save with nothing in it (first run, or cleared) starts with UK and Europe open, nothing else
		EngineHost.Reset();	// clears the prefs
		EngineHost.log = m_Log.Add;
		// A new manager reads the emptied prefs, whereas SavedGameManager.Inst would keep its own
		// save.
		SavedGameManager fresh = new SavedGameManager();
		Assert.True(fresh.currentSave.GetDataForLevel(Level.UK).levelUnlocked);
		Assert.False(fresh.currentSave.GetDataForLevel(Level.Netherlands).levelUnlocked);
		Assert.Equal(new[] { true, false, false, false, false }, fresh.currentSave.unlockedLocations);
		NoExceptions();
	}

	[Fact]
	public void Marquee_ScrollsItsMessageThroughThenCloses_OrClosesOnItsCloseButton()
	{
		CustomGUI gui = Play(Level.UK);
		MessageBox box = gui.cachedMessageBox;
		box.AddMessage("Hello there, Richie!");
		box.enabled = true;
		EngineHost.Frames(20);
		Assert.False(Enabled(GUI + "JumpButton"));
		Assert.True(box.closeButton != null);
		Assert.StartsWith("Hello", box.cachedMarqueeText.cachedText.text);
		// the text runs in from the right edge, across and out at the left (400 units a second over 2 x 1152)
		for (int i = 0; i < 400 && box.enabled; i++)
		{
			EngineHost.Frame();
		}
		Assert.False(box.enabled);
		Assert.DoesNotContain("Richie", box.cachedMarqueeText.cachedText.text);
		// The close button goes only some frames after the box closes.
		EngineHost.Frames(65);
		Assert.True(box.closeButton == null);
		Assert.True(Enabled(GUI + "JumpButton"));

		box.AddMessage("Another one");
		box.enabled = true;
		EngineHost.Frames(65);
		// The close button is instantiated, and Unity names such copies with "(Clone)".
		Tap(GUI + "MessageBox/CloseButton(Clone)");
		Assert.False(box.enabled);
		EngineHost.Frames(65);
		Assert.True(box.closeButton == null);
		Assert.True(Enabled(GUI + "JumpButton"));
		NoExceptions();
	}

	[Fact]
	public void Items_BoxCollidableOnlyOnScreen_CollisionHideHidesOnTouch_SparksFlash()
	{
		Items(delegate(Transform root)
		{
			GameObject box = Art.Node("Box", root, 1000f, 0f);
			Art.Sprite<tk2dSprite>(box, s_ItemArt, "Tram");
			Art.Box(box, 200f, 100f);
			box.AddComponent<BoxCollidable>();

			GameObject hide = Art.Node("Hide", root, -300f, 0f);
			Art.Sprite<tk2dSprite>(hide, s_ItemArt, "Tram");
			Art.Box(hide, 200f, 100f, true);
			hide.AddComponent<CollisionHide>();
			GameObject ball = Art.Node("Ball", root, -300f, 300f);
			Art.Box(ball, 50f, 50f);
			ball.AddComponent<Rigidbody>().useGravity = false;

			GameObject spark = Art.Node("Spark", root, 0f, 200f);
			Art.Sprite<tk2dSprite>(spark, s_ItemArt, "Spark").cachedRenderer.enabled = false;
			GameObject emitter = Art.Node("SparkEmitter", spark.transform);
			emitter.AddComponent<ParticleEmitter>();
			emitter.AddComponent<ParticleRenderer>();
			spark.AddComponent<SparkScript>();
		});
		EngineHost.Seed(3);
		BoxCollider box = GameObject.Find("Items/Box").GetComponent<BoxCollider>();
		Transform ball = GameObject.Find("Items/Ball").transform;
		tk2dSprite spark = GameObject.Find("Items/Spark").GetComponent<tk2dSprite>();

		EngineHost.Frame();
		// Spanning 900-1100, the box is beyond the 480 half width.
		Assert.False(box.enabled);				// off the screen (half width 480)
		box.transform.localPosition = new Vector3(200f, 0f, 0f);
		EngineHost.Frame();
		// At 200 it spans 100-300, inside the screen.
		Assert.True(box.enabled);
		box.transform.localPosition = new Vector3(-1000f, 0f, 0f);
		EngineHost.Frame();
		Assert.False(box.enabled);

		Assert.True(GameObject.Find("Items/Hide").renderer.enabled);
		// Moving the ball onto Hide makes them touch.
		ball.localPosition = new Vector3(-300f, 0f, 0f);
		EngineHost.Frame();
		Assert.False(GameObject.Find("Items/Hide").renderer.enabled);

		// a spark waits 1.5-7 s, fades in over 0.1 s, bursts, fades out over 0.2 s and hides
		int shownAt = -1;
		for (int i = 0; i < 430 && shownAt < 0; i++)
		{
			EngineHost.Frame();
			if (spark.cachedRenderer.enabled)
			{
				shownAt = EngineHost.frameCount;
			}
		}
		// 7.2 leaves some slack past the 7 s longest wait.
		Assert.InRange(EngineHost.time, 1.5f, 7.2f);
		float brightest = 0f;
		while (spark.cachedRenderer.enabled && EngineHost.frameCount < shownAt + 40)
		{
			brightest = Mathf.Max(brightest, spark.color.a);
			EngineHost.Frame();
		}
		Assert.Equal(1f, brightest, 2);
		Assert.False(spark.cachedRenderer.enabled);
		// This covers 0.1 s in and 0.2 s out, with a few frames' slack either way.
		Assert.InRange(EngineHost.frameCount - shownAt, 17, 22);
		Assert.Equal(0f, spark.color.a, 2);
		NoExceptions();
	}

	[Fact]
	public void ScreenBordersFillBeyondTheGameWidth_TrailerBatteryShrinksFromTheTop()
	{
		// the mini games' camera "Borders" (UndergroundController.cs:781): on a screen wider than 3:2 they cover past 1152
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		EngineHost.SetScreen(1136, 640);
		EngineHost.RegisterScene("Bordered", delegate
		{
			Camera camera = Art.Camera("Main Camera", null, 768f);
			GameObject borders = Art.Node("Borders", camera.transform);
			borders.AddComponent<ScreenBorders>();
			foreach (string side in new string[] { "BorderLeft", "BorderRight" })
			{
				Art.Node(side, borders.transform).AddComponent<FourVertexGradient>();
			}
		});
		EngineHost.LoadScene("Bordered");
		EngineHost.Frame();
		// 768 * 1136 / 640 = 1363.2 wide, so 211.2 lies past 1152 on each side.
		float outside = 768f * 1136f / 640f - 1152f;
		Transform left = GameObject.Find("Borders/BorderLeft").transform;
		Transform right = GameObject.Find("Borders/BorderRight").transform;
		// Left is mirrored with a negative scale so it grows outwards.
		Assert.Equal(-outside, left.localScale.x, 2);
		Assert.Equal(outside, right.localScale.x, 2);
		Assert.Equal(-outside - 1152f, left.localPosition.x, 2);
		Assert.Equal(outside + 1152f, right.localPosition.x, 2);
		Assert.True(left.renderer.enabled && right.renderer.enabled);
		Assert.Equal(1152, ScreenBorders.s_MaxScreenWidth);

		// a 4:3 screen needs none
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		// 768 * 1024 / 768 = 1024 wide, under 1152, so no border is needed.
		EngineHost.SetScreen(1024, 768);
		EngineHost.RegisterScene("Bordered", delegate
		{
			Camera camera = Art.Camera("Main Camera", null, 768f);
			GameObject borders = Art.Node("Borders", camera.transform);
			borders.AddComponent<ScreenBorders>();
			foreach (string side in new string[] { "BorderLeft", "BorderRight" })
			{
				Art.Node(side, borders.transform).AddComponent<FourVertexGradient>();
			}
		});
		EngineHost.LoadScene("Bordered");
		EngineHost.Frame();
		Assert.False(GameObject.Find("Borders/BorderLeft").renderer.enabled);
		Assert.False(GameObject.Find("Borders").GetComponent<ScreenBorders>().enabled);

		// the trailer's HUD battery (Trailer.cs:1574): its "Mid" is a gradient that shrinks and stays on the bottom
		Items(delegate(Transform root)
		{
			GameObject battery = Art.Node("Battery", root);
			GameObject mid = Art.Node("Mid", battery.transform);
			mid.AddComponent<tk2dGradientSprite>();
			mid.transform.localScale = new Vector3(30f, 1f, 1f);
			battery.AddComponent<Battery>();
		});
		Battery b = GameObject.Find("Items/Battery").GetComponent<Battery>();
		b.SetHealthToPercentage(1f);
		// At full health the Mid stays where it is.
		Assert.Equal(0f, b.cachedMid.cachedTransform.localPosition.y);
		b.SetHealthToPercentage(0.25f);
		Assert.Equal(0.25f, b.cachedMid.cachedTransform.localScale.y);
		// At 0.25 high it moves down by 1 - 0.25 = 0.75, so its bottom stays at the start height's
		// bottom.
		Assert.Equal(-0.75f, b.cachedMid.cachedTransform.localPosition.y, 4);
		Assert.Equal(1f, b.cachedStartPowerHeight);
		NoExceptions();
	}

	#endregion

	#region Items scene

	/// <summary>
	/// Items sets this before loading the scene, and the build delegates read it.
	/// </summary>
	static tk2dSpriteCollectionData s_ItemArt;

	// A fresh engine with Richie's art, a 640-high camera and the items BUILD puts under "Items", loaded as a scene.
	void Items(Action<Transform> build)
	{
		EngineHost.Reset();
		EngineHost.log = m_Log.Add;
		Scenes.RegisterAll();
		// Each sprite is 200 x 100.
		s_ItemArt = Art.Collection("Items", 200f, 100f, "Tram", "Spark");
		EngineHost.RegisterScene("Items", delegate
		{
			GameObject root = new GameObject("Items");
			// Half height 320 gives a 640-high view.
			Art.Camera("Main Camera", root.transform, 320f);
			build(root.transform);
		});
		EngineHost.LoadScene("Items");
	}

	#endregion
}
