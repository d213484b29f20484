// Stand-in for the Unity engine (UnityEngine): GameObject (components, active state, tag, layer).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform), false) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool unused)
        {
            m_Name = name ?? "";
            m_SceneHandle = m_IsAsset ? 0 : SceneManager.TargetHandle;
            Runtime.CreateComponent(this, transformType);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here and null becomes Untagged; Unity gives an error for
        /// a tag that is not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GO.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was && !now) Runtime.DeactivateTree(this);
            else if (!was && now) Runtime.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => Runtime.AddComponent(this, componentType);

        // Component queries (T may be an interface, as in Unity).
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => Cast<T>(Collect(typeof(T), 0, true, false));

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => First(Collect(type, 1, includeInactive, true));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Cast<T>(Collect(typeof(T), 1, includeInactive, false));

        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false) => First(Collect(type, -1, includeInactive, true));

        // direction: 0 = this object only, 1 = this and descendants (depth first), -1 = this and ancestors.
        List<Component> Collect(Type type, int direction, bool includeInactive, bool firstOnly)
        {
            var found = new List<Component>();
            if (direction >= 0) CollectDown(this, type, direction > 0, includeInactive, firstOnly, found);
            else
                for (var t = m_Transform; t != null && !(firstOnly && found.Count > 0); t = t.m_Parent)
                    if (includeInactive || t.m_GO.activeInHierarchy) AddMatches(t.m_GO, type, firstOnly, found);
            return found;
        }

        static void CollectDown(GameObject go, Type type, bool deep, bool includeInactive, bool firstOnly, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            AddMatches(go, type, firstOnly, found);
            if (!deep) return;
            foreach (var child in go.m_Transform.m_Children)
            {
                if (firstOnly && found.Count > 0) return;
                CollectDown(child.m_GO, type, true, includeInactive, firstOnly, found);
            }
        }

        static void AddMatches(GameObject go, Type type, bool firstOnly, List<Component> found)
        {
            foreach (var c in go.m_Components)
            {
                if (!type.IsInstanceOfType(c)) continue;
                found.Add(c);
                if (firstOnly) return;
            }
        }

        static Component First(List<Component> list) => list.Count > 0 ? list[0] : null;
        static T[] Cast<T>(List<Component> list) => list.ConvertAll(c => (T)(object)c).ToArray();
    }
}
