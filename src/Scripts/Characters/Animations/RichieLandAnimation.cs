/*
 * Holds a single-frame pose table, created on the first read of staticFrames and shared by every
 * instance, which BaseCharacterAnimation reads through frames.
 */
using UnityEngine;

public class RichieLandAnimation : BaseCharacterAnimation
{
	public RichieLandAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation()
	{
		// One frame only, with first argument 0.000; its fixed slots three to six and eleven match
		// the values used in the other tables.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.000f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, -15, 2), -30.000f, true),
				new BaseFrameData(new Vector3(-5, 120, -2), 50.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(99, -61, 0), 30.000f, true),
				new BaseFrameData(new Vector3(-43, -43, 2), 0.000f, true),
				new BaseFrameData(new Vector3(-4, -108, -1), 0.000f, true),
				new BaseFrameData(new Vector3(22, 111, -5), 100.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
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
			if(s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}
	
	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// Gives null for every index but 0, and for 0 as well until a read of staticFrames or
		// frames has built the table.
		if(s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		return s_Frames[index].data;
	}
}
