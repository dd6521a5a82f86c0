/*
 * Holds a cell's size, a bounds rectangle, index and resize flags, and three lazily created tile
 * lists. It also converts TileAnchor and ForceDepth values to and from strings. The size setters
 * clamp negative input to zero, and the integer views floor the stored floats. The copy
 * constructors copy size, indices and resize flags only, so a copied cell starts with no tiles and
 * default bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileMapCell
{
	#region MEMBERS

	/// <summary>
	/// The defaults of 25 apply whenever a constructor does not set the size, as with the
	/// parameterless one.
	/// </summary>
	private float m_Height = 25.0f;
	private float m_Width = 25.0f;

	/// <summary>
	/// Stored as given; nothing here recomputes it when width or height changes.
	/// </summary>
	private Rect m_Bounds;

	private List<TileMapTile> m_Tiles;
	private List<TileMapTile> m_Generics;
	private List<TileMapTile> m_Objects;

	public int xIndex = 0;
	public int yIndex = 0;

	public bool isResizingWidth = false;
	public bool isResizingHeight = false;
	#endregion

	#region PROPERTIES
	public Rect bounds
	{
		get { return m_Bounds; }
		set { m_Bounds = value; }
	}

	public float height
	{
		get { return m_Height; }
		set
		{
			if (value < 0)
			{
				m_Height = 0;
			}
			else
			{
				m_Height = value;
			}
		}
	}

	public int intHeight
	{
		// Floors the stored height, so 25.7 gives 25 and 0.9 gives 0.
		get { return (int)Mathf.Floor(m_Height); }
	}

	public float width
	{
		get { return m_Width; }
		set
		{
			if (value < 0)
			{
				m_Width = 0;
			}
			else
			{
				m_Width = value;
			}
		}
	}

	public int intWidth
	{
		get
		{
			return (int)Mathf.Floor(m_Width);
		}
		// Writes the whole-number width into the float field with the same zero clamp as the width
		// setter, so -3 stores 0.
		set
		{
			if (value < 0)
			{
				m_Width = 0;
			}
			else
			{
				m_Width = value;
			}
		}
	}
	public List<TileMapTile> tiles
	{
		get
		{
			// Created on first access, so the getter never returns null and callers may add to the
			// list directly.
			if (m_Tiles == null)
			{
				m_Tiles = new List<TileMapTile>();
			}
			return m_Tiles;
		}
	}

	public List<TileMapTile> generics
	{
		get
		{
			if (m_Generics == null)
			{
				m_Generics = new List<TileMapTile>();
			}
			return m_Generics;
		}
	}

	public List<TileMapTile> objects
	{
		get
		{
			if (m_Objects == null)
			{
				m_Objects = new List<TileMapTile>();
			}
			return m_Objects;
		}
	}
	#endregion

	#region CONSTRUCTOR
	public TileMapCell()
	{

	}

	public TileMapCell(float width, float height)
	{
		m_Width = width;
		m_Height = height;
	}

	public TileMapCell(TileMapCell other) : this(other, other.width, other.height)
	{
	}

	/// <summary>
	/// Copies indices and resize flags from other but takes the size from the arguments; bounds and
	/// tile lists are left unset.
	/// </summary>
	public TileMapCell(TileMapCell other, float width, float height)
	{
		m_Width = width;
		m_Height = height;
		xIndex = other.xIndex;
		yIndex = other.yIndex;
		isResizingHeight = other.isResizingHeight;
		isResizingWidth = other.isResizingWidth;
	}

	public static TileAnchor ParseTileAnchor(string strAnchor)
	{
		// Matching is exact and case-sensitive, so "lowerleft" falls through; a null string throws
		// at this first Equals call.
		if (strAnchor.Equals("LowerLeft"))
		{
			return TileAnchor.LowerLeft;
		}
		else if (strAnchor.Equals("LowerCenter"))
		{
			return TileAnchor.LowerCenter;
		}
		else if (strAnchor.Equals("LowerRight"))
		{
			return TileAnchor.LowerRight;
		}
		else if (strAnchor.Equals("MiddleLeft"))
		{
			return TileAnchor.MiddleLeft;
		}
		else if (strAnchor.Equals("MiddleCenter"))
		{
			return TileAnchor.MiddleCenter;
		}
		else if (strAnchor.Equals("MiddleRight"))
		{
			return TileAnchor.MiddleRight;
		}
		else if (strAnchor.Equals("UpperLeft"))
		{
			return TileAnchor.UpperLeft;
		}
		else if (strAnchor.Equals("UpperCenter"))
		{
			return TileAnchor.UpperCenter;
		}
		else if (strAnchor.Equals("UpperRight"))
		{
			return TileAnchor.UpperRight;
		}
		else if (strAnchor.Equals("Custom"))
		{
			return TileAnchor.Custom;
		}

		// Any unmatched name falls back to MiddleCenter.
		return TileAnchor.MiddleCenter;
	}

	public static string TileAnchorToString(TileAnchor anchor)
	{
		// Results carry the enum type prefix, so passing "TileAnchor.LowerLeft" back to
		// ParseTileAnchor yields MiddleCenter, not LowerLeft.
		switch (anchor)
		{
			case TileAnchor.MiddleCenter:
				return "TileAnchor.MiddleCenter";
			case TileAnchor.MiddleLeft:
				return "TileAnchor.MiddleLeft";
			case TileAnchor.MiddleRight:
				return "TileAnchor.MiddleRight";
			case TileAnchor.UpperLeft:
				return "TileAnchor.UpperLeft";
			case TileAnchor.UpperCenter:
				return "TileAnchor.UpperCenter";
			case TileAnchor.UpperRight:
				return "TileAnchor.UpperRight";
			case TileAnchor.LowerLeft:
				return "TileAnchor.LowerLeft";
			case TileAnchor.LowerCenter:
				return "TileAnchor.LowerCenter";
			case TileAnchor.LowerRight:
				return "TileAnchor.LowerRight";
			case TileAnchor.Custom:
				return "TileAnchor.Custom";
			default:
				return "TileAnchor.MiddleCenter";
		}
	}

	public static ForceDepth ParseTileForceDepth(string strDepth)
	{
		// Uses the same exact, case-sensitive matching as ParseTileAnchor; unknown names and
		// "None" both give ForceDepth.None, and null throws.
		if (strDepth.Equals("None"))
		{
			return ForceDepth.None;
		}
		else if (strDepth.Equals("Front"))
		{
			return ForceDepth.Front;
		}
		else if (strDepth.Equals("Back"))
		{
			return ForceDepth.Back;
		}
		else if (strDepth.Equals("InFrontOfCharacter"))
		{
			return ForceDepth.InFrontOfCharacter;
		}

		return ForceDepth.None;
	}

	public static string TileForceDepthToString(ForceDepth depth)
	{
		// Output has the "ForceDepth." prefix, which ParseTileForceDepth does not strip, so its
		// result parses back as None.
		switch (depth)
		{
			case ForceDepth.None:
				return "ForceDepth.None";
			case ForceDepth.Front:
				return "ForceDepth.Front";
			case ForceDepth.Back:
				return "ForceDepth.Back";
			case ForceDepth.InFrontOfCharacter:
				return "ForceDepth.InFrontOfCharacter";
			default:
				return "ForceDepth.None";
		}
	}
	#endregion

	#region HELPERS
	#endregion

}
