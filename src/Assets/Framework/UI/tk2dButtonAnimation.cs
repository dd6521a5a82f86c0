using UnityEngine;
using System.Collections;

/// <summary>
/// Script for interpolating color and scale of a button GUI element.
/// This acts as a base class if you want to implement your own buttoninterpolation behavior.
/// </summary>
[RequireComponent(typeof(tk2dButton))]
public abstract class tk2dButtonAnimation : MonoBehaviour 
{
	protected tk2dButton m_Button;
	protected float m_AnimPercent = 0.0f;
	void Awake()
	{
		m_Button = GetComponent<tk2dButton>();
	}
	void AnimateMe(tk2dButton sender)
	{
		StopAllCoroutines();
		if (m_Button.buttonPressed)
		{
			StartCoroutine(coAnimDown());
		}		
		else
		{
			StartCoroutine(coAnimUp());
		}
	}
	public abstract IEnumerator coAnimDown();
	public abstract IEnumerator coAnimUp();
}
