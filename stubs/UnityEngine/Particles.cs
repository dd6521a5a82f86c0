// Stand-in for Unity's engine: ParticleSystem (+Particle), ParticleEmitter, ParticleRenderer, ParticleAnimator, ParticleSystemRenderer (nothing is simulated or drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			Vector3 m_Position;
			float m_Size;

			public Vector3 position { get { return m_Position; } set { m_Position = value; } }
			public float size { get { return m_Size; } set { m_Size = value; } }
		}

		bool m_EnableEmission = true;
		Color m_StartColor = Color.white;
		bool m_Playing;
		Particle[] m_Particles = new Particle[0];

		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		/// <summary>
		/// Nothing is emitted on Play here, so the count holds only what SetParticles stored,
		/// unlike Unity, whose running systems spawn particles.
		/// </summary>
		public int particleCount { get { return m_Particles.Length; } }
		internal bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Clear()
		{
			m_Particles = new Particle[0];
		}

		// copies the live particles into the array; answers how many it copied
		public int GetParticles( Particle[] particles )
		{
			int count = System.Math.Min( particles.Length, m_Particles.Length );
			System.Array.Copy( m_Particles, particles, count );
			return count;
		}

		public void SetParticles( Particle[] particles, int size )
		{
			size = System.Math.Min( size, particles.Length );
			m_Particles = new Particle[size];
			System.Array.Copy( particles, m_Particles, size );
		}
	}

	public class ParticleEmitter : Component
	{
		bool m_Enabled = true;
		internal int m_EmitCount;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// counts the bursts asked for
		public void Emit()
		{
			// This only counts the call, unlike Unity, where Emit spawns particles.
			m_EmitCount++;
		}
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class ParticleAnimator : Component
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
