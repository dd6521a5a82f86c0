using UnityEngine;

// A quad that hides what lies behind it; the menus and the trailer only show, hide and move it.
public class tk2dMaskSprite : tk2dGuiElement
{
	public override bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
	{
		return false;
	}
	
	public override void ForceBuild()
	{
	}
}
