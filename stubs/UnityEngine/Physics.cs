// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// plain rigid bodies, axis-aligned box colliders, contacts, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 centerOfMass;
        internal float mass = 1;
        internal bool useGravity = true;
        internal Vector3 force;

        public void AddForce(Vector3 f) { force += f; }
        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Collider : Component
    {
        internal bool isTrigger;

        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody>();
                if (body) return body;
            }
            return null;
        }

        internal Transform Owner() { var body = Body(); return body ? body.transform : transform; }
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    /// <summary>
    /// Contacts and raycasts here use the world axis-aligned box around the rotated box, so a
    /// turned box collides as its larger enclosing box; Unity tests the oriented box itself.
    /// </summary>
    public class BoxCollider : Collider
    {
        internal Vector3 center;
        internal Vector3 size = Vector3.one;

        // The world box that holds the rotated, scaled box.
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public struct ContactPoint
    {
        public Collider thisCollider { get; internal set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Transform transform { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float touch = 0.01f;
        static HashSet<string> touching = new HashSet<string>();

        static bool Overlap(Collider a, Collider b, float margin)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
            return amin.x <= bmax.x + margin && bmin.x <= amax.x + margin && amin.y <= bmax.y + margin && bmin.y <= amax.y + margin
                && amin.z <= bmax.z + margin && bmin.z <= amax.z + margin;
        }

        // Pushes the body out of a static box along the shallowest axis and stops it moving into it.
        static void PushOut(Rigidbody body, Collider mine, Collider other)
        {
            Vector3 amin, amax, bmin, bmax;
            mine.Bounds(out amin, out amax);
            other.Bounds(out bmin, out bmax);
            float[] depth = { bmax.x - amin.x, amax.x - bmin.x, bmax.y - amin.y, amax.y - bmin.y, bmax.z - amin.z, amax.z - bmin.z };
            int axis = Array.IndexOf(depth, depth.Min());
            if (depth[axis] <= 0) return;
            float sign = axis % 2 == 0 ? 1 : -1;
            Vector3 v = body.velocity, p = body.transform.position;
            if (axis < 2) { p.x += sign * depth[axis]; if (v.x * sign < 0) v.x = 0; }
            else if (axis < 4) { p.y += sign * depth[axis]; if (v.y * sign < 0) v.y = 0; }
            else { p.z += sign * depth[axis]; if (v.z * sign < 0) v.z = 0; }
            body.transform.position = p;
            body.velocity = v;
        }

        internal static void Step(float dt)
        {
            List<GameObject> active = GameObject.Active().ToList();
            List<Rigidbody> bodies = active.SelectMany(g => g.GetComponents<Rigidbody>()).ToList();
            List<Collider> colliders = active.SelectMany(g => g.GetComponents<Collider>()).ToList();
            foreach (Rigidbody b in bodies)
            {
                // Rotation is never integrated here, and angularDrag and centerOfMass have no
                // effect, while Unity also turns bodies by their angular velocity.
                b.velocity += ((b.useGravity ? gravity : Vector3.zero) + b.force / b.mass) * dt;
                b.velocity *= Mathf.Clamp01(1 - b.drag * dt);
                b.force = Vector3.zero;
                b.transform.position += b.velocity * dt;
            }
            Dictionary<Collider, Rigidbody> bodyOf = colliders.ToDictionary(c => c, c => c.Body());
            var now = new HashSet<string>();
            var events = new List<Action>();
            foreach (Rigidbody b in bodies)
            {
                Vector3 before = b.velocity;
                List<Collider> mine = colliders.Where(c => bodyOf[c] == b).ToList();
                foreach (var group in colliders.Where(c => bodyOf[c] != b).GroupBy(c => bodyOf[c] ? bodyOf[c].transform : c.transform))
                {
                    Rigidbody otherBody = bodyOf[group.First()];
                    if (otherBody && otherBody.GetHashCode() < b.GetHashCode()) continue;
                    var pairs = mine.SelectMany(m => group.Select(o => new { m, o })).Where(p => Overlap(p.m, p.o, touch)).ToList();
                    if (pairs.Count == 0) continue;
                    string key = b.GetHashCode() + "/" + group.Key.GetHashCode();
                    now.Add(key);
                    bool trigger = pairs.All(p => p.m.isTrigger || p.o.isTrigger);
                    // Only a body against colliders that have no rigid body is pushed out; two
                    // rigid bodies pass through each other here, whereas Unity separates them.
                    if (!otherBody && !trigger)
                        foreach (var p in pairs.Where(p => !p.m.isTrigger && !p.o.isTrigger)) PushOut(b, p.m, p.o);
                    // Only Enter messages are sent, once for each newly touching pair; Unity also
                    // sends Stay and Exit messages.
                    if (touching.Contains(key)) continue;
                    Transform other = group.Key;
                    Vector3 relative = before - (otherBody ? otherBody.velocity : Vector3.zero);
                    if (trigger)
                    {
                        Collider mineHit = pairs[0].m, otherHit = pairs[0].o;
                        events.Add(() => { b.gameObject.Call("OnTriggerEnter", otherHit); other.gameObject.Call("OnTriggerEnter", mineHit); });
                        continue;
                    }
                    var toBody = new Collision { relativeVelocity = relative, transform = other, contacts = pairs.Select(p => p.m).Distinct().Select(c => new ContactPoint { thisCollider = c }).ToArray() };
                    var toOther = new Collision { relativeVelocity = relative * -1, transform = b.transform, contacts = pairs.Select(p => p.o).Distinct().Select(c => new ContactPoint { thisCollider = c }).ToArray() };
                    events.Add(() => { b.gameObject.Call("OnCollisionEnter", toBody); other.gameObject.Call("OnCollisionEnter", toOther); });
                }
            }
            touching = now;
            foreach (Action e in events) e();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            // Trigger colliders are skipped here, while Unity's Raycast hits them by default
            // because queriesHitTriggers starts true.
            foreach (Collider c in GameObject.Active().SelectMany(g => g.GetComponents<Collider>()).Where(c => !c.isTrigger))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) far = -1; continue; }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near < 0 || near > far || near > best) continue;
                best = near;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * near, distance = near, transform = c.Owner() };
            }
            return found;
        }
    }
}
