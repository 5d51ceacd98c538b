// A plain stand-in for the Unity engine: boxes, rigidbodies, contacts and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    // An axis-aligned box around its transform, its size times the transform's localScale.
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal Vector3 half => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) * 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        private const float touching = 0.001f;
        private static HashSet<(Collider, Collider)> contacts = new();

        // Per axis, how far two boxes overlap; below zero on any axis, they are apart.
        private static Vector3 Overlap(Collider a, Collider b)
        {
            Vector3 overlap = a.half + b.half, apart = a.transform.position - b.transform.position;
            for (int i = 0; i < 3; i++) overlap[i] -= Math.Abs(apart[i]);
            return overlap;
        }

        // One fixed step: gravity and forces, motion, pushing out of solids, then the contact messages.
        internal static void Simulate(float step)
        {
            var colliders = Engine.Active<Collider>();
            // Only colliders without a Rigidbody push bodies out, so two rigidbodies pass through
            // each other here, unlike Unity; they still get OnCollisionEnter.
            var solids = colliders.Where(c => !c.isTrigger && !c.GetComponent<Rigidbody>()).ToList();
            foreach (var rb in Engine.Active<Rigidbody>())
            {
                var force = rb.force;
                rb.force = Vector3.zero;
                if (rb.constraints == RigidbodyConstraints.FreezeAll)
                {
                    rb.velocity = Vector3.zero;
                    continue;
                }
                rb.velocity += (Vector3.down * 9.81f + force) * step;
                rb.transform.position += rb.velocity * step;
                var box = rb.GetComponent<Collider>();
                if (!box || box.isTrigger) continue;
                foreach (var solid in solids)
                {
                    var overlap = Overlap(box, solid);
                    int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
                    if (overlap[axis] <= 0) continue;
                    var push = Vector3.zero;
                    push[axis] = box.transform.position[axis] < solid.transform.position[axis] ? -overlap[axis] : overlap[axis];
                    rb.transform.position += push;
                    var velocity = rb.velocity;
                    velocity[axis] = 0;
                    rb.velocity = velocity;
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Every pair is tested whatever its layers; Unity skips pairs that its layer
                    // collision matrix turns off.
                    if (a.gameObject == b.gameObject || !a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) continue;
                    var overlap = Overlap(a, b);
                    if (overlap.x < -touching || overlap.y < -touching || overlap.z < -touching) continue;
                    now.Add((a, b));
                    bool began = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (began) Send(a, b, "OnTriggerEnter");
                        Send(a, b, "OnTriggerStay");
                    }
                    else if (began)
                    {
                        // Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
                        // OnCollisionExit.
                        Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            foreach (var (a, b) in contacts.Except(now))
            {
                if (a && b && (a.isTrigger || b.isTrigger)) Send(a, b, "OnTriggerExit");
            }
            contacts = now;
        }

        private static void Send(Collider a, Collider b, string message)
        {
            Engine.Send(a.gameObject, message, b);
            Engine.Send(b.gameObject, message, a);
        }

        // All layers but layer 2 (Ignore Raycast), triggers included.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out _, maxDistance, ~(1 << 2), QueryTriggerInteraction.UseGlobal);

        // The nearest box that the ray enters within maxDistance; a box that holds the start is skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            direction = direction * (1 / Vector3.Distance(direction, Vector3.zero));
            float nearest = maxDistance;
            foreach (var box in Engine.Active<Collider>())
            {
                if ((layerMask & 1 << box.gameObject.layer) == 0 || box.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                float enter = 0, exit = float.MaxValue;
                bool inside = true;
                Vector3 center = box.transform.position, half = box.half;
                for (int i = 0; i < 3; i++)
                {
                    float low = center[i] - half[i] - origin[i], high = low + 2 * half[i];
                    inside &= low < 0 && high > 0;
                    if (direction[i] == 0)
                    {
                        if (low > 0 || high < 0) exit = -1;
                        continue;
                    }
                    float t0 = low / direction[i], t1 = high / direction[i];
                    enter = Math.Max(enter, Math.Min(t0, t1));
                    exit = Math.Min(exit, Math.Max(t0, t1));
                }
                if (inside || enter > exit || enter > nearest) continue;
                nearest = enter;
                hitInfo = new RaycastHit { point = origin + direction * enter, transform = box.transform };
            }
            return hitInfo.transform != null;
        }
    }
}
