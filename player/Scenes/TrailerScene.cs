using UnityEngine;

// TrailerScene: the scripted promo (Trailer on "Menus") with its white fade and Page1…Page25, each a tk2dMenuScreen holding
// what its coroutine looks up; the pages reuse the game's own main menu, world and zone maps, HUD and Richie. Everything starts
// hidden but the first page and Page3's main menu, which waits behind the title; the trailer plays from its OnEnable.
public static partial class Scenes
{
	static tk2dSpriteCollectionData s_TrailerArt;
	static tk2dSpriteCollectionData s_TrailerTiles;

	static void RegisterTrailer()
	{
		EngineHost.RegisterScene("TrailerScene", BuildTrailerScene);
	}

	static void BuildTrailerScene()
	{
		s_TrailerArt = Art.Collection("Trailer", 400f, 400f, "BG", "Splash", "Text", "Earth-fade", "Bushes", "Postcards", "Flag", "Earth", "Sun",
			"Green-planet", "Burst", "Speed-lines", "Asteroid", "Richie-burst", "Richie-orb", "Clouds", "Mountains", "Hand", "Bull-body",
			"Bull-head", "Bull-arm", "Confetti", "Shine", "Background-3", "Background-4", "China", "France", "Germany", "Netherlands", "Britain",
			"United-States-of-America", "China-flag-large", "French-flag-large", "German-flag-large", "Dutch-flag-large", "British-flag-large",
			"USA-flag-large", "Dragon", "Info-back", "Info-orb", "Orb-light", "Orb-collected", "Star", "Iron", "Kettle", "Phone", "Toaster", "Television", "Laptop");
		s_TrailerTiles = Art.Collection("TrailerTiles", 500f, 200f, "Tram", "Street", "Spark", "Platform");
		Transform root = new GameObject("TrailerScene").transform;
		Camera camera = Art.Camera("Main Camera", root, MenuParts.ScreenHalfHeight);
		GameObject menus = Art.Node("Menus", root);
		menus.AddComponent<Trailer>();
		Transform m = menus.transform;
		tk2dGradientSprite whiteFade = Art.Node("WhiteFade", m, 0f, 0f, -200f).AddComponent<tk2dGradientSprite>();
		whiteFade.renderer.enabled = false;

		// The title: the first page's backdrop, then the game's splash
		TrailerSprite("BG", Page(m, 1), "BG");
		TrailerSprite("GameSplash", Page(m, 2), "Splash").gameObject.AddComponent<GameSplash>();

		// The main menu, on screen behind the title; Play drops the world map in
		MainMenu mainMenu = BuildMainMenu(Page(m, 3), camera);
		foreach (tk2dBaseSprite sprite in mainMenu.GetComponentsInChildren<tk2dBaseSprite>())
		{
			sprite.renderer.enabled = sprite.name != "ContinueButton";
		}
		Transform page4 = Page(m, 4);
		TrailerSprite("EarthFade", page4, "Earth-fade");
		TrailerSprite("Text", page4, "Text");
		Transform corners = Art.Node("Orbs", page4).transform;
		foreach (string corner in new string[] { "TopLeft", "TopRight", "BotLeft", "BotRight" })
		{
			BuildMenuOrb(corner, corners, 0f, 0f);
		}
		LevelSelectWorld world = BuildLevelSelect(Page(m, 5));
		world.name = "LevelSelectWorld";
		AddSpriteNames(world.transform.FindChild("MagnifyingGlass").GetComponent<tk2dSprite>().collection, "Magnifying-glass-lo", "Magnifying-glass-hi");

		// Postcards, then Europe's map where the USA and China fade in; flags fly by
		Transform page6 = Page(m, 6);
		TrailerSprite("BG", page6, "BG");
		TrailerSprite("Bushes", page6, "Bushes");
		TrailerAnimated("Postcards", page6, "Postcards");
		TrailerAnimated("Text", page6, "Text");
		BuildMenuOrb("Orb", page6, 300f, 200f);
		BuildTrailerZone(Page(m, 7));
		Transform page8 = Page(m, 8);
		foreach (string flags in new string[] { "FlagsTop", "FlagsBot" })
		{
			Transform row = Art.Node(flags, page8).transform;
			MenuParts.Drift(row.gameObject, 50f);
			for (int i = 1; i <= 3; ++i)
			{
				TrailerSprite("Flag" + i, row, "Flag").transform.localPosition = new Vector3(-600f + i * 300f, flags == "FlagsTop" ? 500f : -500f, 0f);
			}
		}

		// Space: Richie bursts out of the earth and flies to the sky over the UK
		Transform page9 = Page(m, 9);
		TrailerSprite("BG", page9, "BG");
		TrailerSprite("Earth", page9, "Earth");
		TrailerAnimated("Sun", page9, "Sun");
		TrailerAnimated("GreenPlanet", page9, "Green-planet");
		TrailerAnimated("Burst", page9, "Burst");
		TrailerAnimated("SpeedLines", Art.Node("SpeedLines", page9).transform, "Speed-lines");
		GameObject mask = Art.Node("SpeedLinesMask", page9);
		mask.AddComponent<MeshRenderer>().enabled = false;
		mask.AddComponent<tk2dMaskSprite>();
		Art.Node("WhiteScreen", page9).AddComponent<tk2dGradientSprite>().renderer.enabled = false;
		Transform asteroids = Art.Node("Asteroids", page9).transform;
		TrailerAnimated("Asteroid1", asteroids, "Asteroid");
		TrailerAnimated("Asteroid2", asteroids, "Asteroid");
		Transform flyer = Art.Node("Richie", page9).transform;
		TrailerAnimated("RichieBurst", flyer, "Richie-burst");
		TrailerSprite("RichieOrb", flyer, "Richie-orb");
		Transform page10 = Page(m, 10);
		TrailerSprite("BG", page10, "BG");
		TrailerSprite("Sun", page10, "Sun");
		foreach (string layer in new string[] { "VeryBackClouds", "BackClouds", "FrontClouds", "Mountains", "SpeedLines", "LeftHand", "RightHand", "Text" })
		{
			TrailerAnimated(layer, page10, layer.EndsWith("Clouds") ? "Clouds" : layer.EndsWith("Hand") ? "Hand" : layer == "SpeedLines" ? "Speed-lines" : layer);
		}
		Transform movingClouds = Art.Node("MovingClouds", page10).transform;
		TrailerAnimated("Cloud", movingClouds, "Clouds");
		TrailerAnimated("Burst", movingClouds, "Burst");

		BuildTrailerUK(Page(m, 11));
		Transform page12 = Page(m, 12);
		TrailerSprite("Richie", page12, "Richie-orb");
		Transform bull = TrailerSprite("Bull", page12, "Bull-body").transform;
		TrailerSprite("Head", bull, "Bull-head");
		TrailerSprite("Arm", bull, "Bull-arm");
		TrailerSprite("FrontConfetti", page12, "Confetti");
		TrailerSprite("BackConfetti", page12, "Confetti");

		// Richie tries on the countries' costumes, rides the green dragon over China, and so on round the world
		Transform page13 = Page(m, 13);
		Transform backgrounds = Art.Node("BGs", page13).transform;
		MenuParts.Drift(backgrounds.gameObject, 100f);
		TrailerSprite("BG1", backgrounds, "Background-3");
		TrailerSprite("BG2", backgrounds, "Background-4");
		TrailerRichie(page13, false, false);
		TrailerSprite("Shine", page13, "Shine");
		TrailerSprite("Title", page13, "Britain");
		Transform flagPair = Art.Node("Flags", page13).transform;
		TrailerSprite("FlagLeft", flagPair, "British-flag-large");
		TrailerSprite("FlagRight", flagPair, "British-flag-large");
		BuildTrailerChina(Page(m, 14));
		BuildMenuOrb("Orb", Page(m, 15), 0f, 200f);
		BuildTrailerNewYork(Page(m, 16));
		BuildMenuOrb("Orb", Page(m, 17), 0f, 200f);
		Transform spain = Art.Node("Spain", Page(m, 18)).transform;
		BuildTrailerInfoBack(Art.Node("Score", Art.Node("MainGUI", spain).transform).transform).enabled = true;
		TrailerRichie(spain, false, false);
		TrailerTiles(Art.Node("Street", spain, 0f, -500f).transform, "Street", 3, 1000f).enabled = false;
		Transform page19 = Page(m, 19);
		BuildTrailerInfoBack(page19);
		TrailerRichie(page19, false, false);
		BuildTrailerPlay(Page(m, 20), camera);

		// The appliances hop, spin away, and the last pages close with Richie running through his costumes
		Transform page21 = Page(m, 21);
		TrailerSprite("BG", page21, "BG");
		TrailerSprite("Bushes", page21, "Bushes");
		TrailerAnimated("Text", page21, "Text");
		string[] appliances = { "Iron", "Kettle", "Phone", "Toaster", "Television", "Laptop" };
		for (int i = 0; i < appliances.Length; ++i)
		{
			TrailerSprite("Appliance" + (i + 1), page21, appliances[i]).transform.localPosition = new Vector3(-750f + i * 300f, -300f, 0f);
		}
		Transform page22 = Page(m, 22);
		TrailerSprite("BG", page22, "BG");
		TrailerAnimated("Star", page22, "Star");
		foreach (string appliance in appliances)
		{
			TrailerSprite(appliance, page22, appliance);
		}
		TrailerSprite("BG", Page(m, 23), "BG");
		TrailerSprite("BG", Page(m, 24), "BG");
		Transform page25 = Page(m, 25);
		TrailerSprite("BG", page25, "BG");
		TrailerRichie(page25, false, false);

		// The pages after the main menu wait hidden until the trailer shows them
		for (int i = 4; i <= 25; ++i)
		{
			foreach (Renderer r in m.FindChild("Page" + i).GetComponentsInChildren<Renderer>())
			{
				r.enabled = false;
			}
		}
	}

