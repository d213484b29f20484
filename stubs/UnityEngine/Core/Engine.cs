// Stand-in for the Unity engine (UnityEngine.StandIn): Engine (scenes, frame loop, reset) and Assets (prefabs, Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public static void RegisterScene(int buildIndex, string name, Action build) =>
            SceneManager.s_Registered[buildIndex] = new KeyValuePair<string, Action>(name, build);

        // Loads the scene now: builder run with Awake/OnEnable deferred until it returns.
        public static void Boot(int buildIndex = 0) => SceneManager.LoadNow(buildIndex, LoadSceneMode.Single);

        // One frame of dt unscaled seconds.
        public static void Step(float dt = 1f / 60f)
        {
            if (dt < 0f) dt = 0f;
            Time.frameCount++;
            Time.s_UnscaledDeltaTime = dt;
            Time.s_DeltaTime = dt * Time.timeScale;
            Time.s_UnscaledTime += dt;
            Time.s_Time += Time.s_DeltaTime;

            float fixedDt = Time.fixedDeltaTime;
            while (Time.s_FixedTime + fixedDt <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += fixedDt;
                Time.s_InFixedStep = true;
                try
                {
                    Runtime.RunPhase(Runtime.Phase.FixedUpdate);
                    Hooks.FixedStepModules(fixedDt);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            Runtime.RunStart();
            Runtime.RunPhase(Runtime.Phase.Update);
            Runtime.RunCoroutines(false);
            Runtime.RunInvokes();
            Hooks.FrameModules(Time.s_DeltaTime, dt);
            Runtime.RunPhase(Runtime.Phase.LateUpdate);
            Runtime.RunCoroutines(true);
            Runtime.RunPendingDestroys();
            SceneManager.ProcessPending();
            Runtime.Compact();
        }

        // Frames of 1/60 s for the given time.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            if (frames < 1 && seconds > 0f) frames = 1;
            for (int i = 0; i < frames; i++) Step(1f / 60f);
        }

        // Drops every object (OnDisable/OnDestroy run, as on quit), the registered scenes and assets, pending work,
        // scene events; time back to 0, timeScale 1, fixedDeltaTime 0.02; then the other modules reset.
        public static void Reset()
        {
            Runtime.ResetAll();
            Resources.s_Entries.Clear();
            SceneManager.ResetState();
            Time.Reset();
            Hooks.ResetModules();
        }

        // Fills a field (private and base-class fields too, else a settable property) as a loaded scene/prefab would.
        public static void Set(object target, string field, object value)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return;
                }
                var p = t.GetProperty(field, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType));
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().FullName, field);
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var under = Nullable.GetUnderlyingType(type) ?? type;
            if (under.IsEnum) return value is string s ? Enum.Parse(under, s) : Enum.ToObject(under, value);
            if (value is IConvertible && (under.IsPrimitive || under == typeof(decimal) || under == typeof(string)))
                return System.Convert.ChangeType(value, under, CultureInfo.InvariantCulture);
            if (value is IEnumerable items && !(value is string))
            {
                var element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (var item in items) list.Add(Convert(item, element));
                    if (!type.IsArray) return list;
                    var array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
            }
            return value;
        }
    }

    public static class Assets
    {
        // A prefab built in code: every object in it is an asset (no messages, not found by FindObjectOfType).
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject root;
            Runtime.s_BuildingAsset++;
            try
            {
                root = new GameObject(name);
                build?.Invoke(root);
            }
            finally
            {
                Runtime.s_BuildingAsset--;
            }
            Runtime.MarkAsset(root);
            return root;
        }

        // What Resources.Load / LoadAll find at that path (relative to a Resources folder, no extension).
        public static void Register(string resourcesPath, Object asset) =>
            Resources.s_Entries.Add(new KeyValuePair<string, Object>(Resources.Normalize(resourcesPath), asset));
    }
}
