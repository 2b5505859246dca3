/*
 * Lets Lua scripts drive LuaFramework.PanelManager. Register installs one C# entry point under
 * each Lua-visible name in the class table opened by BeginClass. Each entry point reads its
 * arguments off the Lua stack, calls the matching PanelManager member and pushes any results back.
 * Entry points that cast slot 1 to a PanelManager serve colon-style instance calls; the others
 * call static members and read arguments from slot 1. Overloads are picked at run time from
 * lua_gettop, and in a few places also from the Lua types at given slots. Each entry point catches
 * C# exceptions and turns them into Lua errors, so a failure never unwinds through the interpreter
 * as a managed exception.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no fields. Lua reaches the class only through the static functions Register installs, so
/// code elsewhere needs no instance of it.
/// </summary>
public class LuaFramework_PanelManagerWrap
{
	public LuaFramework_PanelManagerWrap()
	{
	}

	/// <summary>
	/// Must run once against the LuaState whose class registration is open. Every RegFunction has
	/// to stay between BeginClass and EndClass to land in the PanelManager table. The Lua-visible
	/// names match the static entry points below, apart from the two metamethods at the end.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing Manager as the base type links PanelManager's Lua class to Manager's, so the Lua
		// table is set up as a subclass and not as a standalone type.
		L.BeginClass(typeof(LuaFramework.PanelManager), typeof(Manager));
		// Each string here is the exact key Lua code indexes, including its spelling, for example
		// "GetPanelCompomentObj" and "GetCurDropdowmValue". Renaming a key breaks every Lua caller
		// that uses the old name, even though the C# method behind it does not change.
		L.RegFunction("ShowPanel", new LuaCSFunction(LuaFramework_PanelManagerWrap.ShowPanel));
		L.RegFunction("LoadPrefabid", new LuaCSFunction(LuaFramework_PanelManagerWrap.LoadPrefabid));
		L.RegFunction("CallLuaLoadUI", new LuaCSFunction(LuaFramework_PanelManagerWrap.CallLuaLoadUI));
		L.RegFunction("SetActive", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetActive));
		L.RegFunction("GetActive", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetActive));
		L.RegFunction("CloneGameObject", new LuaCSFunction(LuaFramework_PanelManagerWrap.CloneGameObject));
		L.RegFunction("CloneUIGroup", new LuaCSFunction(LuaFramework_PanelManagerWrap.CloneUIGroup));
		L.RegFunction("GetPanelCompomentObj", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetPanelCompomentObj));
		L.RegFunction("GetPanelComponent", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetPanelComponent));
		L.RegFunction("OnChangeValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.OnChangeValue));
		L.RegFunction("OnChangeRemove", new LuaCSFunction(LuaFramework_PanelManagerWrap.OnChangeRemove));
		L.RegFunction("LuaPanelDestroy", new LuaCSFunction(LuaFramework_PanelManagerWrap.LuaPanelDestroy));
		L.RegFunction("Print64Numb", new LuaCSFunction(LuaFramework_PanelManagerWrap.Print64Numb));
		L.RegFunction("GetActivePanelNames", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetActivePanelNames));
		L.RegFunction("SetButtonEnable", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetButtonEnable));
		L.RegFunction("SetButtonValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetButtonValue));
		L.RegFunction("GetButtonValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetButtonValue));
		L.RegFunction("ButtonAddClick", new LuaCSFunction(LuaFramework_PanelManagerWrap.ButtonAddClick));
		L.RegFunction("ButtonRemoveClick", new LuaCSFunction(LuaFramework_PanelManagerWrap.ButtonRemoveClick));
		L.RegFunction("GetDOTweenAnimation", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetDOTweenAnimation));
		L.RegFunction("DOTweenAnimationPlayMove", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayMove));
		L.RegFunction("DOTweenAnimationPlayMove_Type", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayMove_Type));
		L.RegFunction("DOTweenAnimationPlayFade", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayFade));
		L.RegFunction("DOTweenAnimationPlayFade_Type", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayFade_Type));
		L.RegFunction("DOTweenAnimationPlay", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlay));
		L.RegFunction("DOTweenAnimationPlayAll", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayAll));
		L.RegFunction("DOTweenAnimationRewind", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationRewind));
		L.RegFunction("DOTweenAnimationRewindAll", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationRewindAll));
		L.RegFunction("DOTweenAnimationPlayForward", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayForward));
		L.RegFunction("DOTweenAnimationPlayBackwards", new LuaCSFunction(LuaFramework_PanelManagerWrap.DOTweenAnimationPlayBackwards));
		L.RegFunction("RemoveAllOnComplete", new LuaCSFunction(LuaFramework_PanelManagerWrap.RemoveAllOnComplete));
		L.RegFunction("SetOnCompleteID", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetOnCompleteID));
		L.RegFunction("SetOnComplete", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetOnComplete));
		L.RegFunction("SetOnPlay", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetOnPlay));
		L.RegFunction("InitDropdownValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.InitDropdownValue));
		L.RegFunction("GetCurDropdowmValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetCurDropdowmValue));
		L.RegFunction("SetImageValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetImageValue));
		L.RegFunction("SetIcon", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetIcon));
		L.RegFunction("SetRT", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetRT));
		L.RegFunction("SetTexture", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetTexture));
		L.RegFunction("SetSpine", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSpine));
		L.RegFunction("PlaySpine", new LuaCSFunction(LuaFramework_PanelManagerWrap.PlaySpine));
		L.RegFunction("SetImageFillAmount", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetImageFillAmount));
		L.RegFunction("SetImageColor", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetImageColor));
		L.RegFunction("SetImageRaycastTarget", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetImageRaycastTarget));
		L.RegFunction("SetInputFieldValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetInputFieldValue));
		L.RegFunction("SetInputLimit", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetInputLimit));
		L.RegFunction("SetInputType", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetInputType));
		L.RegFunction("GetInputFieldValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetInputFieldValue));
		L.RegFunction("GetInputValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetInputValue));
		L.RegFunction("InitMiniMapInfo", new LuaCSFunction(LuaFramework_PanelManagerWrap.InitMiniMapInfo));
		L.RegFunction("InitDotItem", new LuaCSFunction(LuaFramework_PanelManagerWrap.InitDotItem));
		L.RegFunction("SetLocalScale", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetLocalScale));
		L.RegFunction("SetLocalRotation", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetLocalRotation));
		L.RegFunction("SetLocalPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetLocalPosition));
		L.RegFunction("GetLocalPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetLocalPosition));
		L.RegFunction("SetSizeDelta", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSizeDelta));
		L.RegFunction("SetParent", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetParent));
		L.RegFunction("SetSliderValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSliderValue));
		L.RegFunction("SetSliderMinValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSliderMinValue));
		L.RegFunction("SetSliderMaxValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSliderMaxValue));
		L.RegFunction("GetSliderValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetSliderValue));
		L.RegFunction("GetSliderMinValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetSliderMinValue));
		L.RegFunction("GetSliderMaxValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetSliderMaxValue));
		L.RegFunction("AddSliderChange", new LuaCSFunction(LuaFramework_PanelManagerWrap.AddSliderChange));
		L.RegFunction("RemoveSliderChange", new LuaCSFunction(LuaFramework_PanelManagerWrap.RemoveSliderChange));
		L.RegFunction("SetTextValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetTextValue));
		L.RegFunction("GetTextValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetTextValue));
		L.RegFunction("SetTextColor", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetTextColor));
		L.RegFunction("SetToggleEnable", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetToggleEnable));
		L.RegFunction("SetToggleisOn", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetToggleisOn));
		L.RegFunction("GetToggleValue", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetToggleValue));
		L.RegFunction("AddToggleChange", new LuaCSFunction(LuaFramework_PanelManagerWrap.AddToggleChange));
		L.RegFunction("RemoveToggleChange", new LuaCSFunction(LuaFramework_PanelManagerWrap.RemoveToggleChange));
		L.RegFunction("InitWarpContent", new LuaCSFunction(LuaFramework_PanelManagerWrap.InitWarpContent));
		L.RegFunction("GetMousePos", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetMousePos));
		L.RegFunction("GetUIMousePos", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetUIMousePos));
		L.RegFunction("GetUIPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetUIPosition));
		L.RegFunction("GetUIPositionInCanvas", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetUIPositionInCanvas));
		L.RegFunction("SetCloneObjPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetCloneObjPosition));
		L.RegFunction("SetCloneObjPositionByItem", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetCloneObjPositionByItem));
		L.RegFunction("SetObjPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetObjPosition));
		L.RegFunction("SetUIPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetUIPosition));
		L.RegFunction("SetSubUIPosition", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSubUIPosition));
		L.RegFunction("SetObjOffset_X", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetObjOffset_X));
		L.RegFunction("SetUIScale", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetUIScale));
		L.RegFunction("SetUIObjSize", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetUIObjSize));
		L.RegFunction("SetObjSize", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetObjSize));
		L.RegFunction("SetObjRotation", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetObjRotation));
		L.RegFunction("ResetCloneObj", new LuaCSFunction(LuaFramework_PanelManagerWrap.ResetCloneObj));
		L.RegFunction("ResetObj", new LuaCSFunction(LuaFramework_PanelManagerWrap.ResetObj));
		L.RegFunction("SetCloneObjName", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetCloneObjName));
		L.RegFunction("SetObjName", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetObjName));
		L.RegFunction("SetCloneObjSiblingIndex", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetCloneObjSiblingIndex));
		L.RegFunction("SetCloneObjLastSibling", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetCloneObjLastSibling));
		L.RegFunction("SetSiblingIndex", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSiblingIndex));
		L.RegFunction("GetPanelCloneGameObject", new LuaCSFunction(LuaFramework_PanelManagerWrap.GetPanelCloneGameObject));
		L.RegFunction("DestroyGameObject", new LuaCSFunction(LuaFramework_PanelManagerWrap.DestroyGameObject));
		L.RegFunction("PlayBaseResAnim", new LuaCSFunction(LuaFramework_PanelManagerWrap.PlayBaseResAnim));
		L.RegFunction("PlayResAnim", new LuaCSFunction(LuaFramework_PanelManagerWrap.PlayResAnim));
		L.RegFunction("SetSubPidPos2EntityHead", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetSubPidPos2EntityHead));
		L.RegFunction("SetEventClickDown", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventClickDown));
		L.RegFunction("DelEventClickDown", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventClickDown));
		L.RegFunction("SetEventClickUp", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventClickUp));
		L.RegFunction("DelEventClickUp", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventClickUp));
		L.RegFunction("SetEventClickEnter", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventClickEnter));
		L.RegFunction("DelEventClickEnter", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventClickEnter));
		L.RegFunction("SetEventClickExit", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventClickExit));
		L.RegFunction("DelEventClickExit", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventClickExit));
		L.RegFunction("SetEventClick", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventClick));
		L.RegFunction("DelEventClick", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventClick));
		L.RegFunction("SetEventBeginDrag", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventBeginDrag));
		L.RegFunction("DelEventBeginDrag", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventBeginDrag));
		L.RegFunction("SetEventDrag", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventDrag));
		L.RegFunction("DelEventDrag", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventDrag));
		L.RegFunction("SetEventEndDrag", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventEndDrag));
		L.RegFunction("DelEventEndDrag", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventEndDrag));
		L.RegFunction("SetEventSelect", new LuaCSFunction(LuaFramework_PanelManagerWrap.SetEventSelect));
		L.RegFunction("DelEventSelect", new LuaCSFunction(LuaFramework_PanelManagerWrap.DelEventSelect));
		// Binding __eq routes Lua's == between two wrapped objects through op_Equality below.
		// Without it, Lua would only compare the userdata identities.
		L.RegFunction("__eq", new LuaCSFunction(LuaFramework_PanelManagerWrap.op_Equality));
		// __tostring reuses ToLua's shared converter, so tostring() on a PanelManager from Lua
		// gives that helper's text and not a raw userdata address.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Closes the class table opened by BeginClass. The two calls pair up, and no registration
		// for this class may follow.
		L.EndClass();
	}

	/// <summary>
	/// Picks among four ShowPanel overloads. It uses the stack count and the Lua types after the
	/// instance slot: a panel id or name at slot 2, a load type at slot 3 and an optional Lua
	/// callback at slot 4. For example, mgr:ShowPanel(12, 1) gives a count of 3 with a number at
	/// slot 2, so the id form runs with a null callback.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowPanel(IntPtr L)
	{
		int result;
		try
		{
			// The count includes the PanelManager at slot 1, so a colon call with two visible
			// arguments yields 3 and one with three arguments yields 4.
			int num = LuaDLL.lua_gettop(L);
			// The numeric-id form is tested before the name form. CheckTypes starts at slot 2, so
			// the instance slot plays no part in choosing a branch.
			if (num == 3 && TypeChecker.CheckTypes<int, int>(L, 2))
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				// lua_tonumber is used without a check because CheckTypes has already vetted the
				// slot. The cast truncates toward zero, so 12.7 becomes uiid 12 and -2.9 becomes
				// -2.
				int uiid = (int)LuaDLL.lua_tonumber(L, 2);
				int loadtype = (int)LuaDLL.lua_tonumber(L, 3);
				// null stands in for the absent slot 4, so ShowPanel receives no completion
				// callback on this path.
				panelManager.ShowPanel(uiid, loadtype, null);
				result = 0;
			}
			else if (num == 3 && TypeChecker.CheckTypes<string, int>(L, 2))
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				string uiname = ToLua.ToString(L, 2);
				int loadtype2 = (int)LuaDLL.lua_tonumber(L, 3);
				panelManager2.ShowPanel(uiname, loadtype2, null);
				result = 0;
			}
			else if (num == 4 && TypeChecker.CheckTypes<string, int, LuaFunction>(L, 2))
			{
				LuaFramework.PanelManager panelManager3 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				string uiname2 = ToLua.ToString(L, 2);
				int loadtype3 = (int)LuaDLL.lua_tonumber(L, 3);
				// ToLuaFunction wraps the Lua function at slot 4 in a LuaFunction object, and
				// ShowPanel receives that object as its callback argument.
				LuaFunction luaFunction = ToLua.ToLuaFunction(L, 4);
				panelManager3.ShowPanel(uiname2, loadtype3, luaFunction);
				result = 0;
			}
			else if (num == 4 && TypeChecker.CheckTypes<int, int, LuaFunction>(L, 2))
			{
				LuaFramework.PanelManager panelManager4 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.lua_tonumber(L, 2);
				int loadtype4 = (int)LuaDLL.lua_tonumber(L, 3);
				LuaFunction luaFunction2 = ToLua.ToLuaFunction(L, 4);
				panelManager4.ShowPanel(uiid2, loadtype4, luaFunction2);
				result = 0;
			}
			else
			{
				// Reached for any other shape, such as a boolean at slot 2 or five slots in all.
				// luaL_throw raises a Lua error carrying this text, and its return value becomes
				// the function's result.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.ShowPanel");
			}
		}
		catch (Exception exception)
		{
			// Any C# exception from the reads or from PanelManager ends up here. toluaL_exception
			// turns it into a Lua error and returns the value the interpreter expects back.
			result = LuaDLL.toluaL_exception(L, exception);
		}
		// The return value is the number of values pushed for Lua. Every ShowPanel branch pushes
		// none, so success returns 0.
		return result;
	}

	/// <summary>
	/// Fixed-shape instance call: self, a numeric id, a name string and a Lua function, exactly
	/// four slots. The values are passed unchanged to PanelManager.LoadPrefabid, apart from
	/// truncating the id to an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadPrefabid(IntPtr L)
	{
		int result;
		try
		{
			// CheckArgsCount rejects any other stack size before any slot is read. Leaving out the
			// callback fails here and never reaches PanelManager.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			// luaL_checknumber raises a Lua argument error if slot 2 is not a number. Otherwise
			// its double is truncated to an int.
			int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
			string uiname = ToLua.CheckString(L, 3);
			// CheckLuaFunction type-checks slot 4 as it converts it, unlike the unchecked
			// ToLuaFunction used after a CheckTypes test in ShowPanel.
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			panelManager.LoadPrefabid(uiid, uiname, func);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call taking a single UI name string. Self plus the name makes the required count of
	/// 2, and nothing is returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CallLuaLoadUI(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			// CheckString type-checks slot 2 and converts it to a C# string for
			// PanelManager.CallLuaLoadUI.
			string uiname = ToLua.CheckString(L, 2);
			panelManager.CallLuaLoadUI(uiname);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Two shapes chosen only by count. Five slots address an object by panel, parent and child
	/// ids; six slots add an index before the flag. No type test happens before branching, so a
	/// wrong type within a matching count is caught by the luaL_check calls, not by the final else.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetActive(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// Five slots means self, three ids and the flag. The flag is always in the last slot
			// in both shapes.
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
				int parentUIid = (int)LuaDLL.luaL_checknumber(L, 3);
				int childUIid = (int)LuaDLL.luaL_checknumber(L, 4);
				// luaL_checkboolean accepts only a real boolean. Truthy values such as 1 or a
				// string raise an argument error instead of being treated as true.
				bool active = LuaDLL.luaL_checkboolean(L, 5);
				panelManager.SetActive(uiid, parentUIid, childUIid, active);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int parentUIid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int childUIid2 = (int)LuaDLL.luaL_checknumber(L, 4);
				int index = (int)LuaDLL.luaL_checknumber(L, 5);
				bool active2 = LuaDLL.luaL_checkboolean(L, 6);
				panelManager2.SetActive(uiid2, parentUIid2, childUIid2, index, active2);
				result = 0;
			}
			else
			{
				// Any count other than five or six ends here. For example, a call that leaves out
				// the flag gives four slots and raises this error.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetActive");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Query counterpart of SetActive, with the same id order minus the flag. Four slots pass three
	/// ids, five add an index. Either branch pushes one boolean and returns 1, so Lua receives it
	/// as the call's value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetActive(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
				int parentUIid = (int)LuaDLL.luaL_checknumber(L, 3);
				int childUIid = (int)LuaDLL.luaL_checknumber(L, 4);
				bool active = panelManager.GetActive(uiid, parentUIid, childUIid);
				// A single boolean is pushed, and the returned 1 tells Lua to take exactly that
				// value as the result.
				LuaDLL.lua_pushboolean(L, active);
				result = 1;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int parentUIid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int childUIid2 = (int)LuaDLL.luaL_checknumber(L, 4);
				int index = (int)LuaDLL.luaL_checknumber(L, 5);
				bool active2 = panelManager2.GetActive(uiid2, parentUIid2, childUIid2, index);
				LuaDLL.lua_pushboolean(L, active2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetActive");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Static call with no self slot: panel id at slot 1, child id at slot 2, exactly two slots.
	/// The int PanelManager.CloneGameObject returns is pushed as a Lua integer, so Lua gets a plain
	/// number and not a wrapped object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CloneGameObject(IntPtr L)
	{
		int result;
		try
		{
			// Two slots exactly. A colon-style call from Lua would add an object at slot 1 and
			// fail this check, because this entry point expects a static call.
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			int instanceID = LuaFramework.PanelManager.CloneGameObject(uiID, childObj);
			// lua_pushinteger keeps the int exact on the Lua side, and the returned 1 makes it the
			// call's result.
			LuaDLL.lua_pushinteger(L, instanceID);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Same shape as CloneGameObject: two numeric slots in, one integer out, pushed with
	/// lua_pushinteger. The static PanelManager.CloneUIGroup produces the integer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CloneUIGroup(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			// The int result is passed straight through with no check, so any value PanelManager
			// chooses to return reaches Lua unchanged.
			int instanceID = LuaFramework.PanelManager.CloneUIGroup(uiID, childObj);
			LuaDLL.lua_pushinteger(L, instanceID);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Static lookup taking three or four numeric slots: the panel id followed by two or three
	/// child ids. The GameObject found is pushed as a wrapped object by PushSealed, one value in
	/// either shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPanelCompomentObj(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj1 = (int)LuaDLL.luaL_checknumber(L, 2);
				int childObj2 = (int)LuaDLL.luaL_checknumber(L, 3);
				UnityEngine.GameObject panelCompomentObj = LuaFramework.PanelManager.GetPanelCompomentObj(uiID, childObj1, childObj2);
				// PushSealed pushes the GameObject as a wrapped Lua value, which is why this entry
				// point returns an object rather than an integer like CloneGameObject.
				ToLua.PushSealed<UnityEngine.GameObject>(L, panelCompomentObj);
				result = 1;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int childObj3 = (int)LuaDLL.luaL_checknumber(L, 4);
				UnityEngine.GameObject panelCompomentObj2 = LuaFramework.PanelManager.GetPanelCompomentObj(uiID2, child1Obj, child2Obj, childObj3);
				ToLua.PushSealed<UnityEngine.GameObject>(L, panelCompomentObj2);
				result = 1;
			}
			else
			{
				// Counts other than three or four raise this error. A colon call with three ids
				// would give four slots and take the branch above with a shifted meaning, because
				// slot 1 would hold the caller's object.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetPanelCompomentObj");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// The component name is always the last slot, after one, two or three ids, so the count alone
	/// fixes where it sits. Count 3 reads the name at slot 3, count 4 at slot 4 and count 5 at slot
	/// 5. Each branch pushes the int result from PanelManager.GetPanelComponent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPanelComponent(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				// CheckString raises a Lua error if the name slot is not a string, before
				// PanelManager is called.
				string componentName = ToLua.CheckString(L, 3);
				int panelComponent = LuaFramework.PanelManager.GetPanelComponent(uiID, child1Obj, componentName);
				// The int result is pushed as a Lua integer and the function returns 1.
				LuaDLL.lua_pushinteger(L, panelComponent);
				result = 1;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string componentName2 = ToLua.CheckString(L, 4);
				int panelComponent2 = LuaFramework.PanelManager.GetPanelComponent(uiID2, child1Obj2, child2Obj, componentName2);
				LuaDLL.lua_pushinteger(L, panelComponent2);
				result = 1;
			}
			else if (num == 5)
			{
				int uiID3 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj3 = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 4);
				string componentName3 = ToLua.CheckString(L, 5);
				int panelComponent3 = LuaFramework.PanelManager.GetPanelComponent(uiID3, child1Obj3, child2Obj2, childObj, componentName3);
				LuaDLL.lua_pushinteger(L, panelComponent3);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetPanelComponent");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly four slots: panel id, child id, object id and a Lua function. All are passed to the
	/// static PanelManager.OnChangeValue, and nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnChangeValue(IntPtr L)
	{
		int result;
		try
		{
			// A fixed count of 4 means the callback cannot be left out. OnChangeRemove is the
			// entry point that takes the ids alone.
			ToLua.CheckArgsCount(L, 4);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childID = (int)LuaDLL.luaL_checknumber(L, 2);
			int goID = (int)LuaDLL.luaL_checknumber(L, 3);
			LuaFunction func = ToLua.CheckLuaFunction(L, 4);
			LuaFramework.PanelManager.OnChangeValue(uiID, childID, goID, func);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Takes the same three ids as OnChangeValue in the same positions, without the function slot.
	/// Exactly three slots are required.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnChangeRemove(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childID = (int)LuaDLL.luaL_checknumber(L, 2);
			int goID = (int)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.OnChangeRemove(uiID, childID, goID);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call: self at slot 1 and the panel id at slot 2. The id is truncated to an int
	/// before PanelManager.LuaPanelDestroy runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LuaPanelDestroy(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
			panelManager.LuaPanelDestroy(uiid);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// The only entry point that reads a 64-bit integer. tolua_checkint64 yields a long, so the
	/// value reaches PanelManager.Print64Numb without the int narrowing the other entry points
	/// apply to ids.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Print64Numb(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// tolua_checkint64 raises a Lua error when slot 1 cannot be read as a 64-bit integer.
			long numb = LuaDLL.tolua_checkint64(L, 1);
			LuaFramework.PanelManager.Print64Numb(numb);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call with nothing after self. The string array from PanelManager is pushed as one
	/// Lua value by ToLua.Push, so the call returns a single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetActivePanelNames(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
			string[] activePanelNames = panelManager.GetActivePanelNames();
			// ToLua.Push converts the whole string array into one Lua value, hence the returned
			// count of 1 and not one value per name.
			ToLua.Push(L, activePanelNames);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Button enable toggle in two depths. Three slots address a direct child of the panel; four
	/// slots go one child deeper. The boolean is always the last slot and must be a real boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetButtonEnable(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				// A number or nil here raises an argument error, because luaL_checkboolean accepts
				// only true or false.
				bool value = LuaDLL.luaL_checkboolean(L, 3);
				LuaFramework.PanelManager.SetButtonEnable(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				bool value2 = LuaDLL.luaL_checkboolean(L, 4);
				LuaFramework.PanelManager.SetButtonEnable(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetButtonEnable");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a button's string value at one or two child levels. The string is always last, at slot
	/// 3 or slot 4, and the call returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetButtonValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj1 = (int)LuaDLL.luaL_checknumber(L, 2);
				// CheckString converts slot 3 and raises a Lua error if it is not a string.
				string value = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetButtonValue(uiID, childObj1, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string value2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetButtonValue(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetButtonValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Reads a button's string value. Two slots address one child level and three slots address
	/// two. Either branch pushes one string with lua_pushstring and returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetButtonValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string buttonValue = LuaFramework.PanelManager.GetButtonValue(uiID, childObj);
				// lua_pushstring hands the C# string to Lua as the single result.
				LuaDLL.lua_pushstring(L, buttonValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string buttonValue2 = LuaFramework.PanelManager.GetButtonValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushstring(L, buttonValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetButtonValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Adds a Lua click handler to a button at one or two child levels. The function is always the
	/// last slot, so the count alone decides how many ids precede it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ButtonAddClick(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				// CheckLuaFunction checks slot 3's type and wraps it as the LuaFunction passed to
				// PanelManager.ButtonAddClick.
				LuaFunction luaFunction = ToLua.CheckLuaFunction(L, 3);
				LuaFramework.PanelManager.ButtonAddClick(uiID, childObj, luaFunction);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFunction luaFunction2 = ToLua.CheckLuaFunction(L, 4);
				LuaFramework.PanelManager.ButtonAddClick(uiID2, child1Obj, child2Obj, luaFunction2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.ButtonAddClick");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Counterpart of ButtonAddClick, taking the same ids without the function. Two slots address
	/// one child level and three address two.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ButtonRemoveClick(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.ButtonRemoveClick(uiID, childObj);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.ButtonRemoveClick(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.ButtonRemoveClick");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Looks up a tween by string id on an object one or two levels below the panel. The string id
	/// is the last slot. The int PanelManager returns is pushed to Lua, so Lua holds a number and
	/// not the tween.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDOTweenAnimation(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string id = ToLua.CheckString(L, 3);
				int dOTweenAnimation = LuaFramework.PanelManager.GetDOTweenAnimation(uiID, childObj, id);
				// One integer result. Lua reads it as the call's value because the function
				// returns 1.
				LuaDLL.lua_pushinteger(L, dOTweenAnimation);
				result = 1;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string id2 = ToLua.CheckString(L, 4);
				int dOTweenAnimation2 = LuaFramework.PanelManager.GetDOTweenAnimation(uiID2, child1Obj, child2Obj, id2);
				LuaDLL.lua_pushinteger(L, dOTweenAnimation2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetDOTweenAnimation");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Starts a move tween. Seven slots address a single object id; eight slots replace it with two
	/// child ids. Both shapes keep start X/Y, a direction flag and target X/Y in the same relative
	/// order, so the eight-slot form is the seven-slot one shifted right by one.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayMove(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 7)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				// Coordinates are narrowed from Lua's double to float. Small values such as 120.5
				// survive exactly, while very precise doubles lose digits.
				float startX = (float)LuaDLL.luaL_checknumber(L, 3);
				float startY = (float)LuaDLL.luaL_checknumber(L, 4);
				// The direction flag sits between the start and target coordinates. Passing it
				// anywhere else makes luaL_checkboolean reject that slot.
				bool isToRight = LuaDLL.luaL_checkboolean(L, 5);
				float toX = (float)LuaDLL.luaL_checknumber(L, 6);
				float toY = (float)LuaDLL.luaL_checknumber(L, 7);
				LuaFramework.PanelManager.DOTweenAnimationPlayMove(uiID, goID, startX, startY, isToRight, toX, toY);
				result = 0;
			}
			else if (num == 8)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float startX2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float startY2 = (float)LuaDLL.luaL_checknumber(L, 5);
				bool isToRight2 = LuaDLL.luaL_checkboolean(L, 6);
				float toX2 = (float)LuaDLL.luaL_checknumber(L, 7);
				float toY2 = (float)LuaDLL.luaL_checknumber(L, 8);
				LuaFramework.PanelManager.DOTweenAnimationPlayMove(uiID2, child1Obj, child2Obj, startX2, startY2, isToRight2, toX2, toY2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayMove");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Like DOTweenAnimationPlayMove with an extra int type inserted right after the object ids, so
	/// the counts grow to eight and nine. The type slot is truncated to an int before the float
	/// coordinates are read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayMove_Type(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 8)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				// The type value sits at slot 3 in this shape and is truncated, so 2.5 passes as
				// 2.
				int type = (int)LuaDLL.luaL_checknumber(L, 3);
				float startX = (float)LuaDLL.luaL_checknumber(L, 4);
				float startY = (float)LuaDLL.luaL_checknumber(L, 5);
				bool isToRight = LuaDLL.luaL_checkboolean(L, 6);
				float toX = (float)LuaDLL.luaL_checknumber(L, 7);
				float toY = (float)LuaDLL.luaL_checknumber(L, 8);
				LuaFramework.PanelManager.DOTweenAnimationPlayMove_Type(uiID, goID, type, startX, startY, isToRight, toX, toY);
				result = 0;
			}
			else if (num == 9)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int type2 = (int)LuaDLL.luaL_checknumber(L, 4);
				float startX2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float startY2 = (float)LuaDLL.luaL_checknumber(L, 6);
				bool isToRight2 = LuaDLL.luaL_checkboolean(L, 7);
				float toX2 = (float)LuaDLL.luaL_checknumber(L, 8);
				float toY2 = (float)LuaDLL.luaL_checknumber(L, 9);
				LuaFramework.PanelManager.DOTweenAnimationPlayMove_Type(uiID2, child1Obj, child2Obj, type2, startX2, startY2, isToRight2, toX2, toY2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayMove_Type");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Starts a fade tween from a start value to an end value, with a flag and a duration. Six
	/// slots use a single object id; seven slots use two child ids and shift every later value by
	/// one.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayFade(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 6)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				float startValue = (float)LuaDLL.luaL_checknumber(L, 3);
				float endValue = (float)LuaDLL.luaL_checknumber(L, 4);
				bool isToAlpha = LuaDLL.luaL_checkboolean(L, 5);
				// The duration is the last slot in both shapes and is narrowed to float like the
				// fade values.
				float duration = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.DOTweenAnimationPlayFade(uiID, goID, startValue, endValue, isToAlpha, duration);
				result = 0;
			}
			else if (num == 7)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float startValue2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float endValue2 = (float)LuaDLL.luaL_checknumber(L, 5);
				bool isToAlpha2 = LuaDLL.luaL_checkboolean(L, 6);
				float duration2 = (float)LuaDLL.luaL_checknumber(L, 7);
				LuaFramework.PanelManager.DOTweenAnimationPlayFade(uiID2, child1Obj, child2Obj, startValue2, endValue2, isToAlpha2, duration2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayFade");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Fade variant with an int type right after the object ids, so the counts become seven and
	/// eight. The value order after the type matches DOTweenAnimationPlayFade exactly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayFade_Type(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 7)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				// The type is read as a truncated int before the float values that follow it.
				int type = (int)LuaDLL.luaL_checknumber(L, 3);
				float startValue = (float)LuaDLL.luaL_checknumber(L, 4);
				float endValue = (float)LuaDLL.luaL_checknumber(L, 5);
				bool isToAlpha = LuaDLL.luaL_checkboolean(L, 6);
				float duration = (float)LuaDLL.luaL_checknumber(L, 7);
				LuaFramework.PanelManager.DOTweenAnimationPlayFade_Type(uiID, goID, type, startValue, endValue, isToAlpha, duration);
				result = 0;
			}
			else if (num == 8)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int type2 = (int)LuaDLL.luaL_checknumber(L, 4);
				float startValue2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float endValue2 = (float)LuaDLL.luaL_checknumber(L, 6);
				bool isToAlpha2 = LuaDLL.luaL_checkboolean(L, 7);
				float duration2 = (float)LuaDLL.luaL_checknumber(L, 8);
				LuaFramework.PanelManager.DOTweenAnimationPlayFade_Type(uiID2, child1Obj, child2Obj, type2, startValue2, endValue2, isToAlpha2, duration2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayFade_Type");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Plays the tween on an object addressed by one id (two slots) or two child ids (three slots).
	/// Nothing is returned. The same two shapes recur in the five tween controls that follow.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlay(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DOTweenAnimationPlay(uiID, goID);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.DOTweenAnimationPlay(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlay");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Same two- or three-slot addressing as DOTweenAnimationPlay, forwarded to
	/// PanelManager.DOTweenAnimationPlayAll.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayAll(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DOTweenAnimationPlayAll(uiID, goID);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.DOTweenAnimationPlayAll(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayAll");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Rewind call with the same addressing: panel plus one object id, or panel plus two child ids.
	/// Any other count raises the named error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationRewind(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DOTweenAnimationRewind(uiID, goID);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.DOTweenAnimationRewind(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationRewind");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Rewind-all counterpart using the two- or three-slot addressing of the other tween controls.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationRewindAll(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DOTweenAnimationRewindAll(uiID, goID);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.DOTweenAnimationRewindAll(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationRewindAll");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Play-forward call using the same two- or three-slot addressing as the other tween controls,
	/// with no return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayForward(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DOTweenAnimationPlayForward(uiID, goID);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.DOTweenAnimationPlayForward(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayForward");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Play-backwards call using the two- or three-slot addressing of the tween family, with no
	/// return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOTweenAnimationPlayBackwards(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DOTweenAnimationPlayBackwards(uiID, goID);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.DOTweenAnimationPlayBackwards(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DOTweenAnimationPlayBackwards");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call clearing completion callbacks. Three slots give self, panel id and object id;
	/// four slots insert a child id at slot 3, before the object id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveAllOnComplete(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid = (int)LuaDLL.luaL_checknumber(L, 3);
				panelManager.RemoveAllOnComplete(uiid, goid);
				result = 0;
			}
			else if (num == 4)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int childid = (int)LuaDLL.luaL_checknumber(L, 3);
				int goid2 = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager2.RemoveAllOnComplete(uiid2, childid, goid2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.RemoveAllOnComplete");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call assigning a numeric id for completion. Four slots pass a null callback; five
	/// slots add a Lua function at slot 5. The three ids keep the same positions in both shapes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOnCompleteID(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid = (int)LuaDLL.luaL_checknumber(L, 3);
				int id = (int)LuaDLL.luaL_checknumber(L, 4);
				// null is passed for the callback when the caller supplied only the three numbers.
				panelManager.SetOnCompleteID(uiid, goid, id, null);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int id2 = (int)LuaDLL.luaL_checknumber(L, 4);
				// CheckLuaFunction type-checks slot 5 as it converts it. This shape is chosen by
				// count alone, with no prior CheckTypes test.
				LuaFunction luaFunction = ToLua.CheckLuaFunction(L, 5);
				panelManager2.SetOnCompleteID(uiid2, goid2, id2, luaFunction);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetOnCompleteID");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call with four shapes. Three slots pass no callback. Four slots branch on slot 4's
	/// type: a function attaches a callback, a number names a child id. Five slots take a child id
	/// and a callback. The child id's position differs between the four- and five-slot forms, so
	/// callers must match the one they use.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOnComplete(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// Three slots: self, panel id and object id, with a null callback.
			if (num == 3)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid = (int)LuaDLL.luaL_checknumber(L, 3);
				panelManager.SetOnComplete(uiid, goid, null);
				result = 0;
			}
			else if (num == 4 && TypeChecker.CheckTypes<LuaFunction>(L, 4))
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFunction luaFunction = ToLua.ToLuaFunction(L, 4);
				panelManager2.SetOnComplete(uiid2, goid2, luaFunction);
				result = 0;
			}
			else if (num == 4 && TypeChecker.CheckTypes<int>(L, 4))
			{
				LuaFramework.PanelManager panelManager3 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid3 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid3 = (int)LuaDLL.luaL_checknumber(L, 3);
				// lua_tonumber is unchecked here because CheckTypes<int> has already accepted slot
				// 4.
				int childid = (int)LuaDLL.lua_tonumber(L, 4);
				panelManager3.SetOnComplete(uiid3, goid3, childid, null);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager4 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid4 = (int)LuaDLL.luaL_checknumber(L, 2);
				int childid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goid4 = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction luaFunction2 = ToLua.CheckLuaFunction(L, 5);
				panelManager4.SetOnComplete(uiid4, childid2, goid4, luaFunction2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetOnComplete");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call with four shapes. Four slots give ids and a flag with no callback. Five slots
	/// branch on the types at slots 4 and 5: bool then function, or int then bool. Six slots give a
	/// child id, an object id, a flag and a callback.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOnPlay(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// Four slots: self, panel id, object id and a flag that must be a real boolean.
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid = (int)LuaDLL.luaL_checknumber(L, 3);
				bool wasfirst = LuaDLL.luaL_checkboolean(L, 4);
				panelManager.SetOnPlay(uiid, goid, wasfirst, null);
				result = 0;
			}
			else if (num == 5 && TypeChecker.CheckTypes<bool, LuaFunction>(L, 4))
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				// lua_toboolean is enough here because CheckTypes has confirmed slot 4 holds a
				// boolean.
				bool wasfirst2 = LuaDLL.lua_toboolean(L, 4);
				LuaFunction luaFunction = ToLua.ToLuaFunction(L, 5);
				panelManager2.SetOnPlay(uiid2, goid2, wasfirst2, luaFunction);
				result = 0;
			}
			else if (num == 5 && TypeChecker.CheckTypes<int, bool>(L, 4))
			{
				LuaFramework.PanelManager panelManager3 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid3 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goid3 = (int)LuaDLL.luaL_checknumber(L, 3);
				int childid = (int)LuaDLL.lua_tonumber(L, 4);
				bool wasfirst3 = LuaDLL.lua_toboolean(L, 5);
				panelManager3.SetOnPlay(uiid3, goid3, childid, wasfirst3, null);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager4 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiid4 = (int)LuaDLL.luaL_checknumber(L, 2);
				int childid2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goid4 = (int)LuaDLL.luaL_checknumber(L, 4);
				bool wasfirst4 = LuaDLL.luaL_checkboolean(L, 5);
				LuaFunction luaFunction2 = ToLua.CheckLuaFunction(L, 6);
				panelManager4.SetOnPlay(uiid4, childid2, goid4, wasfirst4, luaFunction2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetOnPlay");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Fills a dropdown from a Lua array of strings and a current selection. Four slots address one
	/// child level, five slots address two. The string array always comes just before the final
	/// selection number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitDropdownValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				// CheckStringArray converts the Lua value at slot 3 into a C# string array and
				// raises an error if it cannot.
				string[] strList = ToLua.CheckStringArray(L, 3);
				// The current selection is truncated to an int after the array is read.
				int currentValue = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.InitDropdownValue(uiID, childObj, strList, currentValue);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string[] strList2 = ToLua.CheckStringArray(L, 4);
				int currentValue2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.InitDropdownValue(uiID2, child1Obj, child2Obj, strList2, currentValue2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.InitDropdownValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Returns the dropdown's current value as a string. Two slots address one child level and
	/// three address two. One value is pushed either way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurDropdowmValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string curDropdowmValue = LuaFramework.PanelManager.GetCurDropdowmValue(uiID, childObj);
				LuaDLL.lua_pushstring(L, curDropdowmValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string curDropdowmValue2 = LuaFramework.PanelManager.GetCurDropdowmValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushstring(L, curDropdowmValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetCurDropdowmValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Assigns an image by a string name at one or two child levels. The name is the last slot, and
	/// nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetImageValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string bytesName = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetImageValue(uiID, childObj, bytesName);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string bytesName2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetImageValue(uiID2, child1Obj, child2Obj, bytesName2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetImageValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets an icon by string name at one, two or three child levels below the panel. The name is
	/// always the last slot, at slot 3, 4 or 5 for counts 3, 4 and 5.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetIcon(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string bytesName = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetIcon(uiID, childObj, bytesName);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string bytesName2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetIcon(uiID2, child1Obj, child2Obj, bytesName2);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID3 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int child3Obj = (int)LuaDLL.luaL_checknumber(L, 4);
				string bytesName3 = ToLua.CheckString(L, 5);
				LuaFramework.PanelManager.SetIcon(uiID3, child1Obj2, child2Obj2, child3Obj, bytesName3);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetIcon");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Passes a string named urlName to PanelManager.SetRT for a child one or two levels deep. The
	/// string is the final slot in both shapes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRT(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string urlName = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetRT(uiID, childObj, urlName);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string urlName2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetRT(uiID2, child1Obj, child2Obj, urlName2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetRT");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a texture from a string at one or two child levels. The string is always last, and
	/// nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTexture(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string url = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetTexture(uiID, childObj, url);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string url2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetTexture(uiID2, child1Obj, child2Obj, url2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetTexture");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Assigns skeleton data by name to a child one or two levels deep. The name is the last slot
	/// and must be a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSpine(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string skeletonDataName = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetSpine(uiID, childObj, skeletonDataName);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string skeletonDataName2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetSpine(uiID2, child1Obj, child2Obj, skeletonDataName2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetSpine");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Plays a named animation with a loop flag. Four slots address one child level and five
	/// address two. The loop flag is always last and must be a real boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlaySpine(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string animation = ToLua.CheckString(L, 3);
				// luaL_checkboolean rejects nil, so a caller must pass false explicitly to turn
				// looping off.
				bool loop = LuaDLL.luaL_checkboolean(L, 4);
				LuaFramework.PanelManager.PlaySpine(uiID, childObj, animation, loop);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string animation2 = ToLua.CheckString(L, 4);
				bool loop2 = LuaDLL.luaL_checkboolean(L, 5);
				LuaFramework.PanelManager.PlaySpine(uiID2, child1Obj, child2Obj, animation2, loop2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.PlaySpine");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets an image fill amount as a float, with the value last after one or two child ids. The
	/// double from Lua is narrowed to float before the call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetImageFillAmount(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				float value = (float)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.SetImageFillAmount(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float value2 = (float)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetImageFillAmount(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetImageFillAmount");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets an image colour from three float channels r, g and b, with no alpha slot. Five slots
	/// address one child level and six address two.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetImageColor(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				// The three channels are read in r, g, b order from consecutive slots, so swapping
				// them in Lua swaps colours.
				float r = (float)LuaDLL.luaL_checknumber(L, 3);
				float g = (float)LuaDLL.luaL_checknumber(L, 4);
				float b = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetImageColor(uiID, childObj, r, g, b);
				result = 0;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float r2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float g2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float b2 = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.SetImageColor(uiID2, child1Obj, child2Obj, r2, g2, b2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetImageColor");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Toggles an image's raycast target flag at one or two child levels. The flag is last and must
	/// be a real boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetImageRaycastTarget(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				bool value = LuaDLL.luaL_checkboolean(L, 3);
				LuaFramework.PanelManager.SetImageRaycastTarget(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				bool value2 = LuaDLL.luaL_checkboolean(L, 4);
				LuaFramework.PanelManager.SetImageRaycastTarget(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetImageRaycastTarget");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Writes a string into an input field at one or two child levels. The string is the last slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetInputFieldValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string value = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetInputFieldValue(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string value2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetInputFieldValue(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetInputFieldValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Passes an int limit to an input field. Three slots address one child level and four address
	/// two. A fractional limit such as 10.9 reaches PanelManager as 10.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetInputLimit(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				int value = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.SetInputLimit(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int value2 = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetInputLimit(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetInputLimit");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Passes an int input type to an input field, with the value last after one or two child ids.
	/// The value is truncated like the ids.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetInputType(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				int value = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.SetInputType(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int value2 = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetInputType(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetInputType");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Reads an input field's value as a string at one or two child levels and pushes it as the
	/// single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInputFieldValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string inputFieldValue = LuaFramework.PanelManager.GetInputFieldValue(uiID, childObj);
				LuaDLL.lua_pushstring(L, inputFieldValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string inputFieldValue2 = LuaFramework.PanelManager.GetInputFieldValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushstring(L, inputFieldValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetInputFieldValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Calls the separate PanelManager.GetInputValue with the same addressing as
	/// GetInputFieldValue. Each branch pushes one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInputValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string inputValue = LuaFramework.PanelManager.GetInputValue(uiID, childObj);
				LuaDLL.lua_pushstring(L, inputValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string inputValue2 = LuaFramework.PanelManager.GetInputValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushstring(L, inputValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetInputValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three numeric slots: panel id, child id and object id, passed to the static
	/// PanelManager.InitMiniMapInfo with nothing returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitMiniMapInfo(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			int goID = (int)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.InitMiniMapInfo(uiID, childObj, goID);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Takes two trailing ints named xtiao and ytiao after the object addressing. Five slots use
	/// panel id, dot item id and one object id; six slots use two child ids in place of the single
	/// object id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitDotItem(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int dotItemID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int xtiao = (int)LuaDLL.luaL_checknumber(L, 4);
				int ytiao = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.InitDotItem(uiID, dotItemID, goID, xtiao, ytiao);
				result = 0;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int dotItemID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 4);
				int xtiao2 = (int)LuaDLL.luaL_checknumber(L, 5);
				int ytiao2 = (int)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.InitDotItem(uiID2, dotItemID2, child1Obj, child2Obj, xtiao2, ytiao2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.InitDotItem");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a local scale from three floats. Five slots address a single object id; six slots
	/// address two child ids and shift the floats to slots 4 to 6.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLocalScale(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				float scaleX = (float)LuaDLL.luaL_checknumber(L, 3);
				float scaleY = (float)LuaDLL.luaL_checknumber(L, 4);
				float scaleZ = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetLocalScale(uiID, goID, scaleX, scaleY, scaleZ);
				result = 0;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float scaleX2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float scaleY2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float scaleZ2 = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.SetLocalScale(uiID2, child1Obj, child2Obj, scaleX2, scaleY2, scaleZ2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetLocalScale");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a local rotation from three floats in x, y, z order, after one object id or two child
	/// ids. The floats are narrowed from Lua doubles.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLocalRotation(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				float rotationX = (float)LuaDLL.luaL_checknumber(L, 3);
				float rotationY = (float)LuaDLL.luaL_checknumber(L, 4);
				float rotationZ = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetLocalRotation(uiID, goID, rotationX, rotationY, rotationZ);
				result = 0;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float rotationX2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float rotationY2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float rotationZ2 = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.SetLocalRotation(uiID2, child1Obj, child2Obj, rotationX2, rotationY2, rotationZ2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetLocalRotation");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a local position from x, y and z floats. The count picks single-object or two-child
	/// addressing, and the three floats are always the last slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLocalPosition(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				float x = (float)LuaDLL.luaL_checknumber(L, 3);
				float y = (float)LuaDLL.luaL_checknumber(L, 4);
				float z = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetLocalPosition(uiID, goID, x, y, z);
				result = 0;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float x2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float y2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float z2 = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.SetLocalPosition(uiID2, child1Obj, child2Obj, x2, y2, z2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetLocalPosition");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Returns a local position as three numbers. Five slots carry panel and object ids plus three
	/// trailing values that are never read; six slots carry three ids plus those three. The
	/// trailing slots line up with the out parameters and must be present for the count to match.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLocalPosition(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				// The three out floats are filled by PanelManager.GetLocalPosition. Nothing from
				// slots 3 to 5 is read into them.
				float value;
				float value2;
				float value3;
				LuaFramework.PanelManager.GetLocalPosition(uiID, goID, out value, out value2, out value3);
				// Each float is widened back to double and pushed in x, y, z order, and the
				// returned 3 gives Lua three results.
				LuaDLL.lua_pushnumber(L, (double)value);
				LuaDLL.lua_pushnumber(L, (double)value2);
				LuaDLL.lua_pushnumber(L, (double)value3);
				result = 3;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float value4;
				float value5;
				float value6;
				LuaFramework.PanelManager.GetLocalPosition(uiID2, child1Obj, child2Obj, out value4, out value5, out value6);
				LuaDLL.lua_pushnumber(L, (double)value4);
				LuaDLL.lua_pushnumber(L, (double)value5);
				LuaDLL.lua_pushnumber(L, (double)value6);
				result = 3;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetLocalPosition");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a size from two floats x and y. Four slots address one object id and five address two
	/// child ids. The floats are always the last two slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSizeDelta(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				float x = (float)LuaDLL.luaL_checknumber(L, 3);
				float y = (float)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetSizeDelta(uiID, goID, x, y);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float x2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float y2 = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetSizeDelta(uiID2, child1Obj, child2Obj, x2, y2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetSizeDelta");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Reparents an object. Three slots give panel id, parent object id and child object id; four
	/// slots give two child ids for the parent, then the child object id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetParent(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				int childGoID = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.SetParent(uiID, goID, childGoID);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				int childGoID2 = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetParent(uiID2, child1Obj, child2Obj, childGoID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetParent");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a slider value as a float at one or two child levels. The value is last and narrowed
	/// from double.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSliderValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				float value = (float)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.SetSliderValue(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float value2 = (float)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetSliderValue(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetSliderValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three slots: panel id, child id and a float minimum, with no deeper addressing
	/// unlike SetSliderValue.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSliderMinValue(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float value = (float)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.SetSliderMinValue(uiID, childObj, value);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three slots setting a float maximum. Like SetSliderMinValue, it offers only one
	/// child level.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSliderMaxValue(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float value = (float)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.SetSliderMaxValue(uiID, childObj, value);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Reads a slider value at one or two child levels. The float is widened to double and pushed
	/// as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSliderValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				float sliderValue = LuaFramework.PanelManager.GetSliderValue(uiID, childObj);
				// The float is widened to double before pushing, since Lua numbers here are
				// doubles.
				LuaDLL.lua_pushnumber(L, (double)sliderValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float sliderValue2 = LuaFramework.PanelManager.GetSliderValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushnumber(L, (double)sliderValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetSliderValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly two slots, panel id and child id. One float minimum is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSliderMinValue(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float sliderMinValue = LuaFramework.PanelManager.GetSliderMinValue(uiID, childObj);
			LuaDLL.lua_pushnumber(L, (double)sliderMinValue);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly two slots, panel id and child id. One float maximum is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSliderMaxValue(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float sliderMaxValue = LuaFramework.PanelManager.GetSliderMaxValue(uiID, childObj);
			LuaDLL.lua_pushnumber(L, (double)sliderMaxValue);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Attaches a Lua function for slider changes at one or two child levels. The function is the
	/// last slot, and its type is checked on conversion.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddSliderChange(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFunction luaFunction = ToLua.CheckLuaFunction(L, 3);
				LuaFramework.PanelManager.AddSliderChange(uiID, childObj, luaFunction);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFunction luaFunction2 = ToLua.CheckLuaFunction(L, 4);
				LuaFramework.PanelManager.AddSliderChange(uiID2, child1Obj, child2Obj, luaFunction2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.AddSliderChange");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the slider change hook using the same ids as AddSliderChange without the function.
	/// Two or three slots are accepted.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveSliderChange(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.RemoveSliderChange(uiID, childObj);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.RemoveSliderChange(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.RemoveSliderChange");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Writes a string into a text element at one or two child levels. The string is the last slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTextValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string value = ToLua.CheckString(L, 3);
				LuaFramework.PanelManager.SetTextValue(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string value2 = ToLua.CheckString(L, 4);
				LuaFramework.PanelManager.SetTextValue(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetTextValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Reads a text element's string at one or two child levels and pushes it as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTextValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string textValue = LuaFramework.PanelManager.GetTextValue(uiID, childObj);
				LuaDLL.lua_pushstring(L, textValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string textValue2 = LuaFramework.PanelManager.GetTextValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushstring(L, textValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetTextValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a text colour from four float channels r, g, b and a, unlike SetImageColor which takes
	/// no alpha. Six slots address one child level and seven address two.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTextColor(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 6)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				float r = (float)LuaDLL.luaL_checknumber(L, 3);
				float g = (float)LuaDLL.luaL_checknumber(L, 4);
				float b = (float)LuaDLL.luaL_checknumber(L, 5);
				// Alpha is the fourth channel and the last slot, so a caller porting a
				// SetImageColor call must add it or the count no longer matches.
				float a = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.SetTextColor(uiID, childObj, r, g, b, a);
				result = 0;
			}
			else if (num == 7)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				float r2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float g2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float b2 = (float)LuaDLL.luaL_checknumber(L, 6);
				float a2 = (float)LuaDLL.luaL_checknumber(L, 7);
				LuaFramework.PanelManager.SetTextColor(uiID2, child1Obj, child2Obj, r2, g2, b2, a2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetTextColor");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a toggle's enabled flag at one or two child levels. The flag is last and must be a real
	/// boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetToggleEnable(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				bool value = LuaDLL.luaL_checkboolean(L, 3);
				LuaFramework.PanelManager.SetToggleEnable(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				bool value2 = LuaDLL.luaL_checkboolean(L, 4);
				LuaFramework.PanelManager.SetToggleEnable(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetToggleEnable");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a toggle's on state with the same addressing as SetToggleEnable. The boolean is the
	/// last slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetToggleisOn(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				bool value = LuaDLL.luaL_checkboolean(L, 3);
				LuaFramework.PanelManager.SetToggleisOn(uiID, childObj, value);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				bool value2 = LuaDLL.luaL_checkboolean(L, 4);
				LuaFramework.PanelManager.SetToggleisOn(uiID2, child1Obj, child2Obj, value2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetToggleisOn");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Reads a toggle's boolean state at one or two child levels. It pushes one boolean and returns
	/// 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetToggleValue(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				bool toggleValue = LuaFramework.PanelManager.GetToggleValue(uiID, childObj);
				LuaDLL.lua_pushboolean(L, toggleValue);
				result = 1;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				bool toggleValue2 = LuaFramework.PanelManager.GetToggleValue(uiID2, child1Obj, child2Obj);
				LuaDLL.lua_pushboolean(L, toggleValue2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetToggleValue");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Attaches a Lua function for toggle changes. Three slots address one child level and four
	/// address two. The function is always last.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddToggleChange(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFunction luaFunction = ToLua.CheckLuaFunction(L, 3);
				LuaFramework.PanelManager.AddToggleChange(uiID, childObj, luaFunction);
				result = 0;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFunction luaFunction2 = ToLua.CheckLuaFunction(L, 4);
				LuaFramework.PanelManager.AddToggleChange(uiID2, child1Obj, child2Obj, luaFunction2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.AddToggleChange");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes a toggle change hook using the same ids as AddToggleChange without the function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveToggleChange(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.RemoveToggleChange(uiID, childObj);
				result = 0;
			}
			else if (num == 3)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				LuaFramework.PanelManager.RemoveToggleChange(uiID2, child1Obj, child2Obj);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.RemoveToggleChange");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets up scrolling content from a string route name and an item count. Four slots pass a null
	/// callback; five slots add a Lua function at slot 5. Unlike most pairs here, the extra slot is
	/// the callback and not a deeper child id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitWarpContent(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				string route_nmae = ToLua.CheckString(L, 3);
				int item_num = (int)LuaDLL.luaL_checknumber(L, 4);
				// null is passed when no callback slot was given.
				LuaFramework.PanelManager.InitWarpContent(uiID, childObj, route_nmae, item_num, null);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj2 = (int)LuaDLL.luaL_checknumber(L, 2);
				string route_nmae2 = ToLua.CheckString(L, 3);
				int item_num2 = (int)LuaDLL.luaL_checknumber(L, 4);
				// The callback is checked and wrapped, then passed as the last argument of the
				// same overload the four-slot branch calls.
				LuaFunction onWaterfallInit = ToLua.CheckLuaFunction(L, 5);
				LuaFramework.PanelManager.InitWarpContent(uiID2, childObj2, route_nmae2, item_num2, onWaterfallInit);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.InitWarpContent");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Returns three numbers from PanelManager.GetMousePos. The call needs exactly three slots, yet
	/// none of them is read; they only match the three out results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMousePos(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			float value;
			float value2;
			float value3;
			// The out floats come solely from PanelManager. Whatever the caller placed on the
			// stack does not influence them.
			LuaFramework.PanelManager.GetMousePos(out value, out value2, out value3);
			LuaDLL.lua_pushnumber(L, (double)value);
			LuaDLL.lua_pushnumber(L, (double)value2);
			LuaDLL.lua_pushnumber(L, (double)value3);
			// Returns 3 because three numbers were pushed, in the order of the out parameters.
			result = 3;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Returns two numbers from PanelManager.GetUIMousePos. Exactly two slots must be present, but
	/// neither is read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUIMousePos(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			float value;
			float value2;
			LuaFramework.PanelManager.GetUIMousePos(out value, out value2);
			LuaDLL.lua_pushnumber(L, (double)value);
			LuaDLL.lua_pushnumber(L, (double)value2);
			result = 2;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Returns a UI position as two numbers. Five slots read panel, child and parent ids and leave
	/// two trailing slots unread; six slots read a further id at slot 4 and leave slots 5 and 6
	/// unread.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUIPosition(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				int parObj = (int)LuaDLL.luaL_checknumber(L, 3);
				float value;
				float value2;
				LuaFramework.PanelManager.GetUIPosition(uiID, childObj, parObj, out value, out value2);
				LuaDLL.lua_pushnumber(L, (double)value);
				LuaDLL.lua_pushnumber(L, (double)value2);
				// Two numbers are pushed, so Lua receives two results from either branch.
				result = 2;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int parObj2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int gparObj = (int)LuaDLL.luaL_checknumber(L, 4);
				float value3;
				float value4;
				LuaFramework.PanelManager.GetUIPosition(uiID2, childObj2, parObj2, gparObj, out value3, out value4);
				LuaDLL.lua_pushnumber(L, (double)value3);
				LuaDLL.lua_pushnumber(L, (double)value4);
				result = 2;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetUIPosition");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Needs exactly five slots and reads the first three: x, y and an object id. The last two only
	/// match the two out results. x and y are truncated to ints, so 100.8 arrives as 100.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUIPositionInCanvas(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			int x = (int)LuaDLL.luaL_checknumber(L, 1);
			int y = (int)LuaDLL.luaL_checknumber(L, 2);
			int objId = (int)LuaDLL.luaL_checknumber(L, 3);
			float value;
			float value2;
			// The two out floats are computed by PanelManager from the truncated x, y and the
			// object id.
			LuaFramework.PanelManager.GetUIPositionInCanvas(x, y, objId, out value, out value2);
			LuaDLL.lua_pushnumber(L, (double)value);
			LuaDLL.lua_pushnumber(L, (double)value2);
			result = 2;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly five slots: panel id, two object ids and float x and y, passed to
	/// PanelManager.SetCloneObjPosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCloneObjPosition(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
			float x = (float)LuaDLL.luaL_checknumber(L, 4);
			float y = (float)LuaDLL.luaL_checknumber(L, 5);
			LuaFramework.PanelManager.SetCloneObjPosition(uiID, goID1, goID2, x, y);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly four slots: panel id, one object id and float x and y, one id fewer than
	/// SetCloneObjPosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCloneObjPositionByItem(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			float x = (float)LuaDLL.luaL_checknumber(L, 3);
			float y = (float)LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.PanelManager.SetCloneObjPositionByItem(uiID, goID, x, y);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly four slots: panel id, child id and two floats, passed as the value pair to
	/// PanelManager.SetObjPosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjPosition(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float value = (float)LuaDLL.luaL_checknumber(L, 3);
			float value2 = (float)LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.PanelManager.SetObjPosition(uiID, childObj, value, value2);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly four slots with the same layout as SetObjPosition, forwarded to
	/// PanelManager.SetUIPosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUIPosition(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float value = (float)LuaDLL.luaL_checknumber(L, 3);
			float value2 = (float)LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.PanelManager.SetUIPosition(uiID, childObj, value, value2);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Four slots pass panel id, child id and two floats. Five slots insert an int z at slot 3, so
	/// the floats move to slots 4 and 5 and the five-argument overload runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSubUIPosition(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				float value = (float)LuaDLL.luaL_checknumber(L, 3);
				float value2 = (float)LuaDLL.luaL_checknumber(L, 4);
				LuaFramework.PanelManager.SetSubUIPosition(uiID, childObj, value, value2);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj2 = (int)LuaDLL.luaL_checknumber(L, 2);
				// z is read as a truncated int, not a float, even though the values around it are
				// floats.
				int z = (int)LuaDLL.luaL_checknumber(L, 3);
				float p1 = (float)LuaDLL.luaL_checknumber(L, 4);
				float p2 = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetSubUIPosition(uiID2, childObj2, z, p1, p2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetSubUIPosition");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three slots: panel id, child id and one float for PanelManager.SetObjOffset_X.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjOffset_X(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float value = (float)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.SetObjOffset_X(uiID, childObj, value);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Sets a scale from three floats. Five slots give panel and object ids; six slots give panel
	/// id, child id and object id, followed by the floats.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUIScale(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				float x = (float)LuaDLL.luaL_checknumber(L, 3);
				float y = (float)LuaDLL.luaL_checknumber(L, 4);
				float z = (float)LuaDLL.luaL_checknumber(L, 5);
				LuaFramework.PanelManager.SetUIScale(uiID, goID, x, y, z);
				result = 0;
			}
			else if (num == 6)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				float x2 = (float)LuaDLL.luaL_checknumber(L, 4);
				float y2 = (float)LuaDLL.luaL_checknumber(L, 5);
				float z2 = (float)LuaDLL.luaL_checknumber(L, 6);
				LuaFramework.PanelManager.SetUIScale(uiID2, childObj, goID2, x2, y2, z2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetUIScale");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly five slots: panel id, object id, child id and float width and height.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUIObjSize(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			int child1Obj = (int)LuaDLL.luaL_checknumber(L, 3);
			float width = (float)LuaDLL.luaL_checknumber(L, 4);
			float height = (float)LuaDLL.luaL_checknumber(L, 5);
			LuaFramework.PanelManager.SetUIObjSize(uiID, goID, child1Obj, width, height);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly four slots: panel id, child id, width and height. It offers no object id, unlike
	/// SetUIObjSize.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjSize(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 4);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float width = (float)LuaDLL.luaL_checknumber(L, 3);
			float height = (float)LuaDLL.luaL_checknumber(L, 4);
			LuaFramework.PanelManager.SetObjSize(uiID, childObj, width, height);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly five slots: panel id, child id and x, y, z floats, forwarded to
	/// PanelManager.SetObjRotation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjRotation(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int childObj = (int)LuaDLL.luaL_checknumber(L, 2);
			float x = (float)LuaDLL.luaL_checknumber(L, 3);
			float y = (float)LuaDLL.luaL_checknumber(L, 4);
			float z = (float)LuaDLL.luaL_checknumber(L, 5);
			LuaFramework.PanelManager.SetObjRotation(uiID, childObj, x, y, z);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three numeric slots: panel id, object id and child id, truncated and passed to
	/// PanelManager.ResetCloneObj.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetCloneObj(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			int child = (int)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.ResetCloneObj(uiID, goID, child);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Same three-slot layout as ResetCloneObj, forwarded to PanelManager.ResetObj.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetObj(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			int child = (int)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.ResetObj(uiID, goID, child);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three slots: panel id, object id and a name string, which must be a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCloneObjName(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			string name = ToLua.CheckString(L, 3);
			LuaFramework.PanelManager.SetCloneObjName(uiID, goID, name);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Same panel id, object id and name layout as SetCloneObjName, forwarded to
	/// PanelManager.SetObjName.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjName(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			string name = ToLua.CheckString(L, 3);
			LuaFramework.PanelManager.SetObjName(uiID, goID, name);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly two numeric slots, panel id and object id. No index value is passed from Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCloneObjSiblingIndex(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.PanelManager.SetCloneObjSiblingIndex(uiID, goID);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Two numeric slots, panel id and object id, forwarded to PanelManager.SetCloneObjLastSibling.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCloneObjLastSibling(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.PanelManager.SetCloneObjLastSibling(uiID, goID);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Two numeric slots, panel id and an object id, forwarded to PanelManager.SetSiblingIndex with
	/// no index argument from Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSiblingIndex(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int obj = (int)LuaDLL.luaL_checknumber(L, 2);
			LuaFramework.PanelManager.SetSiblingIndex(uiID, obj);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Looks up a cloned object by index and returns the int PanelManager produces. Three slots
	/// give panel id, object id and clone index; four slots add a child index at slot 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPanelCloneGameObject(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 3)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				int cloneIndex = (int)LuaDLL.luaL_checknumber(L, 3);
				int panelCloneGameObject = LuaFramework.PanelManager.GetPanelCloneGameObject(uiID, goID, cloneIndex);
				// One integer is pushed, so Lua gets a plain number as the result.
				LuaDLL.lua_pushinteger(L, panelCloneGameObject);
				result = 1;
			}
			else if (num == 4)
			{
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int cloneIndex2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int childIndex = (int)LuaDLL.luaL_checknumber(L, 4);
				int panelCloneGameObject2 = LuaFramework.PanelManager.GetPanelCloneGameObject(uiID2, goID2, cloneIndex2, childIndex);
				LuaDLL.lua_pushinteger(L, panelCloneGameObject2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.GetPanelCloneGameObject");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// One slot passes a lone index to the one-parameter PanelManager.DestroyGameObject. Two slots
	/// pass a panel id first, then the index.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyGameObject(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// With a single slot no panel id is given, so the index alone reaches PanelManager.
			if (num == 1)
			{
				int goindex = (int)LuaDLL.luaL_checknumber(L, 1);
				LuaFramework.PanelManager.DestroyGameObject(goindex);
				result = 0;
			}
			else if (num == 2)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goindex2 = (int)LuaDLL.luaL_checknumber(L, 2);
				LuaFramework.PanelManager.DestroyGameObject(uiID, goindex2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DestroyGameObject");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Plays a named resource animation with a Lua callback. Four slots use panel and object ids;
	/// five slots use two child ids. The name and function are always the last two slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayBaseResAnim(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				int uidID = (int)LuaDLL.luaL_checknumber(L, 1);
				int goID = (int)LuaDLL.luaL_checknumber(L, 2);
				string resName = ToLua.CheckString(L, 3);
				// CheckLuaFunction type-checks the callback slot as it wraps it.
				LuaFunction luaFunction = ToLua.CheckLuaFunction(L, 4);
				LuaFramework.PanelManager.PlayBaseResAnim(uidID, goID, resName, luaFunction);
				result = 0;
			}
			else if (num == 5)
			{
				int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
				int child1Obj = (int)LuaDLL.luaL_checknumber(L, 2);
				int child2Obj = (int)LuaDLL.luaL_checknumber(L, 3);
				string resName2 = ToLua.CheckString(L, 4);
				LuaFunction luaFunction2 = ToLua.CheckLuaFunction(L, 5);
				LuaFramework.PanelManager.PlayBaseResAnim(uiID, child1Obj, child2Obj, resName2, luaFunction2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.PlayBaseResAnim");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly five slots: panel id, object id, child object id, an animation name and a Lua
	/// function, all passed to PanelManager.PlayResAnim.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayResAnim(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 5);
			int uidID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			int childGo = (int)LuaDLL.luaL_checknumber(L, 3);
			string animName = ToLua.CheckString(L, 4);
			LuaFunction callback = ToLua.CheckLuaFunction(L, 5);
			LuaFramework.PanelManager.PlayResAnim(uidID, goID, childGo, animName, callback);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Exactly three numeric slots: panel id, object id and child id, forwarded to
	/// PanelManager.SetSubPidPos2EntityHead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSubPidPos2EntityHead(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int uiID = (int)LuaDLL.luaL_checknumber(L, 1);
			int goID = (int)LuaDLL.luaL_checknumber(L, 2);
			int child = (int)LuaDLL.luaL_checknumber(L, 3);
			LuaFramework.PanelManager.SetSubPidPos2EntityHead(uiID, goID, child);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call adding a pointer-down handler. Five slots give self, panel id, object id,
	/// button id and a function; six slots insert an index at slot 4, before the button id. The
	/// same layout recurs in every SetEvent entry point below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventClickDown(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				// Slot 1 must hold the PanelManager, so Lua reaches this entry point through a
				// colon call.
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventClickDown(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				// The extra index is read at slot 4, which moves the button id to slot 5 and the
				// function to slot 6.
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventClickDown(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventClickDown");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Instance call removing the pointer-down handler. It takes the same ids as SetEventClickDown
	/// without the function, so the counts are four and five.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventClickDown(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventClickDown(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventClickDown(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventClickDown");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Pointer-up handler setter with the SetEventClickDown layout: five slots, or six with an
	/// index before the button id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventClickUp(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventClickUp(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventClickUp(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventClickUp");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the pointer-up handler using the SetEventClickUp ids without the function, in four
	/// or five slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventClickUp(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventClickUp(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventClickUp(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventClickUp");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Pointer-enter handler setter. Self, panel id, object id, optional index, button id and a Lua
	/// function make five or six slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventClickEnter(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventClickEnter(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventClickEnter(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventClickEnter");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the pointer-enter handler. It accepts four or five slots and mirrors
	/// SetEventClickEnter minus the function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventClickEnter(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventClickEnter(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventClickEnter(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventClickEnter");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Pointer-exit handler setter with the five- or six-slot layout shared by the other SetEvent
	/// entry points.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventClickExit(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventClickExit(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventClickExit(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventClickExit");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the pointer-exit handler using the SetEventClickExit ids in four or five slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventClickExit(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventClickExit(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventClickExit(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventClickExit");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Click handler setter. Five slots address panel, object and button ids; six slots add an
	/// index at slot 4. The function is always the last slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventClick(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventClick(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventClick(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventClick");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the click handler using the SetEventClick ids without the function. Any count other
	/// than four or five raises the named error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventClick(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventClick(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventClick(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventClick");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Begin-drag handler setter with the shared five- or six-slot layout. The optional index sits
	/// between the object id and the button id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventBeginDrag(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventBeginDrag(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventBeginDrag(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventBeginDrag");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the begin-drag handler using the ids from SetEventBeginDrag in four or five slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventBeginDrag(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventBeginDrag(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventBeginDrag(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventBeginDrag");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Drag handler setter. It takes self and three ids plus a function, or four ids with the
	/// index, in five or six slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventDrag(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventDrag(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventDrag(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventDrag");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the drag handler using the SetEventDrag ids without the function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventDrag(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventDrag(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventDrag(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventDrag");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// End-drag handler setter with the five- or six-slot layout shared by the SetEvent family.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventEndDrag(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventEndDrag(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventEndDrag(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventEndDrag");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the end-drag handler using the SetEventEndDrag ids in four or five slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventEndDrag(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventEndDrag(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventEndDrag(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventEndDrag");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Select handler setter. Five slots give panel, object and button ids and a function; six
	/// slots insert an index at slot 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEventSelect(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				LuaFunction func = ToLua.CheckLuaFunction(L, 5);
				panelManager.SetEventSelect(uiID, goID, buttonID, func);
				result = 0;
			}
			else if (num == 6)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				LuaFunction func2 = ToLua.CheckLuaFunction(L, 6);
				panelManager2.SetEventSelect(uiID2, goID2, goindex, buttonID2, func2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.SetEventSelect");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Removes the select handler using the SetEventSelect ids without the function, in four or
	/// five slots.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DelEventSelect(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 4)
			{
				LuaFramework.PanelManager panelManager = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID = (int)LuaDLL.luaL_checknumber(L, 3);
				int buttonID = (int)LuaDLL.luaL_checknumber(L, 4);
				panelManager.DelEventSelect(uiID, goID, buttonID);
				result = 0;
			}
			else if (num == 5)
			{
				LuaFramework.PanelManager panelManager2 = (LuaFramework.PanelManager)ToLua.CheckObject<LuaFramework.PanelManager>(L, 1);
				int uiID2 = (int)LuaDLL.luaL_checknumber(L, 2);
				int goID2 = (int)LuaDLL.luaL_checknumber(L, 3);
				int goindex = (int)LuaDLL.luaL_checknumber(L, 4);
				int buttonID2 = (int)LuaDLL.luaL_checknumber(L, 5);
				panelManager2.DelEventSelect(uiID2, goID2, goindex, buttonID2);
				result = 0;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.PanelManager.DelEventSelect");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}

	/// <summary>
	/// Backs the __eq metamethod registered above. Both slots are cast to UnityEngine.Object and
	/// compared with its == operator. A value that is not a UnityEngine.Object makes the cast
	/// throw, and the catch below turns that into a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// UnityEngine.Object's == operator decides this result, so Unity's own equality rules
			// for its objects apply rather than plain reference identity.
			bool value = obj == obj2;
			// One boolean is pushed, and the returned 1 makes it the value of the Lua ==
			// expression.
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception);
		}
		return result;
	}
}
