/*
 * Holds the data for one placed level element: a sprite tile, platform, orb, portal or start
 * location. Each constructor sets tileType and only the fields that kind uses, and leaves the rest
 * at their initial values. The parameterless constructor only marks the record with isNull.
 * AddAIChar and RemoveAIChar rebuild the aiChars array on each change, and null stands for an
 * empty list.
 */
using UnityEngine;

public class TileInfo
{
	public enum Type
	{
		Tile,
		Platform,
		Orb,
		StartLocation,
		Portal,
	}

	/// <summary>
	/// Every field has an initial value, so a constructor only sets what its kind needs. For
	/// example, collectionIndex stays -1 for the parameterless and start location constructors,
	/// which take no index.
	/// </summary>
	public Type tileType = Type.Tile;
	public string spriteName = string.Empty;
	public int collectionIndex = -1;
	public bool isVisible = true;
	public bool flipX = false, flipY = false;
	public bool stretchWidth = false, stretchHeight = false;
	public int width = 0;
	public string portalDestination = string.Empty;
	public bool isGreen = false;
	public string orbInfo = string.Empty;
	public bool shouldDisable = false, isGone = false;
	public BaseAppliance[] aiChars;
	public Vector3 position = Vector3.zero;
	public TileAnchor cellAnchor = TileAnchor.MiddleCenter;
	public TileAnchor spriteAnchor = TileAnchor.MiddleCenter;
	public ForceDepth forceDepth = ForceDepth.None;
	public int orbIndex = -1;
	public bool orbCollected = false;
	/// <summary>
	/// Set to true only by the parameterless constructor; every other constructor leaves it false.
	/// </summary>
	public bool isNull = false;

	public TileInfo()
	{
		isNull = true;
	}

	public TileInfo(Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor)
	{
		tileType = Type.StartLocation;
		position = pos;
		cellAnchor = cAnchor;
		spriteAnchor = sAnchor;
	}

    /// <summary>
    /// The tile and portal constructors share their first nine parameter types; the portal one is
    /// told apart only by its extra trailing destination string.
    /// </summary>
    public TileInfo(int colIndex, string name, bool xFlip, bool yFlip, bool stretchW, bool stretchH, Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor)
	{
		tileType = Type.Tile;
		collectionIndex = colIndex;
		spriteName = name;
		position = pos;
		flipX = xFlip;
		flipY = yFlip;
		stretchWidth = stretchW;
		stretchHeight = stretchH;
		cellAnchor = cAnchor;
		spriteAnchor = sAnchor;
	}

    /// <summary>
    /// Runs the plain tile constructor first, then replaces the default ForceDepth.None.
    /// </summary>
    public TileInfo(int colIndex, string name, bool xFlip, bool yFlip, bool stretchW, bool stretchH, Vector3 pos, ForceDepth fDepth, TileAnchor cAnchor, TileAnchor sAnchor) : this(colIndex, name, xFlip, yFlip, stretchW, stretchH, pos, cAnchor, sAnchor)
    {
        forceDepth = fDepth;
    }

    public TileInfo(int colIndex, int w, Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor)
    {
        tileType = Type.Platform;
        collectionIndex = colIndex;
        width = w;
        position = pos;
        cellAnchor = cAnchor;
        spriteAnchor = sAnchor;
    }

    /// <summary>
    /// Runs the plain platform constructor first, then replaces the default visibility of true.
    /// </summary>
    public TileInfo(int colIndex, int w, bool isVis, Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor) : this(colIndex, w, pos, cAnchor, sAnchor)
    {
        isVisible = isVis;
    }

    /// <summary>
    /// Delegates with an empty orbInfo, so both orb forms set the same fields.
    /// </summary>
    public TileInfo(int colIndex, bool greenOrb, Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor) : this(colIndex, greenOrb, pos, cAnchor, sAnchor, string.Empty)
    {
    }

    public TileInfo(int colIndex, bool greenOrb, Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor, string orbInfo_)
    {
        tileType = Type.Orb;
        collectionIndex = colIndex;
        isGreen = greenOrb;
        position = pos;
        cellAnchor = cAnchor;
        spriteAnchor = sAnchor;
        orbInfo = orbInfo_;
    }

    public TileInfo(int colIndex, string name, bool xFlip, bool yFlip, bool stretchW, bool stretchH, Vector3 pos, TileAnchor cAnchor, TileAnchor sAnchor, string portalDest)
    {
        tileType = Type.Portal;
        collectionIndex = colIndex;
        spriteName = name;
        position = pos;
        flipX = xFlip;
        flipY = yFlip;
        stretchWidth = stretchW;
        stretchHeight = stretchH;
        cellAnchor = cAnchor;
        spriteAnchor = sAnchor;
        portalDestination = portalDest;
    }

    /// <summary>
    /// Copies the existing entries into an array one longer and puts aiChar last. For example, two
    /// entries become three with aiChar at index 2. A null array becomes a one-element array.
    /// </summary>
    public void AddAIChar(BaseAppliance aiChar)
    {
        if (aiChars != null)
        {
            BaseAppliance[] newChars = aiChars;
            aiChars = new BaseAppliance[newChars.Length + 1];
            for (int i = 0; i < newChars.Length; i++)
            {
                aiChars[i] = newChars[i];
            }
            aiChars[aiChars.Length - 1] = aiChar;
        }
        else
        {
            aiChars = new BaseAppliance[] { aiChar };
        }
    }

    /// <summary>
    /// Returns with nothing changed when the array is null or when no entry equals aiChar by ==.
    /// </summary>
    public void RemoveAIChar(BaseAppliance aiChar)
    {
        if (aiChars == null)
            return;

        bool found = false;
        for (int i = 0; i < aiChars.Length; i++)
        {
            if (aiChars[i] == aiChar)
                found = true;
        }
        if (!found)
            return;

        // Removing the only entry stores null rather than a zero-length array, which matches the
        // null case in AddAIChar.
        if ((aiChars.Length - 1) == 0)
        {
            aiChars = null;
            return;
        }
        
        BaseAppliance[] newList = new BaseAppliance[aiChars.Length - 1];
        bool removed = false;
        for (int i = 0; i < aiChars.Length; i++)
        {
            if (aiChars[i] == aiChar)
            {
                removed = true;
                continue;
            }
            // Entries after the match shift down one slot. For example, removing b from [a, b, c]
            // writes a to 0, skips b and writes c to 1.
            newList[(removed) ? (i - 1) : i] = aiChars[i];
        }

        aiChars = newList;
    }
}
