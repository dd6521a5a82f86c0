/*
 * Spawns five orbs one after another, each placed behind the last obstacle of obstacleRepeator and
 * moved by its own coroutine at that repeator's speed. The spawning coroutine waits on m_OrbGone,
 * which the collected and disappeared handlers set, before placing the next orb. After the fifth
 * orb, one or more collected orbs shows the well done screen and none shows game over.
 */
using UnityEngine;
using System.Collections;

public class OrbMover : MonoBehaviour
{
	public static bool welldone = false;
	public Orb orbPrefab;
	public ObjectRepeator obstacleRepeator;
	public UndergroundController characterController;

	private Transform m_Transform;					//Cached Transform
	private CustomGUI m_GUI;						//Cached GUI
	private tk2dPositionOnScreen m_ScreenWidth;		//Cached Screen Width

	public ObjectRepeator[] allRepeators;
	
	private bool m_OrbGone;
	private int m_OrbsCollected;

	public Transform cachedTransform
	{
		get {
			if (m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	public CustomGUI cachedGUI
	{
		get {
			if (m_GUI == null)
			{
				CustomGUI outGUI = null;
				Transform tempParent = cachedTransform.parent;
				while (outGUI == null && tempParent != null)
				{
					outGUI = tempParent.GetComponentInChildren<CustomGUI>();
					if (outGUI == null)
					{
						tempParent = tempParent.parent;
					}
				}
				if (outGUI != null)
				{
					m_GUI = outGUI;
				}
				else
				{
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
		set {
			m_GUI = value;
		}
	}

	public tk2dPositionOnScreen cachedScreenWidth
	{
		get {
			if (m_ScreenWidth == null)
			{
				m_ScreenWidth = cachedTransform.parent.FindChild("LeftBorder").GetComponent<tk2dPositionOnScreen>();
			}
			return m_ScreenWidth;
		}
	}

	//Co-routine
	IEnumerator coCreateOrbs()
	{
		int count = 0;
		while (count < 5)
		{
			float obstacleX = obstacleRepeator.lastTransform.position.x;
			Orb newOrb = Instantiate(orbPrefab) as Orb;
			newOrb.name = "Orb";
			newOrb.cachedTransform.parent = cachedTransform;
			// The orb lands a random 200 to distanceBetweenObjects - 200 units before the last
			// obstacle; e.g. last obstacle at x 3000 with spacing 1000 gives x between 2200 and
			// 2800.
			newOrb.cachedTransform.position = new Vector3(obstacleX - Random.Range(200f, obstacleRepeator.distanceBetweenObjects - 200f), 0, 0);
			newOrb.Reset();
			newOrb.isCollectable = true;
			newOrb.isUnderground = true;
			newOrb.isFinalOrb = count == 4;
			newOrb.OrbCollectedEvent += OrbCollected;
			newOrb.OrbDisappearedEvent += OrbDisappeared;
			// Reset before waiting so the loop below holds until this orb's handler fires.
			m_OrbGone = false;
			count++;

			if (newOrb.isFinalOrb)
			{
				newOrb.OrbCollectedEvent += characterController.OrbGone;
				newOrb.OrbDisappearedEvent += characterController.OrbGone;
			}

			// Started on the orb itself, so destroying the orb also ends this coroutine.
			newOrb.StartCoroutine(coMoveOrb(newOrb));

			while (!m_OrbGone)
			{
				yield return 0;
			}
		}

		if (m_OrbsCollected > 0)
		{
			//we have collected at least 1 orb, go to the well done screen
			welldone = true;
			cachedGUI.ShowWellDoneMiniGame();
		}
		else
		{
			cachedGUI.ShowGameOverMiniGame();
		}
		
		yield return 0;

	}

	IEnumerator coMoveOrb(Orb orb)
	{
		while (enabled && orb.enabled)
		{
			//Pause Check
			while (cachedGUI.isPaused)
			{
				yield return 0;
			}

			// moveSpeed / (1 / deltaTime) equals moveSpeed * deltaTime; e.g. speed 600 at
			// deltaTime 0.02 moves 12 units this frame.
			orb.cachedTransform.localPosition += new Vector3(obstacleRepeator.moveSpeed / (1.0f / Time.deltaTime), 0, 0);	//Frame Compensator

			// Past world x -1400 the orb disappears, which raises OrbDisappeared and releases the
			// spawn wait.
			if (orb.cachedTransform.position.x < -1400)
			{
				orb.Disappear();
			}

			yield return 0;
		}
	}

	void Start()
	{
		welldone = false;
		StartCoroutine(coCreateOrbs());
	}

	void OrbCollected(Orb sender)
	{
		m_OrbGone = true;
		m_OrbsCollected++;
		// The fifth orb freezes the character and every repeator in allRepeators.
		if (sender.isFinalOrb)
		{
			characterController.Pause();
			foreach(ObjectRepeator repeator in allRepeators)
			{
				repeator.Pause();
			}
		}
	}

	void OrbDisappeared(Orb sender)
	{
		m_OrbGone = true;
		
		Destroy(sender.gameObject);
		
		if (sender.isFinalOrb)
		{
			characterController.Pause();
			foreach(ObjectRepeator repeator in allRepeators)
			{
				repeator.Pause();
			}
		}
	}
}
