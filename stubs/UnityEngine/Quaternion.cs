// Stand-in for Unity's engine: Quaternion, a rotation (Euler angles in degrees, applied in Z, X, Y order as Unity does).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		internal float x;
		internal float y;
		internal float z;
		internal float w;

		internal Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		internal static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		public static Quaternion Euler( float x, float y, float z )
		{
			float d = Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion( (float)Math.Sin( x * d ), 0f, 0f, (float)Math.Cos( x * d ) );
			Quaternion qy = new Quaternion( 0f, (float)Math.Sin( y * d ), 0f, (float)Math.Cos( y * d ) );
			Quaternion qz = new Quaternion( 0f, 0f, (float)Math.Sin( z * d ), (float)Math.Cos( z * d ) );
			return Multiply( qy, Multiply( qx, qz ) );
		}

		public static Quaternion Euler( Vector3 euler )
		{
			return Euler( euler.x, euler.y, euler.z );
		}

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * ( y * z - w * x );
				float ex, ey, ez;
				if( Math.Abs( m12 ) < 0.9999f )
				{
					ex = (float)Math.Asin( -m12 );
					ey = (float)Math.Atan2( 2f * ( x * z + w * y ), 1f - 2f * ( x * x + y * y ) );
					ez = (float)Math.Atan2( 2f * ( x * y + w * z ), 1f - 2f * ( x * x + z * z ) );
				}
				else
				{
					// looking straight up or down: put the whole turn on y
					ex = m12 < 0f ? (float)Math.PI * 0.5f : -(float)Math.PI * 0.5f;
					ey = (float)Math.Atan2( -2f * ( x * z - w * y ), 1f - 2f * ( y * y + z * z ) );
					ez = 0f;
				}
				return new Vector3( Wrap( ex * Mathf.Rad2Deg ), Wrap( ey * Mathf.Rad2Deg ), Wrap( ez * Mathf.Rad2Deg ) );
			}
			set
			{
				this = Euler( value );
			}
		}

		static float Wrap( float degrees )
		{
			degrees %= 360f;
			if( degrees < 0f )
				degrees += 360f;
			return degrees >= 360f ? 0f : degrees + 0f;	// + 0f turns -0 into 0
		}

		internal static float Dot( Quaternion a, Quaternion b )
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		internal static Quaternion Multiply( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		internal static Quaternion Inverse( Quaternion q )
		{
			float n = Dot( q, q );
			if( n <= 0f )
				return identity;
			return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}

		internal static Vector3 RotateVector( Quaternion q, Vector3 v )
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Vector3.Cross( u, v ) * 2f;
			return v + t * q.w + Vector3.Cross( u, t );
		}

		internal static Quaternion AngleAxis( float degrees, Vector3 axis )
		{
			Vector3 n = axis.normalized;
			float h = degrees * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin( h );
			return new Quaternion( n.x * s, n.y * s, n.z * s, (float)Math.Cos( h ) );
		}

		internal Quaternion Normalized()
		{
			float n = (float)Math.Sqrt( Dot( this, this ) );
			return n > 1E-06f ? new Quaternion( x / n, y / n, z / n, w / n ) : identity;
		}

		public static Quaternion Lerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			float s = Dot( a, b ) < 0f ? -1f : 1f;
			return new Quaternion( a.x + ( s * b.x - a.x ) * t, a.y + ( s * b.y - a.y ) * t, a.z + ( s * b.z - a.z ) * t, a.w + ( s * b.w - a.w ) * t ).Normalized();
		}

		public static bool operator ==( Quaternion lhs, Quaternion rhs )
		{
			// Each component is compared exactly, whereas Unity counts two rotations as equal when
			// their dot product is within a tiny tolerance of 1.
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z && lhs.w == rhs.w;
		}

		public static bool operator !=( Quaternion lhs, Quaternion rhs )
		{
			return !( lhs == rhs );
		}

		public override bool Equals( object other )
		{
			if( !( other is Quaternion ) )
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals( q.x ) && y.Equals( q.y ) && z.Equals( q.z ) && w.Equals( q.w );
		}

		public override string ToString()
		{
			return string.Format( "({0}, {1}, {2}, {3})", x, y, z, w );
		}
	}
}
