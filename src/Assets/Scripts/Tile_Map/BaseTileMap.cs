/*
 * Builds and scrolls a side-scrolling level from column data. A derived map supplies sprite name
 * tables and atlases, then runs CreateCells (or CreateCellsCustom, which uses a preset position
 * and existing appliances) as a coroutine. That coroutine numbers the green orbs, makes a fixed
 * pool of column objects under a "Cells" transform and places Cells relative to the start location
 * and the character. As Cells moves, Update recycles the pool by moving the leftmost column to the
 * right end or the reverse, and a column entering from the right for the first time may spawn a
 * random appliance. Static sprite tables and the current instance are shared by the class and
 * cleared in OnDestroy, and cached properties lazily find or create the camera, GUI, sky, ground,
 * background and character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Abstract base for level maps. A subclass implements SetData and the two cached sprite
/// properties, which LoadSpriteData and LoadSpriteCollectionsData can back.
/// </summary>
public abstract class BaseTileMap : MonoBehaviour 
{
	//---------------------------
	// Static Variables
	//---------------------------
	protected static tk2dSpriteCollectionData[] s_SpriteCollectionsData;
	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy, and returned by currentMap, so the most recently
	/// enabled map is the one reported.
	/// </summary>
	private static BaseTileMap s_CurrentInst;

	// Cached Variables
	private Transform m_Transform;
	/// <summary>
	/// Parent of every pooled column. Moving its localPosition scrolls the map, and Update compares
	/// it with m_OldPosition to decide when to recycle columns.
	/// </summary>
	private Transform m_Cells;
	/// <summary>
	/// Parent for spawned appliances. It is a child of Cells, so appliances scroll with the
	/// columns.
	/// </summary>
	private Transform m_AppliancesTrans;
	private Rigidbody m_Rigidbody;
	private GameObject m_OrbObject;
	private Camera m_Camera;
	private CustomGUI m_GUI;
	private FourVertexGradient m_Sky;
	private FourVertexGradient m_LowerGround;
	private tk2dSprite m_Background;
	private BaseCharacter m_Character;

	// Local Variables
	protected Vector3 m_StartLocation = Vector3.zero;
	/// <summary>
	/// Passed unchanged to each column's Setup. This class only reads it.
	/// </summary>
	protected int m_MaxTiles = 0;
	protected int m_NumColumns = 0;
	protected int m_NumRows = 0;
	/// <summary>
	/// Running counter while green orbs are numbered. It ends as the total that is handed to the
	/// orb manager.
	/// </summary>
	protected int m_NumGreenOrbs = 0;
	/// <summary>
	/// int.MaxValue means no ground height has been set, and isGroundCollidable tests for exactly
	/// that value.
	/// </summary>
	private int m_GroundY = int.MaxValue;
	private int m_BackgroundOffsetY = 0;
	/// <summary>
	/// The whole level, one entry per column. The pooled column objects show only a sliding window
	/// of it.
	/// </summary>
	protected TileMapColumn[] m_TileMapData;
	/// <summary>
	/// Half the view width and half the view height in world units, because orthographicSize is
	/// half the view height. Both are filled in CreateCells.
	/// </summary>
	private int m_ScreenWidth = 0;
	private int m_ScreenHeight = 0;
	/// <summary>
	/// Width read from the data. Columns are laid out at twice this spacing, so one column step in
	/// local X is m_ColumnWidth * 2.
	/// </summary>
	private int m_ColumnWidth = 0;
	private int m_ColumnHeight = 0;
	/// <summary>
	/// Last Cells localPosition that Update saw, so the recycle check runs only on frames where the
	/// map moved.
	/// </summary>
	private Vector3 m_OldPosition = Vector3.zero;
	/// <summary>
	/// Extra columns kept beyond the visible width on each side. It enlarges the pool and pushes
	/// out the distance at which Update recycles a column.
	/// </summary>
	public int columnPadding = 3;
	/// <summary>
	/// Number of pooled column objects, computed in CreateCells.
	/// </summary>
	private int m_RightColumn = 0;
	/// <summary>
	/// Kept in left-to-right order: index 0 is the leftmost pooled column and the last entry is the
	/// rightmost. MoveColumnLeft and MoveColumnRight keep this order by moving an end element to
	/// the other end.
	/// </summary>
	private List<BaseTileMapColumn> m_Columns;
	/// <summary>
	/// Live appliances for Pause and Resume. Spawners add to it and ApplianceDied removes from it.
	/// </summary>
	private List<BaseAppliance> m_Appliances = new List<BaseAppliance>();
	/// <summary>
	/// These extreme values mean "not computed yet". The first read of cachedFullWidth, minX, maxX
	/// or minY computes the value and caches it.
	/// </summary>
	private float m_FullWidth = float.MaxValue;
	private int m_MinX = int.MaxValue;
	private int m_MaxX = int.MinValue;
	private int m_MinY = int.MinValue;
	/// <summary>
	/// A Y set through nextYPos is held here and applied to Cells on the next Update, then cleared.
	/// </summary>
	private bool m_SetNextY = false;
	private float m_NextYPos = 0f;
	[HideInInspector]
	public Vector3 customPosition = Vector3.zero;
	[HideInInspector]
	public bool isAtMinColumn = false;
	[HideInInspector]
	public bool isAtMaxColumn = false;
	/// <summary>
	/// Target set through the rightColumnIndex setter. CreateCellsCustom shifts the pool right
	/// until its rightmost column reaches this index.
	/// </summary>
	private int m_RightColumnIndex = 0;
	/// <summary>
	/// Gates spawning in MoveColumnRight, which allows a spawn roll only while this is positive.
	/// </summary>
	private int m_NumAILeft = 22;
	/// <summary>
	/// Used as a percentage: Random.Range(0, 100) returns 0 to 99, and values below 25 pass, which
	/// is 25 of 100 outcomes.
	/// </summary>
	private float m_ColumnSpawnChance = 0.25f;
	/// <summary>
	/// Becomes true only at the end of CreateCells or CreateCellsCustom, after at least one
	/// end-of-frame wait.
	/// </summary>
	public bool isReady = false;
	[HideInInspector]
	public GameObject currText;
	[HideInInspector]
	public int textNum;
	[HideInInspector]
	public GameObject backgroundFade;
	[HideInInspector]
	public GameObject closeButton;

	/// <summary>
	/// Once the value has been computed, later changes to cachedGroundY are not reflected in
	/// isGroundCollidable.
	/// </summary>
	private bool m_IsGroundCollidableSet = false;
	private bool m_IsGroundCollidable = false;

    /// <summary>
    /// Shared by every instance. Its index order matches s_SpriteCollectionsData: level atlas, then
    /// generic, then objects.
    /// </summary>
    protected static Dictionary<string, int>[] s_SpriteData = null;

	// Abstract Methods
	protected abstract void SetData();

	/// <summary>
	/// Per-collection tables from sprite name to sprite id, indexed like
	/// cachedSpriteCollectionsData. MapSpriteIDs fills in entries that still hold -1.
	/// </summary>
	public abstract Dictionary<string, int>[] cachedSpriteData
	{
		get;
	}

	public abstract tk2dSpriteCollectionData[] cachedSpriteCollectionsData
	{
		get;
	}

	//---------------------------
	// MonoBehaviour Methods
	//---------------------------
	protected virtual void OnEnable()
	{
		// The runtime class name is the same string LoadSpriteCollectionsData uses to load the
		// level atlas.
		gameObject.name = GetType().Name;
		s_CurrentInst = this;
	}

	protected void OnDestroy()
	{
		// The loaders fill these only when they are null, so clearing them lets the next map load
		// its own atlases and names.
		s_SpriteCollectionsData = null;
		s_SpriteData = null;
		// Cleared unconditionally, even if another map has enabled since and taken the slot.
		s_CurrentInst = null;
	}

	//---------------------------
	// Custom Methods
	//---------------------------
	public virtual void CustomBuild()
	{
		// When more than one GameScene-tagged object exists, this map's parent is destroyed and
		// the other scene is kept. Destroy takes effect at the end of the frame, so the rest of
		// this method still runs.
		GameObject[] tmpMaps = GameObject.FindGameObjectsWithTag("GameScene");
		if (tmpMaps.Length > 1)
		{
			Destroy(cachedTransform.parent.gameObject);
		}
		
		// Reading cachedRigidbody adds the Rigidbody to Cells if none exists, so the error appears
		// only if that also yields nothing.
		if (cachedRigidbody == null)
		{
			Debug.LogError("Error! Couldn't Create World Rigid Body");
		}
	}

	public virtual void Build()
	{
		GameObject[] tmpMaps = GameObject.FindGameObjectsWithTag("GameScene");
		if (tmpMaps.Length > 1)
		{
			Destroy(cachedTransform.parent.gameObject);
		}
		
		if (cachedRigidbody == null)
		{
			Debug.LogError("Error! Couldn't Create World Rigid Body");
		}
	}
	
	/// <summary>
	/// For each table, resolves every name still at -1 to its id in the collection at the same
	/// index, and leaves names that already hold an id alone. The keys are copied into an array
	/// first, because writing to a Dictionary while enumerating its Keys throws
	/// InvalidOperationException.
	/// </summary>
	protected virtual void MapSpriteIDs()
	{
		for (int i = 0; i < cachedSpriteData.Length; ++i)
		{
			string[] tmpKeys = new string[cachedSpriteData[i].Keys.Count];
			int tmpCurrIndex = 0;
			foreach (string key in cachedSpriteData[i].Keys)
			{
				tmpKeys[tmpCurrIndex] = (string)key.Clone();
				++tmpCurrIndex;
			}
			
			for (int j = cachedSpriteData[i].Keys.Count - 1; j >= 0; --j)
			{
				int tmpValue = -1;
				// The keys come from this same dictionary, so a miss is not expected. On a miss,
				// out sets tmpValue to 0, so no id lookup happens for that key.
				if (!cachedSpriteData[i].TryGetValue(tmpKeys[j], out tmpValue))
				{
					Debug.Log("Couldn't Get Value");
				}
				
				if (tmpValue == -1)
				{
					cachedSpriteData[i][tmpKeys[j]] = cachedSpriteCollectionsData[i].GetSpriteIdByName(tmpKeys[j]);
				}
			}
		}
	}
	
	// The maps' generated data parts share these: the level's own atlas sprites (index 0), the generic props (1) and the objects (2)
	protected Dictionary<string, int>[] LoadSpriteData(params string[] levelSprites)
	{
		// Built only once per static lifetime. Later calls ignore their arguments until OnDestroy
		// clears the table: after LoadSpriteData("A","B"), a call to LoadSpriteData("C") still
		// returns the table holding A and B.
		if (s_SpriteData == null)
		{
			Dictionary<string, int> tmpLevelSprites = new Dictionary<string, int>();
			foreach (string sprite in levelSprites)
			{
				// Duplicate names collapse into one key. The value -1 marks the name as unresolved
				// for MapSpriteIDs.
				tmpLevelSprites[sprite] = -1;
			}
			s_SpriteData = new Dictionary<string, int>[] {
				tmpLevelSprites,
				new Dictionary<string, int> { { "Bush", -1 } },
				new Dictionary<string, int> { { "Green-orb", -1 }, { "Blue-orb", -1 }, { "Orb-flash", -1 }, { "Portal", -1 } }
			};
		}
		return s_SpriteData;
	}

	// The level's own atlas (named as the map), the generic props and the objects, loaded as the game loads its assets
	protected tk2dSpriteCollectionData[] LoadSpriteCollectionsData()
	{
		// Loaded once. The first path is built from the runtime class name, so a subclass named X
		// loads "SpriteCollections/X". A missing asset gives null through Resources.Load and the
		// as cast.
		if (s_SpriteCollectionsData == null)
		{
			s_SpriteCollectionsData = new tk2dSpriteCollectionData[] {
				Resources.Load("SpriteCollections/" + GetType().Name, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData,
				Resources.Load("SpriteCollections/Generic", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData,
				Resources.Load("SpriteCollections/Objects", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData
			};
		}
		return s_SpriteCollectionsData;
	}
	
	/// <summary>
	/// Lays out the level as a coroutine. It creates the Cells and Appliances parents, waits for
	/// end of frame, measures the screen and column size, numbers the green orbs, pads empty rows,
	/// binds pool column i to data column i, places Cells using the start location and the
	/// character, and then starts the title fade.
	/// </summary>
	protected IEnumerator CreateCells(TileMapColumn[] columns)
	{
		// Both parents exist before the yield, so cachedCells returns this object at once instead
		// of searching for it.
		m_Cells = new GameObject("Cells").transform;
		m_Cells.parent = cachedTransform;

		m_AppliancesTrans = new GameObject("Appliances").transform;
		m_AppliancesTrans.parent = m_Cells.transform;

		// Wait Until the end of the frame to ensure other scripts have been initialized
		yield return new WaitForEndOfFrame();
		
		// Only the first column is measured: its width and the height of its last row are used for
		// every column below.
		m_ColumnWidth = columns[0].width;
		m_ColumnHeight = columns[0].rows[columns[0].rows.Length - 1].height;
		
		// For example, an orthographicSize of 384 and an aspect of 1.5 give m_ScreenWidth 576 and
		// m_ScreenHeight 384.
		m_ScreenWidth = Mathf.FloorToInt(cachedCamera.orthographicSize * cachedCamera.aspect);
		m_ScreenHeight = Mathf.FloorToInt(cachedCamera.orthographicSize);

		// Initialize Orbs
		foreach (TileMapColumn column in columns)
		{
			// Rows are walked from the last index to the first, and columns in order, so green
			// orbs receive orbIndex values 1, 2, 3 and so on in that traversal order.
			for (int rowIndex = column.rows.Length - 1; rowIndex >= 0; --rowIndex)
			{
				TileMapRow tmpRow = column.rows[rowIndex];
				foreach (TileInfo info in tmpRow.tiles)
				{
					if (info.tileType == TileInfo.Type.Orb && info.isGreen)
					{
						m_NumGreenOrbs++;
						info.orbIndex = m_NumGreenOrbs;
					}
				}
			}
		}

		m_TileMapData = columns;

		foreach (TileMapColumn column in columns)
		{
			foreach (TileMapRow row in column.rows)
			{
				// Each row gets at least one tile entry, so the later tiles[0] accesses in the
				// spawners and AddAIChar always find an element.
				if (row.tiles.Length == 0)
				{
					row.tiles = new TileInfo[]{new TileInfo()};
				}
			}
		}

		// Pool size is the visible width in columns plus padding on both sides. For example, a
		// screen of 576 and a column width of 64 give 1152 / 128 = 9, plus 3 * 2 = 6, so 15
		// columns.
		m_RightColumn = Mathf.CeilToInt((m_ScreenWidth * 2f) / (m_ColumnWidth * 2f) + (columnPadding * 2f));
		m_Columns = new List<BaseTileMapColumn>();

		// Column i is bound to data column i, so the pool starts at the left edge of the level.
		for(int i = 0; i < m_RightColumn; ++i)
		{
			GameObject tmpCol = new GameObject("Column" + i);
			m_Columns.Add(tmpCol.AddComponent<BaseTileMapColumn>());
			m_Columns[m_Columns.Count - 1].cachedTransform.parent = cachedCells;
			m_Columns[m_Columns.Count - 1].Setup(cachedSpriteCollectionsData, 
			                                     cachedSpriteData, 
			                                     m_MaxTiles, 
			                                     m_TileMapData[i]);
			m_Columns[m_Columns.Count - 1].SetColumnData(m_TileMapData[i]);
			// Columns bound here count as already seen, so MoveColumnRight never rolls a spawn for
			// them.
			m_TileMapData[i].hasMadeFirstAppearance = true;

			// X uses the same spacing as the recycle methods, i * width * 2. Y and Z keep whatever
			// Setup left.
			m_Columns[m_Columns.Count - 1].cachedTransform.localPosition = new Vector3((i * m_ColumnWidth * 2),
			                                                                           m_Columns[m_Columns.Count - 1].cachedTransform.localPosition.y,
			                                                                           m_Columns[m_Columns.Count - 1].cachedTransform.localPosition.z);
			m_Columns[m_Columns.Count - 1].columnIndex = i;

			// rowY sums the heights of the rows after the start row, that is the higher indices.
			// Both coordinates are then doubled to match the layout spacing. For example, i 2,
			// width 64 and startLocation.x 10 give 384 - 146 + 10 = 248. If several columns report
			// a start location, the last one wins.
			if (m_Columns[m_Columns.Count - 1].hasStartLocation)
			{
				float rowY = 0f;
				for (int j = m_Columns[m_Columns.Count - 1].startLocRowIndex + 1; j < columns[m_Columns.Count - 1].rows.Length; ++j)
				{
					rowY += columns[m_Columns.Count - 1].rows[j].height;
				}

				m_StartLocation = new Vector3(((i + 1) * m_ColumnWidth * 2) - 146f + m_Columns[m_Columns.Count - 1].startLocation.x, rowY * 2 + m_Columns[m_Columns.Count - 1].startLocation.y, 0);
			}
		}

		// The comparison result is assigned inside the condition. Here the first pooled column
		// always holds index 0, so isAtMinColumn becomes true and isAtMaxColumn is set false.
		if (isAtMinColumn = m_Columns[0].columnIndex == 0)
		{
			isAtMaxColumn = false;
		}
		else if (isAtMaxColumn = m_Columns[m_Columns.Count - 1].columnIndex == m_TileMapData.Length - 1)
		{
			isAtMinColumn = false;
		}

		// In X, the screen-width terms from this line and from the character offset cancel,
		// leaving character x + column width - start x. Y follows the same steps, with the extra
		// -3 and -125 offsets.
		m_Cells.localPosition = new Vector3(-m_ScreenWidth + m_ColumnWidth, 
                                            -m_ScreenHeight + m_ColumnHeight - 3,
		                                    0);

		// Custom Position
		m_Cells.localPosition -= m_StartLocation;

		if (cachedCharacter != null)
		{
			m_Cells.localPosition += new Vector3(cachedCharacter.cachedTransform.position.x + m_ScreenWidth, cachedCharacter.cachedTransform.position.y + m_ScreenHeight - 125f, 0f);
		}

		// Reading cachedBackground builds the background sprite. It stays null only when the level
		// atlas has no "Background" sprite.
		if (cachedBackground == null)
		{
			Debug.LogError ("Error! Couldn't Load Background");
		}

		// Set the Orbs
		cachedGUI.cachedInfoOrbManager.SetNumOrbs(m_NumGreenOrbs);

		//create title
		GameObject titleObj = new GameObject("Title");
		tk2dSprite titleSprite = titleObj.AddComponent<tk2dSprite>();
		titleSprite.cachedTransform.parent = this.cachedTransform;
		titleSprite.cachedTransform.position = new Vector3(0f, 200f, -60f);
		titleSprite.collection = cachedSpriteCollectionsData[0];
		titleSprite.spriteId = titleSprite.GetSpriteIdByName("Title");
		titleSprite.Build();	
		// The fade runs as a coroutine on this MonoBehaviour, so StopAllCoroutines in
		// ClosedButtonPressed also stops it.
		StartCoroutine(this.coAnimTitle(titleSprite));

		isReady = true;
	}

	/// <summary>
	/// Timeline: wait 0.1 s, pause the GUI on a first run of a UK map, hold 2.4 s, fade the title
	/// out over 2 s, hide its renderer, then begin the instruction cards. Each step clamps t to the
	/// duration, so the last frame eases at exactly 1.
	/// </summary>
	private IEnumerator coAnimTitle(tk2dSprite title)
	{
		yield return new WaitForSeconds(0.1f);

		// A missing key reads as 0, meaning the instructions have not been shown. The pause made
		// here is matched by ResumePressedInfoOrbs when the third card ends or is closed.
		if(this.GetType() == typeof(UK) && PlayerPrefs.GetInt("ShownFirstInstructions", 0) == 0) {
			this.cachedGUI.PausePressedInfoOrbs();
		}

		yield return new WaitForSeconds(2.4f);

		float t = 0;
		float duration = 2f;
	    while(t < duration)
	    {
	        t += Time.deltaTime;
	        if(t > duration)t = duration;
	        title.color = new Color(title.color.r, 
                                    title.color.g, 
	        						title.color.b,
	                              	tk2dEasing.Ease(1f, 0f, t / duration));
	        yield return 0;
	    }
		title.cachedRenderer.enabled = false;

		// The preference is set to 1 only after the fade, so on a later load of this map the check
		// fails and the instructions are skipped.
		if(this.GetType() == typeof(UK) && PlayerPrefs.GetInt("ShownFirstInstructions", 0) == 0) {
			PlayerPrefs.SetInt("ShownFirstInstructions", 1);
			StartCoroutine(this.coAnimText1());
			yield return 0;
		}
	}

	/// <summary>
	/// First instruction card: a new close button is created and subscribed, the text fades in over
	/// 1 s, holds 6 s, then fades out together with the button over 1 s. The text is destroyed and
	/// card two starts.
	/// </summary>
	private IEnumerator coAnimText1()
	{
		// ClosedButtonPressed reads this to know which card is showing.
		textNum = 0;

		closeButton = Instantiate(Resources.Load("Prefabs/CloseButton")) as GameObject;
		tk2dButton closeButtonButton = closeButton.GetComponent<tk2dButton>();
		closeButton.transform.parent = this.cachedTransform;
		closeButton.transform.position = new Vector3(-875f, 470f, -60f);
		closeButtonButton.ButtonPressedEvent += ClosedButtonPressed;

		GameObject text1Obj = new GameObject("Text-1");
		tk2dSprite text1Sprite = text1Obj.AddComponent<tk2dSprite>();
		text1Sprite.cachedTransform.parent = this.cachedTransform;
		text1Sprite.cachedTransform.position = new Vector3(0f, 0f, -60f);
		text1Sprite.cachedTransform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		text1Sprite.collection = cachedSpriteCollectionsData[0];
		text1Sprite.spriteId = text1Sprite.GetSpriteIdByName("Text-1");
		text1Sprite.Build();	
		currText = text1Obj;		
	
		// Alpha starts at 0, so the fade-in begins from invisible.
		text1Sprite.color = new Color(text1Sprite.color.r, text1Sprite.color.g, text1Sprite.color.b, 0.0f);
		float t = 0;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;
			text1Sprite.color = new Color(text1Sprite.color.r, text1Sprite.color.g, text1Sprite.color.b, tk2dEasing.Ease(0f, 1f, t / duration));
			yield return 0;
		}

		yield return new WaitForSeconds(6f);
		Debug.Log ("Casd");

		t = 0;
		duration = 1f;

		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;
			text1Sprite.color = new Color(text1Sprite.color.r, text1Sprite.color.g, text1Sprite.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			closeButtonButton.color = new Color(closeButtonButton.color.r, closeButtonButton.color.g, closeButtonButton.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			yield return 0;
		}
		
		Destroy(text1Obj);
		StartCoroutine(this.coAnimText2());
	}

	/// <summary>
	/// Second card. It follows the same steps as the first, but is placed higher, holds for 5 s and
	/// leads into card three.
	/// </summary>
	private IEnumerator coAnimText2()
	{
		textNum = 1;

		closeButton = Instantiate(Resources.Load("Prefabs/CloseButton")) as GameObject;
		tk2dButton closeButtonButton = closeButton.GetComponent<tk2dButton>();

		closeButton.transform.parent = this.cachedTransform;
		closeButton.transform.position = new Vector3(-875f, 470f, -60f);
		closeButtonButton.ButtonPressedEvent += ClosedButtonPressed;
		GameObject text2Obj = new GameObject("Text-2");
		tk2dSprite text2Sprite = text2Obj.AddComponent<tk2dSprite>();
		text2Sprite.cachedTransform.parent = this.cachedTransform;
		text2Sprite.cachedTransform.position = new Vector3(0f, 200f, -60f);
		text2Sprite.cachedTransform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

		text2Sprite.collection = cachedSpriteCollectionsData[0];
		text2Sprite.spriteId = text2Sprite.GetSpriteIdByName("Text-2");
		text2Sprite.Build();	
		currText = text2Obj;
		float t = 0;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;
			text2Sprite.color = new Color(text2Sprite.color.r, text2Sprite.color.g, text2Sprite.color.b, tk2dEasing.Ease(0f, 1f, t / duration));
			yield return 0;
		}

		yield return new WaitForSeconds(5f);
		t = 0;
		duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;
			text2Sprite.color = new Color(text2Sprite.color.r, text2Sprite.color.g, text2Sprite.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			closeButtonButton.color = new Color(closeButtonButton.color.r, closeButtonButton.color.g, closeButtonButton.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			
			yield return 0;
		}
		
		Destroy(text2Obj);
		StartCoroutine(this.coAnimText3());
	}

	/// <summary>
	/// Last card. It holds 5 s, and after its fade it resumes the GUI instead of starting another
	/// card.
	/// </summary>
	private IEnumerator coAnimText3()
	{
		textNum = 2;

		closeButton = Instantiate(Resources.Load("Prefabs/CloseButton")) as GameObject;
		tk2dButton closeButtonButton = closeButton.GetComponent<tk2dButton>();

		closeButton.transform.parent = this.cachedTransform;
		closeButton.transform.position = new Vector3(-875f, 470f, -60f);
		closeButtonButton.ButtonPressedEvent += ClosedButtonPressed;
		GameObject text3Obj = new GameObject("Text-3");
		tk2dSprite text3Sprite = text3Obj.AddComponent<tk2dSprite>();
		text3Sprite.cachedTransform.parent = this.cachedTransform;
		text3Sprite.cachedTransform.position = new Vector3(0f, 0f, -60f);
		text3Sprite.cachedTransform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

		text3Sprite.collection = cachedSpriteCollectionsData[0];
		text3Sprite.spriteId = text3Sprite.GetSpriteIdByName("Text-3");
		text3Sprite.Build();	
		currText = text3Obj;
		float t = 0;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;

			text3Sprite.color = new Color(text3Sprite.color.r, text3Sprite.color.g, text3Sprite.color.b, tk2dEasing.Ease(0f, 1f, t / duration));
			yield return 0;
		}

		yield return new WaitForSeconds(5f);
		t = 0;
		duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;

			text3Sprite.color = new Color(text3Sprite.color.r, text3Sprite.color.g, text3Sprite.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			closeButtonButton.color = new Color(closeButtonButton.color.r, closeButtonButton.color.g, closeButtonButton.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			
			yield return 0;
		}
		
		this.cachedGUI.ResumePressedInfoOrbs();
		Destroy(text3Obj);
	}

	/// <summary>
	/// Advances textNum and skips to the next card. Since textNum changes once, exactly one branch
	/// runs: closing card 0 makes it 1, stops the running card's timeline so it cannot start the
	/// next card too, fades the outgoing text and button, and starts card two.
	/// </summary>
	private void ClosedButtonPressed(tk2dButton sender)
	{
		// Only the newest button counts, because faded buttons from earlier cards are still
		// subscribed.
		if(sender.gameObject != closeButton) return; // an earlier text's faded button
		this.textNum = this.textNum+1;
		if(this.textNum == 1) {
			this.StopAllCoroutines();
			// coCloseButton runs up to its first yield inside StartCoroutine, so it captures the
			// outgoing currText and closeButton before the next card replaces them.
			StartCoroutine(this.coCloseButton());
			StartCoroutine(this.coAnimText2());
		}

		if(this.textNum == 2) {
			this.StopAllCoroutines();
			StartCoroutine(this.coCloseButton());
			StartCoroutine(this.coAnimText3());
		}
		
		if(this.textNum == 3) {
			this.StopAllCoroutines();
			StartCoroutine(this.coCloseButton());
			this.cachedGUI.ResumePressedInfoOrbs();
		}
	}

	/// <summary>
	/// Fades the current card and the newest close button to alpha 0 over 1 s. Both references are
	/// read before the first yield.
	/// </summary>
	private IEnumerator coCloseButton()
	{
		tk2dSprite currSprite = this.currText.GetComponent<tk2dSprite>();
		tk2dButton closeButtonButton = closeButton.GetComponent<tk2dButton>();

		float t = 0;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)t = duration;

			currSprite.color = new Color(currSprite.color.r, currSprite.color.g, currSprite.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			closeButtonButton.color = new Color(closeButtonButton.color.r, closeButtonButton.color.g, closeButtonButton.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			
			yield return 0;
		}
	}

	/// <summary>
	/// Lays out the level from an m_TileMapData already assigned through tileMapData. Cells goes to
	/// customPosition, and a scene object named "Appliances" must exist; its appliances are
	/// reparented under Cells and registered. The pool is then shifted right to m_RightColumnIndex
	/// before isReady is set.
	/// </summary>
	protected IEnumerator CreateCellsCustom()
	{
		m_Cells = new GameObject("Cells").transform;
		m_Cells.parent = this.cachedTransform;
		
		// Wait Until the end of the frame to ensure other scripts have been initialized
		yield return new WaitForEndOfFrame();
		
		m_ColumnWidth = m_TileMapData[0].width;
		m_ColumnHeight = m_TileMapData[0].rows[m_TileMapData[0].rows.Length - 1].height;
		
		m_ScreenWidth = Mathf.FloorToInt(cachedCamera.orthographicSize * cachedCamera.aspect);
		m_ScreenHeight = Mathf.FloorToInt(cachedCamera.orthographicSize);
		
		// Initialize Orbs
		foreach (TileMapColumn column in m_TileMapData)
		{
			for (int rowIndex = column.rows.Length - 1; rowIndex >= 0; --rowIndex)
			{
				TileMapRow tmpRow = column.rows[rowIndex];
				foreach (TileInfo info in tmpRow.tiles)
				{
					if (info.tileType == TileInfo.Type.Orb && info.isGreen)
					{
						m_NumGreenOrbs++;
						info.orbIndex = m_NumGreenOrbs;
					}
				}
			}
		}
		
		m_RightColumn = Mathf.CeilToInt((m_ScreenWidth * 2f) / (m_ColumnWidth * 2f) + (columnPadding * 2f));
		m_Columns = new List<BaseTileMapColumn>();
		
		for(int i = 0; i < m_RightColumn; ++i)
		{
			GameObject tmpCol = new GameObject("Column" + i);
			m_Columns.Add(tmpCol.AddComponent<BaseTileMapColumn>());
			m_Columns[m_Columns.Count - 1].cachedTransform.parent = cachedCells;
			m_Columns[m_Columns.Count - 1].Setup(cachedSpriteCollectionsData, 
			                                     cachedSpriteData, 
			                                     m_MaxTiles, 
			                                     m_TileMapData[i]);
			m_Columns[m_Columns.Count - 1].SetColumnData(m_TileMapData[i]);
			
			m_Columns[m_Columns.Count - 1].cachedTransform.localPosition = new Vector3((i * m_ColumnWidth * 2),
			                                                                           m_Columns[m_Columns.Count - 1].cachedTransform.localPosition.y,
			                                                                           m_Columns[m_Columns.Count - 1].cachedTransform.localPosition.z);
			m_Columns[m_Columns.Count - 1].columnIndex = i;
		}
		
		if (isAtMinColumn = m_Columns[0].columnIndex == 0)
		{
			isAtMaxColumn = false;
		}
		else if (isAtMaxColumn = m_Columns[m_Columns.Count - 1].columnIndex == m_TileMapData.Length - 1)
		{
			isAtMinColumn = false;
		}
		
		m_Cells.localPosition = this.customPosition;
		
		m_AppliancesTrans = GameObject.Find("Appliances").transform;
		m_AppliancesTrans.parent = m_Cells.transform;
		
		// Each existing appliance is added to m_Appliances for Pause and Resume and given the
		// shared column data.
		BaseAppliance[] tmpAppliances = m_AppliancesTrans.GetComponentsInChildren<BaseAppliance>();
		foreach (BaseAppliance appliance in tmpAppliances)
		{
			m_Appliances.Add(appliance);
			appliance.columnData = m_TileMapData;
		}
		
		// Repeats the right shift without spawn rolls until the rightmost pooled index reaches the
		// target or the last data column. For example, a pool showing 0 to 14 with a target of 20
		// makes 6 moves and ends showing 6 to 20.
		while (m_Columns[m_Columns.Count - 1].columnIndex < m_RightColumnIndex)
		{
			if (m_Columns[m_Columns.Count - 1].columnIndex == m_TileMapData.Length - 1)
			{
				break;
			}
			
			m_Columns[0].cachedTransform.localPosition = m_Columns[m_Columns.Count - 1].cachedTransform.localPosition + new Vector3(m_ColumnWidth * 2,
			                                                                                                                        0,
			                                                                                                                        0);
			m_Columns[0].columnIndex = m_Columns[m_Columns.Count - 1].columnIndex + 1;
			m_Columns[0].SetColumnData(m_TileMapData[m_Columns[0].columnIndex]);
			
			BaseTileMapColumn tmp = m_Columns[0];
			m_Columns.RemoveAt(0);
			m_Columns.Add(tmp);
			
			isAtMaxColumn = m_Columns[m_Columns.Count - 1].columnIndex == m_TileMapData.Length - 1;
			if (isAtMinColumn)
			{
				isAtMinColumn = false;
			}
		}
		
		if (cachedBackground == null)
		{
			Debug.LogError ("Error! Couldn't Load Background");
		}
		
		isReady = true;
	}
	
	/// <summary>
	/// Moves the rightmost pooled column to one column step left of the leftmost, binds it to the
	/// previous data column and puts it at the front of the list. It does nothing at data column 0,
	/// and leftward moves never spawn.
	/// </summary>
	private void MoveColumnLeft()
	{
		if (m_Columns[0].columnIndex == 0)
		{
			return;
		}
		
		m_Columns[m_Columns.Count - 1].cachedTransform.localPosition = m_Columns[0].cachedTransform.localPosition - new Vector3(m_ColumnWidth * 2,
		                                                                                                                           0,
		                                                                                                                           0);
		m_Columns[m_Columns.Count - 1].columnIndex = m_Columns[0].columnIndex - 1;
		m_Columns[m_Columns.Count - 1].SetColumnData(m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex]);
		
		BaseTileMapColumn tmp = m_Columns[m_Columns.Count - 1];
		m_Columns.RemoveAt(m_Columns.Count - 1);
		m_Columns.Insert(0, tmp);
		
		isAtMinColumn = m_Columns[0].columnIndex == 0;
		if (isAtMaxColumn)
		{
			isAtMaxColumn = false;
		}
	}
	
	/// <summary>
	/// Moves the leftmost pooled column to one column step right of the rightmost and binds it to
	/// the next data column. It may roll a spawn and then puts the column at the end of the list.
	/// It does nothing when the last data column is already shown.
	/// </summary>
	private void MoveColumnRight()
	{
		if (m_Columns[m_Columns.Count - 1].columnIndex == m_TileMapData.Length - 1)
		{
			return;
		}
		
		m_Columns[0].cachedTransform.localPosition = m_Columns[m_Columns.Count - 1].cachedTransform.localPosition + new Vector3(m_ColumnWidth * 2,
		                                                                                                                        0,
		                                                                                                                        0);
		m_Columns[0].columnIndex = m_Columns[m_Columns.Count - 1].columnIndex + 1;
		m_Columns[0].SetColumnData(m_TileMapData[m_Columns[0].columnIndex]);
		
		// Random ChanceColumn Spawn
		if (!m_TileMapData[m_Columns[0].columnIndex].hasMadeFirstAppearance && 
		    m_NumAILeft > 0 &&
		    Random.Range(0, 100) < m_ColumnSpawnChance * 100)
		{
            // The int overload excludes its upper bound, so the result is 0 to 2 when a ground
            // height is set and 0 to 1 otherwise. SpawnOnGround is reached only in the first case.
            int tmpRandomIndex = (isGroundCollidable) ? Random.Range(0, 3) : Random.Range(0, 2);
			switch (tmpRandomIndex)
			{
			case 0:
				SpawnOnPlatform();
				break;
				
			case 1:
				SpawnAboveScreen();
				break;
				
			case 2:
				SpawnOnGround();
				break;
			}
		}
		m_TileMapData[m_Columns[0].columnIndex].hasMadeFirstAppearance = true;
		
		BaseTileMapColumn tmp = m_Columns[0];
		m_Columns.RemoveAt(0);
		m_Columns.Add(tmp);
		
		isAtMaxColumn = m_Columns[m_Columns.Count - 1].columnIndex == m_TileMapData.Length - 1;
		if (isAtMinColumn)
		{
			isAtMinColumn = false;
		}
	}
	
	/// <summary>
	/// At call time m_Columns[0] is the column just rebound, still at the front of the list. The
	/// scan covers that data column and the two before it, with tmpColumn holding offsets 0, -1 and
	/// -2, and records the row of each Platform tile found.
	/// </summary>
	private void SpawnOnPlatform()
	{
		int tmpColumnCount = 0;
		int tmpColumn = 0;
		int[] tmpColumnIndices = { -1, -1, -1 };
		int[] tmpRowIndices = { -1, -1, -1 };
		for (int i =  m_Columns[0].columnIndex; i > m_Columns[0].columnIndex - 3; --i)
		{
			int tmpRow = 0;
			foreach (TileMapRow row in m_TileMapData[i].rows)
			{
				foreach (TileInfo info in row.tiles)
				{
					if (info.tileType == TileInfo.Type.Platform)
					{
						tmpColumnIndices[tmpColumnCount] = tmpColumn;
						tmpRowIndices[tmpColumnCount] = tmpRow;
						// tmpColumnCount stops growing at 2, so the pick below is between the
						// first one or two platforms found.
						if (tmpColumnCount < 2)
						{
							tmpColumnCount++;
						}
					}
				}
				
				tmpRow++;
			}
			tmpColumn--;
		}
		
		if (tmpColumnCount == 0)
		{
			return;
		}
		
		int tmpRandomIndex = Random.Range(0, tmpColumnCount);
		
		// Offset 0 maps to pool index 0, the column being moved. Offsets -1 and -2 map from the
		// end of the pool: with 15 columns, -2 becomes index 13.
		int tmpColIndex = tmpColumnIndices[tmpRandomIndex] == 0 ? 0 : m_Columns.Count + tmpColumnIndices[tmpRandomIndex];
		
		Transform tmpRow_Tran = m_Columns[tmpColIndex].rows[tmpRowIndices[tmpRandomIndex]].cachedTransform;
		// The row must have a child named "Platform". Otherwise an error is logged and nothing
		// spawns.
		Transform tmpPlatformTran = tmpRow_Tran.FindChild("Platform");
		if (tmpPlatformTran != null)
		{
			BoxCollider tmpPlatformCollider = (BoxCollider)tmpPlatformTran.collider;
			Vector3 tmpSpawnPosition = Vector3.zero;
			
			bool tmpFlipped = false;
			// There are three cases. If the column x lies past the collider's x + size.x, the
			// spawn goes at that right edge. If it lies before the collider x, the spawn goes at
			// the collider x and is mirrored. Otherwise it goes at the column x. Each case sets Y
			// at two collider heights above the platform, and Z at -10.
			if (m_Columns[tmpColIndex].cachedTransform.localPosition.x > tmpPlatformCollider.transform.position.x + tmpPlatformCollider.size.x)
			{
				tmpSpawnPosition = new Vector3(tmpPlatformCollider.transform.position.x + tmpPlatformCollider.size.x,
				                               tmpPlatformCollider.transform.position.y + (tmpPlatformCollider.size.y * 2),
				                               -10);
			}
			else if (m_Columns[tmpColIndex].cachedTransform.localPosition.x < tmpPlatformCollider.transform.position.x)
			{
				tmpSpawnPosition = new Vector3(tmpPlatformCollider.transform.position.x,
				                               tmpPlatformCollider.transform.parent.localPosition.y + tmpPlatformCollider.transform.localPosition.y + (tmpPlatformCollider.size.y * 2),
				                               -10);
				tmpFlipped = true;
			}
			else
			{
				tmpSpawnPosition = new Vector3(m_Columns[tmpColIndex].cachedTransform.localPosition.x,
				                               tmpPlatformCollider.transform.parent.localPosition.y + tmpPlatformCollider.transform.localPosition.y + (tmpPlatformCollider.size.y * 2),
				                               -10);
			}
			
			BaseAppliance[] tmpPossibleAppliances = { BaseAppliance.microwavePrefab, 
				BaseAppliance.bulbPrefab, 
				BaseAppliance.fridgePrefab,
				BaseAppliance.ironPrefab, 
				BaseAppliance.kettlePrefab, 
				BaseAppliance.ovenPrefab, 
				BaseAppliance.phonePrefab, 
				BaseAppliance.televisionPrefab, 
				BaseAppliance.toasterPrefab, 
				BaseAppliance.washingMachinePrefab };
			// Each of the ten prefabs has an equal chance.
			int tmpApplianceIndex = Random.Range(0, tmpPossibleAppliances.Length);
			BaseAppliance tmpSpawn = Instantiate(tmpPossibleAppliances[tmpApplianceIndex]) as BaseAppliance;
			
			tmpSpawn.cachedTransform.parent = m_AppliancesTrans;
			tmpSpawn.cachedTransform.position = tmpSpawnPosition;
			tmpSpawn.columnData = m_TileMapData;
			tmpSpawn.currentIndex = m_Columns[tmpColIndex].columnIndex;
			tmpSpawn.ApplianceDied += ApplianceDied;
			m_Appliances.Add(tmpSpawn);
			tmpSpawn.isFalling = true;
			
			// When the platform is not rendered, the move distance becomes a random 315 to 1575.
			// Otherwise the prefab's value is kept.
			if (!tmpPlatformTran.renderer.enabled)
			{
				tmpSpawn.moveDistance = 315f * Random.Range(1f, 5f);
			}
			
			if (tmpFlipped)
			{
				tmpSpawn.cachedTransform.localScale = new Vector3(-1, 1, 1);
			}
			
			// A sideways appliance is moved to the column x plus one column width and 100 higher,
			// and is registered on the last row's first tile. Any other appliance is registered on
			// the platform row's first tile.
			if (tmpSpawn.isSideways)
			{
				tmpSpawn.cachedTransform.position = new Vector3(m_Columns[tmpColIndex].cachedTransform.position.x + m_ColumnWidth,
				                                                tmpSpawn.cachedTransform.position.y + 100,
				                                                tmpSpawn.cachedTransform.position.z);
				m_TileMapData[m_Columns[tmpColIndex].columnIndex].rows[m_TileMapData[m_Columns[tmpColIndex].columnIndex].rows.Length - 1].tiles[0].AddAIChar(tmpSpawn);
				tmpSpawn.currentColumnTransform = m_TileMapData[m_Columns[tmpColIndex].columnIndex].transform;
			}
			else
			{
				m_TileMapData[m_Columns[tmpColIndex].columnIndex].rows[tmpRowIndices[tmpRandomIndex]].tiles[0].AddAIChar(tmpSpawn);
				tmpSpawn.currentColumnTransform = m_TileMapData[m_Columns[tmpColIndex].columnIndex].transform;
			}
		}
		else
		{
			Debug.LogError("Null Platform");
		}
	}
	
	/// <summary>
	/// Spawns at the current rightmost pooled column, the previous rightmost, since the moved
	/// column has not been appended yet. The appliance starts at local y 2000, idle and hidden,
	/// aimed at the character. It returns early if the last row of that column has no tiles.
	/// </summary>
	private void SpawnAboveScreen()
	{
		if (m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows[m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows.Length - 1].tiles.Length == 0)
		{
			return;
		}
		
		Vector3 tmpSpawnPosition = new Vector3(m_Columns[m_Columns.Count - 1].cachedTransform.localPosition.x,
		                                       2000,
		                                       -10);
		BaseAppliance[] tmpPossibleAppliances = { BaseAppliance.ovenPrefab,
			BaseAppliance.televisionPrefab,
			BaseAppliance.washingMachinePrefab };
		int tmpApplianceIndex = Random.Range(0, tmpPossibleAppliances.Length);
		BaseAppliance tmpSpawn = Instantiate(tmpPossibleAppliances[tmpApplianceIndex]) as BaseAppliance;
		
		tmpSpawn.cachedTransform.parent = m_AppliancesTrans;
		tmpSpawn.cachedTransform.localPosition = tmpSpawnPosition;
		// The ground limit applies only when a ground height is set. minGroundY doubles
		// cachedGroundY to match the doubled layout coordinates.
		tmpSpawn.canUseMinGround = isGroundCollidable;
		tmpSpawn.minGroundY = (float)cachedGroundY * 2;
		tmpSpawn.moveDistance = 315f * Random.Range(1f, 5f);
		tmpSpawn.ApplianceDied += ApplianceDied;
		m_Appliances.Add(tmpSpawn);
		tmpSpawn.target = cachedCharacter.cachedTransform;
		tmpSpawn.SetState(ApplianceState.Idle);
		tmpSpawn.Hide();
		tmpSpawn.columnData = m_TileMapData;
		tmpSpawn.currentIndex = m_Columns[m_Columns.Count - 1].columnIndex;
		m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows[m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows.Length - 1].tiles[0].AddAIChar(tmpSpawn);
		tmpSpawn.currentColumnTransform = m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].transform;
	}
	
	/// <summary>
	/// Spawns at the current rightmost pooled column with local y at cachedGroundY, always bounded
	/// by the doubled ground height. A sideways appliance is moved one column width right and 300
	/// higher.
	/// </summary>
	private void SpawnOnGround()
	{
		if (m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows[m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows.Length - 1].tiles.Length == 0)
		{
			return;
		}
		
		Vector3 tmpSpawnPosition = new Vector3(m_Columns[m_Columns.Count - 1].cachedTransform.localPosition.x,
		                                       cachedGroundY,
		                                       -10);
		BaseAppliance[] tmpPossibleAppliances = { BaseAppliance.microwavePrefab, 
			BaseAppliance.bulbPrefab, 
			BaseAppliance.fridgePrefab,
			BaseAppliance.ironPrefab, 
			BaseAppliance.kettlePrefab, 
			BaseAppliance.ovenPrefab, 
			BaseAppliance.phonePrefab, 
			BaseAppliance.televisionPrefab, 
			BaseAppliance.toasterPrefab, 
			BaseAppliance.washingMachinePrefab };
		int tmpApplianceIndex = Random.Range(0, tmpPossibleAppliances.Length);
		BaseAppliance tmpSpawn = Instantiate(tmpPossibleAppliances[tmpApplianceIndex]) as BaseAppliance;
		
		tmpSpawn.cachedTransform.parent = m_AppliancesTrans;
		tmpSpawn.cachedTransform.localPosition = tmpSpawnPosition;
		tmpSpawn.usesMinGround = true;
		tmpSpawn.minGroundY = (float)cachedGroundY * 2;
		tmpSpawn.moveDistance = 315f * Random.Range(1f, 5f);
		tmpSpawn.ApplianceDied += ApplianceDied;
		m_Appliances.Add(tmpSpawn);
		tmpSpawn.isFalling = true;
		
		if (tmpSpawn.isSideways)
		{
			tmpSpawn.cachedTransform.position = new Vector3(m_Columns[m_Columns.Count - 1].cachedTransform.position.x + m_ColumnWidth,
			                                                tmpSpawn.cachedTransform.position.y + 300,
			                                                tmpSpawn.cachedTransform.position.z);
		}
		tmpSpawn.columnData = m_TileMapData;
		tmpSpawn.currentIndex = m_Columns[m_Columns.Count - 1].columnIndex;
		m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows[m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].rows.Length - 1].tiles[0].AddAIChar(tmpSpawn);
		tmpSpawn.currentColumnTransform = m_TileMapData[m_Columns[m_Columns.Count - 1].columnIndex].transform;
	}
	
	public void Pause()
	{
		// Entries that are null, including destroyed Unity objects, and disabled appliances are
		// skipped.
		foreach (BaseAppliance app in m_Appliances)
		{
			if (app != null && app.enabled)
			{
				app.Pause();
			}
		}
	}
	
	public void Resume()
	{
		foreach (BaseAppliance app in m_Appliances)
		{
			if (app != null && app.enabled)
			{
				app.Resume();
			}
		}
	}
	
	/// <summary>
	/// Removes the appliance from the Pause and Resume list. List.Remove does nothing if the sender
	/// is absent.
	/// </summary>
	private void ApplianceDied(BaseAppliance sender)
	{
		m_Appliances.Remove(sender);
	}
	
	//---------------------------
	// MonoBehaviour Methods
	//---------------------------
	public virtual void Update()
	{
		if (m_OldPosition != cachedCells.localPosition)
		{
			float tmpBuffer = 10f;
			if (m_Columns[0].cachedTransform.position.x < -m_ScreenWidth - (m_ColumnWidth * 2 * (columnPadding + 1)) - tmpBuffer)
			{
				MoveColumnRight();
			}
			else if (m_Columns[m_Columns.Count - 1].cachedTransform.position.x > m_ScreenWidth + (m_ColumnWidth * 2 * (columnPadding + 1)) + tmpBuffer)
			{
				MoveColumnLeft();	
			}
			m_OldPosition = cachedCells.localPosition;
		}

		// The pending Y is applied after the recycle check. m_OldPosition already holds the old
		// value, so the next frame sees a change and checks again.
		if (m_SetNextY)
		{
			m_SetNextY = false;
			cachedCells.localPosition = new Vector3(cachedCells.localPosition.x, m_NextYPos, cachedCells.localPosition.z);
			m_NextYPos = 0f;
		}
	}

	//---------------------------
	// Getters / Setters
	//---------------------------
	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}
	
	public Transform cachedCells
	{
		get
		{
			if (m_Cells == null)
			{
				// If the field is empty, it falls back to a child named "Cells".
				m_Cells = cachedTransform.FindChild("Cells");
			}
			return m_Cells;
		}
	}

	public Rigidbody cachedRigidbody
	{
		get
		{
			if (m_Rigidbody == null)
			{
				// A Rigidbody added here has gravity off, Z position frozen and rotation frozen,
				// so physics moves the map only in X and Y.
				m_Rigidbody = cachedCells.GetComponent<Rigidbody>();
				if (m_Rigidbody == null)
				{
					m_Rigidbody = cachedCells.gameObject.AddComponent<Rigidbody>();
					m_Rigidbody.useGravity = false;
					m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | 
						RigidbodyConstraints.FreezeRotation;
				}
			}
			return m_Rigidbody;
		}
	}

	public GameObject cachedOrbObject
	{
		get
		{
			if (m_OrbObject == null)
			{
				// Returns the prefab asset itself, not an instance of it.
				m_OrbObject = Resources.Load("Prefabs/Orb", typeof(GameObject)) as GameObject;
			}
			return m_OrbObject;
		}
	}

	public Camera cachedCamera
	{
		get
		{
			if (m_Camera == null)
			{
				m_Camera = Camera.mainCamera;
			}
			return m_Camera;
		}
	}
	
	public CustomGUI cachedGUI
	{
		get
		{
			if (m_GUI == null)
			{
				// Walks up from the map's parent and, at each level, looks for a direct child
				// named "GUI" with a CustomGUI. The first match wins. If none is found, an error
				// is logged and null is returned, and the search runs again on the next read.
				CustomGUI tmp = null;
                Transform currentRoot = cachedTransform.parent;
				
                while (tmp == null && currentRoot != null)
                {
                    Transform tmpGui = currentRoot.FindChild("GUI");
                    tmp = tmpGui != null ? tmpGui.GetComponent<CustomGUI>() : null;

                    if (tmp == null)
                    {
                        currentRoot = currentRoot.parent;
                    }
                }
                
                if (tmp != null)
                {
                    m_GUI = tmp;
                }
                else
                {
                    Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
		// Assigning a value skips the search.
		set
		{
			m_GUI = value;
		}
	}
	
	public FourVertexGradient cachedSky
	{
		get
		{
			// Reuses a child named "Sky" or creates one. The first fetch sets z to 50 and scales
			// it to half the view width and height.
			if (m_Sky == null)
			{
				Transform tmp = cachedTransform.FindChild("Sky");
				if (tmp == null)
				{
					GameObject sky = new GameObject("Sky");
					tmp = sky.GetComponent<Transform>();
					tmp.parent = cachedTransform;
					m_Sky = sky.AddComponent<FourVertexGradient>();
				}
				else
				{
					m_Sky = cachedTransform.FindChild("Sky").GetComponent<FourVertexGradient>();
				}
				tmp.localPosition = new Vector3(0, 
				                                0,
				                                50);
				tmp.localScale = new Vector3(cachedCamera.orthographicSize * cachedCamera.aspect, 
				                             cachedCamera.orthographicSize, 
				                             1);
			}
			return m_Sky;
		}
	}
	
	public FourVertexGradient cachedGround
	{
		get
		{
			// Reuses or creates "LowerGround" and sets it to 1152 by 250. Its y is -768 + 250 =
			// -518, and z is 49.
			if (m_LowerGround == null)
			{
				Transform tmp = cachedTransform.FindChild("LowerGround");
				if (tmp == null)
				{
					GameObject ground = new GameObject("LowerGround");
					tmp = ground.GetComponent<Transform>();
					tmp.parent = cachedTransform;
					m_LowerGround = ground.AddComponent<FourVertexGradient>();
				}
				else
				{
					m_LowerGround = cachedTransform.FindChild("LowerGround").GetComponent<FourVertexGradient>();
				}

                tmp.localScale = new Vector3(1152, 250, 1);
                tmp.localPosition = new Vector3(0,
                                                -768 + tmp.localScale.y, 
				                                49);
			}
			return m_LowerGround;
		}
	}

	public tk2dSprite cachedBackground
	{
		get
		{
			if (m_Background == null)
			{
				int tmpId = -1;
				// Built only when the level atlas has a "Background" sprite. Its y is -270 plus
				// the sprite height, and z is 49.
				if (cachedSpriteCollectionsData[0].TryGetSpriteIdByName("Background", out tmpId))
				{
					Transform tmp = cachedTransform.FindChild("Background");

					if (tmp == null)
					{
						GameObject background = new GameObject("Background");
						tmp = background.GetComponent<Transform>();
						tmp.parent = cachedTransform;
						m_Background = background.AddComponent<tk2dSprite>();
					}
					else
					{
						m_Background = cachedTransform.FindChild("Background").GetComponent<tk2dSprite>();
					}

					if (m_Background != null)
					{
						m_Background.collection = cachedSpriteCollectionsData[0];
						m_Background.spriteId = tmpId;
						m_Background.Build();
						
						tmp.localPosition = new Vector3(0, 
						                                -270 + m_Background.size.y, 
						                                49);
					}
				}
			}
			return m_Background;
		}
	}

    public BaseCharacter cachedCharacter
    {
        get
        {
            if (m_Character == null)
            {
                // Found by a fixed object name. If it is absent the result is null, and the search
                // is retried on the next read.
                GameObject tmp = GameObject.Find("Richie");
                if (tmp != null)
                {
                    m_Character = tmp.GetComponent<BaseCharacter>();
                }
            }
            return m_Character;
        }
    }

    public int cachedGroundY
    {
        get
        {
            return m_GroundY;
        }
        set
        {
            m_GroundY = value;
        }
    }

	public bool isGroundCollidable
	{
		get
		{
			if (!m_IsGroundCollidableSet)
			{
				m_IsGroundCollidableSet = true;
				// True only when a ground height other than the int.MaxValue sentinel was set
				// before this first read.
				m_IsGroundCollidable = m_GroundY != int.MaxValue;
			}
			return m_IsGroundCollidable;
		}
	}
	
	public int cachedBackgroundOffsetY
	{
		get
		{
			return m_BackgroundOffsetY;
		}
		set
		{
			m_BackgroundOffsetY = value;
		}
	}

	public float cachedFullWidth
	{
		get
		{
			if (m_FullWidth == float.MaxValue)
			{
				// Level width in local units. For example, 100 columns of width 64 give 12800.
				m_FullWidth = m_TileMapData.Length * m_ColumnWidth * 2;
			}
			return m_FullWidth;
		}
	}

	public float cachedColumnWidth
	{
		get
		{
			return m_ColumnWidth;
		}
	}

	public float minX
	{
		get
		{
			if (m_MinX == int.MaxValue)
			{
				// Floor of the Cells x at the first read, which is then kept.
				m_MinX = Mathf.FloorToInt(m_Cells.localPosition.x);
			}
			return m_MinX;
		}
	}

	public float maxX
	{
		get
		{
			if (m_MaxX == int.MinValue)
			{
				// The same product as cachedFullWidth, floored to an int.
				m_MaxX = Mathf.FloorToInt(m_TileMapData.Length * m_ColumnWidth * 2);
			}
			return m_MaxX;
		}
	}

	public float minY
	{
		get
		{
			// Uses the first pooled column whose last row has a visible tile, or pool index 0 if
			// none does. Over its visible tiles it keeps the largest size.y - local y: a tile of
			// height 128 at local y 32 gives 96. If no tile is visible, the sentinel stays and the
			// value is recomputed on the next read.
			if (m_MinY == int.MinValue)
			{
				if (cachedCells != null)
				{
					// the first column with ground: a map built at a portal can start in a gap
					BaseTileMapColumn groundColumn = m_Columns.Find(column => System.Array.Exists(column.rows[column.rows.Length - 1].cachedTiles, tile => tile.cachedRenderer.enabled)) ?? m_Columns[0];
					tk2dSprite[] tmpTiles = groundColumn.rows[groundColumn.rows.Length - 1].cachedTiles;
					for (int i = 0; i < tmpTiles.Length; ++i)
					{
						if (tmpTiles[i].cachedRenderer.enabled)
						{
							if (tmpTiles[i].size.y - tmpTiles[i].cachedTransform.localPosition.y > m_MinY)
							{								
								m_MinY = Mathf.FloorToInt(tmpTiles[i].size.y - tmpTiles[i].cachedTransform.localPosition.y);
							}
						}
					}
				}
				else
				{
					m_MinY = 0;
				}
			}
			return m_MinY;
		}
	}

	public float nextYPos
	{
		// Write-only. The value takes effect in the next Update, not immediately.
		set
		{
			m_NextYPos = value;
			m_SetNextY = true;
		}
	}

	public TileMapColumn[] tileMapData
	{
		get
		{
			return m_TileMapData;
		}
		set
		{
			m_TileMapData = value;
		}
	}

	public int rightColumnIndex
	{
		// Returns the data index of the current rightmost pooled column. The setter instead stores
		// the target that CreateCellsCustom shifts toward.
		get
		{
			return m_Columns[m_Columns.Count - 1].columnIndex;
		}
		set
		{
			m_RightColumnIndex = value;
		}
	}

	public static BaseTileMap currentMap
	{
		get
		{
			return s_CurrentInst;
		}
	}

	public List<BaseAppliance> appliances
	{
		get
		{
			return m_Appliances;
		}
	}

	//---------------------------
	// Non-Optional Methods
	//---------------------------
	public bool TryFindPortal(out Portal portal)
	{
		portal = null;
		
		foreach (BaseTileMapColumn col in m_Columns)
		{
			if (col.TryFindPortalInColumn(out portal))
			{
				return true;
			}
		}
		return false;
	}
}
