/*
 * Animates a character's face while idle by swapping sprite ids on the Eyes and Mouth child
 * sprites under Body/Head. Enabling starts two looping coroutines: one blinks every 1 to 4.5
 * seconds, and the other has a one-in-nine chance every 0.3 to 0.7 seconds of starting a one-off
 * glance left or mouth close. Every wait stalls while the character is paused or hurt. SetToHurt
 * raises that flag, and SetToDefault clears it and restores the resting sprites.
 */
using UnityEngine;
using System.Collections;

public class FacialAnimations : MonoBehaviour {

	private Transform m_Transform;
	private BaseCharacter m_Character;
	
	private tk2dSprite m_Eyes;
	private tk2dSprite m_Mouth;
	
	private static string s_EyesLeft = "Eyes-left";
	private static string s_EyesRight = "Eyes-right";
	private static string s_EyesClosed = "Eyes-closed";
	/// <summary>
	/// Ids are static, so all instances share them. Each holds -1 until it is first looked up by
	/// name, and later calls reuse the stored id.
	/// </summary>
	private static int s_EyesLeftId = -1;
	private static int s_EyesRightId = -1;
	private static int s_EyesClosedId = -1;
	
	private static string s_MouthOpen = "Smile-open";
	private static string s_MouthClosed = "Smile-closed";
	private static int s_MouthOpenId = -1;
	private static int s_MouthClosedId = -1;
	
	/// <summary>
	/// While this is true the coroutines hold at their waits, so they do not overwrite the hurt
	/// face.
	/// </summary>
	private bool m_IsHurt = false;
	
	void OnEnable() {
		StartCoroutine(coRandomFacialAnimations());
		StartCoroutine(coBlink());
	}
	
	IEnumerator coRandomFacialAnimations() {		
		while (enabled) {		
			// Integer Random.Range excludes the upper bound, so this picks 0 to 8 and fires on
			// about one tick in nine.
			if (Random.Range(0, 9) == 1) {
				StartCoroutine(coDoSomething());
			}
			
			yield return new WaitForSeconds(Random.Range(0.3f, 0.7f));
			
			// yield return 0 waits one frame, so this polls every frame until neither pause nor
			// hurt holds.
			while (cachedCharacter.isPaused || m_IsHurt) {
				yield return 0;
			}
		}
	}
	
	IEnumerator coBlink() {
		while (enabled) {
			yield return new WaitForSeconds(Random.Range(1f, 4.5f));
			
			while (cachedCharacter.isPaused || m_IsHurt) {
				yield return 0;
			}
			
			if (s_EyesRightId == -1) { // Optimalization
				s_EyesRightId = cachedEyes.GetSpriteIdByName(s_EyesRight);
			}
			
			if (s_EyesClosedId == -1) { // Optimalization
				s_EyesClosedId = cachedEyes.GetSpriteIdByName(s_EyesClosed);
			}
			
			cachedEyes.spriteId = s_EyesClosedId;
			yield return new WaitForSeconds(0.15f);
			
			// Checked again after the 0.15 second closed-eye hold, so eyes are not reopened while
			// hurt or paused.
			while (cachedCharacter.isPaused || m_IsHurt) {
				yield return 0;
			}
			
			cachedEyes.spriteId = s_EyesRightId;
		}
	}
	
	IEnumerator coDoSomething() {		
		if (s_EyesLeftId == -1) { // Optimalization
			s_EyesLeftId = cachedEyes.GetSpriteIdByName(s_EyesLeft);
		}
		
		if (s_EyesRightId == -1) { // Optimalization
			s_EyesRightId = cachedEyes.GetSpriteIdByName(s_EyesRight);
		}
		
		if (s_MouthOpenId == -1) { // Optimalization
			s_MouthOpenId = cachedEyes.GetSpriteIdByName(s_MouthOpen);
		}
		
		if (s_MouthClosedId == -1) { // Optimalization
			s_MouthClosedId = cachedEyes.GetSpriteIdByName(s_MouthClosed);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		while (cachedCharacter.isPaused || m_IsHurt) {
			yield return 0;
		}
		
		// Picks 0 to 3, but only 1 and 2 change the face, so half of the rolls end with no visible
		// change.
		switch (Random.Range(0, 4)) {
		case 1: // Look left
			cachedEyes.spriteId = s_EyesLeftId;
			yield return new WaitForSeconds(Random.Range(0.8f, 1.5f));
			
			while (cachedCharacter.isPaused || m_IsHurt) {
				yield return 0;
			}
			
			cachedEyes.spriteId = s_EyesRightId;
			break;
		case 2: // Mouth closed
			cachedMouth.spriteId = s_MouthClosedId;
			yield return new WaitForSeconds(Random.Range(0.4f, 1.2f));
			
			while (cachedCharacter.isPaused || m_IsHurt) {
				yield return 0;
			}
			
			cachedMouth.spriteId = s_MouthOpenId;
			break;
		}
	}
	
	#region Optimalization
	
	public Transform cachedTransform {
		get {
			if (m_Transform == null) {
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	public BaseCharacter cachedCharacter {
		get {
			if (m_Character == null) {
				m_Character = GetComponent<BaseCharacter>();
			}
			return m_Character;
		}
	}

	/// <summary>
	/// Resolved on first use by the child path Body/Head/Eyes and cached in m_Eyes.
	/// </summary>
	public tk2dSprite cachedEyes {
		get {
			if (m_Eyes == null) {
				m_Eyes = cachedTransform.FindChild("Body/Head/Eyes").GetComponent<tk2dSprite>();
			}
			return m_Eyes;
		}
	}

	public tk2dSprite cachedMouth {
		get {
			if (m_Mouth == null) {
				m_Mouth = cachedTransform.FindChild("Body/Head/Mouth").GetComponent<tk2dSprite>();
			}
			return m_Mouth;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Clearing the hurt flag lets the waiting coroutines resume; the resting sprites are the
	/// right-looking eyes and the open mouth.
	/// </summary>
	public void SetToDefault() {
		if (s_EyesRightId == -1) { // Optimalization
			s_EyesRightId = cachedEyes.GetSpriteIdByName(s_EyesRight);
		}
		
		if (s_MouthOpenId == -1) { // Optimalization
			s_MouthOpenId = cachedEyes.GetSpriteIdByName(s_MouthOpen);
		}
		
		m_IsHurt = false;
		cachedEyes.spriteId = s_EyesRightId;
		cachedMouth.spriteId = s_MouthOpenId;
	}
	
	/// <summary>
	/// Closes both eyes and mouth and holds the idle coroutines until SetToDefault.
	/// </summary>
	public void SetToHurt() {
		if (s_EyesClosedId == -1) { // Optimalization
			s_EyesClosedId = cachedEyes.GetSpriteIdByName(s_EyesClosed);
		}
		
		if (s_MouthClosedId == -1) { // Optimalization
			s_MouthClosedId = cachedEyes.GetSpriteIdByName(s_MouthClosed);
		}
		
		m_IsHurt = true;
		cachedEyes.spriteId = s_EyesClosedId;
		cachedMouth.spriteId = s_MouthClosedId;
	}
}
