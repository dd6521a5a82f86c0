// Stand-in for Unity's engine: Color, RGBA in 0..1.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color( float r, float g, float b )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color white { get { return new Color( 1f, 1f, 1f, 1f ); } }

		internal static Color Lerp( Color from, Color to, float t )
		{
			t = Mathf.Clamp01( t );
			return new Color( from.r + ( to.r - from.r ) * t, from.g + ( to.g - from.g ) * t, from.b + ( to.b - from.b ) * t, from.a + ( to.a - from.a ) * t );
		}

		/// <summary>
		/// Compares each channel exactly, unlike Unity, whose == treats nearly equal colors as
		/// equal.
		/// </summary>
		public static bool operator ==( Color lhs, Color rhs )
		{
			return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;
		}

		public static bool operator !=( Color lhs, Color rhs )
		{
			return !( lhs == rhs );
		}

		public override bool Equals( object other )
		{
			if( !( other is Color ) )
				return false;
			Color c = (Color)other;
			return r.Equals( c.r ) && g.Equals( c.g ) && b.Equals( c.b ) && a.Equals( c.a );
		}

		public override string ToString()
		{
			return string.Format( "({0}, {1}, {2}, {3})", r, g, b, a );
		}
	}
}
