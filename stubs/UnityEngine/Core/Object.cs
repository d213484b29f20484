// Stand-in for the Unity engine (UnityEngine): Object (Unity null semantics, Destroy, Instantiate, Find, DontDestroyOnLoad).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal int m_Id;
        internal bool m_Destroyed;
        internal bool m_IsAsset;
        internal string m_Name = "";

        public Object()
        {
            Runtime.Register(this);
        }

        public string name
        {
            get => GetName();
            set => SetName(value ?? "");
        }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;

        public int GetInstanceID() => m_Id;

        // A member-wise copy registered as a new live object (used by Instantiate of non-GameObject objects).
        internal Object CloneShell()
        {
            var c = (Object)MemberwiseClone();
            Runtime.Register(c);
            c.m_Destroyed = false;
            c.m_IsAsset |= c is ScriptableObject;
            return c;
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override int GetHashCode() => m_Id;
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        // Destruction: Destroy waits for the end of the frame (or t seconds of scaled time), DestroyImmediate is now.
        public static void Destroy(Object obj, float t = 0f) => Runtime.DestroyLater(obj, t);
        /// <summary>
        /// In this stub, allowDestroyingAssets is ignored and assets are destroyed like scene
        /// objects. Unity instead refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Runtime.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => Runtime.KeepOnLoad(target);

        // Instantiation (see Cloner).
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Cloner.Instantiate(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            var found = Runtime.FindSceneObjects(type, includeInactive);
            return found.Count > 0 ? found[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Runtime.FindSceneObjects(typeof(T), includeInactive).ConvertAll(o => (T)o).ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
    }
}
