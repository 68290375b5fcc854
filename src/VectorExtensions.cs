/*
 * Copies a vector with its y replaced: (1, 2, 3).WithY(0) gives (1, 0, 3).
 */
using UnityEngine;

namespace Framework
{
    public static class VectorExtensions
    {
        public static Vector3 WithY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
        }
    }
}
