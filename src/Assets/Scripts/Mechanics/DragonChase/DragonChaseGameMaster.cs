/*
 * Runs a timed tap-to-fly minigame. On enable it wires the GUI buttons, the timer, the dragon
 * controller and every active child orb to handlers here, then plays an intro that fades the
 * welcome text out and a start-tapping prompt in. The first tap while that prompt is shown starts
 * the timer and the other gameplay objects. After that, Update counts time without a tap and shows
 * a keep-tapping prompt after three seconds, which the next tap fades out. Pause and resume fan
 * out to the same five components, and play stops when the final orb is collected or the timer
 * runs out.
 */
using UnityEngine;
using System.Collections;

public class DragonChaseGameMaster : MiniGameMaster 
{
	/// <summary>
	/// Each cached property looks up a named child on first access and stores its component, so the
	/// child must exist under this object with that exact name.
	/// </summary>
	private DragonController m_CharController;
	public DragonController cachedCharController 
	{
		get 
		{
			if(m_CharController == null)
				m_CharController = cachedTransform.FindChild("RichieDragon").GetComponent<DragonController>();
			return m_CharController;
		}
	}
	
	private MovementManager m_MovementManager;
	public MovementManager cachedMovementManager 
	{
		get 
		{
			if(m_MovementManager == null)
				m_MovementManager = cachedTransform.FindChild("MainObjects").GetComponent<MovementManager>();
			return m_MovementManager;
		}
	}
	
	private Timer m_Timer;
	public Timer cachedTimer 
	{
		get 
		{
			if(m_Timer == null)
				m_Timer = cachedTransform.FindChild("Timer").GetComponent<Timer>();
			return m_Timer;
		}
	}
	
	private tk2dTextMesh m_WelcomeText;
	public tk2dTextMesh cachedWelcomeText
	{
		get
		{
			if(m_WelcomeText == null)
				m_WelcomeText = cachedTransform.FindChild("WelcomeText").GetComponent<tk2dTextMesh>();
			return m_WelcomeText;
		}
	}
	
	private FourVertexGradient m_WelcomeFade;
	public FourVertexGradient cachedWelcomeFade
	{
		get
		{
			if(m_WelcomeFade == null)
				m_WelcomeFade = cachedWelcomeText.cachedTransform.FindChild("Fade").GetComponent<FourVertexGradient>();
			return m_WelcomeFade;
		}
	}
	
	private tk2dSprite m_StartTapping;
	public tk2dSprite cachedStartTapping
	{
		get
		{
			if(m_StartTapping == null)
				m_StartTapping = cachedTransform.FindChild("StartTapping").GetComponent<tk2dSprite>();
			return m_StartTapping;
		}
	}
	
	private tk2dSprite m_KeepTapping;
	public tk2dSprite cachedKeepTapping
	{
		get
		{
			if(m_KeepTapping == null)
				m_KeepTapping = cachedTransform.FindChild("KeepTapping").GetComponent<tk2dSprite>();
			return m_KeepTapping;
		}
	}
	
	private SpeedLineManager m_SpeedLineManager;
	public SpeedLineManager cachedSpeedLineManager
	{
		get
		{
			if(m_SpeedLineManager == null)
				m_SpeedLineManager = cachedTransform.FindChild("SpeedLines").GetComponent<SpeedLineManager>();
			return m_SpeedLineManager;
		}
	}
	
	private NextDragon m_NextDragon;
	public NextDragon cachedNextDragon
	{
		get
		{
			if(m_NextDragon == null)
				m_NextDragon = cachedTransform.FindChild("NextDragon").GetComponent<NextDragon>();
			return m_NextDragon;
		}
	}
	
	private bool m_StartTappingIsVisible = false;
	private bool m_KeepTappingIsVisible = false;
	/// <summary>
	/// These two flags let coHideKeepTapping interrupt a running coShowKeepTapping and wait for it
	/// to stop.
	/// </summary>
	private bool m_CancelShowKeepTapping = false;
	private bool m_AnimInKeepTapping = false;
	
	/// <summary>
	/// Resolved in OnEnable; Tick swaps the timer sprite between these two IDs.
	/// </summary>
	private int blueSpriteID = -1;
	private int redSpriteID = -1;
	
	/// <summary>
	/// Reset by every tap and grown in Update; passing three seconds triggers the keep-tapping
	/// prompt.
	/// </summary>
	private float m_TimeSinceLastTap = 0f;
	private int m_OrbsCollected = 0;

	/// <summary>
	/// Set by the final orb so that TimerEnded does not also show the game-over screen.
	/// </summary>
	[HideInInspector]
	public bool wellDone = false;
	
