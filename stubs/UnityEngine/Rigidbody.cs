// Stand-in for Unity's engine: Rigidbody, moved by its velocity (and gravity) in each physics step.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_Velocity;
		RigidbodyConstraints m_Constraints;
		bool m_IsKinematic;
		bool m_UseGravity = true;
		CollisionDetectionMode m_CollisionDetectionMode;
		Vector3 m_CenterOfMass;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public CollisionDetectionMode collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }

		// one physics step: gravity, frozen axes lose their velocity, then the move
		internal void Move( float dt )
		{
			if( m_IsKinematic )
				return;
			// Gravity is fixed at -9.81 here, while Unity reads Physics.gravity, whose default is
			// this same value.
			if( m_UseGravity )
				m_Velocity.y += -9.81f * dt;
			if( ( m_Constraints & RigidbodyConstraints.FreezePositionX ) != 0 )
				m_Velocity.x = 0f;
			if( ( m_Constraints & RigidbodyConstraints.FreezePositionY ) != 0 )
				m_Velocity.y = 0f;
			if( ( m_Constraints & RigidbodyConstraints.FreezePositionZ ) != 0 )
				m_Velocity.z = 0f;
			// No collision is tested here, unlike Unity's physics.
			if( m_Velocity.x != 0f || m_Velocity.y != 0f || m_Velocity.z != 0f )
				transform.position = transform.position + m_Velocity * dt;
		}
	}

	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}
}
