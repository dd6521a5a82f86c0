/*
 * Defines the phone prop as a BaseCharacter whose four-entry resting pose is held in a static
 * array that Build fills for all phones. PlayAnimation touches only the cancel flag of the current
 * animation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Phone : BaseCharacter {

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
	/// The last entry has 0.6 in its second vector, where the other entries use 1.
	/// </summary>
	public override void SetupDefaultFrame () {
		m_DefaultFrame = new BaseFrameData[] {
			new BaseFrameData(new Vector3(0f, 0f, 0f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(10f, 45f, -2f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-20f, 45f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-5f, -11f, -1f), 0f, new Vector3(0.6f, 0.6f, 0.6f), true),
		};
	}
	
	/// <summary>
	/// A false cancelCurrent resets the flag on the running animation; with no switch cases,
	/// nothing new is queued.
	/// </summary>
	public override void PlayAnimation (int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent) {
		if (currentAnimation != null) {
			currentAnimation.isCancelled = cancelCurrent;
		}
		PhoneAnimation a = (PhoneAnimation)animation;
		switch (a) {
		}
	}
	
	public override void AnimationComplete (BaseCharacterQueuedAnimation animation) {
	}
	
	public override BaseFrameData[] GetDefaultFrame () {
		return m_DefaultFrame;
	}
}