	public override void OnEnable()
	{
		blueSpriteID = cachedTimer.cachedSlicedSprite.GetSpriteIdByName("Button-slice-lo");
		redSpriteID = cachedTimer.cachedSlicedSprite.GetSpriteIdByName("Timer-hi");

		cachedGUI.cachedPauseButton.ButtonPressedEvent += GamePaused;
		cachedGUI.cachedTransform.FindChild("PauseMenus/Pause/PauseBox/ResumeButton").GetComponent<tk2dButton>().ButtonPressedEvent += GameResumed;
		
		// The right button steers the dragon up and the left button steers it down, on both press
		// and release.
		cachedGUI.cachedRightButton.ButtonDownEvent += cachedCharController.UpIsDown;
		cachedGUI.cachedRightButton.ButtonUpEvent += cachedCharController.UpReleased;
		cachedGUI.cachedLeftButton.ButtonDownEvent += cachedCharController.DownIsDown;
		cachedGUI.cachedLeftButton.ButtonUpEvent += cachedCharController.DownReleased;
		cachedTimer.TimerEnded += TimerEnded;
		cachedTimer.Tick += Tick;
		
		cachedCharController.ScreenTapped += ScreenTapped;
		cachedCharController.SpeedChanged += cachedSpeedLineManager.SpeedChanged;

		// Orbs are subscribed once here, so orbs added later are not counted.
		Orb[] allOrbs = GetComponentsInChildren<Orb>();
		foreach(Orb o in allOrbs)
		{
			o.OrbCollectedEvent += OrbCollected;
		}

		// The intro coroutine is started before the base class enable runs.
		StartCoroutine(coAnimIn());
		base.OnEnable();
	}
	
	private void OrbCollected(Orb sender)
	{
		m_OrbsCollected++;
		// Every orb adds to the count, but only the orb flagged as final ends the game with a win.
		if(m_OrbsCollected > 0  && sender.isFinalOrb)
		{
			wellDone = true;
			// GamePaused ignores its sender, so passing null freezes all five components.
			GamePaused(null);
			cachedGUI.ShowWellDoneMiniGame();
		}
	}
	
	private IEnumerator coAnimIn()
	{
		// The welcome text stays for four seconds before its half-second fade.
		yield return new WaitForSeconds(4);
		
		float t = 0f;
		float duration = 0.5f;
		while(t < duration)
		{
			t += Time.deltaTime;
			// Clamping makes the last frame use a ratio of exactly 1, leaving alpha at its target.
			if(t > duration) t = duration;
			
			// The time is added before this wait, so the frame that is paused still counts toward
			// the fade.
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}
			
			cachedWelcomeText.color = new Color(cachedWelcomeText.color.r, cachedWelcomeText.color.g, cachedWelcomeText.color.b, tk2dEasing.Ease(1f, 0f, t/duration));
			cachedWelcomeText.Commit();
			
			cachedWelcomeFade.color = new Color(cachedWelcomeFade.color.r, cachedWelcomeFade.color.g, cachedWelcomeFade.color.b, tk2dEasing.Ease(0.5f, 0f, t/duration));
			
			yield return 0;
		}
		
		// The pause button only works once the welcome text is gone.
		cachedGUI.cachedPauseButton.enabled = true;
		cachedWelcomeText.cachedRenderer.enabled = false;
		cachedWelcomeFade.cachedRenderer.enabled = false;
		
		// Show Start Tapping
		cachedStartTapping.color = new Color(cachedStartTapping.color.r, cachedStartTapping.color.g, cachedStartTapping.color.b, 0f);
		cachedStartTapping.cachedRenderer.enabled = true;
		
