/*
 * Defines two pose animations for one character as fixed tables of per-joint keyframes. Each class
 * builds its table once, on first read of staticFrames, into a static array that every instance
 * then shares through the frames override. The constructors only forward their arguments to the
 * base class Setup. Every frame lists eleven joint entries in the same order, center through left
 * leg, so an entry's position in the array picks its joint. GetFrameAtIndex reads the static array
 * directly and yields null for an out-of-range index or before the table has been built.
 */
using UnityEngine;

/// <summary>
/// Four frames, each built with 0.50f. The right shoulder entry goes from (36,-27,2) angle 10 in
/// frame one to (117,68,2) angle 150 in frames two to four.
/// </summary>
public class RichieTipHatAnimation : BaseCharacterAnimation
{
	/// <summary>
	/// Passes every argument unchanged to Setup; the frame table is not built here but on first
	/// access to frames or staticFrames.
	/// </summary>
	public RichieTipHatAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup (character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}

	/// <summary>
	/// Shared by all instances of this class and separate from the walk animation's field of the
	/// same name; stays null until SetupAnimation runs.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;

	/// <summary>
	/// Assigns a freshly built array on each call, so a caller that already holds the previous
	/// array keeps that one rather than the new one.
	/// </summary>
	protected static void SetupAnimation()
	{
		// Frames two and four are identical. Frame one differs from frame two only in the tummy
		// and right shoulder entries. Frame three changes only the tummy, head and right shoulder
		// entries, for example the head from (62,66,-2) angle 0 to (60,80,-2) angle 5.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
				new BaseFrameData(new Vector3(7f, -4f, 2f), -5f, true),//center_joint
				new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, true),//tummy_joint
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest_joint
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck_joint
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),//head_joint
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left_shoulder_joint
				new BaseFrameData(new Vector3(41f, -115f, 0f), 5f, true),//left_arm_joint
				new BaseFrameData(new Vector3(36f, -27f, 2f), 10f, true),//right_shoulder_joint
				new BaseFrameData(new Vector3(0f, -121f, -1f), 5f, true),//right_arm_joint
				new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right_leg_joint
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left_leg_joint
			}),
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
				new BaseFrameData(new Vector3(7f, -4f, 2f), -5f, true),//center_joint
				new BaseFrameData(new Vector3(20f, 126f, -2f), 10f, true),//tummy_joint
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest_joint
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck_joint
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),//head_joint
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left_shoulder_joint
				new BaseFrameData(new Vector3(41f, -115f, 0f), 5f, true),//left_arm_joint
				new BaseFrameData(new Vector3(117f, 68f, 2f), 150f, true),//right_shoulder_joint
				new BaseFrameData(new Vector3(0f, -121f, -1f), 5f, true),//right_arm_joint
				new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right_leg_joint
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left_leg_joint
			}),
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
				new BaseFrameData(new Vector3(7f, -4f, 2f), -5f, true),//center_joint
				new BaseFrameData(new Vector3(21f, 126f, -2f), 8f, true),//tummy_joint
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest_joint
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck_joint
				new BaseFrameData(new Vector3(60f, 80f, -2f), 5f, true),//head_joint
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left_shoulder_joint
				new BaseFrameData(new Vector3(41f, -115f, 0f), 5f, true),//left_arm_joint
				new BaseFrameData(new Vector3(119f, 86f, 2f), 150f, true),//right_shoulder_joint
				new BaseFrameData(new Vector3(0f, -121f, -1f), 5f, true),//right_arm_joint
				new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right_leg_joint
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left_leg_joint
			}),
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
				new BaseFrameData(new Vector3(7f, -4f, 2f), -5f, true),//center_joint
				new BaseFrameData(new Vector3(20f, 126f, -2f), 10f, true),//tummy_joint
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest_joint
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck_joint
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),//head_joint
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left_shoulder_joint
				new BaseFrameData(new Vector3(41f, -115f, 0f), 5f, true),//left_arm_joint
				new BaseFrameData(new Vector3(117f, 68f, 2f), 150f, true),//right_shoulder_joint
				new BaseFrameData(new Vector3(0f, -121f, -1f), 5f, true),//right_arm_joint
				new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right_leg_joint
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left_leg_joint
			})
		};
	}

	/// <summary>
	/// Returns the shared static table through staticFrames, so the table is built on first use.
	/// </summary>
	public override BaseCharacterAnimationFrame[] frames
	{
		get
		{
			return staticFrames;
		}
	}

	public static BaseCharacterAnimationFrame[] staticFrames
	{
		get
		{
			// First read of either property fills s_Frames; every later read returns that same
			// array without rebuilding it.
			if (s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}

	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// With four frames, index 3 returns the last frame's eleven entries and index 4 or -1
		// returns null. Because s_Frames is read directly rather than through staticFrames, this
		// also returns null until frames or staticFrames has been read once.
		if (s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}

		return s_Frames[index].data;
	}
}
/// <summary>
/// Three frames, each built with 0.50f. Frames one and three are identical; the second differs only
/// in the right arm entry, going from (0,-121,-1) angle 0 to (67,-95,-1) angle 45 and back.
/// </summary>
public class RichieWalkAnimation : BaseCharacterAnimation
{
	public RichieWalkAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup (character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}

