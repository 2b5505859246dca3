/*
 * Exposes LuaFramework.Util's static helpers that exist for Lua scripts (no C# code calls them) as one static library
 * in the LuaFramework module: conversions, random numbers, time and its formats, md5 and file checks, paths, the
 * device, the app's ids, version and language, entity animations, music, and the object pools' objects
 * (LuaFramework.Util.GetObjByPoolName(name) ...). The generic helpers and those taking engine value types (Rect,
 * Vector3) can't be called from Lua and are left out. Out parameters come back as extra results; an overload is chosen
 * by the argument count and types. Each callback returns its pushed result count and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

/// <summary>
/// Every callback follows one pattern: it reads the arguments from the Lua stack by position
/// starting at 1, calls the matching LuaFramework.Util method, pushes its results and returns how
/// many it pushed. A wrong argument count or type raises a Lua error instead of reaching Util.
/// </summary>
public class LuaFramework_UtilWrap
{
	/// <summary>
	/// Runs inside the module the caller has open. Each string given to RegFunction is the name Lua
	/// scripts call, so renaming a string here renames the Lua function while the C# method keeps
	/// its name.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Opens the Util table. Everything up to EndStaticLibs is registered into it, so the two
		// calls must stay paired.
		L.BeginStaticLibs("Util");
		L.RegFunction("Int", new LuaCSFunction(Int));
		L.RegFunction("Float", new LuaCSFunction(Float));
		L.RegFunction("Long", new LuaCSFunction(Long));
		L.RegFunction("Random", new LuaCSFunction(Random));
		L.RegFunction("Uid", new LuaCSFunction(Uid));
		L.RegFunction("GetTime", new LuaCSFunction(GetTime));
		L.RegFunction("md5", new LuaCSFunction(md5));
		L.RegFunction("md5file", new LuaCSFunction(md5file));
		L.RegFunction("ComputeCRC32", new LuaCSFunction(ComputeCRC32));
		L.RegFunction("GetRelativePath", new LuaCSFunction(GetRelativePath));
		L.RegFunction("GetFileText", new LuaCSFunction(GetFileText));
		L.RegFunction("AppContentBundlePath", new LuaCSFunction(AppContentBundlePath));
		L.RegFunction("Log", new LuaCSFunction(Log));
		L.RegFunction("LogWarning", new LuaCSFunction(LogWarning));
		L.RegFunction("LogError", new LuaCSFunction(LogError));
		L.RegFunction("CopyToClipboard", new LuaCSFunction(CopyToClipboard));
		L.RegFunction("StartLoadServiceConf", new LuaCSFunction(StartLoadServiceConf));
		L.RegFunction("CheckAcountRight", new LuaCSFunction(CheckAcountRight));
		L.RegFunction("GetSecurityMd5String", new LuaCSFunction(GetSecurityMd5String));
		L.RegFunction("GetCurSceneID", new LuaCSFunction(GetCurSceneID));
		L.RegFunction("GetADID", new LuaCSFunction(GetADID));
		L.RegFunction("GetAgentID", new LuaCSFunction(GetAgentID));
		L.RegFunction("GetCHID", new LuaCSFunction(GetCHID));
		L.RegFunction("GetLang", new LuaCSFunction(GetLang));
		L.RegFunction("GetAppID", new LuaCSFunction(GetAppID));
		L.RegFunction("GetPlatform", new LuaCSFunction(GetPlatform));
		L.RegFunction("GetVersion", new LuaCSFunction(GetVersion));
		L.RegFunction("SetPlayAnimation", new LuaCSFunction(SetPlayAnimation));
		L.RegFunction("DistroyEntity", new LuaCSFunction(DistroyEntity));
		L.RegFunction("SetPlayAnimationByID", new LuaCSFunction(SetPlayAnimationByID));
		L.RegFunction("GetAnimationLength", new LuaCSFunction(GetAnimationLength));
		L.RegFunction("IsFileExistByPath", new LuaCSFunction(IsFileExistByPath));
		L.RegFunction("IsFileExist", new LuaCSFunction(IsFileExist));
		L.RegFunction("GetNetState", new LuaCSFunction(GetNetState));
		L.RegFunction("GetBattery", new LuaCSFunction(GetBattery));
		L.RegFunction("GetRefreshTime", new LuaCSFunction(GetRefreshTime));
		L.RegFunction("ChanagBgMusic", new LuaCSFunction(ChanagBgMusic));
		L.RegFunction("GradualPauseBgAudio", new LuaCSFunction(GradualPauseBgAudio));
		L.RegFunction("StopBgAudio", new LuaCSFunction(StopBgAudio));
		L.RegFunction("WeiXinIsExist", new LuaCSFunction(WeiXinIsExist));
		L.RegFunction("AppIsExist", new LuaCSFunction(AppIsExist));
		L.RegFunction("GetTimeFormat", new LuaCSFunction(GetTimeFormat));
		L.RegFunction("FormatTime", new LuaCSFunction(FormatTime));
		L.RegFunction("GetTimeFormatByCurrentTime", new LuaCSFunction(GetTimeFormatByCurrentTime));
		L.RegFunction("Show", new LuaCSFunction(Show));
		L.RegFunction("GetObjByPoolName", new LuaCSFunction(GetObjByPoolName));
		L.RegFunction("GetObjMJPai", new LuaCSFunction(GetObjMJPai));
		L.RegFunction("ReleaseObjByPoolName", new LuaCSFunction(ReleaseObjByPoolName));
		L.RegFunction("SetParent", new LuaCSFunction(SetParent));
		L.RegFunction("SetObjActive", new LuaCSFunction(SetObjActive));
		L.RegFunction("GetObjPostion", new LuaCSFunction(GetObjPostion));
		L.RegFunction("SetObjPostion", new LuaCSFunction(SetObjPostion));
		L.RegFunction("GetWorldObjPostion", new LuaCSFunction(GetWorldObjPostion));
		L.RegFunction("SetWorldObjPostion", new LuaCSFunction(SetWorldObjPostion));
		L.RegFunction("Child", new LuaCSFunction(Child));
		L.RegFunction("TranChild", new LuaCSFunction(TranChild));
		L.RegFunction("Peer", new LuaCSFunction(Peer));
		L.RegFunction("TranPeer", new LuaCSFunction(TranPeer));
		L.RegFunction("ClearChild", new LuaCSFunction(ClearChild));
		// These three are registered with a getter and no setter, so Lua reads them like fields,
		// as Util.IsWifi with no call, and gets a fresh value on each read.
		L.RegVar("PBDataPath", new LuaCSFunction(get_PBDataPath), null);
		L.RegVar("NetAvailable", new LuaCSFunction(get_NetAvailable), null);
		L.RegVar("IsWifi", new LuaCSFunction(get_IsWifi), null);
		// Closes the table opened by BeginStaticLibs; without it, later registrations would land
		// inside Util.
		L.EndStaticLibs();
	}

	/// <summary>
	/// Util.Int receives any Lua value as an object and does the conversion itself. The result goes
	/// back to Lua as an integer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Int(IntPtr L)
	{
		try
		{
			// Exactly one argument is accepted; any other count is a Lua error before Util is
			// called.
			ToLua.CheckArgsCount(L, 1);
			// ToVarObject takes the value whatever its Lua type, so strings, numbers and nil all
			// reach Util.Int.
			object o = ToLua.ToVarObject(L, 1);
			int result = LuaFramework.Util.Int(o);
			LuaDLL.lua_pushinteger(L, result);
			// Returning 1 tells Lua that one value on the stack is the call's result.
			return 1;
		}
		catch (Exception e)
		{
			// An exception thrown by Util becomes a Lua error carrying its message instead of
			// leaving the callback.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Mirrors Int but pushes a Lua number, which keeps any fraction.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Float(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			object o = ToLua.ToVarObject(L, 1);
			float result = LuaFramework.Util.Float(o);
			LuaDLL.lua_pushnumber(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The 64-bit result is pushed as a Lua integer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Long(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			object o = ToLua.ToVarObject(L, 1);
			long result = LuaFramework.Util.Long(o);
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Random has two overloads chosen by argument types. The int pair is tested first, so only
	/// arguments that fail that check reach the float branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Random(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments the script passed.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2 && TypeChecker.CheckTypes<int, int>(L, 1))
			{
				// luaL_checknumber returns a double, and the cast truncates toward zero; for
				// example, 2.9 becomes 2.
				int min = (int)LuaDLL.luaL_checknumber(L, 1);
				int max = (int)LuaDLL.luaL_checknumber(L, 2);
				int result = LuaFramework.Util.Random(min, max);
				LuaDLL.lua_pushinteger(L, result);
				return 1;
			}
			else if (count == 2 && TypeChecker.CheckTypes<float, float>(L, 1))
			{
				// The float branch keeps fractions: Random(0.5, 1.5) passes 0.5 and 1.5 unchanged.
				float min = (float)LuaDLL.luaL_checknumber(L, 1);
				float max = (float)LuaDLL.luaL_checknumber(L, 2);
				float result = LuaFramework.Util.Random(min, max);
				LuaDLL.lua_pushnumber(L, result);
				return 1;
			}
			else
			{
				// Any other count or types, such as a single argument or a string, end here with a
				// Lua error naming the method.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.Random");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Uid(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string uid = ToLua.CheckString(L, 1);
			string result = LuaFramework.Util.Uid(uid);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes no arguments; the long result reaches Lua as an integer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			long result = LuaFramework.Util.GetTime();
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int md5(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string source = ToLua.CheckString(L, 1);
			string result = LuaFramework.Util.md5(source);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The path string goes to Util as given, and the string Util returns is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int md5file(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string file = ToLua.CheckString(L, 1);
			string result = LuaFramework.Util.md5file(file);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The uint result widens implicitly when pushed, so a value above int.MaxValue, such as
	/// 4000000000, reaches Lua as a positive number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ComputeCRC32(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string fileName = ToLua.CheckString(L, 1);
			uint result = LuaFramework.Util.ComputeCRC32(fileName);
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes no arguments and pushes the string Util returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRelativePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetRelativePath();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFileText(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string path = ToLua.CheckString(L, 1);
			string result = LuaFramework.Util.GetFileText(path);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AppContentBundlePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.AppContentBundlePath();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes one string and gives nothing back to the script.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Log(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string str = ToLua.CheckString(L, 1);
			LuaFramework.Util.Log(str);
			// Zero results, so the Lua call evaluates to nothing.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LogWarning(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string str = ToLua.CheckString(L, 1);
			LuaFramework.Util.LogWarning(str);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LogError(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string str = ToLua.CheckString(L, 1);
			LuaFramework.Util.LogError(str);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CopyToClipboard(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string str = ToLua.CheckString(L, 1);
			LuaFramework.Util.CopyToClipboard(str);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The script's function is handed to Util as a LuaFunction; when it gets called is up to Util,
	/// and this callback returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartLoadServiceConf(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Any argument that is not a Lua function raises a Lua error here.
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			LuaFramework.Util.StartLoadServiceConf(func);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CheckAcountRight(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string strAccount = ToLua.CheckString(L, 1);
			int result = LuaFramework.Util.CheckAcountRight(strAccount);
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSecurityMd5String(IntPtr L)
	{
		try
		{
			// Order matters: the first argument is the user name and the second is the password.
			ToLua.CheckArgsCount(L, 2);
			string user_name = ToLua.CheckString(L, 1);
			string passwd = ToLua.CheckString(L, 2);
			string result = LuaFramework.Util.GetSecurityMd5String(user_name, passwd);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurSceneID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Util's out parameter becomes the return value, so a script writes local id =
			// Util.GetCurSceneID() with no arguments.
			int sceneID;
			LuaFramework.Util.GetCurSceneID(out sceneID);
			LuaDLL.lua_pushinteger(L, sceneID);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetADID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetADID();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAgentID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetAgentID();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCHID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetCHID();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLang(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetLang();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAppID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetAppID();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPlatform(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetPlatform();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetVersion(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetVersion();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The overloads are told apart by argument count alone: one argument is a name, and two are an
	/// entity id followed by a name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPlayAnimation(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				string name = ToLua.CheckString(L, 1);
				LuaFramework.Util.SetPlayAnimation(name);
				return 0;
			}
			else if (count == 2)
			{
				// The entity id comes first and is truncated to an int.
				int p_entityid = (int)LuaDLL.luaL_checknumber(L, 1);
				string name = ToLua.CheckString(L, 2);
				LuaFramework.Util.SetPlayAnimation(p_entityid, name);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.SetPlayAnimation");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DistroyEntity(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int p_entityid = (int)LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.Util.DistroyEntity(p_entityid);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One argument is the animation id; two are an entity id followed by the animation id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPlayAnimationByID(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				int id = (int)LuaDLL.luaL_checknumber(L, 1);
				LuaFramework.Util.SetPlayAnimationByID(id);
				return 0;
			}
			else if (count == 2)
			{
				int p_entityid = (int)LuaDLL.luaL_checknumber(L, 1);
				int id = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.Util.SetPlayAnimationByID(p_entityid, id);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.SetPlayAnimationByID");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// With no argument, Util's parameterless overload is used; with one argument, that argument is
	/// the entity id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAnimationLength(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				float result = LuaFramework.Util.GetAnimationLength();
				LuaDLL.lua_pushnumber(L, result);
				return 1;
			}
			else if (count == 1)
			{
				int p_entityid = (int)LuaDLL.luaL_checknumber(L, 1);
				float result = LuaFramework.Util.GetAnimationLength(p_entityid);
				LuaDLL.lua_pushnumber(L, result);
				return 1;
			}
			else
			{
				// Two or more arguments are rejected with a Lua error.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.GetAnimationLength");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the boolean Util returns for the given path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsFileExistByPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string path = ToLua.CheckString(L, 1);
			bool result = LuaFramework.Util.IsFileExistByPath(path);
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsFileExist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string name = ToLua.CheckString(L, 1);
			bool result = LuaFramework.Util.IsFileExist(name);
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNetState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			int netState;
			int pingValue;
			// Both out values come back as two results in this order, as in local state, ping =
			// Util.GetNetState().
			LuaFramework.Util.GetNetState(out netState, out pingValue);
			LuaDLL.lua_pushinteger(L, netState);
			LuaDLL.lua_pushinteger(L, pingValue);
			// 2 tells Lua that two results are on the stack.
			return 2;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBattery(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			float result = LuaFramework.Util.GetBattery();
			LuaDLL.lua_pushnumber(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRefreshTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			string result = LuaFramework.Util.GetRefreshTime();
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The music name goes to Util as given; nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChanagBgMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string name = ToLua.CheckString(L, 1);
			LuaFramework.Util.ChanagBgMusic(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GradualPauseBgAudio(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			LuaFramework.Util.GradualPauseBgAudio();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopBgAudio(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			LuaFramework.Util.StopBgAudio();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WeiXinIsExist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool result = LuaFramework.Util.WeiXinIsExist();
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AppIsExist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string packageName = ToLua.CheckString(L, 1);
			bool result = LuaFramework.Util.AppIsExist(packageName);
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTimeFormat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The number is cast to uint, and a fraction is truncated, so 90.5 becomes 90.
			uint m_s = (uint)LuaDLL.luaL_checknumber(L, 1);
			string result = LuaFramework.Util.GetTimeFormat(m_s);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FormatTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// FormatTime takes an int instead, with the same truncation.
			int m_s = (int)LuaDLL.luaL_checknumber(L, 1);
			string result = LuaFramework.Util.FormatTime(m_s);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTimeFormatByCurrentTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Cast to uint like GetTimeFormat's argument.
			uint p_time = (uint)LuaDLL.luaL_checknumber(L, 1);
			string result = LuaFramework.Util.GetTimeFormatByCurrentTime(p_time);
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Show(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string p_str = ToLua.CheckString(L, 1);
			LuaFramework.Util.Show(p_str);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the int Util returns for the pool name. The position, active and release calls below
	/// take such an id together with the pool name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetObjByPoolName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string p_poolname = ToLua.CheckString(L, 1);
			int result = LuaFramework.Util.GetObjByPoolName(p_poolname);
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetObjMJPai(IntPtr L)
	{
		try
		{
			// The pool name comes first, then the parent as a string.
			ToLua.CheckArgsCount(L, 2);
			string p_poolname = ToLua.CheckString(L, 1);
			string p_parent = ToLua.CheckString(L, 2);
			int result = LuaFramework.Util.GetObjMJPai(p_poolname, p_parent);
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReleaseObjByPoolName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string poolName = ToLua.CheckString(L, 1);
			// The second argument is the object's id, truncated to an int.
			int p_id = (int)LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.Util.ReleaseObjByPoolName(poolName, p_id);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetParent(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Both overloads take two arguments and are told apart by type: a string parent with
			// an id, or a parent GameObject with the child GameObject.
			if (count == 2 && TypeChecker.CheckTypes<string, int>(L, 1))
			{
				string p_parent = ToLua.CheckString(L, 1);
				int p_id = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.Util.SetParent(p_parent, p_id);
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<UnityEngine.GameObject, UnityEngine.GameObject>(L, 1))
			{
				// In the GameObject pair, the parent is first and the object to attach is second.
				UnityEngine.GameObject p_parent = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 1);
				UnityEngine.GameObject p_obj = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 2);
				LuaFramework.Util.SetParent(p_parent, p_obj);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.SetParent");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjActive(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			string p_poolname = ToLua.CheckString(L, 1);
			int t_id = (int)LuaDLL.luaL_checknumber(L, 2);
			// The third argument must be a Lua boolean; luaL_checkboolean raises a Lua error for
			// other types.
			bool isshow = LuaDLL.luaL_checkboolean(L, 3);
			LuaFramework.Util.SetObjActive(p_poolname, t_id, isshow);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetObjPostion(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string p_poolname = ToLua.CheckString(L, 1);
			int t_id = (int)LuaDLL.luaL_checknumber(L, 2);
			float p_pos_x;
			float p_pos_y;
			float p_pos_z;
			// The three out values are pushed as three results, x then y then z: local x, y, z =
			// Util.GetObjPostion(name, id).
			LuaFramework.Util.GetObjPostion(p_poolname, t_id, out p_pos_x, out p_pos_y, out p_pos_z);
			LuaDLL.lua_pushnumber(L, p_pos_x);
			LuaDLL.lua_pushnumber(L, p_pos_y);
			LuaDLL.lua_pushnumber(L, p_pos_z);
			return 3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjPostion(IntPtr L)
	{
		try
		{
			// Five arguments: pool name, id, then x, y and z. The doubles become floats, which
			// keep about seven significant digits.
			ToLua.CheckArgsCount(L, 5);
			string p_poolname = ToLua.CheckString(L, 1);
			int t_id = (int)LuaDLL.luaL_checknumber(L, 2);
			float p_pos_x = (float)LuaDLL.luaL_checknumber(L, 3);
			float p_pos_y = (float)LuaDLL.luaL_checknumber(L, 4);
			float p_pos_z = (float)LuaDLL.luaL_checknumber(L, 5);
			LuaFramework.Util.SetObjPostion(p_poolname, t_id, p_pos_x, p_pos_y, p_pos_z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetWorldObjPostion(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string p_poolname = ToLua.CheckString(L, 1);
			int t_id = (int)LuaDLL.luaL_checknumber(L, 2);
			float p_pos_x;
			float p_pos_y;
			float p_pos_z;
			// Same result layout as GetObjPostion.
			LuaFramework.Util.GetWorldObjPostion(p_poolname, t_id, out p_pos_x, out p_pos_y, out p_pos_z);
			LuaDLL.lua_pushnumber(L, p_pos_x);
			LuaDLL.lua_pushnumber(L, p_pos_y);
			LuaDLL.lua_pushnumber(L, p_pos_z);
			return 3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWorldObjPostion(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			string p_poolname = ToLua.CheckString(L, 1);
			int t_id = (int)LuaDLL.luaL_checknumber(L, 2);
			float p_pos_x = (float)LuaDLL.luaL_checknumber(L, 3);
			float p_pos_y = (float)LuaDLL.luaL_checknumber(L, 4);
			float p_pos_z = (float)LuaDLL.luaL_checknumber(L, 5);
			LuaFramework.Util.SetWorldObjPostion(p_poolname, t_id, p_pos_x, p_pos_y, p_pos_z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Child(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// A GameObject first argument is tested before a Transform one, and both branches push
			// a GameObject.
			if (count == 2 && TypeChecker.CheckTypes<UnityEngine.GameObject, string>(L, 1))
			{
				UnityEngine.GameObject go = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 1);
				string subnode = ToLua.CheckString(L, 2);
				UnityEngine.GameObject result = LuaFramework.Util.Child(go, subnode);
				// A null result reaches Lua as nil.
				ToLua.Push(L, result);
				return 1;
			}
			else if (count == 2 && TypeChecker.CheckTypes<UnityEngine.Transform, string>(L, 1))
			{
				UnityEngine.Transform go = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				string subnode = ToLua.CheckString(L, 2);
				UnityEngine.GameObject result = LuaFramework.Util.Child(go, subnode);
				ToLua.Push(L, result);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.Child");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TranChild(IntPtr L)
	{
		try
		{
			// Takes only a Transform and pushes a Transform, unlike Child.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform go = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			string subnode = ToLua.CheckString(L, 2);
			UnityEngine.Transform result = LuaFramework.Util.TranChild(go, subnode);
			ToLua.Push(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Peer(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Dispatches like Child: a GameObject is tested first, then a Transform.
			if (count == 2 && TypeChecker.CheckTypes<UnityEngine.GameObject, string>(L, 1))
			{
				UnityEngine.GameObject go = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 1);
				string subnode = ToLua.CheckString(L, 2);
				UnityEngine.GameObject result = LuaFramework.Util.Peer(go, subnode);
				ToLua.Push(L, result);
				return 1;
			}
			else if (count == 2 && TypeChecker.CheckTypes<UnityEngine.Transform, string>(L, 1))
			{
				UnityEngine.Transform go = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				string subnode = ToLua.CheckString(L, 2);
				UnityEngine.GameObject result = LuaFramework.Util.Peer(go, subnode);
				ToLua.Push(L, result);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.Util.Peer");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TranPeer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform go = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			string subnode = ToLua.CheckString(L, 2);
			UnityEngine.Transform result = LuaFramework.Util.TranPeer(go, subnode);
			ToLua.Push(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearChild(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Takes one Transform and returns nothing to the script.
			UnityEngine.Transform go = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			LuaFramework.Util.ClearChild(go);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Getter for Util.PBDataPath. There is no argument check, and the value is read again on each
	/// access.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PBDataPath(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushstring(L, LuaFramework.Util.PBDataPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_NetAvailable(IntPtr L)
	{
		try
		{
			// Getter for Util.NetAvailable, pushed as a Lua boolean on each read.
			LuaDLL.lua_pushboolean(L, LuaFramework.Util.NetAvailable);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsWifi(IntPtr L)
	{
		try
		{
			// Getter for Util.IsWifi, pushed as a Lua boolean on each read.
			LuaDLL.lua_pushboolean(L, LuaFramework.Util.IsWifi);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
