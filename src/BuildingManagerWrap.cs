/*
 * Registers the building manager as a Lua class derived from Manager, with the calls that exist for Lua's panels
 * alone, on the instance that LuaHelper.GetBuildingManager() gives: the edit mode's choice of an appearance
 * (SetAppearance(index) returns isLock, money, name, first, enough) and its confirmation, and the construction's skip.
 * Each callback returns its pushed result count and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class BuildingManagerWrap
{
	/// <summary>
	/// BeginClass opens BuildingManager's Lua table with Manager as its base type, the RegFunction
	/// calls fill it, and EndClass closes it, so every method must be registered between those two
	/// calls.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(BuildingManager), typeof(Manager), null);
		L.RegFunction("SetAppearance", new LuaCSFunction(SetAppearance));
		L.RegFunction("ConfirmAppearance", new LuaCSFunction(ConfirmAppearance));
		L.RegFunction("PavingRoad", new LuaCSFunction(PavingRoad));
		L.RegFunction("SkipBuildingConstruct", new LuaCSFunction(SkipBuildingConstruct));
		L.RegFunction("SkipBuildingConstructWithTaskId", new LuaCSFunction(SkipBuildingConstructWithTaskId));
		// Routes Lua's tostring() on the object through ToLua's generic conversion, since
		// BuildingManager adds no text of its own here.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAppearance(IntPtr L)
	{
		try
		{
			// The count includes the instance, so Lua calls this as manager:SetAppearance(index),
			// with the colon supplying argument 1.
			ToLua.CheckArgsCount(L, 2);
			BuildingManager buildingManager = (BuildingManager)ToLua.CheckObject<BuildingManager>(L, 1);
			// luaL_checknumber raises a Lua error for a non-number; the cast truncates toward
			// zero, so an index of 2.7 becomes 2.
			int index = (int)LuaDLL.luaL_checknumber(L, 2);
			bool isLock;
			int money;
			string name;
			bool first;
			bool enough;
			buildingManager.SetAppearance(index, out isLock, out money, out name, out first, out enough);
			LuaDLL.lua_pushboolean(L, isLock);
			LuaDLL.lua_pushinteger(L, money);
			LuaDLL.lua_pushstring(L, name);
			LuaDLL.lua_pushboolean(L, first);
			LuaDLL.lua_pushboolean(L, enough);
			// This count must equal the number of pushes above; adding an out value means one more
			// push and a larger count.
			return 5;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ConfirmAppearance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			BuildingManager buildingManager = (BuildingManager)ToLua.CheckObject<BuildingManager>(L, 1);
			buildingManager.ConfirmAppearance();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PavingRoad(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			BuildingManager buildingManager = (BuildingManager)ToLua.CheckObject<BuildingManager>(L, 1);
			// Argument 2 must be a List<Road> object known to ToLua; anything else makes
			// CheckObject raise a Lua error before PavingRoad runs.
			System.Collections.Generic.List<IxneLix.Match3.Road> roads = (System.Collections.Generic.List<IxneLix.Match3.Road>)ToLua.CheckObject<System.Collections.Generic.List<IxneLix.Match3.Road>>(L, 2);
			buildingManager.PavingRoad(roads);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SkipBuildingConstruct(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			BuildingManager buildingManager = (BuildingManager)ToLua.CheckObject<BuildingManager>(L, 1);
			// Truncated like the appearance index and passed on as it stands, so any range check
			// is left to BuildingManager.
			int buildingId = (int)LuaDLL.luaL_checknumber(L, 2);
			buildingManager.SkipBuildingConstruct(buildingId);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SkipBuildingConstructWithTaskId(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			BuildingManager buildingManager = (BuildingManager)ToLua.CheckObject<BuildingManager>(L, 1);
			int taskid = (int)LuaDLL.luaL_checknumber(L, 2);
			// Same shape as SkipBuildingConstruct, but the number names a task rather than a
			// building; neither pushes a result to Lua.
			buildingManager.SkipBuildingConstructWithTaskId(taskid);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
