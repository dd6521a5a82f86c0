/*
 * Runs the intro of the chase scene and then ties the world's speed to the player's dragon.
 * OnEnable starts coHandleRichieSpeed, which first waits for coAnimIn to slide the dragon group
 * and the player's dragon in from the left and spin up four background layers. After that it
 * snapshots the layer and dragon speeds. Whenever the player's moveSpeed changes, it re-eases
 * every layer and dragon between its snapshot and a faster target by the player's fraction of
 * maxSpeed. Pause and Resume pass the call on to the layers and the dragons.
 */
using UnityEngine;
using System.Collections;

public class MovementManager : MonoBehaviour
{
	public ObjectRepeator[] backgroundLayers;
	public Transform dragonsParent;
	public DragonController[] dragons;
	public DragonController richieDragon;
	
	private bool m_IsPaused;
	
	private void OnEnable()
	{
		StartCoroutine(coHandleRichieSpeed());
	}
	
	private IEnumerator coAnimIn()
	{
		float t = 0;
		float duration = 1.3f;
		
		while (t < duration)
		{
			t += Time.deltaTime;
			if (t > duration) t = duration;
			
			while (m_IsPaused) yield return 0;

			// The player's dragon stays 140 units behind the group throughout: -1640 vs -1500,
			// -340 vs -200, and -140 vs 0.
			dragonsParent.localPosition = new Vector3(tk2dEasing.Ease(-1500, -200, t / duration),
			                                          dragonsParent.localPosition.y,
			                                          dragonsParent.localPosition.z);
			richieDragon.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(-1640, -340, t / duration),
			                                                                         richieDragon.cachedTransform.localPosition.y,
			                                                                         richieDragon.cachedTransform.localPosition.z);
			yield return 0;
		}
		
		t = 0;
		duration = 0.2f;
		
		while (t < duration)
		{
			t += Time.deltaTime;
			if (t > duration) t = duration;
			
			while (m_IsPaused) yield return 0;

			dragonsParent.localPosition = new Vector3(tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, -200, 0, t / duration),
			                                          dragonsParent.localPosition.y,
			                                          dragonsParent.localPosition.z);
			richieDragon.cachedTransform.localPosition = new Vector3(tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, -340, -140, t / duration),
			                                                                         richieDragon.cachedTransform.localPosition.y,
			                                                                         richieDragon.cachedTransform.localPosition.z);
			// The layer speeds rise from 0 only during the last 0.2 s of the intro. Layers 0 to 3
			// must exist.
			backgroundLayers[0].moveSpeed = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, -50, t / duration);
			backgroundLayers[1].moveSpeed = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, -75, t / duration);
			backgroundLayers[2].moveSpeed = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, -100, t / duration);
			backgroundLayers[3].moveSpeed = tk2dEasing.Ease(EasingDirection.Out, EasingType.Quadratic, 0, -125, t / duration);
			
			yield return 0;
		}
	}
	
	private IEnumerator coHandleRichieSpeed()
	{
		yield return StartCoroutine(coAnimIn());
		// The snapshots are taken after the intro, so the ramp starts from the speeds the intro
		// set. Layers 0 to 3 and dragons 0 to 4 must exist, and the loops below index these arrays
		// by the same i.
		float oldSpeed = richieDragon.moveSpeed;
		
		float[] startBGSpeed = new float[]
		{
			backgroundLayers[0].moveSpeed,
			backgroundLayers[1].moveSpeed,
			backgroundLayers[2].moveSpeed,
			backgroundLayers[3].moveSpeed
		};
		
		float[] startDragonSpeed = new float[]
		{
			dragons[0].moveSpeed,
			dragons[1].moveSpeed,
			dragons[2].moveSpeed,
			dragons[3].moveSpeed,
			dragons[4].moveSpeed
		};
		
		while (enabled)
		{
			while (m_IsPaused) yield return 0;

			if (oldSpeed != richieDragon.moveSpeed)
			{
				oldSpeed = richieDragon.moveSpeed;
				
				for (int i = 0; i < backgroundLayers.Length; i++)
				{
					// The target multiplier is (i + (i+1)/10) * 3, which gives 0.3, 3.6, 6.9 and
					// 10.2 for layers 0 to 3. Layer 1 at -75 therefore goes toward -270 at full
					// player speed.
					backgroundLayers[i].moveSpeed = tk2dEasing.Ease(startBGSpeed[i], startBGSpeed[i] * ((i + ((i + 1f) / 10f)) * 3f), richieDragon.moveSpeed / richieDragon.maxSpeed);
				}
				
				for (int i = 0; i < dragons.Length; i++)
				{
					// At full player speed each dragon's speed drops by maxSpeed. A dragon at 400
					// with maxSpeed 1000 goes to -600 and moves backwards past the player.
					dragons[i].moveSpeed = tk2dEasing.Ease(startDragonSpeed[i], startDragonSpeed[i] - richieDragon.maxSpeed, richieDragon.moveSpeed / richieDragon.maxSpeed);
				}
			}
			yield return 0;
		}
	}
	
	public void Pause()
	{
		m_IsPaused = true;
		for (int i = 0; i < backgroundLayers.Length; i++) backgroundLayers[i].Pause();
		for (int i = 0; i < dragons.Length; i++) dragons[i].Pause();
	}
	
	public void Resume()
	{
		m_IsPaused = false;
		for (int i = 0; i < backgroundLayers.Length; i++) backgroundLayers[i].Resume();
		for (int i = 0; i < dragons.Length; i++) dragons[i].Resume();
	}
}
