/*
 * A stand-in for the Unity engine, not the engine: its math types, with only the members that the
 * scripts call, working as Unity defines them.
 */
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public static readonly Vector2 zero = new Vector2 ();

		public static Vector2 Lerp (Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Vector2 { x = a.x + (b.x - a.x) * t, y = a.y + (b.y - a.y) * t };
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3 (0, 0, 0);
		public static readonly Vector3 up = new Vector3 (0, 1, 0);
		public static readonly Vector3 right = new Vector3 (1, 0, 0);
		public static readonly Vector3 forward = new Vector3 (0, 0, 1);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Any axis other than 0 or 1 gives z and there is no setter, while Unity's indexer can
		/// also set a component and throws IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		internal float this [int axis] {
			get { return axis == 0 ? x : axis == 1 ? y : z; }
		}

		public float magnitude {
			get { return (float)Math.Sqrt (Dot (this, this)); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this / magnitude : zero; }
		}

		public void Normalize ()
		{
			this = normalized;
		}

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01 (t);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a)
		{
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator / (Vector3 a, float d)
		{
			return new Vector3 (a.x / d, a.y / d, a.z / d);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static readonly Quaternion identity = new Quaternion (0, 0, 0, 1);

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			axis.Normalize ();
			float half = angle * Mathf.Deg2Rad / 2, sin = (float)Math.Sin (half);
			return new Quaternion (axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos (half));
		}

		internal static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		// Interpolates along the shorter way and normalises the result.
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion (a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			float length = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			return 2 * Vector3.Dot (u, v) * u + (q.w * q.w - Vector3.Dot (u, u)) * v + 2 * q.w * Vector3.Cross (u, v);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180;

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static float Clamp01 (float value)
		{
			return Math.Clamp (value, 0, 1);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;

		public Plane (Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot (normal, inPoint);
		}

		public bool GetSide (Vector3 point)
		{
			return Vector3.Dot (normal, point) + distance > 0;
		}

		// As in Unity, enter is also set when the plane lies behind the ray (negative), and is 0
		// only when the ray runs parallel to it.
		public bool Raycast (Ray ray, out float enter)
		{
			float along = Vector3.Dot (ray.direction, normal);
			if (Math.Abs (along) < 1e-6f) {
				enter = 0;
				return false;
			}
			enter = (-Vector3.Dot (ray.origin, normal) - distance) / along;
			return enter > 0;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint (float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
	}

	public struct Color
	{
		public float r, g, b, a;

		public static readonly Color red = new Color (1, 0, 0, 1);

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		// The upper bound is excluded, as in Unity's integer Range.
		public static int Range (int min, int max)
		{
			return generator.Next (min, max);
		}

		/// <summary>
		/// NextDouble never returns 1, so this lies in [0, 1), while Unity's Random.value can also
		/// return 1.
		/// </summary>
		public static float value {
			get { return (float)generator.NextDouble (); }
		}

		// A uniformly random rotation, from three uniform numbers.
		public static Quaternion rotation {
			get {
				double u = generator.NextDouble (), a = 2 * Math.PI * generator.NextDouble (), b = 2 * Math.PI * generator.NextDouble ();
				float s = (float)Math.Sqrt (1 - u), t = (float)Math.Sqrt (u);
				return new Quaternion (s * (float)Math.Sin (a), s * (float)Math.Cos (a), t * (float)Math.Sin (b), t * (float)Math.Cos (b));
			}
		}
	}
}
