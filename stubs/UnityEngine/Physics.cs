// A stand-in for the Unity engine: Physics (the fixed step, queries, ignored pairs) and RaycastHit.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>
    /// Plain physics: bodies fall and move by their velocities; a dynamic body is pushed out of the
    /// static and kinematic colliders it enters; touching pairs get collision messages. Shapes are
    /// axis-aligned boxes and spheres.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Queries default to every layer here, the Ignore Raycast layer included; Unity's default,
        /// Physics.DefaultRaycastLayers, leaves that layer out.
        /// </summary>
        private const int AllLayers = ~0;
        private const float ContactOffset = 0.01f;
        /// <summary>
        /// Each step multiplies the spin by 1 - 0.05 * dt, for example 0.999 at dt = 0.02. The
        /// value matches the default of Unity's Rigidbody.angularDrag, but Integrate reads no
        /// per-body drag setting and applies no linear drag.
        /// </summary>
        private const float AngularDrag = 0.05f;

        private static readonly HashSet<(Collider, Collider)> Ignored = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> _touchedBefore = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<Rigidbody, int> BodyIndex = new Dictionary<Rigidbody, int>();
        private static readonly List<(Collider collider, Rigidbody body, string message, Collision collision)> Messages =
            new List<(Collider, Rigidbody, string, Collision)>();

        private static int[] _depths = new int[0];
        private static bool[] _dynamic = new bool[0];
        private static Vector3[] _positions = new Vector3[0];
        private static Quaternion[] _rotations = new Quaternion[0];
        private static Vector3[] _velocities = new Vector3[0];
        private static Collider[] _colliders = new Collider[0];
        private static int[] _owners = new int[0];
        private static bool[] _spheres = new bool[0];
        private static Vector3[] _centers = new Vector3[0];
        private static Vector3[] _extents = new Vector3[0];

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = AllLayers)
        {
            return Cast(ray, 0f, maxDistance, layerMask, out _);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = AllLayers)
        {
            return Cast(ray, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = AllLayers)
        {
            return Cast(ray, radius, maxDistance, layerMask, out _);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = AllLayers)
        {
            return Cast(ray, radius, maxDistance, layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (Accepts(collider, layerMask)
                    && (collider.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The orientation is ignored: the box is axis-aligned.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            var min = center - halfExtents;
            var max = center + halfExtents;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!Accepts(collider, layerMask))
                {
                    continue;
                }
                collider.GetWorldShape(out Vector3 c, out Vector3 e);
                bool overlaps = collider.IsSphere
                    ? (Clamp(c, min, max) - c).sqrMagnitude <= e.x * e.x
                    : System.MathF.Abs(c.x - center.x) <= e.x + halfExtents.x
                        && System.MathF.Abs(c.y - center.y) <= e.y + halfExtents.y
                        && System.MathF.Abs(c.z - center.z) <= e.z + halfExtents.z;
                if (overlaps)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 is null || collider2 is null)
            {
                return;
            }
            if (ignore)
            {
                Ignored.Add((collider1, collider2));
                Ignored.Add((collider2, collider1));
            }
            else
            {
                Ignored.Remove((collider1, collider2));
                Ignored.Remove((collider2, collider1));
            }
        }

        internal static void ResetState()
        {
            Ignored.Clear();
            _touching.Clear();
            _touchedBefore.Clear();
            BodyIndex.Clear();
            Messages.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        /// <summary>
        /// One fixed step: moves the dynamic bodies, pushes them out of static and kinematic
        /// colliders, then sends OnCollisionEnter or OnCollisionStay for every touching pair.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var bodies = Object.FindObjectsOfType<Rigidbody>();
            int bodyCount = bodies.Length;
            Grow(ref _depths, bodyCount);
            Grow(ref _dynamic, bodyCount);
            Grow(ref _positions, bodyCount);
            Grow(ref _rotations, bodyCount);
            Grow(ref _velocities, bodyCount);
            for (int i = 0; i < bodyCount; i++)
            {
                _depths[i] = Depth(bodies[i].transform);
            }
            System.Array.Sort(_depths, bodies, 0, bodyCount);

            BodyIndex.Clear();
            for (int i = 0; i < bodyCount; i++)
            {
                var body = bodies[i];
                BodyIndex[body] = i;
                _dynamic[i] = !body.isKinematic;
                if (_dynamic[i])
                {
                    Integrate(body, dt, out _positions[i], out _rotations[i]);
                }
                _velocities[i] = body.velocity;
            }
            ApplyPoses(bodies, bodyCount);

            int count = GatherColliders();
            bool pushed = false;
            Messages.Clear();
            var swap = _touchedBefore;
            _touchedBefore = _touching;
            _touching = swap;
            _touching.Clear();

            for (int i = 0; i < count; i++)
            {
                int bi = _owners[i];
                for (int j = i + 1; j < count; j++)
                {
                    int bj = _owners[j];
                    if (bi == bj)
                    {
                        continue;
                    }
                    bool dynamicI = bi >= 0 && _dynamic[bi];
                    bool dynamicJ = bj >= 0 && _dynamic[bj];
                    if (!dynamicI && !dynamicJ)
                    {
                        continue;
                    }
                    if (!Touch(i, j, out Vector3 normal, out float depth, out Vector3 point))
                    {
                        continue;
                    }
                    var a = _colliders[i];
                    var b = _colliders[j];
                    if (Ignored.Contains((a, b)))
                    {
                        continue;
                    }

                    var bodyA = bi >= 0 ? bodies[bi] : null;
                    var bodyB = bj >= 0 ? bodies[bj] : null;
                    var velocityA = bi >= 0 ? _velocities[bi] : Vector3.zero;
                    var velocityB = bj >= 0 ? _velocities[bj] : Vector3.zero;
                    // Pairs that stop touching are only dropped from the set, so no
                    // OnCollisionExit is ever sent, unlike in Unity.
                    string message = _touchedBefore.Contains((a, b)) || _touchedBefore.Contains((b, a))
                        ? "OnCollisionStay"
                        : "OnCollisionEnter";
                    _touching.Add((a, b));
                    Messages.Add((a, bodyA, message, new Collision(b, bodyB, velocityB - velocityA, new ContactPoint(point, normal))));
                    Messages.Add((b, bodyB, message, new Collision(a, bodyA, velocityA - velocityB, new ContactPoint(point, -normal))));

                    // Only a dynamic body that meets a static or kinematic one is moved. Two
                    // dynamic bodies that overlap get collision messages but pass through each
                    // other, where Unity would separate them.
                    if (dynamicI && !dynamicJ)
                    {
                        pushed |= PushOut(bodies[bi], bi, normal, depth, count);
                    }
                    else if (dynamicJ && !dynamicI)
                    {
                        pushed |= PushOut(bodies[bj], bj, -normal, depth, count);
                    }
                }
            }

            if (pushed)
            {
                ApplyPoses(bodies, bodyCount);
            }
            System.Array.Clear(_colliders, 0, count);

            foreach (var (collider, body, message, collision) in Messages)
            {
                Engine.SendMessage(collider.gameObject, message, collision);
                if (body != null && !ReferenceEquals(body.gameObject, collider.gameObject))
                {
                    Engine.SendMessage(body.gameObject, message, collision);
                }
            }
            Messages.Clear();
        }

        private static void Integrate(Rigidbody body, float dt, out Vector3 position, out Quaternion rotation)
        {
            var velocity = body.velocity;
            if (body.useGravity)
            {
                velocity += gravity * dt;
                body.velocity = velocity;
            }
            var spin = body.angularVelocity * System.MathF.Max(0f, 1f - AngularDrag * dt);
            float speed = spin.magnitude;
            if (speed > body.maxAngularVelocity)
            {
                spin *= body.maxAngularVelocity / speed;
                speed = body.maxAngularVelocity;
            }
            body.angularVelocity = spin;

            var transform = body.transform;
            position = transform.position + velocity * dt;
            rotation = transform.rotation;
            if (speed > 1e-6f)
            {
                rotation = Quaternion.Normalize(Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, spin / speed) * rotation);
            }
        }

        /// <summary>
        /// Sets the dynamic bodies' world poses, parents first, so that a body under another
        /// body's transform keeps its own pose.
        /// </summary>
        private static void ApplyPoses(Rigidbody[] bodies, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (_dynamic[i])
                {
                    var transform = bodies[i].transform;
                    transform.position = _positions[i];
                    transform.rotation = _rotations[i];
                }
            }
        }

        private static int GatherColliders()
        {
            var all = Object.FindObjectsOfType<Collider>();
            Grow(ref _colliders, all.Length);
            Grow(ref _owners, all.Length);
            Grow(ref _spheres, all.Length);
            Grow(ref _centers, all.Length);
            Grow(ref _extents, all.Length);
            int count = 0;
            foreach (var collider in all)
            {
                if (!collider.enabled)
                {
                    continue;
                }
                var body = collider.attachedRigidbody;
                _colliders[count] = collider;
                _owners[count] = body != null && BodyIndex.TryGetValue(body, out int index) ? index : -1;
                _spheres[count] = collider.IsSphere;
                collider.GetWorldShape(out _centers[count], out _extents[count]);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Moves a dynamic body (and its colliders' shapes) out along the normal and removes its
        /// velocity into the surface.
        /// </summary>
        private static bool PushOut(Rigidbody body, int index, Vector3 normal, float depth, int count)
        {
            float into = Vector3.Dot(body.velocity, normal);
            if (into < 0f)
            {
                body.velocity -= normal * into;
            }
            if (depth <= 0f)
            {
                return false;
            }
            var offset = normal * depth;
            _positions[index] += offset;
            for (int k = 0; k < count; k++)
            {
                if (_owners[k] == index)
                {
                    _centers[k] += offset;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether shapes i and j touch (overlap, or lie within the contact offset); the normal
        /// points from j toward i, depth is how far they overlap.
        /// </summary>
        private static bool Touch(int i, int j, out Vector3 normal, out float depth, out Vector3 point)
        {
            if (_spheres[i] && _spheres[j])
            {
                return SphereSphere(_centers[i], _extents[i].x, _centers[j], _extents[j].x, out normal, out depth, out point);
            }
            if (_spheres[i])
            {
                return SphereBox(_centers[i], _extents[i].x, _centers[j], _extents[j], out normal, out depth, out point);
            }
            if (_spheres[j])
            {
                bool touching = SphereBox(_centers[j], _extents[j].x, _centers[i], _extents[i], out normal, out depth, out point);
                normal = -normal;
                return touching;
            }
            return BoxBox(_centers[i], _extents[i], _centers[j], _extents[j], out normal, out depth, out point);
        }

        private static bool SphereSphere(Vector3 a, float ra, Vector3 b, float rb, out Vector3 normal, out float depth, out Vector3 point)
        {
            var offset = a - b;
            float distance = offset.magnitude;
            depth = ra + rb - distance;
            normal = distance > 1e-6f ? offset / distance : Vector3.up;
            point = b + normal * (rb - depth * 0.5f);
            return depth >= -ContactOffset;
        }

        /// <summary>
        /// The normal points from the box toward the sphere.
        /// </summary>
        private static bool SphereBox(Vector3 c, float r, Vector3 boxCenter, Vector3 half, out Vector3 normal, out float depth, out Vector3 point)
        {
            var min = boxCenter - half;
            var max = boxCenter + half;
            point = Clamp(c, min, max);
            var offset = c - point;
            float distance = offset.magnitude;
            if (distance > 1e-6f)
            {
                normal = offset / distance;
                depth = r - distance;
                return depth >= -ContactOffset;
            }
            normal = new Vector3(-1f, 0f, 0f);
            float face = c.x - min.x;
            NearerFace(max.x - c.x, new Vector3(1f, 0f, 0f), ref face, ref normal);
            NearerFace(c.y - min.y, new Vector3(0f, -1f, 0f), ref face, ref normal);
            NearerFace(max.y - c.y, new Vector3(0f, 1f, 0f), ref face, ref normal);
            NearerFace(c.z - min.z, new Vector3(0f, 0f, -1f), ref face, ref normal);
            NearerFace(max.z - c.z, new Vector3(0f, 0f, 1f), ref face, ref normal);
            depth = r + face;
            point = c + normal * face;
            return true;
        }

        private static void NearerFace(float distance, Vector3 direction, ref float face, ref Vector3 normal)
        {
            if (distance < face)
            {
                face = distance;
                normal = direction;
            }
        }

        /// <summary>
        /// Separates along the axis of least overlap; the point is the middle of the overlap.
        /// </summary>
        private static bool BoxBox(Vector3 a, Vector3 ha, Vector3 b, Vector3 hb, out Vector3 normal, out float depth, out Vector3 point)
        {
            float overlapX = ha.x + hb.x - System.MathF.Abs(a.x - b.x);
            float overlapY = ha.y + hb.y - System.MathF.Abs(a.y - b.y);
            float overlapZ = ha.z + hb.z - System.MathF.Abs(a.z - b.z);
            var low = Vector3.Max(a - ha, b - hb);
            var high = Vector3.Min(a + ha, b + hb);
            point = (low + high) * 0.5f;
            if (overlapX <= overlapY && overlapX <= overlapZ)
            {
                depth = overlapX;
                normal = new Vector3(a.x >= b.x ? 1f : -1f, 0f, 0f);
            }
            else if (overlapY <= overlapZ)
            {
                depth = overlapY;
                normal = new Vector3(0f, a.y >= b.y ? 1f : -1f, 0f);
            }
            else
            {
                depth = overlapZ;
                normal = new Vector3(0f, 0f, a.z >= b.z ? 1f : -1f);
            }
            return overlapX >= -ContactOffset && overlapY >= -ContactOffset && overlapZ >= -ContactOffset;
        }

        /// <summary>
        /// The nearest hit of a sphere of the radius (0 for a ray) swept along the ray. As in Unity,
        /// colliders that the start already overlaps are not hit. A box is grown by the radius.
        /// </summary>
        private static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var origin = ray.origin;
            var direction = ray.direction;
            if (direction.sqrMagnitude < 1e-12f)
            {
                return false;
            }
            direction = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!Accepts(collider, layerMask))
                {
                    continue;
                }
                collider.GetWorldShape(out Vector3 center, out Vector3 extents);
                float distance;
                Vector3 normal;
                Vector3 point;
                if (collider.IsSphere)
                {
                    float reach = extents.x + radius;
                    if (!RaySphere(origin, direction, center, reach, out distance) || distance > best)
                    {
                        continue;
                    }
                    normal = (origin + direction * distance - center) / reach;
                    point = center + normal * extents.x;
                }
                else
                {
                    // Growing the box by the radius on each axis keeps its edges and corners
                    // square. A sphere that passes diagonally close to a corner can therefore hit
                    // here, where a true sphere sweep, as in Unity, misses.
                    var grown = extents + new Vector3(radius, radius, radius);
                    if (!RayBox(origin, direction, center - grown, center + grown, out distance, out normal) || distance > best)
                    {
                        continue;
                    }
                    point = Clamp(origin + direction * distance, center - extents, center + extents);
                }
                found = true;
                best = distance;
                hitInfo = new RaycastHit { point = point, normal = normal, distance = distance, collider = collider };
            }
            return found;
        }

        private static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
        {
            distance = 0f;
            var offset = origin - center;
            float c = offset.sqrMagnitude - radius * radius;
            if (c <= 0f || radius <= 0f)
            {
                return false;
            }
            float b = Vector3.Dot(offset, direction);
            float discriminant = b * b - c;
            if (discriminant < 0f)
            {
                return false;
            }
            distance = -b - System.MathF.Sqrt(discriminant);
            return distance >= 0f;
        }

        private static bool RayBox(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            normal = Vector3.zero;
            bool hit = Slab(origin.x, direction.x, min.x, max.x, new Vector3(1f, 0f, 0f), ref enter, ref exit, ref normal)
                && Slab(origin.y, direction.y, min.y, max.y, new Vector3(0f, 1f, 0f), ref enter, ref exit, ref normal)
                && Slab(origin.z, direction.z, min.z, max.z, new Vector3(0f, 0f, 1f), ref enter, ref exit, ref normal);
            distance = enter;
            return hit && enter >= 0f;
        }

        private static bool Slab(float origin, float direction, float min, float max, Vector3 axis, ref float enter, ref float exit, ref Vector3 normal)
        {
            if (System.MathF.Abs(direction) < 1e-9f)
            {
                return origin >= min && origin <= max;
            }
            float toMin = (min - origin) / direction;
            float toMax = (max - origin) / direction;
            float near = System.MathF.Min(toMin, toMax);
            float far = System.MathF.Max(toMin, toMax);
            if (near > enter)
            {
                enter = near;
                normal = direction > 0f ? -axis : axis;
            }
            exit = System.MathF.Min(exit, far);
            return enter <= exit;
        }

        private static bool Accepts(Collider collider, int layerMask)
        {
            return collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0;
        }

        private static Vector3 Clamp(Vector3 value, Vector3 min, Vector3 max)
        {
            return Vector3.Min(Vector3.Max(value, min), max);
        }

        private static int Depth(Transform transform)
        {
            int depth = 0;
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                depth++;
            }
            return depth;
        }

        private static void Grow<T>(ref T[] array, int size)
        {
            if (array.Length < size)
            {
                array = new T[System.Math.Max(size, array.Length * 2)];
            }
        }
    }
}
