/*
 * Drives idle blinking on an appliance's face sprites. On enable it resolves sprite ids by name
 * and starts a coroutine that repeatedly swaps eyes to their closed sprite for 0.15 seconds, then
 * back. Each blink step waits while the appliance is paused. Child sprites and the appliance are
 * found lazily and cached on first access.
 */
using UnityEngine;
using System.Collections;

public class ApplianceFacialAnimations : MonoBehaviour
{
	private Transform m_Transform;
	
	private BaseAppliance m_Appliance;
	
	private tk2dSprite m_Eyes, m_EyeLeft, m_EyeRight, m_Mouth;
	
	/// <summary>
	/// -1 means not yet resolved; OnEnable only looks up ids still at -1, so later enables reuse
	/// them.
	/// </summary>
	private int m_EyesOpenId = -1, m_EyesClosedId = -1, m_EyeOpenId = -1, m_EyeClosedId = -1, m_MouthOpenId = -1, m_MouthClosedId = -1;
	
	public string eyesOpen, eyesClosed, eyeOpen, eyeClosed, mouthOpen, mouthClosed;
	
	private bool m_IsBulb = false;
	
	void OnEnable()
	{
		// An "Eyes" child selects the single combined-eye mode; otherwise separate eyes plus a
		// mouth are used.
		if (cachedEyes)
		{
			m_IsBulb = true;
			if (m_EyesOpenId == -1)	cachedEyes.TryGetSpriteIdByName(eyesOpen, out m_EyesOpenId);
			if (m_EyesClosedId == -1) cachedEyes.TryGetSpriteIdByName(eyesClosed, out m_EyesClosedId);
		}
		else
		{
			// Ids come from the left eye only and are also applied to the right eye in coBlink.
			if (m_EyeOpenId == -1) cachedEyeLeft.TryGetSpriteIdByName(eyeOpen, out m_EyeOpenId);
			if (m_EyeClosedId == -1) cachedEyeLeft.TryGetSpriteIdByName(eyeClosed, out m_EyeClosedId);
			if (m_MouthOpenId == -1) cachedMouth.TryGetSpriteIdByName(mouthOpen, out m_MouthOpenId);
			if (m_MouthClosedId == -1) cachedMouth.TryGetSpriteIdByName(mouthClosed, out m_MouthClosedId);
		}
		StartCoroutine(coBlink());
	}
	
	IEnumerator coBlink()
	{
		// Checked once per blink cycle, so disabling takes effect at the next loop turn.
		while (enabled)
		{
			// Float Random.Range is inclusive, so the gap between blinks is 1 to 4.5 seconds.
			yield return new WaitForSeconds(Random.Range(1f, 4.5f));
			while (cachedAppliance.isPaused) yield return 0;
			if (m_IsBulb)
			{
				cachedEyes.spriteId = m_EyesClosedId;
				yield return new WaitForSeconds(0.15f);
				while (cachedAppliance.isPaused) yield return 0;
				cachedEyes.spriteId = m_EyesOpenId;
			}
			else
			{
				// The integer range yields 0 to 9, so the mouth toggles on about half the blinks.
				if (Random.Range(0, 10) < 5)
				{
					if (cachedMouth.spriteId == m_MouthOpenId)
					{
						cachedMouth.spriteId = m_MouthClosedId;
					}
					else
					{
						cachedMouth.spriteId = m_MouthOpenId;
					}
				}
				cachedEyeLeft.spriteId = m_EyeClosedId;
				cachedEyeRight.spriteId = m_EyeClosedId;
				yield return new WaitForSeconds(0.15f);
				while (cachedAppliance.isPaused) yield return 0;
				cachedEyeLeft.spriteId = m_EyeOpenId;
				cachedEyeRight.spriteId = m_EyeOpenId;
			}
		}
	}
	
	public Transform cachedTransform
	{
		get
		{
			if (m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}
	
	public BaseAppliance cachedAppliance
	{
		get 
		{
			if (m_Appliance == null)
			{
				m_Appliance = GetComponent<BaseAppliance>();
			}
			return m_Appliance;
		}
	}

	public tk2dSprite cachedEyes
	{
		get 
		{
			if (m_Eyes == null)
			{
				// If no such child exists the field stays null and the search repeats on every
				// access.
				Transform eyes = cachedTransform.FindChild("Eyes");
				if (eyes) m_Eyes = eyes.GetComponent<tk2dSprite>();
			}
			return m_Eyes;
		}
	}

	public tk2dSprite cachedEyeLeft
	{
		get 
		{
			if (m_EyeLeft == null)
			{
				Transform eyes = cachedTransform.FindChild("EyeLeft");
				if (eyes) m_EyeLeft = eyes.GetComponent<tk2dSprite>();
			}
			return m_EyeLeft;
		}
	}

	public tk2dSprite cachedEyeRight
	{
		get 
		{
			if (m_EyeRight == null)
			{
				Transform eyes = cachedTransform.FindChild("EyeRight");
				if (eyes) m_EyeRight = eyes.GetComponent<tk2dSprite>();
			}
			return m_EyeRight;
		}
	}

	public tk2dSprite cachedMouth
	{
		get 
		{
			if (m_Mouth == null)
			{
				Transform mouth = cachedTransform.FindChild("Mouth");
				if (mouth) m_Mouth = mouth.GetComponent<tk2dSprite>();
			}
			return m_Mouth;
		}
	}
}
