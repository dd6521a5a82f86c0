/*
 * Starts a mini-game when the player touches the portal. OnTriggerEnter latches m_IsHit and hands
 * this portal to the GUI's PlayPortal, and ResetPortal clears the latch so a later touch asks
 * again. coLoadMiniGame additively loads the destination's loading scene, fills its MiniGameLoader
 * with the current level's state, and lifts the paused, hidden appliances out of the cells.
 */
using UnityEngine;
using System.Collections;

public class Portal : MonoBehaviour
{
	#region MEMBERS
	private GameObject m_GameObject = null;
	private Transform m_Transform = null;
	private Collider m_Collider = null;

	[HideInInspector]
	public string portalDestination = string.Empty;
	[HideInInspector]
	public TileInfo tileMapInfo;

	/// <summary>
	/// Set on the first player touch and cleared only by ResetPortal, so staying in or re-entering
	/// the trigger does not call PlayPortal a second time.
	/// </summary>
	private bool m_IsHit = false;
	#endregion

	#region UNITY EVENTS
	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("Player") && !m_IsHit)
		{
			m_IsHit = true;
			BaseTileMap.currentMap.cachedGUI.PlayPortal(portalDestination, this);
		}
	}
	#endregion

	#region HELPERS
	// Richie said no: the portal asks again the next time he reaches it
	public void ResetPortal()
	{
		m_IsHit = false;
	}

	public IEnumerator coLoadMiniGame()
	{
		BaseTileMap map = BaseTileMap.currentMap;
		CustomGUI gui = map.cachedGUI;

		// Back from the mini game the level resumes here: this portal stays off
		tileMapInfo.shouldDisable = true;

		// The GameObject.Find below needs this additive scene in place, so the coroutine waits
		// here; for a destination "X" it loads "XLoading" and then looks for "XLoadingScene".
		yield return Application.LoadLevelAdditiveAsync(portalDestination + "Loading");

		MiniGameLoader loader = GameObject.Find(portalDestination + "LoadingScene").GetComponent<MiniGameLoader>();
		loader.sceneToLoad = portalDestination;
		loader.previousScene = "GameScene";
		loader.previousCamera = GameObject.Find("GameScene/Main Camera").camera;

		loader.AnimIn();

		loader.previousLevel = gui.level;
		loader.levelTileMapData = map.tileMapData;
		loader.levelPosition = map.cachedCells.localPosition;
		loader.levelRightColumnIndex = map.rightColumnIndex;
		loader.currentScore = gui.scoreForCurrentScene;
		loader.collectedGreenOrbs = gui.cachedInfoOrbManager.orbCollected;
		loader.batteryPercentage = gui.batteryPercentage;

		// The appliances wait outside the GameScene until the map is built again (BaseTileMap.CreateCellsCustom)
		Transform appliances = map.cachedCells.FindChild("Appliances");
		foreach (BaseAppliance appliance in appliances.GetComponentsInChildren<BaseAppliance>())
		{
			appliance.Pause();
			appliance.Hide();
		}
		appliances.parent = null;
	}
	#endregion

	#region PROPERTIES
	public GameObject cachedGameObject
	{
		get
		{
			// Unity's == null is also true for a destroyed object, so the lookup runs again in
			// that case.
			if (m_GameObject == null)
			{
				m_GameObject = gameObject;
			}
			return m_GameObject;
		}
	}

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

	public Collider cachedCollider
	{
		get
		{
			if (m_Collider == null)
			{
				m_Collider = GetComponent(typeof(Collider)) as Collider;
			}
			return m_Collider;
		}
	}
	#endregion
}
