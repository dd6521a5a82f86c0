/*
 * Scales a GameObject's local scale from m_FromScale to m_ToScale along an eased curve, per axis.
 * It follows the same frame cycle as the rotation animation. Animate or FixedAnimate steps and
 * clamps m_Time, eases each axis by m_Time / m_Duration, then applies the Reset, Bounce or
 * play-once loop rules and any pauses. An axis whose from and to values are equal is copied as is
 * rather than eased. Reset snaps straight to the from scale instead of evaluating the curve.
 */
using UnityEngine;

public class tk2dAnimScale : tk2dAnimation
{
	/// <summary>
	/// Both ends default to zero, so an animation left unconfigured collapses the object to zero
	/// scale.
	/// </summary>
	protected Vector3 m_FromScale = Vector3.zero;
	protected Vector3 m_ToScale = Vector3.zero;
	
	public override void CopyState(GameObject parent, tk2dAnimation other)
	{
	// Copying only works between instances of the same concrete type; on a mismatch nothing at all
	// is copied.
	if (other.GetType() != this.GetType()) return;
		base.CopyState(parent, other);
	
		tk2dAnimScale scale = (tk2dAnimScale) other;
		this.m_FromScale = scale.m_FromScale;
		this.m_ToScale = scale.m_ToScale;
		// Takes the source's current scale as it is on screen instead of recomputing it from the
		// copied time.
		this.m_CachedTransform.localScale = scale.m_CachedTransform.localScale;
	}

	public override void Reset ()
	{
		base.Reset ();

		// Writes the from scale directly rather than easing at progress 0, then re-arms any Start
		// pause.
		this.m_CachedTransform.localScale = this.m_FromScale;
		foreach (tk2dPause p in this.m_Pauses)
		{
			if (p.triggerEvent == TriggerEvent.Start) this.m_PauseTime = p.pauseDuration;
		}
	}

	public override void SetAnimationPercentage (float percentage)
	{
		base.SetAnimationPercentage (percentage);

		// base sets m_Time to m_Duration * percentage first. With from (1, 1, 1), to (2, 1, 1),
		// Lerp and percentage 0.5, only x is eased, giving (1.5, 1, 1).
		this.m_CachedTransform.localScale = new Vector3(
			m_FromScale.x == m_ToScale.x ? m_FromScale.x : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.x, this.m_ToScale.x, (this.m_Time / this.m_Duration)),
			m_FromScale.y == m_ToScale.y ? m_FromScale.y : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.y, this.m_ToScale.y, (this.m_Time / this.m_Duration)),
			m_FromScale.z == m_ToScale.z ? m_FromScale.z : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.z, this.m_ToScale.z, (this.m_Time / this.m_Duration))
		);
	}

	public override void Animate ()
	{
		if (!this.m_Enabled || this.m_FixedAnimate) return;
		if (this.m_PauseTime > 0f)
		{
			this.m_PauseTime -= Time.deltaTime;
			return;
		}
		base.Animate ();
	
		// The clamp keeps m_Time within 0..m_Duration so the end tests below can use exact
		// equality.
		this.m_Time = Mathf.Clamp((this.m_AnimateForward ? this.m_Time + Time.deltaTime : this.m_Time - Time.deltaTime), 0f, this.m_Duration);
		// The equality test per axis skips the easing call for an axis that does not change.
		this.m_CachedTransform.localScale = new Vector3(
			m_FromScale.x == m_ToScale.x ? m_FromScale.x : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.x, this.m_ToScale.x, (this.m_Time / this.m_Duration)),
			m_FromScale.y == m_ToScale.y ? m_FromScale.y : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.y, this.m_ToScale.y, (this.m_Time / this.m_Duration)),
			m_FromScale.z == m_ToScale.z ? m_FromScale.z : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.z, this.m_ToScale.z, (this.m_Time / this.m_Duration))
		);
		switch (this.m_LoopType)
		{
			case LoopType.Reset:
				// On reaching the end: time returns to 0, OnLoop may count down loops or complete,
				// and Reset snaps back to the from scale.
				if (this.m_Time == this.m_Duration)
				{
					this.m_Time = 0;
					this.OnLoop();
					this.Reset();
					foreach (tk2dPause p in this.m_Pauses)
					{
						// OnLoop pauses are set after Reset, so they override any Start pause it
						// armed.
						if (p.triggerEvent == TriggerEvent.OnLoop) this.m_PauseTime = p.pauseDuration;
					}
				}
				break;
			case LoopType.Bounce:
				// Reverses direction at either end; the scale holds at that end until the next
				// frame steps back.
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
				// Any loop type other than Reset or Bounce finishes once: the run disables and
				// fires OnComplete.
				if (this.m_Time == this.m_Duration)
				{
					this.m_Enabled = false;
					this.OnComplete();
				}
				break;
	    }
	
		// An Update pause is re-armed after each frame that moved, so scaling proceeds in steps.
		foreach (tk2dPause p in this.m_Pauses)
		{
			if (p.triggerEvent == TriggerEvent.Update) this.m_PauseTime = p.pauseDuration;
		}
	}

	public override void FixedAnimate ()
	{
		// Fixed-step counterpart of Animate; it runs only for instances flagged for the fixed
		// path.
		if (!this.m_Enabled || !this.m_FixedAnimate) return;
		if (this.m_PauseTime > 0f)
		{
			this.m_PauseTime -= Time.deltaTime;
			return;
		}
		base.FixedAnimate ();
	
		// Called from FixedUpdate, where Time.deltaTime yields the fixed timestep.
		this.m_Time = Mathf.Clamp((this.m_AnimateForward ? this.m_Time + Time.deltaTime : this.m_Time - Time.deltaTime), 0f, this.m_Duration);
		this.m_CachedTransform.localScale = new Vector3(
			m_FromScale.x == m_ToScale.x ? m_FromScale.x : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.x, this.m_ToScale.x, (this.m_Time / this.m_Duration)),
			m_FromScale.y == m_ToScale.y ? m_FromScale.y : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.y, this.m_ToScale.y, (this.m_Time / this.m_Duration)),
			m_FromScale.z == m_ToScale.z ? m_FromScale.z : tk2dEasing.Ease(this.m_EasingDirection, this.m_EasingType, this.m_FromScale.z, this.m_ToScale.z, (this.m_Time / this.m_Duration))
		);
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
	
		foreach (tk2dPause p in this.m_Pauses)
		{
			// Only FixedUpdate pauses apply on this path.
			if (p.triggerEvent == TriggerEvent.FixedUpdate) this.m_PauseTime = p.pauseDuration;
		}
	}
}
