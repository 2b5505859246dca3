/*
 * Exposes the static player-data operations to Lua scripts as one global library, with one
 * callback per operation. Each callback checks the argument count, reads arguments from the Lua
 * stack by position and converts them to C# types. It then calls the matching static method and
 * pushes any result back. It returns how many values it pushed, and any C# exception becomes a Lua
 * error instead of crossing back into native code.
 */
using System;
using LuaInterface;
using LuaFramework;

public class LuaFramework_PlayerDataProxyWrap
{
	/// <summary>
	/// Must run once against the Lua state before any script calls PlayerDataProxy functions, or
	/// those names are undefined in Lua.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Every RegFunction between BeginStaticLibs and EndStaticLibs goes into the same static
		// table, so new functions must be registered before EndStaticLibs.
		L.BeginStaticLibs("PlayerDataProxy");
		L.RegFunction("AddGold", new LuaCSFunction(AddGold));
		L.RegFunction("AddDye", new LuaCSFunction(AddDye));
		L.RegFunction("AddStar", new LuaCSFunction(AddStar));
		L.RegFunction("PowerInfinite", new LuaCSFunction(PowerInfinite));
		L.RegFunction("AddPower", new LuaCSFunction(AddPower));
		L.RegFunction("JudgeGold", new LuaCSFunction(JudgeGold));
		L.RegFunction("JudgeDye", new LuaCSFunction(JudgeDye));
		L.RegFunction("JudgeStar", new LuaCSFunction(JudgeStar));
		L.RegFunction("JudgePower", new LuaCSFunction(JudgePower));
		L.RegFunction("GetCharacterDatas", new LuaCSFunction(GetCharacterDatas));
		L.RegFunction("GetCharacterPivotalDatas", new LuaCSFunction(GetCharacterPivotalDatas));
		L.RegFunction("GetNewCharacter", new LuaCSFunction(GetNewCharacter));
		L.RegFunction("HasNewCharacter", new LuaCSFunction(HasNewCharacter));
		L.RegFunction("IsNewTownHall", new LuaCSFunction(IsNewTownHall));
		L.RegFunction("JudgeCharacterState", new LuaCSFunction(JudgeCharacterState));
		L.RegFunction("JudgeCharacterPivotalState", new LuaCSFunction(JudgeCharacterPivotalState));
		L.RegFunction("ChangeCharacterState", new LuaCSFunction(ChangeCharacterState));
		L.RegFunction("ChangePivotalState", new LuaCSFunction(ChangePivotalState));
		L.RegFunction("GetPermitDatas", new LuaCSFunction(GetPermitDatas));
		L.RegFunction("GetPermitData", new LuaCSFunction(GetPermitData));
		L.RegFunction("AddPermitData", new LuaCSFunction(AddPermitData));
		L.EndStaticLibs();
	}

	/// <summary>
	/// The attribute lets native Lua code call this static method, which ahead-of-time Unity builds
	/// need for every callback.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGold(IntPtr L)
	{
		try
		{
			// Exactly one argument is accepted; calling with zero or two raises a Lua error before
			// any currency changes.
			ToLua.CheckArgsCount(L, 1);
			// Lua numbers arrive as double and the cast truncates toward zero, so 2.9 adds 2 and
			// -1.5 passes -1.
			int num = (int)LuaDLL.luaL_checknumber(L, 1);
			PlayerDataProxy.AddGold(num);
			// Returning 0 tells Lua that no results were pushed, so the call evaluates to nothing
			// in script.
			return 0;
		}
		catch (Exception e)
		{
			// toluaL_exception turns the exception into a Lua error, and its return value is
			// handed back as the result count.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddDye(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int num = (int)LuaDLL.luaL_checknumber(L, 1);
			PlayerDataProxy.AddDye(num);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddStar(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int num = (int)LuaDLL.luaL_checknumber(L, 1);
			PlayerDataProxy.AddStar(num);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PowerInfinite(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The argument must be a boolean; a number such as 1 is rejected, not read as true.
			bool num = LuaDLL.luaL_checkboolean(L, 1);
			PlayerDataProxy.PowerInfinite(num);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddPower(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int num = (int)LuaDLL.luaL_checknumber(L, 1);
			PlayerDataProxy.AddPower(num);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int JudgeGold(IntPtr L)
	{
		try
		{
			// The stack size selects the overload: one argument means the flag defaults to false,
			// two means the flag is read from argument 2, and any other count is an error.
			int num = LuaDLL.lua_gettop(L);
			int num3;
			if (num == 1)
			{
				// JudgeGold(100) behaves exactly like JudgeGold(100, false) from Lua.
				int num2 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool b = PlayerDataProxy.JudgeGold(num2, false);
				LuaDLL.lua_pushboolean(L, b);
				num3 = 1;
			}
			else
			{
				if (num != 2)
				{
					// luaL_throw raises the Lua error and does not return normally, so this return
					// only satisfies the compiler's flow rules.
					return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PlayerDataProxy.JudgeGold");
				}
				int num4 = (int)LuaDLL.luaL_checknumber(L, 1);
				// In the two-argument form the flag must be a real boolean.
				bool flag = LuaDLL.luaL_checkboolean(L, 2);
				bool b2 = PlayerDataProxy.JudgeGold(num4, flag);
				LuaDLL.lua_pushboolean(L, b2);
				num3 = 1;
			}
			return num3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int JudgeDye(IntPtr L)
	{
		try
		{
			// Same count-based dispatch as JudgeGold: one argument defaults the flag to false, two
			// read it from argument 2.
			int num = LuaDLL.lua_gettop(L);
			int num3;
			if (num == 1)
			{
				int num2 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool b = PlayerDataProxy.JudgeDye(num2, false);
				LuaDLL.lua_pushboolean(L, b);
				num3 = 1;
			}
			else
			{
				if (num != 2)
				{
					return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PlayerDataProxy.JudgeDye");
				}
				int num4 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool flag = LuaDLL.luaL_checkboolean(L, 2);
				bool b2 = PlayerDataProxy.JudgeDye(num4, flag);
				LuaDLL.lua_pushboolean(L, b2);
				num3 = 1;
			}
			return num3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int JudgeStar(IntPtr L)
	{
		try
		{
			// Same dispatch as the other Judge functions, so JudgeStar(n) equals JudgeStar(n,
			// false).
			int num = LuaDLL.lua_gettop(L);
			int num3;
			if (num == 1)
			{
				int num2 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool b = PlayerDataProxy.JudgeStar(num2, false);
				LuaDLL.lua_pushboolean(L, b);
				num3 = 1;
			}
			else
			{
				if (num != 2)
				{
					return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PlayerDataProxy.JudgeStar");
				}
				int num4 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool flag = LuaDLL.luaL_checkboolean(L, 2);
				bool b2 = PlayerDataProxy.JudgeStar(num4, flag);
				LuaDLL.lua_pushboolean(L, b2);
				num3 = 1;
			}
			return num3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int JudgePower(IntPtr L)
	{
		try
		{
			// Same dispatch as the other Judge functions: one or two arguments, anything else
			// raises a Lua error.
			int num = LuaDLL.lua_gettop(L);
			int num3;
			if (num == 1)
			{
				int num2 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool b = PlayerDataProxy.JudgePower(num2, false);
				LuaDLL.lua_pushboolean(L, b);
				num3 = 1;
			}
			else
			{
				if (num != 2)
				{
					return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PlayerDataProxy.JudgePower");
				}
				int num4 = (int)LuaDLL.luaL_checknumber(L, 1);
				bool flag = LuaDLL.luaL_checkboolean(L, 2);
				bool b2 = PlayerDataProxy.JudgePower(num4, flag);
				LuaDLL.lua_pushboolean(L, b2);
				num3 = 1;
			}
			return num3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCharacterDatas(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			int[] characterDatas = PlayerDataProxy.GetCharacterDatas();
			// The cast to Array picks ToLua's general array overload, so Lua receives the array
			// object and not a Lua table.
			ToLua.Push(L, (Array)characterDatas);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCharacterPivotalDatas(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int characterId = (int)LuaDLL.luaL_checknumber(L, 1);
			int[] characterPivotalDatas = PlayerDataProxy.GetCharacterPivotalDatas(characterId);
			// Same Array overload as GetCharacterDatas, so the result is the array object for the
			// given character id.
			ToLua.Push(L, (Array)characterPivotalDatas);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNewCharacter(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			int newCharacter = PlayerDataProxy.GetNewCharacter();
			// The id is pushed as a Lua integer, so scripts get a whole number with no fractional
			// part.
			LuaDLL.lua_pushinteger(L, newCharacter);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HasNewCharacter(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool b = PlayerDataProxy.HasNewCharacter();
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsNewTownHall(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool b = PlayerDataProxy.IsNewTownHall();
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int JudgeCharacterState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int characterId = (int)LuaDLL.luaL_checknumber(L, 1);
			bool b = PlayerDataProxy.JudgeCharacterState(characterId);
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int JudgeCharacterPivotalState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int characterId = (int)LuaDLL.luaL_checknumber(L, 1);
			int num = PlayerDataProxy.JudgeCharacterPivotalState(characterId);
			// The state is pushed as an integer, unlike JudgeCharacterState, which yields a
			// boolean.
			LuaDLL.lua_pushinteger(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChangeCharacterState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int num = (int)LuaDLL.luaL_checknumber(L, 1);
			PlayerDataProxy.ChangeCharacterState(num);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChangePivotalState(IntPtr L)
	{
		try
		{
			// The order is fixed: argument 1 is the pivotal id and argument 2 the new state, both
			// truncated to int.
			ToLua.CheckArgsCount(L, 2);
			int pivotalId = (int)LuaDLL.luaL_checknumber(L, 1);
			int num2 = (int)LuaDLL.luaL_checknumber(L, 2);
			PlayerDataProxy.ChangePivotalState(pivotalId, num2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPermitDatas(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// The whole list is handed to Lua as one userdata object, so scripts index it through
			// the List wrapper.
			System.Collections.Generic.List<IxneLix.Common.Config.PBPermitData> permitDatas = PlayerDataProxy.GetPermitDatas();
			ToLua.PushSealed<System.Collections.Generic.List<IxneLix.Common.Config.PBPermitData>>(L, permitDatas);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPermitData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int index = (int)LuaDLL.luaL_checknumber(L, 1);
			IxneLix.Common.Config.PBPermitData permitData = PlayerDataProxy.GetPermitData(index);
			// PushObject wraps the returned permit entry for Lua under its runtime type.
			ToLua.PushObject(L, permitData);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddPermitData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error if argument 1 is not a permit data object, so a wrong
			// type never reaches AddPermitData.
			IxneLix.Common.Config.PBPermitData permitData = (IxneLix.Common.Config.PBPermitData)ToLua.CheckObject<IxneLix.Common.Config.PBPermitData>(L, 1);
			PlayerDataProxy.AddPermitData(permitData);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
