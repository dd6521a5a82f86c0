/*
 * Keeps a pool of tk2d sprites for one tile-map row and redraws it from a TileMapRow on each
 * SetWithRow call. Ordinary tiles fill depth-indexed slots, collection 1 and 2 tiles use single
 * extra sprites, and platforms, orbs and portals are created as new objects that Clear destroys.
 * Sprite collections and name-to-id maps are static, so all rows share those given to the first
 * Setup, and any row's OnDestroy resets them. CalcPosition turns a tile's anchors and sizes into a
 * local position, and a last pass in SetWithRow rewrites every slot's depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseTileMapRow : MonoBehaviour
{
	#region MEMBERS
	private Transform m_Transform = null;

	private tk2dSprite[] m_Tiles = null;
	private tk2dSlicedSprite m_Platform = null;
	private tk2dSprite[] m_Generic = null;
	private tk2dSprite[] m_Objects = null;
	private Orb m_Orb = null;

	public bool hasStartLocation;
	public Vector3 startLocation = Vector3.zero;

	private static GameObject s_OrbObject = null;
	private static GameObject s_PortalObject = null;
	private Portal m_Portal = null;
	private static tk2dSpriteCollectionData[] s_CollectionsData = null;
	private static Dictionary<string, int>[] s_SpriteData = null;

	private TileMapRow m_Row;
	#endregion

	#region SETUP
	public void Setup(tk2dSpriteCollectionData[] collectionsData, System.Collections.Generic.Dictionary<string, int>[] spriteData, int maxTiles)
	{
		// maxTiles sets the slot count; each tile's position.z later picks its slot, so z must lie
		// between 1 and maxTiles.
		m_Tiles = new tk2dSprite[maxTiles];
		m_Generic = new tk2dSprite[1];
		m_Objects = new tk2dSprite[1];
		// Only the first row to run Setup stores the shared arrays; arguments to later calls are
		// ignored until an OnDestroy clears them.
		if (s_CollectionsData == null)
		{
			s_CollectionsData = collectionsData;
		}
		if (s_SpriteData == null)
		{
			s_SpriteData = spriteData;
		}
		CreateSprites();
	}

	void OnDestroy()
	{
		s_SpriteData = null;
		s_CollectionsData = null;
	}

	private void OrbCollected(Orb sender)
	{
		// Writes back into the shared TileInfo so a later SetWithRow with this row data skips the
		// orb; orbIndex is the tile's index in m_Row.tiles.
		m_Row.tiles[sender.orbIndex].orbCollected = true;
	}
	#endregion

	#region HELPERS
	private void CreateSprites()
	{
		// Collection 0 feeds tile slots, 1 the generic sprite and 2 the object sprite, so
		// s_CollectionsData needs at least three entries; Build follows the collection assignment.
		for (int i = 0; i < m_Tiles.Length; i++)
		{
			GameObject tileObj = new GameObject("Tile" + i);
			m_Tiles[i] = tileObj.AddComponent<tk2dSprite>();
			m_Tiles[i].cachedTransform.parent = this.cachedTransform;
			m_Tiles[i].collection = s_CollectionsData[0];
			m_Tiles[i].Build();
		}

		for (int i = 0; i < m_Generic.Length; i++)
		{
			GameObject genericObj = new GameObject("Generic" + i);
			m_Generic[i] = genericObj.AddComponent<tk2dSprite>();
			m_Generic[i].cachedTransform.parent = this.cachedTransform;
			m_Generic[i].collection = s_CollectionsData[1];
			m_Generic[i].Build();
		}

		for (int i = 0; i < m_Objects.Length; i++)
		{
			GameObject o = new GameObject("object" + i);
			m_Objects[i] = o.AddComponent<tk2dSprite>();
			m_Objects[i].cachedTransform.parent = this.cachedTransform;
			m_Objects[i].collection = s_CollectionsData[2];
			m_Objects[i].Build();
		}
	}

	public void Clear()
	{
		foreach (tk2dSprite tile in m_Tiles)
		{
			tile.cachedRenderer.enabled = false;
			// Resetting scale stops a stretch or flip from one row carrying over to the next.
			tile.scale = Vector3.one;
		}

		foreach (tk2dSprite generic in m_Generic)
		{
			generic.cachedRenderer.enabled = false;
		}

		foreach (tk2dSprite generic in m_Objects)
		{
			generic.cachedRenderer.enabled = false;
		}

		// Platform, orb and portal are created fresh by SetWithRow, so they are destroyed here
		// rather than hidden.
		if (m_Platform != null)
		{
			Object.Destroy(m_Platform.gameObject);
		}

		if (m_Orb != null)
		{
			Object.Destroy(m_Orb.cachedGameObject);
		}

		if (m_Portal != null)
		{
			Object.Destroy(m_Portal.cachedGameObject);
		}

		// Characters listed on the first tile are frozen when the row is emptied and unfrozen when
		// SetWithRow shows the row again.
		if (m_Row != null && m_Row.tiles != null && m_Row.tiles.Length > 0 && m_Row.tiles[0].aiChars != null)
		{
			foreach (BaseAppliance c in m_Row.tiles[0].aiChars)
			{
				c.Freeze();
			}
		}
		m_Row = null;
		hasStartLocation = false;
	}

	public void SetWithRow(int columnWidth, TileMapRow row)
	{
		// Clear runs first and freezes the previous row's characters before the new row's tile-0
		// characters are unfrozen.
		Clear();
		m_Row = row;
		// set tile positions
		ForceDepth[] forceDepthInfos = new ForceDepth[m_Tiles.Length];

		if (m_Row != null && m_Row.tiles != null && m_Row.tiles.Length > 0 && m_Row.tiles[0].aiChars != null)
		{
			foreach (BaseAppliance c in row.tiles[0].aiChars)
			{
				c.UnFreeze();
			}
		}

		// Counts every entry, null ones included, so it equals the tile's index in row.tiles,
		// which OrbCollected relies on.
		int tileIndex = 0;
		foreach (TileInfo tileInfo in row.tiles)
		{
			if (tileInfo.isNull)
			{
				tileIndex++;
				continue;
			}
			else if (tileInfo.tileType == TileInfo.Type.Tile)
			{
				if (tileInfo.collectionIndex == 1)
				{
					// With one generic sprite only a z of 1 or -1 maps to slot 0 (1 - |-1| = 0);
					// its z is then replaced by -2.
					int index = Mathf.FloorToInt(m_Generic.Length - Mathf.Abs(tileInfo.position.z));
					m_Generic[index].spriteId = s_SpriteData[tileInfo.collectionIndex][tileInfo.spriteName];
					m_Generic[index].cachedTransform.localPosition = CalcPosition(tileInfo, columnWidth, row.height);
					m_Generic[index].cachedTransform.localPosition = new Vector3(m_Generic[index].cachedTransform.localPosition.x, m_Generic[index].cachedTransform.localPosition.y, -2);
					m_Generic[index].cachedRenderer.enabled = true;
				}
				else if (tileInfo.collectionIndex == 2)
				{
					// Object tiles all share slot 0, so a later one in the row replaces an earlier
					// one.
					int index = 0;
					m_Objects[index].spriteId = s_SpriteData[tileInfo.collectionIndex][tileInfo.spriteName];
					m_Objects[index].cachedTransform.localPosition = CalcPosition(tileInfo, columnWidth, row.height);
					m_Objects[index].cachedTransform.localPosition = new Vector3(m_Objects[index].cachedTransform.localPosition.x, m_Objects[index].cachedTransform.localPosition.y, -3);
					m_Objects[index].cachedRenderer.enabled = true;
				}
				else
				{
					// position.z picks the slot: z 1 gives slot 0, z 3 gives slot 2; two tiles
					// with the same z share a slot and the later wins.
					int index = Mathf.FloorToInt(tileInfo.position.z - 1);
					m_Tiles[index].spriteId = s_SpriteData[tileInfo.collectionIndex][tileInfo.spriteName];
					m_Tiles[index].cachedTransform.localPosition = CalcPosition(tileInfo, columnWidth, row.height);

					if (tileInfo.stretchWidth || tileInfo.stretchHeight)
					{
						// Stretching scales the sprite to the cell size plus one: columnWidth 10
						// and size.x 22 give an x scale of 11 / 22 = 0.5.
						m_Tiles[index].scale = new Vector3(tileInfo.stretchWidth ? ((float)columnWidth + 1.0f) / m_Tiles[index].size.x : 1.0f, tileInfo.stretchHeight ? ((float)row.height + 1.0f) / m_Tiles[index].size.y : 1.0f, 1.0f);
					}
					forceDepthInfos[index] = tileInfo.forceDepth;
					if (tileInfo.flipX || tileInfo.flipY)
					{
						// Flipping keeps the magnitude of any stretch scale and only sets its
						// sign.
						m_Tiles[index].scale = new Vector3(tileInfo.flipX ? -Mathf.Abs(m_Tiles[index].scale.x) : Mathf.Abs(m_Tiles[index].scale.x), tileInfo.flipY ? -Mathf.Abs(m_Tiles[index].scale.y) : Mathf.Abs(m_Tiles[index].scale.y), 1.0f);
					}
					m_Tiles[index].cachedRenderer.enabled = true;
				}
			}
			else if (tileInfo.tileType == TileInfo.Type.Platform)
			{
				// A new platform object is made per platform tile; only its width comes from
				// tileInfo, its height keeps the sliced sprite's value.
				GameObject platformObj = new GameObject("Platform");
				platformObj.layer = LayerMask.NameToLayer("Collidable");
				m_Platform = platformObj.AddComponent<tk2dSlicedSprite>();
				m_Platform.cachedTransform.parent = this.cachedTransform;
				m_Platform.collection = s_CollectionsData[0];
				m_Platform.spriteId = s_SpriteData[0]["Platform"];
				m_Platform.dimensions = new Vector2(tileInfo.width, m_Platform.dimensions.y);
				m_Platform.Build();
				m_Platform.cachedRenderer.enabled = tileInfo.isVisible;
				BoxCollider boxCollider = platformObj.GetComponent<BoxCollider>();
				if (boxCollider == null)
				{
					boxCollider = platformObj.AddComponent<BoxCollider>();
				}
				// Centre at (dimensions.x, dimensions.y) with twice the size makes the trigger
				// span from the object's origin to twice each dimension.
				boxCollider.center = new Vector3(m_Platform.dimensions.x, m_Platform.dimensions.y, 0);
				boxCollider.size = new Vector3(m_Platform.dimensions.x * 2, m_Platform.dimensions.y * 2, 0.5f);
				boxCollider.isTrigger = true;

				// Writing the name into the shared TileInfo lets CalcPosition look up bounds;
				// passing tileInfo.width switches it to platform sizing.
				tileInfo.spriteName = "Platform";
				m_Platform.cachedTransform.localPosition = CalcPosition(tileInfo, columnWidth, row.height, tileInfo.width);
				m_Platform.cachedTransform.localPosition = new Vector3(m_Platform.cachedTransform.localPosition.x, m_Platform.cachedTransform.localPosition.y, -1);
			}
			else if (tileInfo.tileType == TileInfo.Type.Orb)
			{
				// Orbs flagged by OrbCollected are not recreated.
				if (!tileInfo.orbCollected)
				{
					GameObject orbObj = Object.Instantiate(cachedOrbObject) as GameObject;
					m_Orb = orbObj.GetComponent<Orb>();
					m_Orb.cachedTransform.parent = this.cachedTransform;
					m_Orb.isCollectable = true;
					m_Orb.orbColour = (tileInfo.isGreen) ? OrbColour.Green : OrbColour.Blue;
					m_Orb.orbInfo = tileInfo.orbInfo;
					if (tileInfo.isGreen)
					{
						m_Orb.positionID = tileInfo.orbIndex;
					}
					m_Orb.Reset();
					tileInfo.spriteName = (tileInfo.isGreen) ? "Green-orb" : "Blue-orb";
					m_Orb.cachedTransform.localPosition = CalcPosition(tileInfo, columnWidth, row.height);
					m_Orb.cachedTransform.localPosition = new Vector3(m_Orb.cachedTransform.localPosition.x, m_Orb.cachedTransform.localPosition.y, -3);
					if (tileInfo.isGreen)
					{
						m_Orb.cachedSprite.spriteId = m_Orb.cachedSprite.GetSpriteIdByName("Green-orb");
					}
					m_Orb.orbIndex = tileIndex;
					m_Orb.OrbCollectedEvent += OrbCollected;
				}
			}
			else if (tileInfo.tileType == TileInfo.Type.StartLocation)
			{
				hasStartLocation = true;
				startLocation = CalcPosition(tileInfo, columnWidth, row.height);
			}
			else if (tileInfo.tileType == TileInfo.Type.Portal)
			{
				// Portals marked gone are skipped; shouldDisable still creates the portal but
				// turns off its collider.
				if (!tileInfo.isGone)
				{
					GameObject portalObj = Object.Instantiate(cachedPortalObject) as GameObject;
					m_Portal = portalObj.GetComponent<Portal>();
					m_Portal.cachedTransform.parent = this.cachedTransform;
					m_Portal.portalDestination = tileInfo.portalDestination;
					m_Portal.tileMapInfo = tileInfo;
					m_Portal.cachedCollider.enabled = !tileInfo.shouldDisable;

					m_Portal.cachedTransform.localPosition = CalcPosition(tileInfo, columnWidth, row.height);
					m_Portal.cachedTransform.localPosition = new Vector3(m_Portal.cachedTransform.localPosition.x, m_Portal.cachedTransform.localPosition.y, -3);
				}
			}
			tileIndex++;
		}

		// Rewrites the z of every slot, drawn or not, replacing what CalcPosition gave: plain
		// slots get slot + 1, Back gets maxTiles + 1 and InFrontOfCharacter -20. With maxTiles 3
		// the slots take 1, 2, 3 and a Back tile 4.
		for (int i = 0; i < m_Tiles.Length; i++)
		{
			if (forceDepthInfos[i] == ForceDepth.InFrontOfCharacter)
			{
				m_Tiles[i].cachedTransform.localPosition = new Vector3(m_Tiles[i].cachedTransform.localPosition.x, m_Tiles[i].cachedTransform.localPosition.y, -20);
			}
			else if (forceDepthInfos[i] == ForceDepth.Front)
			{
				// A Front tile in slot 0 already at z 0 is left alone.
				if (i == 0)
				{
					if (m_Tiles[i].cachedTransform.localPosition.z == 0)
					{
						continue;
					}
				}
				if (m_Tiles[0] == null)
				{
					m_Tiles[i].cachedTransform.localPosition = new Vector3(m_Tiles[i].cachedTransform.localPosition.x, m_Tiles[i].cachedTransform.localPosition.y, 0);
					continue;
				}

				// Each lower slot moves one step further in z and this slot takes 0; slots are
				// visited in order, so a later Front tile pushes earlier ones again.
				for (int j = 0; j < i; j++)
				{
					m_Tiles[j].cachedTransform.localPosition = new Vector3(m_Tiles[j].cachedTransform.localPosition.x, m_Tiles[j].cachedTransform.localPosition.y, m_Tiles[j].cachedTransform.localPosition.z + 1);
				}
				m_Tiles[i].cachedTransform.localPosition = new Vector3(m_Tiles[i].cachedTransform.localPosition.x, m_Tiles[i].cachedTransform.localPosition.y, 0);
			}
			else if (forceDepthInfos[i] == ForceDepth.Back)
			{
				// A Back tile in the last slot already at maxTiles + 1 is left alone.
				if (i == m_Tiles.Length - 1)
				{
					if (m_Tiles[i].cachedTransform.localPosition.z == m_Tiles.Length + 1)
					{
						continue;
					}
				}
				m_Tiles[i].cachedTransform.localPosition = new Vector3(m_Tiles[i].cachedTransform.localPosition.x, m_Tiles[i].cachedTransform.localPosition.y, m_Tiles.Length + 1);
			}
			else
			{
				m_Tiles[i].cachedTransform.localPosition = new Vector3(m_Tiles[i].cachedTransform.localPosition.x, m_Tiles[i].cachedTransform.localPosition.y, i + 1);
			}
		}
	}

	private Vector3 CalcPosition(TileInfo info, int cellWidth, int cellHeight)
	{
		// -1 tells the overload below that the tile is not a platform.
		return CalcPosition(info, cellWidth, cellHeight, -1);
	}

	/// <summary>
	/// Gives a local position in the row: origin is a point on the cell chosen by cellAnchor,
	/// spriteCenter offsets by the sprite's own anchor, and z is position.z + 1.
	/// </summary>
	private Vector3 CalcPosition(TileInfo info, int cellWidth, int cellHeight, int platformWidth)
	{
		Vector2 origin = Vector2.zero;
		Vector2 spriteCenter = Vector2.zero;
		float spriteHalfWidth = 0;
		float spriteHalfHeight = 0;

		if (info.tileType == TileInfo.Type.StartLocation)
		{
			spriteHalfWidth = 146f;
			spriteHalfHeight = 250f;
		}
		else
		{
			// Half sizes come from the named sprite's boundsData[1], halved, or the cell size when
			// stretched; an unknown spriteName makes the dictionary lookup throw.
			spriteHalfWidth = (info.stretchWidth) ? cellWidth : s_CollectionsData[info.collectionIndex].spriteDefinitions[s_SpriteData[info.collectionIndex][info.spriteName]].boundsData[1].x / 2;
			spriteHalfHeight = (info.stretchHeight) ? cellHeight : s_CollectionsData[info.collectionIndex].spriteDefinitions[s_SpriteData[info.collectionIndex][info.spriteName]].boundsData[1].y / 2;
		}

		if (platformWidth != -1)
		{
			spriteHalfWidth = platformWidth;
		}

		switch (info.cellAnchor)
		{
			case TileAnchor.MiddleCenter:
				origin = Vector2.zero;
				break;
			case TileAnchor.MiddleLeft:
				origin = new Vector2(-cellWidth, 0);
				break;
			case TileAnchor.MiddleRight:
				origin = new Vector2(cellWidth, 0);
				break;
			case TileAnchor.UpperLeft:
				origin = new Vector2(-cellWidth, cellHeight + 1);
				break;
			case TileAnchor.UpperCenter:
				origin = new Vector2(0, cellHeight + 1);
				break;
			case TileAnchor.UpperRight:
				origin = new Vector2(cellWidth, cellHeight + 1);
				break;
			case TileAnchor.LowerLeft:
				origin = new Vector2(-cellWidth, -cellHeight - 1);
				break;
			case TileAnchor.LowerCenter:
				origin = new Vector2(0, -cellHeight - 1);
				break;
			case TileAnchor.LowerRight:
				origin = new Vector2(cellWidth, -cellHeight - 1);
				break;
			default:
				origin = Vector2.zero;
				break;
		}

		// spriteCenter.x is subtracted and .y added, so a sprite anchor pulls the sprite inward
		// from the cell anchor. Example: cellWidth 10, cellHeight 5, both anchors LowerLeft,
		// bounds 8 by 4 give origin (-10, -6), spriteCenter (-4, 1) and a result of (-6, -5).
		switch (info.spriteAnchor)
		{
			case TileAnchor.MiddleCenter:
				spriteCenter = Vector2.zero;
				break;
			case TileAnchor.MiddleLeft:
				spriteCenter = new Vector2(-spriteHalfWidth, 0);
				break;
			case TileAnchor.MiddleRight:
				spriteCenter = new Vector2(spriteHalfWidth, 0);
				break;
			case TileAnchor.UpperLeft:
				spriteCenter = new Vector2(-spriteHalfWidth, -spriteHalfHeight + 1);
				break;
			case TileAnchor.UpperCenter:
				spriteCenter = new Vector2(0, -spriteHalfHeight + 1);
				break;
			case TileAnchor.UpperRight:
				spriteCenter = new Vector2(spriteHalfWidth, -spriteHalfHeight + 1);
				break;
			case TileAnchor.LowerLeft:
				spriteCenter = new Vector2(-spriteHalfWidth, spriteHalfHeight - 1);
				break;
			case TileAnchor.LowerCenter:
				spriteCenter = new Vector2(0, spriteHalfHeight - 1);
				break;
			case TileAnchor.LowerRight:
				spriteCenter = new Vector2(spriteHalfWidth, spriteHalfHeight - 1);
				break;
			case TileAnchor.Custom:
				if (platformWidth != -1)
				{
					spriteCenter = new Vector2(-spriteHalfWidth, -spriteHalfHeight + 1) + new Vector2(info.position.x * platformWidth * 2, info.position.y * spriteHalfHeight * 2);
				}
				else
				{
					// Custom reads position.x and y as fractions across the sprite: 0.5 yields 0,
					// 0 yields minus the half size, 1 plus it.
					spriteCenter = new Vector2((info.position.x * spriteHalfWidth * 2) - spriteHalfWidth, (info.position.y * spriteHalfHeight * 2) - spriteHalfHeight);
				}
				break;
			default:
				spriteCenter = Vector2.zero;
				break;
		}

		Vector2 platformPosAdjust = Vector2.zero;
		if (platformWidth != -1)
		{
			// Platforms shift left by their width and down by their half height.
			platformPosAdjust = new Vector2(-platformWidth, -spriteHalfHeight);
		}

		return new Vector3(origin.x - spriteCenter.x + platformPosAdjust.x, (origin.y) + (spriteCenter.y) + platformPosAdjust.y, info.position.z + 1);
	}
	#endregion

	#region PROPERTIES
	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = GetComponent(typeof(Transform)) as Transform;
			}
			return m_Transform;
		}
	}

	public GameObject cachedOrbObject
	{
		get
		{
			// Loaded from Resources once and shared by all rows through the static field.
			if (s_OrbObject == null)
			{
				s_OrbObject = Resources.Load("Prefabs/Orb", typeof(GameObject)) as GameObject;
			}
			return s_OrbObject;
		}
	}

	public GameObject cachedPortalObject
	{
		get
		{
			if (s_PortalObject == null)
			{
				s_PortalObject = Resources.Load("Prefabs/Portal", typeof(GameObject)) as GameObject;
			}
			return s_PortalObject;
		}
	}

	public tk2dSprite[] cachedTiles
	{
		get { return m_Tiles; }
	}

	public Portal cachedPortal
	{
		get { return m_Portal; }
	}
	#endregion
}
