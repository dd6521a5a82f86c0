/*
 * Rotates a GameObject around z along an eased curve between two angles. Each frame only one of
 * Animate or FixedAnimate runs, chosen by m_FixedAnimate. That method advances or rewinds m_Time
 * by the frame delta and clamps it to the duration. It then feeds m_Time / m_Duration through
 * tk2dEasing.Ease and writes the result as Quaternion.Euler(0, 0, angle). Loop handling then
 * restarts, reverses or ends the run, and can arm a pause that later frames count down before
 * moving again. Reset and SetAnimationPercentage use the same easing to snap the rotation without
 * advancing time.
 */
using UnityEngine;

public class tk2dAnimRotate : tk2dAnimation
{
	/// <summary>
	/// Last angle written to the transform, in degrees; it is recomputed from m_Time on every
	/// write, so it only mirrors the current state.
	/// </summary>
	protected float m_AngleDegrees;
	/// <summary>
	/// x is the angle at time 0 and y the angle at m_Duration; the default sweeps one full turn.
	/// </summary>
	protected Vector2 m_AngleMinMax = new Vector2(0, 360);
	
	public override void CopyState(GameObject parent, tk2dAnimation other)
	{
		// Copying only works between instances of the same concrete type; otherwise the method
		// returns before base.CopyState, so Setup is not run either.
		if (other.GetType() != this.GetType()) return;
		base.CopyState(parent, other);

		tk2dAnimRotate rotate = (tk2dAnimRotate) other;
		this.m_AngleMinMax = rotate.m_AngleMinMax;
		this.m_AngleDegrees = rotate.m_AngleDegrees;
		// Applies the copied angle at once so the transform matches the source without waiting for
		// the next frame.
		this.m_CachedTransform.rotation = Quaternion.Euler(0f, 0f, m_AngleDegrees);
	}

	public override void Reset ()
	{
		base.Reset ();

		// base.Reset has just set m_Time to 0, so this evaluates the curve at progress 0, which is
		// the start angle for the curves in tk2dEasing.
		this.m_AngleDegrees = (tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_AngleMinMax.x, this.m_AngleMinMax.y, this.m_Time / this.m_Duration));
		this.m_CachedTransform.rotation = Quaternion.Euler(0f, 0f, m_AngleDegrees);
	
