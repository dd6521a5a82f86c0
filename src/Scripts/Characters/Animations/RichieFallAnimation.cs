/*
 * Supplies a two-keyframe falling animation for Richie, held in one static table that all
 * instances share and that is built on first read. The constructor passes its playback settings to
 * the base class through Setup. Both the frames property and GetFrameAtIndex read the shared
 * table, so an animator can ask for keyframes without knowing this concrete class.
 * Richie.GetFrameDataForAnimation reaches the same table through staticFrames without creating an
 * instance.
 */
using UnityEngine;

public class RichieFallAnimation : BaseCharacterAnimation {
	/// <summary>
	/// The base constructor takes no arguments, so the playback settings reach the base class only
	/// through this Setup call.
	/// </summary>
	public RichieFallAnimation (BaseCharacter character, BaseCharacterQueuedAnimation.BaseCharacterQueuedAnimationDelegate animDelegate, float startDelay, float interpolationTime, int numLoops, BaseCharacterQueuedAnimation nextAnim) : base () {
		Setup(character, animDelegate, startDelay, interpolationTime, numLoops, nextAnim);
	}
	
	/// <summary>
	/// Static, so the table is built once and shared by every instance; it stays null until
	/// staticFrames calls SetupAnimation.
	/// </summary>
	protected static BaseCharacterAnimationFrame[] s_Frames = null;
	
	protected static void SetupAnimation () {
		// Both keyframes list 11 BaseFrameData entries, the same count as the resting pose built
		// in Richie.SetupDefaultFrame.
		s_Frames = new BaseCharacterAnimationFrame[] {
			new BaseCharacterAnimationFrame ( 0f, new BaseFrameData[] {
				new BaseFrameData(new Vector3(0f, 0f, 2f), 2f, true),
				new BaseFrameData(new Vector3(0f, 135f, -2f), 25f, true),
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),
				new BaseFrameData(new Vector3(44f, -125f, 0f), 0f, true),
				new BaseFrameData(new Vector3(84f, -3f, 2f), 80f, true),
				new BaseFrameData(new Vector3(18f, -162f, -1f), -10f, true),
				new BaseFrameData(new Vector3(-95f, 104f, -5f), 130f, true),
				new BaseFrameData(new Vector3(-4f, -4f, -1f), 20f, true),
			}),
			
			new BaseCharacterAnimationFrame ( 0.15f, new BaseFrameData[] {
				new BaseFrameData(new Vector3(0f, 0f, 2f), 5f, true),
				new BaseFrameData(new Vector3(0f, 135f, -2f), 25f, true),
				new BaseFrameData(new Vector3(0f, 63f, -1f), 0f, true),
				new BaseFrameData(new Vector3(35f, -3f, -1f), 0f, true),
				new BaseFrameData(new Vector3(62f, 66f, -2f), 0f, true),
				new BaseFrameData(new Vector3(9f, -29f, -1f), 0f, true),
				new BaseFrameData(new Vector3(50f, -84f, 0f), 30f, true),
				new BaseFrameData(new Vector3(81f, 107f, 2f), 160f, true),
				new BaseFrameData(new Vector3(43f, -136f, -1f), 10f, true),
				new BaseFrameData(new Vector3(-175f, 50f, -5f), 210f, true),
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
	/// Builds the table on the first read and returns that same array afterwards; callers get the
	/// shared array itself, so writing into it changes the animation for every user.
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
	/// Reads s_Frames directly rather than staticFrames, so it returns null until the table has
	/// been built once; any index outside 0..1 also gives null instead of throwing.
	/// </summary>
	public override BaseFrameData[] GetFrameAtIndex (int index) {
		if (s_Frames == null || index < 0 || index >= s_Frames.Length) {
			return null;
		}
		return s_Frames[index].data;
	}
}
