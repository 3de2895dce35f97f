// Stand-in for the Unity engine's math types (Unity is not rebuilt here): Vector2, Vector3,
// Quaternion, Color, Mathf and Random, with the members that src/ and the stand-ins use.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which generates with its own xorshift-based generator, this stub draws from
	/// System.Random, so the same seed gives other numbers here.
	/// </summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }

		public static float Distance( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ).magnitude; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 back { get { return new Vector3( 0, 0, -1 ); } }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { return Normalize( this ); } }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }

		public static Vector3 Normalize( Vector3 v )
		{
			float m = v.magnitude;
			return m > 1e-5f ? v * ( 1 / m ) : zero;
		}

		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }

		public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
		{
			t = Mathf.Clamp01( t );
			return a + ( b - a ) * t;
		}

		public static Vector3 MoveTowards( Vector3 current, Vector3 target, float maxDistanceDelta )
		{
			Vector3 to = target - current;
			float dist = to.magnitude;
			// If current equals target and maxDistanceDelta is negative, this stub divides zero by
			// zero and gives NaN, where Unity returns the target.
			return dist <= maxDistanceDelta ? target : current + to * ( maxDistanceDelta / dist );
		}

		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		static Quaternion Axis( float degrees, float ax, float ay, float az )
		{
			float half = degrees * Mathf.Deg2Rad / 2, s = Mathf.Sin( half );
			return new Quaternion( ax * s, ay * s, az * s, Mathf.Cos( half ) );
		}

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler( float x, float y, float z ) { return Axis( y, 0, 1, 0 ) * Axis( x, 1, 0, 0 ) * Axis( z, 0, 0, 1 ); }
		public static Quaternion Euler( Vector3 euler ) { return Euler( euler.x, euler.y, euler.z ); }

		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross( upwards, f ).normalized;
			Vector3 u = Vector3.Cross( f, r );
			return Euler( -Mathf.Asin( f.y ) * Mathf.Rad2Deg, Mathf.Atan2( f.x, f.z ) * Mathf.Rad2Deg, Mathf.Atan2( r.y, u.y ) * Mathf.Rad2Deg );
		}

		public Vector3 eulerAngles
		{
			get
			{
				float ex = Mathf.Asin( Math.Clamp( -2 * ( y * z - w * x ), -1f, 1f ) );
				float ey = Mathf.Atan2( 2 * ( x * z + w * y ), 1 - 2 * ( x * x + y * y ) );
				float ez = Mathf.Atan2( 2 * ( x * y + w * z ), 1 - 2 * ( x * x + z * z ) );
				return new Vector3( Wrap( ex ), Wrap( ey ), Wrap( ez ) );
			}
		}

		static float Wrap( float radians )
		{
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = 2 * Vector3.Cross( u, v );
			return v + q.w * t + Vector3.Cross( u, t );
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color( float r, float g, float b ) : this( r, g, b, 1 ) { }

		public static Color black { get { return new Color( 0, 0, 0, 1 ); } }

		public static Color Lerp( Color a, Color b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
		}

		public override string ToString() { return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a ); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Asin( float f ) { return (float)Math.Asin( f ); }
		public static float Atan( float f ) { return (float)Math.Atan( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Exp( float power ) { return (float)Math.Exp( power ); }
		public static float Pow( float f, float p ) { return (float)Math.Pow( f, p ); }
		public static float Clamp01( float value ) { return Math.Clamp( value, 0f, 1f ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }

		public static float MoveTowards( float current, float target, float maxDelta )
		{
			return Math.Abs( target - current ) <= maxDelta ? target : current + Math.Sign( target - current ) * maxDelta;
		}

		// Gradient noise in 0 to 1: each whole-number lattice point has a pseudo-random gradient.
		public static float PerlinNoise( float x, float y )
		{
			int ix = (int)Math.Floor( x ), iy = (int)Math.Floor( y );
			float fx = x - ix, fy = y - iy;
			float u = Fade( fx ), v = Fade( fy );
			float bottom = Lerp( Gradient( ix, iy, fx, fy ), Gradient( ix + 1, iy, fx - 1, fy ), u );
			float top = Lerp( Gradient( ix, iy + 1, fx, fy - 1 ), Gradient( ix + 1, iy + 1, fx - 1, fy - 1 ), u );
			// Unity's PerlinNoise can return values slightly below 0 or above 1, while this one
			// always clamps to 0 to 1, and it yields other values than Unity for the same inputs.
			return Clamp01( Lerp( bottom, top, v ) * 0.7071f + 0.5f );
		}

		static float Fade( float t ) { return t * t * t * ( t * ( t * 6 - 15 ) + 10 ); }

		static float Gradient( int ix, int iy, float dx, float dy )
		{
			uint h = unchecked( (uint)ix * 374761393u + (uint)iy * 668265263u );
			h = unchecked( ( h ^ ( h >> 13 ) ) * 1274126177u );
			float angle = ( h & 1023 ) * ( 2 * PI / 1024 );
			return dx * Cos( angle ) + dy * Sin( angle );
		}
	}

	public static class Random
	{
		static int m_Seed;
		static System.Random m_Random = new System.Random();

		public static int seed
		{
			get { return m_Seed; }
			set { m_Seed = value; m_Random = new System.Random( value ); }
		}

		// The top is left out.
		public static int Range( int min, int max ) { return max > min ? m_Random.Next( min, max ) : min; }
		/// <summary>
		/// The float range here can never return max, since NextDouble stays below 1, while Unity's
		/// float Range can return both ends.
		/// </summary>
		public static float Range( float min, float max ) { return min + (float)m_Random.NextDouble() * ( max - min ); }
	}
}
