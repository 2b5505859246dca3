// Stand-in for ToLua's ToLua (reading and pushing C# values on the Lua stack), TypeChecker (overload checks of the
// generated wraps) and MonoPInvokeCallbackAttribute, over KeraLua.
using System;
using System.Linq;
using System.Linq.Expressions;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// The generated wraps read arguments through the To and Check methods and push results through
    /// Push, which maps C# types to Lua types and falls back to a userdata. These calls go through
    /// LuaDLL.Get to KeraLua, and through LuaState for userdata objects and for function or table
    /// references. The Check readers give null for nil where the result is a reference, and throw
    /// LuaException from ArgError on a wrong type, which a catch like op_ToString's passes to
    /// toluaL_exception. TypeChecker answers the same type questions without throwing, so a wrap
    /// can choose an overload.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public static class ToLua
    {
        internal static LuaException ArgError(IntPtr L, int pos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, LuaDLL.Get(L).TypeName(pos)));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
        }

        // ---- reading ----

        /// <summary>The C# object of a userdata, or null for any other value.</summary>
        public static object ToObject(IntPtr L, int pos) => LuaState.Get(L).ToObject(L, pos);

        public static object CheckObject<T>(IntPtr L, int pos) => CheckObject(L, pos, typeof(T));

        public static object CheckObject(IntPtr L, int pos, Type type)
        {
            if (LuaDLL.Get(L).IsNil(pos)) return null;
            object obj = ToObject(L, pos);
            if (!type.IsInstanceOfType(obj)) throw ArgError(L, pos, type.FullName);
            return obj;
        }

        public static string ToString(IntPtr L, int pos)
        {
            Lua lua = LuaDLL.Get(L);
            return lua.IsStringOrNumber(pos) ? lua.ToString(pos, false) : null;
        }

        public static string CheckString(IntPtr L, int pos)
        {
            Lua lua = LuaDLL.Get(L);
            if (lua.IsNil(pos)) return null;
            if (!lua.IsStringOrNumber(pos)) throw ArgError(L, pos, "string");
            return lua.ToString(pos, false);
        }

        public static string[] CheckStringArray(IntPtr L, int pos)
        {
            Lua lua = LuaDLL.Get(L);
            switch (lua.Type(pos))
            {
                case LuaType.Nil:
                    return null;
                case LuaType.Table:
                    string[] array = new string[lua.RawLen(pos)];
                    for (int i = 0; i < array.Length; i++)
                    {
                        lua.RawGetInteger(pos, i + 1);
                        array[i] = lua.IsStringOrNumber(-1) ? lua.ToString(-1, false) : null;
                        lua.Pop(1);
                    }
                    return array;
                default:
                    return (string[])CheckObject(L, pos, typeof(string[]));
            }
        }

        /// <summary>The bytes of a Lua string (as a LuaByteBuffer argument comes), null for nil.</summary>
        public static byte[] CheckByteBuffer(IntPtr L, int pos)
        {
            Lua lua = LuaDLL.Get(L);
            if (lua.IsNil(pos)) return null;
            if (!lua.IsString(pos)) throw ArgError(L, pos, "string");
            return lua.ToBuffer(pos, false);
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int pos)
        {
            return LuaDLL.Get(L).IsFunction(pos) ? new LuaFunction(LuaState.Get(L), L, pos) : null;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
        {
            Lua lua = LuaDLL.Get(L);
            if (lua.IsNil(pos)) return null;
            if (!lua.IsFunction(pos)) throw ArgError(L, pos, "function");
            return new LuaFunction(LuaState.Get(L), L, pos);
        }

        /// <summary>A delegate of type T: the one passed as userdata, or one that calls the Lua function passed.</summary>
        public static Delegate CheckDelegate<T>(IntPtr L, int pos) where T : Delegate
        {
            Lua lua = LuaDLL.Get(L);
            if (!lua.IsFunction(pos)) return (Delegate)CheckObject(L, pos, typeof(T));
            LuaFunction func = CheckLuaFunction(L, pos);
            var invoke = typeof(T).GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Call(Expression.Constant(func), typeof(LuaFunction).GetMethod("Call", new[] { typeof(object[]) }),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (invoke.ReturnType != typeof(void))
                body = Expression.Convert(Expression.Call(typeof(ToLua).GetMethod(nameof(FirstResult), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static), body,
                    Expression.Constant(invoke.ReturnType)), invoke.ReturnType);
            return Expression.Lambda<T>(body, ps).Compile();
        }

        static object FirstResult(object[] results, Type type)
        {
            object r = results.Length > 0 ? results[0] : null;
            if (r == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return r is double && type != typeof(object) ? Convert.ChangeType(r, type) : r;
        }

        /// <summary>Any Lua value as C#: nil null, boolean bool, number double, string, userdata its object,
        /// function LuaFunction, table LuaTable.</summary>
        public static object ToVarObject(IntPtr L, int pos)
        {
            Lua lua = LuaDLL.Get(L);
            switch (lua.Type(pos))
            {
                case LuaType.Boolean: return lua.ToBoolean(pos);
                case LuaType.Number: return lua.ToNumber(pos);
                case LuaType.String: return lua.ToString(pos, false);
                case LuaType.UserData: return ToObject(L, pos);
                case LuaType.Function: return new LuaFunction(LuaState.Get(L), L, pos);
                case LuaType.Table: return new LuaTable(LuaState.Get(L), L, pos);
                default: return null;
            }
        }

        // ---- pushing ----

        /// <summary>Pushes a C# value: null nil, bool, numbers, string, LuaByteBuffer as a Lua string, a LuaFunction or
        /// LuaTable as its Lua value, anything else as a userdata.</summary>
        public static void Push(IntPtr L, object obj)
        {
            Lua lua = LuaDLL.Get(L);
            switch (obj)
            {
                case null: lua.PushNil(); break;
                case string s: lua.PushString(s); break;
                case bool b: lua.PushBoolean(b); break;
                case int _: case uint _: case long _: case short _: case ushort _: case byte _: case sbyte _:
                    lua.PushInteger(Convert.ToInt64(obj)); break;
                case float _: case double _: case decimal _:
                    lua.PushNumber(Convert.ToDouble(obj)); break;
                case LuaByteBuffer bb: lua.PushBuffer(bb.buffer ?? new byte[0]); break;
                case LuaBaseRef r: r.Push(L); break;
                default: PushObject(L, obj); break;
            }
        }

        public static void PushObject(IntPtr L, object obj) => LuaState.Get(L).PushObject(L, obj);

        public static void PushSealed<T>(IntPtr L, T obj) => PushObject(L, obj);

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            try
            {
                object obj = ToObject(L, 1);
                LuaDLL.lua_pushstring(L, obj != null ? obj.ToString() : "null");
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
    }

    public static class TypeChecker
    {
        public static bool CheckTypes<T1>(IntPtr L, int pos) => CheckType(typeof(T1), L, pos);
        public static bool CheckTypes<T1, T2>(IntPtr L, int pos) => CheckType(typeof(T1), L, pos) && CheckType(typeof(T2), L, pos + 1);
        public static bool CheckTypes<T1, T2, T3>(IntPtr L, int pos) => CheckTypes<T1, T2>(L, pos) && CheckType(typeof(T3), L, pos + 2);

        static bool CheckType(Type t, IntPtr L, int pos)
        {
            LuaType lt = LuaDLL.Get(L).Type(pos);
            if (t == typeof(object)) return lt != LuaType.None;
            if (t == typeof(bool)) return lt == LuaType.Boolean;
            if (t == typeof(float) || t == typeof(double)) return lt == LuaType.Number;
            if (t.IsPrimitive) return lt == LuaType.Number && LuaDLL.Get(L).ToNumber(pos) == Math.Floor(LuaDLL.Get(L).ToNumber(pos));
            if (lt == LuaType.Nil) return !t.IsValueType;
            if (t == typeof(string)) return lt == LuaType.String || lt == LuaType.Number;
            if (t == typeof(LuaByteBuffer)) return lt == LuaType.String;
            if (t == typeof(LuaFunction)) return lt == LuaType.Function;
            if (t == typeof(LuaTable)) return lt == LuaType.Table;
            return lt == LuaType.UserData && t.IsInstanceOfType(ToLua.ToObject(L, pos));
        }
    }
}
