// Stand-in for the game engine (not the engine): vectors, colours and the maths helpers src/ calls.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Exact comparison here, unlike Unity, where == also holds for vectors that differ only
		/// very slightly.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode () { return HashCode.Combine (x, y, z); }
		public override string ToString () { return "(" + x.ToString ("0.00") + ", " + y.ToString ("0.00") + ", " + z.ToString ("0.00") + ")"; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Here an empty value with no components, unlike Unity, whose identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b) : this (r, g, b, 1f) { }

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1f, 1f, 1f); } }
		public static Color yellow { get { return new Color (1f, 1f, 0f); } }

		public override string ToString () { return "RGBA(" + r.ToString ("0.00") + ", " + g.ToString ("0.00") + ", " + b.ToString ("0.00") + ", " + a.ToString ("0.00") + ")"; }
	}

	// Nothing is rendered, so the area read is never used.
	public struct Rect
	{
		public Rect (float x, float y, float width, float height) { }
	}

	public static class Mathf
	{
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		/// <summary>
		/// The top is never returned here, unlike Unity, whose float Range includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }

		// The top is excluded.
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}
}
