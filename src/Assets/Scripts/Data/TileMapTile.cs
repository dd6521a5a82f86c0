/*
 * Holds one sprite placed in a map cell: its sprite and atlas identity, its anchoring, flip and
 * stretch flags, its depth and extra data. UpdateDrawPointForTile sets the tile's draw point from
 * three parts: the cell's top-left corner, a point inside the cell chosen by the cell anchor, and
 * a negative offset chosen by the sprite anchor. That offset moves the texture so the matching
 * point on it lands on the cell point. Two equality checks compare the layout fields, one with the
 * copy number and one without it.
 */
using UnityEngine;

public class TileMapTile
{
	private Texture2D m_Texture;
	private string m_SpriteName = string.Empty;

	private int m_SpriteID = -1;
	private string m_AtlasName = string.Empty;

	private int m_AtlasID = -1;
	private int m_CopyNumber;
	private Vector2 m_AnchorPercent = Vector2.zero;

	private ForceDepth m_ForceDepth;
	private float m_Depth;
	/// <summary>
	/// Used as the texture width in place of the real one when the tile is a platform.
	/// </summary>
	private int m_Width = 98;
	private bool m_IsVisible = true;

	private string m_PortalDestination = string.Empty;

	private string m_OrbInfo = string.Empty;

	private TileAnchor m_SpriteAnchor = TileAnchor.MiddleCenter;

	private TileAnchor m_CellAnchor = TileAnchor.MiddleCenter;
	private bool m_FlipX;

	private bool m_FlipY;
	private bool m_StretchWidth;
	private bool m_StretchHeight;
	private bool m_IsPlatform;
	private bool m_IsExtra;
	private Vector2 m_DrawPoint = Vector2.zero;
	/// <summary>
	/// Set only by the parameterized constructor; the parameterless one leaves it null.
	/// </summary>
	private TileMapCell m_ParentCell;

	public TileMapTile()
	{
	}

	public TileMapTile(TileMapCell parentCell, string spriteName, int spriteID, string atlasName, int atlasID, Texture2D texture = null)
	{
		this.m_ParentCell = parentCell;
		this.m_SpriteName = spriteName;
		this.m_SpriteID = spriteID;
		this.m_AtlasName = atlasName;
		this.m_AtlasID = atlasID;
		this.m_Texture = texture;
	}

	/// <summary>
	/// Needs a parent cell. It needs a texture unless isPlatform or stretchWidth fixes the width
	/// and stretchHeight fixes the height. The whole draw point is replaced, so earlier values are
	/// lost. Example: cell at (10,20), 100x50, both anchors MiddleCenter, texture 40x20, zoom 2.
	/// Then (10,20) + (100,50) + (-40,-20) = (70,50).
	/// </summary>
	public static void UpdateDrawPointForTile(TileMapTile tile, float zoom)
	{
		tile.drawPoint = new Vector2(tile.parentCell.bounds.x, tile.parentCell.bounds.y);
		tile.drawPoint += CalculateCellAnchor(tile.cellAnchor, tile.parentCell.intWidth, tile.parentCell.intHeight, zoom);
		// The width is tile.width for platforms, even if stretchWidth is set; otherwise it is the
		// cell width when stretched, else the texture width. The height is the cell height when
		// stretchHeight is set, else the texture height.
		tile.drawPoint += CalculateTextureAnchor(tile.spriteAnchor, (!tile.isPlatform) ? ((!tile.stretchWidth) ? tile.texture.width : tile.parentCell.intWidth) : tile.width, (!tile.stretchHeight) ? tile.texture.height : tile.parentCell.intHeight, zoom, tile.anchorPercent);
	}

