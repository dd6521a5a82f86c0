	/*
	 * While the component is enabled, it waits a random 1.5 to 7 seconds, fades the sprite in over
	 * 0.1 s, emits a burst from the child "SparkEmitter", fades out over 0.2 s and hides the
	 * renderer. OnEnable stops any earlier loop on this component before starting a new one.
	 * Because disabling a MonoBehaviour does not stop its coroutines, the loop checks enabled
	 * after each wait.
	 */
	#region UsingDirectivesAndNamespace

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0067	// event never used warning

	#endregion

	public class SparkScript : MonoBehaviour
	{
		private tk2dSprite m_Sprite = null;
		private ParticleEmitter m_SparkEmitter = null;
		private Renderer m_SparkEmitterRenderer = null;
		
		#region UnityMessages
		
		private void OnEnable()
		{
			StopAllCoroutines();
			StartCoroutine(coSparkRandomly());
		}
		
		public IEnumerator coSparkRandomly()
		{
			while (enabled)
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 7.0f));
			
				if (!enabled)
				{
					break;	
				}
				
				// Alpha is set to zero before the renderer is shown, so the fade starts from
				// invisible.
				cachedSprite.color = new Color(cachedSprite.color.r, cachedSprite.color.g, cachedSprite.color.b, 0.0f);
				cachedSprite.cachedRenderer.enabled = true;
				yield return StartCoroutine(cachedSprite.coColour(cachedSprite.color.r, cachedSprite.color.g, cachedSprite.color.b, 1.0f, 0.1f));		// To Max Alpha
				
				// If the component was disabled during the fade-in, the sprite is hidden here
				// rather than left visible.
				if (!enabled)
				{
					cachedSprite.cachedRenderer.enabled = false;
					break;	
				}
				
				cachedSparkEmitter.Emit();
				
				yield return StartCoroutine(cachedSprite.coColour(cachedSprite.color.r, cachedSprite.color.g, cachedSprite.color.b, 0.0f, 0.2f));		// To Zero Alpha	
				
				cachedSprite.cachedRenderer.enabled = false;
				
				if (!enabled)
				{
					break;	
				}
			}
		}

		#endregion
		
		#region Accessors & Mutators
		
		public tk2dSprite cachedSprite { 
			get {
				if (m_Sprite == null)
				{
					m_Sprite = GetComponent<tk2dSprite>();
				}
				return m_Sprite;
			}
		}
		
		public ParticleEmitter cachedSparkEmitter { 
			get {
				if (m_SparkEmitter == null)
				{
					// The emitter is found by the child name "SparkEmitter" under the sprite's
					// transform.
					m_SparkEmitter = ((ParticleEmitter)cachedSprite.cachedTransform.FindChild("SparkEmitter").GetComponent(typeof(ParticleEmitter)));
				}
				return m_SparkEmitter;
			}
		}
		
		public Renderer cachedSparkEmitterRenderer { 
			get {
				if (m_SparkEmitterRenderer == null)
				{
					m_SparkEmitterRenderer = ((Renderer)cachedSparkEmitter.GetComponent(typeof(Renderer)));
				}
				return m_SparkEmitterRenderer;
			}
		}
		
		#endregion
	}
