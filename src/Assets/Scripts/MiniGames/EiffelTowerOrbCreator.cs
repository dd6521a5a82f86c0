/*
 * Runs an orb hunt of up to five rounds. A coroutine spawns one orb at a time above a random
 * platform that is far enough from the character, and points the on-screen pointer at it. It then
 * waits until the orb's collected or disappeared handler sets orbIsGone before starting the next
 * round. The GUI's pause and resume buttons forward to the latest orb. After the loop ends, the
 * GUI shows the well-done screen if any orb was collected, otherwise the game-over screen.
 */
using UnityEngine;
using System.Collections;

public class EiffelTowerOrbCreator : MonoBehaviour {

	private Transform m_Transform;

	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	private CustomGUI m_GUI;

	public CustomGUI cachedGUI
	{
		get
		{
			if(m_GUI == null)
			{
				CustomGUI foundGUI = null;
				// Climbs the hierarchy from the parent, searching each ancestor's whole subtree,
				// until a CustomGUI turns up. On failure it logs and stays null, so the search
				// repeats on the next access.
				Transform currParent = cachedTransform.parent;
				while(foundGUI == null && currParent != null)
				{
					foundGUI = currParent.GetComponentInChildren<CustomGUI>();
					if(foundGUI == null)
					{
						currParent = currParent.parent;
					}
				}
				if(foundGUI != null)
				{
					m_GUI = foundGUI;
				}
				else
				{
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
		set
		{
			m_GUI = value;
		}
	}

	public BaseCharacter character;

	public OrbPointer orbPointer;

	public Orb orbPrefab;
	public Transform[] spawnablePlatforms;
	[HideInInspector]
	public bool orbIsGone;
	public float disappearTime;
	public float minDistanceFromChar;

	private Orb m_LastOrb;

	private int m_OrbsCollected;

	void Start()
	{
		StartCoroutine(coCreateOrb());
		cachedGUI.cachedPauseButton.ButtonPressedEvent += GamePaused;
		cachedGUI.cachedTransform.FindChild("PauseMenus/Pause/PauseBox/ResumeButton").GetComponent<tk2dButton>().ButtonPressedEvent += GameResumed;
	}

	void GamePaused(tk2dButton sender)
	{
		if(m_LastOrb) m_LastOrb.Pause();
	}
	void GameResumed(tk2dButton sender)
	{
		if(m_LastOrb) m_LastOrb.Resume();
	}

	public void GameEnd()
	{
		if(m_LastOrb) m_LastOrb.Pause();
	}

	private IEnumerator coCreateOrb()
	{
		int orbCount = 0;
		// enabled is only checked between rounds; a round already in progress runs until its orb
		// is gone.
		while(enabled && orbCount < 5)
		{
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}
			yield return new WaitForSeconds(0.2f);
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}

			Transform targetTrans = spawnablePlatforms[Random.Range(0, spawnablePlatforms.Length)];
			float dist = (targetTrans.position - character.cachedTransform.position).sqrMagnitude;
			// Redraws one random platform per frame until it is at least minDistanceFromChar away;
			// comparing squared distances avoids a square root.
			while(dist < minDistanceFromChar * minDistanceFromChar)
			{
				targetTrans = spawnablePlatforms[Random.Range(0, spawnablePlatforms.Length)];
				dist = (targetTrans.position - character.cachedTransform.position).sqrMagnitude;
				yield return 0;
			}

			Orb newOrb = Instantiate(orbPrefab) as Orb;
			newOrb.name = "Orb";
			newOrb.cachedTransform.parent = cachedTransform.parent;
			// The platform's world x and y are used as a local position under this object's
			// parent, raised by 400 units, at z = -1.
			newOrb.cachedTransform.localPosition = new Vector3(targetTrans.position.x, targetTrans.position.y + 400f, -1f);
			newOrb.Reset();
			newOrb.isCollectable = true;
			newOrb.OrbCollectedEvent += OrbCollected;
			newOrb.OrbDisappearedEvent += OrbDisappeared;
			newOrb.StartDisappearTimer(disappearTime);
			// orbCount counts from 0, so the fifth orb is the one marked final.
			newOrb.isFinalOrb = (orbCount == 4);
			m_LastOrb = newOrb;
			orbIsGone = false;
			orbPointer.target = newOrb.cachedTransform;
			orbPointer.cachedSprite.color = new Color(orbPointer.cachedSprite.color.r, orbPointer.cachedSprite.color.g, orbPointer.cachedSprite.color.b, 1f);
			newOrb.disappearExtra = orbPointer.cachedSprite;
			orbCount++;

			while(!orbIsGone)
			{
				yield return 0;
			}
		}
		if(m_OrbsCollected > 0)
		{
			cachedGUI.ShowWellDoneMiniGame();
		}
		else
		{
			GameEnd();
			cachedGUI.ShowGameOverMiniGame();
		}
	}

	private void OrbCollected(Orb sender)
	{
		sender.StopDisappear(true);
		orbIsGone = true;
		m_OrbsCollected++;
	}
	private void OrbDisappeared(Orb sender)
	{
		orbIsGone = true;
		orbPointer.target = null;
		Destroy(sender.gameObject);
	}
}
