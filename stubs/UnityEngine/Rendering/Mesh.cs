// Stand-in for the Unity engine (UnityEngine): Mesh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        internal MeshFilter m_Owner;

        internal Mesh Copy() =>
            new Mesh { name = name + " Instance", m_Vertices = m_Vertices, m_Normals = m_Normals, m_UV = m_UV, m_Colors = m_Colors, m_Triangles = m_Triangles, bounds = bounds };

        // Arrays are copied in and out, as Unity.
        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = Copy(value); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { SetTriangles(value, 0); } }
        public Bounds bounds { get; set; }
        public int vertexCount => m_Vertices.Length;
        static T[] Copy<T>(T[] a) { return a != null ? (T[])a.Clone() : new T[0]; }

        public void SetVertices(List<Vector3> inVertices) { m_Vertices = inVertices.ToArray(); }
        public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds = true) { SetTriangles(triangles.ToArray(), submesh, calculateBounds); }

        // Like Unity: indices must reference existing vertices; the bounds are recalculated.
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds = true)
        {
            triangles = Copy(triangles);
            if (Array.Exists(triangles, t => t < 0 || t >= m_Vertices.Length))
                throw new ArgumentException("Mesh.triangles: some indices are referencing out of bounds vertices.");
            m_Triangles = triangles;
            if (calculateBounds) RecalculateBounds();
        }

        public void Clear(bool keepVertexLayout = true)
        {
            m_Vertices = m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_Colors = new Color[0];
            m_Triangles = new int[0];
            bounds = default;
        }

        public void RecalculateBounds()
        {
            var b = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        // Area-weighted face normals summed per vertex.
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        public void MarkDynamic() { }
    }
}
