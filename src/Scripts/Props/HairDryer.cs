/*
 * Defines the hair dryer prop as a BaseCharacter with a four-entry resting pose. Build stores that
 * pose in a static array shared by all hair dryers. Animation requests only change the cancel flag
 * of whatever is currently running.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HairDryer : BaseCharacter {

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
	
	public override void SetupDefaultFrame () {
		m_DefaultFrame = new BaseFrameData[] {
			new BaseFrameData(new Vector3(0f, 0f, 0f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-10f, 55f, -3f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-40f, 60f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-65f, 25f, -2f), 0f, new Vector3(1, 1, 1), true),
		};
	}
	
	/// <summary>
	/// Only updates the running animation's cancel flag, so passing false clears a flag set
	/// earlier. The enum switch has no cases, so nothing is queued and the other arguments go
	/// unused.
	/// </summary>
	public override void PlayAnimation (int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent) {
		if (currentAnimation != null) {
			currentAnimation.isCancelled = cancelCurrent;
		}
		HairDryerAnimation a = (HairDryerAnimation)animation;
		switch (a) {
		}
	}
	
	public override void AnimationComplete (BaseCharacterQueuedAnimation animation) {
	}
	
	public override BaseFrameData[] GetDefaultFrame () {
		return m_DefaultFrame;
	}
}
