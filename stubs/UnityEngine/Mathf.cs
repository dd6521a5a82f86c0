// Stand-in for Unity's engine: Mathf (float maths) and Random (seedable for repeatable runs).
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 180f / PI;
		internal const float Deg2Rad = PI / 180f;

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int value ) { return Math.Abs( value ); }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static float Min( float a, float b ) { return a < b ? a : b; }

		public static float Clamp( float value, float min, float max )
		{
			if( value < min )
				return min;
			return value > max ? max : value;
		}

		public static int Clamp( int value, int min, int max )
		{
			if( value < min )
				return min;
			return value > max ? max : value;
		}

		public static float Clamp01( float value ) { return Clamp( value, 0f, 1f ); }
		public static float Lerp( float from, float to, float t ) { return from + ( to - from ) * Clamp01( t ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static int RoundToInt( float f ) { return (int)Math.Round( f ); }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
		public static float Floor( float f ) { return (float)Math.Floor( f ); }
		public static float Pow( float f, float p ) { return (float)Math.Pow( f, p ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
	}

	public sealed class Random
	{
		/// <summary>
		/// Random starts from a fixed seed of 0, so each run gives the same numbers, unlike Unity,
		/// which picks a different seed at startup.
		/// </summary>
		static System.Random s_Random = new System.Random( 0 );

		internal static void Seed( int seed )
		{
			s_Random = new System.Random( seed );
		}

		// min and max both included
		public static float Range( float min, float max )
		{
			return min + (float)s_Random.NextDouble() * ( max - min );
		}

		// max excluded (unless min == max)
		public static int Range( int min, int max )
		{
			if( max <= min )
				return min;
			return s_Random.Next( min, max );
		}
	}
}
