using UnityEngine;

// The Cheese maze (Netherlands portal): tilting steers the mouse (CheeseMazeCharController) through the maze; the camera, the HUD
// and the timer move with it (CheeseMazeMovableObjects). Each orb adds to the score, the last one ends the game; time up ends it too.
public static partial class Scenes
{
	public static GameObject BuildCheeseMaze()
	{
		tk2dSpriteCollectionData art = Art.Collection("CheeseMaze", 100f, 100f, "Title", "Mouse", "Timer-back", "Time-mouse");
		GameObject root = new GameObject("CheeseMazeScene");
		GameObject movable = Art.Node("CheeseMazeMovableObjects", root.transform);
		Camera camera = MiniGameCamera(movable.transform);

		GameObject player = Art.Node("Player", movable.transform);
		player.tag = "Player";
		Art.Sprite<tk2dSprite>(player, art, "Mouse");
		Art.Box(player, 100f, 100f);
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<CheeseMazeCharController>().enabled = false;

		GameObject ui = Art.Node("UI", movable.transform, 950f, 500f, -50f);
		Timer timer = ui.AddComponent<Timer>();
		timer.seconds = 90;
		timer.enabled = false;
		Art.Text(Art.Node("TimeText", ui.transform, 0f, 0f, -1f), "90");
		GameObject time = Art.Node("Time", ui.transform);
		Art.Sprite<tk2dSprite>(time, art, "Timer-back");
		Art.Sprite<tk2dSprite>(Art.Node("TimeMouse", time.transform, 0f, -135f, -1f), art, "Time-mouse");

		CustomGUI gui = MiniGameGUI(movable.transform, camera, false);

		// the orbs along the way through the maze; the last one is the cheese at its end
		GameObject maze = Art.Node("Maze", root.transform);
		Vector2[] orbs = { new Vector2(0f, -400f), new Vector2(0f, -800f), new Vector2(400f, -800f), new Vector2(800f, -800f), new Vector2(800f, -400f) };
		for (int i = 0; i < orbs.Length; ++i)
		{
			Orb orb = MiniGameOrb(maze.transform, "Orb" + (i + 1), OrbColour.Blue);
			orb.transform.localPosition = orbs[i];
			orb.isCheeseMaze = true;
			orb.isFinalOrb = i == orbs.Length - 1;
		}

		CheeseMazeGameMaster master = MiniGameMaster<CheeseMazeGameMaster>(root, camera, gui);
		master.titleSprite = MiniGameTitle(root.transform, art, "Title");
		master.scriptsToEnable = new MonoBehaviour[0];
		return root;
	}
}
