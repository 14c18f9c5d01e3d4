// A plain stand-in for the Unity engine, which cannot run here: its vector, rotation and colour maths.
// Rotation about z alone is enough for this 2D game, so a Quaternion holds just that angle.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// A rotation about z: angle in degrees, counter-clockwise.
    /// </summary>
    public struct Quaternion
    {
        readonly float angle;

        Quaternion(float angle)
        {
            this.angle = angle;
        }

        public static Quaternion identity => new Quaternion(0);

        /// <summary>
        /// Turns the up axis onto upwards; forward is the view axis, Vector3.forward, in 2D.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
            new Quaternion((float)(Math.Atan2(-upwards.x, upwards.y) * 180 / Math.PI));

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            // The shorter way round, from -180 to 180 degrees.
            float delta = ((to.angle - from.angle) % 360 + 540) % 360 - 180;
            return new Quaternion(from.angle + Math.Clamp(delta, -maxDegreesDelta, maxDegreesDelta));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.angle);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.angle + b.angle);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.angle * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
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

        public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
}
