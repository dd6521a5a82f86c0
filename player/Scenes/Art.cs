using UnityEngine;

// Placeholder art: sprite collections that hold only sprite names and blank boxes of a given size, and the sprites,
// text meshes and colliders that the scenes' objects carry, as the editor would have set them up.
public static class Art
{
	// A collection named NAME with one blank WIDTH x HEIGHT sprite per name, kept out of the scene as an asset (Resources "SpriteCollections/NAME").
	public static tk2dSpriteCollectionData Collection(string name, float width, float height, params string[] sprites)
	{
		tk2dSpriteCollectionData data = EngineHost.BuildPrefab(null, () => new GameObject(name)).AddComponent<tk2dSpriteCollectionData>();
		EngineHost.RegisterResource("SpriteCollections/" + name, data);	// the maps load the collection itself
		data.spriteDefinitions = new tk2dSpriteDefinition[sprites.Length];
		for (int i = 0; i < sprites.Length; ++i)
		{
			data.spriteDefinitions[i] = new tk2dSpriteDefinition();
			data.spriteDefinitions[i].name = sprites[i];
			data.spriteDefinitions[i].boundsData = new Vector3[] { Vector3.zero, new Vector3(width, height, 0f) };
		}
		return data;
	}

	// A child object of PARENT named NAME at a local position.
	public static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A sprite showing SPRITE of COLLECTION.
	public static T Sprite<T>(GameObject go, tk2dSpriteCollectionData collection, string sprite) where T : tk2dBaseSprite
	{
		T s = go.AddComponent<T>();
		s.collection = collection;
		s.spriteId = collection.GetSpriteIdByName(sprite);
		return s;
	}

	public static tk2dTextMesh Text(GameObject go, string text)
	{
		tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	// A box collider as big as the sprite (deep enough in z for camera rays).
	public static BoxCollider Box(GameObject go, float width, float height, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 20f);
		box.isTrigger = trigger;
		return box;
	}

	// An orthographic camera tagged MainCamera (or not) whose screen is SIZE world units high (half height).
	public static Camera Camera(string name, Transform parent, float orthographicSize, bool main = true)
	{
		GameObject go = Node(name, parent, 0f, 0f, -100f);
		if (main)
			go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = orthographicSize;
		return cam;
	}

	// A tk2dButton on a sprite of COLLECTION (up sprite UP, down sprite DOWN) that sends MESSAGE to TARGET when pressed.
	public static tk2dButton Button(GameObject go, tk2dSpriteCollectionData collection, string up, string down, GameObject target, string message)
	{
		Sprite<tk2dSprite>(go, collection, up);
		Vector3 size = collection.spriteDefinitions[collection.GetSpriteIdByName(up)].boundsData[1];
		Box(go, size.x, size.y);
		tk2dButton button = go.AddComponent<tk2dButton>();
		button.buttonUpSprite = up;
		button.buttonDownSprite = down;
		button.buttonPressedSprite = up;
		button.targetObject = target;
		button.messageName = message;
		return button;
	}
}
