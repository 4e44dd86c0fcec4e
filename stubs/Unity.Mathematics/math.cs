// Stand-in for Unity's API, written for this project: the parts of Unity.Mathematics.math that the scripts call.
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static float floor(float x)
        {
            return MathF.Floor(x);
        }

        public static float ceil(float x)
        {
            return MathF.Ceiling(x);
        }

        public static float round(float x)
        {
            return MathF.Round(x, MidpointRounding.ToEven);
        }

        public static float clamp(float x, float a, float b)
        {
            return MathF.Max(a, MathF.Min(b, x));
        }
    }
}
