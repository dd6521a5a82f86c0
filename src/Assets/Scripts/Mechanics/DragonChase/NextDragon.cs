/*
 * Shows an off-screen marker for the next dragon ahead. Each frame coPointAtDragon scans the
 * dragons in array order and picks the first one whose local x lies beyond the screen width. It
 * shows the countdown digit for that dragon's slot, moves the marker to its height and scales the
 * arrow by its distance. When no dragon qualifies, both sprites are hidden.
 */
using UnityEngine;
using System.Collections;

public class NextDragon : MonoBehaviour
{
	private Transform m_Transform;
	private tk2dPositionOnScreen m_PosOnScreen;
	private tk2dSprite m_Number;
	private tk2dSprite m_Arrow;
	
	private bool m_IsPaused;

	public DragonController[] dragons;
	
	private void OnEnable()
	{
		StartCoroutine(coPointAtDragon());
	}
	
	public void Pause()
	{
		m_IsPaused = true;
	}
	
	public void Resume()
	{
		m_IsPaused = false;
	}
	
	private IEnumerator coPointAtDragon()
	{
		// The digits run backwards: dragons[0] shows 5 and dragons[4] shows 1, so at most five
		// dragons can be listed.
		int[] numberSpriteIDs = new int[]
		{
			cachedNumber.GetSpriteIdByName("5"),
			cachedNumber.GetSpriteIdByName("4"),
			cachedNumber.GetSpriteIdByName("3"),
			cachedNumber.GetSpriteIdByName("2"),
			cachedNumber.GetSpriteIdByName("1")
		};
		
		while (enabled)
		{
			while (m_IsPaused) yield return 0;

			Transform target = null;
			// The first match in array order wins, not the nearest dragon.
			for (int i = 0; i < dragons.Length; i++)
			{
				if (dragons[i].cachedTransform.localPosition.x > cachedPosOnScreen.cachedScreenWidth)
				{
					target = dragons[i].cachedTransform;
					cachedNumber.spriteId = numberSpriteIDs[i];
					break;
				}
			}
			
			if (target != null)
			{
				// The arrow scale shrinks as the world x distance grows, divided by 1500, and is
				// clamped to 0.3..1. A dragon 600 away gives 0.6; 1200 away gives 0.2, which
				// clamps to 0.3.
				float xDist = 1f - ((target.position.x - cachedTransform.position.x) / 1500);
				xDist = xDist < 0.3f ? 0.3f : xDist > 1f ? 1f : xDist;
				cachedArrow.cachedTransform.localScale = new Vector3(xDist, xDist, xDist);
				
				cachedArrow.cachedRenderer.enabled = true;
				cachedNumber.cachedRenderer.enabled = true;
				
				cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x,
				                                       target.localPosition.y,
				                                       cachedTransform.localPosition.z);
			}
			else
			{
				cachedArrow.cachedRenderer.enabled = false;
				cachedNumber.cachedRenderer.enabled = false;
			}
			
			yield return 0;
		}
	}
	
	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}
	
	public tk2dPositionOnScreen cachedPosOnScreen
	{
		get
		{
			if (m_PosOnScreen == null)
			{
				m_PosOnScreen = GetComponent<tk2dPositionOnScreen>();
			}
			return m_PosOnScreen;
		}
	}
	
	public tk2dSprite cachedNumber
	{
		get
		{
			if (m_Number == null)
			{
				m_Number = cachedTransform.FindChild("Number").GetComponent<tk2dSprite>();
			}
			return m_Number;
		}
	}
	
	public tk2dSprite cachedArrow
	{
		get
		{
			if (m_Arrow == null)
			{
				m_Arrow = cachedTransform.FindChild("Arrow").GetComponent<tk2dSprite>();
			}
			return m_Arrow;
		}
	}
}
