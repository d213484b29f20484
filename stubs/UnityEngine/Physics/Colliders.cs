// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, PhysicMaterial.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        internal Collider m_Owner;
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;

        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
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

        // Like Unity: the first read makes an instance owned by this collider.
        public PhysicMaterial material
        {
            get
            {
                if (m_Shared == null || !ReferenceEquals(m_Shared.m_Owner, this))
                {
                    PhysicMaterial src = m_Shared;
                    m_Shared = new PhysicMaterial((src != null ? src.name : "Default") + " (Instance)") { m_Owner = this };
                    if (src != null) { m_Shared.bounciness = src.bounciness; m_Shared.dynamicFriction = src.dynamicFriction; m_Shared.staticFriction = src.staticFriction; }
                }
                return m_Shared;
            }
            set { m_Shared = value; }
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World AABB; empty when the collider is disabled or inactive, as in Unity.
        public Bounds bounds
        {
            get
            {
                if (!IsLive || !GetShape(out PhysShape s)) return new Bounds(transform.position, Vector3.zero);
                return new Bounds(s.c, s.e * 2f);
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            if (!GetShape(out PhysShape s)) return position;
            if (s.sphere)
            {
                Vector3 d = position - s.c;
                return d.magnitude <= s.r ? position : s.c + d.normalized * s.r;
            }
            return Clamp(position, s.c - s.e, s.c + s.e);
        }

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

    // Treated as its bounding box.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override bool GetShape(out PhysShape s)
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[Math.Clamp(direction, 0, 2)] = Math.Max(height, 2f * radius);
            s = WorldBox(transform, center, size);
            return true;
        }
    }

    // Treated as the box of the mesh's bounds.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override bool GetShape(out PhysShape s)
        {
            s = default;
            if (sharedMesh == null) return false;
            Bounds b = sharedMesh.bounds;
            s = WorldBox(transform, b.center, b.size);
            return true;
        }
    }
}
