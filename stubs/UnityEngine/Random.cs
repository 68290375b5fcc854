// A stand-in for the Unity engine: Random, the shared random number source (seeded by InitState).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        // A number in 0..1.
        public static float value => (float)_random.NextDouble();

        // A number in minInclusive..maxInclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // A whole number from minInclusive up to, but not including, maxExclusive.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return _random.Next(minInclusive, maxExclusive);
        }

        // An opaque colour with hue, saturation and value picked in the given ranges (each 0..1).
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            return Color.HSVToRGB(h, s, v);
        }
    }
}
