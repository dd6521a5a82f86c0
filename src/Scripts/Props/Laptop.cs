/*
 * Defines the laptop prop as a BaseCharacter whose resting pose is an empty array and whose
 * animation requests only set a cancel flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Laptop : BaseCharacter {

	protected static BaseFrameData[] m_DefaultFrame = null;

	public override void Start () {
		base.Start();
	}
	
	protected override void Setup () {
		base.Setup();
	}
	
	public override void Build () {
		SetupDefaultFrame();
	}
	
	/// <summary>
	/// Build leaves an empty array rather than null, so GetDefaultFrame returns null only before
	/// Build has run.
	/// </summary>
	public override void SetupDefaultFrame () {
		m_DefaultFrame = new BaseFrameData[] {
		};
	}
	
	/// <summary>
	/// Copies cancelCurrent onto the running animation, if there is one, and does nothing else,
	/// because the switch has no cases.
	/// </summary>
	public override void PlayAnimation (int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent) {
		if (currentAnimation != null) {
			currentAnimation.isCancelled = cancelCurrent;
		}
		LaptopAnimation a = (LaptopAnimation)animation;
		switch (a) {
		}
	}
	
	public override void AnimationComplete (BaseCharacterQueuedAnimation animation) {
	}
	
	public override BaseFrameData[] GetDefaultFrame () {
		return m_DefaultFrame;
	}
}