	/// <summary>
	/// Separate from the hat animation's table, with the same lazy, shared lifecycle.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;

	protected static void SetupAnimation()
	{
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
				new BaseFrameData(new Vector3(0f, 0f, 2f), 0f, true),//center one
		        new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, true),//tummy one
		        new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest one
		        new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck one
		        new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),//head one
		        new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left shoulder one
		        new BaseFrameData(new Vector3(41f, -115f, 0f), 0f, true),//left arm one
		        new BaseFrameData(new Vector3(27f, -32f, 2f), 0f, true),//right shoulder one
		        new BaseFrameData(new Vector3(0f, -121f, -1f), 0f, true),//right arm one
		        new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right leg one
		        new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left leg one
			}),
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
				new BaseFrameData(new Vector3(0f, 0f, 2f), 0f, true),//center one
		        new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, true),//tummy one
		        new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest one
		        new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck one
		        new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),//head one
		        new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left shoulder one
		        new BaseFrameData(new Vector3(41f, -115f, 0f), 0f, true),//left arm one
		        new BaseFrameData(new Vector3(27f, -32f, 2f), 0f, true),//right shoulder one
		        new BaseFrameData(new Vector3(67f, -95f, -1f), 45f, true),//right arm one
		        new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right leg one
		        new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left leg one
			}),
			new BaseCharacterAnimationFrame(0.50f, new BaseFrameData[]{
			    new BaseFrameData(new Vector3(0f, 0f, 2f), 0f, true),//center one
			    new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, true),//tummy one
			    new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),//chest one
			    new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),//neck one
			    new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),//head one
			    new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),//left shoulder one
			    new BaseFrameData(new Vector3(41f, -115f, 0f), 0f, true),//left arm one
			    new BaseFrameData(new Vector3(27f, -32f, 2f), 0f, true),//right shoulder one
			    new BaseFrameData(new Vector3(0f, -121f, -1f), 0f, true),//right arm one
			    new BaseFrameData(new Vector3(90f, 45f, -5f), 45f, true),//right leg one
			    new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true)//left leg one
				})
		};
	}

	public override BaseCharacterAnimationFrame[] frames
	{
		get
		{
			return staticFrames;
		}
	}

	public static BaseCharacterAnimationFrame[] staticFrames
	{
		get
		{
			// Same lazy build as the hat animation; the two classes build their tables
			// independently.
			if (s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}

	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// With three frames, valid indices are 0 to 2; null is also returned before the table is
		// first built through frames or staticFrames.
		if (s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		
		return s_Frames[index].data;
	}
}
