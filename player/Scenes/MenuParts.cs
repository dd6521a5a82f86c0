using UnityEngine;

// The pieces the menu scenes are made of, as the editor set them up: sprites, texts and buttons that start hidden
// (a menu's Appear/AnimIn shows them), cameras that a scene's AppearAndEnable turns on.
public static class MenuParts
{
	// Every menu camera sees 1536 world units top to bottom.
	public const float ScreenHalfHeight = 768f;

	public static tk2dSprite Sprite(string name, Transform parent, tk2dSpriteCollectionData collection, string sprite, float x, float y, bool shown = false)
	{
		tk2dSprite s = Art.Sprite<tk2dSprite>(Art.Node(name, parent, x, y), collection, sprite);
		s.renderer.enabled = shown;
		return s;
	}

	public static tk2dSlicedSprite Sliced(string name, Transform parent, tk2dSpriteCollectionData collection, string sprite, float x, float y)
	{
		tk2dSlicedSprite s = Art.Sprite<tk2dSlicedSprite>(Art.Node(name, parent, x, y), collection, sprite);
		s.renderer.enabled = false;
		return s;
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text, float x, float y, bool shown = false)
	{
		tk2dTextMesh t = Art.Text(Art.Node(name, parent, x, y), text);
		t.renderer.enabled = shown;
		return t;
	}

	public static FourVertexGradient Gradient(string name, Transform parent, float x, float y)
	{
		FourVertexGradient g = Art.Node(name, parent, x, y).AddComponent<FourVertexGradient>();
		g.renderer.enabled = false;
		return g;
	}

	// A button (off and hidden unless told) that sends MESSAGE to TARGET when pressed.
	public static tk2dButton Button(string name, Transform parent, tk2dSpriteCollectionData collection, string up, string down, float x, float y,
		GameObject target = null, string message = "", bool on = false)
	{
		tk2dButton b = Art.Button(Art.Node(name, parent, x, y), collection, up, down, target, message);
		b.renderer.enabled = on;
		b.enabled = on;
		return b;
	}

	// A button with its "Text" child, as the popups' Yes/No buttons.
	public static tk2dButton TextButton(string name, Transform parent, tk2dSpriteCollectionData collection, string sprite, string text, float x, float y,
		GameObject target, string message)
	{
		tk2dButton b = Button(name, parent, collection, sprite, sprite, x, y, target, message);
		Text("Text", b.transform, text, 0f, 0f);
		return b;
	}

	// The sound on/off toggle: toggled while the sound is on.
	public static tk2dButton SoundButton(Transform parent, tk2dSpriteCollectionData collection, float x, float y)
	{
		tk2dButton b = Button("SoundButton", Art.Node("SoundButtonTrans", parent, x, y).transform, collection, "Sound-off", "Sound-on", 0f, 0f);
		b.isToggleButton = true;
		return b;
	}

	// A scene's own camera, off until its AppearAndEnable; tagged MainCamera so the next scene's AppearAndEnable removes it.
	public static Camera SceneCamera(Transform parent)
	{
		Camera cam = Art.Camera("Main Camera", parent, ScreenHalfHeight);
		cam.enabled = false;
		return cam;
	}

	// A tk2dSpriteCollection (the editor-side object) holding DATA, kept out of the scene as an asset.
	public static tk2dSpriteCollection EditorCollection(tk2dSpriteCollectionData data)
	{
		GameObject go = EngineHost.BuildPrefab(null, () => new GameObject(data.name + "Collection"));
		tk2dSpriteCollection collection = go.AddComponent<tk2dSpriteCollection>();
		collection.spriteCollection = data;
		return collection;
	}

	// A SoundBox with one sound effect and one music clip under the game's keys.
	public static SoundBox Sounds(GameObject go, string soundKey, string musicKey)
	{
		SoundBox box = go.AddComponent<SoundBox>();
		if (soundKey != null)
		{
			box.soundEffectKeys.Add(soundKey);
			box.soundEffectVals.Add(new AudioClip());
		}
		if (musicKey != null)
		{
			box.musicKeys.Add(musicKey);
			box.musicVals.Add(new AudioClip());
		}
		return box;
	}

	// An up-and-down drift of HEIGHT, off until the menu appears.
	public static void Drift(GameObject go, float height)
	{
		Move move = go.AddComponent<Move>();
		Vector3 p = go.transform.localPosition;
		move.minPos = new Vector2(p.x, p.y);
		move.maxPos = new Vector2(p.x, p.y + height);
		move.durationMinMax = new Vector2(2f, 2f);
		move.bounce = true;
		move.enabled = false;
	}

	// A whole turn every SECONDS, off until the menu appears.
	public static void Turn(GameObject go, float seconds)
	{
		Rotate rotate = go.AddComponent<Rotate>();
		rotate.durationMinMax = new Vector2(seconds, seconds);
		rotate.enabled = false;
	}

	// The touch area of a scroll view: a trigger box at the depth of the camera, as tk2dScrollView.Awake would make it.
	public static void ScrollArea(tk2dScrollView view, float width, float height)
	{
		BoxCollider box = view.gameObject.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0f, -100f);
		box.size = new Vector3(width, height, 20f);
	}

	// One kind of the main menu's flying objects, made as the inspector's loader makes it: no constructor run (the class has
	// only a copy constructor).
	public static FlyingObject Flying(string sprite, int count, float duration, bool directional, Vector2 direction, Vector3 spawnMin,
		Vector3 spawnMax, float minPause, float maxPause)
	{
		FlyingObject f = (FlyingObject)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(FlyingObject));
		f.spriteID = -1;
		f.pauseBetween = -1f;
		f.spriteName = sprite;
		f.numToSpawn = count;
		f.duration = duration;
		f.directional = directional;
		f.direction = direction;
		f.spawnMin = spawnMin;
		f.spawnMax = spawnMax;
		f.minPauseBetween = minPause;
		f.maxPauseBetween = maxPause;
		return f;
	}
}
