/*
 * Lets Lua load asset bundles and the prefabs in them. A bundle is read once from Util.DataPath
 * (lower-case name plus the bundle extension) and kept until Initialize starts afresh; LoadPrefab
 * hands the loaded objects, in the order of the names asked for, to the Lua callback.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    public class ResourceManager : Manager
    {
        private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        public void Initialize()
        {
            foreach (AssetBundle bundle in bundles.Values)
            {
                if (bundle != null) bundle.Unload(false);
            }
            bundles.Clear();
        }

        public AssetBundle LoadAssetBundle(string abname)
        {
            abname = abname.ToLower();
            AssetBundle bundle;
            if (!bundles.TryGetValue(abname, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(Util.DataPath + abname + ResourcesSetting.BundleExtensions);
                bundles[abname] = bundle;
            }
            return bundle;
        }

        public void LoadPrefab(string abName, string[] assetNames, LuaFunction func)
        {
            AssetBundle bundle = LoadAssetBundle(abName);
            object[] prefabs = new object[assetNames.Length];
            for (int i = 0; i < assetNames.Length; i++)
            {
                prefabs[i] = bundle != null ? bundle.LoadAsset<GameObject>(assetNames[i]) : null;
            }
            if (func != null)
            {
                func.Call(prefabs);
                func.Dispose();
            }
        }
    }
}
