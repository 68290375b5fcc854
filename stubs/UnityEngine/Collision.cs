// A stand-in for the Unity engine: Collision and ContactPoint, what a collision message carries.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }

        /// <summary>
        /// Points from the other side toward the one that receives the collision.
        /// </summary>
        public Vector3 normal { get; }
    }

    /// <summary>
    /// A contact as one side sees it: every member is about the other side.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider collider, Rigidbody rigidbody, Vector3 relativeVelocity, ContactPoint contact)
        {
            this.collider = collider;
            this.rigidbody = rigidbody;
            this.relativeVelocity = relativeVelocity;
            gameObject = rigidbody != null ? rigidbody.gameObject : collider.gameObject;
            contacts = new[] { contact };
        }

        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Rigidbody rigidbody { get; }

        /// <summary>
        /// The other side's velocity minus the receiver's, both as they were before the contact.
        /// </summary>
        public Vector3 relativeVelocity { get; }

        public ContactPoint[] contacts { get; }
    }
}