		// Re-arms the Start pause so a restarted run waits again; when several pauses match, the
		// last one in the array wins because each overwrites m_PauseTime.
		foreach (tk2dPause p in this.m_Pauses)
		{
			if (p.triggerEvent == TriggerEvent.Start) this.m_PauseTime = p.pauseDuration;
		}
	}

	public override void SetAnimationPercentage (float percentage)
	{
		base.SetAnimationPercentage (percentage);

		this.m_AngleDegrees = (tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_AngleMinMax.x, this.m_AngleMinMax.y, this.m_Time / this.m_Duration));
		this.m_CachedTransform.rotation = Quaternion.Euler(0f, 0f, m_AngleDegrees);
	}

	public override void Animate ()
	{
		// Returns early when disabled or when the fixed-step path owns this instance, so time
		// never advances twice per frame.
		if (!this.m_Enabled || this.m_FixedAnimate) return;
		// While a pause is pending, frames only count it down; base.Animate is not reached, so
		// Update callbacks do not fire either.
		if (this.m_PauseTime > 0f)
		{
			this.m_PauseTime -= Time.deltaTime;
			return;
		}
		base.Animate ();

		// Clamping makes the exact == checks below reliable: forward at m_Time 0.95, delta 0.1 and
		// duration 1 gives 1.05, clamped to 1, which equals m_Duration.
		this.m_Time = Mathf.Clamp((this.m_AnimateForward ? this.m_Time + Time.deltaTime : this.m_Time - Time.deltaTime), 0f, this.m_Duration);
		this.m_AngleDegrees = (tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_AngleMinMax.x, this.m_AngleMinMax.y, this.m_Time / this.m_Duration));
		this.m_CachedTransform.rotation = Quaternion.Euler(0f, 0f, m_AngleDegrees);
		switch (this.m_LoopType)
		{
			case LoopType.Reset:
				// Order matters here: OnLoop may count down the loops and complete the run, then
				// Reset restores time 0, forward direction, the start angle and any Start pause.
				if (this.m_Time == this.m_Duration)
				{
					this.m_Time = 0;
					this.OnLoop();
					this.Reset();
					foreach (tk2dPause p in this.m_Pauses)
					{
						// An OnLoop pause is set after Reset, so it overrides the Start pause that
						// Reset just set.
						if (p.triggerEvent == TriggerEvent.OnLoop) this.m_PauseTime = p.pauseDuration;
					}
				}
				break;
			case LoopType.Bounce:
				// Bounce reverses direction at whichever end the run has reached; the rotation
				// stays at that end and moves back on the next frame.
				if ((this.m_AnimateForward && this.m_Time == this.m_Duration) || (!this.m_AnimateForward && this.m_Time == 0))
				{
					this.m_AnimateForward = !this.m_AnimateForward;
					this.OnLoop();
					foreach (tk2dPause p in this.m_Pauses)
					{
						if (p.triggerEvent == TriggerEvent.OnLoop) this.m_PauseTime = p.pauseDuration;
					}
				}
				break;
			default:
				// Any other loop type plays once: the run disables itself and fires OnComplete.
				if (this.m_Time == this.m_Duration)
				{
					this.m_Enabled = false;
					this.OnComplete();
				}
				break;
	    }
	
		// Update pauses are re-armed after every frame that moved, so the motion advances in steps
		// separated by that pause.
		foreach (tk2dPause p in this.m_Pauses)
		{
			if (p.triggerEvent == TriggerEvent.Update) this.m_PauseTime = p.pauseDuration;
		}
	}

	public override void FixedAnimate ()
	{
		// Mirror of Animate for the fixed-step path; inside FixedUpdate, Unity's Time.deltaTime
		// returns the fixed timestep, so the same arithmetic applies.
		if (!this.m_Enabled || !this.m_FixedAnimate) return;
		if (this.m_PauseTime > 0f)
		{
			this.m_PauseTime -= Time.deltaTime;
			return;
		}
		base.FixedAnimate ();
	
		this.m_Time = Mathf.Clamp((this.m_AnimateForward ? this.m_Time + Time.deltaTime : this.m_Time - Time.deltaTime), 0f, this.m_Duration);
		this.m_AngleDegrees = (tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_AngleMinMax.x, this.m_AngleMinMax.y, this.m_Time / this.m_Duration));
		this.m_CachedTransform.rotation = Quaternion.Euler(0f, 0f, m_AngleDegrees);
		switch (this.m_LoopType)
		{
			case LoopType.Reset:
				if (this.m_Time == this.m_Duration)
				{
					this.m_Time = 0;
					this.OnLoop();
					this.Reset();
					foreach (tk2dPause p in this.m_Pauses)
					{
						if (p.triggerEvent == TriggerEvent.OnLoop) this.m_PauseTime = p.pauseDuration;
					}
				}
				break;
			case LoopType.Bounce:
				if ((this.m_AnimateForward && this.m_Time == this.m_Duration) || (!this.m_AnimateForward && this.m_Time == 0))
				{
					this.m_AnimateForward = !this.m_AnimateForward;
					this.OnLoop();
					foreach (tk2dPause p in this.m_Pauses)
					{
						if (p.triggerEvent == TriggerEvent.OnLoop) this.m_PauseTime = p.pauseDuration;
					}
				}
				break;
			default:
				if (this.m_Time == this.m_Duration)
				{
					this.m_Enabled = false;
					this.OnComplete();
				}
				break;
	    }
	
		// Only FixedUpdate pauses are re-armed on this path, just as Animate re-arms only Update
		// pauses.
		foreach (tk2dPause p in this.m_Pauses)
		{
			if (p.triggerEvent == TriggerEvent.FixedUpdate) this.m_PauseTime = p.pauseDuration;
		}
	}
}
