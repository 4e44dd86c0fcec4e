// Stand-in for Unity's API, written for this project: Mathf (with a gradient noise of its own) and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        private static readonly int[] permutation = MakePermutation();

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (MathF.Abs(target - current) <= maxDelta)
                return target;
            return current + MathF.Sign(target - current) * maxDelta;
        }

        /// <summary>
        /// 2D gradient noise on a lattice of whole numbers, 0.5 on every lattice point, kept within 0..1.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            double cellX = Math.Floor(x), cellY = Math.Floor(y);
            int i = (int)((long)cellX & 255), j = (int)((long)cellY & 255);
            double dx = x - cellX, dy = y - cellY;
            double u = Fade(dx), v = Fade(dy);
            double bottom = Lerp(Gradient(i, j, dx, dy), Gradient(i + 1, j, dx - 1, dy), u);
            double top = Lerp(Gradient(i, j + 1, dx, dy - 1), Gradient(i + 1, j + 1, dx - 1, dy - 1), u);
            return (float)Math.Clamp(0.5 + 0.5 * Lerp(bottom, top, v), 0, 1);
        }

        private static double Fade(double t) => t * t * t * (t * (t * 6 - 15) + 10);

        private static double Lerp(double a, double b, double t) => a + (b - a) * t;

        private static double Gradient(int i, int j, double dx, double dy)
        {
            switch (permutation[(permutation[i & 255] + j) & 255] & 7)
            {
                case 0: return dx + dy;
                case 1: return -dx + dy;
                case 2: return dx - dy;
                case 3: return -dx - dy;
                case 4: return dx;
                case 5: return -dx;
                case 6: return dy;
                default: return -dy;
            }
        }

        private static int[] MakePermutation()
        {
            int[] table = new int[256];
            for (int i = 0; i < 256; i++)
                table[i] = i;
            uint state = 1;
            for (int i = 255; i > 0; i--)
            {
                state = state * 1664525 + 1013904223;
                int k = (int)(state % (uint)(i + 1));
                (table[i], table[k]) = (table[k], table[i]);
            }
            return table;
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// A seed gives System.Random's sequence, not the numbers Unity gives for it.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive is never returned here, though Unity's
            // float Range can return it.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
