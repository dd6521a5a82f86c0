/*
 * Defines the toaster prop as a BaseCharacter with a nine-entry resting pose that Build writes
 * into a static array shared by all toasters. GetDefaultFrame returns that array, or null before
 * any Build call. PlayAnimation only forwards the cancel request to the current animation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Toaster : BaseCharacter {

	/// <summary>
	/// Static, so every toaster reads the array last written by any toaster's Build; it stays null
	/// until then.
	/// </summary>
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
	/// Nine entries; only the seventh has a second vector other than ones, at 0.7.
	/// </summary>
	public override void SetupDefaultFrame () {
		m_DefaultFrame = new BaseFrameData[] {
			new BaseFrameData(new Vector3(0f, 0f, 0f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(0f, 40f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-54.5f, 37f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(10f, -65f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-45f, -60f, 1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(48f, 32f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-25f, -25f, -1f), 0f, new Vector3(0.7f, 0.7f, 0.7f), true),
			new BaseFrameData(new Vector3(5f, 82f, 2f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-20f, 82f, 1f), 0f, new Vector3(1, 1, 1), true),
		};
	}
	
	/// <summary>
	/// Copies cancelCurrent onto the running animation when one exists, so false clears an earlier
	/// cancel; the empty switch means the remaining arguments have no effect.
	/// </summary>
	public override void PlayAnimation (int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent) {
		if (currentAnimation != null) {
			currentAnimation.isCancelled = cancelCurrent;
		}
		ToasterAnimation a = (ToasterAnimation)animation;
		switch (a) {
		}
	}
	
	/// <summary>
	/// Empty, so completing an animation has no toaster-specific effect.
	/// </summary>
	public override void AnimationComplete (BaseCharacterQueuedAnimation animation) {
	}
	
	public override BaseFrameData[] GetDefaultFrame () {
		return m_DefaultFrame;
	}
}
