// Stand-in for the Twitter (Android) plug-in's manager: no network; a tweet is logged and completes on the next frame
// (CustomGUI.TwitterPressed subscribes to the events after sharing).
using System;
using System.Collections;
using UnityEngine;

public class TwitterAndroidManager : MonoBehaviour
{
	public static Action tweetCompletedEvent;
	public static Action tweetFailedEvent;

	private static TwitterAndroidManager s_Current = null;

	public static TwitterAndroidManager Current
	{
		get
		{
			if (s_Current == null)
			{
				s_Current = new GameObject("TwitterAndroidManager").AddComponent<TwitterAndroidManager>();
			}
			return s_Current;
		}
	}

	public void ShareMessageOnTwitter(string message)
	{
		Debug.Log("Tweet: " + message);
		StartCoroutine(coTweetCompleted());
	}

	IEnumerator coTweetCompleted()
	{
		yield return null;
		if (tweetCompletedEvent != null)
		{
			tweetCompletedEvent();
		}
	}
}
