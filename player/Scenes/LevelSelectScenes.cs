/*
 * Builds the level-select scenes from code: a world map and three continent maps, each made on
 * demand by a factory that RegisterLevelSelect hands to EngineHost under a scene name.
 * BuildLevelSelect lays out the world art, five padlocks tagged with their WorldLocation, the
 * magnifying glass with sixteen fade gradients around its lens, the buttons and the info panel,
 * and returns the LevelSelectWorld it attached to the root. BuildLevelSelectZone does the same for
 * one continent, calling BuildZoneArea once per level and adding a shared level popup and a yes/no
 * prompt. Every registered factory passes a null parent.
 */
using UnityEngine;

// LevelSelect: the world map (LevelSelectWorld) with a padlock per continent (WorldZone) and the magnifying glass;
// LevelSelectZoneEurope/USA/China: a continent's map (LevelSelectZone) with a flag per level (ZoneArea) and the level popup.
public static partial class Scenes
{
	static void RegisterLevelSelect()
	{
		// Lambdas wrap the builders because they take arguments; the scene name is the key
		// EngineHost uses to find each one.
		EngineHost.RegisterScene("LevelSelect", () => BuildLevelSelect(null));
		// Europe's four levels are listed in the order their flags are placed, left to right; USA
		// and China get one level each.
		EngineHost.RegisterScene("LevelSelectZoneEurope", () => BuildLevelSelectZone(null, "Europe", Level.UK, Level.Netherlands, Level.France, Level.Germany));
		EngineHost.RegisterScene("LevelSelectZoneUSA", () => BuildLevelSelectZone(null, "USA", Level.USA));
		// The node is named "Asia" while the scene is named China; BuildLevelSelectZone maps the
		// one back to the other for the root's name.
		EngineHost.RegisterScene("LevelSelectZoneChina", () => BuildLevelSelectZone(null, "Asia", Level.China));
	}

	// Where each continent's padlock sits on the world map, in the save's order (WorldLocation 1..5).
	static readonly Vector2[] s_ZonePositions = {
		new Vector2(0f, 250f), new Vector2(-550f, 200f), new Vector2(-350f, -300f), new Vector2(100f, -150f), new Vector2(550f, 200f) };

	public static LevelSelectWorld BuildLevelSelect(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("LevelSelect", 300f, 300f,
			"World-title", "World-map", "Cloud", "Magnifying-glass", "Fade-mid", "Info-backing", "Locked-padlock", "Unlocked-padlock",
			"Large-Unlocked-padlock");
		tk2dSpriteCollectionData buttons = Art.Collection("LevelSelectButtons", 160f, 100f,
			"Menu-up", "Menu-down", "Left-up", "Left-down", "Right-up", "Right-down", "Play-up", "Play-down", "Sound-off", "Sound-on");
		GameObject go = Art.Node("LevelSelect", parent);
		Transform t = go.transform;
		LevelSelectWorld world = go.AddComponent<LevelSelectWorld>();
		MenuParts.Sounds(go, null, "BackgroundMusic");
		world.sceneCamera = MenuParts.SceneCamera(t);

		MenuParts.Sprite("Title", t, art, "World-title", 0f, 650f);
		Transform map = Art.Node("World", t, 0f, 0f, 20f).transform;
		// The background sits at local z 10 inside the map node, while the clouds and padlocks
		// stay at z 0.
		MenuParts.Sprite("WorldBG", map, art, "World-map", 0f, 0f).transform.localPosition = new Vector3(0f, 0f, 10f);
		for (int i = 1; i <= 8; ++i)
		{
			// Clouds run from x -1100 (i = 1) to 1000 (i = 8) in 300-unit steps, alternating
			// between y -550 (odd i) and y 500 (even i).
			MenuParts.Sprite("Cloud" + i, map, art, "Cloud", -1400f + i * 300f, (i % 2 == 0) ? 500f : -550f);
		}
		for (int i = 0; i < s_ZonePositions.Length; ++i)
		{
			// Padlock i is named Lock(i+1) and gets location i+1, so index 0 becomes WorldLocation
			// 1 at (0, 250); the cast relies on the enum's values 1..5 lining up with the five
			// positions.
			WorldZone zone = MenuParts.Sprite("Lock" + (i + 1), map, art, "Locked-padlock", s_ZonePositions[i].x, s_ZonePositions[i].y).gameObject.AddComponent<WorldZone>();
			zone.location = (WorldLocation)(i + 1);
		}
		// The glass's lens (FadeMid) is what picks the continent
		Transform glass = MenuParts.Sprite("MagnifyingGlass", t, art, "Magnifying-glass", 0f, 0f).transform;
		// The glass is a child of the root, not of the map node, so moving the map's transform
		// does not move the glass.
		glass.localPosition = new Vector3(0f, 0f, -10f);
		// The lens node sits 250 units above the glass's origin, and every fade piece below is
		// centred on it.
		Transform fade = Art.Node("MagFade", glass, 0f, 250f).transform;
		MenuParts.Sprite("FadeMid", fade, art, "Fade-mid", 0f, 0f);
		foreach (string side in new string[] { "Bot", "Left", "Right", "Top", "BotLeft1", "BotLeft2", "BotLeft3", "BotRight1", "BotRight2", "BotRight3",
			"TopLeft1", "TopLeft2", "TopLeft3", "TopRight1", "TopRight2", "TopRight3" })
		{
			// All sixteen gradients start at the lens centre; only their names tell them apart.
			MenuParts.Gradient("Fade" + side, fade, 0f, 0f);
		}

		// The Menu button sits at (0, 0) inside its own node, which is what is placed in the
		// top-left corner.
		MenuParts.Button("MenuButton", Art.Node("MenuButtonTrans", t, -1000f, 650f).transform, buttons, "Menu-up", "Menu-down", 0f, 0f);
		MenuParts.SoundButton(t, buttons, 1000f, 650f);
		MenuParts.Button("LeftButton", t, buttons, "Left-up", "Left-down", -1000f, 0f);
		MenuParts.Button("RightButton", t, buttons, "Right-up", "Right-down", 1000f, 0f);
		MenuParts.Button("PlayButton", t, buttons, "Play-up", "Play-down", 0f, -620f);
		// The info panel sits at local z -20 and y -460, just above the Play button at y -620.
		Transform info = Art.Node("Info", t, 0f, -460f, -20f).transform;
		MenuParts.Sliced("InfoBacking", info, art, "Info-backing", 0f, 0f);
		MenuParts.Text("InfoTitle", info, "", 0f, 0f);
		MenuParts.Sprite("InfoLock", info, art, "Locked-padlock", 0f, 0f);
		return world;
	}

