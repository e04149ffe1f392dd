// Stand-in for the Unity engine: vectors, rotations, colours and random numbers with Unity's
// conventions (left-handed, +Z forward, Euler angles in degrees applied Z, then X, then Y).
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

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt (sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);

		public override string ToString () => FormattableString.Invariant ($"({x:F1}, {y:F1}, {z:F1})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float half = angle * Mathf.Deg2Rad / 2, sin = (float)Math.Sin (half);
			return new Quaternion (axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos (half));
		}

		public static Quaternion Euler (float x, float y, float z) =>
			AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, new Vector3 (0, 0, 1));

		public static Quaternion Euler (Vector3 euler) => Euler (euler.x, euler.y, euler.z);

		// Looks along forward with the world's up kept upright: a pitch, then a yaw.
		public static Quaternion LookRotation (Vector3 forward)
		{
			forward = forward.normalized;
			return Euler (-(float)Math.Asin (forward.y) * Mathf.Rad2Deg, (float)Math.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public Vector3 eulerAngles {
			get {
				float pitch = (float)Math.Asin (Mathf.Clamp (-2 * (y * z - w * x), -1, 1));
				float yaw = (float)Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float roll = (float)Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (roll));
			}
		}

		static float Degrees (float radians) => (radians * Mathf.Rad2Deg + 360) % 360;

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var axis = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (axis, v) * 2;
			return v + t * q.w + Vector3.Cross (axis, t);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;

		public static float Clamp (float value, float min, float max) => Math.Min (Math.Max (value, min), max);

		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b) : this (r, g, b, 1)
		{
		}

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color (1, 1, 1);
		public static Color red => new Color (1, 0, 0);
		public static Color yellow => new Color (1, 1, 0);
		public static Color cyan => new Color (0, 1, 1);

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp (t, 0, 1);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator * (Color c, float d) => new Color (c.r * d, c.g * d, c.b * d, c.a * d);
		/// <summary>
		/// Colours compare exactly, channel by channel, in this stub, unlike Unity, whose == treats
		/// colours that differ by a tiny amount as equal.
		/// </summary>
		public static bool operator == (Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
		public static bool operator != (Color p, Color q) => !(p == q);
	}

	// Unity's ranges: the int maximum is excluded, the float one included.
	public static class Random
	{
		static System.Random source = new System.Random ();

		public static int Range (int min, int max) => source.Next (min, max);

		public static float Range (float min, float max) => min + (float)source.NextDouble () * (max - min);

		public static float value => (float)source.NextDouble ();
	}
}
