// Stand-in for 2D Toolkit's tk2dSprite: a box of its definition's bounds times scale.
using UnityEngine;

public class tk2dSprite : tk2dBaseSprite
{
	public override void Build()
	{
		BuildMesh();
	}
}
