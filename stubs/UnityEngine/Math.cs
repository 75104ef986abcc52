// Stand-in for Unity's math types (Unity is not to be had here): only the members the game's scripts call.
// Rotations are handed on to System.Numerics.
using System;
using System.Globalization;
using Num = System.Numerics;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public Vector3 normalized
        {
            get
            {
                float length = Numerics.Length();
                return length > 1e-5f ? this * (1f / length) : zero;
            }
        }

        internal Num.Vector3 Numerics => new Num.Vector3(x, y, z);
        internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).Numerics.Length();

        // Unsigned angle in degrees, 0 when either vector is zero.
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.Numerics.Length() * to.Numerics.Length();
            if (lengths < 1e-15f)
            {
                return 0f;
            }
            float cos = Num.Vector3.Dot(from.Numerics, to.Numerics) / lengths;
            return MathF.Acos(Math.Clamp(cos, -1f, 1f)) * 180f / MathF.PI;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.Numerics.Length();
            return distance <= maxDistanceDelta || distance == 0f ? target : current + toTarget * (maxDistanceDelta / distance);
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        const float DegToRad = MathF.PI / 180f;
        Num.Quaternion _value;

        Quaternion(Num.Quaternion value)
        {
            _value = value;
        }

        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);

        // Rotates z degrees around z, then x around x, then y around y.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * DegToRad, x * DegToRad, z * DegToRad));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(Num.Quaternion.CreateFromAxisAngle(axis.normalized.Numerics, angle * DegToRad));

        // Turns Vector3.forward onto forward, keeping Vector3.up upward; identity for a zero vector.
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f.x == 0f && f.y == 0f && f.z == 0f)
            {
                return identity;
            }
            return Euler(-MathF.Asin(f.y) / DegToRad, MathF.Atan2(f.x, f.z) / DegToRad, 0f);
        }

        // a * b: b's rotation, then a's.
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a._value * b._value);

        public static Vector3 operator *(Quaternion rotation, Vector3 point) =>
            Vector3.From(Num.Vector3.Transform(point.Numerics, rotation._value));
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1f, a = 1f };

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
}
