// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, SpriteRenderer, LineRenderer, MeshFilter, ShadowCastingMode.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        // Like Unity: reading gives this renderer its own copy of the material (made once).
        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m == null || ReferenceEquals(m.m_Owner, this)) return m;
            m = new Material(m) { name = m.name + " (Instance)" };
            m.m_Owner = this;
            return m_Materials[i] = m;
        }

        /// <summary>
        /// The block is ignored in this stub, unlike Unity, where its values override the
        /// material's properties when this renderer draws.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
        }

        // World AABB of the local bounds under the transform: the MeshFilter's mesh bounds, else a unit box.
        public Bounds bounds => WorldBounds();
        internal virtual Bounds WorldBounds()
        {
            Bounds local = localBounds;
            PhysShape s = Collider.WorldBox(transform, local.center, local.size);
            return new Bounds(s.c, s.e * 2f);
        }
        internal virtual Bounds localBounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        internal override Bounds localBounds => sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        Gradient m_Gradient = MakeGradient(Color.white, Color.white);

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }
        public bool useWorldSpace { get; set; } = true;

        // Copies in and out, as Unity.
        public Gradient colorGradient
        {
            get { return Copy(m_Gradient); }
            set { m_Gradient = value != null ? Copy(value) : MakeGradient(Color.white, Color.white); }
        }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        // Only the first positionCount entries are used.
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }

        // The positions' box, in world space or under the transform (useWorldSpace).
        internal override Bounds localBounds
        {
            get
            {
                var b = new Bounds(m_Positions.Length > 0 ? m_Positions[0] : Vector3.zero, Vector3.zero);
                foreach (Vector3 p in m_Positions) b.Encapsulate(p);
                return b;
            }
        }
        internal override Bounds WorldBounds() { return useWorldSpace ? localBounds : base.WorldBounds(); }

        static Gradient MakeGradient(Color a, Color b)
        {
            var g = new Gradient();
            g.SetKeys(new[] { new GradientColorKey(a, 0f), new GradientColorKey(b, 1f) },
                      new[] { new GradientAlphaKey(a.a, 0f), new GradientAlphaKey(b.a, 1f) });
            return g;
        }

        static Gradient Copy(Gradient src)
        {
            var g = new Gradient();
            g.SetKeys(src.colorKeys, src.alphaKeys);
            g.mode = src.mode;
            return g;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }
}
