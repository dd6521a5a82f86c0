/*
 * Hosts a set of animations on a GameObject and forwards Unity's lifecycle messages to them. On
 * Start, each animation is bound to this object through Setup and then started. Update and
 * FixedUpdate call Animate and FixedAnimate on every enabled animation, and each animation's
 * m_FixedAnimate flag decides which of the two actually moves it. Reset, Pause and Resume apply to
 * the whole set.
 */
using UnityEngine;

public class tk2dAnimationHandler : MonoBehaviour
{
	private tk2dAnimation[] m_Animations = new tk2dAnimation[0];
	
	public tk2dAnimation[] animations
	{
		get { return this.m_Animations; }
		// Replacing the array after Start does not run Setup on the new animations.
		set { this.m_Animations = value; }
	}
	
	private void Start()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			// Setup must come before Start, because Start's callbacks may use the cached
			// GameObject.
			a.Setup(this.gameObject);
			a.Start();
		}
	}
	
	private void Stop()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			a.Stop();
		}
	}
	
	private void OnEnable()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			a.OnEnable();
		}
	}
	
	private void OnDisable()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			a.OnDisable();
		}
	}
	
	public void Reset()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			a.Reset();
		}
	}
	
	public void Pause()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			a.Pause();
		}
	}
	
	public void Resume()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			a.Resume();
		}
	}
	
	private void Update()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			// Disabled animations are skipped entirely, so their Update callbacks do not fire
			// while paused or finished.
			if (a.enabled) a.Animate();
		}
	}
	
	private void FixedUpdate()
	{
		foreach (tk2dAnimation a in this.m_Animations)
		{
			if (a.enabled) a.FixedAnimate();
		}
	}
}
