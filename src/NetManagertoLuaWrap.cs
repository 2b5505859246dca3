/*
 * Registers the network manager as a Lua class derived from Manager, with all its public methods, called on the instance
 * that LuaHelper.GetNetManager() gives: the socket session, message handlers and sends, timers, the SDK's sign-in, pay
 * and share, entities and pools, the level, the language, tasks, the camera and the town's panels. Every method takes
 * the instance as argument 1 (net:Vp_TimerIn(...)); byte buffers come as Lua strings; an overload is chosen by the
 * argument count (and types). Each callback returns its pushed result count and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static members: Register(LuaState) builds the Lua class table, and each private
/// static int method below is one C function that Lua reaches through that table.
/// </summary>
public class NetManagertoLuaWrap
{
	/// <summary>
	/// Lua code can call a NetManagertoLua method by name only after this has run on its LuaState;
	/// every RegFunction between BeginClass and EndClass binds one Lua-visible name to one wrapper
	/// below.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Naming Manager as the base lets Lua look up methods registered for Manager on a
		// NetManagertoLua object as well.
		L.BeginClass(typeof(NetManagertoLua), typeof(Manager), null);
		// The Lua name "Register" binds to the private Register(IntPtr) wrapper below, not to this
		// Register(LuaState); the two overloads differ only by parameter type.
		L.RegFunction("Register", new LuaCSFunction(Register));
		// Each Lua name is spelled exactly like its wrapper, so renaming either side breaks Lua
		// scripts that still use the old string.
		L.RegFunction("SendEmty", new LuaCSFunction(SendEmty));
		L.RegFunction("SendFromLua", new LuaCSFunction(SendFromLua));
		L.RegFunction("Vp_TimerIn", new LuaCSFunction(Vp_TimerIn));
		L.RegFunction("Vp_TimerCalcel", new LuaCSFunction(Vp_TimerCalcel));
		L.RegFunction("AddItemEntity", new LuaCSFunction(AddItemEntity));
		L.RegFunction("AddRoleEntity", new LuaCSFunction(AddRoleEntity));
		L.RegFunction("SetEntityPosition", new LuaCSFunction(SetEntityPosition));
		L.RegFunction("SetCurrentLanguage", new LuaCSFunction(SetCurrentLanguage));
		L.RegFunction("SetPBLevelSettingData", new LuaCSFunction(SetPBLevelSettingData));
		L.RegFunction("ReconnectServer", new LuaCSFunction(ReconnectServer));
		L.RegFunction("DisconnectServer", new LuaCSFunction(DisconnectServer));
		L.RegFunction("RegisterCsToLua", new LuaCSFunction(RegisterCsToLua));
		L.RegFunction("GetChipNameById", new LuaCSFunction(GetChipNameById));
		L.RegFunction("GetSDKLoginStatus", new LuaCSFunction(GetSDKLoginStatus));
		L.RegFunction("SDKInit", new LuaCSFunction(SDKInit));
		L.RegFunction("OnSDKInitFinished", new LuaCSFunction(OnSDKInitFinished));
		L.RegFunction("SDKLogin", new LuaCSFunction(SDKLogin));
		L.RegFunction("SDKLogout", new LuaCSFunction(SDKLogout));
		L.RegFunction("SDKSwitchAccount", new LuaCSFunction(SDKSwitchAccount));
		L.RegFunction("SDKPay", new LuaCSFunction(SDKPay));
		L.RegFunction("SetUserDirection", new LuaCSFunction(SetUserDirection));
		L.RegFunction("Modify_Face", new LuaCSFunction(Modify_Face));
		L.RegFunction("SDKShareWebpage", new LuaCSFunction(SDKShareWebpage));
		L.RegFunction("SDKShareImage", new LuaCSFunction(SDKShareImage));
		L.RegFunction("SDKShareScreenShot", new LuaCSFunction(SDKShareScreenShot));
		L.RegFunction("ParseUrlScheme", new LuaCSFunction(ParseUrlScheme));
		L.RegFunction("SetEntityoffset", new LuaCSFunction(SetEntityoffset));
		L.RegFunction("SetMJCameraShow", new LuaCSFunction(SetMJCameraShow));
		L.RegFunction("GetGameObjectById", new LuaCSFunction(GetGameObjectById));
		L.RegFunction("AddGameObjectByName", new LuaCSFunction(AddGameObjectByName));
		L.RegFunction("AddGameObject", new LuaCSFunction(AddGameObject));
		L.RegFunction("ClearAllGameObject", new LuaCSFunction(ClearAllGameObject));
		L.RegFunction("CreateItemEntity", new LuaCSFunction(CreateItemEntity));
		L.RegFunction("CreatePool", new LuaCSFunction(CreatePool));
		L.RegFunction("MatchReset", new LuaCSFunction(MatchReset));
		L.RegFunction("MatchBack", new LuaCSFunction(MatchBack));
		L.RegFunction("GetCurGameState", new LuaCSFunction(GetCurGameState));
		L.RegFunction("CallBackAddStepSelect", new LuaCSFunction(CallBackAddStepSelect));
		L.RegFunction("MatchSelectedBooster", new LuaCSFunction(MatchSelectedBooster));
		L.RegFunction("LauncherGameScene", new LuaCSFunction(LauncherGameScene));
		L.RegFunction("ShowMatch3Camera", new LuaCSFunction(ShowMatch3Camera));
		L.RegFunction("FinishBuild", new LuaCSFunction(FinishBuild));
		L.RegFunction("FinishConversation", new LuaCSFunction(FinishConversation));
		L.RegFunction("ResetTypewriter", new LuaCSFunction(ResetTypewriter));
		L.RegFunction("LockCamera", new LuaCSFunction(LockCamera));
		L.RegFunction("EndPopupNode", new LuaCSFunction(EndPopupNode));
		L.RegFunction("PlaySpineAnim", new LuaCSFunction(PlaySpineAnim));
		L.RegFunction("InitScrollView", new LuaCSFunction(InitScrollView));
		L.RegFunction("ResidentLoaded", new LuaCSFunction(ResidentLoaded));
		L.RegFunction("ResidentClose", new LuaCSFunction(ResidentClose));
		L.RegFunction("OpenPublicEditElement", new LuaCSFunction(OpenPublicEditElement));
		L.RegFunction("ClosePublicEdit", new LuaCSFunction(ClosePublicEdit));
		L.RegFunction("CloseGameViewAnim", new LuaCSFunction(CloseGameViewAnim));
		L.RegFunction("GameViewEditAnim", new LuaCSFunction(GameViewEditAnim));
		L.RegFunction("ShowTips", new LuaCSFunction(ShowTips));
		// __tostring is a metamethod, so tostring(net) and print(net) in Lua go through
		// ToLua.op_ToString rather than through any wrapper here.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Pairs with BeginClass above; all the registrations between the two calls belong to this
		// one class table.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as callable from native code, which ahead-of-time
	/// builds such as IL2CPP need for a delegate that is handed to the Lua runtime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Register(IntPtr L)
	{
		try
		{
			// CheckArgsCount raises a Lua error unless exactly 3 values are on the stack; a dot
			// call such as net.Register(id, f) leaves out the instance, gives 2 and fails here.
			ToLua.CheckArgsCount(L, 3);
			// Argument 1 must be a NetManagertoLua userdata; CheckObject raises a Lua error for a
			// table, nil or an object of another class.
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// luaL_checknumber returns a double, also accepting a numeric string such as "12", and
			// the cast truncates toward zero: 7.9 becomes 7 and -7.9 becomes -7.
			int msgId = (int)LuaDLL.luaL_checknumber(L, 2);
			// Argument 3 must be a Lua function; any other type raises a Lua error before
			// net.Register is reached.
			LuaFunction callback = ToLua.CheckLuaFunction(L, 3);
			net.Register(msgId, callback);
			// No value is pushed, so a Lua caller that assigns the call's result gets nil.
			return 0;
		}
		catch (Exception e)
		{
			// Catching here keeps a managed exception from unwinding into the native Lua call that
			// invoked this method.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendEmty(IntPtr L)
	{
		try
		{
			// Two values, the instance and the message id; unlike SendFromLua no payload is read.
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
			// The message id is truncated like every other number read with luaL_checknumber in
			// this class.
			int msgId = (int)LuaDLL.luaL_checknumber(L, 2);
			// CheckByteBuffer reads argument 3 as a byte array, and LuaByteBuffer wraps that array
			// for the call.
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
			// Three values: the instance, the timeout and the callback.
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// The timeout arrives as a double and is narrowed to float, so its finest fractions
			// are rounded away.
			float timeout = (float)LuaDLL.luaL_checknumber(L, 2);
			LuaFunction fun = ToLua.CheckLuaFunction(L, 3);
			int index = net.Vp_TimerIn(timeout, fun);
			// The int from net.Vp_TimerIn is pushed as a Lua integer, so Lua receives a whole
			// number rather than a float.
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
			// The index is truncated on the way in, so 3.0 and 3.5 both reach net.Vp_TimerCalcel
			// as 3.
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
			// Six values: the instance, an entity id, a template id and the x, y, z position.
			ToLua.CheckArgsCount(L, 6);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int entityId = (int)LuaDLL.luaL_checknumber(L, 2);
			int templateId = (int)LuaDLL.luaL_checknumber(L, 3);
			// Each coordinate is narrowed from double to float, as in every position wrapper here.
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
			// Six values again, but argument 2 is a byte buffer rather than an entity id.
			ToLua.CheckArgsCount(L, 6);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// The role data comes in as bytes and is wrapped in a LuaByteBuffer, as SendFromLua
			// does with its payload.
			LuaByteBuffer luabyte = new LuaByteBuffer(ToLua.CheckByteBuffer(L, 2));
			// The angle sits between the buffer and the position; passing the position first
			// shifts every value by one slot.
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
			// Five values: the instance, the entity id and x, y, z, each coordinate narrowed to
			// float.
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
			// Argument 2 is the language passed through as a string, with no checking of its
			// content here.
			string language = ToLua.CheckString(L, 2);
			bool b = net.SetCurrentLanguage(language);
			// The bool result of net.SetCurrentLanguage reaches Lua as a true or false value.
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
			// Two values: the instance and the level setting data.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// The setting data is read as raw bytes, the same way SendFromLua reads its payload.
			LuaByteBuffer luabyte = new LuaByteBuffer(ToLua.CheckByteBuffer(L, 2));
			net.SetPBLevelSettingData(luabyte);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReconnectServer(IntPtr L)
	{
		try
		{
			// Only the instance; an extra argument fails the count check rather than being
			// ignored.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ReconnectServer();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisconnectServer(IntPtr L)
	{
		try
		{
			// Same shape as ReconnectServer: the instance only, nothing returned to Lua.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.DisconnectServer();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RegisterCsToLua(IntPtr L)
	{
		try
		{
			// Three values like Register, but the id here is read as a string, not a number.
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// CheckString leaves the id text as given; no conversion to a number happens here.
			string msgId = ToLua.CheckString(L, 2);
			LuaFunction callback = ToLua.CheckLuaFunction(L, 3);
			net.RegisterCsToLua(msgId, callback);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetChipNameById(IntPtr L)
	{
		try
		{
			// Two values: the instance and the chip id.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int p_id = (int)LuaDLL.luaL_checknumber(L, 2);
			string result = net.GetChipNameById(p_id);
			// The name returned by net.GetChipNameById is pushed as a Lua string.
			LuaDLL.lua_pushstring(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSDKLoginStatus(IntPtr L)
	{
		try
		{
			// Takes the instance only and gives Lua back a single boolean.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			bool result = net.GetSDKLoginStatus();
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKInit(IntPtr L)
	{
		try
		{
			// The instance only; the wrapper returns nothing to Lua.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.SDKInit();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnSDKInitFinished(IntPtr L)
	{
		try
		{
			// Two values: the instance and a result string.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// The string is passed on unparsed; any interpretation of it happens in
			// net.OnSDKInitFinished.
			string result = ToLua.CheckString(L, 2);
			net.OnSDKInitFinished(result);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKLogin(IntPtr L)
	{
		try
		{
			// lua_gettop counts every value on the stack, the instance included, so count 1 means
			// net:SDKLogin() with no argument.
			int count = LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				net.SDKLogin();
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<LuaFunction>(L, 2))
			{
				// The function test comes before the string test, so a function argument always
				// selects the callback overload.
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				LuaFunction func = ToLua.CheckLuaFunction(L, 2);
				net.SDKLogin(func);
				return 0;
			}
			else if (count == 2 && TypeChecker.CheckTypes<string>(L, 2))
			{
				// Reached only when argument 2 passed the string test and not the function test.
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string loginType = ToLua.CheckString(L, 2);
				net.SDKLogin(loginType);
				return 0;
			}
			else
			{
				// Any other count, or a count of 2 whose argument is neither a function nor a
				// string, ends here; luaL_throw raises this message as a Lua error.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetManagertoLua.SDKLogin");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKLogout(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.SDKLogout();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKSwitchAccount(IntPtr L)
	{
		try
		{
			// Same shape as SDKLogout: the instance only, nothing returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.SDKSwitchAccount();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKPay(IntPtr L)
	{
		try
		{
			// Unlike SDKLogin, the branch is chosen by the count alone, without a type test.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string payInfo = ToLua.CheckString(L, 2);
				// With two values the pay string goes to the overload without a callback.
				net.SDKPay(payInfo);
				return 0;
			}
			else if (count == 3)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string payInfo = ToLua.CheckString(L, 2);
				// With three values, argument 3 must be a function or CheckLuaFunction raises a
				// Lua error; nothing falls back to the two-value overload.
				LuaFunction func = ToLua.CheckLuaFunction(L, 3);
				net.SDKPay(payInfo, func);
				return 0;
			}
			else
			{
				// One value, or four or more, ends here with a Lua error naming SDKPay.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetManagertoLua.SDKPay");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUserDirection(IntPtr L)
	{
		try
		{
			// The instance only; net.SetUserDirection is called with no arguments.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.SetUserDirection();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Modify_Face(IntPtr L)
	{
		try
		{
			// Four values: the instance, a string and two ids.
			ToLua.CheckArgsCount(L, 4);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string url = ToLua.CheckString(L, 2);
			// Both ids are truncated toward zero like every other number in this class.
			int pid = (int)LuaDLL.luaL_checknumber(L, 3);
			int sub_pid = (int)LuaDLL.luaL_checknumber(L, 4);
			net.Modify_Face(url, pid, sub_pid);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKShareWebpage(IntPtr L)
	{
		try
		{
			// Ten values is the instance plus nine strings; eleven adds a callback at the end.
			int count = LuaDLL.lua_gettop(L);
			if (count == 10)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				// The nine strings are read in the order the C# call takes them: platform, title,
				// titleUrl, content, url, imgPath, imgUrl, sourceName, sourceUrl.
				string platform = ToLua.CheckString(L, 2);
				string title = ToLua.CheckString(L, 3);
				string titleUrl = ToLua.CheckString(L, 4);
				string content = ToLua.CheckString(L, 5);
				string url = ToLua.CheckString(L, 6);
				string imgPath = ToLua.CheckString(L, 7);
				string imgUrl = ToLua.CheckString(L, 8);
				string sourceName = ToLua.CheckString(L, 9);
				string sourceUrl = ToLua.CheckString(L, 10);
				net.SDKShareWebpage(platform, title, titleUrl, content, url, imgPath, imgUrl, sourceName, sourceUrl);
				return 0;
			}
			else if (count == 11)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string platform = ToLua.CheckString(L, 2);
				string title = ToLua.CheckString(L, 3);
				string titleUrl = ToLua.CheckString(L, 4);
				string content = ToLua.CheckString(L, 5);
				string url = ToLua.CheckString(L, 6);
				string imgPath = ToLua.CheckString(L, 7);
				string imgUrl = ToLua.CheckString(L, 8);
				string sourceName = ToLua.CheckString(L, 9);
				string sourceUrl = ToLua.CheckString(L, 10);
				// The eleventh value must be a function; the nine strings before it are read
				// exactly as in the ten-value branch.
				LuaFunction func = ToLua.CheckLuaFunction(L, 11);
				net.SDKShareWebpage(platform, title, titleUrl, content, url, imgPath, imgUrl, sourceName, sourceUrl, func);
				return 0;
			}
			else
			{
				// Any count other than 10 or 11 ends here with a Lua error naming SDKShareWebpage.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetManagertoLua.SDKShareWebpage");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKShareImage(IntPtr L)
	{
		try
		{
			// Three values: the instance, the platform and the image string; a fourth value adds a
			// callback.
			int count = LuaDLL.lua_gettop(L);
			if (count == 3)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string platform = ToLua.CheckString(L, 2);
				string imgUrl = ToLua.CheckString(L, 3);
				net.SDKShareImage(platform, imgUrl);
				return 0;
			}
			else if (count == 4)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string platform = ToLua.CheckString(L, 2);
				string imgUrl = ToLua.CheckString(L, 3);
				// Argument 4 must be a function or CheckLuaFunction raises a Lua error.
				LuaFunction func = ToLua.CheckLuaFunction(L, 4);
				net.SDKShareImage(platform, imgUrl, func);
				return 0;
			}
			else
			{
				// Any count other than 3 or 4 ends here with a Lua error naming SDKShareImage.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetManagertoLua.SDKShareImage");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKShareScreenShot(IntPtr L)
	{
		try
		{
			// Nine values: the instance, platform, the x, y, width and height as truncated ints,
			// qrCodeUrl, scale and direction; ten adds a callback.
			int count = LuaDLL.lua_gettop(L);
			if (count == 9)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string platform = ToLua.CheckString(L, 2);
				int x = (int)LuaDLL.luaL_checknumber(L, 3);
				int y = (int)LuaDLL.luaL_checknumber(L, 4);
				int width = (int)LuaDLL.luaL_checknumber(L, 5);
				// A width or height of 10.6 reaches the C# call as 10, since each number is
				// truncated and not rounded.
				int height = (int)LuaDLL.luaL_checknumber(L, 6);
				string qrCodeUrl = ToLua.CheckString(L, 7);
				int scale = (int)LuaDLL.luaL_checknumber(L, 8);
				int direction = (int)LuaDLL.luaL_checknumber(L, 9);
				net.SDKShareScreenShot(platform, x, y, width, height, qrCodeUrl, scale, direction);
				return 0;
			}
			else if (count == 10)
			{
				NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
				string platform = ToLua.CheckString(L, 2);
				int x = (int)LuaDLL.luaL_checknumber(L, 3);
				int y = (int)LuaDLL.luaL_checknumber(L, 4);
				int width = (int)LuaDLL.luaL_checknumber(L, 5);
				int height = (int)LuaDLL.luaL_checknumber(L, 6);
				string qrCodeUrl = ToLua.CheckString(L, 7);
				int scale = (int)LuaDLL.luaL_checknumber(L, 8);
				int direction = (int)LuaDLL.luaL_checknumber(L, 9);
				// The tenth value must be a function; the eight values before it are read exactly
				// as in the nine-value branch.
				LuaFunction func = ToLua.CheckLuaFunction(L, 10);
				net.SDKShareScreenShot(platform, x, y, width, height, qrCodeUrl, scale, direction, func);
				return 0;
			}
			else
			{
				// Any count other than 9 or 10 ends here with a Lua error naming
				// SDKShareScreenShot.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: NetManagertoLua.SDKShareScreenShot");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ParseUrlScheme(IntPtr L)
	{
		try
		{
			// The instance only; the wrapper itself reads no string to parse.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ParseUrlScheme();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEntityoffset(IntPtr L)
	{
		try
		{
			// Same layout as SetEntityPosition: the instance, an entity id and three coordinates
			// narrowed to float.
			ToLua.CheckArgsCount(L, 5);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int p_entity_id = (int)LuaDLL.luaL_checknumber(L, 2);
			float p_pos_x = (float)LuaDLL.luaL_checknumber(L, 3);
			float p_pos_y = (float)LuaDLL.luaL_checknumber(L, 4);
			float p_pos_z = (float)LuaDLL.luaL_checknumber(L, 5);
			net.SetEntityoffset(p_entity_id, p_pos_x, p_pos_y, p_pos_z);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMJCameraShow(IntPtr L)
	{
		try
		{
			// Three values: the instance, a name and a show flag.
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string name = ToLua.CheckString(L, 2);
			// luaL_checkboolean requires a real Lua boolean; nil or 0 raises a Lua error instead
			// of counting as false.
			bool isshow = LuaDLL.luaL_checkboolean(L, 3);
			net.SetMJCameraShow(name, isshow);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetGameObjectById(IntPtr L)
	{
		try
		{
			// Two values: the instance and the id to look up.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int id = (int)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.GameObject result = net.GetGameObjectById(id);
			// ToLua.Push pushes the GameObject as userdata; a null result reaches Lua as nil.
			ToLua.Push(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGameObjectByName(IntPtr L)
	{
		try
		{
			// Two values: the instance and the object path string.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string objPath = ToLua.CheckString(L, 2);
			int result = net.AddGameObjectByName(objPath);
			// The int result of net.AddGameObjectByName is handed back to Lua as an integer.
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGameObject(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			// Argument 2 must be a UnityEngine.GameObject userdata; CheckObject raises a Lua error
			// for any other type.
			UnityEngine.GameObject obj = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 2);
			int result = net.AddGameObject(obj);
			// Returns the int from net.AddGameObject to Lua, like AddGameObjectByName.
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearAllGameObject(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ClearAllGameObject();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateItemEntity(IntPtr L)
	{
		try
		{
			// Three values: the instance, the entity id and the body id.
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int m_entity_id = (int)LuaDLL.luaL_checknumber(L, 2);
			int m_body_id = (int)LuaDLL.luaL_checknumber(L, 3);
			int result = net.CreateItemEntity(m_entity_id, m_body_id);
			// The int result of net.CreateItemEntity goes back to Lua as an integer.
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreatePool(IntPtr L)
	{
		try
		{
			// Five values: the instance, a pool name, an entity id and the min and max counts.
			ToLua.CheckArgsCount(L, 5);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string p_poolname = ToLua.CheckString(L, 2);
			int m_entity_id = (int)LuaDLL.luaL_checknumber(L, 3);
			int p_min = (int)LuaDLL.luaL_checknumber(L, 4);
			// p_min and p_max are passed on as given; this wrapper does not compare them.
			int p_max = (int)LuaDLL.luaL_checknumber(L, 5);
			net.CreatePool(p_poolname, m_entity_id, p_min, p_max);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int MatchReset(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.MatchReset();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int MatchBack(IntPtr L)
	{
		try
		{
			// Two values: the instance and a name string.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string p_name = ToLua.CheckString(L, 2);
			net.MatchBack(p_name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurGameState(IntPtr L)
	{
		try
		{
			// Takes the instance only and gives Lua back the state as an integer.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int result = net.GetCurGameState();
			LuaDLL.lua_pushinteger(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CallBackAddStepSelect(IntPtr L)
	{
		try
		{
			// Two values: the instance and a flag that must be a Lua boolean.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			bool p_select = LuaDLL.luaL_checkboolean(L, 2);
			net.CallBackAddStepSelect(p_select);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int MatchSelectedBooster(IntPtr L)
	{
		try
		{
			// Two values: the instance and the booster number, truncated to int.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int booster = (int)LuaDLL.luaL_checknumber(L, 2);
			net.MatchSelectedBooster(booster);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LauncherGameScene(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.LauncherGameScene();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowMatch3Camera(IntPtr L)
	{
		try
		{
			// Two values: the instance and a show flag that must be a Lua boolean.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			bool isshow = LuaDLL.luaL_checkboolean(L, 2);
			net.ShowMatch3Camera(isshow);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FinishBuild(IntPtr L)
	{
		try
		{
			// Two values: the instance and the task id, truncated to int.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int p_task_id = (int)LuaDLL.luaL_checknumber(L, 2);
			net.FinishBuild(p_task_id);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FinishConversation(IntPtr L)
	{
		try
		{
			// Same shape as FinishBuild: the instance and a task id.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int p_task_id = (int)LuaDLL.luaL_checknumber(L, 2);
			net.FinishConversation(p_task_id);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetTypewriter(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ResetTypewriter();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LockCamera(IntPtr L)
	{
		try
		{
			// Two values: the instance and a state that must be a Lua boolean, not nil or a
			// number.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			bool state = LuaDLL.luaL_checkboolean(L, 2);
			net.LockCamera(state);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EndPopupNode(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.EndPopupNode();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlaySpineAnim(IntPtr L)
	{
		try
		{
			// Two values: the instance and the animation name string.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string name = ToLua.CheckString(L, 2);
			net.PlaySpineAnim(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitScrollView(IntPtr L)
	{
		try
		{
			// Three values: the instance and two numbers, both truncated to int.
			ToLua.CheckArgsCount(L, 3);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int current = (int)LuaDLL.luaL_checknumber(L, 2);
			// This local named count holds argument 3, not the stack size that lua_gettop gives in
			// the overloaded wrappers.
			int count = (int)LuaDLL.luaL_checknumber(L, 3);
			net.InitScrollView(current, count);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResidentLoaded(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ResidentLoaded();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResidentClose(IntPtr L)
	{
		try
		{
			// Same shape as ResidentLoaded: the instance only.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ResidentClose();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenPublicEditElement(IntPtr L)
	{
		try
		{
			// Takes the instance only and gives Lua back one boolean.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			bool result = net.OpenPublicEditElement();
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClosePublicEdit(IntPtr L)
	{
		try
		{
			// The instance only; nothing is returned.
			ToLua.CheckArgsCount(L, 1);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			net.ClosePublicEdit();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CloseGameViewAnim(IntPtr L)
	{
		try
		{
			// Two values: the instance and a type number, truncated to int.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			net.CloseGameViewAnim(type);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GameViewEditAnim(IntPtr L)
	{
		try
		{
			// Same shape as CloseGameViewAnim: the instance and a type number.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			int type = (int)LuaDLL.luaL_checknumber(L, 2);
			net.GameViewEditAnim(type);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowTips(IntPtr L)
	{
		try
		{
			// Two values: the instance and the tip text as a string.
			ToLua.CheckArgsCount(L, 2);
			NetManagertoLua net = (NetManagertoLua)ToLua.CheckObject<NetManagertoLua>(L, 1);
			string content = ToLua.CheckString(L, 2);
			net.ShowTips(content);
			return 0;
		}
		catch (Exception e)
		{
			// As in every wrapper here, the exception is caught so that it never crosses back into
			// the native Lua call.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
