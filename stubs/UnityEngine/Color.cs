// A stand-in for the Unity engine: Color, an RGBA colour with components in 0..1.
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Hue, saturation and value in 0..1 to an opaque colour.
        /// </summary>
        public static Color HSVToRGB(float h, float s, float v)
        {
            float Channel(float n)
            {
                float k = (n + h * 6f) % 6f;
                return v - v * s * Mathf.Clamp01(System.MathF.Min(k, 4f - k));
            }
            return new Color(Channel(5f), Channel(3f), Channel(1f));
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
}
