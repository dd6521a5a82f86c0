/*
 * Provides a two-frame pose table, held in a static array that is built on the first read of
 * staticFrames and shared by all instances. The base class reaches it through frames.
 * GetFrameAtIndex returns a frame's data for index 0 or 1 and null otherwise.
 */
using UnityEngine;

public class RichieRunSwapDirectionAnimation : BaseCharacterAnimation
{
	public RichieRunSwapDirectionAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation()
	{
		// Both frames use first argument 0.100. They differ in slots one, two and seven to ten,
		// while slots three to six and slot eleven carry the same values as every other table
		// here.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, -17, 2), -50.000f, true),
				new BaseFrameData(new Vector3(-20, 110, -2), 70.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(46, -111, 0), 50.000f, true),
				new BaseFrameData(new Vector3(32, -33, 2), 40.000f, true),
				new BaseFrameData(new Vector3(87, -64, -1), 45.000f, true),
				new BaseFrameData(new Vector3(-17, 77, -5), 130.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 6, 2), -20.000f, true),
				new BaseFrameData(new Vector3(70, 135, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(69, -102, 0), -20.000f, true),
				new BaseFrameData(new Vector3(-38, -35, 2), -20.000f, true),
				new BaseFrameData(new Vector3(-45, -124, -1), -40.000f, true),
				new BaseFrameData(new Vector3(-59, 79, -5), 145.000f, true),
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
		// Only 0 and 1 pass this check once the table exists. Before the first read of
		// staticFrames or frames, every index returns null.
		if(s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		return s_Frames[index].data;
	}
}
