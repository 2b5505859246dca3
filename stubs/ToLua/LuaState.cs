// Stand-in for ToLua's LuaState over KeraLua (Lua 5.4): runs scripts read through LuaFileUtils (DoFile, Require,
// DoString), finds functions by dotted name, and binds C# classes the way the generated wraps register them
// (BeginModule/BeginClass/RegFunction/RegVar/BeginStaticLibs; a static library's vars are read as its fields). A C#
// object goes to Lua as a userdata holding an index into this state's object list, with the metatable of its nearest
// registered class; the same object is the same userdata while Lua holds it, and __gc drops it from the list.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// Only the full collection option is named in this stub; ToLua's LuaGCOptions also lists the
    /// other lua_gc options.
    /// </summary>
    public enum LuaGCOptions
    {
        LUA_GCCOLLECT = 2,
    }

    public class LuaState : IDisposable
    {
        // Helpers kept on the Lua side. wrap() turns a C# function into a Lua one that raises the error a C# function
        // reports (the mark and a message as its results), so errors never unwind through C# frames.
        const string Bootstrap = @"
local gc = ...
local MARK = {}
local rawequal, rawget, rawset, getmetatable, setmetatable, error = rawequal, rawget, rawset, getmetatable, setmetatable, error
local function check(a, ...)
    if rawequal(a, MARK) then error((...), 2) end
    return a, ...
end
local T = { mark = MARK }
function T.wrap(cf) return function(...) return check(cf(...)) end end
function T.fn(t, name, cf) rawset(t, name, T.wrap(cf)) end
function T.var(cls, name, get, set)
    if get then rawget(cls, '.get')[name] = T.wrap(get) end
    if set then rawget(cls, '.set')[name] = T.wrap(set) end
end
function T.class(cls, base)
    rawset(cls, '.get', {})
    rawset(cls, '.set', {})
    rawset(cls, '__gc', gc)
    rawset(cls, '__index', function(obj, key)
        local m = cls
        while m do
            local v = rawget(m, key)
            if v ~= nil then return v end
            local get = rawget(m, '.get')[key]
            if get then return get(obj) end
            m = getmetatable(m)
        end
    end)
    rawset(cls, '__newindex', function(obj, key, value)
        local m = cls
        while m do
            local set = rawget(m, '.set')[key]
            if set then return set(obj, value) end
            m = getmetatable(m)
        end
        error('field or property ' .. tostring(key) .. ' does not exist', 2)
    end)
    if base then setmetatable(cls, base) end
end
function T.static(lib)
    rawset(lib, '.get', {})
    rawset(lib, '.set', {})
    setmetatable(lib, { __index = function(_, key)
        local get = rawget(lib, '.get')[key]
        if get then return get() end
    end })
end
function T.traceback(msg) return debug.traceback(tostring(msg), 2) end
function T.install(log, readfile)
    print = function(...)
        local n, t = select('#', ...), {}
        for i = 1, n do t[i] = tostring((select(i, ...))) end
        log(table.concat(t, '\t'))
    end
    table.insert(package.searchers, 2, function(name)
        local src = readfile(name)
        if not src then return ""\n\tno file '"" .. name .. ""' in the LuaFileUtils search paths"" end
        local f, err = load(src, '@' .. name .. '.lua')
        if not f then error(err, 2) end
        return f, name
    end)
end
return T";

        static readonly Dictionary<IntPtr, LuaState> s_States = new Dictionary<IntPtr, LuaState>();

        internal Lua lua;
        public IntPtr L { get; private set; }
        readonly int helperRef, markRef, tracebackRef, uboxRef, defaultMetaRef;
        readonly List<KeraLua.LuaFunction> pinned = new List<KeraLua.LuaFunction>();

        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeIndices = new Stack<int>();
        readonly Dictionary<object, int> objectIndex = new Dictionary<object, int>(ReferenceComparer.Instance);
        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();

        readonly Stack<int> modules = new Stack<int>();
        int targetRef = -1;

        public LuaState()
        {
            lua = new Lua(true);
            lua.Encoding = Encoding.UTF8;
            L = lua.Handle;
            s_States[L] = this;

            if (lua.LoadString(Bootstrap, "LuaState.cs") != LuaStatus.OK) throw new LuaException(lua.ToString(-1));
            lua.PushCFunction(Pin(CollectObject));
            lua.Call(1, 1);
            lua.PushCopy(-1);
            helperRef = lua.Ref(LuaRegistry.Index);
            lua.GetField(-1, "mark");
            markRef = lua.Ref(LuaRegistry.Index);
            lua.GetField(-1, "traceback");
            tracebackRef = lua.Ref(LuaRegistry.Index);
            lua.Pop(1);

            lua.NewTable();                    // index -> userdata, weak values
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            uboxRef = lua.Ref(LuaRegistry.Index);

            lua.NewTable();                    // metatable of objects whose class nobody registered
            defaultMetaRef = lua.Ref(LuaRegistry.Index);
            CallHelper("class", defaultMetaRef, null);
            targetRef = defaultMetaRef;
            RegFunction("__tostring", ToLua.op_ToString);
            targetRef = -1;
        }

        internal static LuaState Get(IntPtr L)
        {
            if (s_States.TryGetValue(L, out LuaState state)) return state;
            return s_States[Lua.FromIntPtr(L).MainThread.Handle];
        }

        KeraLua.LuaFunction Pin(LuaCSFunction func)
        {
            var f = new KeraLua.LuaFunction(func.Invoke);
            pinned.Add(f);
            return f;
        }

        void PushRef(int reference) => lua.RawGetInteger(LuaRegistry.Index, reference);

        /// <summary>Calls helper T[name] with the table of each ref (or nil) and leaves nothing on the stack.</summary>
        void CallHelper(string name, params object[] args)
        {
            PushRef(helperRef);
            lua.GetField(-1, name);
            lua.Remove(-2);
            foreach (object a in args)
            {
                if (a is int r) PushRef(r);
                else if (a is LuaCSFunction f) lua.PushCFunction(Pin(f));
                else if (a is string s) lua.PushString(s);
                else lua.PushNil();
            }
            lua.Call(args.Length, 0);
        }

        internal int PushError(IntPtr L, string message)
        {
            Lua l = Lua.FromIntPtr(L);
            l.RawGetInteger(LuaRegistry.Index, markRef);
            l.PushString(message);
            return 2;
        }

        /// <summary>Opens the parts that read through LuaFileUtils: print to the engine's log, require from its search paths.</summary>
        public void Start()
        {
            CallHelper("install", (LuaCSFunction)Log, (LuaCSFunction)ReadModule);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int Log(IntPtr L)
        {
            UnityEngine.Debug.Log(LuaDLL.Get(L).ToString(1));
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int ReadModule(IntPtr L)
        {
            try
            {
                byte[] bytes = LuaFileUtils.Instance.ReadFile(ToLua.CheckString(L, 1));
                if (bytes == null) LuaDLL.Get(L).PushNil();
                else LuaDLL.Get(L).PushBuffer(bytes);
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }

        /// <summary>
        /// This stub takes any path as given, while ToLua throws a LuaException for a path that is
        /// not rooted.
        /// </summary>
        public void AddSearchPath(string fullPath) => LuaFileUtils.Instance.AddSearchPath(fullPath);

        public void DoFile(string fileName)
        {
            byte[] bytes = LuaFileUtils.Instance.ReadFile(fileName);
            if (bytes == null) throw new LuaException("cannot open " + fileName);
            Run(bytes, "@" + fileName);
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs") => Run(Encoding.UTF8.GetBytes(chunk), chunkName);

        void Run(byte[] chunk, string chunkName)
        {
            int top = lua.GetTop();
            PushRef(tracebackRef);
            if (lua.LoadBuffer(chunk, chunkName) != LuaStatus.OK)
            {
                string err = lua.ToString(-1);
                lua.SetTop(top);
                throw new LuaException(err);
            }
            PCall(0, top);
            lua.SetTop(top);
        }

        public void Require(string fileName)
        {
            int top = lua.GetTop();
            PushRef(tracebackRef);
            lua.GetGlobal("require");
            lua.PushString(fileName);
            PCall(1, top);
            lua.SetTop(top);
        }

        /// <summary>Calls the function under the arguments, with the traceback handler at top + 1.</summary>
        internal void PCall(int args, int top)
        {
            if (lua.PCall(args, -1, top + 1) != LuaStatus.OK)
            {
                string err = lua.ToString(-1);
                lua.SetTop(top);
                throw new LuaException(err);
            }
        }

        internal void PushTraceback() => PushRef(tracebackRef);

        /// <summary>The function at a dotted path from the globals ("module.func"), or null.</summary>
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            int top = lua.GetTop();
            lua.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (lua.Type(-1) != LuaType.Table) { lua.PushNil(); break; }
                lua.GetField(-1, part);
            }
            // Each call here builds a new LuaFunction, while ToLua keeps the functions it returns
            // by name, so repeated lookups can give the same object.
            LuaFunction func = lua.Type(-1) == LuaType.Function ? new LuaFunction(this, L, -1) : null;
            lua.SetTop(top);
            if (func == null && beLogMiss) UnityEngine.Debug.LogWarning("Lua function " + name + " not exists");
            return func;
        }

        public int LuaGC(LuaGCOptions what, int data = 0) => lua.GarbageCollector((KeraLua.LuaGC)what, data);

        // ---- binding, as the generated wraps call it ----

        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
            }
            else
            {
                PushRef(modules.Peek());
                if (lua.GetField(-1, name) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushCopy(-1);
                    lua.SetField(-3, name);
                }
                lua.Remove(-2);
            }
            modules.Push(lua.Ref(LuaRegistry.Index));
        }

        public void EndModule() => lua.Unref(LuaRegistry.Index, modules.Pop());

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            if (!metaRefs.TryGetValue(t, out targetRef))
            {
                lua.NewTable();
                targetRef = lua.Ref(LuaRegistry.Index);
                metaRefs[t] = targetRef;
            }
            CallHelper("class", targetRef, baseType != null && metaRefs.TryGetValue(baseType, out int baseRef) ? (object)baseRef : null);
            AddToModule(name ?? t.Name);
            return targetRef;
        }

        public void EndClass() => targetRef = -1;

        public void BeginStaticLibs(string name)
        {
            lua.NewTable();
            targetRef = lua.Ref(LuaRegistry.Index);
            CallHelper("static", targetRef);
            AddToModule(name);
        }

        public void EndStaticLibs()
        {
            lua.Unref(LuaRegistry.Index, targetRef);
            targetRef = -1;
        }

        void AddToModule(string name)
        {
            if (modules.Count == 0) lua.PushGlobalTable(); else PushRef(modules.Peek());
            lua.PushString(name);
            PushRef(targetRef);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        public void RegFunction(string name, LuaCSFunction func) => CallHelper("fn", targetRef, name, func);

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set) => CallHelper("var", targetRef, name, get, set);

        // ---- objects ----

        internal void PushObject(IntPtr L, object obj)
        {
            Lua l = Lua.FromIntPtr(L);
            if (obj == null) { l.PushNil(); return; }
            if (objectIndex.TryGetValue(obj, out int index))
            {
                l.RawGetInteger(LuaRegistry.Index, uboxRef);
                if (l.RawGetInteger(-1, index) == LuaType.UserData) { l.Remove(-2); return; }
                l.Pop(2);
            }
            if (freeIndices.Count > 0) { index = freeIndices.Pop(); objects[index] = obj; }
            else { index = objects.Count; objects.Add(obj); }
            if (!obj.GetType().IsValueType) objectIndex[obj] = index;

            Marshal.WriteInt32(l.NewUserData(4), index);
            l.RawGetInteger(LuaRegistry.Index, MetaRef(obj.GetType()));
            l.SetMetaTable(-2);
            l.RawGetInteger(LuaRegistry.Index, uboxRef);
            l.PushCopy(-2);
            l.RawSetInteger(-2, index);
            l.Pop(1);
        }

        int MetaRef(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (metaRefs.TryGetValue(t, out int r)) return r;
            return defaultMetaRef;
        }

        /// <summary>The object of a userdata this state pushed, or null for any other value.</summary>
        internal object ToObject(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.Type(pos) != LuaType.UserData) return null;
            int index = Marshal.ReadInt32(l.ToUserData(pos));
            return index >= 0 && index < objects.Count ? objects[index] : null;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int CollectObject(IntPtr L)
        {
            try
            {
                LuaState state = Get(L);
                int index = Marshal.ReadInt32(LuaDLL.Get(L).ToUserData(1));
                object obj = state.objects[index];
                if (obj != null && state.objectIndex.TryGetValue(obj, out int current) && current == index)
                    state.objectIndex.Remove(obj);
                state.objects[index] = null;
                state.freeIndices.Push(index);
            }
            catch (Exception) { }
            return 0;
        }

        public void Dispose()
        {
            if (lua == null) return;
            lua.Close();
            s_States.Remove(L);
            lua = null;
            L = IntPtr.Zero;
            objects.Clear();
            objectIndex.Clear();
            pinned.Clear();
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }
}