	/// <summary>
	/// Returns the offset from the cell's top-left corner, scaled by zoom; y grows downward, so
	/// Upper rows give 0 and Lower rows give the full height. Custom and any undefined value give
	/// zero.
	/// </summary>
	public static Vector2 CalculateCellAnchor(TileAnchor anchor, int cellWidth, int cellHeight, float zoom)
	{
		switch (anchor)
		{
		default:
			return Vector2.zero;
		case TileAnchor.MiddleLeft:
			return new Vector2(0f, (float)cellHeight * zoom / 2f);
		case TileAnchor.MiddleCenter:
			return new Vector2((float)cellWidth * zoom / 2f, (float)cellHeight * zoom / 2f);
		case TileAnchor.MiddleRight:
			return new Vector2((float)cellWidth * zoom, (float)cellHeight * zoom / 2f);
		case TileAnchor.UpperLeft:
			return Vector2.zero;
		case TileAnchor.UpperCenter:
			return new Vector2((float)cellWidth * zoom / 2f, 0f);
		case TileAnchor.UpperRight:
			return new Vector2((float)cellWidth * zoom, 0f);
		case TileAnchor.LowerLeft:
			return new Vector2(0f, (float)cellHeight * zoom);
		case TileAnchor.LowerCenter:
			return new Vector2((float)cellWidth * zoom / 2f, (float)cellHeight * zoom);
		case TileAnchor.LowerRight:
			return new Vector2((float)cellWidth * zoom, (float)cellHeight * zoom);
		}
	}

	/// <summary>
	/// Returns the negated anchor point of a width x height box scaled by zoom. Adding it moves
	/// that point of the texture onto the cell anchor.
	/// </summary>
	public static Vector2 CalculateTextureAnchor(TileAnchor anchor, int width, int height, float zoom, Vector2 percent)
	{
		switch (anchor)
		{
		default:
			return Vector2.zero;
		case TileAnchor.MiddleLeft:
			return new Vector2(0f, (0f - (float)height) * zoom / 2f);
		case TileAnchor.MiddleCenter:
			return new Vector2((0f - (float)width) * zoom / 2f, (0f - (float)height) * zoom / 2f);
		case TileAnchor.MiddleRight:
			return new Vector2((0f - (float)width) * zoom, (0f - (float)height) * zoom / 2f);
		case TileAnchor.UpperLeft:
			return Vector2.zero;
		case TileAnchor.UpperCenter:
			return new Vector2((0f - (float)width) * zoom / 2f, 0f);
		case TileAnchor.UpperRight:
			return new Vector2((0f - (float)width) * zoom, 0f);
		case TileAnchor.LowerLeft:
			return new Vector2(0f, (0f - (float)height) * zoom);
		case TileAnchor.LowerCenter:
			return new Vector2((0f - (float)width) * zoom / 2f, (0f - (float)height) * zoom);
		case TileAnchor.LowerRight:
			return new Vector2((0f - (float)width) * zoom, (0f - (float)height) * zoom);
		case TileAnchor.Custom:
			// Percent is a fraction of the size: (0.25, 1) on a 40x20 texture at zoom 1 gives
			// (-10, -20).
			return new Vector2((0f - percent.x) * (float)width * zoom, (0f - percent.y) * (float)height * zoom);
		}
	}

	/// <summary>
	/// Same as isEqualTo except copyNumber. Neither check compares texture, depth, visibility,
	/// portal or orb data, platform or extra flags, draw point or parent cell. A null other throws.
	/// </summary>
	public bool isEqualToIgnoreCopies(TileMapTile other)
	{
		return this.m_SpriteName == other.m_SpriteName && this.m_SpriteID == other.m_SpriteID && this.m_AtlasName == other.m_AtlasName && this.m_AtlasID == other.m_AtlasID && this.m_AnchorPercent == other.m_AnchorPercent && this.m_Width == other.m_Width && this.m_SpriteAnchor == other.m_SpriteAnchor && this.m_CellAnchor == other.m_CellAnchor && this.m_FlipX == other.m_FlipX && this.m_FlipY == other.m_FlipY && this.m_StretchWidth == other.m_StretchWidth && this.m_StretchHeight == other.m_StretchHeight && this.m_ForceDepth == other.m_ForceDepth;
	}

	public bool isEqualTo(TileMapTile other)
	{
		return this.m_SpriteName == other.m_SpriteName && this.m_SpriteID == other.m_SpriteID && this.m_AtlasName == other.m_AtlasName && this.m_AtlasID == other.m_AtlasID && this.m_CopyNumber == other.m_CopyNumber && this.m_AnchorPercent == other.m_AnchorPercent && this.m_Width == other.m_Width && this.m_SpriteAnchor == other.m_SpriteAnchor && this.m_CellAnchor == other.m_CellAnchor && this.m_FlipX == other.m_FlipX && this.m_FlipY == other.m_FlipY && this.m_StretchWidth == other.m_StretchWidth && this.m_StretchHeight == other.m_StretchHeight && this.m_ForceDepth == other.m_ForceDepth;
	}

