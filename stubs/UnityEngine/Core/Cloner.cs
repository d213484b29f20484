// Stand-in for the Unity engine (UnityEngine.StandIn): Object.Instantiate (hierarchy copy with fields copied by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    // Copies like Unity: a new hierarchy; each component's instance fields copied (whole class chain); arrays, List<>
    // and [Serializable] classes deep-copied; Object references into the copied hierarchy re-pointed at the copies;
    // delegate fields of components set to null, listeners in serializable objects re-pointed at the copies; [NonSerialized] fields and other collections keep the copy's own value.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (Object.IsNull(parent)) parent = null;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component)) return CloneAsset(original, map);

            var srcGo = original as GameObject ?? ((Component)original).m_GO;
            var go = CopyTree(srcGo, map);
            go.m_Name = srcGo.m_Name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);

            Transform src = srcGo.m_Transform, t = go.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent == null || worldStays)
            {
                t.position = src.position;
                t.rotation = src.rotation;
                if (parent != null) t.m_LocalScale = Vector3.Scale(src.lossyScale, Inverse(parent.lossyScale));
            }
            go.m_ActiveSelf = srcGo.m_ActiveSelf;
            if (go.activeInHierarchy) Runtime.Activate(go);
            return (Object)map[original];
        }

        static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);

        // New objects for the hierarchy, without messages; the root stays inactive until it is placed.
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.m_Name, src.m_Transform.GetType(), false);
            go.m_ActiveSelf = map.Count == 0 ? false : src.m_ActiveSelf;
            map[src] = go;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform st = src.m_Transform, t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && t is RectTransform r)
            {
                r.m_AnchorMin = sr.m_AnchorMin;
                r.m_AnchorMax = sr.m_AnchorMax;
                r.m_Pivot = sr.m_Pivot;
                r.m_SizeDelta = sr.m_SizeDelta;
            }
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var copy = Runtime.CreateComponent(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                var cc = CopyTree(child.m_GO, map);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // ScriptableObjects and other assets (materials, textures…): a member-wise copy, then deep copies as above.
        static Object CloneAsset(Object original, Dictionary<object, object> map)
        {
            var copy = original.CloneShell();
            copy.m_Name = original.name + "(Clone)";
            map[original] = copy;
            CopyFields(original, copy, map, 0);
            if (copy is ScriptableObject so) Runtime.WakeScriptableObject(so);
            return copy;
        }

        /// <summary>
        /// Every instance field is copied, including private fields without SerializeField. Unity's
        /// Instantiate copies only serialized fields, so in Unity unmarked private fields start
        /// from their initializers.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var type = src.GetType(); type != null && !Runtime.IsEngineBase(type) && type != typeof(Transform); type = type.BaseType)
                foreach (var f in type.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    var v = f.GetValue(src);
                    // Delegate fields on the component itself are set to null here. Unity does not
                    // serialize them, so there the copy keeps whatever its constructor set.
                    if (v is Delegate && depth == 0) f.SetValue(dst, null);
                    else if (TryCopy(v, map, depth, out var copy)) f.SetValue(dst, copy);
                }
        }

        // False when the value is of a kind Unity would not copy (the destination keeps its own value).
        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = v;
            if (v == null || v is string) return true;
            if (v is Delegate d)
            {
                // Every delegate inside a serializable object is copied and re-pointed here,
                // including listeners added at run time. Unity's copy carries only the persistent
                // calls.
                copy = Rebind(d, map);
                return true;
            }
            if (v is Object o)
            {
                if (map.TryGetValue(o, out var m)) copy = m;
                return true;
            }
            var t = v.GetType();
            if (t.IsValueType) return true;
            // The map keeps shared instances shared in the copy. Unity serializes plain
            // [Serializable] objects inline, so two fields that held one object get two separate
            // copies there.
            if (map.TryGetValue(v, out var done))
            {
                copy = done;
                return true;
            }
            if (v is Array a)
            {
                // Arrays of rank above one are shallow-cloned here, although Unity does not
                // serialize them.
                if (a.Rank != 1 || t.GetElementType().IsValueType) copy = a.Clone();
                else
                {
                    var na = Array.CreateInstance(t.GetElementType(), a.Length);
                    map[v] = na;
                    for (int i = 0; i < a.Length; i++) na.SetValue(Element(a.GetValue(i), map, depth), i);
                    copy = na;
                }
                map[v] = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)v;
                var nl = (IList)Activator.CreateInstance(t, list.Count);
                map[v] = nl;
                foreach (var item in list) nl.Add(Element(item, map, depth));
                copy = nl;
                return true;
            }
            if (IsSerializableClass(t))
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map, depth + 1);
                copy = n;
                return true;
            }
            return false;
        }

        // A listener whose target lies inside the copied hierarchy calls the copy, as Unity's persistent calls do.
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
                result = Delegate.Combine(result, part.Target is Object && map.TryGetValue(part.Target, out var t)
                    ? Delegate.CreateDelegate(part.GetType(), t, part.Method) : part);
            return result;
        }

        static object Element(object item, Dictionary<object, object> map, int depth) =>
            TryCopy(item, map, depth + 1, out var c) ? c : item;

        static bool IsSerializableClass(Type t)
        {
            if (!t.IsClass || t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
            for (var b = t.BaseType; b != null; b = b.BaseType)
                if (b.FullName == "UnityEngine.Events.UnityEventBase") return true;
            return false;
        }
    }
}
