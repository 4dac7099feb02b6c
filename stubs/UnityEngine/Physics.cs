// Stand-in for Unity's physics and navigation (Collider, BoxCollider, MeshCollider, Rigidbody,
// Collision, Physics.Raycast, NavMeshAgent): not the real engine, written from what the scripts
// call. Every collider is an axis-aligned box; overlaps send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }

        /// <summary>
        /// The box ignores rotation and stays axis-aligned, unlike Unity, where a BoxCollider turns
        /// with its transform.
        /// </summary>
        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(s, Center);
            Vector3 half = Vector3.Scale(s, Size) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    /// <summary>
    /// A MeshCollider here is a unit box at the object's origin, unlike Unity, which uses the shape
    /// of the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                // Every mode but Impulse is handled as Force here. Unity's Acceleration ignores
                // mass, and its VelocityChange ignores both mass and time.
                default: velocity += force * Time.deltaTime / mass; break;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        static List<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
        }

        internal static void Step(float dt)
        {
            // Bodies keep their velocity with no gravity or drag, unlike Unity, where useGravity
            // is on by default.
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * dt;
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>())
                if (agent.enabled) agent.Step(dt);

            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((!ra && !rb) || (ra && ra == rb)) continue;
                    a.Box(out Vector3 amin, out Vector3 amax);
                    b.Box(out Vector3 bmin, out Vector3 bmax);
                    if (!(amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z)) continue;
                    now.Add((a, b));
                    bool wasTouching = touching.Contains((a, b));
                    // Only the Enter and Stay triggers and the collision Enter are sent. Unity
                    // also sends OnTriggerExit, OnCollisionStay and OnCollisionExit.
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = wasTouching ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, message, b);
                        Send(b, message, a);
                    }
                    else if (!wasTouching)
                    {
                        Vector3 lo = new Vector3(Math.Max(amin.x, bmin.x), Math.Max(amin.y, bmin.y), Math.Max(amin.z, bmin.z));
                        Vector3 hi = new Vector3(Math.Min(amax.x, bmax.x), Math.Min(amax.y, bmax.y), Math.Min(amax.z, bmax.z));
                        Vector3 point = (lo + hi) * 0.5f;
                        Send(a, "OnCollisionEnter", Contact(b, point, Normal(amin, amax, bmin, bmax)));
                        Send(b, "OnCollisionEnter", Contact(a, point, -Normal(amin, amax, bmin, bmax)));
                    }
                }
            touching = now;
        }

        static Collision Contact(Collider other, Vector3 point, Vector3 normal)
        {
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
        }

        // The axis of least penetration, pointing from b toward a.
        static Vector3 Normal(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            float dx = Math.Min(amax.x - bmin.x, bmax.x - amin.x);
            float dy = Math.Min(amax.y - bmin.y, bmax.y - amin.y);
            float dz = Math.Min(amax.z - bmin.z, bmax.z - amin.z);
            Vector3 d = (amin + amax) - (bmin + bmax);
            if (dx <= dy && dx <= dz) return new Vector3(d.x < 0 ? -1 : 1, 0, 0);
            if (dy <= dz) return new Vector3(0, d.y < 0 ? -1 : 1, 0);
            return new Vector3(0, 0, d.z < 0 ? -1 : 1);
        }

        // To the collider's object and, if it is another, to the object of its Rigidbody.
        static void Send(Collider to, string message, object arg)
        {
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody body = to.attachedRigidbody;
            if (body && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    if (b && b.awoken) Host.Call(b, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                c.Box(out Vector3 min, out Vector3 max);
                float near = 0f, far = float.PositiveInfinity;
                bool inside = true, miss = false;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (o <= lo || o >= hi) inside = false;
                    if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || miss || near > far || near > maxDistance || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { point = origin + dir * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool updatePosition = true;
        bool isStopped;

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { target = value; hasPath = true; }
        }

        /// <summary>
        /// This always returns true and never computes a path, unlike Unity, which returns false
        /// when no path can be requested.
        /// </summary>
        public bool SetDestination(Vector3 position) { destination = position; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

        public Vector3 desiredVelocity
        {
            get { return hasPath && !isStopped && remainingDistance > stoppingDistance ? (target - transform.position).normalized * speed : Vector3.zero; }
        }

        internal void Step(float dt)
        {
            Vector3 velocity = desiredVelocity;
            if (velocity == Vector3.zero || !updatePosition) return;
            float step = Math.Min(speed * dt, remainingDistance - stoppingDistance);
            transform.position += velocity.normalized * step;
            // The agent moves straight at full speed and faces its heading at once. Unity steers
            // along the navmesh with acceleration and turns at angularSpeed.
            if (updateRotation) transform.rotation = Quaternion.LookRotation(new Vector3(velocity.x, 0, velocity.z));
        }
    }
}
