// Stand-in for Unity's maths types (UnityEngine): vectors, quaternions, colours, Mathf and Random, with Unity's results.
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

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        /// <summary>
        /// A critically damped spring towards target that takes about smoothTime to arrive, stepped by Time.deltaTime.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            var dt = Time.deltaTime;
            var omega = 2f / Math.Max(0.0001f, smoothTime);
            var k = omega * dt;
            var decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            var change = current - target;
            var temp = (currentVelocity + change * omega) * dt;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            var output = target + (change + temp) * decay;
            var toTarget = target - current;
            var overshoot = output - target;
            if (dt > 0 && toTarget.x * overshoot.x + toTarget.y * overshoot.y + toTarget.z * overshoot.z > 0)
            {
                output = target;
                currentVelocity = (output - target) * (1f / dt);
            }
            return output;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var length = Mathf.Sqrt(axis.sqrMagnitude);
            if (length == 0) return identity;
            var half = angle * MathF.PI / 360f;
            var s = MathF.Sin(half) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static readonly Color red = new Color(1, 0, 0);
        public static readonly Color green = new Color(0, 1, 0);
        public static readonly Color blue = new Color(0, 0, 1);
        public static readonly Color white = new Color(1, 1, 1);
        public static readonly Color black = new Color(0, 0, 0);
        public static readonly Color yellow = new Color(1, 0.92156863f, 0.015686275f);
        public static readonly Color cyan = new Color(0, 1, 1);
        public static readonly Color magenta = new Color(1, 0, 1);
        public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f);
        public static readonly Color grey = gray;

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        }

        static byte Byte(float f)
        {
            return (byte)MathF.Round(Math.Clamp(f, 0f, 1f) * 255f);
        }

        /// <summary>
        /// Gives bare numbers such as 255,0,0,255, while Unity's Color32.ToString writes them as
        /// RGBA(...).
        /// </summary>
        public override string ToString()
        {
            return r + "," + g + "," + b + "," + a;
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f)
        {
            return MathF.Sqrt(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// A seed gives System.Random's sequence, not the numbers Unity's generator gives for the
        /// same seed.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// The upper bound is left out; with max not above min the result is min.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
