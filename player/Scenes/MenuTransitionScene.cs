using UnityEngine;

// MenuTransition: the cloud wipe that covers the screen while one menu scene is swapped for another.
public static partial class Scenes
{
	static void BuildMenuTransitionScene()
	{
		BuildMenuTransition(null);
	}

	public static MenuTransition BuildMenuTransition(Transform parent)
	{
		tk2dSpriteCollectionData art = Art.Collection("MenuTransition", 2700f, 1600f, "Clouds");
		GameObject go = Art.Node("MenuTransition", parent, 2000f, 0f, -50f);
		MenuTransition transition = go.AddComponent<MenuTransition>();
		MenuParts.Sprite("Clouds", go.transform, art, "Clouds", 0f, 0f);
		return transition;
	}
}
