// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine): Scene, SceneManager, LoadSceneMode, Resources.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined in this stub. Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        SceneManager.SceneInfo Info => SceneManager.s_Scenes.TryGetValue(m_Handle, out var i) ? i : null;

        public int buildIndex => Info?.BuildIndex ?? -1;
        public string name => Info?.Name;

        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    // Scenes are the builders registered with Engine.RegisterScene; a load happens at the end of the frame.
    public class SceneManager
    {
        internal sealed class SceneInfo
        {
            public int Handle, BuildIndex;
            public string Name;
            public bool Loaded;
        }

        sealed class PendingLoad
        {
            public int BuildIndex;
            public LoadSceneMode Mode;
            public AsyncOperation Op;
        }

        internal static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        internal static readonly SortedDictionary<int, KeyValuePair<string, Action>> s_Registered = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        internal static int s_Active, s_DontDestroyHandle, s_BuildTarget;
        static int s_NextHandle;

        static SceneManager() => ResetState();

        internal static int TargetHandle => s_BuildTarget != 0 ? s_BuildTarget : s_Active;

        internal static void ResetState()
        {
            s_Scenes.Clear();
            s_Registered.Clear();
            s_Pending.Clear();
            s_NextHandle = 0;
            s_BuildTarget = 0;
            s_DontDestroyHandle = NewScene(-1, "DontDestroyOnLoad").Handle;
            s_Active = NewScene(-1, "").Handle;
            sceneLoaded = null;
            activeSceneChanged = null;
        }

        static SceneInfo NewScene(int buildIndex, string name)
        {
            var info = new SceneInfo { Handle = ++s_NextHandle, BuildIndex = buildIndex, Name = name, Loaded = true };
            s_Scenes[info.Handle] = info;
            return info;
        }

        static List<SceneInfo> Loaded() =>
            new List<SceneInfo>(s_Scenes.Values).FindAll(s => s.Loaded && s.Handle != s_DontDestroyHandle);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(s_Active);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(IndexOf(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode);

        static int IndexOf(string sceneName)
        {
            foreach (var r in s_Registered)
                if (r.Value.Key == sceneName) return r.Key;
            return int.MinValue;
        }

        static AsyncOperation Queue(int buildIndex, LoadSceneMode mode)
        {
            if (!s_Registered.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { BuildIndex = buildIndex, Mode = mode, Op = op });
            return op;
        }

        // End of frame: loads in order; an async load waits for allowSceneActivation.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                if (!p.Op.allowSceneActivation)
                {
                    return;
                }
                s_Pending.RemoveAt(0);
                LoadNow(p.BuildIndex, p.Mode);
                p.Op.Complete();
            }
        }

        internal static void LoadNow(int buildIndex, LoadSceneMode mode)
        {
            if (!s_Registered.TryGetValue(buildIndex, out var entry))
                throw new ArgumentException("No scene registered with build index " + buildIndex);
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Runtime.SceneGameObjects(true))
                    if (go.m_Transform.m_Parent == null && go.m_SceneHandle != s_DontDestroyHandle) Runtime.DestroyNow(go);
                foreach (var s in Loaded()) s.Loaded = false;
            }
            var info = NewScene(buildIndex, entry.Key);
            var scene = new Scene(info.Handle);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = info.Handle;
                Time.s_LevelLoadTime = Time.s_Time;
            }
            int previousTarget = s_BuildTarget;
            s_BuildTarget = info.Handle;
            Runtime.s_Deferred++;
            try
            {
                entry.Value?.Invoke();
            }
            finally
            {
                Runtime.s_Deferred--;
                s_BuildTarget = previousTarget;
            }
            Runtime.FlushDeferred();
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }
    }
}

namespace UnityEngine
{
    // Reads what UnityEngine.StandIn.Assets.Register stored.
    public sealed class Resources
    {
        internal static readonly List<KeyValuePair<string, Object>> s_Entries = new List<KeyValuePair<string, Object>>();

        internal static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim().Trim('/');

        static Object Match(Object o, Type type)
        {
            if (Object.IsNull(o)) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            string p = Normalize(path);
            foreach (var e in s_Entries)
                if (string.Equals(e.Key, p, StringComparison.OrdinalIgnoreCase))
                {
                    var found = Match(e.Value, systemTypeInstance);
                    if (found != null) return found;
                }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string p = Normalize(path);
            var list = new List<Object>();
            foreach (var e in s_Entries)
            {
                bool inFolder = p.Length == 0 || string.Equals(e.Key, p, StringComparison.OrdinalIgnoreCase) ||
                    e.Key.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase);
                var found = inFolder ? Match(e.Value, systemTypeInstance) : null;
                if (found != null) list.Add(found);
            }
            return list.ToArray();
        }

        // Every live object: scene objects (active or not), assets, ScriptableObjects.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
        public static Object[] FindObjectsOfTypeAll(Type type) => Runtime.s_All.FindAll(o => !o.m_Destroyed && type.IsInstanceOfType(o)).ToArray();
    }
}
