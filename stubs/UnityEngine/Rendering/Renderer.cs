// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, LineRenderer, TrailRenderer, MeshFilter, ShadowCastingMode.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        MaterialPropertyBlock m_Block;

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // Like Unity: reading gives this renderer its own copy of the material (made once).
        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m == null || ReferenceEquals(m.m_Owner, this)) return m;
            m = new Material(m) { name = m.name + " (Instance)" };
            m.m_Owner = this;
            return m_Materials[i] = m;
        }

        // The block's values are copied, as Unity does.
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { m_Block = null; return; }
            m_Block = new MaterialPropertyBlock();
            m_Block.CopyFrom(properties);
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (m_Block != null) dest.CopyFrom(m_Block);
        }
        public bool HasPropertyBlock() { return m_Block != null && !m_Block.isEmpty; }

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

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds localBounds => sharedMesh != null ? sharedMesh.bounds : base.localBounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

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
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;

        // Copies in and out, as Unity.
        public Gradient colorGradient
        {
            get { return Copy(m_Gradient); }
            set { m_Gradient = value != null ? Copy(value) : MakeGradient(Color.white, Color.white); }
        }
        public Color startColor
        {
            get { return m_Gradient.Evaluate(0f); }
            set { m_Gradient = MakeGradient(value, endColor); }
        }
        public Color endColor
        {
            get { return m_Gradient.Evaluate(1f); }
            set { m_Gradient = MakeGradient(startColor, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        // Only the first positionCount entries are used.
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }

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

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        // No trail points are recorded.
        public int positionCount => 0;
        public void Clear() { }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        // Like Unity: the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Mesh.m_Owner = this; }
                else if (!ReferenceEquals(m_Mesh.m_Owner, this)) { m_Mesh = m_Mesh.Copy(); m_Mesh.m_Owner = this; }
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }
}
