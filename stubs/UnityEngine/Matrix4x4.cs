// A stand-in for the Unity engine: Matrix4x4, a transform matrix (translation, rotation, scale).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        /// <summary>
        /// mRC: row R, column C; a point is a column vector, so the translation is the last column.
        /// </summary>
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        /// <summary>
        /// Scales, then rotates, then translates.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 xAxis = q * new Vector3(s.x, 0f, 0f);
            Vector3 yAxis = q * new Vector3(0f, s.y, 0f);
            Vector3 zAxis = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                m00 = xAxis.x, m01 = yAxis.x, m02 = zAxis.x, m03 = pos.x,
                m10 = xAxis.y, m11 = yAxis.y, m12 = zAxis.y, m13 = pos.y,
                m20 = xAxis.z, m21 = yAxis.z, m22 = zAxis.z, m23 = pos.z,
                m33 = 1f,
            };
        }
    }
}
