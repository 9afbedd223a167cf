// Stand-in for Unity: the vector, rotation, colour, rectangle and maths types the scripts use.
using System;
using System.Globalization;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;
    public Vector2 (float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero { get { return new Vector2 (0, 0); } }
    public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }
    public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2 (x / m, y / m) : zero; } }
    public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }
    public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
    public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    /// <summary>
    /// Any index other than 0 or 1 gives z here, where Unity throws for an index outside 0 to 2.
    /// </summary>
    internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
    public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp (t, 0, 1); }
    public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
    public static Vector3 operator / (Vector3 a, float f) { return new Vector3 (a.x / f, a.y / f, a.z / f); }
    // As in Unity, vectors closer than 1e-5 count as equal.
    public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
    public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
    public override bool Equals (object o) { return o is Vector3 v && this == v; }
    public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
    public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
  }

  public struct Quaternion
  {
    public float x, y, z, w;
    public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
    public static Quaternion operator * (Quaternion a, Quaternion b)
    {
      return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
          a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
          a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
          a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
    public static Quaternion AngleAxis (float degrees, Vector3 axis)
    {
      var n = axis.normalized;
      float half = degrees * Mathf.PI / 360;
      float s = (float)Math.Sin (half);
      return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
    }
    // Unity's order: z, then x, then y.
    public static Quaternion Euler (float x, float y, float z)
    {
      return AngleAxis (y, new Vector3 (0, 1, 0)) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, new Vector3 (0, 0, 1));
    }
    public static Quaternion LookRotation (Vector3 forward)
    {
      float yaw = (float)Math.Atan2 (forward.x, forward.z) * 180 / Mathf.PI;
      float pitch = -(float)Math.Atan2 (forward.y, Math.Sqrt (forward.x * forward.x + forward.z * forward.z)) * 180 / Mathf.PI;
      return Euler (pitch, yaw, 0);
    }
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white { get { return new Color (1, 1, 1, 1); } }
  }

  public struct Rect
  {
    public float x, y, width, height;
    public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public Vector2 center { get { return new Vector2 (x + width / 2, y + height / 2); } }
    public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
  }

  public static class Mathf
  {
    public const float PI = (float)Math.PI;
    public static float Cos (float f) { return (float)Math.Cos (f); }
    public static float Floor (float f) { return (float)Math.Floor (f); }
    public static float Abs (float f) { return Math.Abs (f); }
    public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }
    public static float Min (float a, float b) { return Math.Min (a, b); }
    public static float Max (float a, float b) { return Math.Max (a, b); }
    public static int RoundToInt (float f) { return (int)Math.Round (f); }
  }

  public static class Random
  {
    /// <summary>
    /// Seeded with 0, so every run draws the same numbers, unlike Unity, whose generator starts
    /// from a seed that changes between runs.
    /// </summary>
    internal static System.Random generator = new System.Random (0);
    // As in Unity, the upper bound is excluded.
    public static int Range (int min, int max) { return max > min ? generator.Next (min, max) : min; }
  }
}
