// A stand-in for the Unity engine: Collider, BoxCollider and SphereCollider, axis-aligned shapes.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal abstract bool IsSphere { get; }

        /// <summary>
        /// The world centre and half extents; a sphere's half extents are its radius on each axis.
        /// </summary>
        internal abstract void GetWorldShape(out Vector3 center, out Vector3 extents);

        /// <summary>
        /// The point of the collider nearest to the position, or the position itself when inside.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            GetWorldShape(out Vector3 center, out Vector3 extents);
            if (!IsSphere)
            {
                return Vector3.Min(Vector3.Max(position, center - extents), center + extents);
            }
            var offset = position - center;
            float distance = offset.magnitude;
            return distance <= extents.x ? position : center + offset * (extents.x / distance);
        }
    }

    /// <summary>
    /// A box of size about center, scaled by the object's lossyScale; rotation is ignored.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        internal override bool IsSphere => false;

        internal override void GetWorldShape(out Vector3 center, out Vector3 extents)
        {
            var scale = transform.lossyScale;
            center = transform.TransformPoint(this.center);
            extents = new Vector3(
                System.MathF.Abs(size.x * scale.x),
                System.MathF.Abs(size.y * scale.y),
                System.MathF.Abs(size.z * scale.z)) * 0.5f;
        }
    }

    /// <summary>
    /// A sphere of radius about center, scaled by the largest axis of the object's lossyScale.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }

        internal override bool IsSphere => true;

        internal override void GetWorldShape(out Vector3 center, out Vector3 extents)
        {
            var scale = transform.lossyScale;
            float largest = System.MathF.Max(System.MathF.Abs(scale.x), System.MathF.Max(System.MathF.Abs(scale.y), System.MathF.Abs(scale.z)));
            float r = System.MathF.Abs(radius) * largest;
            center = transform.TransformPoint(this.center);
            extents = new Vector3(r, r, r);
        }
    }
}
