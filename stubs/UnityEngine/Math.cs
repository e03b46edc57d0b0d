// Stand-in for Unity's value types (UnityEngine): Color, Vector2, Vector3, Rect, Mathf and ColorUtility,
// with the real math for the members the project's scripts call.
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        /// <summary>Hue, saturation and value, each in 0..1.</summary>
        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            float max = Math.Max(rgbColor.r, Math.Max(rgbColor.g, rgbColor.b));
            float delta = max - Math.Min(rgbColor.r, Math.Min(rgbColor.g, rgbColor.b));
            V = max;
            S = max > 0f ? delta / max : 0f;
            if (delta <= 0f)
                H = 0f;
            else if (max == rgbColor.r)
                H = (rgbColor.g - rgbColor.b) / delta / 6f;
            else if (max == rgbColor.g)
                H = (2f + (rgbColor.b - rgbColor.r) / delta) / 6f;
            else
                H = (4f + (rgbColor.r - rgbColor.g) / delta) / 6f;
            if (H < 0f)
                H += 1f;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
        }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            return Byte(color.r) + Byte(color.g) + Byte(color.b);
        }

        static string Byte(float channel)
        {
            return ((int)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f)).ToString("X2");
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public void Set(float newX, float newY) { x = newX; y = newY; }

        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2})"); }
    }

    public struct Vector3
    {
        const float kEpsilon = 1e-5f;
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

        /// <summary>The unit vector, or zero for a vector too short to have a direction.</summary>
        public Vector3 normalized
        {
            get { float length = magnitude; return length > kEpsilon ? this * (1f / length) : new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        /// <summary>
        /// Turns current towards target by at most maxRadiansDelta and changes its length towards the
        /// target's by at most maxMagnitudeDelta; a zero vector moves towards the target as a point.
        /// </summary>
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float from = current.magnitude, to = target.magnitude;
            if (from < kEpsilon || to < kEpsilon)
            {
                Vector3 step = target - current;
                float distance = step.magnitude;
                return distance <= maxMagnitudeDelta ? target : current + step * (maxMagnitudeDelta / distance);
            }
            Vector3 u = current * (1f / from), v = target * (1f / to);
            float cos = Math.Clamp(Dot(u, v), -1f, 1f);
            Vector3 across = v - u * cos;
            if (across.magnitude < kEpsilon)
                across = Math.Abs(u.x) < 0.9f ? new Vector3(1f, 0f, 0f) - u * u.x : new Vector3(0f, 1f, 0f) - u * u.y;
            across = across.normalized;
            float turn = Math.Min((float)Math.Acos(cos), maxRadiansDelta);
            float length = from + Math.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta);
            return (u * (float)Math.Cos(turn) + across * (float)Math.Sin(turn)) * length;
        }

        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
    }
}
