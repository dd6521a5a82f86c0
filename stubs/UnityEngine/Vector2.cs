// Stand-in for Unity's engine: Vector2, a 2D point or direction.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2( 0f, 0f ); } }

		public static float Dot( Vector2 lhs, Vector2 rhs )
		{
			return lhs.x * rhs.x + lhs.y * rhs.y;
		}

		internal float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }

		public static Vector2 operator +( Vector2 a, Vector2 b )
		{
			return new Vector2( a.x + b.x, a.y + b.y );
		}

		public static bool operator ==( Vector2 lhs, Vector2 rhs )
		{
			// This is an exact test per axis, unlike Unity, which also calls vectors a tiny
			// distance apart equal.
			return lhs.x == rhs.x && lhs.y == rhs.y;
		}

		public static bool operator !=( Vector2 lhs, Vector2 rhs )
		{
			return !( lhs == rhs );
		}

		public static implicit operator Vector2( Vector3 v )
		{
			return new Vector2( v.x, v.y );
		}

		public static implicit operator Vector3( Vector2 v )
		{
			return new Vector3( v.x, v.y, 0f );
		}

		public override bool Equals( object other )
		{
			if( !( other is Vector2 ) )
				return false;
			Vector2 v = (Vector2)other;
			return x.Equals( v.x ) && y.Equals( v.y );
		}

		public override string ToString()
		{
			return string.Format( "({0}, {1})", x, y );
		}
	}
}
