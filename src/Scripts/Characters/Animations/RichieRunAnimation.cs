/*
 * Supplies an eight-frame looping pose table to BaseCharacterAnimation. The array is static, built
 * on the first read of staticFrames and returned unchanged on every later read, so all instances
 * share it. The frames override is how the base class reaches it. GetFrameAtIndex offers
 * bounds-checked access to a single frame's data. The constructor only passes its timing, loop and
 * chaining arguments to the inherited Setup.
 */
using UnityEngine;

public class RichieRunAnimation : BaseCharacterAnimation
{
	/// <summary>
	/// No pose data is touched here; the table is filled later, on the first read of staticFrames
	/// or frames.
	/// </summary>
	public RichieRunAnimation(BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim)
	{
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	/// <summary>
	/// One array per class, not per instance; null until SetupAnimation assigns it the eight frames
	/// below.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation()
	{
		// All eight frames use first argument 0.100. Slot one's y runs 12, 6, -6, 9 and then
		// repeats the same four values, and slot two repeats with the same period of four. So
		// frames one to four and five to eight match in those slots and differ only in slots seven
		// to ten. For example, slot seven is (130, -12) in frame one but (-144, -63) in frame
		// five. Slots three to six and slot eleven never change, and each slot's z component is
		// the same in every frame.
		s_Frames = new BaseCharacterAnimationFrame[]{
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 12, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 126, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(130, -12, 0), 75.000f, true),
				new BaseFrameData(new Vector3(-83, 9, 2), -75.000f, true),
				new BaseFrameData(new Vector3(-116, -84, -1), -145.000f, true),
				new BaseFrameData(new Vector3(-70, 98, -5), 180.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 6, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 126, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(82, -95, 0), 20.000f, true),
				new BaseFrameData(new Vector3(-84, 18, 2), -85.000f, true),
				new BaseFrameData(new Vector3(-122, -81, -1), -165.000f, true),
				new BaseFrameData(new Vector3(-69, 94, -5), 180.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, -6, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 123, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(-20, -118, 0), 10.000f, true),
				new BaseFrameData(new Vector3(-57, -27, 2), -65.000f, true),
				new BaseFrameData(new Vector3(-55, -91, -1), -50.000f, true),
				new BaseFrameData(new Vector3(-74, 75, -5), 170.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 9, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 126, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(-48, -106, 0), -40.000f, true),
				new BaseFrameData(new Vector3(29, -34, 2), 15.000f, true),
				new BaseFrameData(new Vector3(56, -86, -1), -20.000f, true),
				new BaseFrameData(new Vector3(95, 55, -5), 45.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 12, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 126, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(-144, -63, 0), -160.000f, true),
				new BaseFrameData(new Vector3(105, 74, 2), 135.000f, true),
				new BaseFrameData(new Vector3(127, -16, -1), 65.000f, true),
				new BaseFrameData(new Vector3(42, -13, -5), 0.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 6, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 126, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(-133, -57, 0), -175.000f, true),
				new BaseFrameData(new Vector3(105, 93, 2), 130.000f, true),
				new BaseFrameData(new Vector3(123, -67, -1), 30.000f, true),
				new BaseFrameData(new Vector3(13, -64, -5), -20.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, -6, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 123, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(-44, -90, 0), -50.000f, true),
				new BaseFrameData(new Vector3(105, 74, 2), 120.000f, true),
				new BaseFrameData(new Vector3(-29, -119, -1), 10.000f, true),
				new BaseFrameData(new Vector3(24, -46, -5), 0.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
			new BaseCharacterAnimationFrame(0.100f, new BaseFrameData[]{ 
				new BaseFrameData(new Vector3(0, 9, 2), -20.000f, true),
				new BaseFrameData(new Vector3(21, 126, -2), 30.000f, true),
				new BaseFrameData(new Vector3(0, 63, -1), 0.000f, true),
				new BaseFrameData(new Vector3(35, -3, -1), 0.000f, true),
				new BaseFrameData(new Vector3(62, 66, -2), 0.000f, true),
				new BaseFrameData(new Vector3(9, -29, -1), 0.000f, true),
				new BaseFrameData(new Vector3(65, -76, 0), -20.000f, true),
				new BaseFrameData(new Vector3(-9, -36, 2), 0.000f, true),
				new BaseFrameData(new Vector3(-47, -111, -1), -40.000f, true),
				new BaseFrameData(new Vector3(74, 119, -5), 85.000f, true),
				new BaseFrameData(new Vector3(-4, -4, -1), 20.000f, true),
				}),
		};
	}
	
	/// <summary>
	/// Routes the base class to the lazily built static table, so reading frames also triggers its
	/// construction.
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
			// A null field means SetupAnimation has not yet run; the check makes only the first
			// read build the array.
			if(s_Frames == null)
			{
				SetupAnimation();
			}
			return s_Frames;
		}
	}
	
	public override BaseFrameData[] GetFrameAtIndex(int index)
	{
		// With eight frames, indexes 0 to 7 return data: index 7 gives the last frame, while 8 or
		// -1 gives null. The field is read directly, so even valid indexes return null until
		// staticFrames or frames has been read.
		if(s_Frames == null || index < 0 || index >= s_Frames.Length)
		{
			return null;
		}
		return s_Frames[index].data;
	}
}
