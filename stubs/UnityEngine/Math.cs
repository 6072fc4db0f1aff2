// Stands in for Unity's math types: Vector2, Vector3, Quaternion, Matrix4x4, Color, Ray, Bounds, LayerMask, Mathf, Random.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 one { get { return new Vector2 (1, 1); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public static Vector2 right { get { return new Vector2 (1, 0); } }

		public float magnitude { get { return Mathf.Sqrt (x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2 (-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator * (float d, Vector2 a) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
		public static bool operator == (Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public override bool Equals (object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2); }
		public override string ToString () { return string.Format (Mathf.Inv, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }

		/// <summary>
		/// Any index other than 0 or 1 reads or writes z in this stub. Unity throws
		/// IndexOutOfRangeException for an index outside 0..2.
		/// </summary>
		public float this [int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize () { this = normalized; }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
		public static float Angle (Vector3 a, Vector3 b)
		{
			return Mathf.Acos (Mathf.Clamp (Dot (a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }
		public override string ToString () { return string.Format (Mathf.Inv, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Unity's order: z first, then x, then y
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin (h);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, Mathf.Cos (h));
		}

		public Vector3 eulerAngles
		{
			get
			{
				// rotation matrix entries of R = Ry * Rx * Rz
				float r02 = 2 * (x * z + w * y), r12 = 2 * (y * z - w * x), r22 = 1 - 2 * (x * x + y * y);
				float r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
				float r00 = 1 - 2 * (y * y + z * z), r20 = 2 * (x * z - w * y);
				float ex = Mathf.Asin (Mathf.Clamp (-r12, -1, 1)), ey, ez;
				if (Mathf.Abs (r12) < 0.99999f) {
					ey = Mathf.Atan2 (r02, r22);
					ez = Mathf.Atan2 (r10, r11);
				} else {
					ey = Mathf.Atan2 (-r20, r00);
					ez = 0;
				}
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360), Mathf.Repeat (ey * Mathf.Rad2Deg, 360), Mathf.Repeat (ez * Mathf.Rad2Deg, 360));
			}
			set { this = Euler (value); }
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
		public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static float Angle (Quaternion a, Quaternion b)
		{
			float dot = Mathf.Min (Mathf.Abs (Dot (a, b)), 1);
			return dot > 0.999999f ? 0 : Mathf.Acos (dot) * 2 * Mathf.Rad2Deg;
		}

		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }
		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross (up, f).normalized;
			if (r == Vector3.zero)
				r = Vector3.Cross (Mathf.Abs (f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross (f, r);
			// matrix with columns r, u, f to quaternion
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0) {
				float s = Mathf.Sqrt (tr + 1) * 2;
				q = new Quaternion ((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = Mathf.Sqrt (1 + m00 - m11 - m22) * 2;
				q = new Quaternion (0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = Mathf.Sqrt (1 + m11 - m00 - m22) * 2;
				q = new Quaternion ((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = Mathf.Sqrt (1 + m22 - m00 - m11) * 2;
				q = new Quaternion ((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float cos = Dot (a, b);
			if (cos < 0) {
				b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
				cos = -cos;
			}
			float ka, kb;
			if (cos > 0.9995f) {
				ka = 1 - t;
				kb = t;
			} else {
				float th = Mathf.Acos (cos), s = Mathf.Sin (th);
				ka = Mathf.Sin ((1 - t) * th) / s;
				kb = Mathf.Sin (t * th) / s;
			}
			Quaternion q = new Quaternion (a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
			float n = Mathf.Sqrt (Dot (q, q));
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}
		/// <summary>
		/// Lerp is spherical here because it goes through Slerp. Unity's Quaternion.Lerp
		/// interpolates the components linearly and then normalizes the result, so values between
		/// the ends can differ slightly.
		/// </summary>
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) { return Slerp (a, b, t); }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}

		public static bool operator == (Quaternion a, Quaternion b) { return Dot (a, b) > 0.999999f; }
		public static bool operator != (Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals (object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2) ^ (w.GetHashCode () >> 1); }
		public override string ToString () { return string.Format (Mathf.Inv, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	// Only what Gizmos.matrix and transform.localToWorldMatrix need
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }

		public static Matrix4x4 TRS (Vector3 p, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * new Vector3 (s.x, 0, 0), c1 = q * new Vector3 (0, s.y, 0), c2 = q * new Vector3 (0, 0, s.z);
			return new Matrix4x4 {
				m00 = c0.x, m01 = c1.x, m02 = c2.x, m03 = p.x,
				m10 = c0.y, m11 = c1.y, m12 = c2.y, m13 = p.y,
				m20 = c0.z, m21 = c1.z, m22 = c2.z, m23 = p.z,
				m33 = 1 };
		}

		public Vector3 MultiplyPoint3x4 (Vector3 v)
		{
			return new Vector3 (m00 * v.x + m01 * v.y + m02 * v.z + m03, m10 * v.x + m11 * v.y + m12 * v.z + m13, m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.92156863f, 0.015686275f); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>
		/// Colors compare exactly, component by component, in this stub. Unity compares them as
		/// Vector4s with a small tolerance, so two nearly equal colors count as equal there but not
		/// here.
		/// </summary>
		public static bool operator == (Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode () { return r.GetHashCode () ^ (g.GetHashCode () << 2) ^ (b.GetHashCode () >> 2) ^ (a.GetHashCode () >> 1); }
		public override string ToString () { return string.Format (Mathf.Inv, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Ray
	{
		Vector3 o, d;

		public Ray (Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
		public Vector3 GetPoint (float distance) { return o + d * distance; }
		public override string ToString () { return "Origin: " + o + ", Dir: " + d; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds (Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains (Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		public bool Intersects (Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		// The point of the box nearest to p
		public Vector3 ClosestPoint (Vector3 p)
		{
			Vector3 a = min, b = max;
			return new Vector3 (Mathf.Clamp (p.x, a.x, b.x), Mathf.Clamp (p.y, a.y, b.y), Mathf.Clamp (p.z, a.z, b.z));
		}

		public override string ToString () { return "Center: " + center + ", Extents: " + extents; }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int (LayerMask m) { return m.value; }
		public static implicit operator LayerMask (int v) { return new LayerMask { value = v }; }
	}

	public static class Mathf
	{
		internal static readonly IFormatProvider Inv = System.Globalization.CultureInfo.InvariantCulture;

		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int i) { return Math.Abs (i); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float InverseLerp (float a, float b, float v) { return a != b ? Clamp01 ((v - a) / (b - a)) : 0; }
		public static float MoveTowards (float current, float target, float maxDelta)
		{
			return Abs (target - current) <= maxDelta ? target : current + Sign (target - current) * maxDelta;
		}
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Tan (float f) { return (float)Math.Tan (f); }
		public static float Asin (float f) { return (float)Math.Asin (f); }
		public static float Acos (float f) { return (float)Math.Acos (f); }
		public static float Atan (float f) { return (float)Math.Atan (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Exp (float p) { return (float)Math.Exp (p); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static float Ceil (float f) { return (float)Math.Ceiling (f); }
		public static float Round (float f) { return (float)Math.Round (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
		public static bool Approximately (float a, float b) { return Abs (b - a) < Max (1e-6f * Max (Abs (a), Abs (b)), Epsilon * 8); }
		public static float Repeat (float t, float length) { return t - Floor (t / length) * length; }
		public static float PingPong (float t, float length) { t = Repeat (t, length * 2); return length - Abs (t - length); }
		public static float DeltaAngle (float current, float target)
		{
			float d = Repeat (target - current, 360);
			return d > 180 ? d - 360 : d;
		}

		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp (current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}
		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp (current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}
		// Unity's own formula
		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max (0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp (change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo) {
				output = originalTo;
				currentVelocity = (output - originalTo) / deltaTime;
			}
			return output;
		}

		public static float SmoothDampAngle (float current, float target, ref float currentVelocity, float smoothTime)
		{
			target = current + DeltaAngle (current, target);
			return SmoothDamp (current, target, ref currentVelocity, smoothTime);
		}
	}

	public static class Random
	{
		internal const int DefaultSeed = 12345;
		static int s = DefaultSeed;
		/// <summary>
		/// The sequences come from System.Random, so a given seed yields different numbers than
		/// Unity's own generator does for the same seed.
		/// </summary>
		static System.Random rng = new System.Random (DefaultSeed);

		public static int seed
		{
			get { return s; }
			set { s = value; rng = new System.Random (value); }
		}

		// 0..1, both ends included
		public static float value { get { return (float)(rng.Next (0, 16777217) / 16777216.0); } }

		public static float Range (float min, float max) { return min + (max - min) * value; }
		// max excluded
		public static int Range (int min, int max) { return max > min ? rng.Next (min, max) : min; }
	}
}
