// Stand-in for the Unity engine (not Unity itself): vectors, colours, maths and random numbers.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
		public override string ToString(){ return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y){ this.x = x; this.y = y; this.z = 0; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a){ return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a){ return a * d; }
		public static Vector3 operator /(Vector3 a, float d){ return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b){ return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b){ return !(a == b); }
		public override bool Equals(object o){ return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode(){ return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static float Distance(Vector3 a, Vector3 b){ return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){ t = Mathf.Clamp01(t); return a + (b - a) * t; }
		/// <summary>
		/// Trailing zeros are dropped, so (1, 2, 0) prints as "(1, 2, 0)", unlike Unity, which
		/// always prints a fixed number of decimals.
		/// </summary>
		public override string ToString(){ return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Floor(float f){ return (float)Math.Floor(f); }
		public static int FloorToInt(float f){ return (int)Math.Floor(f); }
		public static float Ceil(float f){ return (float)Math.Ceiling(f); }
		public static float Pow(float f, float p){ return (float)Math.Pow(f, p); }
		public static float Clamp01(float f){ return f < 0 ? 0 : (f > 1 ? 1 : f); }
		public static float Lerp(float a, float b, float t){ return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		private static System.Random rnd = new System.Random();
		public static void InitState(int seed){ rnd = new System.Random(seed); }
		// The int form leaves out max, the float form keeps it, as the engine does.
		public static int Range(int min, int max){ return max <= min ? min : rnd.Next(min, max); }
		public static float Range(float min, float max){ return min + (float)rnd.NextDouble() * (max - min); }
	}
}
