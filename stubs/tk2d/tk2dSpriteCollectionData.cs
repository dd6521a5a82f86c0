// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the sprite definitions (names, bounds) that the host creates; the art is a blank placeholder.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count { get { return spriteDefinitions.Length; } }

	// Unknown name: logs and answers 0.
	public int GetSpriteIdByName(string name)
	{
		int id;
		if (TryGetSpriteIdByName(name, out id))
		{
			return id;
		}
		Debug.LogError("SpriteCollection " + this.name + " has no sprite named \"" + name + "\"");
		return 0;
	}

	// Unknown name: false and id -1.
	public bool TryGetSpriteIdByName(string name, out int id)
	{
		for (id = 0; id < spriteDefinitions.Length; ++id)
		{
			if (spriteDefinitions[id].name == name)
			{
				return true;
			}
		}
		id = -1;
		return false;
	}
}
