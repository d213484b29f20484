// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GO;

        /// <summary>
        /// A component made with new outside AddComponent gets no GameObject and no warning here;
        /// Unity logs a warning when a MonoBehaviour is made with new.
        /// </summary>
        public Component()
        {
            m_GO = Runtime.s_Constructing;
            Runtime.s_Constructing = null;
            if (m_GO != null) m_IsAsset = m_GO.m_IsAsset;
        }

        internal override string GetName() => m_GO != null ? m_GO.m_Name : m_Name;
        internal override void SetName(string value)
        {
            if (m_GO != null) m_GO.m_Name = value;
            else m_Name = value;
        }

        public GameObject gameObject => m_GO;
        public Transform transform => m_GO?.m_Transform;
        public string tag { get => m_GO.tag; set => m_GO.tag = value; }
        public bool CompareTag(string tag) => m_GO.CompareTag(tag);

        public T GetComponent<T>() => m_GO.GetComponent<T>();
        public T[] GetComponents<T>() => m_GO.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GO.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GO.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GO.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Runtime.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled =>
            this is MonoBehaviour mb ? mb.m_Live : m_Enabled && m_GO != null && m_GO.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Live, m_Started;
        internal int m_Order;

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Runtime.StopCoroutines(this, co => true);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
                return;
            }
            Runtime.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke(string methodName) => Runtime.CancelInvokes(this, methodName ?? "");

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        internal bool m_Awoken;

        /// <summary>
        /// Making one with new gives no warning here and runs no Awake or OnEnable; Unity warns
        /// that CreateInstance must be used.
        /// </summary>
        public ScriptableObject()
        {
            m_IsAsset = true;
        }

        // As in Unity: the object is an asset, Awake and OnEnable run once at creation.
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Runtime.WakeScriptableObject(so);
            return so;
        }
    }
}
