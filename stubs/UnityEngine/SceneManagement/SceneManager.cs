// Stand-in for the Unity engine: UnityEngine.SceneManagement - scenes are empty; loading one destroys the previous
// scene's objects (not the DontDestroyOnLoad ones) and lets the host build the new scene's named objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        internal SceneData Data { get { int h = m_Handle; return h == 0 ? null : Engine.Scenes.FirstOrDefault(s => s.Id == h) ?? (Engine.DontDestroyScene.Id == h ? Engine.DontDestroyScene : null); } }
        public int handle => m_Handle;
        public string name => Data?.Name;
        /// <summary>
        /// The path is built from the name under a fixed folder in this stub, whereas Unity returns
        /// the real asset path of the scene.
        /// </summary>
        public string path => Data == null ? null : "Assets/Scenes/" + Data.Name + ".unity";
        public int buildIndex => Data?.BuildIndex ?? -1;
        public bool isLoaded => Data != null && Data.Loaded;
        /// <summary>
        /// This is always false in this stub, unlike Unity, where it reports unsaved changes to the
        /// scene in the Editor.
        /// </summary>
        public bool isDirty => false;
        public int rootCount => Data?.Roots.Count ?? 0;
        public bool IsValid() => Data != null;
        public GameObject[] GetRootGameObjects() => Data?.Roots.ToArray() ?? new GameObject[0];
        public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene o) => m_Handle == o.m_Handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        class PendingLoad { public string Name; public LoadSceneMode Mode; public int Frame; public bool Done; public SceneLoadOperation Op; }
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

        internal static void Reset() { s_Pending.Clear(); }

        public static int sceneCount => Engine.Scenes.Count;
        public static int sceneCountInBuildSettings => EngineHost.BuildScenes.Count;
        public static Scene GetActiveScene() => Engine.ActiveSceneData?.Handle ?? default;
        public static bool SetActiveScene(Scene scene)
        {
            var d = scene.Data;
            if (d == null || d == Engine.DontDestroyScene) return false;
            var old = GetActiveScene();
            Engine.ActiveSceneData = d;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => Engine.Scenes[index].Handle;
        public static Scene GetSceneByName(string name) => Engine.Scenes.FirstOrDefault(s => s.Name == name)?.Handle ?? default;
        public static Scene GetSceneByBuildIndex(int i) => Engine.Scenes.FirstOrDefault(s => s.BuildIndex == i)?.Handle ?? default;
        /// <summary>
        /// A non-root object is silently ignored here, whereas Unity rejects it with an error,
        /// since only root objects can move between scenes.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (go.transform.parent == null) go.MoveToScene(scene.Data); }
        public static Scene CreateScene(string name)
        {
            var d = new SceneData { Name = name };
            Engine.Scenes.Add(d);
            return d.Handle;
        }

        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < EngineHost.BuildScenes.Count ? EngineHost.BuildScenes[buildIndex] : "Scene" + buildIndex;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, mode, null);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new SceneLoadOperation();
            Enqueue(sceneName, mode, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters p) => LoadSceneAsync(sceneName, p.loadSceneMode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        /// <summary>
        /// The scene is unloaded at once, before the operation is returned, even when it is the
        /// last loaded scene. Unity unloads over later frames and refuses to unload the last loaded
        /// scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = scene.Data;
            if (d != null) Unload(d);
            return new AsyncOperation(() => true);
        }
        [Obsolete] public static bool UnloadScene(string sceneName) { var d = GetSceneByName(sceneName).Data; if (d == null) return false; Unload(d); return true; }

        static void Enqueue(string name, LoadSceneMode mode, SceneLoadOperation op)
        {
            var p = new PendingLoad { Name = name, Mode = mode, Frame = Time.frameCount, Op = op };
            if (op != null) op.m_Load = () => p.Done;
            s_Pending.Add(p);
        }

        /// <summary>Loads requested a frame ago (async ones once their activation is allowed).</summary>
        internal static void ProcessPendingLoads()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (p.Op != null)
                {
                    if (Time.frameCount <= p.Frame) continue;
                    p.Op.m_LoadProgress = 0.9f;
                    if (!p.Op.allowSceneActivation) continue;
                }
                s_Pending.Remove(p);
                DoLoad(p.Name, p.Mode);
                p.Done = true;
            }
        }

        static void Unload(SceneData d)
        {
            foreach (var go in d.Roots.ToArray()) Engine.DestroyNow(go);
            d.Loaded = false;
            Engine.Scenes.Remove(d);
            if (Engine.ActiveSceneData == d) Engine.ActiveSceneData = Engine.Scenes.LastOrDefault();
            sceneUnloaded?.Invoke(d.Handle);
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in Engine.Scenes.ToArray()) Unload(s);
            var d = new SceneData { Name = name, BuildIndex = EngineHost.BuildScenes.IndexOf(name) };
            Engine.Scenes.Add(d);
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single || Engine.ActiveSceneData == null) Engine.ActiveSceneData = d;
            Time.s_SceneStart = Time.s_Time;
            EngineHost.RaiseSceneBuilding(d.Handle);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, d.Handle);
            sceneLoaded?.Invoke(d.Handle, mode);
        }
    }

    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal Func<bool> m_Load;
        internal float m_LoadProgress;
        internal SceneLoadOperation() : base(null) { m_IsDone = () => m_Load != null && m_Load(); }
        public override float progress => isDone ? 1f : m_LoadProgress;
    }
}
