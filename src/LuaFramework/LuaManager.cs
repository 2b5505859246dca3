/*
 * Runs the game's Lua scripts. InitStart makes the LuaState with a LuaLoader as its file reader,
 * points it at the scripts (the Lua bundles under Util.DataPath in bundle mode, else the folder
 * AppConst.FrameworkRoot/Lua), binds the C# classes Lua reaches and starts it. RequireFile loads a
 * module; CallFunction calls a function by its dotted name ("module.func") and returns its results,
 * or null when there is no such function or Lua has not been started.
 */
using System.IO;
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    public class LuaManager : Manager
    {
        private LuaState lua;
        private LuaLoader loader;

        public void InitStart()
        {
            // Lua is read the way the other resources are: from bundles only in bundle mode.
            AppConst.LuaBundleMode = ResourcesSetting.LoaderType == ELoaderType.LoaderType_AssetBundle;
            loader = new LuaLoader();
            lua = new LuaState();
            InitLuaPath();
            LuaBinder.Bind(lua);
            lua.Start();
        }

        void InitLuaPath()
        {
            if (!loader.beZip)
            {
                lua.AddSearchPath(AppConst.FrameworkRoot + "/Lua");
                return;
            }
            string dir = Util.DataPath + "lua/";
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir, "*" + ResourcesSetting.BundleExtensions))
            {
                loader.AddBundle("lua/" + Path.GetFileName(file).Replace(ResourcesSetting.BundleExtensions, string.Empty));
            }
        }

        public void RequireFile(string filename)
        {
            lua.Require(filename);
        }

        public object[] CallFunction(string funcName, params object[] args)
        {
            if (lua == null) return null;
            LuaFunction func = lua.GetFunction(funcName);
            if (func == null) return null;
            object[] result = func.Call(args);
            func.Dispose();
            return result;
        }

        public void LuaGC()
        {
            if (lua != null) lua.LuaGC(LuaGCOptions.LUA_GCCOLLECT);
        }

        public void Close()
        {
            if (lua != null) lua.Dispose();
            lua = null;
            loader = null;
        }
    }
}
