// Stand-in for 2D Toolkit's tk2dSlicedSprite (with this game's UpdateVerts): a box from its origin to 2 * dimensions * scale (as BaseTileMapRow sizes its collider).
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField]
	protected Vector2 _dimensions = Vector2.zero;

	public float borderLeft = 0.0f;
	public float borderRight = 0.0f;
	public float borderTop = 0.0f;
	public float borderBottom = 0.0f;

	// Half extents of the box; until set, the definition's half size.
	public Vector2 dimensions
	{
		get
		{
			if (_dimensions == Vector2.zero && currentDefinition != null)
			{
				Vector3 s = currentDefinition.boundsData[1];
				return new Vector2(s.x / 2, s.y / 2);
			}
			return _dimensions;
		}
		set
		{
			_dimensions = value;
			Build();
		}
	}

	public override void Build()
	{
		BuildMesh();
	}

	public void UpdateVerts()
	{
		Build();
	}

	protected override void GetLocalBox(out Vector3 center, out Vector3 half)
	{
		Vector2 d = dimensions;
		center = new Vector3(d.x * _scale.x, d.y * _scale.y, 0);
		half = new Vector3(Mathf.Abs(center.x), Mathf.Abs(center.y), 0);
	}
}
