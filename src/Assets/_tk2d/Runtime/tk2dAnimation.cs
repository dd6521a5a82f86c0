/*
 * Holds the shared state and event plumbing for the eased animations. tk2dAnimation keeps time,
 * duration, loop and easing settings, plus components cached from the GameObject passed to Setup.
 * Each lifecycle method fires the callbacks registered for that event, and subclasses call these
 * base methods from their overrides. tk2dAnimationCallback routes an event to a SendMessage on the
 * animation's own object, a SendMessage on another object, or a method on another animation.
 * tk2dPause supplies a fixed or random duration that the animations copy into m_PauseTime.
 */
using UnityEngine;

/// <summary>
/// One registered reaction to an animation event; the constructor used decides which of its three
/// targets applies.
/// </summary>
public class tk2dAnimationCallback
{
	private TriggerEvent m_TriggerEvent;
	private bool m_TargetSelf;
	private GameObject m_TargetGameObject;
	private string m_MessageName;
	private tk2dAnimation m_TargetAnimation;
	/// <summary>
	/// Which method to invoke on m_TargetAnimation; m_TriggerEvent, by contrast, decides when this
	/// callback fires.
	/// </summary>
	private TriggerEvent m_Trigger;
	
	public tk2dAnimationCallback(TriggerEvent triggerEvent, string messageName)
	{
		this.m_TriggerEvent = triggerEvent;
		this.m_TargetSelf = true;
		this.m_MessageName = messageName;
	}
	
	public tk2dAnimationCallback(TriggerEvent triggerEvent, tk2dAnimation target, TriggerEvent trigger)
	{
		this.m_TriggerEvent = triggerEvent;
		this.m_TargetAnimation = target;
		this.m_Trigger = trigger;
	}
	
	public tk2dAnimationCallback(TriggerEvent triggerEvent, GameObject target, string messageName)
	{
		this.m_TriggerEvent = triggerEvent;
		this.m_TargetGameObject = target;
		this.m_MessageName = messageName;
	}
	
	public void Trigger(tk2dAnimation sender)
	{
		if (this.m_TargetSelf)
		{
			// Sends the message to the sending animation's GameObject, so one callback can serve
			// whichever animation triggers it.
			sender.cachedGameObject.SendMessage(this.m_MessageName);
		}
		else if (this.m_TargetGameObject)
		{
			this.m_TargetGameObject.SendMessage(this.m_MessageName);
		}
		else if (this.m_TargetAnimation != null)
		{
			switch (this.m_Trigger)
			{
				// Trigger values without a case below do nothing.
				default : break;
				case TriggerEvent.Start: this.m_TargetAnimation.Start(); break;
				case TriggerEvent.Stop: this.m_TargetAnimation.Stop(); break;
				case TriggerEvent.Reset: this.m_TargetAnimation.Reset(); break;
				case TriggerEvent.Pause: this.m_TargetAnimation.Pause(); break;
				case TriggerEvent.Resume: this.m_TargetAnimation.Resume(); break;
				case TriggerEvent.OnEnable: this.m_TargetAnimation.OnEnable(); break;
				case TriggerEvent.OnDisable: this.m_TargetAnimation.OnDisable(); break;
				// Calls the target's Animate directly; the subclass overrides still apply their
				// own enabled, fixed-step and pause checks.
				case TriggerEvent.Update: this.m_TargetAnimation.Animate(); break;
				case TriggerEvent.FixedUpdate: this.m_TargetAnimation.FixedAnimate(); break;
				case TriggerEvent.OnLoop: this.m_TargetAnimation.OnLoop(); break;
				case TriggerEvent.OnComplete: this.m_TargetAnimation.OnComplete(); break;
			}
		}
	}
	
	public TriggerEvent triggerEvent
	{
		get { return this.m_TriggerEvent; }
	}
}

/// <summary>
/// A pause length tied to a trigger event; animations read pauseDuration when that event occurs.
/// </summary>
public class tk2dPause
{
	private TriggerEvent m_Trigger;
	private Vector2 m_PauseMinMax = Vector2.zero;
	
	public tk2dPause(TriggerEvent trigger, float duration)
	{
		this.m_Trigger = trigger;
		// A single duration is stored as min = max, so pauseDuration returns it exactly, without
		// randomness.
		this.m_PauseMinMax = new Vector2(duration, duration);
	}
	
	public tk2dPause(TriggerEvent trigger, float min, float max)
	{
		this.m_Trigger = trigger;
		this.m_PauseMinMax = new Vector2(min, max);
	}
	
	public float pauseDuration
	{
		// Draws a fresh value on every read: with min 0.5 and max 1.5, each loop can pause for a
		// different length.
		get { return m_PauseMinMax.x == m_PauseMinMax.y ? m_PauseMinMax.x : UnityEngine.Random.Range(m_PauseMinMax.x, m_PauseMinMax.y); }
	}
	
	public TriggerEvent triggerEvent
	{
		get { return this.m_Trigger; }
	}
}

public abstract class tk2dAnimation
{
	protected GameObject m_CachedGameObject;
	protected Transform m_CachedTransform;
	protected Renderer m_CachedRenderer;
	protected Collider m_CachedCollider;
	protected tk2dSprite m_CachedSprite;
	
