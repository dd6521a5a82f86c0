/*
 * Runs a timed cheese maze round. Enabling the object wires up several handlers: orb collection,
 * the pause and resume buttons, and the countdown's tick and end events. It then turns on the
 * player controller and the timer. Collecting orbs raises the score, and the final orb freezes the
 * player, pauses the timer and shows the well-done panel. Timer ticks drive the low-time sound
 * and, at five seconds left, a coroutine that slides the time mouse down. Running out of time
 * freezes the player and shows game over, while pause and resume toggle the controller and the
 * timer together.
 */
using UnityEngine;
using System.Collections;

public class CheeseMazeGameMaster : MiniGameMaster
{
	private CheeseMazeCharController m_CharController = null;
	private Timer m_Timer = null;
	private CustomGUI m_GUI = null;
	private tk2dSprite m_TimeMouse = null;
	private tk2dTextMesh m_ScoreTextNum;
	private tk2dTextMesh m_ScoreTextNumWellDone;
	
	/// <summary>
	/// Counts orbs collected over this object's life, since OnEnable does not reset it.
	/// </summary>
	private int m_NumberCollected = 0;

	/// <summary>
	/// Found under the Player child on first access and kept for later calls.
	/// </summary>
	public CheeseMazeCharController cachedCharController
	{
		get
		{
			if (m_CharController == null)
			{
				m_CharController = cachedTransform.FindChild("CheeseMazeMovableObjects/Player").GetComponent<CheeseMazeCharController>();
			}
			return m_CharController;
		}
	}
	
	public tk2dSprite cachedTimeMouse
	{
		get
		{
			if (m_TimeMouse == null)
			{
				m_TimeMouse = cachedTransform.Find("CheeseMazeMovableObjects/UI/Time/TimeMouse").GetComponent<tk2dSprite>();
			}
			return m_TimeMouse;
		}
	}

	public Timer cachedTimer
	{
		get
		{
			if (m_Timer == null)
			{
				m_Timer = cachedTransform.FindChild("CheeseMazeMovableObjects/UI").GetComponent<Timer>();
			}
			return m_Timer;
		}
	}
	
	public CustomGUI cachedGUI
	{
		get
		{
			if (m_GUI == null)
			{
				m_GUI = cachedTransform.FindChild("CheeseMazeMovableObjects/GUI").GetComponent<CustomGUI>();
			}
			return m_GUI;
		}
	}

	public tk2dTextMesh cachedScoreTextNumWellDone
	{
		get
		{
			if (m_ScoreTextNumWellDone == null)
			{
				m_ScoreTextNumWellDone = cachedTransform.Find("CheeseMazeMovableObjects/GUI/PauseMenus/MinigameWellDone/WellDoneBox/ScoreNumText").GetComponent<tk2dTextMesh>();
			}
			return m_ScoreTextNumWellDone;
		}
	}

	public override void OnEnable ()
	{
		Orb[] orbs = GetComponentsInChildren<Orb>();
		foreach (Orb orb in orbs)
		{
			orb.OrbCollectedEvent += OrbCollected;
		}
		cachedCharController.enabled = true;
		cachedTimer.enabled = true;
		cachedGUI.cachedPauseButton.ButtonPressedEvent += GamePaused;
		
		
		cachedGUI.cachedTransform.FindChild("PauseMenus/Pause/PauseBox/ResumeButton").GetComponent<tk2dButton>().ButtonPressedEvent += GameResumed;
		
		cachedTimer.TimerEnded += TimerEnded;
		cachedTimer.Tick += Tick;
		
		base.OnEnable();
	}
	
	void OrbCollected(Orb orb)
	{
		m_NumberCollected++;
		
		// Each orb is worth 1000, so after three orbs the score is 3000.
		cachedGUI.scoreForCurrentScene = m_NumberCollected * 1000;
		
		if (orb.isFinalOrb)
		{
			cachedCharController.enabled = false;
			
			cachedTimer.Pause();
			cachedGUI.ShowWellDoneMiniGame();
		}
	}

	//---------------------------------------------------------------------------------
	//-------------------------------------------------------------------- MOUSE TIMER
	//---------------------------------------------------------------------------------
	public IEnumerator coLowerMouse()
	{
		float t = 0.0f;
		float duration = 5.0f;
		
		while (t < duration)
		{
			t += Time.deltaTime;
            // Clamping t makes the last step land exactly on -300, the end of the ease that starts
            // at -135.
            if (t > duration) { t = duration; }

            // While the GUI is paused the mouse holds still, and the frame time already added to t
            // is kept.
            while(cachedGUI.isPaused)
            {
                yield return 0;
            }

			cachedTimeMouse.cachedTransform.localPosition = new Vector3(cachedTimeMouse.cachedTransform.localPosition.x, tk2dEasing.Ease(-135, -300, t/duration), cachedTimeMouse.cachedTransform.localPosition.z);
			yield return 0;
		}
	}
	
	
	public void GamePaused(tk2dButton sender)
    {
		cachedCharController.enabled = false;
		
		cachedTimer.Pause();
    }
	
	public void GameResumed(tk2dButton sender)
    {
		cachedCharController.enabled = true;
		
		cachedTimer.Resume();
	}
	
	public void Tick(Timer sender)
	{
		// Runs once, on the tick where five seconds remain, so the five-second slide spans the
		// rest of the countdown.
		if (sender.seconds == 5)
		{
			StartCoroutine(coLowerMouse());
		}
		
		// Plays on every tick from nine seconds down to zero.
		if (sender.seconds < 10 && SoundManager.Current != null)
		{
			SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("TimerLow"));
		}
	}
	
	public void TimerEnded(Timer sender)
	{
		cachedCharController.enabled = false;

		cachedGUI.ShowGameOverMiniGame();
	}
	
	private void PlayAgainPressed()
	{
	}
}
