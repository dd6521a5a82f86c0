/*
 * Describes a three-frame pose sequence whose table is created once per class on the first read of
 * staticFrames and then shared by all instances. BaseCharacterAnimation receives it through the
 * frames override. GetFrameAtIndex maps an index to one frame's data, with null for indexes
 * outside 0 to 2 or while the table is still unbuilt.
 */
using UnityEngine;

public class RichieJumpAnimation : BaseCharacterAnimation
{
	/// <summary>
	/// Timing, loop count and the follow-on animation go straight to the inherited Setup as given.
	/// </summary>
	public RichieJumpAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation()
	{
		// The first argument of the three frames starts at 0.000 and grows by 0.200 per frame. As
		// in the other tables, slots three to six and slot eleven repeat the same values in every
		// frame.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.000f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), -5.000f, true),
				new BaseFrameData(new Vector3(0, 135, -2), 20.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(55, -135, 0), -95.000f, true),
				new BaseFrameData(new Vector3(72, -37, 2), 55.000f, true),
				new BaseFrameData(new Vector3(-56, -174, -1), -55.000f, true),
				new BaseFrameData(new Vector3(68, 86, -5), 70.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.200f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), -10.000f, true),
				new BaseFrameData(new Vector3(-20, 135, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(70, -137, 0), -90.000f, true),
				new BaseFrameData(new Vector3(27, -32, 2), 0.000f, true),
				new BaseFrameData(new Vector3(-83, -190, -1), -95.000f, true),
				new BaseFrameData(new Vector3(54, 62, -5), 60.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.400f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), 0.000f, true),
				new BaseFrameData(new Vector3(10, 132, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(92, -143, 0), -10.000f, true),
				new BaseFrameData(new Vector3(72, -37, 2), 55.000f, true),
				new BaseFrameData(new Vector3(-133, -150, -1), -150.000f, true),
				new BaseFrameData(new Vector3(49, 27, -5), 35.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
		};
	}
	
	/// <summary>
	/// The base class reads frames, so this getter ties it to the lazily built static array rather
	/// than to any per-instance data.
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
			if(s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}
	
	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// s_Frames.Length is 3 here, so index 3 returns null rather than raising an out-of-range
		// error. Any index returns null until the table has been built.
		if(s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		return s_Frames[index].data;
	}
}