		t = 0f;
		duration = 0.5f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration) t = duration;
			
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}
			
			cachedStartTapping.color = new Color(cachedStartTapping.color.r, cachedStartTapping.color.g, cachedStartTapping.color.b, tk2dEasing.Ease(0f, 1f, t/duration));
			yield return 0;
		}
		
		// The flag is set only after the fade-in ends, so taps during the intro do not start the
		// timer.
		m_StartTappingIsVisible = true;
		cachedCharController.enabled = true;
	}
	
	private IEnumerator coHideStartTapping()
	{
		// Cleared at once so further taps neither restart the gameplay objects nor start another
		// hide.
		m_StartTappingIsVisible = false;
		float t = 0f;
		float duration = 0.5f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration) t = duration;
			
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}
			
			cachedStartTapping.color = new Color(cachedStartTapping.color.r, cachedStartTapping.color.g, cachedStartTapping.color.b, tk2dEasing.Ease(1f, 0f, t/duration));
			yield return 0;
		}
		
		cachedStartTapping.cachedRenderer.enabled = false;
	}
	
	private IEnumerator coShowKeepTapping()
	{
		m_KeepTappingIsVisible = true;
		m_AnimInKeepTapping = true;
		
		// A hidden prompt starts from alpha 0; a visible one continues from its current alpha, for
		// example after an interrupted hide.
		if(!cachedKeepTapping.cachedRenderer.enabled)
		{
			cachedKeepTapping.color = new Color(cachedKeepTapping.color.r, cachedKeepTapping.color.g, cachedKeepTapping.color.b, 0f);
		}
		
		cachedKeepTapping.cachedRenderer.enabled = true;
		float startAlpha = cachedKeepTapping.color.a;
		
		float t = 0f;
		// The duration scales with the missing alpha: from 0 it takes 0.5 s, from 0.6 it takes 0.2
		// s, and from 1 the loop is skipped.
		float duration = (1f - startAlpha) / 2f;
		while(t < duration && !m_CancelShowKeepTapping)
		{
			t += Time.deltaTime;
			if(t > duration) t = duration;
			
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}
			
			cachedKeepTapping.color = new Color(cachedKeepTapping.color.r, cachedKeepTapping.color.g, cachedKeepTapping.color.b, tk2dEasing.Ease(startAlpha, 1f, t/duration));
			yield return 0;
		}
		
		m_AnimInKeepTapping = false;
		// Clearing the cancel flag releases the hide coroutine waiting on it.
		m_CancelShowKeepTapping = false;
	}
	
	private IEnumerator coHideKeepTapping()
	{
		// Cancelling is only requested while the show coroutine is animating; otherwise the
		// fade-out starts at once.
		m_CancelShowKeepTapping = m_AnimInKeepTapping;
		while(m_CancelShowKeepTapping)
		{
			yield return 0;
		}

		float startAlpha = cachedKeepTapping.color.a;
		
		float t = 0f;
		// For example, alpha 1 fades out in 0.5 s and alpha 0.4 in 0.2 s.
		float duration = startAlpha / 2f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration) t = duration;
			
			while(cachedGUI.isPaused)
			{
				yield return 0;
			}
			
			cachedKeepTapping.color = new Color(cachedKeepTapping.color.r, cachedKeepTapping.color.g, cachedKeepTapping.color.b, tk2dEasing.Ease(startAlpha, 0f, t/duration));
			yield return 0;
		}
		
		cachedKeepTapping.cachedRenderer.enabled = false;
		// Cleared only after the fade ends, so Update does not resume counting until the prompt is
		// gone.
		m_KeepTappingIsVisible = false;
	}
	
	public void ScreenTapped(DragonController dragonController)
	{
		// Only the first tap after the intro enables the timer, the next-dragon display and the
		// steering buttons.
		if(m_StartTappingIsVisible)
		{
			cachedTimer.enabled = true;
			cachedNextDragon.enabled = true;
			cachedGUI.cachedRightButton.enabled = true;
			cachedGUI.cachedLeftButton.enabled = true;
			StartCoroutine(coHideStartTapping());
		}
		
		m_TimeSinceLastTap = 0f;
		if(m_KeepTappingIsVisible)
		{
			StartCoroutine(coHideKeepTapping());
		}
	}
	
	public void GamePaused(tk2dButton sender)
	{
		cachedCharController.Pause();
		cachedTimer.Pause();
		cachedMovementManager.Pause();
		cachedSpeedLineManager.Pause();
		cachedNextDragon.Pause();
	}
	
	public void GameResumed(tk2dButton sender)
	{
		cachedCharController.Resume();
		cachedTimer.Resume();
		cachedMovementManager.Resume();
		cachedSpeedLineManager.Resume();
		cachedNextDragon.Resume();
	}

	public void Tick(Timer sender)
	{
		// In the last ten seconds, each tick swaps the sprite and plays a warning. Any ID other
		// than blue becomes blue, so blue always comes first.
		if(sender.seconds <= 10)
		{
			cachedTimer.cachedSlicedSprite.spriteId = cachedTimer.cachedSlicedSprite.spriteId == blueSpriteID ? redSpriteID : blueSpriteID;
			// Both borders are set for whichever sprite is now shown before the vertices are
			// rebuilt.
			cachedTimer.cachedSlicedSprite.borderLeft  = cachedTimer.cachedSlicedSprite.borderRight = cachedTimer.cachedSlicedSprite.spriteId == blueSpriteID ? 0.44247788f : 0.2512563f;
			cachedTimer.cachedSlicedSprite.UpdateVerts();
			if(SoundManager.Current != null)
				SoundManager.Current.PlaySound(cachedGUI.cachedSoundBox.GetSoundForKey("TimerLow"));
		}
	}
	
	public void TimerEnded(Timer sender)
	{
		// Dragon input is turned off and everything is frozen, whether or not the player has won.
		cachedCharController.enabled = false;
		GamePaused(null);
		
		if(!wellDone)
			cachedGUI.ShowGameOverMiniGame();
			
		// Disabling this component stops Update, so the idle prompt can't appear after the end.
		enabled = false;
	}

	private void Update()
	{
		// Idle time is counted only once play has started (the timer is enabled), while not paused
		// and while the prompt is not shown.
		if(cachedTimer.enabled && !cachedGUI.isPaused & !m_KeepTappingIsVisible)
		{
			m_TimeSinceLastTap += Time.deltaTime;
			if(m_TimeSinceLastTap > 3f)
			{
				// coShowKeepTapping sets the visible flag before its first yield, so this branch
				// does not fire again on the next frame.
				m_TimeSinceLastTap = 0f;
				StartCoroutine(coShowKeepTapping());
			}
		}
	}
}
