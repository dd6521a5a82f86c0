/*
 * Counts a whole number of seconds down, one step per millisecondsPerTick, starting a countdown
 * coroutine each time the component is enabled. Each step updates a child text mesh and raises
 * Tick, and when the countdown stops TimerEnded is raised. Pause and Resume only set a flag that
 * the coroutine polls.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
	private Transform m_Transform = null;
	private tk2dTextMesh m_Timer = null;
	private tk2dSprite m_Sprite = null;
	private tk2dSlicedSprite m_SlicedSprite = null;
	public int seconds = 90;
	public int millisecondsPerTick = 1000;
	
	[HideInInspector]
	public bool isPaused = false;
	private bool m_CheckedSprite = false;
	private bool m_CheckedSlicedSprite = false;
	
	public delegate void TimerDelegate(Timer sender);
	public event TimerDelegate TimerEnded;
	public event TimerDelegate Tick;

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
	
	public tk2dTextMesh cachedTimer
	{
		get
		{
			if (m_Timer == null)
			{
				m_Timer = cachedTransform.GetComponentInChildren<tk2dTextMesh>();
			}
			return m_Timer;
		}
	}
	
	public tk2dSprite cachedSprite
	{
		get
		{
			// The checked flag makes GetComponent run at most once, so a missing sprite stays null
			// without repeated lookups.
			if (m_CheckedSprite == false && m_Sprite == null)
			{
				m_CheckedSprite = true;
				m_Sprite = GetComponent<tk2dSprite>();
			}
			return m_Sprite;
		}
	}
	
	public tk2dSlicedSprite cachedSlicedSprite
	{
		get
		{
			if (m_CheckedSlicedSprite == false && m_SlicedSprite == null)
			{
				m_CheckedSlicedSprite = true;
				m_SlicedSprite = GetComponent<tk2dSlicedSprite>();
			}
			return m_SlicedSprite;
		}
	}

	void OnEnable()
	{
		StartCoroutine(coCountdown());
	}

	IEnumerator coCountdown()
	{
		// The loop exits when seconds hits zero or the component is disabled, and either way
		// TimerEnded fires afterwards.
		while (seconds > 0 && enabled)
		{
			while(isPaused)
			{
				yield return 0;
			}
			// Dividing by 1000.0f keeps fractions, so 500 gives a half-second step. A pause during
			// this wait lets it finish, and the next check holds the decrement until resume.
			yield return new WaitForSeconds(millisecondsPerTick/1000.0f);
			while(isPaused)
			{
				yield return 0;
			}
			--seconds;
			
			cachedTimer.text = ""+seconds;
			cachedTimer.Commit();

			if (Tick != null)
			{
				Tick(this);
			}
		}
		
		if (TimerEnded != null)
		{
			TimerEnded(this);
		}
	}
	
	public void Pause()
	{
		isPaused = true;
	}
	
	public void Resume()
	{
		isPaused = false;
	}
}