	// A page: a tk2dMenuScreen under the trailer.
	static Transform Page(Transform menus, int number)
	{
		GameObject page = Art.Node("Page" + number, menus);
		page.AddComponent<tk2dMenuScreen>();
		return page.transform;
	}

	static tk2dSprite TrailerSprite(string name, Transform parent, string sprite)
	{
		tk2dSprite s = Art.Sprite<tk2dSprite>(Art.Node(name, parent), s_TrailerArt, sprite);
		s.renderer.enabled = false;
		return s;
	}

	// A hidden sprite with the drift that the trailer switches on.
	static tk2dSprite TrailerAnimated(string name, Transform parent, string sprite)
	{
		tk2dSprite s = TrailerSprite(name, parent, sprite);
		MenuParts.Drift(s.gameObject, 20f);
		return s;
	}

	static void AddSpriteNames(tk2dSpriteCollectionData collection, params string[] names)
	{
		int first = collection.spriteDefinitions.Length;
		System.Array.Resize(ref collection.spriteDefinitions, first + names.Length);
		for (int i = 0; i < names.Length; ++i)
		{
			collection.spriteDefinitions[first + i] = new tk2dSpriteDefinition();
			collection.spriteDefinitions[first + i].name = names[i];
			collection.spriteDefinitions[first + i].boundsData = collection.spriteDefinitions[0].boundsData;
		}
	}

