// Stand-in for the Unity engine: the player loop - life cycle (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate,
// OnGUI, OnDisable, OnDestroy), deferred destruction, cloning and scene bookkeeping. Driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        static int s_NextHandle = 1;
        public readonly int Id = s_NextHandle++;
        public string Name;
        public int BuildIndex = -1;
        public bool Loaded = true;
        public readonly List<GameObject> Roots = new List<GameObject>();
        public Scene Handle => new Scene(Id);
    }

    internal static class Engine
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static SceneData DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1 };
        internal static SceneData ActiveSceneData;
        internal static readonly List<AsyncOperation> PendingOperations = new List<AsyncOperation>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool InFrame;

        static Engine() { Reset(); }

        internal static void Reset()
        {
            // an object made while the others go (an OnDestroy reaching for a singleton) goes too
            for (int pass = 0; pass < 10 && AllRoots().Any(); pass++)
                foreach (var go in AllRoots().ToList()) DestroyNow(go);
            Behaviours.Clear();
            Scenes.Clear();
            PendingOperations.Clear();
            s_DestroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1 };
            ActiveSceneData = new SceneData { Name = "SampleScene", BuildIndex = 0 };
            Scenes.Add(ActiveSceneData);
        }

        internal static IEnumerable<GameObject> AllRoots()
        {
            foreach (var s in Scenes) foreach (var g in s.Roots.ToArray()) yield return g;
            foreach (var g in DontDestroyScene.Roots.ToArray()) yield return g;
        }

        internal static void RegisterRoot(GameObject go, SceneData scene)
        {
            if (scene == null) { Scenes.Add(ActiveSceneData = scene = new SceneData { Name = "SampleScene" }); }
            go.m_Scene = scene;
            scene.Roots.Add(go);
        }

        // ---- life cycle
        internal static void AwakeComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Awoken || mb.m_Destroyed) return;
            mb.m_Awoken = true;
            Behaviours.Add(mb);
            Messages.Call(mb, "Awake");
            if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) EnableBehaviour(mb);
        }

        static void EnableBehaviour(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = true;
            if (!mb.m_Started) mb.m_StartPending = true;
            Messages.Call(mb, "OnEnable");
        }

        static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy) return;
            if (!mb.m_Awoken) return;
            if (mb.m_Enabled) EnableBehaviour(mb); else DisableBehaviour(mb);
        }

        /// <summary>The object became active in the hierarchy: wake and enable what is now active below it.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.m_IsAsset || go.m_Building) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (!mb.m_Awoken) AwakeComponent(mb);
                    else if (mb.m_Enabled) EnableBehaviour(mb);
                }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>The object is about to stop being active in the hierarchy.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    DisableBehaviour(mb);
                    mb.StopAllCoroutines();
                }
        }
        internal static void DeactivateAfterMove(GameObject go)
        {
            foreach (var t in go.m_Transform.GetComponentsInChildren<Transform>(true))
                foreach (var c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) { DisableBehaviour(mb); mb.StopAllCoroutines(); }
        }

        // ---- destruction
        internal static void ScheduleDestroy(Object obj, float at)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void ProcessDestroyQueue(bool endOfFrame)
        {
            if (s_DestroyQueue.Count == 0) return;
            var due = s_DestroyQueue.Where(p => p.Value < 0f || Time.time >= p.Value).ToList();
            foreach (var p in due) s_DestroyQueue.Remove(p);
            foreach (var p in due) if (p.Key) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                default: obj.DestroyObjectInternal(); break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            if (active) Deactivate(go);
            DestroyTree(go);
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else go.m_Scene?.Roots.Remove(go);
            t.m_Parent = null;
        }

        /// <summary>OnDestroy runs for the whole tree (parents first) while every object of it is still alive; then all are gone.</summary>
        static void DestroyTree(GameObject go)
        {
            var objects = go.m_Transform.Walk(true).ToList();
            foreach (var g in objects)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    {
                        mb.StopAllCoroutines();
                        Invokes.Cancel(mb, null);
                        if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
                        Behaviours.Remove(mb);
                    }
            foreach (var g in objects)
            {
                foreach (var c in g.m_Components.ToArray()) c.DestroyObjectInternal();
                g.DestroyObjectInternal();
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.gameObject.activeInHierarchy) DisableBehaviour(mb);
                mb.StopAllCoroutines();
                Invokes.Cancel(mb, null);
                if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            c.m_GameObject?.m_Components.Remove(c);
            c.DestroyObjectInternal();
        }

        // ---- frame phases
        internal static void RunStarts()
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (!mb.m_StartPending || mb.m_Destroyed || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.m_StartPending = false;
                mb.m_Started = true;
                var start = Messages.Find(mb.GetType(), "Start", 0);
                if (start != null && Messages.Invoke(mb, start, null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        /// <summary>
        /// Each call delivers the message once to each listed behaviour. The host calls it once a
        /// frame for OnGUI, whereas Unity calls OnGUI once per GUI event, at least for layout and
        /// for repaint, so several times a frame.
        /// </summary>
        internal static void Broadcast(string message, bool startedOnly = true)
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Enabled || (startedOnly && !mb.m_Started) || !mb.gameObject.activeInHierarchy) continue;
                Messages.Call(mb, message);
            }
        }

        internal static void BroadcastAll(string message, object arg)
        {
            foreach (var mb in Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, arg);
        }

        // ---- finding
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var root in AllRoots())
                foreach (var go in root.m_Transform.Walk(includeInactive))
                {
                    if (type == typeof(GameObject)) { yield return go; continue; }
                    foreach (var c in go.m_Components.ToArray())
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
        }

        static Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (s_TypeCache.TryGetValue(name, out var t)) return t;
            t = Type.GetType(name);
            if (t == null)
            {
                // a view may name a type of an assembly that no code has touched yet: load what the loaded ones reference
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (var r in a.GetReferencedAssemblies())
                        try { Assembly.Load(r); } catch (Exception) { }
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var a in asms) { t = a.GetType(name); if (t != null) break; }
                if (t == null)
                {
                    var candidates = new List<Type>();
                    foreach (var a in asms)
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                        foreach (var x in types) if (x.Name == name || x.FullName == name) candidates.Add(x);
                    }
                    t = candidates.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x)) ?? candidates.FirstOrDefault();
                }
            }
            s_TypeCache[name] = t;
            return t;
        }

        // ---- cloning
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();

            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && !(sc is Transform)) Serializer.CopyFields(sc, pair.Value, map);
                else if (pair.Key is Transform st) CopyTransform(st, (Transform)pair.Value, map);

            var ct = copy.m_Transform;
            var src = srcGo.m_Transform;
            ct.m_LocalPosition = src.m_LocalPosition; ct.m_LocalRotation = src.m_LocalRotation; ct.m_LocalScale = src.m_LocalScale;
            // place: the copy is built outside any scene, then attached
            foreach (var go in ct.Walk(true)) { go.m_IsAsset = false; go.m_Scene = null; }
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
                foreach (var go in ct.Walk(true)) go.m_Scene = parent.gameObject.m_Scene;
                if (parent.gameObject.m_IsAsset) foreach (var go in ct.Walk(true)) go.m_IsAsset = true;
                if (worldSpace && !pos.HasValue)
                {
                    ct.position = src.position; ct.rotation = src.rotation;
                }
            }
            else
            {
                var scene = ActiveSceneData;
                foreach (var go in ct.Walk(true)) go.m_Scene = scene;
                scene.Roots.Add(copy);
            }
            if (pos.HasValue) ct.position = pos.Value;
            if (rot.HasValue) ct.rotation = rot.Value;
            foreach (var go in ct.Walk(true)) go.m_Building = false;
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component oc ? map[oc] : copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform, null, building: true);
            go.layer = src.layer; go.tag = src.tag; go.m_ActiveSelf = src.m_ActiveSelf; go.isStatic = src.isStatic; go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
                var st = child; var dt = cc.m_Transform;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            }
            return go;
        }

        static void CopyTransform(Transform src, Transform dst, Dictionary<Object, Object> map)
        {
            if (src is RectTransform && dst is RectTransform) Serializer.CopyFields(src, dst, map);
        }
    }

    /// <summary>Calls the engine messages (Awake, Update, ...) and SendMessage targets by name, private methods included.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Cache.TryGetValue(key, out var m)) return m;
            m = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.ContainsGenericParameters) { m = mi; break; }
                if (m != null) break;
            }
            s_Cache[key] = m;
            return m;
        }

        internal static void Call(object target, string name)
        {
            var m = Find(target.GetType(), name, 0);
            if (m == null) return;
            Invoke(target, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }

        /// <summary>SendMessage: a method with no parameter, or one that takes the value.</summary>
        internal static bool Send(object target, string name, object value)
        {
            var m = Find(target.GetType(), name, 1);
            if (m != null) { Invoke(target, m, new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) }); return true; }
            m = Find(target.GetType(), name, 0);
            if (m != null) { Invoke(target, m, null); return true; }
            return false;
        }

        internal static object InvokeForResult(object target, string name, object value)
        {
            var m = value != null ? Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0) : Find(target.GetType(), name, 0) ?? Find(target.GetType(), name, 1);
            if (m == null) return null;
            var ps = m.GetParameters();
            return Invoke(target, m, ps.Length == 1 ? new[] { ConvertArg(value, ps[0].ParameterType) } : null);
        }

        static object ConvertArg(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            try { return Convert.ChangeType(v, t); } catch { return v; }
        }
    }
}
