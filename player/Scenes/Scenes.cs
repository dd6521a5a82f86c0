using UnityEngine;

// The builders of the scenes that the game loads, each registered under its scene name, as Unity would load them.
public static partial class Scenes
{
	public static void RegisterAll()
	{
		RegisterGameScene();
		RegisterMenus();
		RegisterTrailer();
		RegisterMiniGames();
	}
}
