/*
 * Supplies Richie's two-keyframe hurt animation from a static table shared by every instance and
 * filled lazily the first time staticFrames is read. The constructor forwards its playback
 * arguments to the base Setup. The frames override and GetFrameAtIndex then hand that shared table
 * to whichever animator plays it. Richie.GetFrameDataForAnimation also reads staticFrames directly
 * when it is asked for the GetHurt id.
 */
using UnityEngine;

public class RichieGetHurtAnimation : BaseCharacterAnimation {
	/// <summary>
	/// Playback arguments go through Setup because the base constructor called here takes none.
	/// </summary>
	public RichieGetHurtAnimation (BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim) : base () {
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	/// <summary>
	/// One array for all instances, null until SetupAnimation first runs from staticFrames.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation () {
		// Each keyframe holds 11 entries, one for each entry of Richie's default frame; their
		// first arguments are 0.05f and 0.25f.
		s_Frames = new BaseCharacterAnimationFrame[] {
			new BaseCharacterAnimationFrame ( 0.05f, new BaseFrameData[] {
				new BaseFrameData(new Vector3(0f, 0f, 2f), 0f, true),
				new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, true),
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),
				new BaseFrameData(new Vector3(41f, -115f, 0f), 0f, true),
				new BaseFrameData(new Vector3(46f, -27f, 2f), 30f, true),
				new BaseFrameData(new Vector3(0f, -121f, -1f), 0f, true),
				new BaseFrameData(new Vector3(18f, 120f, -5f), 90f, true),
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true),
			}),
			
			new BaseCharacterAnimationFrame ( 0.25f, new BaseFrameData[] {
				new BaseFrameData(new Vector3(0f, 0f, 2f), 10f, true),
				new BaseFrameData(new Vector3(0f, 135f, -2f), 20f, true),
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),
				new BaseFrameData(new Vector3(45f, -85f, 0f), 0f, true),
				new BaseFrameData(new Vector3(70f, 80f, 2f), 150f, true),
				new BaseFrameData(new Vector3(15f, -105f, -1f), -15f, true),
				new BaseFrameData(new Vector3(-175f, 25f, -5f), 210f, true),
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true),
			}),
		};
	}
	
	public override BaseCharacterAnimationFrame[] frames {
		get {
			return staticFrames;
		}
	}
	
	/// <summary>
	/// Runs SetupAnimation only while s_Frames is null, so later reads return the already built
	/// array instead of allocating a new one.
	/// </summary>
	public static BaseCharacterAnimationFrame[] staticFrames {
		get {
			if (s_Frames == null) {
				SetupAnimation();
			}
			return s_Frames;
		}
	}
	
	/// <summary>
	/// Checks s_Frames without building it, so a call made before any read of staticFrames or
	/// frames returns null; negative indexes and indexes of 2 or more also return null.
	/// </summary>
	public override BaseFrameData[] GetFrameAtIndex (int index) {
		if (s_Frames == null || index < 0 || index >= s_Frames.Length) {
			return null;
		}
		return s_Frames[index].data;
	}
}
