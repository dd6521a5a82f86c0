/*
 * Builds the Dragon chase under one DragonChaseScene root, with every sprite taken from a single
 * placeholder collection. The builder only creates objects and wires references. MovementManager
 * gets the four background repeaters, the five target dragons and Richie's dragon, and NextDragon
 * is handed that very same dragons array. The Timer, MovementManager, Richie's DragonController
 * and NextDragon are all left disabled, and the prompts, the speed-line sprite and the counter
 * sprites start hidden.
 */
using UnityEngine;

// The Dragon chase (China portal): taps speed Richie's dragon up (DragonController), left/right steer it; MovementManager runs
// the background and the five dragons against its speed, NextDragon points at the next one, SpeedLineManager draws speed lines.
// Each dragon caught gives its orb; the fifth ends the chase well, the Timer running out ends it as game over.
public static partial class Scenes
{
	public static GameObject BuildDragonChase()
	{
		// Every sprite is a blank 300 x 200 box, so the layout comes from the node positions
		// below; the names only have to match those the objects ask for, such as the Number node
		// starting on "5".
		tk2dSpriteCollectionData art = Art.Collection("DragonChase", 300f, 200f, "Title", "Start-tapping", "Keep-tapping", "Speed-line", "Background",
			"Button-slice-lo", "Timer-hi", "Arrow", "5", "4", "3", "2", "1", "Dragon-body", "Dragon-head", "Dragon-leg");
		GameObject root = new GameObject("DragonChaseScene");
		Camera camera = MiniGameCamera(root.transform);
		CustomGUI gui = MiniGameGUI(root.transform, camera, false);

		// The Timer holds 60 seconds and its Text child starts on the matching "60"; while
		// disabled it does not count.
		GameObject timerNode = Art.Node("Timer", root.transform, 0f, 650f, -50f);
		Art.Sprite<tk2dSlicedSprite>(timerNode, art, "Button-slice-lo");
		Timer timer = timerNode.AddComponent<Timer>();
		timer.seconds = 60;
		timer.enabled = false;
		Art.Text(Art.Node("Text", timerNode.transform, 0f, 0f, -1f), "60");

		GameObject welcome = Art.Node("WelcomeText", root.transform, 0f, 200f, -60f);
		Art.Text(welcome, "Catch the dragons!");
		Art.Node("Fade", welcome.transform, 0f, 0f, 1f).AddComponent<FourVertexGradient>();
		Art.Sprite<tk2dSprite>(Art.Node("StartTapping", root.transform, 0f, -300f, -60f), art, "Start-tapping").renderer.enabled = false;
		Art.Sprite<tk2dSprite>(Art.Node("KeepTapping", root.transform, 0f, -300f, -60f), art, "Keep-tapping").renderer.enabled = false;

		GameObject speedLines = Art.Node("SpeedLines", root.transform, 0f, 0f, -40f);
		// The single Line sprite stays hidden and is only handed to SpeedLineManager as
		// defaultLine.
		tk2dPositionOnScreen linesAtRight = speedLines.AddComponent<tk2dPositionOnScreen>();
		linesAtRight.screenAnchor = tk2dPositionOnScreen.ScreenAnchor.MiddleRight;
		linesAtRight.lockTransformOnly = true;
		SpeedLineManager lineManager = speedLines.AddComponent<SpeedLineManager>();
		lineManager.defaultLine = Art.Sprite<tk2dSprite>(Art.Node("Line", speedLines.transform), art, "Speed-line");
		lineManager.defaultLine.renderer.enabled = false;

		GameObject main = Art.Node("MainObjects", root.transform);
		MovementManager movement = main.AddComponent<MovementManager>();
		movement.enabled = false;
		GameObject background = Art.Node("Background", main.transform, 0f, 0f, 100f);
		// Each of the four layers holds two Background pieces 2400 apart, which ObjectRepeator
		// tiles along X. Layer i sits at z 10 * (4 - i) and y -400 + 150 * i, so Layer1 is at z
		// 40, y -400 and Layer4 at z 10, y 50, all inside Background's z 100.
		movement.backgroundLayers = new ObjectRepeator[4];
		for (int i = 0; i < 4; ++i)
		{
			GameObject layer = Art.Node("Layer" + (i + 1), background.transform, 0f, 0f, 10f * (4 - i));
			ObjectRepeator repeator = layer.AddComponent<ObjectRepeator>();
			repeator.repeatAxis = ObjectRepeator.RepeatAxis.X;
			repeator.distanceBetweenObjects = 2400f;
			repeator.minimumValue = -2400f;
			repeator.objectsToTile = new Transform[2];
			for (int j = 0; j < 2; ++j)
			{
				GameObject piece = Art.Node("Piece" + (j + 1), layer.transform, j * 2400f, -400f + 150f * i);
				Art.Sprite<tk2dSprite>(piece, art, "Background");
				repeator.objectsToTile[j] = piece.transform;
			}
			movement.backgroundLayers[i] = repeator;
		}

		// the dragons to catch, the nearest first; each carries an orb (caught with it), the last one's ends the chase
		GameObject dragons = Art.Node("Dragons", main.transform, -1500f, 0f);
		// With the parent at x -1500, dragon i stands at local 1400 + 1400 * i, giving world x
		// -100, 1300, 2700, 4100 and 5500. Its moveSpeed_ climbs from 200 to 400 in steps of 50,
		// and the array keeps this order.
		movement.dragonsParent = dragons.transform;
		movement.dragons = new DragonController[5];
		for (int i = 0; i < 5; ++i)
		{
			DragonController dragon = Dragon(dragons.transform, "Dragon" + (i + 1), 1400f + 1400f * i, -200f, art);
			dragon.moveSpeed_ = 200f + 50f * i;
			// Each target carries a trigger capsule of radius 150 and height 300 on its own root,
			// and its orb rides 150 above it at z -1; only index 4 is marked final.
			CapsuleCollider body = dragon.gameObject.AddComponent<CapsuleCollider>();
			body.radius = 150f;
			body.height = 300f;
			body.isTrigger = true;
			Orb orb = MiniGameOrb(dragon.transform, "Orb", OrbColour.Blue, false);
			orb.transform.localPosition = new Vector3(0f, 150f, -1f);
			orb.isFinalOrb = i == 4;
			movement.dragons[i] = dragon;
		}

		// Richie's dragon hangs from the root, outside MainObjects, 1540 left of the first target.
		// The kinematic Rigidbody goes on the dragon, while the Player tag and a non-trigger
		// capsule go on its Body child.
		DragonController richie = Dragon(root.transform, "RichieDragon", -1640f, -200f, art);
		richie.isRichieDragon = true;
		richie.sceneCamera = camera;
		richie.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		GameObject richieBody = richie.transform.Find("Body").gameObject;
		richieBody.tag = "Player";
		CapsuleCollider richieCapsule = richieBody.AddComponent<CapsuleCollider>();
		richieCapsule.radius = 150f;
		richieCapsule.height = 300f;
		richie.enabled = false;
		movement.richieDragon = richie;

		GameObject next = Art.Node("NextDragon", root.transform, 0f, 0f, -50f);
		tk2dPositionOnScreen nextAtRight = next.AddComponent<tk2dPositionOnScreen>();
		nextAtRight.screenAnchor = tk2dPositionOnScreen.ScreenAnchor.MiddleRight;
		nextAtRight.lockTransformOnly = true;
		NextDragon nextDragon = next.AddComponent<NextDragon>();
		nextDragon.dragons = movement.dragons;
		nextDragon.enabled = false;
		Art.Sprite<tk2dSprite>(Art.Node("Arrow", next.transform, -100f, 0f), art, "Arrow").renderer.enabled = false;
		Art.Sprite<tk2dSprite>(Art.Node("Number", next.transform, -250f, 0f), art, "5").renderer.enabled = false;

		// Only the MovementManager is listed, so Richie's dragon, NextDragon and the Timer are not
		// among the scripts this master enables.
		DragonChaseGameMaster master = MiniGameMaster<DragonChaseGameMaster>(root, camera, gui);
		master.titleSprite = MiniGameTitle(root.transform, art, "Title");
		master.scriptsToEnable = new MonoBehaviour[] { movement };
		return root;
	}

	// A dragon: body, head and four legs.
	static DragonController Dragon(Transform parent, string name, float x, float y, tk2dSpriteCollectionData art)
	{
		// The body sits at the origin and the head 200 ahead and 50 up. Front legs are at x 100
		// and back legs at -100, all at y -100; right legs are at z -1 in front of the body and
		// left ones at z 1 behind it. The DragonController is added last and returned.
		GameObject go = Art.Node(name, parent, x, y);
		Art.Sprite<tk2dSprite>(Art.Node("Body", go.transform), art, "Dragon-body");
		Art.Sprite<tk2dSprite>(Art.Node("Head", go.transform, 200f, 50f, -1f), art, "Dragon-head");
		foreach (string leg in new string[] { "FrontRightLeg", "FrontLeftLeg", "BackRightLeg", "BackLeftLeg" })
			Art.Sprite<tk2dSprite>(Art.Node(leg, go.transform, leg.StartsWith("Front") ? 100f : -100f, -100f, leg.Contains("Right") ? -1f : 1f), art, "Dragon-leg");
		return go.AddComponent<DragonController>();
	}
}
