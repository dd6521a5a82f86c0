// Stand-in for Unity's engine: Physics (a simple step of rigidbodies and axis-aligned boxes, raycasts), LayerMask, Ray, RaycastHit, Collision.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		// a pair of colliders, the same whichever way round
		struct Pair : System.IEquatable<Pair>
		{
			internal Collider a;
			internal Collider b;

			internal Pair( Collider a, Collider b )
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals( Pair other )
			{
				return ( (object)a == other.a && (object)b == other.b ) || ( (object)a == other.b && (object)b == other.a );
			}

			public override bool Equals( object other )
			{
				return other is Pair && Equals( (Pair)other );
			}

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( a ) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( b );
			}
		}

		static HashSet<Pair> s_Triggers = new HashSet<Pair>();
		static HashSet<Pair> s_Contacts = new HashSet<Pair>();

		internal static void Step( float dt )
		{
			List<Rigidbody> bodies = Object.FindLive<Rigidbody>();
			for( int i = 0; i < bodies.Count; i++ )
				bodies[i].Move( dt );

			List<Collider> colliders = Object.FindLive<Collider>();
			colliders.RemoveAll( c => !c.enabled );
			int count = colliders.Count;
			Bounds[] bounds = new Bounds[count];
			Rigidbody[] owners = new Rigidbody[count];
			for( int i = 0; i < count; i++ )
			{
				bounds[i] = colliders[i].worldBounds;
				owners[i] = colliders[i].attachedRigidbody;
			}

			HashSet<Pair> triggers = new HashSet<Pair>();
			HashSet<Pair> contacts = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>(), stayed = new List<Pair>(), touched = new List<Pair>();
			for( int i = 0; i < count; i++ )
			{
				for( int j = i + 1; j < count; j++ )
				{
					Rigidbody ra = owners[i], rb = owners[j];
					if( ( ra == null && rb == null ) || ( ra != null && (object)ra == rb ) )
						continue;
					if( !bounds[i].Intersects( bounds[j] ) )
						continue;
					Pair pair = new Pair( colliders[i], colliders[j] );
					if( colliders[i].isTrigger || colliders[j].isTrigger )
					{
						triggers.Add( pair );
						( s_Triggers.Contains( pair ) ? stayed : entered ).Add( pair );
					}
					else if( ( ra != null && !ra.isKinematic ) || ( rb != null && !rb.isKinematic ) )
					{
						contacts.Add( pair );
						if( !s_Contacts.Contains( pair ) )
							touched.Add( pair );
					}
				}
			}

			s_Triggers = triggers;
			s_Contacts = contacts;

			// Only enter and stay messages go out: a pair that stops overlapping sends no
			// OnTriggerExit, and touching pairs get no OnCollisionStay or OnCollisionExit, unlike
			// Unity, which sends all of these.
			for( int i = 0; i < entered.Count; i++ )
				SendBoth( entered[i], "OnTriggerEnter" );
			for( int i = 0; i < stayed.Count; i++ )
				SendBoth( stayed[i], "OnTriggerStay" );
			for( int i = 0; i < touched.Count; i++ )
			{
				Send( touched[i].a, "OnCollisionEnter", new Collision( touched[i].b ) );
				Send( touched[i].b, "OnCollisionEnter", new Collision( touched[i].a ) );
			}
		}

		static void SendBoth( Pair pair, string message )
		{
			Send( pair.a, message, pair.b );
			Send( pair.b, message, pair.a );
		}

		// to the collider's GameObject and, if it is another one, to its rigidbody's
		static void Send( Collider receiver, string message, object value )
		{
			if( !receiver.isInScene )
				return;
			GameObject go = receiver.gameObject;
			go.SendMessage( message, value );
			Rigidbody body = receiver.attachedRigidbody;
			if( body != null && body.gameObject != go && body.gameObject.activeInHierarchy )
				body.gameObject.SendMessage( message, value );
		}

		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance )
		{
			// ~0 tests every layer, whereas Unity's default raycast mask leaves out the Ignore
			// Raycast layer.
			return Raycast( origin, direction, out hitInfo, distance, ~0 );
		}

		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask )
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			List<Collider> colliders = Object.FindLive<Collider>();
			for( int i = 0; i < colliders.Count; i++ )
			{
				RaycastHit candidate;
				if( ( ( 1 << colliders[i].gameObject.layer ) & layerMask ) == 0 )
					continue;
				if( colliders[i].Raycast( new Ray( origin, direction ), out candidate, distance ) && ( !hit || candidate.distance < hitInfo.distance ) )
				{
					hitInfo = candidate;
					hit = true;
				}
			}
			return hit;
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer( string layerName )
		{
			// Only these three names are known, where Unity looks layers up in the project
			// settings; any other name gives -1, as Unity does for a name that is not defined.
			switch( layerName )
			{
				case "Default": return 0;
				case "Collidable": return 8;
				case "OtherCollidable": return 9;
				default: return -1;
			}
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray( Vector3 origin, Vector3 direction )
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		internal Vector3 origin { get { return m_Origin; } }
		internal Vector3 direction { get { return m_Direction; } }

		internal Vector3 GetPoint( float distance )
		{
			return m_Origin + m_Direction * distance;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		internal Vector3 point { get { return m_Point; } }
		internal float distance { get { return m_Distance; } }
	}

	public class Collision
	{
		Collider m_Collider;

		internal Collision( Collider other )
		{
			m_Collider = other;
		}

		// the other side: its rigidbody's GameObject, else its collider's
		public GameObject gameObject
		{
			get
			{
				Rigidbody body = m_Collider.attachedRigidbody;
				return body != null ? body.gameObject : m_Collider.gameObject;
			}
		}
	}

	public enum CollisionDetectionMode
	{
		ContinuousDynamic = 2
	}
}
