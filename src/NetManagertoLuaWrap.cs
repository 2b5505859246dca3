/*
 * Registers the network manager as a Lua class derived from Manager, with the calls scripts make on the instance that
 * LuaHelper.GetNetManager() gives: message handlers and sends, timers, entities, the language and the level's data.
 * Every method takes the instance as argument 1 (net:Vp_TimerIn(...)); byte buffers come as Lua strings. Each
 * callback returns its pushed result count and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class NetManagertoLuaWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NetManagertoLua), typeof(Manager), null);
		L.RegFunction("Register", new LuaCSFunction(Register));
		L.RegFunction("SendEmty", new LuaCSFunction(SendEmty));
		L.RegFunction("SendFromLua", new LuaCSFunction(SendFromLua));
		L.RegFunction("Vp_TimerIn", new LuaCSFunction(Vp_TimerIn));
		L.RegFunction("Vp_TimerCalcel", new LuaCSFunction(Vp_TimerCalcel));
		L.RegFunction("AddItemEntity", new LuaCSFunction(AddItemEntity));
		L.RegFunction("AddRoleEntity", new LuaCSFunction(AddRoleEntity));
		L.RegFunction("SetEntityPosition", new LuaCSFunction(SetEntityPosition));
		L.RegFunction("SetCurrentLanguage", new LuaCSFunction(SetCurrentLanguage));
		L.RegFunction("SetPBLevelSettingData", new LuaCSFunction(SetPBLevelSettingData));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Register(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int msgId = (int)LuaDLL.luaL_checknumber(L, 2);
			LuaFunction callback = ToLua.CheckLuaFunction(L, 3);
			net.Register(msgId, callback);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendEmty(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int msgId = (int)LuaDLL.luaL_checknumber(L, 2);
			net.SendEmty(msgId);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendFromLua(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int msgId = (int)LuaDLL.luaL_checknumber(L, 2);
			LuaByteBuffer luabyte = new LuaByteBuffer(ToLua.CheckByteBuffer(L, 3));
			net.SendFromLua(msgId, luabyte);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Vp_TimerIn(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			float timeout = (float)LuaDLL.luaL_checknumber(L, 2);
			LuaFunction fun = ToLua.CheckLuaFunction(L, 3);
			int index = net.Vp_TimerIn(timeout, fun);
			LuaDLL.lua_pushinteger(L, index);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Vp_TimerCalcel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int index = (int)LuaDLL.luaL_checknumber(L, 2);
			net.Vp_TimerCalcel(index);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddItemEntity(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int entityId = (int)LuaDLL.luaL_checknumber(L, 2);
			int templateId = (int)LuaDLL.luaL_checknumber(L, 3);
			float x = (float)LuaDLL.luaL_checknumber(L, 4);
			float y = (float)LuaDLL.luaL_checknumber(L, 5);
			float z = (float)LuaDLL.luaL_checknumber(L, 6);
			net.AddItemEntity(entityId, templateId, x, y, z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddRoleEntity(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			LuaByteBuffer luabyte = new LuaByteBuffer(ToLua.CheckByteBuffer(L, 2));
			float angle = (float)LuaDLL.luaL_checknumber(L, 3);
			float x = (float)LuaDLL.luaL_checknumber(L, 4);
			float y = (float)LuaDLL.luaL_checknumber(L, 5);
			float z = (float)LuaDLL.luaL_checknumber(L, 6);
			net.AddRoleEntity(luabyte, angle, x, y, z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEntityPosition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int entityId = (int)LuaDLL.luaL_checknumber(L, 2);
			float x = (float)LuaDLL.luaL_checknumber(L, 3);
			float y = (float)LuaDLL.luaL_checknumber(L, 4);
			float z = (float)LuaDLL.luaL_checknumber(L, 5);
			net.SetEntityPosition(entityId, x, y, z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCurrentLanguage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string language = ToLua.CheckString(L, 2);
			bool b = net.SetCurrentLanguage(language);
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPBLevelSettingData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			LuaByteBuffer luabyte = new LuaByteBuffer(ToLua.CheckByteBuffer(L, 2));
			net.SetPBLevelSettingData(luabyte);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
