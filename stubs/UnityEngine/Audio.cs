// Stand-in for Unity's engine: AudioSource and AudioClip (no sound is played; playing is only state).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// seconds a clip plays; the stand-in has no sound data, so the host may set it (default 1 s)
		internal float m_Length = 1f;
	}

	public class AudioSource : Behaviour
	{
		float m_Volume = 1f;
		AudioClip m_Clip;
		bool m_Mute;
		bool m_Loop;
		bool m_Playing;
		float m_PlayStart;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01( value ); } }
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		// playing from Play until Stop, or until the clip's length has passed when not looping
		public bool isPlaying
		{
			get { return m_Playing && m_Clip != null && ( m_Loop || Time.s_Time < m_PlayStart + m_Clip.m_Length ); }
		}

		public void Play()
		{
			m_Playing = true;
			m_PlayStart = Time.s_Time;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		// a one-shot plays over the source and does not change isPlaying
		public void PlayOneShot( AudioClip clip )
		{
		}
	}
}
