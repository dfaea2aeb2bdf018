// Stand-in for the Unity engine's physics, plain: colliders are world-space boxes (rotation ignored), bodies fall
// onto the "Land" floor, triggers and collisions are sent as messages, rays hit the nearest collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Bounds Local() { return new Bounds(Vector3.zero, Vector3.one); }
        public Bounds bounds
        {
            get
            {
                Bounds l = Local();
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                // Rotation moves the box center but never turns the box, so a rotated object keeps
                // its unrotated extents, unlike Unity's bounds, which enclose the rotated
                // collider.
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(l.center, s), Vector3.Scale(l.size, s));
            }
        }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void OnAdded()
        {
            MeshRenderer mr = GetComponent<MeshRenderer>();
            if (mr != null) { center = mr.localBounds.center; size = mr.localBounds.size; }
        }
        internal override Bounds Local() { return new Bounds(center, size); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 0.9f, 0f);
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1.8f;
        internal override Bounds Local() { return new Bounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds Local() { return new Bounds(center, Vector3.one * (radius * 2f)); }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Adds the vector straight to velocity for every mode and with no mass, unlike Unity,
        /// where Force and Impulse divide by mass and Force and Acceleration scale by the time
        /// step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity = velocity + force; }
        /// <summary>
        /// Empty here; Unity changes the body's angular velocity.
        /// </summary>
        public void AddTorque(Vector3 torque) { }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; set; }
        public Vector3 point { get; set; }
        public Transform transform { get { if (collider == null) return null; Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; } }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Hidden", "Land" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            List<Collider> l = new List<Collider>();
            foreach (GameObject g in EngineLoop.Objects())
                if (g.activeInHierarchy)
                    foreach (Collider c in g.GetComponents<Collider>()) if (c.enabled) l.Add(c);
            return l;
        }

        /// <summary>
        /// The mask -1 includes every layer, while Unity's default mask leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(Colliders(), origin, direction, out hitInfo, maxDistance, layerMask);
        }

        static bool Cast(List<Collider> colliders, Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                if (Slab(origin, d, c.bounds, out t) && t <= best)
                {
                    best = t; hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
                }
            }
            return hit;
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            // Because tmin starts at 0, a ray that starts inside a box hits it at distance 0,
            // unlike Unity, where a ray does not hit a collider it starts inside.
            float tmin = 0f, tmax = float.MaxValue;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, mn = { b.min.x, b.min.y, b.min.z }, mx = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f) { if (oo[i] < mn[i] || oo[i] > mx[i]) { t = 0; return false; } continue; }
                float t1 = (mn[i] - oo[i]) / dd[i], t2 = (mx[i] - oo[i]) / dd[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { t = 0; return false; }
            }
            t = tmin;
            return true;
        }

        /// One physics step: moves bodies and agents, then sends trigger and collision messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            int land = 1 << LayerMask.NameToLayer("Land");
            List<Collider> all = Colliders();
            foreach (GameObject g in EngineLoop.Objects())
            {
                if (!g.activeInHierarchy) continue;
                NavMeshAgent agent = g.GetComponent<NavMeshAgent>();
                if (agent != null && agent.enabled) agent.Move(dt);
                Rigidbody rb = g.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                Vector3 v = rb.velocity;
                if (rb.useGravity) v = v + gravity * dt;
                Vector3 p = g.transform.position;
                Vector3 n = p + v * dt;
                RaycastHit h;
                // Bodies land only on Land-layer colliders found by a short downward ray and pass
                // through all other colliders, which Unity's bodies would collide with.
                if (v.y <= 0f && Cast(all, new Vector3(n.x, p.y + 0.5f, n.z), Vector3.down, out h, 0.5f + (p.y - n.y) + 0.01f, land))
                {
                    n.y = h.point.y;
                    v.y = 0f;
                }
                rb.velocity = v;
                g.transform.position = n;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                Rigidbody ra = a.attachedRigidbody;
                Bounds ba = a.bounds;
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    Rigidbody rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (!ba.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool fresh = !touching.Contains((a, b));
                    if (trigger)
                    {
                        Notify(a, b, fresh ? "OnTriggerEnter" : "OnTriggerStay", b);
                        Notify(b, a, fresh ? "OnTriggerEnter" : "OnTriggerStay", a);
                    }
                    else if (fresh)
                    {
                        // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                        // OnCollisionExit.
                        Notify(a, b, "OnCollisionEnter", new Collision { collider = b });
                        Notify(b, a, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (now.Contains((a, b)) || a.destroyed || b.destroyed || !(a.isTrigger || b.isTrigger)) continue;
                Notify(a, b, "OnTriggerExit", b);
                Notify(b, a, "OnTriggerExit", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify(Collider self, Collider other, string message, object arg)
        {
            if (self.destroyed || other.destroyed) return;
            EngineLoop.SendToObject(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) EngineLoop.SendToObject(rb.gameObject, message, arg);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool moving;
        public float speed { get; set; } = 3.5f;
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float stoppingDistance { get; set; }
        public Vector3 velocity { get; set; }
        public bool SetDestination(Vector3 target) { destination = target; moving = true; return true; }
        public void Stop() { moving = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
        /// <summary>
        /// Walks straight toward the destination in the horizontal plane, with none of the
        /// pathfinding or obstacle avoidance that Unity's navmesh gives.
        /// </summary>
        internal void Move(float dt)
        {
            if (!moving) return;
            Vector3 d = destination - transform.position;
            d.y = 0f;
            float left = d.magnitude;
            if (left <= Math.Max(stoppingDistance, 0.05f)) { moving = false; velocity = Vector3.zero; return; }
            float step = Math.Min(speed * dt, left);
            velocity = d.normalized * speed;
            transform.position = transform.position + d.normalized * step;
            if (left > 0.1f) transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
