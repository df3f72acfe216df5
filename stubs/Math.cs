// Stand-in for the Unity engine (UnityEngine): value types and math (Vector2/3, Quaternion, Color, Rect, Ray, Mathf, Random, enums).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public override bool Equals(object o) { return o is Vector2 v && v.x == x && v.y == y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + Fmt.F(x) + ", " + Fmt.F(y) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float this[int i]
		{
			// Any index other than 0 or 1 returns z here, even a negative or out-of-range one,
			// unlike Unity, whose indexer throws IndexOutOfRangeException for an index outside 0
			// to 2 and also has a setter, which this one lacks.
			get { return i == 0 ? x : i == 1 ? y : z; }
		}
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override bool Equals(object o) { return o is Vector3 v && v.x == x && v.y == y && v.z == z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return "(" + Fmt.F(x) + ", " + Fmt.F(y) + ", " + Fmt.F(z) + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity order: rotate about z, then x, then y (q = qy * qx * qz).
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized; double h = angle * Mathf.Deg2Rad * 0.5; float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}
		public Vector3 eulerAngles
		{
			get
			{
				// inverse of Euler(): R = Ry*Rx*Rz
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1)) * Mathf.Rad2Deg, ey, ez;
				if (Math.Abs(f.y) < 0.9999f)
				{
					ey = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
					ez = (float)Math.Atan2(r.y, u.y) * Mathf.Rad2Deg;
				}
				else { ey = (float)Math.Atan2(-r.z, r.x) * Mathf.Rad2Deg; ez = 0; }
				return new Vector3(Norm(ex), Norm(ey), Norm(ez));
			}
		}
		static float Norm(float a) { a %= 360; if (a < 0) a += 360; if (a >= 359.9999f) a = 0; return a; }
		public static Quaternion Inverse(Quaternion q) { float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w; if (n == 0) n = 1; return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 1e-10f) return identity;
			Vector3 r = Vector3.Cross(up, f);
			if (r.sqrMagnitude < 1e-10f) r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f);
			r = r.normalized; Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}
		static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			// rotation matrix columns r,u,f
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float t = m00 + m11 + m22; Quaternion q;
			if (t > 0) { float s = (float)Math.Sqrt(t + 1) * 2; q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
			else if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
			else if (m11 > m22) { float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
			else { float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2; q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s); }
			return q.Normalized();
		}
		internal Quaternion Normalized() { float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w); return n < 1e-9f ? identity : new Quaternion(x / n, y / n, z / n, w / n); }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z); Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public override bool Equals(object o) { return o is Quaternion q && q.x == x && q.y == y && q.z == z && q.w == w; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
		public override string ToString() { return "(" + Fmt.F(x) + ", " + Fmt.F(y) + ", " + Fmt.F(z) + ", " + Fmt.F(w) + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		/// <summary>
		/// Colours compare exactly, component by component, in this stub, unlike Unity, whose Color
		/// == compares them as Vector4 values and so counts colours that differ by a tiny amount as
		/// equal.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return "RGBA(" + Fmt.F(r) + ", " + Fmt.F(g) + ", " + Fmt.F(b) + ", " + Fmt.F(a) + ")"; }
	}

	public struct Rect
	{
		float m_X, m_Y, m_W, m_H;
		public Rect(float left, float top, float width, float height) { m_X = left; m_Y = top; m_W = width; m_H = height; }
		/// <summary>
		/// The rect's x, y, width and height are read-only here, unlike Unity, where each can be
		/// set.
		/// </summary>
		public float x { get { return m_X; } }
		public float y { get { return m_Y; } }
		public float width { get { return m_W; } }
		public float height { get { return m_H; } }
		public static bool operator ==(Rect a, Rect b) { return a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_W == b.m_W && a.m_H == b.m_H; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect r && r == this; }
		public override int GetHashCode() { return m_X.GetHashCode() ^ m_Y.GetHashCode() ^ m_W.GetHashCode() ^ m_H.GetHashCode(); }
		public override string ToString() { return "(x:" + Fmt.F(x) + ", y:" + Fmt.F(y) + ", width:" + Fmt.F(width) + ", height:" + Fmt.F(height) + ")"; }
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct LayerMask
	{
		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
	}

	/// <summary>
	/// TouchPhase has only three values here, so Ended is 2, unlike Unity, which also has
	/// Stationary and Canceled and numbers Ended as 3.
	/// </summary>
	public enum TouchPhase { Began, Moved, Ended }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	/// <summary>
	/// Only four anchors exist here, numbered 0 to 3, so MiddleLeft is 2 and MiddleCenter is 3,
	/// unlike Unity's nine anchors, where they are 3 and 4.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, MiddleLeft, MiddleCenter }
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8 }

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
	}

	/// <summary>Unity's RNG: xorshift128 seeded through `seed`; value and Range(float) are inclusive.</summary>
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static Random() { seed = 0; }
		public static int seed
		{
			// The seed can only be written here, unlike Unity's Random.seed, which can also be
			// read.
			set { s0 = (uint)value; s1 = s0 * 1812433253u + 1; s2 = s1 * 1812433253u + 1; s3 = s2 * 1812433253u + 1; }
		}
		static uint Next() { uint t = s0 ^ (s0 << 11); s0 = s1; s1 = s2; s2 = s3; s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8); return s3; }
		public static float value { get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	static class Fmt
	{
		public static string F(float f) { return f.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
	}
}
