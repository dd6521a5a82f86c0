/*
 * Turns a Level value into a live tile map when enabled. It makes a GameObject named after the
 * level, adds the matching map component, sets the map as its own sibling, sets the GUI level and
 * Richie's costume, then builds either from stored custom data or from the map's own data. A
 * coroutine holds Richie's controller back until the map reports isReady. coResumeMinigame
 * re-targets and resumes the map's appliances after a countdown.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour {

	private Transform m_Transform;
	private BaseTileMap m_TileMap;

	public Level levelToLoad = Level.China;
	[HideInInspector]
	public bool isCustomBuild = false;
	[HideInInspector]
	public TileMapColumn[] levelTileMapData;
	[HideInInspector]
	public Vector3 customPosition = Vector3.zero;
	[HideInInspector]
	public int levelRightColumnIndex;

	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	// Enabled by the LoadingScreen, or by the MiniGameLoader on the way back from a mini game
	void OnEnable()
	{
		GameObject mapObj = new GameObject(levelToLoad.ToString());
		switch(levelToLoad)
		{
			case Level.UK:
				m_TileMap = mapObj.AddComponent<UK>();
				break;
			case Level.Netherlands:
				m_TileMap = mapObj.AddComponent<Netherlands>();
				break;
			case Level.France:
				m_TileMap = mapObj.AddComponent<Paris>();
				break;
			case Level.USA:
				m_TileMap = mapObj.AddComponent<USA>();
				break;
			case Level.Germany:
				m_TileMap = mapObj.AddComponent<Germany>();
				break;
			case Level.China:
				m_TileMap = mapObj.AddComponent<China>();
				break;
			// Any other level logs an error and destroys the new object; no build and no character
			// coroutine follow.
			default:
				Debug.LogError("Error! No Map for Level " + levelToLoad);
				Destroy(mapObj);
				return;
		}

		m_TileMap.cachedTransform.parent = cachedTransform.parent;
		// The position is reset only after reparenting, so the map sits at the origin of the new
		// parent.
		m_TileMap.cachedTransform.localPosition = Vector3.zero;
		m_TileMap.cachedGUI.level = levelToLoad;
		((RichieController)m_TileMap.cachedCharacter.cachedController).SetCostumeForLevel(levelToLoad);

		// The three hidden custom fields must be filled before this component is enabled, because
		// they are read only here.
		if(isCustomBuild)
		{
			m_TileMap.tileMapData = levelTileMapData;
			m_TileMap.customPosition = customPosition;
			m_TileMap.rightColumnIndex = levelRightColumnIndex;
			m_TileMap.CustomBuild();
		}
		else
		{
			m_TileMap.Build();
		}
		StartCoroutine(coStartCharacter());
	}

	// Richie's controller moves the map's cells: it starts once the map has built them
	private IEnumerator coStartCharacter()
	{
		while(!m_TileMap.isReady)
		{
			yield return 0;
		}
		m_TileMap.cachedCharacter.cachedController.enabled = true;
	}

	// Back from a mini game: count down, then let the level go on
	public IEnumerator coResumeMinigame(CustomGUI gui)
	{
		// Shows 3, 2 and 1, each for one second, then hides the resume display.
		for(int i = 3; i > 0; i--)
		{
			gui.cachedResumeTimeText.text = string.Empty + i;
			gui.cachedResumeTimeText.Commit();
			yield return new WaitForSeconds(1f);
		}

		gui.HideResume();

		foreach(BaseAppliance appliance in m_TileMap.appliances)
		{
			// Null slots in the appliance list are skipped.
			if(appliance != null)
			{
				appliance.target = m_TileMap.cachedCharacter.cachedTransform;
				appliance.Show();
				appliance.Resume();
			}
		}
	}
}
