// Stand-in for the Unity engine (UnityEngine): Physics (settings, Simulate over world boxes/spheres, contact messages).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Physics
    {
        const float ContactTolerance = 1e-3f, SeamSlop = 0.05f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool autoSimulation { get; set; } = true;
        public static bool autoSyncTransforms { get; set; }
        public static float bounceThreshold { get; set; } = 2f;

        // Unordered collider pairs, by reference (destroyed Objects compare equal under Unity's ==).
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2) || ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
        static readonly PairComparer s_Cmp = new PairComparer();
        static HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>(s_Cmp);
        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>(s_Cmp);
        static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>(s_Cmp);

        internal static void ResetState()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            autoSimulation = true;
            autoSyncTransforms = false;
            bounceThreshold = 2f;
            s_Ignored.Clear(); s_Contacts.Clear(); s_Triggers.Clear();
        }

        // One step: joints, integration, push-out of solid overlaps, then trigger/collision messages.
        public static void Simulate(float step)
        {
            if (!(step > 0f)) return;
            var bodies = new List<Rigidbody>(Object.FindObjectsOfType<Rigidbody>());
            var cols = new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.IsLive);
            int n = cols.Count;
            var owner = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                Rigidbody rb = cols[i].attachedRigidbody;
                // With detectCollisions off, the collider is kept and handled like a static one,
                // so other bodies still hit it; in Unity that body's colliders take part in no
                // collisions.
                owner[i] = rb != null && rb.detectCollisions ? rb : null;
            }
            var jointed = new HashSet<(Rigidbody, Rigidbody)>();
            ApplySprings(jointed);
            foreach (Rigidbody rb in bodies) rb.Integrate(step);
            var before = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
            foreach (Rigidbody rb in bodies) before[rb] = rb.ContactVelocity;
            // World shapes, computed once and again only for colliders whose body was pushed.
            var shapes = new PhysShape[n];
            var has = new bool[n];
            for (int k = 0; k < n; k++) has[k] = cols[k].GetShape(out shapes[k]);
            void Refresh(Rigidbody body)
            {
                for (int k = 0; k < n; k++) if (ReferenceEquals(owner[k], body)) has[k] = cols[k].GetShape(out shapes[k]);
            }

            bool Solid(int i, int j)
            {
                Rigidbody ra = owner[i], rb = owner[j];
                if (!has[i] || !has[j] || cols[i].isTrigger || cols[j].isTrigger || (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) return false;
                if (ra != null && rb != null && (ReferenceEquals(ra, rb) || jointed.Contains((ra, rb)) || jointed.Contains((rb, ra)))) return false;
                return !s_Ignored.Contains((cols[i], cols[j]));
            }

            // Pairs are visited from their collider(s) with a body only; a pair of two such colliders once.
            var withBody = new List<int>();
            for (int i = 0; i < n; i++) if (owner[i] != null) withBody.Add(i);
            for (int iter = 0; iter < 4; iter++)
                foreach (int i in withBody)
                    for (int j = 0; j < n; j++)
                        if ((owner[j] == null || j > i) && Solid(i, j) && Overlap(shapes[i], shapes[j], out Vector3 nrm, out float depth, out _) && depth > 0f)
                        {
                            Resolve(cols[i], cols[j], owner[i], owner[j], nrm, depth);
                            if (owner[i] != null && !owner[i].isKinematic) Refresh(owner[i]);
                            if (owner[j] != null && !owner[j].isKinematic) Refresh(owner[j]);
                        }
            foreach (Rigidbody rb in bodies) rb.UpdateSleep(step);

            var events = new List<(GameObject, string, object)>();
            var contacts = new HashSet<(Collider, Collider)>(s_Cmp);
            var triggers = new HashSet<(Collider, Collider)>(s_Cmp);
            foreach (int i in withBody)
                for (int j = 0; j < n; j++)
                {
                    if (owner[j] != null && j <= i) continue;
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = owner[i], rb = owner[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? ra == null && rb == null || ra != null && ReferenceEquals(ra, rb) || s_Ignored.Contains((a, b)) : !Solid(i, j)) continue;
                    if (!has[i] || !has[j] || !Overlap(shapes[i], shapes[j], out Vector3 nrm, out float depth, out Vector3 point) || depth < -ContactTolerance) continue;
                    // A pair that already touched in the previous step sends nothing, and solid
                    // contacts never queue an exit; Unity also sends OnTriggerStay,
                    // OnCollisionStay and OnCollisionExit, which this stub never sends.
                    if (!(trigger ? triggers : contacts).Add((a, b)) || (trigger ? s_Triggers : s_Contacts).Contains((a, b))) continue;
                    if (trigger)
                    {
                        Queue(events, a, "OnTriggerEnter", b);
                        Queue(events, b, "OnTriggerEnter", a);
                        continue;
                    }
                    Vector3 va = ra != null ? before.GetValueOrDefault(ra) : Vector3.zero, vb = rb != null ? before.GetValueOrDefault(rb) : Vector3.zero;
                    Queue(events, a, "OnCollisionEnter", MakeCollision(a, b, rb, vb - va, point, nrm, -depth));
                    Queue(events, b, "OnCollisionEnter", MakeCollision(b, a, ra, va - vb, point, -nrm, -depth));
                }
            // Overlaps that ended with both colliders still live (none when one was disabled or destroyed, as Unity).
            foreach (var p in s_Triggers)
                if (!triggers.Contains(p) && p.Item1.IsLive && p.Item2.IsLive)
                {
                    Queue(events, p.Item1, "OnTriggerExit", p.Item2);
                    Queue(events, p.Item2, "OnTriggerExit", p.Item1);
                }
            s_Triggers = triggers;
            s_Contacts = contacts;
            foreach (var (go, message, arg) in events)
                if (go != null && go.activeInHierarchy) Hooks.SendMessage(go, message, arg);
        }

        // To the collider's object and, when different, its rigidbody's object (as Unity).
        static void Queue(List<(GameObject, string, object)> events, Collider self, string message, object arg)
        {
            events.Add((self.gameObject, message, arg));
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) events.Add((rb.gameObject, message, arg));
        }

        /// <summary>
        /// relVel, point, normal and separation are ignored, so the Collision holds only the other
        /// collider and body, while Unity's Collision also reports relativeVelocity and contact
        /// points.
        /// </summary>
        static Collision MakeCollision(Collider self, Collider other, Rigidbody otherBody, Vector3 relVel, Vector3 point, Vector3 normal, float separation) =>
            new Collision
            {
                m_Collider = other, m_Body = otherBody
            };

        // nrm points from b to a: a is pushed along it, b against it, shared by inverse mass; then a contact
        // impulse removes the approaching velocity (bounce above bounceThreshold) with Coulomb friction.
        static void Resolve(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 nrm, float depth)
        {
            float ima = ra != null ? ra.InverseMass : 0f, imb = rb != null ? rb.InverseMass : 0f, sum = ima + imb;
            if (sum <= 0f) return;
            if (ima > 0f) ra.Push(nrm * (depth * ima / sum));
            if (imb > 0f) rb.Push(-nrm * (depth * imb / sum));
            Vector3 rel = (ra != null ? ra.ContactVelocity : Vector3.zero) - (rb != null ? rb.ContactVelocity : Vector3.zero);
            float vn = Vector3.Dot(rel, nrm);
            if (vn >= 0f) return;
            PhysicMaterial ma = a.sharedMaterial, mb = b.sharedMaterial;
            float bounce = -vn < bounceThreshold ? 0f : ((ma != null ? ma.bounciness : 0f) + (mb != null ? mb.bounciness : 0f)) * 0.5f;
            float friction = ((ma != null ? ma.dynamicFriction : 0.6f) + (mb != null ? mb.dynamicFriction : 0.6f)) * 0.5f;
            float jn = -(1f + bounce) * vn / sum;
            Vector3 impulse = nrm * jn, vt = rel - nrm * vn;
            float vtLen = vt.magnitude;
            if (vtLen > 1e-6f) impulse -= vt / vtLen * Math.Min(friction * jn, vtLen / sum);
            if (ima > 0f) ra.AddVelocity(impulse * ima);
            if (imb > 0f) rb.AddVelocity(-impulse * imb);
        }

        // Spring joints pull their anchors back within [minDistance, maxDistance]; joined bodies do not collide.
        static void ApplySprings(HashSet<(Rigidbody, Rigidbody)> jointed)
        {
            foreach (Joint joint in Object.FindObjectsOfType<Joint>())
            {
                Rigidbody body = joint.GetComponent<Rigidbody>(), other = joint.connectedBody;
                if (body == null) continue;
                if (other != null && !joint.enableCollision) jointed.Add((body, other));
                joint.Configure();
                if (!(joint is SpringJoint sj)) continue;
                Vector3 d = joint.WorldConnectedAnchor - joint.WorldAnchor;
                float dist = d.magnitude;
                float stretch = dist > sj.maxDistance + sj.tolerance ? dist - sj.maxDistance : dist < sj.minDistance - sj.tolerance ? dist - sj.minDistance : 0f;
                if (stretch == 0f || dist < 1e-6f) continue;
                Vector3 dir = d / dist;
                float force = sj.spring * stretch + sj.damper * Vector3.Dot((other != null ? other.velocity : Vector3.zero) - body.velocity, dir);
                body.AddForce(dir * force);
                if (other != null) other.AddForce(-dir * force);
            }
        }

        // Normal points from b to a; depth > 0 is penetration, negative a gap.
        internal static bool Overlap(PhysShape a, PhysShape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.c - b.c;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector3.up;
                depth = a.r + b.r - dist;
                point = b.c + normal * b.r;
                return true;
            }
            if (a.sphere != b.sphere)
            {
                PhysShape s = a.sphere ? a : b, box = a.sphere ? b : a;
                point = Collider.Clamp(s.c, box.c - box.e, box.c + box.e);
                Vector3 d = s.c - point;
                float dist = d.magnitude;
                if (dist > 1e-6f)
                {
                    normal = a.sphere ? d / dist : -d / dist;
                    depth = s.r - dist;
                    return true;
                }
            }
            // Boxes (or a sphere centre inside a box): least-overlap axis. Shallow overlaps along gravity win by a
            // small slop, so bodies slide over the seams between boxes.
            Vector3 g = gravity;
            int gk = g == Vector3.zero ? -1 : Math.Abs(g.y) >= Math.Abs(g.x) && Math.Abs(g.y) >= Math.Abs(g.z) ? 1 : Math.Abs(g.x) >= Math.Abs(g.z) ? 0 : 2;
            float best = float.PositiveInfinity, gap = 0f;
            depth = 0f;
            normal = Vector3.up;
            point = Vector3.zero;
            for (int k = 0; k < 3; k++)
            {
                float delta = a.c[k] - b.c[k], o = a.e[k] + b.e[k] - Math.Abs(delta);
                point[k] = (Math.Max(a.c[k] - a.e[k], b.c[k] - b.e[k]) + Math.Min(a.c[k] + a.e[k], b.c[k] + b.e[k])) * 0.5f;
                gap = Math.Min(gap, o);
                float score = k == gk ? o - SeamSlop : o;
                if (score >= best) continue;
                best = score;
                depth = o;
                normal = Vector3.zero;
                normal[k] = delta > 0f || delta == 0f && k == 1 ? 1f : -1f;
            }
            if (gap < 0f) depth = gap;
            return true;
        }
    }
}
