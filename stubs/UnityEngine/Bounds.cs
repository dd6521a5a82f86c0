// Stand-in for Unity's engine: Bounds, an axis-aligned box.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds( Vector3 center, Vector3 size )
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		/// <summary>
		/// center, size, min, max, Intersects and IntersectRay are internal in this stub, so game
		/// code cannot reach them, unlike Unity, where they are public.
		/// </summary>
		internal Vector3 center { get { return m_Center; } set { m_Center = value; } }
		internal Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		internal Vector3 min { get { return m_Center - m_Extents; } }
		internal Vector3 max { get { return m_Center + m_Extents; } }

		public bool Contains( Vector3 point )
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		internal static Bounds FromMinMax( Vector3 lo, Vector3 hi )
		{
			return new Bounds( ( lo + hi ) * 0.5f, hi - lo );
		}

		internal bool Intersects( Bounds other )
		{
			Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}

		// Slab test: distance along the (normalised) direction to the first point inside the box, or false.
		internal bool IntersectRay( Vector3 origin, Vector3 direction, out float distance )
		{
			Vector3 lo = min, hi = max;
			float tMin = 0f, tMax = float.MaxValue;
			distance = 0f;
			for( int i = 0; i < 3; i++ )
			{
				float o = origin[i], d = direction[i];
				if( Math.Abs( d ) < 1E-08f )
				{
					if( o < lo[i] || o > hi[i] )
						return false;
					continue;
				}
				float t1 = ( lo[i] - o ) / d, t2 = ( hi[i] - o ) / d;
				if( t1 > t2 )
				{
					float t = t1; t1 = t2; t2 = t;
				}
				tMin = Math.Max( tMin, t1 );
				tMax = Math.Min( tMax, t2 );
				if( tMin > tMax )
					return false;
			}
			distance = tMin;
			return true;
		}

		// The world box around this box's eight corners moved through a transform-like mapping.
		internal Bounds Transformed( Func<Vector3, Vector3> map )
		{
			Vector3 lo = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
			Vector3 hi = new Vector3( float.MinValue, float.MinValue, float.MinValue );
			for( int i = 0; i < 8; i++ )
			{
				Vector3 corner = m_Center + new Vector3( ( i & 1 ) != 0 ? m_Extents.x : -m_Extents.x, ( i & 2 ) != 0 ? m_Extents.y : -m_Extents.y, ( i & 4 ) != 0 ? m_Extents.z : -m_Extents.z );
				Vector3 p = map( corner );
				lo = Vector3.Min( lo, p );
				hi = Vector3.Max( hi, p );
			}
			return FromMinMax( lo, hi );
		}
	}
}
