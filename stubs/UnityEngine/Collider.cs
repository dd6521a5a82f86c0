// Stand-in for Unity's engine: colliders, each taken as an axis-aligned box in world space.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// enabled, not destroyed, on an active GameObject
		internal bool isInScene { get { return this != null && m_Enabled && gameObject.activeInHierarchy; } }

		// the Rigidbody on this GameObject or the nearest parent
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for( Transform t = transform; t != null; t = t.parent )
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if( body != null )
						return body;
				}
				return null;
			}
		}

		internal virtual Bounds worldBounds
		{
			get { return new Bounds( transform.position, Vector3.zero ); }
		}

		// a box around a local center with local half extents, scaled (rotation is ignored)
		internal Bounds WorldBox( Vector3 center, Vector3 extents )
		{
			return new Bounds( transform.TransformPoint( center ), Vector3.Abs( Vector3.Scale( extents, transform.lossyScale ) ) * 2f );
		}

		/// <summary>
		/// Hits are tested against the axis-aligned box from worldBounds, so a SphereCollider or
		/// CapsuleCollider is hit at its box corners, unlike Unity, which tests the collider's true
		/// shape.
		/// </summary>
		public bool Raycast( Ray ray, out RaycastHit hitInfo, float distance )
		{
			hitInfo = new RaycastHit();
			if( !isInScene )
				return false;
			Bounds box = worldBounds;
			float hitDistance;
			// as in Unity, a ray that starts inside the collider does not hit it
			if( box.Contains( ray.origin ) || !box.IntersectRay( ray.origin, ray.direction, out hitDistance ) || hitDistance > distance )
				return false;
			hitInfo.m_Collider = this;
			hitInfo.m_Distance = hitDistance;
			hitInfo.m_Point = ray.GetPoint( hitDistance );
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		[Obsolete]
		public Vector3 extents { get { return m_Size * 0.5f; } set { m_Size = value * 2f; } }

		internal override Bounds worldBounds
		{
			get { return WorldBox( m_Center, m_Size * 0.5f ); }
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Bounds worldBounds
		{
			get
			{
				Vector3 s = Vector3.Abs( transform.lossyScale );
				float r = m_Radius * Math.Max( s.x, Math.Max( s.y, s.z ) );
				return new Bounds( transform.TransformPoint( m_Center ), new Vector3( r, r, r ) * 2f );
			}
		}
	}

	/// <summary>
	/// Unlike Unity's CapsuleCollider, this stub has no direction property, so the capsule cannot
	/// be laid along x or z.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;
		float m_Height = 2f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		// upright along y
		internal override Bounds worldBounds
		{
			get
			{
				Vector3 s = Vector3.Abs( transform.lossyScale );
				float r = m_Radius * Math.Max( s.x, s.z );
				float h = Math.Max( m_Height * 0.5f * s.y, r );
				return new Bounds( transform.TransformPoint( m_Center ), new Vector3( r, h, r ) * 2f );
			}
		}
	}

	/// <summary>
	/// This stub has no sharedMesh of its own, unlike Unity's MeshCollider, so its shape comes from
	/// the MeshFilter or the renderer.
	/// </summary>
	public class MeshCollider : Collider
	{
		// the MeshFilter's mesh, else the renderer's bounds
		internal override Bounds worldBounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if( filter != null && filter.sharedMesh != null )
					return filter.sharedMesh.bounds.Transformed( transform.TransformPoint );
				Renderer r = GetComponent<Renderer>();
				return r != null ? r.worldBounds : base.worldBounds;
			}
		}
	}
}
