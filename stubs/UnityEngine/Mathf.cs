// Stand-in for Unity's Mathf (plain engine stand-in: renders nothing).
using System;

namespace UnityEngine
{
    /// <summary>Float and int maths helpers.</summary>
    public struct Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        /// <summary>Interpolates between a and b, t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        internal static float Clamp01(float t)
        {
            if (t < 0f)
            {
                return 0f;
            }
            return t > 1f ? 1f : t;
        }
    }
}