	/// <summary>
	/// Selects the driving path: true means only FixedAnimate advances this animation, false means
	/// only Animate does.
	/// </summary>
	protected bool m_FixedAnimate;
	/// <summary>
	/// Elapsed seconds within the current run, kept between 0 and m_Duration by the subclasses'
	/// clamp.
	/// </summary>
	protected float m_Time;
	protected bool m_RandomiseDuration;
	protected float m_Duration;
	protected Vector2 m_DurationMinMax = Vector2.zero;
	protected bool m_RandomiseStart;
	protected float m_PercentageComplete;
	protected LoopType m_LoopType;
	protected EasingType m_EasingType;
	protected bool m_AnimateForward = true;
	/// <summary>
	/// Loop limit; OnLoop only counts when it is above 0, so the default -1 loops forever.
	/// </summary>
	protected int m_LoopCount = -1;
	protected int m_LoopsRemaining = -1;
	protected EasingDirection m_EasingDirection = EasingDirection.In;
	protected tk2dAnimationCallback[] m_Callbacks = new tk2dAnimationCallback[0];
	/// <summary>
	/// Seconds of pause still to wait; subclasses make no progress while it is above 0.
	/// </summary>
	protected float m_PauseTime;
	protected tk2dPause[] m_Pauses = new tk2dPause[0];
	/// <summary>
	/// Cleared by Pause, by a play-once run reaching its end, or by running out of loops; the
	/// handler skips disabled animations.
	/// </summary>
	protected bool m_Enabled = true;
	
	protected tk2dAnimation() {}
	
	public virtual void Setup(GameObject parent)
	{
		this.SetupComponents(parent);
	}
	
	private void SetupComponents(GameObject parent)
	{
		// Caches the parent and its components once. A component the object lacks is cached as
		// null, so subclasses that use it need the object to have it.
		this.m_CachedGameObject = parent;
		this.m_CachedTransform = parent.transform;
		this.m_CachedRenderer = parent.renderer;
		this.m_CachedCollider = parent.collider;
		this.m_CachedSprite = parent.GetComponent<tk2dSprite>();
	}
	
	public virtual void CopyState(GameObject parent, tk2dAnimation other)
	{
		// Binds this instance to the new parent before copying. Only time and loop settings are
		// copied here; duration, easing, callbacks and pauses stay as they were.
		this.Setup(parent);
		
		this.m_Time = other.m_Time;
		this.m_LoopType = other.m_LoopType;
		this.m_LoopCount = other.m_LoopCount;
		this.m_LoopsRemaining = other.m_LoopsRemaining;
	}

	public virtual void Start()
	{
		// Start callbacks fire first, then the Start pause is armed, then the loop budget is
		// refilled from m_LoopCount.
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.Start) c.Trigger(this);
		}
		foreach (tk2dPause p in this.m_Pauses)
		{
			if (p.triggerEvent == TriggerEvent.Start) this.m_PauseTime = p.pauseDuration;
		}
		this.m_LoopsRemaining = m_LoopCount;
	}

	public virtual void Stop()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.Stop) c.Trigger(this);
		}
	}

	public virtual void Reset()
	{
		// Reset callbacks fire before time is cleared, so they still see the old m_Time and
		// direction.
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.Reset) c.Trigger(this);
		}
		this.m_Time = 0;
		this.m_AnimateForward = true;
	}

	public virtual void Pause()
	{
		// Disabling comes before the callbacks, so a Pause callback already sees the animation as
		// disabled.
		this.m_Enabled = false;
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.Pause) c.Trigger(this);
		}
	}

	public virtual void Resume()
	{
		this.m_Enabled = true;
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.Resume) c.Trigger(this);
		}
	}

	public virtual void OnEnable()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.OnEnable) c.Trigger(this);
		}
	}

	public virtual void OnDisable()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.OnDisable) c.Trigger(this);
		}
	}

	public virtual void SetAnimationPercentage(float percentage)
	{
		// Not clamped: duration 2 and percentage 0.5 give m_Time 1, but percentage 1.5 would give
		// 3.
		this.m_Time = this.m_Duration * percentage;
	}

	public virtual void Animate()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.Update) c.Trigger(this);
		}
	}

	public virtual void FixedAnimate()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.FixedUpdate) c.Trigger(this);
		}
	}

	public virtual void OnLoop()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.OnLoop) c.Trigger(this);
		}
		// With m_LoopCount 2, Start sets the remaining count to 2. The first OnLoop leaves 1, the
		// second 0, and the third goes below zero, so it disables the run and fires OnComplete.
		if (m_LoopCount > 0)
		{
			m_LoopsRemaining--;
			if (m_LoopsRemaining < 0) { m_Enabled = false; OnComplete(); }
		}
	}

	public virtual void OnComplete()
	{
		foreach (tk2dAnimationCallback c in this.m_Callbacks)
		{
			if (c.triggerEvent == TriggerEvent.OnComplete) c.Trigger(this);
		}
	}
	
	public GameObject cachedGameObject
	{
		get { return this.m_CachedGameObject; }
	}
	
	public Transform cachedTransform
	{
		get { return this.m_CachedTransform; }
	}
	
	public Renderer cachedRenderer
	{
		get { return this.m_CachedRenderer; }
	}
	
	public Collider cachedCollider
	{
		get { return this.m_CachedCollider; }
	}
	
	public tk2dSprite cachedSprite
	{
		get { return this.m_CachedSprite; }
	}
	
	/// <summary>
	/// Read by tk2dAnimationHandler each frame; setting it is the same as calling Pause or Resume,
	/// only without the callbacks.
	/// </summary>
	public bool enabled
	{
		get { return m_Enabled; }
		set { m_Enabled = value; }
	}
}
