// Stand-in for Unity's Random (plain engine stand-in: renders nothing).
namespace UnityEngine
{
    /// <summary>Seeded xorshift128 numbers, as Unity draws them; Engine.Reset reseeds with 0 so runs repeat.</summary>
    public static class Random
    {
        private static uint x;
        private static uint y;
        private static uint z;
        private static uint w;

        static Random()
        {
            Seed(0);
        }

        /// <summary>A float between min and max (both included).</summary>
        public static float Range(float min, float max)
        {
            float t = (Next() & 0x7FFFFF) / 8388607f;
            return min + (max - min) * t;
        }

        /// <summary>An int from min (included) to max (excluded); min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return min + (int)(Next() % (uint)(max - min));
        }

        internal static void Seed(int seed)
        {
            x = (uint)seed;
            y = x * 1812433253u + 1u;
            z = y * 1812433253u + 1u;
            w = z * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = x ^ (x << 11);
            x = y;
            y = z;
            z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }
    }
}
