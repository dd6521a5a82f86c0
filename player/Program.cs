using System;
using System.IO;
using UnityEngine;

// The start: does Unity's part as the engine would (screen, scenes, frames), then plays an input script.
public static class Program
{
	public static int Main(string[] args)
	{
		// --scene NAME: NAME is the first scene of the build instead of the main menu
		int script = args.Length > 1 && args[0] == "--scene" ? 2 : 0;
		Player.Start(script == 2 ? args[1] : "MainMenuScene");
		if (args.Length > script)
		{
			Player.Run(File.ReadAllLines(args[script]), Console.Out);
		}
		return 0;
	}
}

public static class Player
{
	// Sets the screen, registers the scene builders and loads FIRSTSCENE as the first scene of the build; the main menu comes with
	// its transition and is shown as LevelSelectWorld.cs:364-366 does.
	public static void Start(string firstScene = "MainMenuScene")
	{
		EngineHost.Reset();
		EngineHost.SetScreen(960, 640);
		EngineHost.log = Console.WriteLine;
		Scenes.RegisterAll();
		if (!EngineHost.HasScene(firstScene))
		{
			Console.WriteLine("no builder for " + firstScene + " yet: nothing to show");
			return;
		}
		if (firstScene == "MainMenuScene")
		{
			EngineHost.LoadScene("MenuTransition");
			EngineHost.LoadScene("MainMenuScene");
			GameObject.Find("MainMenuScene/MainMenu").SendMessage("AppearAndEnable");
		}
		else
			EngineHost.LoadScene(firstScene);
		EngineHost.Frame();
	}

	// Plays an input script: frames N, tap PATH, hold PATH N, drag PATH DX DY N, tilt X Y [Z], type TEXT, show PATH.
	public static void Run(string[] lines, TextWriter output)
	{
		foreach (string raw in lines)
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			output.WriteLine("> " + line);
			switch (words[0])
			{
			case "frames":
				EngineHost.Frames(int.Parse(words[1]));
				break;
			case "tap":
				Hold(words[1], 1);
				break;
			case "hold":
				Hold(words[1], int.Parse(words[2]));
				break;
			case "drag":
				Drag(words[1], float.Parse(words[2]), float.Parse(words[3]), int.Parse(words[4]));
				break;
			case "tilt":
				EngineHost.SetAcceleration(new Vector3(float.Parse(words[1]), float.Parse(words[2]), words.Length > 3 ? float.Parse(words[3]) : 0f));
				EngineHost.Frame();
				break;
			case "type":
				if (!EngineHost.TypeOnKeyboard(line.Substring(4).Trim()))
				{
					output.WriteLine("  no keyboard open");
					break;
				}
				// the game reads the text in a frame, then Done closes the keyboard
				EngineHost.Frame();
				EngineHost.CloseKeyboard();
				EngineHost.Frame();
				break;
			case "show":
				GameObject shown = GameObject.Find(words[1]);
				if (shown == null)
					output.WriteLine("  " + words[1] + ": not found");
				else
					Show(shown.transform, "  ", output);
				break;
			default:
				output.WriteLine("  unknown command: " + words[0]);
				break;
			}
		}
	}

	public static bool Tap(string path)
	{
		return Hold(path, 1);
	}

	// Presses the mouse over the object at PATH, keeps it down for N frames, then releases it.
	public static bool Hold(string path, int frames)
	{
		Vector3 point;
		if (!Locate(path, out point))
			return false;
		EngineHost.SetMouse(point, true);
		EngineHost.Frames(Math.Max(1, frames));
		EngineHost.SetMouse(point, false);
		EngineHost.Frame();
		return true;
	}

	// Presses over PATH, moves the mouse by (DX, DY) screen pixels over N frames, then releases it.
	public static bool Drag(string path, float dx, float dy, int frames)
	{
		Vector3 point;
		if (!Locate(path, out point))
			return false;
		frames = Math.Max(1, frames);
		EngineHost.SetMouse(point, true);
		EngineHost.Frame();
		for (int i = 1; i <= frames; ++i)
		{
			EngineHost.SetMouse(point + new Vector3(dx * i / frames, dy * i / frames, 0f), true);
			EngineHost.Frame();
		}
		EngineHost.SetMouse(point + new Vector3(dx, dy, 0f), false);
		EngineHost.Frame();
		return true;
	}

	static bool Locate(string path, out Vector3 point)
	{
		GameObject target = GameObject.Find(path);
		point = Vector3.zero;
		if (target == null)
		{
			Console.WriteLine("  " + path + ": not found");
			return false;
		}
		// A screen point has no depth: Input.mousePosition.z is 0, as in Unity
		point = EngineHost.ScreenPointOf(target);
		point.z = 0f;
		return true;
	}

	// Prints the subtree: active, local position, scale (when not 1, 1, 1), renderer on/off, sprite name, text, colour.
	public static void Show(Transform node, string indent, TextWriter output)
	{
		GameObject go = node.gameObject;
		Vector3 p = node.localPosition;
		string line = indent + go.name + (go.active ? "" : " (inactive)") + string.Format(" at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
		Vector3 s = node.localScale;
		if (s != Vector3.one)
			line += string.Format(" scale ({0:0.##}, {1:0.##}, {2:0.##})", s.x, s.y, s.z);
		if (go.renderer != null)
			line += go.renderer.enabled ? " shown" : " hidden";
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if (sprite != null && sprite.collection != null && sprite.spriteId >= 0 && sprite.spriteId < sprite.collection.Count)
			line += " sprite=" + sprite.collection.spriteDefinitions[sprite.spriteId].name + ColourText(sprite.color);
		tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
		if (text != null)
			line += " text=\"" + text.text + "\"" + ColourText(text.color);
		output.WriteLine(line);
		foreach (Transform child in node)
			Show(child, indent + "  ", output);
	}

	static string ColourText(Color c)
	{
		return c == Color.white ? "" : string.Format(" colour=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
	}
}
