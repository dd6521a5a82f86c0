using UnityEngine;

// The FourVertexGradient under the name the menus, battery and trailer use; size is its half extent as scaled.
public class tk2dGradientSprite : FourVertexGradient
{
	public Vector2 size { get { return new Vector2(_scale.x * cachedTransform.localScale.x, _scale.y * cachedTransform.localScale.y); } }
}