	// Richie as the levels build him, his controller off until his page; COLLIDER: the capsule his controller gives him in a level
	// (the pages that land him on platforms), BODY: the rigidbody the trailer throws him with.
	static void TrailerRichie(Transform parent, bool collider, bool body)
	{
		GameObject richie = BuildRichie(parent);
		if (collider)
		{
			CapsuleCollider capsule = richie.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0f, 75f, 0f);
			capsule.radius = 105f;
			capsule.height = 450f;
		}
		if (body)
		{
			richie.AddComponent<Rigidbody>().useGravity = false;
		}
	}

	// COUNT tiles of SPRITE, WIDTH apart, under a MoveAndTile (off until the trailer starts it).
	static MoveAndTile TrailerTiles(Transform parent, string sprite, int count, float width)
	{
		MoveAndTile mover = parent.gameObject.AddComponent<MoveAndTile>();
		for (int i = 0; i < count; ++i)
		{
			GameObject tile = Art.Node(sprite + (i + 1), parent, i * width, 0f);
			Art.Sprite<tk2dSprite>(tile, s_TrailerTiles, sprite).renderer.enabled = false;
			tile.AddComponent<Tile>();
		}
		return mover;
	}

	// Europe's zone map with the USA and China maps that fade in over it; the level flags sit under ZoneAreas.
	static void BuildTrailerZone(Transform page)
	{
		LevelSelectZone zone = BuildLevelSelectZone(page, "Europe", Level.UK, Level.Netherlands, Level.France, Level.Germany);
		zone.name = "LevelSelectZone";
		Transform t = zone.transform;
		tk2dSpriteCollectionData art = t.FindChild("Title").GetComponent<tk2dSprite>().collection;
		Transform areas = Art.Node("ZoneAreas", t, 0f, 0f, 20f).transform;
		foreach (ZoneArea area in t.FindChild("Europe").GetComponentsInChildren<ZoneArea>())
		{
			area.transform.parent = areas;
		}
		zone.zoneAreasParent = areas;
		MenuParts.Sprite("Title", t.FindChild("Europe"), art, "Zone-title", 0f, 650f);
		foreach (string location in new string[] { "USA", "China" })
		{
			Transform map = Art.Node(location, t, 0f, 0f, 20f).transform;
			MenuParts.Sprite("BG", map, art, "Zone-map", 0f, 0f);
			MenuParts.Sprite("Title", map, art, "Zone-title", 0f, 650f);
		}
	}

	// The UK level: Richie rides the trams and jumps from the first to the third; the streets and trams move under him.
	static void BuildTrailerUK(Transform page)
	{
		Transform uk = Art.Node("UK", page).transform;
		TrailerRichie(uk, true, true);
		BuildTrailerInfoBack(Art.Node("Score", Art.Node("MainGUI", uk).transform).transform).enabled = true;
		GameObject smoke = Art.Node("SmokeEmitter", uk);
		smoke.AddComponent<ParticleEmitter>().enabled = false;
		smoke.AddComponent<ParticleRenderer>().enabled = false;
		Transform world = Art.Node("World", uk).transform;
		TrailerTiles(Art.Node("BGs", world, 0f, 200f, 10f).transform, "Street", 3, 1000f).enabled = false;
		Transform trams = Art.Node("Trams", world, 0f, -300f).transform;
		MoveAndTile tramMover = TrailerTiles(trams, "Tram", 3, 600f);
		tramMover.duration = 0f;
		tramMover.enabled = false;
		trams.gameObject.AddComponent<TrainBounce>().enabled = false;
		// The third tram comes under Richie while he is in the air
		trams.FindChild("Tram3").localPosition = new Vector3(2000f, 0f, 0f);
		foreach (Tile tram in trams.GetComponentsInChildren<Tile>())
		{
			tram.gameObject.AddComponent<MovablePlatform>();
			GameObject top = Art.Node("TramColliderTop", tram.transform, 0f, 300f);
			Art.Box(top, 500f, 1200f, true).enabled = false;
			top.AddComponent<Train1Collided>();
		}
		BuildMenuOrb("Orb", world, 1500f, 200f).enabled = false;
		tk2dSprite spark = Art.Sprite<tk2dSprite>(Art.Node("Spark", world, 800f, 0f), s_TrailerTiles, "Spark");
		spark.renderer.enabled = false;
		GameObject sparks = Art.Node("SparkEmitter", spark.transform);
		sparks.AddComponent<ParticleEmitter>().enabled = false;
		sparks.AddComponent<ParticleRenderer>().enabled = false;
		spark.gameObject.AddComponent<SparkScript>().enabled = false;
	}

	// China: Richie on the green dragon chasing the yellow, white and red ones, each carrying an orb.
	static void BuildTrailerChina(Transform page)
	{
		Transform china = Art.Node("China", page).transform;
		GameObject gui = Art.Node("GUI", china);
		gui.AddComponent<CustomGUI>();
		BuildTrailerInfoBack(Art.Node("Score", gui.transform).transform).enabled = true;
		GameObject green = Art.Node("GreenDragon", china, -400f, 0f);
		Art.Sprite<tk2dSprite>(green, s_TrailerArt, "Dragon").renderer.enabled = false;
		Art.Box(green, 400f, 200f).enabled = false;
		BuildRichie(green.transform).name = "DragonRichieRiding";
		string[] dragons = { "YellowDragon", "WhiteDragon", "RedDragon" };
		for (int i = 0; i < dragons.Length; ++i)
		{
			tk2dSprite dragon = TrailerSprite(dragons[i], china, "Dragon");
			dragon.transform.localPosition = new Vector3(200f + i * 200f, 300f - i * 300f, i);
			BuildMenuOrb("Orb", dragon.transform, 100f, 0f).enabled = false;
		}
		GameObject speedLines = Art.Node("SpeedLines", china);
		speedLines.AddComponent<ParticleEmitter>().enabled = false;
		speedLines.AddComponent<ParticleRenderer>().enabled = false;
	}

	// New York: the world drops under Richie as he jumps to the third platform, then to the fifth.
	static void BuildTrailerNewYork(Transform page)
	{
		Transform ny = Art.Node("NY", page).transform;
		BuildTrailerInfoBack(Art.Node("Score", Art.Node("MainGUI", ny).transform).transform).enabled = true;
		TrailerRichie(ny, true, false);
		Transform world = Art.Node("World", ny, 1500f, 0f).transform;
		world.gameObject.AddComponent<Rigidbody>().useGravity = false;
		Transform platforms = Art.Node("Platforms", world).transform;
		string[] names = { "Platform3", "Platform5" };
		float[] xs = { -625f, 150f };
		for (int i = 0; i < names.Length; ++i)
		{
			GameObject go = Art.Node(names[i], platforms, xs[i], -300f);
			Art.Sprite<tk2dSprite>(go, s_TrailerTiles, "Platform").renderer.enabled = false;
			go.AddComponent<MovablePlatform>();
			GameObject top = Art.Node("PlatformCollider", go.transform);
			Art.Box(top, 300f, 1600f, true).enabled = false;
			top.AddComponent<Train1Collided>();
		}
	}

	// The info-orb slots on their own: the backing with the InfoOrb template (its light and collected marks).
	static InfoOrbManager BuildTrailerInfoBack(Transform parent)
	{
		tk2dSprite back = Art.Sprite<tk2dSprite>(Art.Node("InfoBack", parent, 0f, 500f), s_TrailerArt, "Info-back");
		back.renderer.enabled = false;
		tk2dSprite orb = Art.Sprite<tk2dSprite>(Art.Node("InfoOrb", Art.Node("InfoOrbs", back.transform).transform), s_TrailerArt, "Info-orb");
		Art.Sprite<tk2dSprite>(Art.Node("OrbLight", orb.transform), s_TrailerArt, "Orb-light").renderer.enabled = false;
		Art.Sprite<tk2dSprite>(Art.Node("OrbCollected", orb.transform), s_TrailerArt, "Orb-collected").renderer.enabled = false;
		InfoOrbManager manager = back.gameObject.AddComponent<InfoOrbManager>();
		manager.enabled = false;
		return manager;
	}

	// Paris: Richie runs right and jumps twice over the grass past three orbs, under the level's HUD with its battery.
	static void BuildTrailerPlay(Transform page, Camera camera)
	{
		CustomGUI gui = BuildGameGUI(page, camera);
		// The trailer's HUD battery: its Mid is the gradient that Battery shrinks (the level's HUD has a sprite there)
		Transform battery = gui.transform.FindChild("Battery");
		Object.DestroyImmediate(battery.FindChild("Mid").gameObject);
		Art.Node("Mid", battery).AddComponent<tk2dGradientSprite>();
		battery.gameObject.AddComponent<Battery>();
		TrailerRichie(page, true, false);
		tk2dSprite bg = TrailerSprite("BG", page, "BG");
		bg.gameObject.AddComponent<Rigidbody>().useGravity = false;
		Transform orbs = Art.Node("Orbs", bg.transform).transform;
		GameObject orbPrefab = (GameObject)Resources.Load("Prefabs/Orb");
		for (int i = 1; i <= 3; ++i)
		{
			GameObject orb = (GameObject)Object.Instantiate(orbPrefab);
			orb.name = "Orb" + i;
			orb.transform.parent = orbs;
			orb.GetComponent<Orb>().enabled = false;
		}
		foreach (string ground in new string[] { "GrassBottom", "DirtBottom" })
		{
			Art.Box(Art.Node(ground, bg.transform, 0f, -1500f), 4000f, 100f).enabled = false;
		}
	}
}
