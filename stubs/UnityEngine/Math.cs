// Stand-in for Unity's maths types: Vector3, Quaternion, Mathf, Color, Rect, Ray and Random.
// Unity's conventions: left-handed, y up, z forward, Euler angles in degrees applied z, x, then y.
// System.Numerics does the vector and rotation work.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Vector3 and Quaternion keep plain float fields and turn into System.Numerics values through
    /// N and Of for each operation, so every operator and helper returns a fresh value and never
    /// changes its operands. Mathf clamps the interpolation factors, and Random wraps one
    /// System.Random that InitState replaces with a seeded one.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        internal Num.Vector3 N => new Num.Vector3(x, y, z);
        internal static Vector3 Of(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public float magnitude => N.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => Of(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => Of(a.N - b.N);
        public static Vector3 operator -(Vector3 a) => Of(-a.N);
        public static Vector3 operator *(Vector3 a, float d) => Of(a.N * d);
        public static Vector3 operator *(float d, Vector3 a) => Of(a.N * d);
        public static Vector3 operator /(Vector3 a, float d) => Of(a.N / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => Num.Vector3.Dot(a.N, b.N);
        public static Vector3 Cross(Vector3 a, Vector3 b) => Of(Num.Vector3.Cross(a.N, b.N));
        public static Vector3 Scale(Vector3 a, Vector3 b) => Of(a.N * b.N);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Of(Num.Vector3.Lerp(a.N, b.N, Mathf.Clamp01(t)));

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            float d = to.magnitude;
            if (d <= maxDistanceDelta || d == 0) return target;
            return current + to / d * maxDistanceDelta;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal Num.Quaternion N => new Num.Quaternion(x, y, z, w);
        internal static Quaternion Of(Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        public static Quaternion operator *(Quaternion a, Quaternion b) => Of(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.Of(Num.Vector3.Transform(v.N, q.N));

        public static Quaternion Inverse(Quaternion q) => Of(Num.Quaternion.Inverse(q.N));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            Of(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis.N), angle * Mathf.Deg2Rad));

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        /// <summary>The rotation whose forward is forward and whose up leans toward up; zero gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized;
            // Unity also logs that the look rotation viewing vector is zero; this stub returns
            // identity without a message.
            if (f.magnitude == 0) return identity;
            Vector3 r = Vector3.Cross(up, f).normalized;
            if (r.magnitude == 0) r = Vector3.Cross(Vector3.forward, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            var m = new Num.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
            return Of(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(m)));
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float dot = Mathf.Clamp(Vector3.Dot(a, b), -1, 1);
            Vector3 axis = Vector3.Cross(a, b);
            if (axis.magnitude < 1e-6f)
            {
                if (dot > 0) return identity;
                axis = Vector3.Cross(a, Vector3.right);
                if (axis.magnitude < 1e-6f) axis = Vector3.Cross(a, Vector3.up);
            }
            return AngleAxis(MathF.Acos(dot) * Mathf.Rad2Deg, axis);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            Of(Num.Quaternion.Normalize(Num.Quaternion.Slerp(a.N, b.N, Mathf.Clamp01(t))));

        /// <summary>Angles in degrees, each in 0..360, such that Euler(eulerAngles) is this rotation.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                float ex = MathF.Asin(Mathf.Clamp(-f.y, -1, 1)), ey, ez;
                if (MathF.Abs(f.y) > 0.9999f) { ey = MathF.Atan2(-r.z, r.x); ez = 0; }
                else { ey = MathF.Atan2(f.x, f.z); ez = MathF.Atan2(r.y, u.y); }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float degrees) => ((degrees % 360) + 360) % 360;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>min inclusive, max exclusive (max itself when max is not above min).</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }
    }
}
