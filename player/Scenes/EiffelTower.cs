using UnityEngine;

// The Eiffel Tower (Paris portal): EiffelTowerOrbCreator puts five orbs one after another on random platforms of the tower,
// each fading; Richie (StatueOfLibertyController, moving with his camera and HUD) runs and jumps up to them. Catching any ends
// the game well, none as game over; falling off the tower ends it (GameEnd).
public static partial class Scenes
{
	public static GameObject BuildEiffelTower()
	{
		tk2dSpriteCollectionData art = Art.Collection("EiffelTower", 200f, 100f, "Title", "Platform", "Pointer");
		GameObject root = new GameObject("EiffelTowerScene");

		// Richie's side: he, the camera and the HUD move together (invertX, invertY); the tower stands still
		GameObject character = Art.Node("Character", root.transform, 0f, 500f);
		Rigidbody characterBody = character.AddComponent<Rigidbody>();
		characterBody.useGravity = false;
		Camera camera = MiniGameCamera(character.transform);
		CustomGUI gui = MiniGameGUI(character.transform, camera, true);
		StatueOfLibertyController richie = MiniGameRichie<StatueOfLibertyController>(character.transform, 0f, -270f);
		richie.invertX = true;
		richie.invertY = true;
		richie.transformOffset = -390f;
		richie.transformToMove = character.transform;
		richie.rigidBodyToMove = characterBody;

		OrbPointer pointer = Art.Node("OrbPointer", character.transform, 0f, 0f, -100f).AddComponent<OrbPointer>();
		Art.Sprite<tk2dSprite>(pointer.gameObject, art, "Pointer").renderer.enabled = false;

		// the tower's floors: the platforms' tops where Richie lands (the lowest at y 110, under his feet)
		Transform[] platforms = Platforms(root.transform, art, new Vector2(0f, 60f), new Vector2(-1200f, 60f), new Vector2(1200f, 60f),
			new Vector2(-600f, 500f), new Vector2(600f, 500f), new Vector2(0f, 940f));
		EiffelTowerOrbCreator creator = platforms[0].parent.gameObject.AddComponent<EiffelTowerOrbCreator>();
		creator.character = richie.GetComponent<BaseCharacter>();
		creator.orbPointer = pointer;
		creator.orbPrefab = MiniGameOrbPrefab();
		creator.spawnablePlatforms = platforms;
		creator.disappearTime = 8f;
		creator.minDistanceFromChar = 600f;
		creator.enabled = false;

		MiniGameMaster master = MiniGameMaster<MiniGameMaster>(root, camera, gui);
		master.titleSprite = MiniGameTitle(character.transform, art, "Title");
		master.scriptsToEnable = new MonoBehaviour[] { richie, creator };
		return root;
	}
}
