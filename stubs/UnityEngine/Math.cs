// Stands in for the Unity engine: Vector2, Vector3, Quaternion, Color, Mathf (with real Perlin noise) and Random.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // This stand-in keeps a rotation as Unity's Euler angles: turned about z, then x, then y.
    public struct Quaternion
    {
        /// <summary>
        /// The default struct here holds zero Euler angles, so new Quaternion() already means no
        /// rotation, unlike Unity, where a default Quaternion has all four components zero.
        /// </summary>
        public static Quaternion identity => new Quaternion();

        public Vector3 eulerAngles { get; private set; }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = new Vector3(Repeat360(euler.x), Repeat360(euler.y), Repeat360(euler.z)) };
        }

        static float Repeat360(float degrees) => degrees - Mathf.Floor(degrees / 360f) * 360f;

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x = q.eulerAngles.x * Mathf.Deg2Rad, y = q.eulerAngles.y * Mathf.Deg2Rad, z = q.eulerAngles.z * Mathf.Deg2Rad;
            float x1 = v.x * Mathf.Cos(z) - v.y * Mathf.Sin(z);
            float y1 = v.x * Mathf.Sin(z) + v.y * Mathf.Cos(z);
            float y2 = y1 * Mathf.Cos(x) - v.z * Mathf.Sin(x);
            float z2 = y1 * Mathf.Sin(x) + v.z * Mathf.Cos(x);
            return new Vector3(x1 * Mathf.Cos(y) + z2 * Mathf.Sin(y), y2, z2 * Mathf.Cos(y) - x1 * Mathf.Sin(y));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color black => new Color(0f, 0f, 0f, 1f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        // Perlin noise: gradients at whole points, blended by a smooth curve, mapped to [0, 1].
        static readonly int[] permutation = MakePermutation();

        static int[] MakePermutation()
        {
            System.Random generator = new System.Random(0);
            int[] p = Enumerable.Range(0, 256).OrderBy(i => generator.Next()).ToArray();
            return p.Concat(p).ToArray();
        }

        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
            float xf = x - xi, yf = y - yi;
            xi &= 255;
            yi &= 255;
            float u = Fade(xf), v = Fade(yf);
            int a = permutation[xi] + yi, b = permutation[xi + 1] + yi;
            float bottom = Lerp(Gradient(permutation[a], xf, yf), Gradient(permutation[b], xf - 1, yf), u);
            float top = Lerp(Gradient(permutation[a + 1], xf, yf - 1), Gradient(permutation[b + 1], xf - 1, yf - 1), u);
            // The result is clamped to [0, 1] in this stub, unlike Unity's PerlinNoise, which may
            // return slightly below 0 or above 1.
            return Clamp((Lerp(bottom, top, v) + 1f) / 2f, 0f, 1f);
        }

        static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static float Gradient(int h, float x, float y) => ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble is below 1, so this never returns max, unlike Unity's float Range, which can
        /// return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        public static int Range(int min, int max) => generator.Next(min, max);
    }
}
