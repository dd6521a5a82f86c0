/*
 * Holds per-run mini-game state: level position, runner position and animation frame, the previous
 * level, tile map columns, score, collected orbs and battery. Score, orbs and battery are mirrored
 * into the assigned CustomGUI each time they are set. The other fields are plain storage hidden
 * from the Inspector.
 */
using UnityEngine;

public class MiniGameDataManager : MonoBehaviour {

	public CustomGUI sceneGUI;
	[HideInInspector]
	public Vector3 levelPosition = Vector3.zero;

	[HideInInspector]
	public Vector3 richiePostion;
	[HideInInspector]
	public RichieRunAnimation richieAnimation;
	[HideInInspector]
	public int richieCurrentFrame;
	[HideInInspector]
	public float frameTime;
	[HideInInspector]
	public Level previousLevel;
	[HideInInspector]
	public TileMapColumn[] levelTileMapData;
	[HideInInspector]
	public int levelRightColumnIndex;
	private int m_CurrentScore;
	public int currentScore
	{
		get
		{
			return m_CurrentScore;
		}
		set
		{
			m_CurrentScore = value;
			// With no GUI assigned the score is only stored. Otherwise the label text is rebuilt
			// and committed on each set.
			if(sceneGUI)
			{
				sceneGUI.preSceneScore = currentScore;
				sceneGUI.cachedScoreNum.text = string.Empty + currentScore;
				sceneGUI.cachedScoreNum.Commit();
			}
		}
	}
	private bool[] m_CollectedGreenOrbs;
	public bool[] collectedGreenOrbs
	{
		get
		{
			return m_CollectedGreenOrbs;
		}
		set
		{
			m_CollectedGreenOrbs = value;
			if(sceneGUI != null && m_CollectedGreenOrbs != null)
			{
				// When a CheeseMazeGameMaster is on the same object, the GUI's orb count is left
				// unchanged and only the collected flags are passed on.
				if(GetComponent<CheeseMazeGameMaster>() == null)
				{
					sceneGUI.cachedInfoOrbManager.SetNumOrbs(m_CollectedGreenOrbs.Length);
				}
				sceneGUI.cachedInfoOrbManager.orbCollected = m_CollectedGreenOrbs;
			}
		}
	}
	private float m_BatteryPercentage;
	public float batteryPercentage
	{
		get
		{
			return m_BatteryPercentage;
		}
		set
		{
			m_BatteryPercentage = value;
			if(sceneGUI)
			{
				sceneGUI.batteryPercentage = m_BatteryPercentage;
			}
		}
	}
}
