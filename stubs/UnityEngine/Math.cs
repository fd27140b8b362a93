// Stand-in for the Unity engine (UnityEngine): vectors, quaternions, colours, rectangles, bounds and math helpers.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	[Serializable]
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion Axis(float deg, int i)
			{
				double h = deg * Math.PI / 360;
				float s = (float)Math.Sin(h);
				return new Quaternion(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0, (float)Math.Cos(h));
			}
			return Axis(y, 1) * Axis(x, 0) * Axis(z, 2);
		}
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color clear => new Color(0, 0, 0, 0);
		public static Color white => new Color(1, 1, 1, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
		public static Color blue => new Color(0, 0, 1, 1);

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Abs(float f) => Math.Abs(f);
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// Only the int overload exists here, and its values come from a System.Random that cannot
		/// be seeded, unlike Unity's Random.InitState.
		/// </summary>
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
	}
}
