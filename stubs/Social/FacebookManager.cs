// Stand-in for the Facebook plug-in's manager: no network; a post is logged and completes on the next frame
// (CustomGUI.FacebookPressed subscribes to the events after posting).
using System;
using System.Collections;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	public static Action postCompletedEvent;
	public static Action postFailedEvent;

	private static FacebookManager s_Current = null;

	public static FacebookManager Current
	{
		get
		{
			if (s_Current == null)
			{
				s_Current = new GameObject("FacebookManager").AddComponent<FacebookManager>();
			}
			return s_Current;
		}
	}

	public void PostMessageToFacebook(string message)
	{
		Debug.Log("Facebook post: " + message);
		StartCoroutine(coPostCompleted());
	}

	IEnumerator coPostCompleted()
	{
		yield return null;
		if (postCompletedEvent != null)
		{
			postCompletedEvent();
		}
	}
}