	// LOCATION is the continent's node ("Europe", "USA" or "Asia"); one flag per level, in the order given.
	public static LevelSelectZone BuildLevelSelectZone(Transform parent, string location, params Level[] levels)
	{
		tk2dSpriteCollectionData art = Art.Collection("LevelSelectZone", 200f, 200f,
			"Zone-title", "Zone-map", "Cloud", "Padlock", "Lo-star", "Hi-star", "Orb-backing-lo", "Green-orb-hi", "Popup-box", "Yes-no-box",
			"British-flag", "Dutch-flag", "French-flag", "German-flag", "USA-flag", "China-flag",
			"England-level-thumbnail", "Netherlands-level-thumbnail", "France-level-thumbnail", "Germany-level-thumbnail",
			"USA-level-thumbnail", "China-level-thumbnail");
		tk2dSpriteCollectionData buttons = Art.Collection("LevelSelectZoneButtons", 160f, 100f,
			"Back-up", "Back-down", "Sound-off", "Sound-on", "Up-up", "Up-down", "Down-up", "Down-down", "Close-up", "Close-down",
			"Play-up", "Play-down", "Yes-up", "Yes-down", "No-up", "No-down", "Flag-up", "Flag-down");
		// Gives "LevelSelectZoneChina" for "Asia" and "LevelSelectZone" plus the name otherwise,
		// matching the registered scene names.
		string name = "LevelSelectZone" + (location == "Asia" ? "China" : location);
		GameObject go = Art.Node(name, parent);
		Transform t = go.transform;
		LevelSelectZone zone = go.AddComponent<LevelSelectZone>();
		zone.sceneCamera = MenuParts.SceneCamera(t);

		MenuParts.Sprite("Title", t, art, "Zone-title", 0f, 650f);
		Transform map = Art.Node(location, t, 0f, 0f, 20f).transform;
		MenuParts.Sprite("BG", map, art, "Zone-map", 0f, 0f).transform.localPosition = new Vector3(0f, 0f, 10f);
		// The map node is the parent of every ZoneArea built below, so this is where the zone's
		// areas are found.
		zone.zoneAreasParent = map;
		for (int i = 0; i < levels.Length; ++i)
		{
			// x = -600 + i × 400 and y alternates 150 / -150: Europe's four flags land at (-600,
			// 150), (-200, -150), (200, 150), (600, -150); a single-level continent gets one flag
			// at (-600, 150).
			BuildZoneArea(map, art, buttons, levels[i], -600f + i * 400f, (i % 2 == 0) ? 150f : -150f);
		}

		MenuParts.Button("BackButton", Art.Node("BackButtonTrans", t, -1000f, 650f).transform, buttons, "Back-up", "Back-down", 0f, 0f);
		MenuParts.SoundButton(t, buttons, 1000f, 650f);
		// Only Europe, with more than one level, gets the up and down arrows.
		if (location == "Europe")
		{
			Transform arrows = Art.Node("ArrowTrans", t, 1000f, 0f).transform;
			MenuParts.Button("UpButton", arrows, buttons, "Up-up", "Up-down", 0f, 150f);
			MenuParts.Button("DownButton", arrows, buttons, "Down-up", "Down-down", 0f, -150f);
		}
		// The clouds' node sits at local z -5, between the map (20) and the popup (-20).
		Transform clouds = Art.Node("Clouds", t, 0f, 0f, -5f).transform;
		MenuParts.Sprite("Cloud1", clouds, art, "Cloud", -900f, 550f);
		MenuParts.Sprite("Cloud2", clouds, art, "Cloud", 900f, -550f);

		// The level's popup: title, flag, thumbnail, stars and orbs, Play; a padlock instead when the level is locked
		Transform popup = Art.Node("ZonePopup", t, 0f, 0f, -20f).transform;
		MenuParts.Sliced("BG", popup, art, "Popup-box", 0f, 0f);
		MenuParts.Gradient("BGFade", popup, 0f, 0f);
		MenuParts.Button("CloseButton", popup, buttons, "Close-up", "Close-down", -600f, 400f);
		// The popup's flag and thumbnail start as the British ones; the flag drifts with an amount
		// of 10.
		tk2dSprite flag = MenuParts.Sprite("Flag", popup, art, "British-flag", 400f, 400f);
		MenuParts.Drift(flag.gameObject, 10f);
		MenuParts.Sprite("Lock", popup, art, "Padlock", 0f, 0f);
		MenuParts.Sprite("Orb", Art.Node("Orbs", popup, 0f, -150f).transform, art, "Orb-backing-lo", 0f, 0f);
		MenuParts.Button("PlayButton", popup, buttons, "Play-up", "Play-down", 0f, -400f);
		MenuParts.Text("ZoneTitle", popup, "", 0f, 400f);
		MenuParts.Sprite("Thumbnail", popup, art, "England-level-thumbnail", -400f, 100f);
		Transform stars = Art.Node("Stars", popup, 0f, 150f).transform;
		for (int i = 1; i <= 5; ++i)
		{
			// The popup's stars sit at x -270, -140, -10, 120 and 250 (-400 + i × 130).
			MenuParts.Sprite("Star" + i, stars, art, "Lo-star", -400f + i * 130f, 0f);
		}

		// "Play this level?" Yes / No
		Transform ask = Art.Node("PlayLevelPopup", t, 0f, 0f, -30f).transform;
		MenuParts.Sliced("BG", ask, art, "Yes-no-box", 0f, 0f);
		MenuParts.Gradient("BGFade", ask, 0f, 0f);
		MenuParts.Text("Title", ask, "Play Level", 0f, 250f);
		MenuParts.Text("Text", ask, "Are you ready?", 0f, 100f);
		MenuParts.TextButton("NoButton", ask, buttons, "No-up", "No", 250f, -150f, go, "PlayLevelNoPressed");
		// Both buttons target the scene root go, which carries the LevelSelectZone, with the named
		// messages.
		MenuParts.TextButton("YesButton", ask, buttons, "Yes-up", "Yes", -250f, -150f, go, "PlayLevelYesPressed");
		return zone;
	}

