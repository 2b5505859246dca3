/*
 * Lets Lua scripts read and write four fields of DOTween's ABSSequentiable through the tolua
 * bridge. Register opens a class table for the type, with object as its base, and binds a string
 * conversion and a getter and setter for each field. Each accessor reads its target object from
 * stack slot 1 and returns how many values it pushed: one for getters and zero for setters. Any
 * exception, including one from a nil or wrongly typed target, goes to toluaL_exception with the
 * target.
 */
using LuaInterface;
using System;

public class DG_Tweening_Core_ABSSequentiableWrap
{
	public static void Register(LuaState L)
	{
		// The RegFunction and RegVar calls attach to the class opened here, so they must stay
		// between BeginClass and EndClass.
		L.BeginClass(typeof(DG.Tweening.Core.ABSSequentiable), typeof(object));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("onStart", new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.get_onStart), new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.set_onStart));
		L.RegVar("sequencedEndPosition", new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.get_sequencedEndPosition), new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.set_sequencedEndPosition));
		L.RegVar("sequencedPosition", new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.get_sequencedPosition), new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.set_sequencedPosition));
		L.RegVar("tweenType", new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.get_tweenType), new LuaCSFunction(DG_Tweening_Core_ABSSequentiableWrap.set_tweenType));
		L.EndClass();
	}
	/// <summary>
	/// This attribute lets ahead-of-time compiled builds hand the static method to the native Lua
	/// runtime as a C function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_onStart(IntPtr L)
	{
		// This is declared outside the try so the catch can pass the target to the error helper,
		// or null if ToObject itself failed.
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// A nil slot gives null, so the field read below throws NullReferenceException. A
			// value of another type throws InvalidCastException. Both go to the catch.
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			DG.Tweening.TweenCallback tweenCallback = aBSSequentiable.onStart;
			ToLua.Push(L, (Delegate)tweenCallback);
			result = 1;
		}
		catch (Exception e)
		{
			// The same nil-value message is used whatever exception was caught, so it may not
			// describe a cast failure.
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index onStart on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_sequencedEndPosition(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			float num = aBSSequentiable.sequencedEndPosition;
			// The float is widened to double because Lua numbers are doubles, so 1.5f arrives as
			// 1.5.
			LuaDLL.lua_pushnumber(L, (double)num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index sequencedEndPosition on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_sequencedPosition(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			float num = aBSSequentiable.sequencedPosition;
			LuaDLL.lua_pushnumber(L, (double)num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index sequencedPosition on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_tweenType(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			DG.Tweening.TweenType tweenType = aBSSequentiable.tweenType;
			// The cast to Enum selects the enum overload of Push.
			ToLua.Push(L, (Enum)tweenType);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index tweenType on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_onStart(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			// CheckDelegate turns the Lua value in slot 2 into a TweenCallback, and the catch
			// below handles a value it can't convert.
			DG.Tweening.TweenCallback onStart = (DG.Tweening.TweenCallback)ToLua.CheckDelegate<DG.Tweening.TweenCallback>(L, 2);
			aBSSequentiable.onStart = onStart;
			// A setter leaves nothing on the stack, so it reports zero results.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index onStart on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_sequencedEndPosition(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			// luaL_checknumber raises a Lua error for a non-numeric argument. The double is
			// narrowed to float, so 0.1 is stored as about 0.100000001.
			float sequencedEndPosition = (float)LuaDLL.luaL_checknumber(L, 2);
			aBSSequentiable.sequencedEndPosition = sequencedEndPosition;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index sequencedEndPosition on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_sequencedPosition(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			float sequencedPosition = (float)LuaDLL.luaL_checknumber(L, 2);
			aBSSequentiable.sequencedPosition = sequencedPosition;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index sequencedPosition on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_tweenType(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DG.Tweening.Core.ABSSequentiable aBSSequentiable = (DG.Tweening.Core.ABSSequentiable)obj;
			// CheckObject checks slot 2 against TweenType before the unboxing cast.
			DG.Tweening.TweenType tweenType = (DG.Tweening.TweenType)ToLua.CheckObject(L, 2, typeof(DG.Tweening.TweenType));
			aBSSequentiable.tweenType = tweenType;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index tweenType on a nil value");
		}
		return result;
	}
}
