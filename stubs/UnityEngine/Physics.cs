// Stand-in for UnityEngine's physics: colliders as world boxes, raycasts against them, trigger messages, rigidbodies moved by their velocity and falling onto what is beneath.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Collide }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        // world box: a unit cube under the transform, as the object's renderer has it
        public virtual Bounds bounds { get { return Physics.Box(transform, Vector3.zero, Vector3.one); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return Physics.Box(transform, center, size); } }
    }

    public class CharacterController : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        // ForceMode.Force with mass 1 over Unity's default fixed step of 0.02 s
        public void AddForce(Vector3 force) { velocity += force * 0.02f; }

        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        // moves the bodies of active objects by their velocities, falling under gravity onto the
        // first solid collider beneath (no other collisions)
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in FindObjectsOfType<Rigidbody>())
            {
                Transform t = rb.transform;
                rb.velocity += gravity * dt;
                Vector3 move = rb.velocity * dt;
                if (move.y < 0) move.y = rb.Fall(move.y);
                t.position += move;
                float w = rb.angularVelocity.magnitude;
                if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity / w) * t.rotation;
            }
        }

        // the drop dy (< 0) cut short on the top of the highest enabled, non-trigger collider under
        // the body's own solid colliders, stopping the fall there; a body without colliders falls on
        const float Skin = 1e-3f;
        float Fall(float dy)
        {
            List<Collider> own = new List<Collider>();
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.enabled && !c.isTrigger && c.attachedRigidbody == this) own.Add(c);
            if (own.Count == 0) return dy;
            Bounds body = own[0].bounds;
            foreach (Collider c in own) body.Encapsulate(c.bounds);
            float floor = float.NegativeInfinity;
            foreach (Collider c in Physics.Live())
            {
                if (c.isTrigger || own.Contains(c) || own.Exists(o => Physics.Ignored(o, c))) continue;
                Bounds b = c.bounds;
                if (b.max.y <= body.min.y + Skin && b.max.y > floor && b.min.x < body.max.x && b.max.x > body.min.x && b.min.z < body.max.z && b.max.z > body.min.z)
                    floor = b.max.y;
            }
            if (body.min.y + dy > floor) return dy;
            velocity.y = 0;
            return MathF.Min(0, floor - body.min.y);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point, normal;
        public Transform transform
        {
            get
            {
                if (!collider) return null;
                Rigidbody rb = collider.attachedRigidbody;
                return rb ? rb.transform : collider.transform;
            }
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray) { return Raycast(ray, out _, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        // nearest enabled collider, trigger or not, whose world box the ray enters (a box holding the origin is not hit, as in Unity)
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // The queryTriggerInteraction argument is ignored, so triggers are always hit; in
            // Unity, UseGlobal follows Physics.queriesHitTriggers.
            hitInfo = default(RaycastHit);
            foreach (Collider c in Live())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                Bounds b = c.bounds;
                if (!b.IntersectRay(ray, out float d) || d < 0 || d > maxDistance || hitInfo.collider != null && d >= hitInfo.distance) continue;
                Vector3 p = ray.GetPoint(d), q = p - b.center, e = b.extents, dir = ray.direction;
                float rx = Ratio(q.x, e.x), ry = Ratio(q.y, e.y), rz = Ratio(q.z, e.z);
                Vector3 n = rx >= ry && rx >= rz ? new Vector3(-MathF.Sign(dir.x), 0, 0) : ry >= rz ? new Vector3(0, -MathF.Sign(dir.y), 0) : new Vector3(0, 0, -MathF.Sign(dir.z));
                hitInfo = new RaycastHit { collider = c, distance = d, point = p, normal = n };
            }
            return hitInfo.collider != null;
        }
        static float Ratio(float q, float e) { return e > 0 ? MathF.Abs(q) / e : float.PositiveInfinity; }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
        }
        /// <summary>
        /// Empty here because boxes are recomputed from transforms at every query, whereas Unity
        /// pushes pending transform changes into its physics scene.
        /// </summary>
        public static void SyncTransforms() { }

        static (Collider, Collider) Key(Collider a, Collider b) { return a.id < b.id ? (a, b) : (b, a); }
        internal static bool Ignored(Collider a, Collider b) { return ignored.Contains(Key(a, b)); }
        internal static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) list.Add(c);
            return list;
        }

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
            return b;
        }

        // OnTriggerEnter/Stay/Exit for pairs of enabled colliders whose boxes overlap, where one has a rigidbody or is a trigger
        internal static void StepTriggers()
        {
            List<Collider> cs = Live();
            Bounds[] bs = cs.ConvertAll(c => c.bounds).ToArray();
            Rigidbody[] rbs = cs.ConvertAll(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (a.gameObject == b.gameObject || rbs[i] != null && rbs[i] == rbs[j]) continue;
                    // Unlike Unity, a pair of solid colliders gets trigger messages here when
                    // either has a rigidbody, where Unity would send collision messages. Two
                    // triggers with no rigidbody also get them here, which Unity does not send.
                    if (rbs[i] == null && rbs[j] == null && !a.isTrigger && !b.isTrigger) continue;
                    if (!ignored.Contains(Key(a, b)) && bs[i].Intersects(bs[j])) now.Add(Key(a, b));
                }
            foreach ((Collider, Collider) p in touching) if (!now.Contains(p)) Send(p, "OnTriggerExit");
            foreach ((Collider, Collider) p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            touching = now;
        }
        static void Send((Collider a, Collider b) p, string message)
        {
            if (p.a && p.a.gameObject.activeInHierarchy) p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            if (p.b && p.b.gameObject.activeInHierarchy) p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
