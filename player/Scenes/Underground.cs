/*
 * Builds the whole Underground mini game scene under one root object and returns that root. A
 * camera carries the borders, and the GUI gets a smoke particle set. A gravity-free World body
 * carries three obstacles, which are fed to an ObjectRepeator, and an OrbMover tied to both the
 * repeator and Richie's controller. The repeator and the OrbMover are disabled here and, together
 * with the controller, are handed to a MiniGameMaster in scriptsToEnable.
 */
using UnityEngine;

// The Underground run (UK and Germany portals): Richie (UndergroundController) jumps the obstacles that an ObjectRepeator
// brings in from the right and catches the orbs that OrbMover sends after them; pushed off the left, the run is over.
public static partial class Scenes
{
	public static GameObject BuildUnderground()
	{
		tk2dSpriteCollectionData art = Art.Collection("Underground", 200f, 150f, "Title", "Obstacle", "Border");
		GameObject root = new GameObject("UndergroundScene");
		Camera camera = MiniGameCamera(root.transform);
		// Parented under the camera at z 1000, the borders follow the camera and not the World.
		GameObject borders = Art.Node("Borders", camera.transform, 0f, 0f, 1000f);
		borders.AddComponent<ScreenBorders>();
		Art.Node("BorderLeft", borders.transform).AddComponent<FourVertexGradient>();
		Art.Node("BorderRight", borders.transform).AddComponent<FourVertexGradient>();

		CustomGUI gui = MiniGameGUI(root.transform, camera, true);
		gui.isUnderground = true;
		GameObject smoke = Art.Node("Smoke", gui.transform, 0f, -700f);
		gui.smokeParticleEmitter = smoke.AddComponent<ParticleEmitter>();
		// The emitter, the renderer and the relative-position component start disabled; the
		// animator is the only smoke part left enabled.
		gui.smokeParticleEmitter.enabled = false;
		gui.smokeParticalRenderer = smoke.AddComponent<ParticleRenderer>();
		gui.smokeParticalRenderer.enabled = false;
		gui.smokeParticalAnimator = smoke.AddComponent<ParticleAnimator>();
		smoke.AddComponent<tk2dRelativePos>().enabled = false;

		// the tunnel that moves left when Richie runs right
		GameObject world = Art.Node("World", root.transform);
		Rigidbody worldBody = world.AddComponent<Rigidbody>();
		// Without gravity the body does not fall; it moves only through rigidBodyToMove below.
		worldBody.useGravity = false;

		GameObject obstacles = Art.Node("Obstacles", world.transform);
		ObjectRepeator repeator = obstacles.AddComponent<ObjectRepeator>();
		repeator.repeatAxis = ObjectRepeator.RepeatAxis.X;
		// The loop below reads this field for its spacing, so changing it also moves the starting
		// positions.
		repeator.distanceBetweenObjects = 2400f;
		repeator.moveSpeed = -1000f;
		repeator.minimumValue = -1600f;
		repeator.objectsToTile = new Transform[3];
		for (int i = 0; i < repeator.objectsToTile.Length; ++i)
		{
			// x = 1400 + i * 2400 gives 1400, 3800 and 6200, all at y -180.
			GameObject obstacle = Art.Node("Obstacle" + (i + 1), obstacles.transform, 1400f + i * repeator.distanceBetweenObjects, -180f);
			Art.Sprite<tk2dSprite>(obstacle, art, "Obstacle");
			// The size returned from Art.Box is overwritten to give the box a depth of 200.
			Art.Box(obstacle, 200f, 150f, true).size = new Vector3(200f, 150f, 200f);
			repeator.objectsToTile[i] = obstacle.transform;
		}
		repeator.enabled = false;

		UndergroundController richie = MiniGameRichie<UndergroundController>(root.transform, 0f, -105f);
		richie.invertY = true;
		// The controller moves the World's transform and body, not Richie's own.
		richie.transformToMove = world.transform;
		richie.rigidBodyToMove = worldBody;

		OrbMover orbMover = Art.Node("Orbs", world.transform).AddComponent<OrbMover>();
		orbMover.orbPrefab = MiniGameOrbPrefab();
		orbMover.obstacleRepeator = repeator;
		orbMover.characterController = richie;
		// The obstacle repeator is the list's only entry, so OrbMover gets the same object both
		// alone and as its whole list.
		orbMover.allRepeators = new ObjectRepeator[] { repeator };
		orbMover.enabled = false;

		MiniGameMaster master = MiniGameMaster<MiniGameMaster>(root, camera, gui);
		master.titleSprite = MiniGameTitle(root.transform, art, "Title");
		// The repeator and the OrbMover, disabled above, go to the master here along with Richie's
		// controller.
		master.scriptsToEnable = new MonoBehaviour[] { richie, repeator, orbMover };
		return root;
	}
}
