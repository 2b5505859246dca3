/*
 * Registers the resource manager as a Lua class derived from Manager, so scripts can call
 * initialization, prefab loading and asset bundle loading on an instance. Every method except
 * equality takes the instance as argument 1, as with a colon call such as mgr:LoadPrefab(...).
 * Each callback returns its pushed result count and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class LuaFramework_ResourceManagerWrap
{
	public static void Register(LuaState L)
	{
		// Naming Manager as the base lets Lua reach the inherited members through the registered
		// base class.
		L.BeginClass(typeof(LuaFramework.ResourceManager), typeof(Manager), null);
		L.RegFunction("Initialize", new LuaCSFunction(Initialize));
		L.RegFunction("LoadPrefab", new LuaCSFunction(LoadPrefab));
		L.RegFunction("LoadAssetBundle", new LuaCSFunction(LoadAssetBundle));
		// Binding __eq makes == in Lua use Unity object equality instead of userdata identity.
		L.RegFunction("__eq", new LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Initialize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Argument 1 is the instance itself, so the count of one covers only self.
			LuaFramework.ResourceManager resourceManager = (LuaFramework.ResourceManager)ToLua.CheckObject<LuaFramework.ResourceManager>(L, 1);
			resourceManager.Initialize();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadPrefab(IntPtr L)
	{
		try
		{
			// Four arguments, counting self: the key, a string array and a Lua callback.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.ResourceManager resourceManager = (LuaFramework.ResourceManager)ToLua.CheckObject<LuaFramework.ResourceManager>(L, 1);
			string key = ToLua.CheckString(L, 2);
			string[] array = ToLua.CheckStringArray(L, 3);
			// The Lua function is passed on as the callback; the call itself pushes nothing and
			// returns 0.
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			resourceManager.LoadPrefab(key, array, func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadAssetBundle(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.ResourceManager resourceManager = (LuaFramework.ResourceManager)ToLua.CheckObject<LuaFramework.ResourceManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			UnityEngine.AssetBundle assetBundle = resourceManager.LoadAssetBundle(name);
			ToLua.PushSealed<UnityEngine.AssetBundle>(L, assetBundle);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check, so a non-Unity value makes the cast throw, and that
			// surfaces as a Lua error.
			UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == applies, so a destroyed object compares equal to nil.
			bool b = left == right;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
