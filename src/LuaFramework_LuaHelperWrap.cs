/*
 * Exposes LuaHelper to Lua scripts as one static library in the LuaFramework module, so a script reaches the managers
 * it calls through it: LuaFramework.LuaHelper.GetPanelManager(), GetResManager(), GetNetManager(), GetBuildingManager().
 * Each callback takes no arguments, pushes the manager (nil when the facade has none) and turns exceptions into Lua
 * errors.
 */
using System;
using LuaInterface;
using LuaFramework;

public class LuaFramework_LuaHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("LuaHelper");
		L.RegFunction("GetPanelManager", new LuaCSFunction(GetPanelManager));
		L.RegFunction("GetResManager", new LuaCSFunction(GetResManager));
		L.RegFunction("GetNetManager", new LuaCSFunction(GetNetManager));
		L.RegFunction("GetBuildingManager", new LuaCSFunction(GetBuildingManager));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPanelManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, LuaHelper.GetPanelManager());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetResManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, LuaHelper.GetResManager());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNetManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, LuaHelper.GetNetManager());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBuildingManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, LuaHelper.GetBuildingManager());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
