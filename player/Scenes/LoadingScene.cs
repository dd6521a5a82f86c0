using UnityEngine;

// LoadingScene: the loading curtain that drops in over the zone map, loads the level (or the menus) and falls away.
public static partial class Scenes
{
	static void BuildLoadingScene()
	{
		BuildLoadingScreen(null);
	}

	public static LoadingScreen BuildLoadingScreen(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("LoadingScreen", 2300f, 1536f, "Loading-BG");
		GameObject go = Art.Node("LoadingScreen", parent, 0f, 1152f);
		LoadingScreen screen = go.AddComponent<LoadingScreen>();
		MenuParts.Sprite("BG", go.transform, art, "Loading-BG", 0f, 0f);
		// Its own camera, off and untagged until the curtain is down
		Camera cam = Art.Camera("Main Camera", go.transform, MenuParts.ScreenHalfHeight, false);
		cam.enabled = false;
		return screen;
	}
}
