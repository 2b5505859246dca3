// Stand-in for ToLua's LuaFileUtils: reads Lua files by module name ("Logic/Game", "Logic.Game" or "Logic/Game.lua")
// from the search paths (folders), or, with beZip, from the AssetBundles added per folder ("lua" for the root,
// "lua_logic" for Logic/...). A game subclass sets itself as the instance.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Module names become slash paths ending in .lua, with dots turned into slashes unless the
    /// path is rooted; "Logic.Game" gives "Logic/Game.lua". Folders are searched in the order they
    /// were added and the first match wins. In zip mode that name, lowercased, loads
    /// "game.lua.bytes" from bundle "lua_logic". A missing bundle, asset or file gives null.
    /// </summary>
    public class LuaFileUtils
    {
        protected static LuaFileUtils instance = null;

        public static LuaFileUtils Instance
        {
            get
            {
                if (instance == null) instance = new LuaFileUtils();
                return instance;
            }
        }

        public bool beZip = false;
        protected List<string> searchPaths = new List<string>();
        protected Dictionary<string, AssetBundle> zipMap = new Dictionary<string, AssetBundle>();

        public void AddSearchPath(string path)
        {
            path = path.Replace('\\', '/').TrimEnd('/');
            if (!searchPaths.Contains(path)) searchPaths.Add(path);
        }

        public void AddSearchBundle(string name, AssetBundle bundle)
        {
            zipMap[name] = bundle;
        }

        public string FindFile(string fileName)
        {
            fileName = Normalize(fileName);
            if (Path.IsPathRooted(fileName)) return File.Exists(fileName) ? fileName : null;
            foreach (string dir in searchPaths)
            {
                string path = dir + "/" + fileName;
                if (File.Exists(path)) return path;
            }
            return null;
        }

        public virtual byte[] ReadFile(string fileName)
        {
            if (!beZip)
            {
                string path = FindFile(fileName);
                return path != null ? File.ReadAllBytes(path) : null;
            }
            fileName = Normalize(fileName).ToLower();
            int slash = fileName.LastIndexOf('/');
            string bundleName = slash < 0 ? "lua" : "lua_" + fileName.Substring(0, slash).Replace('/', '_');
            if (!zipMap.TryGetValue(bundleName, out AssetBundle bundle)) return null;
            TextAsset text = bundle.LoadAsset<TextAsset>(fileName.Substring(slash + 1) + ".bytes");
            return text != null ? text.bytes : null;
        }

        static string Normalize(string fileName)
        {
            fileName = fileName.Replace('\\', '/');
            if (fileName.EndsWith(".lua")) fileName = fileName.Substring(0, fileName.Length - 4);
            if (!Path.IsPathRooted(fileName)) fileName = fileName.Replace('.', '/');
            return fileName + ".lua";
        }
    }
}
