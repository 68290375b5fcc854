// A stand-in for the Unity engine: Mathf, float maths (angles in radians; Deg2Rad and Rad2Deg convert).
namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = System.MathF.PI / 180f;
        public const float Rad2Deg = 180f / System.MathF.PI;

        public static float Sin(float f) => System.MathF.Sin(f);
        public static float Abs(float f) => System.MathF.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>
        /// A NaN current or target makes System.MathF.Sign throw here, where Unity's MoveTowards
        /// returns without throwing.
        /// </summary>
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Abs(target - current) <= maxDelta ? target : current + System.MathF.Sign(target - current) * maxDelta;
    }
}
