// Stand-in for Unity's physics, plain: rigidbodies move each fixed step under gravity; sphere and
// box colliders (scaled by their transforms, not turned) overlap; a trigger touching another collider
// sends OnTriggerEnter then OnTriggerStay to both; a rigidbody meeting a static collider (ground,
// walls) is pushed out, bounces by its and the collider's average bounciness and both get
// OnCollisionEnter.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step moves the active rigidbodies, then tests each pair of enabled colliders once. It keeps
    /// this step's pairs so that the next step can tell a new touch from a lasting one.
    /// </summary>
    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        [System.NonSerialized] bool sleeping;

        /// <summary>
        /// The body stays asleep until WakeUp, even after its velocity is set, unlike Unity, where
        /// setting the velocity wakes it.
        /// </summary>
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }

        internal void Integrate(float dt)
        {
            if (isKinematic || sleeping) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero) transform.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 Center(Vector3 local) => transform.TransformPoint(local);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal Vector3 HalfExtents
        {
            get { var s = transform.lossyScale; return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2; }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            var colliders = new List<Collider>();
            foreach (var t in EngineLoop.AllTransforms().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components)
                        if (c is Collider col && col.enabled && !c.destroyed) colliders.Add(col);
                        else if (c is Rigidbody rb && !c.destroyed) rb.Integrate(dt);

            var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var touching = new HashSet<(Collider, Collider)>();
            var triggering = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[a], rb = bodies[b];
                    if (ra != null && ra == rb) continue;
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Trigger messages go out even when neither collider has a rigidbody,
                        // unlike Unity, which needs one on either side; no OnTriggerExit is ever
                        // sent, unlike Unity.
                        if (!Overlap(a, b, out _, out _)) continue;
                        triggering.Add((a, b));
                        string message = triggerPairs.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                    }
                    else if ((ra != null) != (rb != null))
                    {
                        var (body, moving, fixedOne) = ra != null ? (ra, a, b) : (rb, b, a);
                        if (body.isKinematic || !Overlap(moving, fixedOne, out var normal, out var depth)) continue;
                        touching.Add((a, b));
                        body.transform.position += normal * depth;
                        float into = Vector3.Dot(body.velocity, normal);
                        if (into < 0)
                        {
                            // Unity's default: the average of the two materials' bounciness.
                            float bounce = ((moving.material ? moving.material.bounciness : 0) + (fixedOne.material ? fixedOne.material.bounciness : 0)) / 2;
                            // Only the part of the velocity along the normal changes, so there is
                            // no friction, unlike Unity's default material.
                            body.velocity -= normal * ((1 + bounce) * into);
                        }
                        // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                        // OnCollisionExit, which never come here.
                        if (!contactPairs.Contains((a, b)))
                        {
                            a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                            b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                        }
                    }
                }
            triggerPairs = triggering;
            contactPairs = touching;
        }

        /// <summary>Whether a overlaps b; normal points from b towards a, depth is how far a must move out.</summary>
        static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = 0;
            if (a is SphereCollider sa)
            {
                Vector3 ca = sa.Center(sa.center);
                float ra = sa.WorldRadius;
                if (b is SphereCollider sb)
                {
                    Vector3 d = ca - sb.Center(sb.center);
                    float gap = d.magnitude - ra - sb.WorldRadius;
                    normal = d.magnitude > 1e-6f ? d.normalized : Vector3.up;
                    depth = -gap;
                    return gap < 0;
                }
                return SphereBox(ca, ra, (BoxCollider)b, out normal, out depth);
            }
            var box = (BoxCollider)a;
            if (b is SphereCollider s)
            {
                bool hit = SphereBox(s.Center(s.center), s.WorldRadius, box, out normal, out depth);
                normal = -normal;
                return hit;
            }
            var other = (BoxCollider)b;
            Vector3 delta = box.Center(box.center) - other.Center(other.center);
            Vector3 reach = box.HalfExtents + other.HalfExtents;
            float px = reach.x - Mathf.Abs(delta.x), py = reach.y - Mathf.Abs(delta.y), pz = reach.z - Mathf.Abs(delta.z);
            if (px <= 0 || py <= 0 || pz <= 0) return false;
            // Two boxes are pushed apart along x or y only, never along z, unlike Unity.
            if (px < py) { normal = new Vector3(Mathf.Sign(delta.x), 0, 0); depth = px; }
            else { normal = new Vector3(0, Mathf.Sign(delta.y), 0); depth = py; }
            return true;
        }

        static bool SphereBox(Vector3 c, float r, BoxCollider box, out Vector3 normal, out float depth)
        {
            Vector3 bc = box.Center(box.center), h = box.HalfExtents;
            var closest = new Vector3(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(c.z, bc.z - h.z, bc.z + h.z));
            Vector3 d = c - closest;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist;
                depth = r - dist;
                return dist < r;
            }
            // The centre is inside the box: leave by the nearest face.
            float px = h.x - Mathf.Abs(c.x - bc.x), py = h.y - Mathf.Abs(c.y - bc.y);
            if (px < py) { normal = new Vector3(Mathf.Sign(c.x - bc.x), 0, 0); depth = px + r; }
            else { normal = new Vector3(0, Mathf.Sign(c.y - bc.y), 0); depth = py + r; }
            return true;
        }
    }
}
