// Stand-in for ToLua's LuaFunction, LuaTable (references to Lua values held in the registry) and LuaByteBuffer
// (bytes that go to Lua as a Lua string).
using System;
using KeraLua;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        protected LuaState luaState;
        protected int reference;

        internal LuaBaseRef(LuaState state, IntPtr L, int pos)
        {
            luaState = state;
            Lua l = Lua.FromIntPtr(L);
            l.PushCopy(pos);
            reference = l.Ref(LuaRegistry.Index);
        }

        internal void Push(IntPtr L) => Lua.FromIntPtr(L).RawGetInteger(LuaRegistry.Index, reference);

        /// <summary>
        /// This frees the registry slot at once, while ToLua's LuaBaseRef counts AddRef calls and
        /// frees the slot only when that count reaches zero.
        /// </summary>
        public void Dispose()
        {
            if (reference > 0 && luaState.lua != null) luaState.lua.Unref(LuaRegistry.Index, reference);
            reference = -1;
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, IntPtr L, int pos) : base(state, L, pos) { }

        /// <summary>Calls the function with the arguments and returns its results (Lua numbers as double).</summary>
        public object[] Call(params object[] args)
        {
            if (reference <= 0 || luaState.lua == null) throw new LuaException("the Lua function was disposed");
            Lua lua = luaState.lua;
            IntPtr L = luaState.L;
            int top = lua.GetTop();
            luaState.PushTraceback();
            Push(L);
            args = args ?? new object[0];
            foreach (object arg in args) ToLua.Push(L, arg);
            luaState.PCall(args.Length, top);
            object[] results = new object[lua.GetTop() - top - 1];
            for (int i = 0; i < results.Length; i++) results[i] = ToLua.ToVarObject(L, top + 2 + i);
            lua.SetTop(top);
            return results;
        }

        public void Call() => Call(new object[0]);
        public void Call<T1>(T1 arg1) => Call(new object[] { arg1 });
        public void Call<T1, T2>(T1 arg1, T2 arg2) => Call(new object[] { arg1, arg2 });
    }

    /// <summary>
    /// This stub only holds the reference; ToLua's LuaTable also reads and writes entries through
    /// indexers.
    /// </summary>
    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, IntPtr L, int pos) : base(state, L, pos) { }
    }

    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buf)
        {
            buffer = buf;
        }
    }
}
