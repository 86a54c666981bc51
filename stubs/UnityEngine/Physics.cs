// Stand-in for the Unity engine's physics: box-shaped colliders, rays, overlaps, trigger messages
// and velocity. No forces, no collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        // The collider as a box in its object's frame.
        internal abstract Vector3 BoxCenter { get; }
        internal abstract Vector3 BoxSize { get; }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        internal void World(out Vector3 center, out Vector3[] axes, out float[] half)
        {
            Physics.WorldBox(transform, BoxCenter, BoxSize, out center, out axes, out half);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 BoxCenter => center;
        internal override Vector3 BoxSize => size;
    }

    // Upright capsule, taken as its bounding box.
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 BoxCenter => center;
        internal override Vector3 BoxSize => new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2);
    }

    // Moves its object by its velocity each fixed step.
    public class Rigidbody : Component
    {
        /// <summary>
        /// Only velocity is kept, and Physics.Step adds velocity times dt with no gravity, drag or
        /// collision response, unlike Unity, where a Rigidbody falls under gravity by default.
        /// </summary>
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This is always the collider's own transform here; Unity gives the transform of the
        /// attached Rigidbody when the collider has one.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            touching.Clear();
        }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (var obj in Engine.objects)
            {
                foreach (var component in obj.components)
                {
                    if (component is Collider collider && collider.Live)
                    {
                        list.Add(collider);
                    }
                }
            }
            return list;
        }

        // Unity's default mask: every layer but 2, "Ignore Raycast".
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // The nearest hit within maxDistance on the layers of the mask (a bit per layer). A collider
        // that holds the origin is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            bool found = false;
            foreach (var collider in Live())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                collider.World(out var center, out var axes, out var half);
                if (RayBox(origin - center, dir, axes, half, out var distance, out var normal)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = collider };
                }
            }
            return found;
        }

        // A box in an object's frame as world centre, axes and half sizes.
        internal static void WorldBox(Transform frame, Vector3 boxCenter, Vector3 boxSize, out Vector3 center, out Vector3[] axes, out float[] half)
        {
            center = frame.TransformPoint(boxCenter);
            var rotation = frame.rotation;
            axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
            var size = Vector3.Scale(boxSize, frame.lossyScale);
            half = new[] { Mathf.Abs(size.x) / 2, Mathf.Abs(size.y) / 2, Mathf.Abs(size.z) / 2 };
        }

        // Slab test in the box's axes; fails when the start is inside.
        internal static bool RayBox(Vector3 start, Vector3 dir, Vector3[] axes, float[] half, out float distance, out Vector3 normal)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float s = Vector3.Dot(start, axes[i]);
                float d = Vector3.Dot(dir, axes[i]);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (Mathf.Abs(s) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - s) / d;
                float t2 = (half[i] - s) / d;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > near)
                {
                    near = t1;
                    normal = axes[i] * (d > 0 ? -1 : 1);
                }
                far = Mathf.Min(far, t2);
            }
            distance = near;
            return near <= far && near >= 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var list = new List<Collider>();
            foreach (var collider in Live())
            {
                collider.World(out var center, out var axes, out var half);
                var offset = position - center;
                var closest = center;
                for (int i = 0; i < 3; i++)
                {
                    closest += axes[i] * Mathf.Clamp(Vector3.Dot(offset, axes[i]), -half[i], half[i]);
                }
                if (Vector3.Distance(closest, position) <= radius)
                {
                    list.Add(collider);
                }
            }
            return list.ToArray();
        }

        // After each fixed step: bodies move, then OnTriggerEnter / Stay / Exit go to both objects
        // of each overlapping pair where one collider is a trigger.
        internal static void Step(float dt)
        {
            foreach (var obj in Engine.objects.ToArray())
            {
                var body = obj.GetComponent<Rigidbody>();
                if (body && obj.activeInHierarchy)
                {
                    obj.transform.position += body.velocity * dt;
                }
            }
            var colliders = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // A pair here needs no Rigidbody on either object. In Unity a trigger message
                    // is sent only when at least one of the two objects has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
                {
                    Send(pair, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            if (pair.a.Live && pair.b.Live)
            {
                Engine.SendMessage(pair.a.gameObject, message, pair.b);
            }
            if (pair.a.Live && pair.b.Live)
            {
                Engine.SendMessage(pair.b.gameObject, message, pair.a);
            }
        }

        // Separating axis test of two boxes.
        static bool Overlap(Collider a, Collider b)
        {
            a.World(out var ca, out var axesA, out var halfA);
            b.World(out var cb, out var axesB, out var halfB);
            var tests = new List<Vector3>(axesA);
            tests.AddRange(axesB);
            foreach (var u in axesA)
            {
                foreach (var v in axesB)
                {
                    var cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1e-6f)
                    {
                        tests.Add(cross.normalized);
                    }
                }
            }
            foreach (var axis in tests)
            {
                float ra = 0;
                float rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += halfA[i] * Mathf.Abs(Vector3.Dot(axesA[i], axis));
                    rb += halfB[i] * Mathf.Abs(Vector3.Dot(axesB[i], axis));
                }
                if (Mathf.Abs(Vector3.Dot(cb - ca, axis)) > ra + rb)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
