/*
 * Exposes EntityManagerToLua's static calls to Lua scripts as one global library: the user's entity id, the
 * user's auto-move to a point (EntityManagerToLua.AutoMove(mapId, x, y, z, range, onArrived)) and SetPosition. Each callback checks
 * the argument count, returns its pushed result count and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class EntityManagerToLuaWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("EntityManagerToLua");
		L.RegFunction("GetUserEntityID", new LuaCSFunction(GetUserEntityID));
		L.RegFunction("AutoMove", new LuaCSFunction(AutoMove));
		L.RegFunction("SetPosition", new LuaCSFunction(SetPosition));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUserEntityID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			int entityID;
			EntityManagerToLua.GetUserEntityID(out entityID);
			LuaDLL.lua_pushinteger(L, entityID);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AutoMove(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			int mapID = (int)LuaDLL.luaL_checknumber(L, 1);
			float x = (float)LuaDLL.luaL_checknumber(L, 2);
			float y = (float)LuaDLL.luaL_checknumber(L, 3);
			float z = (float)LuaDLL.luaL_checknumber(L, 4);
			float targetRange = (float)LuaDLL.luaL_checknumber(L, 5);
			LuaFunction func = ToLua.CheckLuaFunction(L, 6);
			EntityManagerToLua.AutoMove(mapID, x, y, z, targetRange, func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPosition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			int id = (int)LuaDLL.luaL_checknumber(L, 1);
			float x = (float)LuaDLL.luaL_checknumber(L, 2);
			float y = (float)LuaDLL.luaL_checknumber(L, 3);
			float z = (float)LuaDLL.luaL_checknumber(L, 4);
			EntityManagerToLua.SetPosition(id, x, y, z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
