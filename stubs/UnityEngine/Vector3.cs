// Stand-in for Unity's engine: Vector3, a 3D point or direction.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				// Here only a length of exactly zero gives zero, whereas Unity gives zero for any
				// length at or below 1e-5.
				return m > 0f ? this * ( 1f / m ) : zero;
			}
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		internal float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }

		internal float this[int index]
		{
			// Any index other than 0 or 1 reads or writes z, where Unity throws for an index
			// outside 0 to 2.
			get { return index == 0 ? x : ( index == 1 ? y : z ); }
			set
			{
				if( index == 0 ) x = value;
				else if( index == 1 ) y = value;
				else z = value;
			}
		}

		internal static float Dot( Vector3 a, Vector3 b )
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		internal static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}

		internal static Vector3 Scale( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
		}

		// a / b per axis; an axis of b that is zero gives zero.
		internal static Vector3 Divide( Vector3 a, Vector3 b )
		{
			return new Vector3( b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f );
		}

		internal static Vector3 Lerp( Vector3 a, Vector3 b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Vector3( a.x + ( b.x - a.x ) * t, a.y + ( b.y - a.y ) * t, a.z + ( b.z - a.z ) * t );
		}

		internal static Vector3 Min( Vector3 a, Vector3 b )
		{
			return new Vector3( Math.Min( a.x, b.x ), Math.Min( a.y, b.y ), Math.Min( a.z, b.z ) );
		}

		internal static Vector3 Max( Vector3 a, Vector3 b )
		{
			return new Vector3( Math.Max( a.x, b.x ), Math.Max( a.y, b.y ), Math.Max( a.z, b.z ) );
		}

		internal static Vector3 Abs( Vector3 a )
		{
			return new Vector3( Math.Abs( a.x ), Math.Abs( a.y ), Math.Abs( a.z ) );
		}

		public static Vector3 operator +( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		}

		public static Vector3 operator -( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		}

		public static Vector3 operator *( Vector3 a, float d )
		{
			return new Vector3( a.x * d, a.y * d, a.z * d );
		}

		public static Vector3 operator *( float d, Vector3 a )
		{
			return new Vector3( a.x * d, a.y * d, a.z * d );
		}

		public static bool operator ==( Vector3 lhs, Vector3 rhs )
		{
			// This is an exact test per axis, unlike Unity, which also calls vectors a tiny
			// distance apart equal.
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z;
		}

		public static bool operator !=( Vector3 lhs, Vector3 rhs )
		{
			return !( lhs == rhs );
		}

		public override bool Equals( object other )
		{
			if( !( other is Vector3 ) )
				return false;
			Vector3 v = (Vector3)other;
			return x.Equals( v.x ) && y.Equals( v.y ) && z.Equals( v.z );
		}

		public override int GetHashCode()
		{
			return HashCode.Combine( x, y, z );
		}

		public override string ToString()
		{
			return string.Format( "({0}, {1}, {2})", x, y, z );
		}
	}
}
