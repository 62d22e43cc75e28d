// Stand-in of the Unity engine (not rebuilt here): Vector2/3, Quaternion, Color, Rect, Matrix4x4, Bounds, Mathf, Random.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector2 {
	public float x, y;

	public Vector2(float x, float y) {
		this.x = x;
		this.y = y;
	}

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
	}
}

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3(float x, float y) : this(x, y, 0f) {
	}

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }

	public float sqrMagnitude { get { return x * x + y * y + z * z; } }
	public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

	// Unit length, or zero for a (nearly) zero vector.
	public Vector3 normalized {
		get {
			float m = magnitude;
			return m > 1e-5f ? this / m : zero;
		}
	}

	public static Vector3 Scale(Vector3 a, Vector3 b) {
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public static float Dot(Vector3 a, Vector3 b) {
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	// Degrees between the two directions.
	public static float Angle(Vector3 from, Vector3 to) {
		float dot = Dot(from.normalized, to.normalized);
		return (float)(Math.Acos(Math.Clamp(dot, -1f, 1f)) * 180.0 / Math.PI);
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

	// Nearly equal, as Unity compares vectors.
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

	public override bool Equals(object other) {
		return other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
	}

	public override int GetHashCode() {
		return HashCode.Combine(x, y, z);
	}

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

// A rotation; Euler angles are in degrees, applied Z, then X, then Y (Unity's order).
public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion Euler(float x, float y, float z) {
		const double half = Math.PI / 360.0; // degrees to radians, halved
		var qx = new Quaternion((float)Math.Sin(x * half), 0, 0, (float)Math.Cos(x * half));
		var qy = new Quaternion(0, (float)Math.Sin(y * half), 0, (float)Math.Cos(y * half));
		var qz = new Quaternion(0, 0, (float)Math.Sin(z * half), (float)Math.Cos(z * half));
		return qy * qx * qz;
	}

	public static Quaternion Euler(Vector3 euler) {
		return Euler(euler.x, euler.y, euler.z);
	}

	// Degrees in [0, 360), read back from the rotation matrix.
	public Vector3 eulerAngles {
		get {
			double m12 = 2 * (y * z - w * x);
			double ex, ey, ez;
			if (Math.Abs(m12) < 0.999999) {
				ex = Math.Asin(-m12);
				ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			} else {
				ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
				ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				ez = 0;
			}
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
	}

	static float Degrees(double radians) {
		double d = radians * 180.0 / Math.PI % 360.0;
		return (float)(d < 0 ? d + 360.0 : d);
	}

	public static Quaternion Inverse(Quaternion q) {
		float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
		return n > 0 ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : q;
	}

	// A rotation by angle (radians) around a unit axis.
	internal static Quaternion AngleAxisRadians(float angle, Vector3 axis) {
		float s = (float)Math.Sin(angle / 2);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(angle / 2));
	}

	// a * b rotates by b first, then by a.
	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion rotation, Vector3 point) {
		// v + 2w(q x v) + 2 q x (q x v)
		var q = new Vector3(rotation.x, rotation.y, rotation.z);
		Vector3 t = Cross(q, point) * 2;
		return point + t * rotation.w + Cross(q, t);
	}

	static Vector3 Cross(Vector3 a, Vector3 b) {
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public Color(float r, float g, float b) : this(r, g, b, 1f) {
	}

	public static Color white { get { return new Color(1, 1, 1, 1); } }
	public static Color black { get { return new Color(0, 0, 0, 1); } }
	public static Color clear { get { return new Color(0, 0, 0, 0); } }
	public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
	public static Color green { get { return new Color(0, 1, 0, 1); } }

	public static Color operator *(Color a, float b) {
		return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
	}

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}

public struct Rect {
	public Rect(float x, float y, float w, float h) {
		this.x = x;
		this.y = y;
		width = w;
		height = h;
	}

	public float x { get; set; }
	public float y { get; set; }
	public float width { get; set; }
	public float height { get; set; }

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
	}
}

public struct Matrix4x4 {
	public float m00, m01, m02, m03;
	public float m10, m11, m12, m13;
	public float m20, m21, m22, m23;
	public float m30, m31, m32, m33;

	// Translation, then rotation, then scale applied to a point: pos + q * Scale(s, p).
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
		float x = q.x, y = q.y, z = q.z, w = q.w;
		return FromRows(new[] {
			(1 - 2 * (y * y + z * z)) * s.x, 2 * (x * y - w * z) * s.y, 2 * (x * z + w * y) * s.z, pos.x,
			2 * (x * y + w * z) * s.x, (1 - 2 * (x * x + z * z)) * s.y, 2 * (y * z - w * x) * s.z, pos.y,
			2 * (x * z - w * y) * s.x, 2 * (y * z + w * x) * s.y, (1 - 2 * (x * x + y * y)) * s.z, pos.z,
			0, 0, 0, 1 });
	}

	public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
		float[] l = a.Rows(), r = b.Rows(), m = new float[16];
		for (int row = 0; row < 4; row++) {
			for (int col = 0; col < 4; col++) {
				for (int k = 0; k < 4; k++) {
					m[row * 4 + col] += l[row * 4 + k] * r[k * 4 + col];
				}
			}
		}
		return FromRows(m);
	}

	float[] Rows() {
		return new[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
	}

	static Matrix4x4 FromRows(float[] v) {
		return new Matrix4x4 {
			m00 = v[0], m01 = v[1], m02 = v[2], m03 = v[3],
			m10 = v[4], m11 = v[5], m12 = v[6], m13 = v[7],
			m20 = v[8], m21 = v[9], m22 = v[10], m23 = v[11],
			m30 = v[12], m31 = v[13], m32 = v[14], m33 = v[15]
		};
	}
}

// An axis-aligned box.
public struct Bounds {
	public Bounds(Vector3 center, Vector3 size) {
		this.center = center;
		extents = size * 0.5f;
	}

	public Vector3 center { get; set; }
	public Vector3 extents { get; set; }

	public Vector3 min { get { return center - extents; } }
	public Vector3 max { get { return center + extents; } }

	public bool Contains(Vector3 point) {
		Vector3 lo = min, hi = max;
		return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
	}

	// Grows the box to hold the point.
	public void Encapsulate(Vector3 point) {
		Vector3 lo = min, hi = max;
		lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
		hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
		center = (lo + hi) * 0.5f;
		extents = (hi - lo) * 0.5f;
	}
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Infinity = float.PositiveInfinity;

	/// <summary>
	/// Unity's Mathf also has float and array overloads of Min. This stub has only the int one, so
	/// a call such as Min(1.5f, 2f) does not compile against it.
	/// </summary>
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Floor(float f) { return (float)Math.Floor(f); }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
}

// Seeded, so runs repeat exactly; Engine.Reset seeds it again.
public static class Random {
	/// <summary>
	/// Unity seeds its own generator differently on each run, so its Range results change from run
	/// to run. This stub always starts from seed 0, so the same calls give the same values every
	/// run.
	/// </summary>
	static System.Random _random = new System.Random(0);

	// min inclusive, max exclusive; min when the range is empty.
	public static int Range(int min, int max) {
		return max <= min ? min : _random.Next(min, max);
	}

	/// <summary>
	/// Unity's float Range may return max as well as min. Here NextDouble is always below 1, so
	/// when max is above min the result reaches min but never max.
	/// </summary>
	public static float Range(float min, float max) {
		return min + (float)_random.NextDouble() * (max - min);
	}

	internal static void Reseed() {
		_random = new System.Random(0);
	}
}
