using UnityEngine;

// The Statue of Liberty (USA portal): the statue (StatueOfLiberty) drops orbs from its mouth, a pigeon (PigeonController)
// carries each to a platform where it fades; Richie (StatueOfLibertyController) runs and jumps the platforms, the world moving
// around him, to catch it. After five orbs the game ends well if he caught any; falling off the platforms ends it.
public static partial class Scenes
{
	public static GameObject BuildStatueOfLiberty()
	{
		tk2dSpriteCollectionData art = Art.Collection("StatueOfLiberty", 200f, 100f, "Title", "Platform", "Statue", "Eye", "Pupil", "Lip",
			"Torch-1", "Torch-2", "Torch-3", "Torch-4", "Torch-5", "Torch-6", "Pigeon-body", "Pigeon-wing", "Pointer");
		GameObject root = new GameObject("StatueOfLibertyScene");
		Camera camera = MiniGameCamera(root.transform);
		CustomGUI gui = MiniGameGUI(root.transform, camera, true);

		// the world that moves around Richie; its platforms' tops stand at Richie's feet (y -390) when he lands on them
		GameObject world = Art.Node("World", root.transform, 0f, -540f);
		Rigidbody worldBody = world.AddComponent<Rigidbody>();
		worldBody.useGravity = false;
		Transform[] platforms = Platforms(world.transform, art, new Vector2(-2000f, 100f), new Vector2(-1000f, 100f), new Vector2(0f, 100f),
			new Vector2(1000f, 100f), new Vector2(2000f, 100f), new Vector2(-1000f, 540f), new Vector2(1000f, 540f));

		StatueOfLibertyController richie = MiniGameRichie<StatueOfLibertyController>(root.transform, 0f, -270f);
		richie.isStatueOfLiberty = true;
		richie.transformOffset = -390f;
		richie.transformToMove = world.transform;
		richie.rigidBodyToMove = worldBody;

		OrbPointer pointer = Art.Node("OrbPointer", root.transform, 0f, 0f, -100f).AddComponent<OrbPointer>();
		Art.Sprite<tk2dSprite>(pointer.gameObject, art, "Pointer").renderer.enabled = false;

		GameObject pigeonNode = Art.Node("Pigeon", world.transform, 1000f, 750f, -10f);
		pigeonNode.AddComponent<Pigeon>();
		foreach (PigeonPart part in new PigeonPart[] { PigeonPart.Body, PigeonPart.WingBack, PigeonPart.WingFront })
		{
			GameObject node = Art.Node(part.ToString(), pigeonNode.transform);
			Art.Sprite<tk2dSprite>(node, art, part == PigeonPart.Body ? "Pigeon-body" : "Pigeon-wing").renderer.enabled = false;
			node.AddComponent<BaseCharacterPart>();
		}
		Art.Node("OrbCarrier", pigeonNode.transform.Find("Body"), -50f, -50f);
		PigeonController pigeon = pigeonNode.AddComponent<PigeonController>();
		pigeon.platforms = platforms;
		pigeon.enabled = false;

		GameObject statueNode = Art.Node("Statue", world.transform, 0f, 2000f, 20f);
		Art.Sprite<tk2dSprite>(statueNode, art, "Statue");
		foreach (string eye in new string[] { "LeftEye", "RightEye" })
		{
			GameObject eyeNode = Art.Node(eye, statueNode.transform, eye == "LeftEye" ? -60f : 60f, 100f, -1f);
			Art.Sprite<tk2dSprite>(eyeNode, art, "Eye");
			Art.Sprite<tk2dSprite>(Art.Node("Pupil", eyeNode.transform, 0f, 0f, -1f), art, "Pupil");
		}
		GameObject mouth = Art.Node("Mouth", statueNode.transform, 0f, -50f, -1f);
		Art.Sprite<tk2dSprite>(Art.Node("UpperLip", mouth.transform, 0f, 50f), art, "Lip");
		Art.Sprite<tk2dSprite>(Art.Node("LowerLip", mouth.transform, 0f, -15f), art, "Lip");
		Art.Sprite<tk2dSprite>(Art.Node("Flame", statueNode.transform, 150f, 500f, -1f), art, "Torch-1");
		StatueOfLiberty statue = statueNode.AddComponent<StatueOfLiberty>();
		statue.s_OrbPrefab = MiniGameOrbPrefab();
		statue.pigeon = pigeon;
		statue.characterToWatch = richie.GetComponent<BaseCharacter>();
		statue.orbPointer = pointer;
		statue.enabled = false;

		MiniGameMaster master = MiniGameMaster<MiniGameMaster>(root, camera, gui);
		master.titleSprite = MiniGameTitle(root.transform, art, "Title");
		master.scriptsToEnable = new MonoBehaviour[] { richie, statue };
		return root;
	}

	// "Platforms" holding a platform (a trigger box on the layer Collidable, 1000 x 100) at each point.
	static Transform[] Platforms(Transform parent, tk2dSpriteCollectionData art, params Vector2[] points)
	{
		GameObject group = Art.Node("Platforms", parent);
		Transform[] platforms = new Transform[points.Length];
		for (int i = 0; i < points.Length; ++i)
		{
			GameObject platform = Art.Node("Platform" + (i + 1), group.transform, points[i].x, points[i].y);
			platform.layer = LayerMask.NameToLayer("Collidable");
			Art.Sprite<tk2dSprite>(platform, art, "Platform").scale = new Vector3(5f, 1f, 1f);
			Art.Box(platform, 1000f, 100f, true).size = new Vector3(1000f, 100f, 400f);
			platforms[i] = platform.transform;
		}
		return platforms;
	}
}
