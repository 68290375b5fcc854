// A stand-in for the Unity engine: Rigidbody, a body that the physics step moves, and ForceMode.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>
    /// Forces, torques and impulses change the velocities at once; the physics step then moves the
    /// body. A kinematic body ignores them and is never moved by the step.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7f;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += Change(force, mode, mass);
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                angularVelocity += Change(torque, mode, Inertia());
            }
        }

        /// <summary>
        /// The force, plus the torque it gives about the body's position.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        private static Vector3 Change(Vector3 amount, ForceMode mode, float resistance)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return amount * (Time.fixedDeltaTime / resistance);
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return amount / resistance;
                default:
                    return amount;
            }
        }

        /// <summary>
        /// One moment of inertia for every axis: the mass times that of the largest collider on the
        /// body's own object (a solid box's mean, 0.4 r² for a sphere), or of a sphere of radius 0.5
        /// when it has none.
        /// </summary>
        private float Inertia()
        {
            float perMass = 0f;
            foreach (var collider in GetComponents<Collider>())
            {
                collider.GetWorldShape(out _, out Vector3 extents);
                float value = collider.IsSphere
                    ? 0.4f * extents.x * extents.x
                    : extents.sqrMagnitude * (2f / 9f);
                perMass = System.MathF.Max(perMass, value);
            }
            if (perMass <= 0f)
            {
                perMass = 0.1f;
            }
            return System.MathF.Max(mass * perMass, 1e-6f);
        }
    }
}
