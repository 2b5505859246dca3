/*
 * Extends ToLua's LuaFileUtils so that Lua code can be read from AssetBundles. The constructor
 * makes this object the static instance and sets bundle mode from AppConst.LuaBundleMode.
 * AddBundle loads one bundle file from Util.DataPath and registers it as a search bundle, and
 * ReadFile defers entirely to the base reader.
 */
using UnityEngine;
using System.IO;
using LuaInterface;

namespace LuaFramework
{
    public class LuaLoader : LuaFileUtils
    {
        ResourceManager m_resMgr = null;
        private ResourceManager resMgr
        {
            get
            {
                if (m_resMgr == null)
                {
                    // The manager is fetched from AppFacade on first use and then cached.
                    m_resMgr = AppFacade.Instance.ResManager;
                }
                return m_resMgr;
            }
        }

        public LuaLoader()
        {
            instance = this;

            beZip = AppConst.LuaBundleMode;
        }

        public void AddBundle(string bundleName)
        {
            string bundlePath = Util.DataPath + bundleName.ToLower() + ResourcesSetting.BundleExtensions;
            if (File.Exists(bundlePath))
            {
                AssetBundle bundle = AssetBundle.LoadFromFile(bundlePath);
                if (bundle != null)
                {
                    // Example: "lua/lua_common" loads Util.DataPath + "lua/lua_common" plus the
                    // bundle extension and is registered under "lua_common". If the file is
                    // missing or fails to load, nothing is registered.
                    bundleName = bundleName.Replace("lua/", string.Empty).Replace(ResourcesSetting.BundleExtensions, string.Empty);
                    AddSearchBundle(bundleName.ToLower(), bundle);
                }
            }
        }

        public override byte[] ReadFile(string fileName)
        {
            return base.ReadFile(fileName);
        }
    }
}
