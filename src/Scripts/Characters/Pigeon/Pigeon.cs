/*
 * Defines a character built from a body and front and back wing sprites, whose default pose is
 * kept in one static array shared by every instance. Build fills that array and GetDefaultFrame
 * returns it, so the result is null until Build or SetupDefaultFrame has run on some instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Pigeon : BaseCharacter
{
	/// <summary>
	/// Static, so each Pigeon returns whatever the most recent SetupDefaultFrame call built.
	/// </summary>
	protected static BaseFrameData[] m_DefaultFrame = null;

    public override void Start()
	{
		base.Start();
    }

	protected override void Setup()
	{
		base.Setup();
	}

	public override void Build()
	{
		SetupDefaultFrame();
	}

	public override void SetupDefaultFrame()
	{
		m_DefaultFrame = new BaseFrameData[] {new BaseFrameData(new Vector3(0, 0, 0), 0, new Vector3(1, 1, 1), true), // Body
											  new BaseFrameData(new Vector3(-45, 38, 1), 0, new Vector3(1, 1, 1), true), // WingFront
											  new BaseFrameData(new Vector3(-23, 29, -1), 0, new Vector3(1, 1, 1), true)}; // WingBack
	}
	
	public override void PlayAnimation(int animation, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops,
		BaseCharacterQueuedAnimation nextAnim, bool cancelCurrent)
	{
		if (currentAnimation != null)
        {
            currentAnimation.isCancelled = cancelCurrent;
        }
	}
	
	public override void AnimationComplete(BaseCharacterQueuedAnimation animation)
	{
	}

	public override BaseFrameData[] GetDefaultFrame()
	{
		return m_DefaultFrame;
	}
}
