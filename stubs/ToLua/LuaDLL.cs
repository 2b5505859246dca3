// Stand-in for ToLua's LuaDLL (the raw Lua C API as the generated wraps call it), over KeraLua's Lua 5.4.
// Argument checks throw LuaException instead of raising a Lua error from C#, and luaL_throw/toluaL_exception hand
// the error to the Lua-side wrapper of the calling function (see LuaState), so no Lua error unwinds C# frames.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        internal static Lua Get(IntPtr L) => Lua.FromIntPtr(L);

        public static int lua_gettop(IntPtr L) => Get(L).GetTop();

        public static void lua_pushnumber(IntPtr L, double number) => Get(L).PushNumber(number);
        public static void lua_pushinteger(IntPtr L, long n) => Get(L).PushInteger(n);
        public static void lua_pushboolean(IntPtr L, bool value) => Get(L).PushBoolean(value);
        public static void lua_pushstring(IntPtr L, string str) { if (str == null) Get(L).PushNil(); else Get(L).PushString(str); }

        public static double lua_tonumber(IntPtr L, int idx) => Get(L).ToNumber(idx);
        public static bool lua_toboolean(IntPtr L, int idx) => Get(L).ToBoolean(idx);

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            Lua lua = Get(L);
            if (!lua.IsNumber(stackPos)) throw ToLua.ArgError(L, stackPos, "number");
            return lua.ToNumber(stackPos);
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            Lua lua = Get(L);
            if (!lua.IsBoolean(stackPos)) throw ToLua.ArgError(L, stackPos, "boolean");
            return lua.ToBoolean(stackPos);
        }

        public static long tolua_checkint64(IntPtr L, int stackPos)
        {
            Lua lua = Get(L);
            if (!lua.IsNumber(stackPos)) throw ToLua.ArgError(L, stackPos, "number");
            return lua.IsInteger(stackPos) ? lua.ToInteger(stackPos) : (long)lua.ToNumber(stackPos);
        }

        /// <summary>Raises a Lua error with the message in the calling Lua code; the wrap returns the result.</summary>
        public static int luaL_throw(IntPtr L, string message) => LuaState.Get(L).PushError(L, message);

        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            if (o == null && msg != null) return luaL_throw(L, msg);
            return luaL_throw(L, e is LuaException ? e.Message : e.ToString());
        }
    }
}