	// A level's flag on a continent's map: the flag button with its five stars, and the padlock shown while it is locked.
	// The LevelSelectZone turns it on (SetupLocation) once it has read the save.
	static ZoneArea BuildZoneArea(Transform map, tk2dSpriteCollectionData art, tk2dSpriteCollectionData buttons, Level level, float x, float y)
	{
		// The node is named after the level, as level.ToString() gives it.
		GameObject go = Art.Node(level.ToString(), map, x, y);
		ZoneArea area = go.AddComponent<ZoneArea>();
		area.level = level;
		area.enabled = false;
		tk2dSprite padlock = MenuParts.Sprite("Lock", go.transform, art, "Padlock", 0f, 0f);
		Move shake = padlock.gameObject.AddComponent<Move>();
		// The padlock's Move starts with a zero minimum and maximum position and a fixed
		// one-second duration, and is disabled.
		shake.minPos = shake.maxPos = Vector2.zero;
		shake.durationMinMax = new Vector2(1f, 1f);
		shake.enabled = false;
		tk2dButton flag = MenuParts.Button("Flag", go.transform, buttons, "Flag-up", "Flag-down", 0f, 0f);
		for (int i = 1; i <= 5; ++i)
		{
			// The flag's stars sit at x -80, -40, 0, 40 and 80 (-120 + i × 40), 90 above it, as
			// children of the button so they move with it.
			MenuParts.Sprite("Star" + i, flag.transform, art, "Lo-star", -120f + i * 40f, 90f);
		}
		return area;
	}
}
