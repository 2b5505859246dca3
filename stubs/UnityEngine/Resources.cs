// Stand-in for the Unity engine: Resources reading the project's Assets/Resources folder - text files as TextAsset,
// view files (*.prefab, see Views.cs) as GameObjects, art as blank placeholders - and AssetBundle over a folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity asset loading from folders on disk. Resources.Load takes a path without
    /// extension under the project's Resources folder and tries, in turn, a .prefab view, a text
    /// file, a blank art placeholder and a .asset file. It caches each hit by root, path and type.
    /// AssetBundle reads the same way from a folder, and the async requests finish on the frame
    /// after they are made.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }
        public string text
        {
            get
            {
                // drop a UTF-8 byte order mark, as the engine does
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public byte[] bytes => m_Bytes;
        public long dataSize => m_Bytes.Length;
        public override string ToString() => text;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        readonly int m_Frame = Time.frameCount;
        /// <summary>
        /// Unity loads in the background, but here the asset is already loaded when the request is
        /// made, and it counts as done only once Time.frameCount passes the creating frame.
        /// </summary>
        internal ResourceRequest(Object asset) : base(null) { m_Asset = asset; m_IsDone = () => Time.frameCount > m_Frame; }
        public Object asset => m_Asset;
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".lua", ".html", ".htm", ".yaml", ".fnt", ".md", ".pb", ".dat", ".map", ".status", ".nav" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        internal static void Reset() { s_Cache.Clear(); s_Assets.Clear(); }

        /// <summary>The object of that name and type held by an asset's serialized fields (a sub-asset, e.g. a graph's node).</summary>
        static Object FindSubAsset(object owner, string name, Type type, int depth)
        {
            if (owner == null || depth > 4) return null;
            foreach (var f in Serializer.SerializedFields(owner.GetType()))
            {
                var v = f.GetValue(owner);
                foreach (var x in v is IList list ? list.Cast<object>() : new[] { v })
                {
                    if (x is Object o && o.name == name && type.IsInstanceOfType(o)) return o;
                    if (x == null || x is string || x.GetType().IsPrimitive || x is Object && !(x is ScriptableObject)) continue;
                    var found = FindSubAsset(x, name, type, depth + 1);
                    if (found != null) return found;
                }
            }
            return null;
        }

        internal static string Root => Path.Combine(Application.dataPath, "Resources");

        /// <summary>The file under the folder for a path given without extension (null if none).</summary>
        internal static string FindFile(string root, string path, Func<string, bool> accept)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').TrimStart('/');
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (f.EndsWith(".meta")) continue;
                var fn = Path.GetFileName(f);
                if ((Path.GetFileNameWithoutExtension(fn) == name || fn == name) && accept(Path.GetExtension(fn).ToLowerInvariant())) return f;
            }
            return null;
        }

        internal static bool IsArt(Type t) => typeof(Texture).IsAssignableFrom(t) || typeof(Sprite).IsAssignableFrom(t) || typeof(AudioClip).IsAssignableFrom(t)
            || typeof(Material).IsAssignableFrom(t) || typeof(Font).IsAssignableFrom(t) || typeof(Shader).IsAssignableFrom(t) || typeof(Mesh).IsAssignableFrom(t)
            || typeof(AnimationClip).IsAssignableFrom(t) || typeof(RuntimeAnimatorController).IsAssignableFrom(t);

        /// <summary>Loads from a folder laid out like Assets/Resources (also used by AssetBundle).</summary>
        internal static Object LoadFrom(string root, string path, Type type)
        {
            if (path == null) return null;
            int sub = path.IndexOf('#');
            if (sub > 0) return FindSubAsset(LoadFrom(root, path.Substring(0, sub), typeof(ScriptableObject)), path.Substring(sub + 1), type, 0);
            string key = root + "|" + path + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out var cached) && cached) return cached;
            Object result = null;
            bool wantsView = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string view = wantsView ? FindFile(root, path, e => e == ".prefab") : null;
            if (view != null)
            {
                var go = Views.Load(view, Path.GetFileName(path));
                result = type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            else if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string f = FindFile(root, path, e => TextExtensions.Contains(e) || e == "");
                if (f != null) result = new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f));
            }
            // Art types come back as blank placeholders, while Unity loads the real texture, sound
            // or mesh from the file.
            if (result == null && IsArt(type)) result = Placeholders.Create(type, Path.GetFileName(path));
            if (result == null && (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)))
            {
                // one object per asset file, whatever type it is asked for as
                string f = FindFile(root, path, e => e == ".asset");
                if (f != null && !s_Assets.TryGetValue(f, out result)) s_Assets[f] = result = Views.LoadScriptable(f, type == typeof(Object) ? typeof(ScriptableObject) : type);
                if (result != null && !type.IsInstanceOfType(result)) result = null;
            }
            if (result != null) s_Cache[key] = result;
            return result;
        }

        public static Object Load(string path) => LoadFrom(Root, path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)LoadFrom(Root, path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance) => LoadFrom(Root, path, systemTypeInstance);
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Load(path, type));
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => LoadFrom(Root, Path.ChangeExtension(f.Substring(Root.Length + 1), null).Replace('\\', '/'), type))
                .Where(o => o != null).ToArray();
        }
        /// <summary>
        /// Empty body: Unity frees the asset's memory, but here nothing is released.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(() => true);
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindObjects(type, true).ToArray();
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindObjects(typeof(T), true).Cast<T>().ToArray();
        /// <summary>
        /// Gives a blank placeholder named by the path, while Unity returns the engine's built-in
        /// asset.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object => (T)Placeholders.Create(typeof(T), path);
    }

    /// <summary>Blank art: the renderer is not rebuilt, so an art asset is an empty object of its type with a name.</summary>
    internal static class Placeholders
    {
        internal static Object Create(Type type, string name)
        {
            Object o;
            if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(4, 4);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (type == typeof(AudioClip)) o = AudioClip.Create(name, 44100, 1, 44100, false);
            else if (type.IsAbstract) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public enum AssetBundleLoadResult { Success = 0, Cancelled = 1, NotMatchingCrc = 2, FailedCache = 3, NotValidAssetBundle = 4, NoSerializedData = 5, NotCompatible = 6, AlreadyLoaded = 7, FailedRead = 8, FailedDecompression = 9, FailedWrite = 10, FailedDeleteRecompressionTarget = 11, RecompressionTargetIsLoaded = 12, RecompressionTargetExistsButNotArchive = 13 }

    /// <summary>A bundle is a folder laid out like Assets/Resources (path without extension), or a file whose
    /// name stands for one asset.</summary>
    public class AssetBundle : Object
    {
        internal string m_Root;
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        public bool isStreamedSceneAssetBundle => false;
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path) && !Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var b = new AssetBundle { m_Root = Directory.Exists(path) ? path : Path.GetDirectoryName(path), name = Path.GetFileName(path) };
            s_Loaded.Add(b);
            return b;
        }
        /// <summary>
        /// The crc and offset are ignored, while Unity rejects a bundle whose CRC does not match
        /// and reads from the offset.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path);
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset) => LoadFromFile(path);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(LoadFromFile(path));
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) => LoadFromFileAsync(path);
        /// <summary>
        /// Always null, while Unity builds a bundle from the given bytes.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) => null;
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest(null);
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => s_Loaded.ToArray();
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Resources.LoadFrom(m_Root, Path.ChangeExtension(name, null), type);
        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(LoadAsset(name));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest(LoadAsset<T>(name));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));
        /// <summary>
        /// Always empty, while Unity returns every asset in the bundle.
        /// </summary>
        public Object[] LoadAllAssets() => new Object[0];
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public Object[] LoadAllAssets(Type type) => new Object[0];
        public AssetBundleRequest LoadAllAssetsAsync() => new AssetBundleRequest(null);
        public bool Contains(string name) => Resources.FindFile(m_Root, Path.ChangeExtension(name, null), e => true) != null;
        public string[] GetAllAssetNames() => Directory.Exists(m_Root) ? Directory.GetFiles(m_Root, "*", SearchOption.AllDirectories).Select(f => f.Substring(m_Root.Length + 1)).ToArray() : new string[0];
        public string[] GetAllScenePaths() => new string[0];
        public void Unload(bool unloadAllLoadedObjects) { s_Loaded.Remove(this); m_Destroyed = true; }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in s_Loaded.ToArray()) b.Unload(unloadAllObjects); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly int m_Frame = Time.frameCount;
        internal AssetBundleCreateRequest(AssetBundle b) : base(null) { assetBundle = b; m_IsDone = () => Time.frameCount > m_Frame; }
        public AssetBundle assetBundle { get; }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest(Object asset) : base(asset) { }
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        public string[] GetAllAssetBundles() => m_Dependencies.Keys.ToArray();
        public string[] GetAllAssetBundlesWithVariant() => new string[0];
        public string[] GetAllDependencies(string assetBundleName) => m_Dependencies.TryGetValue(assetBundleName, out var d) ? d : new string[0];
        /// <summary>
        /// Gives the same list as GetAllDependencies, while Unity gives only the direct
        /// dependencies.
        /// </summary>
        public string[] GetDirectDependencies(string assetBundleName) => GetAllDependencies(assetBundleName);
        public Hash128 GetAssetBundleHash(string assetBundleName) => new Hash128();
    }

    public struct Hash128
    {
        /// <summary>
        /// Every hash prints the same fixed text, and Parse ignores its string, while Unity parses
        /// a hexadecimal hash.
        /// </summary>
        public override string ToString() => "00000000000000000000000000000000";
        public static Hash128 Parse(string hashString) => new Hash128();
    }
}
