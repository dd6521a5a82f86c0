/*
 * Drives Richie as a BaseCharacter whose animation requests pass through a lazily created
 * BaseCharacterAnimator, with keyframes coming from separate per-animation classes. PlayAnimation
 * queues a request by integer id. GetFrameDataForAnimation maps that id through the
 * RichieAnimation enum to the matching static frame table. The resting pose lives in a static
 * array that Build fills, so GetDefaultFrame returns null until Build has run at least once.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity run this component's lifecycle methods in the editor as well as in
/// play mode.
/// </summary>
[ExecuteInEditMode]
public class Richie : BaseCharacter {

	/// <summary>
	/// Shared by every Richie; each Build call replaces it with a fresh 11-entry array.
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
	
	public override void SetupDefaultFrame () {
		m_DefaultFrame = new BaseFrameData[] {
			new BaseFrameData(new Vector3(0f, 0f, 2f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(41f, -115f, 0f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(27f, -32f, 2f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(0f, -121f, -1f), 0f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, new Vector3(1, 1, 1), true),
			new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, new Vector3(1, 1, 1), true),
		};
	}
	
	/// <summary>
	/// The animator is created on the first request and reused for later ones; cancelCurrent is
	/// passed on to QueueAnimation together with the new request.
	/// </summary>
	public override void PlayAnimation (int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent) {
		if (currentAnimator == null) {
			currentAnimator = new BaseCharacterAnimator(this);
		}
		currentAnimator.QueueAnimation(new BaseCharacterQueuedAnimation(animation, animDelegate, startDelay, interpolationTime, numLoops, nextAnim), cancelCurrent);
	}
	
	/// <summary>
	/// Casts the raw id to RichieAnimation; ten values map to a frame table, and any other value,
	/// including ids outside the enum, falls through to null, so callers must handle a null result.
	/// </summary>
	public override BaseCharacterAnimationFrame[] GetFrameDataForAnimation (int animation) {
		RichieAnimation a = (RichieAnimation)animation;
		switch (a) {
		case RichieAnimation.Walk:
			return RichieWalkAnimation.staticFrames;
		case RichieAnimation.Run:
			return RichieRunAnimation.staticFrames;
		case RichieAnimation.Jump:
			return RichieJumpAnimation.staticFrames;
		case RichieAnimation.Fall:
			return RichieFallAnimation.staticFrames;
		case RichieAnimation.RunSwapDirection:
			return RichieRunSwapDirectionAnimation.staticFrames;
		case RichieAnimation.Idle:
			return RichieIdleAnimation.staticFrames;
		case RichieAnimation.JumpFlip:
			return RichieJumpFlipAnimation.staticFrames;
		case RichieAnimation.TipHat:
			return RichieTipHatAnimation.staticFrames;
		case RichieAnimation.Land:
			return RichieLandAnimation.staticFrames;
		case RichieAnimation.GetHurt:
			return RichieGetHurtAnimation.staticFrames;
		}
		return null;
	}
	
	/// <summary>
	/// Empty, so finishing an animation triggers nothing further in Richie.
	/// </summary>
	public override void AnimationComplete (BaseCharacterQueuedAnimation animation) {
	}
	
	public override BaseFrameData[] GetDefaultFrame () {
		return m_DefaultFrame;
	}
}
