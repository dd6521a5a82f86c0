// Stand-in for 2D Toolkit's tk2dSpriteCollection: the editor-side collection, pointing at its data.
using UnityEngine;

public class tk2dSpriteCollection : MonoBehaviour
{
	public tk2dSpriteCollectionData spriteCollection;

	public int GetSpriteIdByName(string name)
	{
		return spriteCollection.GetSpriteIdByName(name);
	}
}
