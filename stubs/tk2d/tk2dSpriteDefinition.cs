// Stand-in for 2D Toolkit's tk2dSpriteDefinition: a sprite's name and bounds (the art is a blank quad).
using UnityEngine;

[System.Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	public Vector3[] boundsData = new Vector3[2];		// [0] center, [1] size
	public int[] indices = new int[] { 0, 1, 2, 2, 1, 3 };
}
