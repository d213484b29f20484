// Stand-in for the Unity engine (UnityEngine.StandIn): object registry, lifecycle messages, coroutines, invokes, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal static class Runtime
    {
        internal static readonly List<Object> s_All = new List<Object>();
        internal static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>(); // scene scripts by (execution order, creation)
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        static int s_NextId;
        internal static int s_Deferred;      // scene builders running: Awake/OnEnable wait for FlushDeferred
        internal static int s_BuildingAsset; // Assets.Prefab builders running: what they make is an asset
        internal static GameObject s_Constructing;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double At;
            public float Rate; // <= 0: once
            public bool Dead;
        }

        internal static void Register(Object o)
        {
            o.m_Id = ++s_NextId;
            o.m_IsAsset = s_BuildingAsset > 0;
            s_All.Add(o);
        }

        // ---- Messages found by reflection on the script's own classes (private and inherited), cached per type.
        sealed class Msgs
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, Msgs> s_Msgs = new Dictionary<Type, Msgs>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        static Msgs MessagesOf(Object o)
        {
            var t = o.GetType();
            if (!s_Msgs.TryGetValue(t, out var m))
            {
                m = new Msgs
                {
                    Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                    FixedUpdate = FindMethod(t, "FixedUpdate", 0), Update = FindMethod(t, "Update", 0),
                    LateUpdate = FindMethod(t, "LateUpdate", 0), OnDisable = FindMethod(t, "OnDisable", 0),
                    OnDestroy = FindMethod(t, "OnDestroy", 0),
                };
                s_Msgs[t] = m;
            }
            return m;
        }

        internal static bool IsEngineBase(Type t) =>
            t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(ScriptableObject) ||
            t == typeof(Object) || t == typeof(object);

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name, argCount), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; found == null && t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
            s_Methods[(type, name, argCount)] = found;
            return found;
        }

        // Exceptions thrown by scripts are logged and the frame goes on, as in Unity.
        internal static object Call(MethodInfo m, object target, object[] args = null)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void SendMessage(MonoBehaviour mb, string message, object arg)
        {
            var one = FindMethod(mb.GetType(), message, 1);
            var p = one?.GetParameters()[0].ParameterType;
            if (arg != null && p != null && p.IsInstanceOfType(arg)) Call(one, mb, new[] { arg });
            else if (FindMethod(mb.GetType(), message, 0) is MethodInfo none) Call(none, mb);
            else if (arg == null && p != null && !p.IsValueType) Call(one, mb, new object[] { null });
        }

        // ---- Components.
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (Object.IsNull(go)) return null;
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return go.m_Transform as RectTransform ?? ReplaceTransform(go);
            foreach (var attr in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var f in typeof(RequireComponent).GetFields())
                    if (f.FieldType == typeof(Type) && f.GetValue(attr) is Type req && !req.IsAbstract && go.GetComponent(req) == null)
                        AddComponent(go, req);
            var c = CreateComponent(go, type);
            if (c is MonoBehaviour mb && s_Deferred == 0 && !go.m_IsAsset) Wake(mb);
            return c;
        }

        // Makes the component without any message (AddComponent and Instantiate send them).
        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c;
            s_Constructing = go;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                s_Constructing = null;
            }
            if (c is Transform t)
            {
                go.m_Transform = t;
                go.m_Components.Insert(0, t);
            }
            else go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !mb.m_IsAsset) AddScript(mb);
            return c;
        }

        static RectTransform ReplaceTransform(GameObject go)
        {
            var old = go.m_Transform;
            s_Constructing = go;
            var rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            s_Constructing = null;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var child in rt.m_Children) child.m_Parent = rt;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            go.m_Components[0] = rt;
            go.m_Transform = rt;
            return rt;
        }

        static void AddScript(MonoBehaviour mb)
        {
            var attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder), false);
            mb.m_Order = attr?.order ?? 0;
            int i = s_Scripts.Count;
            while (i > 0 && s_Scripts[i - 1].m_Order > mb.m_Order) i--;
            s_Scripts.Insert(i, mb);
        }

        // ---- Activation: Awake once, OnEnable/OnDisable as the object enters/leaves the active hierarchy.
        internal static void Wake(MonoBehaviour mb)
        {
            var go = mb.m_GO;
            if (mb.m_Destroyed || go == null || mb.m_IsAsset || !go.activeInHierarchy) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(MessagesOf(mb).Awake, mb);
            }
            if (mb.m_Enabled && !mb.m_Live && !mb.m_Destroyed && go.activeInHierarchy)
            {
                mb.m_Live = true;
                Call(MessagesOf(mb).OnEnable, mb);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_Live) return;
            mb.m_Live = false;
            Call(MessagesOf(mb).OnDisable, mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (s_Deferred > 0 || mb.m_IsAsset || mb.m_Destroyed || mb.m_GO == null) return;
            if (mb.m_Enabled) Wake(mb);
            else Sleep(mb);
        }

        internal static void Activate(GameObject go)
        {
            if (s_Deferred > 0 || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Wake(mb);
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GO.m_ActiveSelf) Activate(child.m_GO);
        }

        // go has just left the active hierarchy: OnDisable on its live scripts, its coroutines end.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb, co => true);
                }
            foreach (var child in go.m_Transform.m_Children.ToArray()) DeactivateTree(child.m_GO);
        }

        // After a scene builder: Awake then OnEnable per script, by [DefaultExecutionOrder] then creation.
        internal static void FlushDeferred()
        {
            if (s_Deferred > 0) return;
            foreach (var mb in s_Scripts.ToArray())
                if (!mb.m_Destroyed && (!mb.m_Awoken || mb.m_Enabled && !mb.m_Live)) Wake(mb);
        }

        internal static void WakeScriptableObject(ScriptableObject so)
        {
            so.m_Awoken = true;
            Call(MessagesOf(so).Awake, so);
            Call(MessagesOf(so).OnEnable, so);
        }

        internal static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            go.m_SceneHandle = 0;
            foreach (var c in go.m_Components)
            {
                c.m_IsAsset = true;
                if (c is MonoBehaviour mb) s_Scripts.Remove(mb);
            }
            foreach (var child in go.m_Transform.m_Children) MarkAsset(child.m_GO);
        }

        // ---- Destruction.
        internal static void DestroyLater(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.s_Time + t : double.MinValue));
        }

        internal static void RunPendingDestroys()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                var due = s_PendingDestroy.FindAll(p => p.Value <= Time.s_Time + 1e-6);
                if (due.Count == 0) return;
                s_PendingDestroy.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            switch (o)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    if (so.m_Awoken)
                    {
                        Call(MessagesOf(so).OnDisable, so);
                        Call(MessagesOf(so).OnDestroy, so);
                    }
                    so.m_Destroyed = true;
                    break;
                default:
                    o.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            ForTree(go, g => g.m_Destroying = true);
            ForTree(go, g =>
            {
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Sleep(mb);
            });
            ForTree(go, g =>
            {
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(MessagesOf(mb).OnDestroy, mb);
            });
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            ForTree(go, g =>
            {
                foreach (var c in g.m_Components)
                {
                    if (c is MonoBehaviour mb) ForgetScript(mb);
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            });
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb.m_Awoken) Call(MessagesOf(mb).OnDestroy, mb);
                ForgetScript(mb);
            }
            c.m_GO?.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void ForgetScript(MonoBehaviour mb)
        {
            StopCoroutines(mb, co => true);
            CancelInvokes(mb, null);
        }

        static void ForTree(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (var child in go.m_Transform.m_Children.ToArray()) ForTree(child.m_GO, action);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_GO;
            if (Object.IsNull(go) || go.m_IsAsset) return;
            if (go.m_Transform.m_Parent != null)
            {
                // As Unity: only root objects (or components on them) can be kept.
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_SceneHandle = SceneManager.s_DontDestroyHandle;
        }

        // ---- Queries.
        internal static List<Object> FindSceneObjects(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            foreach (var o in s_All)
            {
                if (o.m_Destroyed || o.m_IsAsset || !type.IsInstanceOfType(o)) continue;
                var go = o as GameObject ?? (o as Component)?.m_GO;
                if (go != null && !includeInactive && !go.activeInHierarchy) continue;
                list.Add(o);
            }
            return list;
        }

        internal static List<GameObject> SceneGameObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (var o in s_All)
                if (o is GameObject go && !go.m_Destroyed && !go.m_IsAsset && (includeInactive || go.activeInHierarchy)) list.Add(go);
            return list;
        }

        // ---- Frame phases.
        internal enum Phase { FixedUpdate, Update, LateUpdate }

        internal static void RunStart()
        {
            foreach (var mb in s_Scripts.ToArray())
            {
                if (!mb.m_Live || mb.m_Started || mb.m_Destroyed) continue;
                mb.m_Started = true;
                if (Call(MessagesOf(mb).Start, mb) is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        internal static void RunPhase(Phase phase)
        {
            foreach (var mb in s_Scripts.ToArray())
            {
                if (!mb.m_Live || !mb.m_Started || mb.m_Destroyed) continue;
                var m = MessagesOf(mb);
                Call(phase == Phase.Update ? m.Update : phase == Phase.LateUpdate ? m.LateUpdate : m.FixedUpdate, mb);
            }
        }

        // ---- Coroutines: run to the first yield at once, then resumed by the frame loop.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (mb.m_Destroyed || mb.m_GO == null || !mb.m_GO.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = mb };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.m_Frame = Time.frameCount;
            co.m_Wait = null;
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count > 0) continue;
                    co.m_Done = true;
                    ResumeWaiters(co);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator inner)
                {
                    co.m_Stack.Push(inner);
                    continue;
                }
                if (y is Coroutine c && (c.m_Done || c == co) || y is AsyncOperation a && a.isDone) continue;
                if (y is WaitForSeconds w) co.m_ResumeAt = Time.timeAsDouble + w.m_Seconds;
                co.m_Wait = y;
                return;
            }
        }

        // A coroutine waiting on `yield return StartCoroutine(...)` goes on as soon as that one ends.
        static void ResumeWaiters(Coroutine finished)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && ReferenceEquals(co.m_Wait, finished) && !co.m_Owner.m_Destroyed && co.m_Owner.m_GO.activeInHierarchy)
                    Advance(co);
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                var mb = co.m_Owner;
                if (mb.m_Destroyed || !mb.m_GO.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                // A yielded WaitForFixedUpdate, or any value not tested below, is resumed on the
                // next call with endOfFrame false in a later frame. In Unity, WaitForFixedUpdate
                // resumes only after the next physics step.
                bool ready;
                if (co.m_Wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || co.m_Frame == Time.frameCount) ready = false;
                else if (co.m_Wait is WaitForSeconds) ready = Time.s_Time + 1e-5 >= co.m_ResumeAt;
                else if (co.m_Wait is Coroutine c) ready = c.m_Done;
                else if (co.m_Wait is AsyncOperation a) ready = a.isDone;
                else ready = true;
                if (ready) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (var co in s_Coroutines)
                if (co.m_Owner == (object)mb && !co.m_Done && match(co)) co.m_Done = true;
        }

        // ---- Invoke / InvokeRepeating (scaled time).
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) =>
            s_Invokes.Add(new InvokeEntry { Owner = mb, Name = name, At = Time.s_Time + Math.Max(0f, time), Rate = rate });

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (var e in s_Invokes)
                if (e.Owner == (object)mb && (name == null || e.Name == name)) e.Dead = true;
        }

        internal static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.Dead) continue;
                if (e.Owner.m_Destroyed)
                {
                    e.Dead = true;
                    continue;
                }
                if (Time.s_Time + 1e-5 < e.At) continue;
                if (e.Rate > 0f) e.At += e.Rate;
                else e.Dead = true;
                var m = FindMethod(e.Owner.GetType(), e.Name, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
                    e.Dead = true;
                }
                else Call(m, e.Owner);
            }
            s_Invokes.RemoveAll(e => e.Dead);
        }

        internal static void Compact()
        {
            s_All.RemoveAll(o => o.m_Destroyed);
            s_Scripts.RemoveAll(m => m.m_Destroyed);
        }

        // ---- Engine.Reset: every object is destroyed (OnDisable/OnDestroy, as on quit), then all state dropped.
        internal static void ResetAll()
        {
            s_PendingDestroy.Clear();
            s_Deferred = 0;
            s_BuildingAsset = 0;
            for (int pass = 0; pass < 3; pass++)
            {
                foreach (var o in s_All.ToArray())
                    if (o is GameObject go && !go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
                foreach (var o in s_All.ToArray())
                    if (!(o is GameObject) && !(o is Component)) DestroyNow(o);
            }
            foreach (var o in s_All) o.m_Destroyed = true;
            s_All.Clear();
            s_Scripts.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_Constructing = null;
        }
    }
}
