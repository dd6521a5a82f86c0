/*
 * Starts a mini-game once it is enabled. It makes sceneCamera the main camera and fades out the
 * title sprite and its Fade child. Only then does it enable scriptsToEnable, the pause button and,
 * when underground, the GUI's smoke effects.
 */
using UnityEngine;
using System.Collections;

public class MiniGameMaster : MonoBehaviour {

	private Transform m_Transform;

	public Transform cachedTransform
	{
		get
		{
			if(m_Transform == null)
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	private CustomGUI m_GUI;

	public CustomGUI cachedGUI
	{
		get
		{
			if(m_GUI == null)
			{
				CustomGUI foundGUI = null;
				// Prefers a child named GUI and falls back to any object named GUI in the scene.
				Transform child = cachedTransform.FindChild("GUI");
				if(!child)
				{
					foundGUI = GameObject.Find("GUI").GetComponent<CustomGUI>();
				}
				else
				{
					foundGUI = child.GetComponent<CustomGUI>();
				}
				if(foundGUI != null)
				{
					m_GUI = foundGUI;
				}
				else
				{
					Debug.LogError("Error! Couldn't Find GUI in Scene");
				}
			}
			return m_GUI;
		}
		set
		{
			m_GUI = value;
		}
	}

	public Camera sceneCamera;
	public tk2dSprite titleSprite;
	public MonoBehaviour[] scriptsToEnable;

	public virtual void OnEnable()
	{
		sceneCamera.tag = "MainCamera";
		if(titleSprite != null)
		{
			// The enabling steps sit at the end of the fade, so without a titleSprite none of them
			// run from this class.
			StartCoroutine(coFadeOutTitle());
		}
	}

	private IEnumerator coFadeOutTitle()
	{
		yield return new WaitForSeconds(1);
		FourVertexGradient fade = titleSprite.cachedTransform.FindChild("Fade").GetComponent<FourVertexGradient>();
		float startAlpha = fade.color.a;
		float t = 0f;
		float duration = 1f;
		while(t < duration)
		{
			t += Time.deltaTime;
			if(t > duration)
			{
				t = duration;
			}
			// The title fades from full alpha and the Fade overlay from whatever alpha it had,
			// both reaching 0 after one second.
			titleSprite.color = new Color(titleSprite.color.r, titleSprite.color.g, titleSprite.color.b, tk2dEasing.Ease(1f, 0f, t / duration));
			fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, tk2dEasing.Ease(startAlpha, 0f, t / duration));
			yield return 0;
		}

		foreach(MonoBehaviour script in scriptsToEnable)
		{
			script.enabled = true;
		}
		cachedGUI.cachedPauseButton.enabled = true;
		if(cachedGUI.isUnderground)
		{
			cachedGUI.smokeParticleEmitter.enabled = true;
			cachedGUI.smokeParticalRenderer.enabled = true;
			cachedGUI.smokeParticalAnimator.GetComponent<tk2dRelativePos>().enabled = true;
		}
	}
}