	public Texture2D texture
	{
		get
		{
			return this.m_Texture;
		}
		set
		{
			this.m_Texture = value;
		}
	}

	public string spriteName
	{
		get
		{
			return this.m_SpriteName;
		}
		set
		{
			this.m_SpriteName = value;
		}
	}

	public int spriteID
	{
		get
		{
			return this.m_SpriteID;
		}
		set
		{
			this.m_SpriteID = value;
		}
	}

	public string atlasName
	{
		get
		{
			return this.m_AtlasName;
		}
		set
		{
			this.m_AtlasName = value;
		}
	}

	public int atlasID
	{
		get
		{
			return this.m_AtlasID;
		}
		set
		{
			this.m_AtlasID = value;
		}
	}

	public int copyNumber
	{
		get
		{
			return this.m_CopyNumber;
		}
		set
		{
			this.m_CopyNumber = value;
		}
	}

	public Vector2 anchorPercent
	{
		get
		{
			return this.m_AnchorPercent;
		}
		set
		{
			this.m_AnchorPercent = value;
		}
	}

	public ForceDepth forceDepth
	{
		get
		{
			return this.m_ForceDepth;
		}
		set
		{
			this.m_ForceDepth = value;
		}
	}

	public float depth
	{
		get
		{
			return this.m_Depth;
		}
		set
		{
			this.m_Depth = value;
		}
	}

	public int width
	{
		get
		{
			return this.m_Width;
		}
		set
		{
			this.m_Width = value;
		}
	}

	public bool isVisible
	{
		get
		{
			return this.m_IsVisible;
		}
		set
		{
			this.m_IsVisible = value;
		}
	}

	public string portalDestination
	{
		get
		{
			return this.m_PortalDestination;
		}
		set
		{
			this.m_PortalDestination = value;
		}
	}

	public string orbInfo
	{
		get
		{
			return this.m_OrbInfo;
		}
		set
		{
			this.m_OrbInfo = value;
		}
	}

	public TileAnchor spriteAnchor
	{
		get
		{
			return this.m_SpriteAnchor;
		}
		set
		{
			this.m_SpriteAnchor = value;
		}
	}

	public TileAnchor cellAnchor
	{
		get
		{
			return this.m_CellAnchor;
		}
		set
		{
			this.m_CellAnchor = value;
		}
	}

	public bool flipX
	{
		get
		{
			return this.m_FlipX;
		}
		set
		{
			this.m_FlipX = value;
		}
	}

	public bool flipY
	{
		get
		{
			return this.m_FlipY;
		}
		set
		{
			this.m_FlipY = value;
		}
	}

	public bool stretchWidth
	{
		get
		{
			return this.m_StretchWidth;
		}
		set
		{
			this.m_StretchWidth = value;
		}
	}

	public bool stretchHeight
	{
		get
		{
			return this.m_StretchHeight;
		}
		set
		{
			this.m_StretchHeight = value;
		}
	}

	public bool isPlatform
	{
		get
		{
			return this.m_IsPlatform;
		}
		set
		{
			this.m_IsPlatform = value;
		}
	}

	public bool isExtra
	{
		get
		{
			return this.m_IsExtra;
		}
		set
		{
			this.m_IsExtra = value;
		}
	}

	public Vector2 drawPoint
	{
		get
		{
			return this.m_DrawPoint;
		}
		set
		{
			this.m_DrawPoint = value;
		}
	}

	/// <summary>
	/// Read-only; the parent can only be given at construction.
	/// </summary>
	public TileMapCell parentCell
	{
		get
		{
			return this.m_ParentCell;
		}
	}

	/// <summary>
	/// Pairs a texture with the point to draw it at.
	/// </summary>
	public class DrawableTexture
	{
		public Texture2D texture;

		public Vector2 point = Vector2.zero;

		public DrawableTexture(Texture2D tex, Vector2 p)
		{
			this.texture = tex;
			this.point = p;
		}
	}
}
