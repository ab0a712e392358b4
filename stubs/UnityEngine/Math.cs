// Stand-in for Unity (UnityEngine): vectors, rotations and number helpers with Unity's
// conventions (left-handed, y up, z forward, angles in degrees). System.Numerics does the
// arithmetic.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);

        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        /// <summary>
        /// A vector shorter than 1e-5 is still divided here, where Unity's normalized returns the
        /// zero vector.
        /// </summary>
        public Vector3 normalized => magnitude > 0f ? this / magnitude : this;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        internal N.Vector3 Numerics => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1f };

        internal N.Quaternion Numerics => new N.Quaternion(x, y, z, w);
        static Quaternion From(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };

        // Turns about z, then x, then y, as Unity's Euler does.
        public static Quaternion Euler(float x, float y, float z) => From(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        // The angles Euler takes, each given back in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                float sinPitch = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
                return new Vector3(Wrap(Math.Asin(sinPitch)), Wrap(Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))), Wrap(Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));
            }
        }

        static float Wrap(double radians) => ((float)(radians * Mathf.Rad2Deg) % 360f + 360f) % 360f;

        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.Numerics));
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Numerics * b.Numerics);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numerics, q.Numerics));

        static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(N.Quaternion.Dot(a.Numerics, b.Numerics)), 1f);
            return dot > 0.999999f ? 0f : 2f * (float)Math.Acos(dot) * Mathf.Rad2Deg;
        }

        // Turns from toward to by at most maxDegreesDelta.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle == 0f ? to : From(N.Quaternion.Slerp(from.Numerics, to.Numerics, Math.Min(1f, maxDegreesDelta / angle)));
        }

        // The rotation whose z axis is forward and whose y axis leans toward world up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward, or one along world up, leaves a zero vector to normalize and gives
            // NaN here, where Unity still returns a rotation.
            N.Vector3 f = N.Vector3.Normalize(forward.Numerics);
            N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
            N.Vector3 u = N.Vector3.Cross(f, r);
            return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0f, u.X, u.Y, u.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f)));
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        // Halves go to the even number, as in Unity.
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);
        public static Color white => new Color(1f, 1f, 1f);
    }
}
