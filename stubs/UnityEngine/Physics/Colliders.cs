// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider, SphereCollider, PhysicMaterial.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;

        public PhysicMaterial() { }
    }

    // World-space shape of a collider: an axis-aligned box (center c, half extents e) or a sphere (c, r).
    internal struct PhysShape
    {
        public bool sphere;
        public Vector3 c, e;
        public float r;
    }

    public class Collider : Component
    {
        PhysicMaterial m_Shared;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get { return m_Shared; } set { m_Shared = value; } }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;

        internal virtual bool GetShape(out PhysShape s) { s = default; return false; }

        // World box of a local box (center, size): center transformed, size scaled, extents rotated.
        internal static PhysShape WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 sc = t.lossyScale;
            Vector3 e = new Vector3(Math.Abs(size.x * sc.x), Math.Abs(size.y * sc.y), Math.Abs(size.z * sc.z)) * 0.5f;
            Quaternion q = t.rotation;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            // The rotated box is widened to the axis-aligned box that encloses it, while Unity
            // keeps box colliders oriented; a unit cube turned 45° about y gets x and z half
            // extents of about 0.707 instead of 0.5, so it reaches further.
            return new PhysShape
            {
                c = t.TransformPoint(center),
                e = new Vector3(
                    Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                    Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                    Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z)
            };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool GetShape(out PhysShape s) { s = WorldBox(transform, center, size); return true; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool GetShape(out PhysShape s)
        {
            Vector3 sc = transform.lossyScale;
            float r = Math.Abs(radius) * Math.Max(Math.Abs(sc.x), Math.Max(Math.Abs(sc.y), Math.Abs(sc.z)));
            s = new PhysShape { sphere = true, c = transform.TransformPoint(center), r = r, e = new Vector3(r, r, r) };
            return true;
        }
    }
}
