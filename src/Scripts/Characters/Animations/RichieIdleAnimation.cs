/*
 * Supplies one shared table of three poses to BaseCharacterAnimation. The table is built the first
 * time staticFrames is read, and the same array then serves every instance, reached through the
 * frames override. GetFrameAtIndex gives one frame's data, or null for an index outside 0 to 2 or
 * before the table exists.
 */
using UnityEngine;

public class RichieIdleAnimation : BaseCharacterAnimation
{
	/// <summary>
	/// Hands all six arguments unchanged to the inherited Setup; building an instance does not fill
	/// s_Frames.
	/// </summary>
	public RichieIdleAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	/// <summary>
	/// Null until SetupAnimation runs. Being static, it is one array for all instances of this
	/// class, kept apart from the other animation classes' tables.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation()
	{
		// Each of the three frames lists eleven entries in a fixed slot order. Slots three to six
		// and slot eleven hold identical values in every frame, and each slot keeps the same z
		// component throughout. Only the x and y parts and the float of slots one, two and seven
		// to ten vary from frame to frame.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(1.5f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 0, 2), 0.000f, true),
				new BaseFrameData(new Vector3(0, 135, -2), 20.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(41, -115, 0), 0.000f, true),
				new BaseFrameData(new Vector3(37, -28, 2), 0.000f, true),
				new BaseFrameData(new Vector3(0, -121, -1), 0.000f, true),
				new BaseFrameData(new Vector3(89, 56, -5), 45.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.75f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, -5, 2), 0.000f, true),
				new BaseFrameData(new Vector3(4, 132, -2), 18.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(41, -110, 0), 0.000f, true),
				new BaseFrameData(new Vector3(39, -31, 2), 0.000f, true),
				new BaseFrameData(new Vector3(0, -116, -1), 0.000f, true),
				new BaseFrameData(new Vector3(92, 50, -5), 45.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.75f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, -6, 2), 0.000f, true),
				new BaseFrameData(new Vector3(4, 131, -2), 18.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(41, -109, 0), 0.000f, true),
				new BaseFrameData(new Vector3(42, -29, 2), 10.000f, true),
				new BaseFrameData(new Vector3(0, -115, -1), 0.000f, true),
				new BaseFrameData(new Vector3(75, 74, -5), 55.000f, true),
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
			// The first read builds the array; every later read returns that cached array.
			if(s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}
	
	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// Reads the field without the lazy check, so it returns null until staticFrames or frames
		// has been read once. Afterwards index 3 or -1 also gives null instead of throwing.
		if(s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		return s_Frames[index].data;
	}
}
