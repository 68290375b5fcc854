// A stand-in for the Unity engine: Mathf, float maths (angles in radians; Deg2Rad and Rad2Deg convert).
namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = System.MathF.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f)
        {
            return System.MathF.Sin(f);
        }

        public static float Cos(float f)
        {
            return System.MathF.Cos(f);
        }

        public static float Atan2(float y, float x)
        {
            return System.MathF.Atan2(y, x);
        }

        public static float Acos(float f)
        {
            return System.MathF.Acos(f);
        }

        public static float Sqrt(float f)
        {
            return System.MathF.Sqrt(f);
        }

        public static float Abs(float f)
        {
            return System.MathF.Abs(f);
        }

        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        // 1 for zero and positive values, -1 for negative ones (as in Unity).
        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Sign(target - current) * maxDelta;
        }

        public static bool Approximately(float a, float b)
        {
            return Abs(b - a) < Max(0.000001f * Max(Abs(a), Abs(b)), Epsilon * 8f);
        }
    }
}
