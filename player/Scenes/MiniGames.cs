using System.Collections.Generic;
using UnityEngine;

// The mini games' shared parts: their loading scenes (<Game>Loading), the HUD (the level's CustomGUI in mini-game mode), the orb and Richie.
public static partial class Scenes
{
	// The games' camera shows 2304 x 1536 units (ScreenBorders.maxScreenWidth 1152 = half the width at 3:2).
	const float MiniGameCameraSize = 768f;

	static void RegisterMiniGames()
	{
		foreach (string game in new string[] { "Underground", "CheeseMaze", "DragonChase", "StatueOfLiberty", "EiffelTower" })
		{
			string name = game;
			EngineHost.RegisterScene(name + "Loading", () => BuildMiniGameLoading(name));
		}
		EngineHost.RegisterScene("Underground", () => BuildUnderground());
		EngineHost.RegisterScene("CheeseMaze", () => BuildCheeseMaze());
		EngineHost.RegisterScene("DragonChase", () => BuildDragonChase());
		EngineHost.RegisterScene("StatueOfLiberty", () => BuildStatueOfLiberty());
		EngineHost.RegisterScene("EiffelTower", () => BuildEiffelTower());
	}

	// <Game>LoadingScene: the MiniGameLoader that drops in over the old scene, with its own camera (off until it lands).
	public static MiniGameLoader BuildMiniGameLoading(string game)
	{
		GameObject root = new GameObject(game + "LoadingScene");
		MiniGameLoader loader = root.AddComponent<MiniGameLoader>();
		loader.sceneToLoad = game;
		loader.previousScene = string.Empty;	// Unity loads a serialized string as empty, not null
		Camera camera = MiniGameCamera(root.transform);
		camera.enabled = false;
		return loader;
	}

	// "Main Camera", untagged (the mini game's master tags it), far in front of the HUD and the game.
	static Camera MiniGameCamera(Transform parent)
	{
		Camera camera = Art.Camera("Main Camera", parent, MiniGameCameraSize, false);
		camera.transform.localPosition = new Vector3(0f, 0f, -1000f);
		return camera;
	}

	// The mini game's master on the scene's root, beside MiniGameDataManager (told the HUD); off until the loader has landed.
	static T MiniGameMaster<T>(GameObject root, Camera camera, CustomGUI gui) where T : MiniGameMaster
	{
		root.AddComponent<MiniGameDataManager>().sceneGUI = gui;
		T master = root.AddComponent<T>();
		master.enabled = false;
		master.sceneCamera = camera;
		return master;
	}

	// The game's title, faded out by MiniGameMaster before it starts the game's scripts.
	static tk2dSprite MiniGameTitle(Transform parent, tk2dSpriteCollectionData art, string sprite)
	{
		GameObject title = Art.Node("Title", parent, 0f, 0f, -200f);
		tk2dSprite sprite2d = Art.Sprite<tk2dSprite>(title, art, sprite);
		GameObject fade = Art.Node("Fade", title.transform, 0f, 0f, 1f);
		fade.AddComponent<FourVertexGradient>();
		return sprite2d;
	}

	#region HUD

	// The level's HUD (BuildGameGUI) as a mini game has it: the pause button waits for the master; CONTROLS: left, right and jump on.
	static CustomGUI MiniGameGUI(Transform parent, Camera camera, bool controls)
	{
		CustomGUI gui = BuildGameGUI(parent, camera);
		gui.cachedPauseButton.enabled = false;
		gui.cachedLeftButton.enabled = controls;
		gui.cachedRightButton.enabled = controls;
		gui.cachedJumpButton.enabled = controls;
		return gui;
	}

	#endregion

	#region Orb and Richie

	// An orb as Prefabs/Orb: a trigger sphere (unless something else catches it), OrbSprite (with OrbVisibilityChecker) holding OrbFlash and the two particle emitters.
	public static Orb MiniGameOrb(Transform parent, string name, OrbColour colour, bool trigger = true)
	{
		tk2dSpriteCollectionData art = Art.Collection("Orbs", 90f, 90f, "Blue-orb", "Green-orb", "Orb-flash");
		GameObject go = parent == null ? new GameObject(name) : Art.Node(name, parent);
		go.layer = LayerMask.NameToLayer("OtherCollidable");	// not ground for Richie's controllers
		Orb orb = go.AddComponent<Orb>();
		orb.orbColour = colour;
		if (trigger)
		{
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.radius = 90f;
			sphere.isTrigger = true;
		}
		GameObject sprite = Art.Node("OrbSprite", go.transform);
		Art.Sprite<tk2dSprite>(sprite, art, colour == OrbColour.Green ? "Green-orb" : "Blue-orb");
		sprite.AddComponent<OrbVisibilityChecker>();
		Art.Sprite<tk2dSprite>(Art.Node("OrbFlash", sprite.transform, 0f, 0f, -1f), art, "Orb-flash").renderer.enabled = false;
		foreach (string emitter in new string[] { "OrbEmitter", "OrbTrailEmitter" })
		{
			GameObject particles = Art.Node(emitter, sprite.transform);
			particles.AddComponent<ParticleSystem>();
			particles.AddComponent<ParticleSystemRenderer>();
		}
		return orb;
	}

	// The orb asset a mini game instantiates.
	static Orb MiniGameOrbPrefab()
	{
		return EngineHost.BuildPrefab(null, () => MiniGameOrb(null, "Orb", OrbColour.Blue).gameObject).GetComponent<Orb>();
	}

	// Richie (tag Player) with his eleven parts in RichiePart order; CONTROLLER comes on him, off until the master starts it.
	static T MiniGameRichie<T>(Transform parent, float x, float y) where T : BaseCharacterController
	{
		tk2dSpriteCollectionData art = Art.Collection("RichieParts", 60f, 60f, "Body", "Head", "Balls", "Eyes", "Hat", "Mouth", "LeftFoot",
			"LeftHand", "RightFoot", "RightHand", "Shirt");
		GameObject go = Art.Node("Richie", parent, x, y);
		go.tag = "Player";
		go.AddComponent<Richie>();
		for (RichiePart part = RichiePart.Body; part <= RichiePart.Shirt; part++)
		{
			GameObject node = Art.Node(part.ToString(), go.transform);
			Art.Sprite<tk2dSprite>(node, art, part.ToString());
			node.AddComponent<BaseCharacterPart>();
		}
		T controller = go.AddComponent<T>();
		controller.enabled = false;
		return controller;
	}

	#endregion
}
