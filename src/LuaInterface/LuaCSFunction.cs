using System;


namespace LuaInterface
{
    public enum EventOp
    {
        None,
        Add,
        Sub
    }

    // LuaCSFunction is a delegate wrapper of lua_CFunction for simplifing code 
    // only used by c# in tolua#, not necessarily for client.
    public delegate int LuaCSFunction(IntPtr luaState);
}
