// Stand-in for Unity's physics: sphere colliders of a radius the scene gives, ray and line casts
// against them, trigger enter and exit messages, and rigidbodies moved by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;
        /// <summary>
        /// Velocity changes at once here, while Unity applies a force added this way during its
        /// next physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime / mass;
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 torque;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.Live<Collider>().Where(c => c.enabled).ToList();

        /// <summary>The nearest collider along the ray within maxDistance; one holding the origin is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.magnitude == 0) return false;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = origin - c.transform.position;
                float cc = Vector3.Dot(oc, oc) - c.radius * c.radius;
                if (cc <= 0) continue;
                float b = Vector3.Dot(oc, d), disc = b * b - cc;
                if (disc < 0) continue;
                float t = -b - MathF.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                Vector3 point = origin + d * t;
                hitInfo = new RaycastHit { collider = c, point = point, normal = (point - c.transform.position).normalized, distance = t };
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
            Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));

        static GameObject Root(Collider c)
        {
            Transform t = c.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter and OnTriggerExit to both objects of each pair.</summary>
        internal static void Step()
        {
            // These bodies get no gravity and ConstantForce torque is ignored, unlike Unity, where
            // rigidbodies fall by default and turn under torque.
            foreach (Rigidbody rb in Engine.Live<Rigidbody>())
            {
                ConstantForce push = rb.GetComponent<ConstantForce>();
                if (push != null && push.enabled) rb.velocity += push.force * Time.deltaTime / rb.mass;
                if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.deltaTime;
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Here a trigger pair needs no Rigidbody, while Unity sends trigger messages
                    // only when one object has one; pairs with no trigger send no collision
                    // messages either.
                    if ((a.isTrigger || b.isTrigger) && Root(a) != Root(b) &&
                        Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !overlaps.Contains(p)).ToList()) Tell("OnTriggerEnter", a, b);
            foreach (var (a, b) in overlaps.Where(p => !now.Contains(p)).ToList())
                if (!a.destroyed && !b.destroyed && !a.gameObject.destroyed && !b.gameObject.destroyed) Tell("OnTriggerExit", a, b);
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        static void Tell(string message, Collider a, Collider b)
        {
            Engine.Send(a.gameObject, message, b);
            Engine.Send(b.gameObject, message, a);
        }
    }
}
