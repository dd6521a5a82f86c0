	/*
	 * Builds two string-to-clip lookup tables, one for sound effects and one for music, from
	 * parallel key and value lists filled in the Inspector. Awake pairs each key with the value at
	 * the same index and then drops the lists, so the lists must be filled before Awake and are
	 * null afterwards. Lookups give null or false for an unknown key, and only music can be added
	 * at run time.
	 */
	#region UsingDirectivesAndNamespace

using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

	#endregion

	public class SoundBox : MonoBehaviour
	{
		public List<string> soundEffectKeys = new List<string>();
		public List<AudioClip> soundEffectVals = new List<AudioClip>();
		private Dictionary<string, AudioClip> m_SoundEffects = new Dictionary<string, AudioClip>();

		public List<string> musicKeys = new List<string>();
		public List<AudioClip> musicVals = new List<AudioClip>();
		private Dictionary<string, AudioClip> m_Music = new Dictionary<string, AudioClip>();
		
		#region UnityMessages

		private void Awake()
		{
			if (soundEffectKeys.Count != soundEffectVals.Count || musicKeys.Count != musicVals.Count)
			{
				Debug.LogError("Error! Sound Effect Keys & Sound Effect Values don't have the same length");
			}
			
			for (int i = 0; i < soundEffectKeys.Count; ++i)
			{
				// Dictionary.Add throws on a duplicate key, so every key in a list must be unique.
				m_SoundEffects.Add(soundEffectKeys[i], soundEffectVals[i]);
			}
			
			for (int i = 0; i < musicKeys.Count; ++i)
			{
				m_Music.Add(musicKeys[i], musicVals[i]);
			}
			
			// Memory saving!
			soundEffectKeys = null;
			soundEffectVals = null;
			
			musicKeys = null;
			musicVals = null;
		}
		
		#endregion
		
		#region Accessors & Mutators
		
		public AudioClip GetSoundForKey(string key)
		{
			AudioClip toReturn = null;
			
			m_SoundEffects.TryGetValue(key, out toReturn);
			
			return toReturn;
		}
		
		public bool TryGetSoundForKey(string key, out AudioClip clip)
		{
			return m_SoundEffects.TryGetValue(key, out clip);
		}
		
		public void AddMusicForKey(AudioClip music, string key)
		{
			// Add does not overwrite, so reusing an existing key throws.
			m_Music.Add(key, music);
		}
		
		public AudioClip GetMusicForKey(string key)
		{
			AudioClip toReturn = null;
			
			m_Music.TryGetValue(key, out toReturn);
			
			return toReturn;
		}
		
		public bool TryGetMusicForKey(string key, out AudioClip clip)
		{
			return m_Music.TryGetValue(key, out clip);
		}
			
		#endregion
	}
