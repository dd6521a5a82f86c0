	/*
	 * Plays one music track on this object's own AudioSource and short effects on a pool of child
	 * AudioSources that Awake creates. Volumes and the mute state are loaded from PlayerPrefs and
	 * saved back to them. The instance that ran Awake most recently is the one exposed through
	 * Current. Music either switches at once or cross-fades through coroutines, fading the old
	 * track out over half the time and the new one in over the other half. Each effect takes the
	 * first idle channel.
	 */
	#region UsingDirectivesAndNamespace

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

#pragma warning disable 0067	// event never used warning

	#endregion

	public class SoundManager : MonoBehaviour
	{
		private static SoundManager s_Inst = null;
		public static SoundManager Current
		{
			get { return s_Inst; }
		}

		private Transform m_Transform = null;
		private AudioSource m_AudioSource = null;
		private float m_MusicVolume = 0.0f;
		private float m_SoundEffectVolume = 0.0f;
		private bool m_IsMuted = false;
		private AudioSource[] m_SoundChannels = null;

		/// <summary>
		/// This is read only in Awake, so changing it later does not resize the pool.
		/// </summary>
		public int numSoundChannels = 4;
		
		#region UnityMessages

		private void Awake()
		{
			s_Inst = this;
			
			// When nothing is stored yet, the defaults are 0.75 for music and 0.40 for effects.
			m_MusicVolume = PlayerPrefs.GetFloat("music_volume", 0.75f);
			m_SoundEffectVolume = PlayerPrefs.GetFloat("sound_effect_volume", 0.40f);
			m_IsMuted = (PlayerPrefs.GetInt("sound_muted", 0) == 1);
			
			m_SoundChannels = new AudioSource[numSoundChannels];
			for (int i = 0; i < numSoundChannels; ++i)
			{
				GameObject obj = new GameObject("Channel" + (i+1));
				obj.transform.parent = cachedTransform;
						
				m_SoundChannels[i] = obj.AddComponent<AudioSource>();
				m_SoundChannels[i].loop = false;
				m_SoundChannels[i].volume = m_SoundEffectVolume;
				m_SoundChannels[i].mute = m_IsMuted;
			}
			
			// The music AudioSource has to be on this same GameObject.
			cachedAudioSource.mute = m_IsMuted;
			cachedAudioSource.volume = m_MusicVolume;
		}
		
		#endregion
		
		#region PublicCallbacks
		
		public void Mute(tk2dButton sender)
		{
			// The button's toggle state becomes the mute state, which is also persisted through
			// the setter.
			isMuted = sender.isToggled;
		}
		
		#endregion;
		
		#region ScriptCallable
		
		public void PlayMusic(AudioClip music, float crossFadeTime)
		{
			if (crossFadeTime == 0.0f)
			{
				cachedAudioSource.clip = music;
				// The volume is restored because an earlier fade may have left it lower.
				cachedAudioSource.volume = m_MusicVolume;
				cachedAudioSource.Play();
			}
			else
			{
				StartCoroutine(coFadeToMusicOver(music, crossFadeTime));
			}
		}
		
		public void StopMusic(float fadeOutTime)
		{
			if (fadeOutTime == 0.0f)
			{
				cachedAudioSource.Stop();
				cachedAudioSource.clip = null;
			}
			else
			{
				StartCoroutine(coFadeOutMusic(fadeOutTime));
			}
		}
		
		/// <summary>
		/// t is clamped so the last step lands exactly on silence. Example: with fadeOutTime 1, a
		/// music volume of 0.75 and frames of 0.3 s, the volumes go 0.525, 0.3, 0.075 and then 0.
		/// </summary>
		private IEnumerator coFadeOutMusic(float fadeOutTime)
		{
			float t = 0.0f;
			while (t < fadeOutTime)
			{
				t += Time.deltaTime;
				if (t > fadeOutTime)
				{
					t = fadeOutTime;
				}
				
				cachedAudioSource.volume = Mathf.Lerp(m_MusicVolume, 0.0f, t / fadeOutTime);
				
				yield return 0;
			}
			
			cachedAudioSource.clip = null;
		}
		
		/// <summary>
		/// Example: a crossFadeTime of 2 fades out over 1 s and then in over 1 s. Both halves read
		/// m_MusicVolume every frame, so changing the volume mid-fade changes the target.
		/// </summary>
		private IEnumerator coFadeToMusicOver(AudioClip music, float crossFadeTime)
		{
			float duration = crossFadeTime / 2.0f;
			// Waiting on the nested coroutine means the clip is swapped only after the fade-out
			// has finished.
			yield return StartCoroutine(coFadeOutMusic(duration));
			
			cachedAudioSource.clip = music;
			cachedAudioSource.Play();
			
			float t = 0.0f;
			while (t < duration)
			{
				t += Time.deltaTime;
				if (t > duration)
				{
					t = duration;
				}
				
				cachedAudioSource.volume = Mathf.Lerp(0.0f, m_MusicVolume, t / duration);
				
				yield return 0;
			}
		}
		
		/// <summary>
		/// If every channel is busy, the sound is not played at all. The method needs Awake to have
		/// built the pool.
		/// </summary>
		public void PlaySound(AudioClip sound)
		{
			for (int i = 0; i < m_SoundChannels.Length; ++i)
			{
				if (m_SoundChannels[i].isPlaying == false)
				{
					m_SoundChannels[i].clip = sound;
					m_SoundChannels[i].Play();
					
					break;
				}
			}
		}

		#endregion
		
		#region Accessors & Mutators
		
		public new Transform cachedTransform {
			get {
				if (m_Transform == null)
				{
					m_Transform = transform;
				}
				
				return m_Transform;
			}
		}
		
		public new AudioSource cachedAudioSource { 
			get {
				if (m_AudioSource == null)
				{
					m_AudioSource = audio;
				}
				return m_AudioSource;
			}
		}
		
		public float musicVolume {
			get {
				return m_MusicVolume;
			}
			set {
				m_MusicVolume = value;
				// A fade that is running will overwrite this volume on its next frame.
				cachedAudioSource.volume = m_MusicVolume;
				
				PlayerPrefs.SetFloat("music_volume", m_MusicVolume);
			}
		}
		
		public float soundEffectVolume {
			get {
				return m_SoundEffectVolume;
			}
			set {
				m_SoundEffectVolume = value;
			
				PlayerPrefs.SetFloat("sound_effect_volume", m_SoundEffectVolume);
				
				// The null check lets the volume be set before Awake has built the pool. The
				// isMuted setter has no such check, so it needs Awake to have run.
				if (m_SoundChannels != null)
				{
					for (int i = 0; i < m_SoundChannels.Length; ++i)
					{
						m_SoundChannels[i].volume = m_SoundEffectVolume;
					}
				}
			}
		}
		
		public bool isMuted {
			get {
				return m_IsMuted;
			}
			set {
				m_IsMuted = value;
				
				cachedAudioSource.mute = m_IsMuted;
				
				for (int i = 0; i < m_SoundChannels.Length; ++i)
				{
					m_SoundChannels[i].mute = m_IsMuted;
				}
				
				PlayerPrefs.SetInt("sound_muted", m_IsMuted? 1 : 0);
			}
		}
		#endregion
	}
