/*
 * Provides a five-frame pose sequence stored in a class-wide static array that is filled on first
 * access to staticFrames and reused for every instance. The base class pulls the sequence through
 * the frames override. GetFrameAtIndex offers indexed access to a single frame's data and falls
 * back to null for bad indexes. The constructor does no work of its own beyond passing its
 * arguments to Setup.
 */
using UnityEngine;

public class RichieJumpFlipAnimation : BaseCharacterAnimation
{
	/// <summary>
	/// All arguments, including the follow-on animation nextAnim, are forwarded untouched to the
	/// inherited Setup.
	/// </summary>
	public RichieJumpFlipAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	/// <summary>
	/// Stays null until SetupAnimation assigns it; it is shared by all instances of this class
	/// only.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation()
	{
		// In all five frames the first slot keeps the vector (0, 0, 2), while its float runs -60,
		// -150, -240, then 100 and 5. The first three steps therefore each change it by -90. The
		// first arguments are 0.150, 0.150, 0.225, 0.075 and 0.225. Slots three to six and slot
		// eleven stay identical across frames.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.150f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), -60.000f, true),
				new BaseFrameData(new Vector3(10, 132, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(15, -170, 0), -30.000f, true),
				new BaseFrameData(new Vector3(-70, 3, 2), -70.000f, true),
				new BaseFrameData(new Vector3(18, -113, -1), -35.000f, true),
				new BaseFrameData(new Vector3(59, 3, -5), 25.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.150f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), -150.000f, true),
				new BaseFrameData(new Vector3(75, 107, -2), 0.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(-20, -130, 0), -10.000f, true),
				new BaseFrameData(new Vector3(-27, -46, 2), -10.000f, true),
				new BaseFrameData(new Vector3(50, -95, -1), 10.000f, true),
				new BaseFrameData(new Vector3(49, 64, -5), 40.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.225f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), -240.000f, true),
				new BaseFrameData(new Vector3(72, 101, -2), -10.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(40, -130, 0), 0.000f, true),
				new BaseFrameData(new Vector3(6, -35, 2), 50.000f, true),
				new BaseFrameData(new Vector3(75, -65, -1), 60.000f, true),
				new BaseFrameData(new Vector3(11, 86, -5), 70.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.075f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), 100.000f, true),
				new BaseFrameData(new Vector3(69, 101, -2), 0.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(0, -110, 0), -10.000f, true),
				new BaseFrameData(new Vector3(31, -37, 2), 70.000f, true),
				new BaseFrameData(new Vector3(70, -90, -1), 20.000f, true),
				new BaseFrameData(new Vector3(-15, 97, -5), 85.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.225f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), 5.000f, true),
				new BaseFrameData(new Vector3(0, 135, -2), 25.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -80, 0), 30.000f, true),
				new BaseFrameData(new Vector3(72, -24, 2), 80.000f, true),
				new BaseFrameData(new Vector3(35, -130, -1), 10.000f, true),
				new BaseFrameData(new Vector3(-43, 104, -5), 100.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
		};
	}
	
	/// <summary>
	/// Returns the shared static array itself, so every instance and the base class see one and the
	/// same object.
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
			// SetupAnimation runs only while the field is null; once assigned, later reads skip
			// it.
			if(s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}
	
	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// Valid indexes are 0 to 4 once the table exists. Index 5, a negative index, or any index
		// before the first read of staticFrames or frames yields null.
		if(s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		return s_Frames[index].data;
	}
}
