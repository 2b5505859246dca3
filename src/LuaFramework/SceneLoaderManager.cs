/*
 * Loads a scene asynchronously on a coroutine and reports progress through a SceneLoader that
 * callers can poll or yield on. The loader holds activation back until the load reaches 0.9 and
 * publishes its SceneLoadContext as the current one. It then either activates the scene itself or
 * waits for Active to be called. SceneLoadContext carries typed key/value parameters across the
 * load, with one store for each key and value type pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LuaFramework {
    public class SceneLoaderManager : Manager {

        public SceneLoaderManager() {
        }

        /// <summary>
        /// Returns the loader at once while the coroutine runs on this manager; callers poll
        /// GetPercent and IsFinished or yield on the returned object.
        /// </summary>
        public IxneLix.Common.Game.ILoadingProgress LoadScene(string sceneName, bool autoActive, SceneLoadContext context = null) {
            SceneLoader sceneLoader = new SceneLoader(sceneName, autoActive, context);
            StartCoroutine(WaitLoadScene(sceneLoader));
            return sceneLoader;
        }

        IEnumerator WaitLoadScene(SceneLoader sceneLoader) {
            yield return sceneLoader.Run();
        }
    }

    public class SceneLoader : CustomYieldInstruction, IxneLix.Common.Game.ILoadingProgress {
        /// <summary>
        /// Holds the last progress read below 0.9 and is not updated after that point, so it never
        /// reaches 1.
        /// </summary>
        private float _percent; //0.0f ~ 1.0f
        private bool _loadEnd;
        private AsyncOperation _async;

        private SceneLoadContext _context;
        private string _sceneName;
        private bool _autoActive;

        public SceneLoader(string sceneName, bool autoActive, SceneLoadContext context = null) {
            _percent = 0.0f;
            _autoActive = autoActive;
            _sceneName = sceneName;
            if (context != null) {
                _context = context;
            } else {
                _context = new SceneLoadContext();
            }
            _loadEnd = false;
        }

        public float GetPercent() {
            return _percent;
        }

        public bool IsFinished() {
            return _loadEnd;
        }

        public bool LoadEnd {
            get { return _loadEnd; }
        }

        public SceneLoadContext Context {
            get { return _context; }
        }

        /// <summary>
        /// Lets callers yield return the loader until Run completes.
        /// </summary>
        public override bool keepWaiting { get { return !_loadEnd; } }

        public IEnumerator Run() {
            // Current is cleared for the duration of the load, so code that reads it meanwhile
            // sees null.
            SceneLoadContext.SetCurrent(null);
            _async = SceneManager.LoadSceneAsync(_sceneName);
            // While activation is held back, Unity stops reported progress at 0.9, and that is
            // what ends the loop below.
            _async.allowSceneActivation = false;
            while (_async.progress < 0.9f) {
                _percent = _async.progress;
                // Progress is sampled every half second, so _percent can lag the real value by up
                // to that long.
                yield return new WaitForSeconds(0.5f);
            }
            // The context becomes current before activation, so the new scene's scripts can read
            // it through SceneLoadContext.Current.
            SceneLoadContext.SetCurrent(_context);
            if (_autoActive) {
                _async.allowSceneActivation = true;
                while (_async.isDone == false) {
                    yield return new WaitForSeconds(0.5f);
                }
            }
            // Without auto activation, this is set while the scene is loaded but still inactive,
            // and Active must then be called to show it.
            _loadEnd = true;
        }

        /// <summary>
        /// Needs Run to have started first, because _async is assigned there.
        /// </summary>
        public void Active() {
            _async.allowSceneActivation = true;
        }
    }

    /// <summary>
    /// 用于在场景加载过程中传递一些参数
    /// </summary>
    public class SceneLoadContext {
        interface IKeyValuePair<TKey> {
            bool HasKey(TKey key);
        }
        class KeyValuePair<TKey, TValue> : IKeyValuePair<TKey> {
            private Dictionary<TKey, TValue> _params;

            public KeyValuePair() {
                _params = new Dictionary<TKey, TValue>();
            }

            public TValue Get(TKey key) {
                TValue ret = default(TValue);
                if (_params.TryGetValue(key, out ret)) {
                    return ret;
                }
                return ret;
            }

            /// <summary>
            /// Removing before adding turns Set into an overwrite instead of a duplicate-key
            /// exception.
            /// </summary>
            public void Set(TKey key, TValue val) {
                if (_params.ContainsKey(key)) {
                    _params.Remove(key);
                }
                _params.Add(key, val);
            }

            public bool HasKey(TKey key) {
                return _params.ContainsKey(key);
            }
        }

        private static SceneLoadContext _s_CurrentContext;
        private Dictionary<System.Type, System.Object> _pairs;

        public SceneLoadContext() {
            _pairs = new Dictionary<System.Type, System.Object>();
        }

        public static SceneLoadContext Current {
            get { return _s_CurrentContext; }
        }

        public static void SetCurrent(SceneLoadContext context) {
            _s_CurrentContext = context;
        }

        /// <summary>
        /// Values are stored per closed KeyValuePair&lt;TKey,TValue&gt; type.
        /// Set&lt;string,int&gt;("level", 3) and Get&lt;string,int&gt;("level") share one store,
        /// but Get&lt;string,long&gt;("level") looks in a different store and finds nothing. Set
        /// returns this so calls can be chained.
        /// </summary>
        public SceneLoadContext Set<TKey, TValue>(TKey key, TValue val) {
            var p = GetPair<KeyValuePair<TKey, TValue>>();
            p.Set(key, val);
            return this;
        }

        /// <summary>
        /// defaultVal is returned whenever the key is not stored for this type pair.
        /// </summary>
        public TValue Get<TKey, TValue>(TKey key, TValue defaultVal = default(TValue)) {
            var p = GetPair<KeyValuePair<TKey, TValue>>(false);
            if (p != null && p.HasKey(key)) {
                return p.Get(key);
            }
            return defaultVal;
        }

        /// <summary>
        /// Always writes to toParam, using default(TValue) when the key is absent here, because
        /// GetPair creates the target store.
        /// </summary>
        public void CopyTo<TKey, TValue>(TKey key, SceneLoadContext toParam) {
            var val = Get<TKey, TValue>(key);
            var toPair = toParam.GetPair<KeyValuePair<TKey, TValue>>();
            if (toPair != null) {
                toPair.Set(key, val);
            }
        }

        /// <summary>
        /// Checks every store whose key type is TKey, whatever value type it holds.
        /// </summary>
        public bool HasKey<TKey>(TKey key) {
            foreach (var pair in _pairs) {
                var hasKeyPair = pair.Value as IKeyValuePair<TKey>;
                if (hasKeyPair != null && hasKeyPair.HasKey(key)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores are keyed by their own Type; with addIfNotExisted false, a missing store yields
        /// null instead of being created.
        /// </summary>
        private T GetPair<T>(bool addIfNotExisted = true) where T : class, new() {
            System.Object pair;
            if (_pairs.TryGetValue(typeof(T), out pair)) {
                return (T)pair;
            }
            if (!addIfNotExisted) {
                return null;
            }
            pair = new T();
            _pairs.Add(typeof(T), pair);
            return (T)pair;
        }
    }
}
