// Stand-in for the Unity engine (UnityEngine): Material, Shader, MaterialPropertyBlock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // The same name gives the same Shader.
        public static Shader Find(string name)
        {
            // Any non-empty name gives a Shader in this stub, unlike Unity, which returns null
            // when no shader of that name is found.
            if (string.IsNullOrEmpty(name)) return null;
            if (!s_Shaders.TryGetValue(name, out Shader s) || s == null) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    // Name -> value map kept in lists, so Instantiate (which deep-copies lists) gives independent copies.
    [Serializable]
    internal sealed class NameMap<T>
    {
        List<string> m_Keys = new List<string>();
        List<T> m_Values = new List<T>();

        internal T Get(string key) { int i = m_Keys.IndexOf(key); return i >= 0 ? m_Values[i] : default; }
        internal void Set(string key, T value)
        {
            int i = m_Keys.IndexOf(key);
            if (i >= 0) m_Values[i] = value;
            else { m_Keys.Add(key); m_Values.Add(value); }
        }
        internal void CopyFrom(NameMap<T> src) { for (int i = 0; i < src.m_Keys.Count; i++) Set(src.m_Keys[i], src.m_Values[i]); }
    }

    public class Material : Object
    {
        NameMap<object> m_Props = new NameMap<object>();
        internal Renderer m_Owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            SetColor("_Color", Color.white);
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Props.CopyFrom(source.m_Props);
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { m_Props.Set(name, value); }
        public Color GetColor(string name) { return m_Props.Get(name) is Color c ? c : default; }
    }

    public sealed class MaterialPropertyBlock
    {
        /// <summary>
        /// The value is dropped in this stub, unlike Unity, where the block stores it.
        /// </summary>
        public void SetColor(string name, Color value) { }
    }
}
