/*
 * Exposes panel and widget operations to Lua scripts through plain integer ids, on top of the
 * panel bookkeeping inherited from PanelCoreManager. A panel is found by pid through
 * GetLuaBehaviourByID, a nested group by subpid through that panel's GetControlLuaBehaviourByID,
 * and a widget by compid through the behaviour's typed getters; most public methods resolve this
 * chain and then hand the found behaviour to a private worker that makes the Unity call. Ids come
 * from the registration calls (GetPanelComponent, GetDOTweenAnimation, CloneGameObject,
 * CloneUIGroup, GetPanelCloneGameObject, InitWarpContent), so Lua must register a widget before it
 * can address it. Opening a panel runs ShowPanel, then the base SetPanelActive, then
 * OnUILoadComplete, which reports the new PanelId to a Lua callback. Misses along the chain mostly
 * end in a silent no-op or a default result such as -1, an empty string, 0 or false.
 */
namespace LuaFramework
{
    using DG.Tweening;
    using DG.Tweening.Core;
    using IxneLix.Common;
    using IxneLix.Common.Config;
    using IxneLix.Common.Resource;
    using IxneLix.Common.Utility;
    using LuaInterface;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Instance methods read and change inherited state such as m_LoadingUI and m_UIInfo. The
    /// static methods touch only the behaviours they look up, so they can be called without going
    /// through the manager instance. ControlLuaBehaviour objects are passed wherever a LuaBehaviour
    /// is expected, which is why one private worker serves both the panel overloads and the
    /// sub-control overloads.
    /// </summary>
    public class PanelManager : PanelCoreManager
    {
        // Methods
        public void ShowPanel(string panelName, int show, LuaFunction func = null)
        {
            if (string.IsNullOrEmpty(panelName))
            {
            }
            else
            {
                // The name is made to carry the Panel suffix: "Bag" becomes "BagPanel", while
                // "BagPanel" and "PanelBag" stay unchanged because the test is Contains, not
                // EndsWith. Config lookup, bookkeeping and the completion callback all use the
                // changed name.
                if (!panelName.Contains("Panel"))
                {
                    panelName = panelName + "Panel";
                }
                // Only exactly 1 counts as show; every other value hides the panel.
                bool active = show == 1;
                // The normalised name must exist in the UI config; the config entry is then passed
                // to both Dispose calls below.
                ConfUIPanelInfo panelInfo = UIConfigManager.GetInstance().GetPanelInfo(panelName);
                if (panelInfo == null)
                {
                }
                else
                {
                    // Both Dispose calls receive the panel's config and the requested state before
                    // the base switches this panel, so whatever they change is done before the
                    // load or hide of this panel starts. Keep them ahead of SetPanelActive.
                    this.DisposeAssociated(panelName, panelInfo, active);
                    this.DisposeExclusion(panelName, panelInfo, active);
                    // The lambda captures active and func so the completion callback knows which
                    // state was asked for and whom to tell; the base supplies the loaded object's
                    // name and GameObject.
                    base.SetPanelActive(panelName, active, (objName, obj) => this.OnUILoadComplete(objName, obj, active, func));
                }
            }
        }

        /// <summary>
        /// Lua-side variant for a panel that is already registered: it reuses the behaviour's
        /// GameObject name as the panel name and goes through the name overload, suffix rule
        /// included. An unknown pid does nothing and never calls func.
        /// </summary>
        public void ShowPanel(int pid, int show, LuaFunction func = null)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                this.ShowPanel(luaBehaviourByID.name, show, func);
            }
        }
        /// <summary>
        /// Completion callback for ShowPanel. It clears the loading mark, drops the record of a
        /// failed load, then sets the object's state, makes sure it has a LuaBehaviour, reports the
        /// PanelId to func, runs OnPanelLoaded and finally reapplies the state stored in m_UIInfo.
        /// func is called with -1 on every failure path here.
        /// </summary>
        private void OnUILoadComplete(string panelName, GameObject go, bool show, LuaFunction func = null)
        {
            // An empty name cannot be matched to any bookkeeping entry, so only the failure code
            // -1 is sent and nothing else changes.
            if (string.IsNullOrEmpty(panelName))
            {
                if (func != null)
                {
                    func.Call<int>(-1);
                }
            }
            else
            {
                // The name leaves m_LoadingUI whether the load worked or not, so the loading mark
                // never outlives this callback.
                if (m_LoadingUI.Contains(panelName))
                {
                    m_LoadingUI.Remove(panelName);
                }
                // A null object means the load failed: the name's m_UIInfo entry is removed and
                // func gets -1, so Lua sees the same code as for an empty name.
                if (go == null)
                {
                    if (m_UIInfo.ContainsKey(panelName))
                    {
                        m_UIInfo.Remove(panelName);
                    }
                    if (func != null)
                    {
                        func.Call<int>(-1);
                    }
                }
                else
                {
                    // The object first takes the requested state; the stored state from m_UIInfo
                    // is applied again at the end of this method.
                    go.SetActive(show);
                    LuaBehaviour luaBeh = go.GetComponent<LuaBehaviour>();
                    // A prefab without a LuaBehaviour gets one added here, so the rest of this
                    // method always has a behaviour to read the PanelId from and to pass on.
                    if (null == luaBeh)
                    {
                        luaBeh = go.AddComponent<LuaBehaviour>();
                    }
                    LuaBehaviour t_luaBeh = luaBeh;
                    if (func != null)
                    {
                        // A PanelId of -1 is logged as an error but func is still called with it,
                        // so Lua has to treat -1 as a failure here as well.
                        if (t_luaBeh.PanelId == -1)
                        {
                            UnityEngine.Debug.LogErrorFormat("{0}!!!!!!!CreatePanel t_luaBeh.PanelId == -1", new object[] { panelName });
                        }
                        // Exceptions thrown by the Lua callback are caught and logged, so a
                        // failing script does not stop OnPanelLoaded and the state update below.
                        try
                        {
                            func.Call<int>(t_luaBeh.PanelId);
                        }
                        catch (Exception exception)
                        {
                            UnityEngine.Debug.LogError(exception);
                        }
                    }
                    // OnPanelLoaded runs after the Lua callback, so the script already holds the
                    // panel id by then.
                    this.OnPanelLoaded(t_luaBeh);
                    bool active = true;
                    // The initial true is not a fallback: when the name has no entry, TryGetValue
                    // writes false into active and the panel is set inactive. With an entry, its
                    // stored flag is used as is.
                    m_UIInfo.TryGetValue(panelName, out active);
                    // The stored flag is applied last, so the state recorded in m_UIInfo wins over
                    // the show flag applied above.
                    base.SetPanelActive(t_luaBeh, active);
                }
            }
        }

        /// <summary>
        /// Loads a prefab as an extra object owned by panel pid and reports its id to func, or -1
        /// if loading failed or the panel is gone.
        /// </summary>
        public void LoadPrefabid(int pid, string abName, LuaFunction func)
        {
            // The bundle name is lowercased first, so "UI/Bag" and "ui/bag" are passed on to
            // UIResMgr identically.
            abName = abName.ToLower();
            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadPanel(abName, (objName, obj) => this.OnPrefabLoadComplete(obj, pid, func));
        }
        /// <summary>
        /// Load completion for LoadPrefabid. A null object reports -1; otherwise the object is
        /// activated and registered with the owning panel through AddObj, whose result goes to
        /// func.
        /// </summary>
        private void OnPrefabLoadComplete(GameObject go, int pid, LuaFunction func = null)
        {
            if (go == null)
            {
                if (func != null)
                {
                    func.Call<int>(-1);
                }
            }
            else
            {
                go.SetActive(true);
                // num stays -1 when pid no longer resolves, so func still hears a failure code
                // even though the object itself was loaded and activated.
                int num = -1;
                LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
                if (luaBehaviourByID != null)
                {
                    // AddObj decides the id; its value goes to Lua unchanged.
                    num = luaBehaviourByID.AddObj(go);
                }
                if (func != null)
                {
                    func.Call<int>(num);
                }
            }
        }

        /// <summary>
        /// Asks Lua to open a panel: every "Panel" in the name becomes "Ctrl", e.g. "BagPanel"
        /// gives "BagCtrl", and the result is passed to the global Lua function showPanel. Replace
        /// changes all occurrences, so "PanelBagPanel" gives "CtrlBagCtrl".
        /// </summary>
        public override void CallLuaLoadUI(string panelName)
        {
            panelName = panelName.Replace("Panel", "Ctrl");
            Util.CallGlobalMethod("showPanel", new object[] { panelName });
        }
        /// <summary>
        /// Shows or hides one registered widget on panel pid. gtype chooses which getter resolves
        /// compid, as mapped by GetPanelCompomentObj. An unknown pid passes null on, and the worker
        /// ignores it.
        /// </summary>
        public void SetActive(int pid, int compid, int gtype, bool active)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetActive(t_lua, compid, gtype, active);
        }

        /// <summary>
        /// Same for a widget inside sub-control subpid. The sub-control is not checked here; a
        /// missing one arrives as null and the worker ignores it.
        /// </summary>
        public void SetActive(int pid, int subpid, int compid, int gtype, bool active)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetActive(controlLuaBehaviourByID, compid, gtype, active);
            }
        }

        /// <summary>
        /// Shared worker for both overloads: resolves the GameObject for (compid, gtype) and
        /// changes only that object's own active flag.
        /// </summary>
        private static void SetActive(LuaBehaviour t_lua, int compid, int gtype, bool active)
        {
            if (t_lua != null)
            {
                GameObject panelCompomentObj = GetPanelCompomentObj(t_lua, compid, gtype);
                if (panelCompomentObj != null)
                {
                    // activeSelf is what changes, so a widget under an inactive parent stays
                    // invisible even when set active here.
                    panelCompomentObj.SetActive(active);
                }
            }
        }

        /// <summary>
        /// Reads the widget's own active flag. false covers a hidden widget, an unknown pid and an
        /// unknown compid alike, so Lua cannot tell these apart.
        /// </summary>
        public bool GetActive(int pid, int compid, int gtype)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetActive(luaBehaviourByID, compid, gtype);
            }
            return false;
        }

        /// <summary>
        /// Sub-control variant; unlike the SetActive overload it checks the sub-control itself
        /// before calling the worker.
        /// </summary>
        public bool GetActive(int pid, int subpid, int compid, int gtype)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetActive(controlLuaBehaviourByID, compid, gtype);
                }
            }
            return false;
        }

        /// <summary>
        /// Worker that returns false for any miss along the way.
        /// </summary>
        private bool GetActive(LuaBehaviour t_lua, int compid, int gtype)
        {
            if (t_lua != null)
            {
                GameObject panelCompomentObj = GetPanelCompomentObj(t_lua, compid, gtype);
                if (panelCompomentObj != null)
                {
                    // activeSelf ignores parents: a widget under a hidden parent still reports
                    // true.
                    return panelCompomentObj.activeSelf;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies a registered GameObject, places the copy under the same parent as the original
        /// and registers it as a new GameObject id, which is returned to Lua. -1 means the panel or
        /// template id did not resolve.
        /// </summary>
        public static int CloneGameObject(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                GameObject gameObjectById = luaBehaviourByID.GetGameObjectById(compid);
                if (gameObjectById != null)
                {
                    // The copy keeps the template's components and children; it is activated and
                    // moved to the UI layer whatever state and layer the template had.
                    GameObject obj = UnityEngine.Object.Instantiate(gameObjectById);
                    obj.SetActive(true);
                    obj.layer = LayerMask.NameToLayer("UI");
                    // UI objects get position, scale and rotation reset in local space; objects
                    // without a RectTransform get position and scale reset but keep the rotation
                    // copied from the template.
                    RectTransform component = obj.GetComponent<RectTransform>();
                    if (component != null)
                    {
                        // SetParent keeps the world position by default, so the local values are
                        // overwritten right after; the copy ends at the parent's local origin, not
                        // on top of the template.
                        component.SetParent(gameObjectById.transform.parent);
                        component.localPosition = Vector3.zero;
                        component.localScale = Vector3.one;
                        component.localRotation = Quaternion.identity;
                    }
                    else
                    {
                        // Non-UI branch: same parent, but localRotation is left as copied.
                        obj.transform.SetParent(gameObjectById.transform.parent);
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = Vector3.zero;
                    }
                    // AddGameObject hands out the id; later calls reach the copy through this id
                    // with gtype UI_GameObject.
                    return luaBehaviourByID.AddGameObject(obj);
                }
            }
            return -1;
        }

        /// <summary>
        /// Like CloneGameObject, but the copy becomes a sub-control: a ControlLuaBehaviour is added
        /// and registered, and its id is what Lua then passes as subpid. -1 means the panel or
        /// template did not resolve, or registration failed.
        /// </summary>
        public static int CloneUIGroup(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                GameObject gameObjectById = luaBehaviourByID.GetGameObjectById(compid);
                if (gameObjectById != null)
                {
                    GameObject obj = UnityEngine.Object.Instantiate(gameObjectById);
                    obj.SetActive(true);
                    obj.layer = LayerMask.NameToLayer("UI");
                    RectTransform component = obj.GetComponent<RectTransform>();
                    if (component != null)
                    {
                        component.SetParent(gameObjectById.transform.parent);
                        component.localPosition = Vector3.zero;
                        component.localScale = Vector3.one;
                        component.localRotation = Quaternion.identity;
                    }
                    else
                    {
                        obj.transform.SetParent(gameObjectById.transform.parent);
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = Vector3.zero;
                    }
                    // The new ControlLuaBehaviour is registered on the panel, which returns its
                    // sub-control id.
                    ControlLuaBehaviour t_lua = obj.AddComponent<ControlLuaBehaviour>();
                    int id = luaBehaviourByID.AddControlLuaBehaviour(t_lua);
                    // A -1 id is only logged; Init still runs with it and -1 is returned, so Lua
                    // sees the failure through the result.
                    if (id == -1)
                    {
                        UnityEngine.Debug.LogError("!!!!!!!!!!!!!!!!!CloneUIGroup t_pid == -1");
                    }
                    // Init receives the id the panel just assigned.
                    t_lua.Init(id);
                    return id;
                }
            }
            return -1;
        }
        /// <summary>
        /// Public lookup used by Lua and by the active, position, size and event helpers in this
        /// class: returns the GameObject of widget compid of kind gtype on panel pid, or null.
        /// </summary>
        public static GameObject GetPanelCompomentObj(int pid, int compid, int gtype)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetPanelCompomentObj(luaBehaviourByID, compid, gtype);
            }
            return null;
        }

        /// <summary>
        /// Sub-control variant; null when the panel or the sub-control is missing.
        /// </summary>
        public static GameObject GetPanelCompomentObj(int pid, int subpid, int compid, int gtype)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetPanelCompomentObj(controlLuaBehaviourByID, compid, gtype);
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the raw gtype int onto CommonSetting.UIControlType and asks the behaviour's
        /// matching typed getter, returning the GameObject that carries the found component. Kinds
        /// without a case here, including UI_MiniMapPos and UI_DotItem, and ints outside the enum
        /// return null.
        /// </summary>
        private static GameObject GetPanelCompomentObj(LuaBehaviour t_lua, int compid, int gtype)
        {
            GameObject component = null;
            // The cast from int never fails; a value matching no case leaves component null.
            switch (((CommonSetting.UIControlType)gtype))
            {
                case CommonSetting.UIControlType.UI_Image:
                    Image imageById = t_lua.GetImageById(compid);
                    if (imageById != null)
                    {
                        component = imageById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Text:
                    Text textById = t_lua.GetTextById(compid);
                    if (textById != null)
                    {
                        component = textById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Button:
                    Button buttonById = t_lua.GetButtonById(compid);
                    if (buttonById != null)
                    {
                        component = buttonById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Dropdow:
                    Dropdown dropdownById = t_lua.GetDropdownById(compid);
                    if (dropdownById != null)
                    {
                        component = dropdownById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_InputField:
                    InputField inputFieldById = t_lua.GetInputFieldById(compid);
                    if (inputFieldById != null)
                    {
                        component = inputFieldById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_RawImage:
                    RawImage rawImageById = t_lua.GetRawImageById(compid);
                    if (rawImageById != null)
                    {
                        component = rawImageById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Scrollbar:
                    Scrollbar scrollbarById = t_lua.GetScrollbarById(compid);
                    if (scrollbarById != null)
                    {
                        component = scrollbarById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Slider:
                    Slider sliderById = t_lua.GetSliderById(compid);
                    if (sliderById != null)
                    {
                        component = sliderById.gameObject;
                    }
                    break;

                // Scroll views are stored as a Transform rather than a ScrollRect, so the
                // GameObject is taken straight from that Transform.
                case CommonSetting.UIControlType.UI_ScrollView:
                    Transform scrollRectById = t_lua.GetScrollRectById(compid);
                    if (scrollRectById != null)
                    {
                        component = scrollRectById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Toggle:
                    Toggle toggleById = t_lua.GetToggleById(compid);
                    if (toggleById != null)
                    {
                        component = toggleById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_WarpContent:
                    UIWarpContent warpContentById = t_lua.GetWarpContentById(compid);
                    if (warpContentById != null)
                    {
                        component = warpContentById.gameObject;
                    }
                    break;

                // UI_GameObject entries are stored as GameObjects already and need no unwrapping.
                case CommonSetting.UIControlType.UI_GameObject:
                    component = t_lua.GetGameObjectById(compid);
                    break;

                // UI_ExControl looks compid up among the behaviour's sub-controls, so a
                // sub-control id serves as compid here.
                case CommonSetting.UIControlType.UI_ExControl:
                    ControlLuaBehaviour behaviour = t_lua.GetControlLuaBehaviourByID(compid);
                    if (behaviour != null)
                    {
                        component = behaviour.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_RectTransform:
                    RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                    if (rectTransformById != null)
                    {
                        component = rectTransformById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Icon:
                    UIIcon uIIconById = t_lua.GetUIIconById(compid);
                    if (uIIconById != null)
                    {
                        component = uIIconById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Texture:
                    UITexture uITextureById = t_lua.GetUITextureById(compid);
                    if (uITextureById != null)
                    {
                        component = uITextureById.gameObject;
                    }
                    break;

                case CommonSetting.UIControlType.UI_Spine:
                    UISpine uISpineById = t_lua.GetUISpineById(compid);
                    if (uISpineById != null)
                    {
                        component = uISpineById.gameObject;
                    }
                    break;

                // UI_Self ignores compid and returns the behaviour's own GameObject, e.g. to hide
                // a whole sub-control or panel root.
                case CommonSetting.UIControlType.UI_Self:
                    component = t_lua.gameObject;
                    break;
            }
            return component;
        }
        /// <summary>
        /// Registers a widget and returns its new compid. subnode is a path below the panel, gtype
        /// the kind to look for; an empty subnode registers the panel's own component instead. -1
        /// means the panel, the node or the component was not found.
        /// </summary>
        public static int GetPanelComponent(int pid, int gtype, string subnode)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetPanelComponent(luaBehaviourByID, gtype, subnode);
            }
            return -1;
        }

        /// <summary>
        /// Sub-control variant. The sub-control is passed on unchecked; a missing one arrives as
        /// null and the worker returns -1.
        /// </summary>
        public static int GetPanelComponent(int pid, int subpid, int gtype, string subnode)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                return GetPanelComponent(controlLuaBehaviourByID, gtype, subnode);
            }
            return -1;
        }

        /// <summary>
        /// Two levels deep: sub_subpid is looked up inside sub-control subpid, because a
        /// ControlLuaBehaviour keeps its own table of nested sub-controls. Each level is checked
        /// before the next.
        /// </summary>
        public static int GetPanelComponent(int pid, int subpid, int sub_subpid, int gtype, string subnode)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    ControlLuaBehaviour t_lua = controlLuaBehaviourByID.GetControlLuaBehaviourByID(sub_subpid);
                    if (t_lua != null)
                    {
                        return GetPanelComponent(t_lua, gtype, subnode);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Worker for all three overloads. Each case finds one component under t_lua.transform
        /// along subnode and registers it in that behaviour's table for the kind, returning the id
        /// from the Add call. Every miss leaves the switch and ends in -1.
        /// </summary>
        private static int GetPanelComponent(LuaBehaviour t_lua, int gtype, string subnode)
        {
            if (t_lua == null)
            {
                return -1;
            }
            // An empty or null path means the behaviour's own GameObject, handled by
            // GetPanelSelfComponent with the same kinds.
            if (string.IsNullOrEmpty(subnode))
            {
                return GetPanelSelfComponent(t_lua, gtype);
            }
            switch (((CommonSetting.UIControlType)gtype))
            {
                case CommonSetting.UIControlType.UI_Image:
                    {
                        Image childComponent = ObjectCommon.GetChildComponent<Image>(t_lua.transform, subnode);
                        if (childComponent != null)
                        {
                            return t_lua.AddImage(childComponent);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Text:
                    {
                        Text text2 = ObjectCommon.GetChildComponent<Text>(t_lua.transform, subnode);
                        if (text2 != null)
                        {
                            return t_lua.AddText(text2);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Button:
                    {
                        Button button = ObjectCommon.GetChildComponent<Button>(t_lua.transform, subnode);
                        if (button != null)
                        {
                            return t_lua.AddButton(button);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Dropdow:
                    {
                        Dropdown childComponent = ObjectCommon.GetChildComponent<Dropdown>(t_lua.transform, subnode);
                        if (childComponent != null)
                        {
                            return t_lua.AddDropdown(childComponent);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_InputField:
                    {
                        InputField field = ObjectCommon.GetChildComponent<InputField>(t_lua.transform, subnode);
                        if (field != null)
                        {
                            return t_lua.AddInputField(field);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_RawImage:
                    {
                        RawImage image = ObjectCommon.GetChildComponent<RawImage>(t_lua.transform, subnode);
                        if (image != null)
                        {
                            return t_lua.AddRawImage(image);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Scrollbar:
                    {
                        Scrollbar childComponent = ObjectCommon.GetChildComponent<Scrollbar>(t_lua.transform, subnode);
                        if (childComponent != null)
                        {
                            return t_lua.AddScrollbar(childComponent);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Slider:
                    {
                        Slider slider = ObjectCommon.GetChildComponent<Slider>(t_lua.transform, subnode);
                        if (slider != null)
                        {
                            return t_lua.AddSlider(slider);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_ScrollView:
                    {
                        // Scroll views are found as a bare Transform through GetTransChild, not as
                        // a ScrollRect component, and that Transform is what gets stored.
                        Transform transChild = ObjectCommon.GetTransChild(t_lua.transform, subnode, false);
                        if (transChild != null)
                        {
                            return t_lua.AddScrollRect(transChild);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Toggle:
                    {
                        Toggle toggle = ObjectCommon.GetChildComponent<Toggle>(t_lua.transform, subnode);
                        if (toggle != null)
                        {
                            return t_lua.AddToggle(toggle);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_WarpContent:
                    {
                        UIWarpContent warp = ObjectCommon.GetChildComponent<UIWarpContent>(t_lua.transform, subnode);
                        if (warp != null)
                        {
                            return t_lua.AddWarpContent(warp);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_GameObject:
                    {
                        // A plain GameObject entry only needs the node to exist, so it uses the
                        // same Transform lookup and stores the node's GameObject.
                        Transform transform = ObjectCommon.GetTransChild(t_lua.transform, subnode, false);
                        if (transform != null)
                        {
                            return t_lua.AddGameObject(transform.gameObject);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_ExControl:
                    {
                        // UI_ExControl turns the child node into a sub-control: an existing
                        // ControlLuaBehaviour on it is reused, otherwise one is added.
                        GameObject child = ObjectCommon.GetChild(t_lua.transform, subnode, false);
                        if (child != null)
                        {
                            ControlLuaBehaviour t_lua2 = child.GetComponent<ControlLuaBehaviour>();
                            if (t_lua2 == null)
                            {
                                t_lua2 = child.AddComponent<ControlLuaBehaviour>();
                            }
                            // Init runs only for a valid id; a -1 is returned without it.
                            int id = t_lua.AddControlLuaBehaviour(t_lua2);
                            if (id != -1)
                            {
                                t_lua2.Init(id);
                            }
                            return id;
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_RectTransform:
                    {
                        RectTransform childComponent = ObjectCommon.GetChildComponent<RectTransform>(t_lua.transform, subnode);
                        if (childComponent != null)
                        {
                            return t_lua.AddRectTransform(childComponent);
                        }
                        break;
                    }
                // UI_MiniMapPos and UI_DotItem can be registered here even though
                // GetPanelCompomentObj has no case for them; they are later reached through
                // GetMiniMapPosById and GetDotItemById.
                case CommonSetting.UIControlType.UI_MiniMapPos:
                    {
                        UIMiniMapPos item = ObjectCommon.GetChildComponent<UIMiniMapPos>(t_lua.transform, subnode);
                        if (item != null)
                        {
                            return t_lua.AddMiniMapPos(item);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_DotItem:
                    {
                        UIDotItem dotItem = ObjectCommon.GetChildComponent<UIDotItem>(t_lua.transform, subnode);
                        if (dotItem != null)
                        {
                            return t_lua.AddDotItem(dotItem);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Icon:
                    {
                        UIIcon icon = ObjectCommon.GetChildComponent<UIIcon>(t_lua.transform, subnode);
                        if (icon != null)
                        {
                            return t_lua.AddUIIcon(icon);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Texture:
                    {
                        UITexture texture = ObjectCommon.GetChildComponent<UITexture>(t_lua.transform, subnode);
                        if (texture != null)
                        {
                            return t_lua.AddUITexture(texture);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Spine:
                    {
                        UISpine spine = ObjectCommon.GetChildComponent<UISpine>(t_lua.transform, subnode);
                        if (spine != null)
                        {
                            return t_lua.AddUISpine(spine);
                        }
                        break;
                    }
            }
            // Reached when the node or component is missing, or when gtype is UI_Self or any kind
            // without a case.
            return -1;
        }

        /// <summary>
        /// Same kinds as GetPanelComponent, but each component is taken from the behaviour's own
        /// GameObject, so Lua can register the panel root or a sub-control root itself.
        /// </summary>
        private static int GetPanelSelfComponent(LuaBehaviour t_lua, int gtype)
        {
            if (t_lua == null)
            {
                return -1;
            }
            switch (((CommonSetting.UIControlType)gtype))
            {
                case CommonSetting.UIControlType.UI_Image:
                    {
                        Image component = t_lua.transform.GetComponent<Image>();
                        if (component != null)
                        {
                            return t_lua.AddImage(component);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Text:
                    {
                        Text text2 = t_lua.transform.GetComponent<Text>();
                        if (text2 != null)
                        {
                            return t_lua.AddText(text2);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Button:
                    {
                        Button button = t_lua.transform.GetComponent<Button>();
                        if (button != null)
                        {
                            return t_lua.AddButton(button);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Dropdow:
                    {
                        Dropdown childComponent = t_lua.transform.GetComponent<Dropdown>();
                        if (childComponent != null)
                        {
                            return t_lua.AddDropdown(childComponent);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_InputField:
                    {
                        InputField field = t_lua.transform.GetComponent<InputField>();
                        if (field != null)
                        {
                            return t_lua.AddInputField(field);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_RawImage:
                    {
                        RawImage image = t_lua.transform.GetComponent<RawImage>();
                        if (image != null)
                        {
                            return t_lua.AddRawImage(image);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Scrollbar:
                    {
                        Scrollbar component = t_lua.transform.GetComponent<Scrollbar>();
                        if (component != null)
                        {
                            return t_lua.AddScrollbar(component);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Slider:
                    {
                        Slider slider = t_lua.transform.GetComponent<Slider>();
                        if (slider != null)
                        {
                            return t_lua.AddSlider(slider);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_ScrollView:
                    {
                        // For a live component t_lua.transform is never null, so a self scroll
                        // view or self GameObject entry is registered whenever this case is
                        // reached.
                        Transform transform2 = t_lua.transform;
                        if (transform2 != null)
                        {
                            return t_lua.AddScrollRect(transform2);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Toggle:
                    {
                        Toggle toggle = t_lua.transform.GetComponent<Toggle>();
                        if (toggle != null)
                        {
                            return t_lua.AddToggle(toggle);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_WarpContent:
                    {
                        UIWarpContent warp = t_lua.transform.GetComponent<UIWarpContent>();
                        if (warp != null)
                        {
                            return t_lua.AddWarpContent(warp);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_GameObject:
                    {
                        Transform transform = t_lua.transform;
                        if (transform != null)
                        {
                            return t_lua.AddGameObject(transform.gameObject);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_ExControl:
                    {
                        // The self ExControl case makes the behaviour's own GameObject a
                        // sub-control of t_lua; when t_lua is itself a ControlLuaBehaviour,
                        // GetComponent can return t_lua.
                        GameObject gameObject = t_lua.transform.gameObject;
                        if (gameObject != null)
                        {
                            ControlLuaBehaviour t_lua2 = gameObject.GetComponent<ControlLuaBehaviour>();
                            if (t_lua2 == null)
                            {
                                t_lua2 = gameObject.AddComponent<ControlLuaBehaviour>();
                            }
                            int id = t_lua.AddControlLuaBehaviour(t_lua2);
                            if (id != -1)
                            {
                                t_lua2.Init(id);
                            }
                            return id;
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_RectTransform:
                    {
                        RectTransform rectTransform = t_lua.transform.GetComponent<RectTransform>();
                        if (rectTransform != null)
                        {
                            return t_lua.AddRectTransform(rectTransform);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_MiniMapPos:
                    {
                        UIMiniMapPos item = t_lua.transform.GetComponent<UIMiniMapPos>();
                        if (item != null)
                        {
                            return t_lua.AddMiniMapPos(item);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_DotItem:
                    {
                        UIDotItem dotItem = t_lua.transform.GetComponent<UIDotItem>();
                        if (dotItem != null)
                        {
                            return t_lua.AddDotItem(dotItem);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Icon:
                    {
                        UIIcon icon = t_lua.transform.GetComponent<UIIcon>();
                        if (icon != null)
                        {
                            return t_lua.AddUIIcon(icon);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Texture:
                    {
                        UITexture texture = t_lua.transform.GetComponent<UITexture>();
                        if (texture != null)
                        {
                            return t_lua.AddUITexture(texture);
                        }
                        break;
                    }
                case CommonSetting.UIControlType.UI_Spine:
                    {
                        UISpine spine = t_lua.transform.GetComponent<UISpine>();
                        if (spine != null)
                        {
                            return t_lua.AddUISpine(spine);
                        }
                        break;
                    }
            }
            // Reached for a missing component or a kind without a case, UI_Self included.
            return -1;
        }
        /// <summary>
        /// Hooks a Lua function to value changes of a registered widget on a panel. comptype is a
        /// raw int, not the enum: 5 goes to the toggle table, 8 to the dropdown table and 6 to the
        /// slider table; any other value is ignored. Only panel-level ids are supported.
        /// </summary>
        public static void OnChangeValue(int pid, int compid, int comptype, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                switch (comptype)
                {
                    // Same routing as AddToggleChange; case order in this switch does not matter.
                    case 5:
                        luaBehaviourByID.AddToggleChange(compid, luafunc);
                        break;

                    case 8:
                        luaBehaviourByID.AddDropDownChange(compid, luafunc);
                        break;

                    case 6:
                        luaBehaviourByID.AddSliderChange(compid, luafunc);
                        break;
                }
            }
        }
        /// <summary>
        /// Counterpart of OnChangeValue with the same comptype numbers; other values do nothing.
        /// </summary>
        public static void OnChangeRemove(int pid, int compid, int comptype)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                switch (comptype)
                {
                    case 5:
                        luaBehaviourByID.RemoveToggleChange(compid);
                        break;

                    case 8:
                        luaBehaviourByID.RemoveDropDownChange(compid);
                        break;

                    case 6:
                        luaBehaviourByID.RemoveSliderChange(compid);
                        break;
                }
            }
        }
        /// <summary>
        /// Asks the base to set the panel inactive, using the behaviour's GameObject name as the
        /// panel name and no completion callback. Nothing is destroyed in this method itself.
        /// </summary>
        public void LuaPanelDestroy(int pid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                base.SetPanelActive(luaBehaviourByID.name, false, null);
            }
        }

        /// <summary>
        /// Logs a 64-bit number sent from Lua with the prefix "number", e.g. 42 logs "number42".
        /// </summary>
        public static void Print64Numb(long num64)
        {
            UnityEngine.Debug.Log(string.Format("number{0}", num64));
        }
        /// <summary>
        /// Lists the names whose m_UIInfo flag is true, in m_UIInfo's enumeration order; an empty
        /// array when none are.
        /// </summary>
        public string[] GetActivePanelNames()
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, bool> pair in m_UIInfo)
            {
                if (pair.Value)
                {
                    list.Add(pair.Key);
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Sets Button.interactable; an unknown pid passes null on, and the worker does nothing.
        /// </summary>
        public static void SetButtonEnable(int pid, int compid, bool isenable)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetButtonEnable(t_lua, compid, isenable);
        }

        /// <summary>
        /// Sub-control variant; a missing sub-control reaches the worker as null and is ignored
        /// there.
        /// </summary>
        public static void SetButtonEnable(int pid, int subpid, int compid, bool isenable)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetButtonEnable(controlLuaBehaviourByID, compid, isenable);
            }
        }

        /// <summary>
        /// A disabled button stays visible but stops reacting to clicks.
        /// </summary>
        private static void SetButtonEnable(LuaBehaviour t_lua, int compid, bool isenable)
        {
            if (t_lua != null)
            {
                Button buttonById = t_lua.GetButtonById(compid);
                if (buttonById != null)
                {
                    buttonById.interactable = isenable;
                }
            }
        }

        /// <summary>
        /// Writes the label of a registered button. The label is the Text component on a child
        /// named "Text".
        /// </summary>
        public static void SetButtonValue(int pid, int compid, string content)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetButtonValue(t_lua, compid, content);
        }

        /// <summary>
        /// The sub-control is not checked here; the worker's own null test makes a miss a no-op.
        /// </summary>
        public static void SetButtonValue(int pid, int subpid, int compid, string content)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetButtonValue(controlLuaBehaviourByID, compid, content);
            }
        }

        /// <summary>
        /// Each step, from behaviour to button to child to Text, is checked, so any missing link
        /// leaves the label unchanged without an error.
        /// </summary>
        private static void SetButtonValue(LuaBehaviour t_lua, int compid, string content)
        {
            if (t_lua != null)
            {
                Button buttonById = t_lua.GetButtonById(compid);
                if (buttonById != null)
                {
                    // Transform.Find with a plain name checks direct children only, so a label
                    // nested deeper, or under another name, is not updated.
                    Transform transform = buttonById.transform.Find("Text");
                    if (transform != null)
                    {
                        Text component = transform.GetComponent<Text>();
                        if (component != null)
                        {
                            component.text = content;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a registered button's label; an empty string when the panel, button or label is
        /// missing.
        /// </summary>
        public static string GetButtonValue(int pid, int compid)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            return GetButtonValue(t_lua, compid);
        }

        /// <summary>
        /// Sub-control variant with the same empty-string result on any miss.
        /// </summary>
        public static string GetButtonValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                return GetButtonValue(controlLuaBehaviourByID, compid);
            }
            return string.Empty;
        }

        private static string GetButtonValue(LuaBehaviour t_lua, int compid)
        {
            if (t_lua != null)
            {
                Button buttonById = t_lua.GetButtonById(compid);
                if (buttonById != null)
                {
                    // The read goes through ObjectCommon.GetChildComponent with the path "Text", a
                    // different lookup from the Transform.Find that SetButtonValue uses.
                    Text childComponent = ObjectCommon.GetChildComponent<Text>(buttonById.transform, "Text");
                    if (childComponent != null)
                    {
                        return childComponent.text;
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Registers a Lua click handler through the behaviour's own AddButtonClick; compid must be
        /// a Button id.
        /// </summary>
        public static void ButtonAddClick(int pid, int compid, LuaFunction luafunc)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            ButtonAddClick(t_lua, compid, luafunc);
        }

        /// <summary>
        /// Sub-control variant; the handler lands in the sub-control's table, not the panel's.
        /// </summary>
        public static void ButtonAddClick(int pid, int subpid, int compid, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                ButtonAddClick(controlLuaBehaviourByID, compid, luafunc);
            }
        }

        /// <summary>
        /// The null test is here, so both public overloads can pass an unresolved behaviour.
        /// </summary>
        private static void ButtonAddClick(LuaBehaviour t_lua, int compid, LuaFunction luafunc)
        {
            if (t_lua != null)
            {
                t_lua.AddButtonClick(compid, luafunc);
            }
        }

        /// <summary>
        /// Removes the click handler stored by ButtonAddClick for this compid.
        /// </summary>
        public static void ButtonRemoveClick(int pid, int compid)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            ButtonRemoveClick(t_lua, compid);
        }

        public static void ButtonRemoveClick(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                ButtonRemoveClick(controlLuaBehaviourByID, compid);
            }
        }

        /// <summary>
        /// Worker; a null behaviour is ignored.
        /// </summary>
        private static void ButtonRemoveClick(LuaBehaviour t_lua, int compid)
        {
            if (t_lua != null)
            {
                t_lua.RemoveButtonClick(compid);
            }
        }
        /// <summary>
        /// Registers an animation on a sub-control; see the worker for how one is picked.
        /// </summary>
        public static int GetDOTweenAnimation(int pid, int subpid, int type, string subnode)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetDOTweenAnimation(controlLuaBehaviourByID, type, subnode);
                }
            }
            return -1;
        }

        /// <summary>
        /// Panel-level variant; -1 for an unknown pid.
        /// </summary>
        public static int GetDOTweenAnimation(int pid, int type, string subnode)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetDOTweenAnimation(luaBehaviourByID, type, subnode);
            }
            return -1;
        }

        /// <summary>
        /// Looks at every DOTweenAnimation under subnode and registers the first whose
        /// animationType equals type, returning its id; -1 when none match. A node with a Move and
        /// a Fade animation, asked for the Fade type, registers the Fade one. t_lua must be
        /// non-null, which both overloads check first.
        /// </summary>
        private static int GetDOTweenAnimation(LuaBehaviour t_lua, int type, string subnode)
        {
            DOTweenAnimation[] components = ObjectCommon.GetComponents<DOTweenAnimation>(t_lua.transform, subnode);
            if (components != null)
            {
                // type is the raw DOTweenAnimationType value; an int the enum does not define
                // matches nothing and yields -1.
                DOTweenAnimationType type2 = (DOTweenAnimationType)type;
                for (int i = 0; i < components.Length; i++)
                {
                    if ((components[i] != null) && (components[i].animationType == type2))
                    {
                        return t_lua.AddDOTweenAnimation(components[i]);
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Rebuilds and plays a registered move animation on sub-control subpid with new timing and
        /// target.
        /// </summary>
        public static void DOTweenAnimationPlayMove(int pid, int subpid, int compid, float p_duration, float p_delay, bool isfrom, float pos_x, float pos_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    // The two-argument Vector3 constructor sets z to 0, so the move target always
                    // lies at z = 0.
                    Vector3 pos = new Vector3(pos_x, pos_y);
                    DOTweenAnimationPlayMove(controlLuaBehaviourByID, compid, p_duration, p_delay, isfrom, pos);
                }
            }
        }

        /// <summary>
        /// Panel-level variant of the same move.
        /// </summary>
        public static void DOTweenAnimationPlayMove(int pid, int compid, float p_duration, float p_delay, bool isfrom, float pos_x, float pos_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                Vector3 pos = new Vector3(pos_x, pos_y);
                DOTweenAnimationPlayMove(luaBehaviourByID, compid, p_duration, p_delay, isfrom, pos);
            }
        }

        /// <summary>
        /// Timing, direction and end point are written before CreateTween, which builds the tween
        /// from these fields; values written after CreateTween do not reach the tween it made. With
        /// isfrom true the animation runs from the given point to the current one.
        /// </summary>
        private static void DOTweenAnimationPlayMove(LuaBehaviour t_lua, int compid, float p_duration, float p_delay, bool isfrom, Vector3 pos)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.isFrom = isfrom;
                doTweenAnimationById.duration = p_duration;
                doTweenAnimationById.delay = p_delay;
                doTweenAnimationById.endValueV3 = pos;
                doTweenAnimationById.CreateTween();
                // Play starts the new tween at once; it moves after delay seconds and takes
                // duration seconds.
                doTweenAnimationById.tween.Play<Tween>();
            }
        }

        /// <summary>
        /// Sub-control move with an ease chosen by its integer value.
        /// </summary>
        public static void DOTweenAnimationPlayMove_Type(int pid, int subpid, int compid, int p_easeType, float p_duration, float p_delay, bool isfrom, float pos_x, float pos_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    Vector3 pos = new Vector3(pos_x, pos_y);
                    DOTweenAnimationPlayMove_Type(controlLuaBehaviourByID, compid, p_easeType, p_duration, p_delay, isfrom, pos);
                }
            }
        }

        public static void DOTweenAnimationPlayMove_Type(int pid, int compid, int p_easeType, float p_duration, float p_delay, bool isfrom, float pos_x, float pos_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                Vector3 pos = new Vector3(pos_x, pos_y);
                DOTweenAnimationPlayMove_Type(luaBehaviourByID, compid, p_easeType, p_duration, p_delay, isfrom, pos);
            }
        }

        /// <summary>
        /// As the PlayMove worker, plus the ease type set before the tween is built.
        /// </summary>
        private static void DOTweenAnimationPlayMove_Type(LuaBehaviour t_lua, int compid, int p_easeType, float p_duration, float p_delay, bool isfrom, Vector3 pos)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                // Enum.ToObject does not check that the number is a defined Ease member, so any
                // int is accepted and stored as is.
                doTweenAnimationById.easeType = (Ease)Enum.ToObject(typeof(Ease), p_easeType);
                doTweenAnimationById.isFrom = isfrom;
                doTweenAnimationById.duration = p_duration;
                doTweenAnimationById.delay = p_delay;
                doTweenAnimationById.endValueV3 = pos;
                doTweenAnimationById.CreateTween();
                doTweenAnimationById.tween.Play<Tween>();
            }
        }

        /// <summary>
        /// Fade variant for a sub-control: the single float becomes the fade target.
        /// </summary>
        public static void DOTweenAnimationPlayFade(int pid, int subpid, int compid, float p_duration, float p_delay, bool isfrom, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationPlayFade(controlLuaBehaviourByID, compid, p_duration, p_delay, isfrom, value);
                }
            }
        }

        public static void DOTweenAnimationPlayFade(int pid, int compid, float p_duration, float p_delay, bool isfrom, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationPlayFade(luaBehaviourByID, compid, p_duration, p_delay, isfrom, value);
            }
        }

        /// <summary>
        /// Same order as the move worker, writing endValueFloat instead of endValueV3.
        /// </summary>
        private static void DOTweenAnimationPlayFade(LuaBehaviour t_lua, int compid, float p_duration, float p_delay, bool isfrom, float value)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.isFrom = isfrom;
                doTweenAnimationById.duration = p_duration;
                doTweenAnimationById.delay = p_delay;
                doTweenAnimationById.endValueFloat = value;
                doTweenAnimationById.CreateTween();
                doTweenAnimationById.tween.Play<Tween>();
            }
        }

        /// <summary>
        /// Fade with an integer ease value on a sub-control.
        /// </summary>
        public static void DOTweenAnimationPlayFade_Type(int pid, int subpid, int compid, int p_easeType, float p_duration, float p_delay, bool isfrom, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationPlayFade_Type(controlLuaBehaviourByID, compid, p_easeType, p_duration, p_delay, isfrom, value);
                }
            }
        }

        public static void DOTweenAnimationPlayFade_Type(int pid, int compid, int p_easeType, float p_duration, float p_delay, bool isfrom, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationPlayFade_Type(luaBehaviourByID, compid, p_easeType, p_duration, p_delay, isfrom, value);
            }
        }

        /// <summary>
        /// Ease first, then the fade settings, then CreateTween and Play.
        /// </summary>
        private static void DOTweenAnimationPlayFade_Type(LuaBehaviour t_lua, int compid, int p_easeType, float p_duration, float p_delay, bool isfrom, float value)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.easeType = (Ease)Enum.ToObject(typeof(Ease), p_easeType);
                doTweenAnimationById.isFrom = isfrom;
                doTweenAnimationById.duration = p_duration;
                doTweenAnimationById.delay = p_delay;
                doTweenAnimationById.endValueFloat = value;
                doTweenAnimationById.CreateTween();
                doTweenAnimationById.tween.Play<Tween>();
            }
        }

        /// <summary>
        /// Plays the tween the animation component already holds, with its current settings.
        /// </summary>
        public static void DOTweenAnimationPlay(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationPlay(controlLuaBehaviourByID, compid);
                }
            }
        }

        public static void DOTweenAnimationPlay(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationPlay(luaBehaviourByID, compid);
            }
        }

        /// <summary>
        /// Unlike the PlayMove and PlayFade workers this does not call CreateTween, so it works on
        /// whatever tween the component already holds.
        /// </summary>
        private static void DOTweenAnimationPlay(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.tween.Play<Tween>();
            }
        }

        /// <summary>
        /// Plays via the component's DOPlay rather than through the single tween handle.
        /// </summary>
        public static void DOTweenAnimationPlayAll(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationPlayAll(controlLuaBehaviourByID, compid);
                }
            }
        }

        public static void DOTweenAnimationPlayAll(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationPlayAll(luaBehaviourByID, compid);
            }
        }

        /// <summary>
        /// DOPlay is the component-level call, not tween.Play.
        /// </summary>
        private static void DOTweenAnimationPlayAll(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.DOPlay();
            }
        }

        /// <summary>
        /// Rewinds one registered animation on a sub-control.
        /// </summary>
        public static void DOTweenAnimationRewind(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationRewind(controlLuaBehaviourByID, compid);
                }
            }
        }

        public static void DOTweenAnimationRewind(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationRewind(luaBehaviourByID, compid);
            }
        }

        private static void DOTweenAnimationRewind(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                // Rewind(true) sends the tween back to its start including its delay, so a later
                // Play waits the delay again.
                doTweenAnimationById.tween.Rewind(true);
            }
        }

        /// <summary>
        /// Component-level rewind on a sub-control.
        /// </summary>
        public static void DOTweenAnimationRewindAll(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationRewindAll(controlLuaBehaviourByID, compid);
                }
            }
        }

        public static void DOTweenAnimationRewindAll(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationRewindAll(luaBehaviourByID, compid);
            }
        }

        /// <summary>
        /// DORewind works through the component rather than the tween handle.
        /// </summary>
        private static void DOTweenAnimationRewindAll(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.DORewind();
            }
        }

        /// <summary>
        /// Plays a registered animation forwards on a sub-control.
        /// </summary>
        public static void DOTweenAnimationPlayForward(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationPlayForward(controlLuaBehaviourByID, compid);
                }
            }
        }

        public static void DOTweenAnimationPlayForward(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationPlayForward(luaBehaviourByID, compid);
            }
        }

        /// <summary>
        /// DOPlayForward on the component.
        /// </summary>
        private static void DOTweenAnimationPlayForward(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.DOPlayForward();
            }
        }

        /// <summary>
        /// Plays a registered animation backwards on a sub-control.
        /// </summary>
        public static void DOTweenAnimationPlayBackwards(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimationPlayBackwards(controlLuaBehaviourByID, compid);
                }
            }
        }

        public static void DOTweenAnimationPlayBackwards(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimationPlayBackwards(luaBehaviourByID, compid);
            }
        }

        /// <summary>
        /// DOPlayBackwards on the component.
        /// </summary>
        private static void DOTweenAnimationPlayBackwards(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                doTweenAnimationById.DOPlayBackwards();
            }
        }
        /// <summary>
        /// Clears every onComplete listener of a registered animation on a panel.
        /// </summary>
        public void RemoveAllOnComplete(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                this.RemoveAllOnComplete(luaBehaviourByID, compid);
            }
        }

        public void RemoveAllOnComplete(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    this.RemoveAllOnComplete(controlLuaBehaviourByID, compid);
                }
            }
        }

        /// <summary>
        /// Worker shared by both overloads; t_lua must be non-null.
        /// </summary>
        private void RemoveAllOnComplete(LuaBehaviour t_lua, int compid)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                // When hasOnComplete is off, the event is replaced with a fresh UnityEvent, so
                // RemoveAllListeners always has an event to work on; hasOnComplete itself is left
                // as it was.
                if (!doTweenAnimationById.hasOnComplete)
                {
                    doTweenAnimationById.onComplete = new UnityEvent();
                }
                doTweenAnimationById.onComplete.RemoveAllListeners();
            }
        }
        /// <summary>
        /// Sub-control only: installs one onComplete listener that calls func with subpid, so Lua
        /// learns which cloned item finished.
        /// </summary>
        public void SetOnCompleteID(int pid, int subpid, int compid, LuaFunction func = null)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    this.SetOnCompleteID(controlLuaBehaviourByID, compid, subpid, func);
                }
            }
        }

        /// <summary>
        /// Replaces rather than adds: existing listeners are removed right before the new one is
        /// added, so calling again swaps the callback.
        /// </summary>
        private void SetOnCompleteID(LuaBehaviour t_lua, int compid, int subpid, LuaFunction func)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                if (!doTweenAnimationById.hasOnComplete)
                {
                    doTweenAnimationById.onComplete = new UnityEvent();
                }
                // The delegate captures func and subpid; a null func makes the listener a no-op
                // instead of skipping its installation.
                UnityAction call = new UnityAction(delegate {
                    if (func != null)
                    {
                        func.Call<int>(subpid);
                    }
                });
                // Clearing happens after the listener is built and before it is added, so exactly
                // one listener remains.
                doTweenAnimationById.onComplete.RemoveAllListeners();
                doTweenAnimationById.onComplete.AddListener(call);
            }
        }

        /// <summary>
        /// Same as SetOnCompleteID, but func is called without arguments.
        /// </summary>
        public void SetOnComplete(int pid, int subpid, int compid, LuaFunction func = null)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    this.SetOnComplete(controlLuaBehaviourByID, compid, func);
                }
            }
        }

        /// <summary>
        /// Panel-level variant of SetOnComplete.
        /// </summary>
        public void SetOnComplete(int pid, int compid, LuaFunction func = null)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                this.SetOnComplete(luaBehaviourByID, compid, func);
            }
        }

        /// <summary>
        /// Same replace-one-listener pattern as SetOnCompleteID, with a call that takes no
        /// arguments.
        /// </summary>
        private void SetOnComplete(LuaBehaviour t_lua, int compid, LuaFunction func)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                if (!doTweenAnimationById.hasOnComplete)
                {
                    doTweenAnimationById.onComplete = new UnityEvent();
                }
                UnityAction call = new UnityAction(delegate {
                    if (func != null)
                    {
                        func.Call();
                    }
                });
                doTweenAnimationById.onComplete.RemoveAllListeners();
                doTweenAnimationById.onComplete.AddListener(call);
            }
        }

        /// <summary>
        /// Installs a single onPlay listener on a sub-control's animation that calls func with the
        /// captured istrue.
        /// </summary>
        public void SetOnPlay(int pid, int subpid, int compid, bool istrue, LuaFunction func = null)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    this.SetOnPlay(controlLuaBehaviourByID, compid, istrue, func);
                }
            }
        }

        public void SetOnPlay(int pid, int compid, bool istrue, LuaFunction func = null)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                this.SetOnPlay(luaBehaviourByID, compid, istrue, func);
            }
        }

        /// <summary>
        /// Worker for both SetOnPlay overloads.
        /// </summary>
        private void SetOnPlay(LuaBehaviour t_lua, int compid, bool istrue, LuaFunction func)
        {
            DOTweenAnimation doTweenAnimationById = t_lua.GetDOTweenAnimationById(compid);
            if (doTweenAnimationById != null)
            {
                // A fresh UnityEvent is created when hasOnPlay is off, so the listener calls below
                // have an event to work on.
                if (!doTweenAnimationById.hasOnPlay)
                {
                    doTweenAnimationById.onPlay = new UnityEvent();
                }
                UnityAction call = new UnityAction(delegate {
                    if (func != null)
                    {
                        func.Call<bool>(istrue);
                    }
                });
                doTweenAnimationById.onPlay.RemoveAllListeners();
                doTweenAnimationById.onPlay.AddListener(call);
            }
        }
        /// <summary>
        /// Fills a registered dropdown with the given strings and selects index through
        /// InitDropdownView.
        /// </summary>
        public static void InitDropdownValue(int pid, int compid, string[] content, int index)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                InitDropdownValue(luaBehaviourByID, compid, content, index);
            }
        }

        /// <summary>
        /// Sub-control variant; both levels are checked before the worker.
        /// </summary>
        public static void InitDropdownValue(int pid, int subpid, int compid, string[] content, int index)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    InitDropdownValue(controlLuaBehaviourByID, compid, content, index);
                }
            }
        }

        /// <summary>
        /// The Lua array is copied into a new List, so the list handed on is independent of the
        /// array Lua passed.
        /// </summary>
        private static void InitDropdownValue(LuaBehaviour t_lua, int compid, string[] content, int index)
        {
            List<string> options = new List<string>(content);
            t_lua.InitDropdownView(compid, options, index);
        }

        /// <summary>
        /// Returns the caption the dropdown shows, i.e. the text of the selected option, not its
        /// index.
        /// </summary>
        public static string GetCurDropdowmValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetCurDropdowmValue(luaBehaviourByID, compid);
            }
            return string.Empty;
        }

        public static string GetCurDropdowmValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetCurDropdowmValue(controlLuaBehaviourByID, compid);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// t_lua must be non-null; both overloads check it.
        /// </summary>
        private static string GetCurDropdowmValue(LuaBehaviour t_lua, int compid)
        {
            Dropdown dropdownById = t_lua.GetDropdownById(compid);
            if (dropdownById != null)
            {
                return dropdownById.captionText.text;
            }
            return string.Empty;
        }
        /// <summary>
        /// Swaps a registered Image to the sprite named spriteName, loaded through UIResMgr. An
        /// empty name does nothing.
        /// </summary>
        public static void SetImageValue(int pid, int compid, string spriteName)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetImageValue(t_lua, compid, spriteName);
        }

        /// <summary>
        /// Sub-control variant; a missing sub-control is passed on as null and ignored by the
        /// worker.
        /// </summary>
        public static void SetImageValue(int pid, int subpid, int compid, string spriteName)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetImageValue(controlLuaBehaviourByID, compid, spriteName);
            }
        }

        /// <summary>
        /// The load is asynchronous; the sprite is set in OnImageLoadComplete, not here.
        /// </summary>
        private static void SetImageValue(LuaBehaviour t_lua, int compid, string spriteName)
        {
            if ((t_lua != null) && !string.IsNullOrEmpty(spriteName))
            {
                Image t_Image = t_lua.GetImageById(compid);
                if (t_Image != null)
                {
                    // Loads only when the image already has a texture, whose name is the first
                    // argument to LoadImage, and only when the sprite changes: an image showing
                    // "icon_a" asked for "icon_a" is skipped, asked for "icon_b" it loads. An
                    // image with no texture is never updated.
                    if ((t_Image.mainTexture != null) && ((t_Image.sprite == null) || !t_Image.sprite.name.Equals(spriteName)))
                    {
                        // The lambda captures the Image so a later result lands on the right one.
                        MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(t_Image.mainTexture.name, spriteName, (p) => OnImageLoadComplete(t_Image, p));
                    }
                }
            }
        }
        /// <summary>
        /// Unity's null check also treats a destroyed Image as null, so a sprite arriving after the
        /// image was destroyed is dropped.
        /// </summary>
        private static void OnImageLoadComplete(Image image, Sprite sprite)
        {
            if (image != null)
            {
                image.sprite = sprite;
            }
        }
        /// <summary>
        /// Sets a registered UIIcon by name on a panel.
        /// </summary>
        public static void SetIcon(int pid, int compid, string iconName)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetIcon(t_lua, compid, iconName);
        }

        public static void SetIcon(int pid, int subpid, int compid, string iconName)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetIcon(controlLuaBehaviourByID, compid, iconName);
            }
        }

        /// <summary>
        /// Two levels deep, like the three-id GetPanelComponent; each level is checked before the
        /// next.
        /// </summary>
        public static void SetIcon(int pid, int subpid, int sub_subpid, int compid, string iconName)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    ControlLuaBehaviour t_lua = controlLuaBehaviourByID.GetControlLuaBehaviourByID(sub_subpid);
                    if (t_lua != null)
                    {
                        SetIcon(t_lua, compid, iconName);
                    }
                }
            }
        }

        /// <summary>
        /// Empty names are ignored; UIIcon.SetIcon does the work.
        /// </summary>
        private static void SetIcon(LuaBehaviour t_lua, int compid, string iconName)
        {
            if ((t_lua != null) && !string.IsNullOrEmpty(iconName))
            {
                UIIcon uIIconById = t_lua.GetUIIconById(compid);
                if (uIIconById != null)
                {
                    uIIconById.SetIcon(iconName);
                }
            }
        }
        /// <summary>
        /// Shows the render texture of a scene object on a registered UITexture.
        /// </summary>
        public static void SetRT(int pid, int compid, string Rt_name)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetRT(t_lua, compid, Rt_name);
        }

        public static void SetRT(int pid, int subpid, int compid, string Rt_name)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetRT(controlLuaBehaviourByID, compid, Rt_name);
            }
        }

        /// <summary>
        /// Worker for both SetRT overloads.
        /// </summary>
        private static void SetRT(LuaBehaviour t_lua, int compid, string Rt_name)
        {
            if (t_lua != null)
            {
                UITexture uITextureById = t_lua.GetUITextureById(compid);
                if (uITextureById != null)
                {
                    // The object is found by name with GameObject.Find, which searches active
                    // objects only, and its AvatarRtManager supplies m_rendertexture.
                    AvatarRtManager component = GameObject.Find(Rt_name).GetComponent<AvatarRtManager>();
                    uITextureById.SetTexture(component.m_rendertexture);
                }
            }
        }

        /// <summary>
        /// Sets a registered UITexture by texture name.
        /// </summary>
        public static void SetTexture(int pid, int compid, string texName)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetTexture(t_lua, compid, texName);
        }

        public static void SetTexture(int pid, int subpid, int compid, string texName)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetTexture(controlLuaBehaviourByID, compid, texName);
            }
        }

        /// <summary>
        /// Empty names are ignored; UITexture.SetTexture(string) does the work.
        /// </summary>
        private static void SetTexture(LuaBehaviour t_lua, int compid, string texName)
        {
            if ((t_lua != null) && !string.IsNullOrEmpty(texName))
            {
                UITexture uITextureById = t_lua.GetUITextureById(compid);
                if (uITextureById != null)
                {
                    uITextureById.SetTexture(texName);
                }
            }
        }

        /// <summary>
        /// Sets the Spine asset of a registered UISpine by name.
        /// </summary>
        public static void SetSpine(int pid, int compid, string spineName)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetSpine(t_lua, compid, spineName);
        }

        public static void SetSpine(int pid, int subpid, int compid, string spineName)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetSpine(controlLuaBehaviourByID, compid, spineName);
            }
        }

        /// <summary>
        /// Empty names are ignored.
        /// </summary>
        private static void SetSpine(LuaBehaviour t_lua, int compid, string spineName)
        {
            if ((t_lua != null) && !string.IsNullOrEmpty(spineName))
            {
                UISpine uISpineById = t_lua.GetUISpineById(compid);
                if (uISpineById != null)
                {
                    uISpineById.SetSpine(spineName);
                }
            }
        }

        /// <summary>
        /// Plays a named animation on a registered UISpine; isloop decides whether it repeats.
        /// </summary>
        public static void PlaySpine(int pid, int compid, string animName, bool isloop)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            PlaySpine(t_lua, compid, animName, isloop);
        }

        public static void PlaySpine(int pid, int subpid, int compid, string animName, bool isloop)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                PlaySpine(controlLuaBehaviourByID, compid, animName, isloop);
            }
        }

        /// <summary>
        /// Empty animation names are ignored.
        /// </summary>
        private static void PlaySpine(LuaBehaviour t_lua, int compid, string animName, bool isloop)
        {
            if ((t_lua != null) && !string.IsNullOrEmpty(animName))
            {
                UISpine uISpineById = t_lua.GetUISpineById(compid);
                if (uISpineById != null)
                {
                    uISpineById.OnSpinePlayAnimation(animName, isloop);
                }
            }
        }
        /// <summary>
        /// Sets Image.fillAmount, which Unity clamps to 0..1 and which shows only when the Image
        /// type is Filled; 1.5 is stored as 1.
        /// </summary>
        public static void SetImageFillAmount(int pid, int compid, float fillAmount)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetImageFillAmount(t_lua, compid, fillAmount);
        }

        public static void SetImageFillAmount(int pid, int subpid, int compid, float fillAmount)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetImageFillAmount(controlLuaBehaviourByID, compid, fillAmount);
            }
        }

        /// <summary>
        /// Worker; any missing link is ignored.
        /// </summary>
        private static void SetImageFillAmount(LuaBehaviour t_lua, int compid, float fillAmount)
        {
            if (t_lua != null)
            {
                Image imageById = t_lua.GetImageById(compid);
                if (imageById != null)
                {
                    imageById.fillAmount = fillAmount;
                }
            }
        }

        /// <summary>
        /// Builds Color(r, g, b), whose alpha is 1, so any transparency the image had is replaced.
        /// Channels are 0..1, e.g. (1, 0.5, 0) is orange.
        /// </summary>
        public static void SetImageColor(int pid, int compid, float p_r, float p_g, float p_b)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            // The color is built before the panel is checked; the worker does the null test.
            Color t_color = new Color(p_r, p_g, p_b);
            SetImageColor(luaBehaviourByID, compid, t_color);
        }

        public static void SetImageColor(int pid, int subpid, int compid, float p_r, float p_g, float p_b)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                Color t_color = new Color(p_r, p_g, p_b);
                SetImageColor(controlLuaBehaviourByID, compid, t_color);
            }
        }

        /// <summary>
        /// Worker shared by both SetImageColor overloads.
        /// </summary>
        private static void SetImageColor(LuaBehaviour t_lua, int compid, Color t_color)
        {
            if (t_lua != null)
            {
                Image imageById = t_lua.GetImageById(compid);
                if (imageById != null)
                {
                    imageById.color = t_color;
                }
            }
        }

        /// <summary>
        /// raycastTarget false lets clicks pass through the image to what lies behind it.
        /// </summary>
        public static void SetImageRaycastTarget(int pid, int compid, bool is_select)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetImageRaycastTarget(t_lua, compid, is_select);
        }

        public static void SetImageRaycastTarget(int pid, int subpid, int compid, bool is_select)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetImageRaycastTarget(controlLuaBehaviourByID, compid, is_select);
            }
        }

        /// <summary>
        /// Worker; does nothing for a missing behaviour or image.
        /// </summary>
        private static void SetImageRaycastTarget(LuaBehaviour t_lua, int compid, bool is_select)
        {
            if (t_lua != null)
            {
                Image imageById = t_lua.GetImageById(compid);
                if (imageById != null)
                {
                    imageById.raycastTarget = is_select;
                }
            }
        }
        /// <summary>
        /// Both overloads check the panel, and the sub-control, themselves, because the worker
        /// calls into t_lua without a null check.
        /// </summary>
        public static void SetInputFieldValue(int pid, int compid, string content)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetInputFieldValue(luaBehaviourByID, compid, content);
            }
        }

        public static void SetInputFieldValue(int pid, int subpid, int compid, string content)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    SetInputFieldValue(controlLuaBehaviourByID, compid, content);
                }
            }
        }

        /// <summary>
        /// Setting InputField.text replaces the whole content.
        /// </summary>
        private static void SetInputFieldValue(LuaBehaviour t_lua, int compid, string content)
        {
            InputField inputFieldById = t_lua.GetInputFieldById(compid);
            if (inputFieldById != null)
            {
                inputFieldById.text = content;
            }
        }

        /// <summary>
        /// Negative lengths are ignored before any lookup; 0 is passed through, and InputField
        /// treats 0 as no limit.
        /// </summary>
        public static void SetInputLimit(int pid, int compid, int len)
        {
            if (len >= 0)
            {
                LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
                if (luaBehaviourByID != null)
                {
                    SetInputLimit(luaBehaviourByID, compid, len);
                }
            }
        }

        public static void SetInputLimit(int pid, int subpid, int compid, int len)
        {
            if (len >= 0)
            {
                LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
                if (luaBehaviourByID != null)
                {
                    ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                    if (controlLuaBehaviourByID != null)
                    {
                        SetInputLimit(controlLuaBehaviourByID, compid, len);
                    }
                }
            }
        }

        /// <summary>
        /// t_lua must be non-null; the overloads check it.
        /// </summary>
        private static void SetInputLimit(LuaBehaviour t_lua, int compid, int len)
        {
            InputField inputFieldById = t_lua.GetInputFieldById(compid);
            if (inputFieldById != null)
            {
                inputFieldById.characterLimit = len;
            }
        }

        /// <summary>
        /// itype is limited to 0..2, the range of InputField.InputType (Standard, AutoCorrect,
        /// Password); other values do nothing.
        /// </summary>
        public static void SetInputType(int pid, int compid, int itype)
        {
            if ((itype >= 0) && (itype <= 2))
            {
                LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
                if (luaBehaviourByID != null)
                {
                    SetInputType(luaBehaviourByID, compid, itype);
                }
            }
        }

        public static void SetInputType(int pid, int subpid, int compid, int itype)
        {
            if ((itype >= 0) && (itype <= 2))
            {
                LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
                if (luaBehaviourByID != null)
                {
                    ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                    if (controlLuaBehaviourByID != null)
                    {
                        SetInputType(controlLuaBehaviourByID, compid, itype);
                    }
                }
            }
        }

        /// <summary>
        /// t_lua must be non-null; the overloads check it.
        /// </summary>
        private static void SetInputType(LuaBehaviour t_lua, int compid, int itype)
        {
            InputField inputFieldById = t_lua.GetInputFieldById(compid);
            if (inputFieldById != null)
            {
                // The range check in the public overloads keeps the cast within the enum's three
                // members.
                inputFieldById.inputType = (InputField.InputType)itype;
            }
        }

        /// <summary>
        /// Reads a registered input field's text; empty string on any miss.
        /// </summary>
        public static string GetInputFieldValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetInputFieldValue(luaBehaviourByID, compid);
            }
            return string.Empty;
        }

        public static string GetInputFieldValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetInputFieldValue(controlLuaBehaviourByID, compid);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// t_lua must be non-null; both overloads check it.
        /// </summary>
        private static string GetInputFieldValue(LuaBehaviour t_lua, int compid)
        {
            InputField inputFieldById = t_lua.GetInputFieldById(compid);
            if (inputFieldById != null)
            {
                return inputFieldById.text;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup and result as GetInputFieldValue.
        /// </summary>
        public static string GetInputValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetInputValue(luaBehaviourByID, compid);
            }
            return string.Empty;
        }

        public static string GetInputValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetInputValue(controlLuaBehaviourByID, compid);
                }
            }
            return string.Empty;
        }

        private static string GetInputValue(LuaBehaviour t_lua, int compid)
        {
            InputField inputFieldById = t_lua.GetInputFieldById(compid);
            if (inputFieldById != null)
            {
                return inputFieldById.text;
            }
            return string.Empty;
        }
        /// <summary>
        /// Panel-level only: binds a UIMiniMapPos registered with gtype UI_MiniMapPos to entityId.
        /// </summary>
        public static void InitMiniMapInfo(int pid, int compid, int entityId)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                UIMiniMapPos miniMapPosById = luaBehaviourByID.GetMiniMapPosById(compid);
                if (miniMapPosById != null)
                {
                    miniMapPosById.InitMiniMapInfo(entityId);
                }
            }
        }

        /// <summary>
        /// updatePos and changeDir are ints from Lua; only 1 counts as true, so 0, 2 or -1 all mean
        /// false.
        /// </summary>
        public static void InitDotItem(int pid, int compid, int entityId, int updatePos, int changeDir)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            InitDotItem(t_lua, compid, entityId, updatePos, changeDir);
        }

        public static void InitDotItem(int pid, int subpid, int compid, int entityId, int updatePos, int changeDir)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                InitDotItem(controlLuaBehaviourByID, compid, entityId, updatePos, changeDir);
            }
        }

        private static void InitDotItem(LuaBehaviour t_lua, int compid, int entityId, int updatePos, int changeDir)
        {
            if (t_lua != null)
            {
                UIDotItem dotItemById = t_lua.GetDotItemById(compid);
                if (dotItemById != null)
                {
                    // The int-to-bool step happens only after the dot item was found.
                    bool isUpdatePos = updatePos == 1;
                    bool isChangeDir = changeDir == 1;
                    dotItemById.InitDotItem(entityId, isUpdatePos, isChangeDir);
                }
            }
        }
        /// <summary>
        /// Sets the local scale of a widget registered with gtype UI_RectTransform.
        /// </summary>
        public static void SetLocalScale(int pid, int compid, float x, float y, float z)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetLocalScale(t_lua, compid, x, y, z);
        }

        public static void SetLocalScale(int pid, int subpid, int compid, float x, float y, float z)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetLocalScale(controlLuaBehaviourByID, compid, x, y, z);
            }
        }

        /// <summary>
        /// Worker for both SetLocalScale overloads.
        /// </summary>
        private static void SetLocalScale(LuaBehaviour t_lua, int compid, float x, float y, float z)
        {
            if (t_lua != null)
            {
                RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                if (rectTransformById != null)
                {
                    rectTransformById.localScale = new Vector3(x, y, z);
                }
            }
        }

        /// <summary>
        /// x, y and z are Euler angles in degrees, converted with Quaternion.Euler.
        /// </summary>
        public static void SetLocalRotation(int pid, int compid, float x, float y, float z)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetLocalRotation(t_lua, compid, x, y, z);
        }

        public static void SetLocalRotation(int pid, int subpid, int compid, float x, float y, float z)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetLocalRotation(controlLuaBehaviourByID, compid, x, y, z);
            }
        }

        private static void SetLocalRotation(LuaBehaviour t_lua, int compid, float x, float y, float z)
        {
            if (t_lua != null)
            {
                RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                if (rectTransformById != null)
                {
                    // Example: (0, 0, 90) turns the widget a quarter turn about the z axis,
                    // replacing any earlier rotation.
                    rectTransformById.localRotation = Quaternion.Euler(new Vector3(x, y, z));
                }
            }
        }

        /// <summary>
        /// Sets the local position of a registered RectTransform.
        /// </summary>
        public static void SetLocalPosition(int pid, int compid, float x, float y, float z)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetLocalPosition(t_lua, compid, x, y, z);
        }

        public static void SetLocalPosition(int pid, int subpid, int compid, float x, float y, float z)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetLocalPosition(controlLuaBehaviourByID, compid, x, y, z);
            }
        }

        private static void SetLocalPosition(LuaBehaviour t_lua, int compid, float x, float y, float z)
        {
            if (t_lua != null)
            {
                RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                if (rectTransformById != null)
                {
                    // localPosition is relative to the parent's pivot, not to the anchors; see
                    // GetUIPosition for anchored values.
                    rectTransformById.localPosition = new Vector3(x, y, z);
                }
            }
        }

        /// <summary>
        /// Returns the local position through out parameters; all three are 0 when the panel,
        /// sub-control or RectTransform is missing.
        /// </summary>
        public static void GetLocalPosition(int pid, int compid, out float x, out float y, out float z)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            GetLocalPosition(t_lua, compid, out x, out y, out z);
        }

        public static void GetLocalPosition(int pid, int subpid, int compid, out float x, out float y, out float z)
        {
            // The outs are zeroed before the lookups so the early exit still leaves defined
            // values, as C# requires of every out parameter.
            x = 0f;
            y = 0f;
            z = 0f;
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                GetLocalPosition(controlLuaBehaviourByID, compid, out x, out y, out z);
            }
        }

        /// <summary>
        /// Worker; its zeroing also covers the pid-only overload, which has no defaults of its own.
        /// </summary>
        private static void GetLocalPosition(LuaBehaviour t_lua, int compid, out float x, out float y, out float z)
        {
            x = 0f;
            y = 0f;
            z = 0f;
            if (t_lua != null)
            {
                RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                if (rectTransformById != null)
                {
                    x = rectTransformById.localPosition.x;
                    y = rectTransformById.localPosition.y;
                    z = rectTransformById.localPosition.z;
                }
            }
        }

        /// <summary>
        /// Sets sizeDelta outright; with stretched anchors this is the amount added to the anchored
        /// area rather than the final size.
        /// </summary>
        public static void SetSizeDelta(int pid, int compid, float width, float height)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetSizeDelta(t_lua, compid, width, height);
        }

        public static void SetSizeDelta(int pid, int subpid, int compid, float width, float height)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetSizeDelta(controlLuaBehaviourByID, compid, width, height);
            }
        }

        /// <summary>
        /// Worker for both SetSizeDelta overloads.
        /// </summary>
        private static void SetSizeDelta(LuaBehaviour t_lua, int compid, float width, float height)
        {
            if (t_lua != null)
            {
                RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                if (rectTransformById != null)
                {
                    rectTransformById.sizeDelta = new Vector2(width, height);
                }
            }
        }

        /// <summary>
        /// Moves a registered RectTransform under another RectTransform registered on the same
        /// panel.
        /// </summary>
        public static void SetParent(int pid, int compid, int parentpid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                RectTransform parent = luaBehaviourByID.GetRectTransformById(parentpid);
                SetParent(luaBehaviourByID, compid, parent);
            }
        }

        public static void SetParent(int pid, int subpid, int compid, int parentpid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour t_lua = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                // The new parent is always looked up on the panel, not on the sub-control, so
                // parentpid is a panel-level id even in this overload.
                RectTransform parent = luaBehaviourByID.GetRectTransformById(parentpid);
                SetParent(t_lua, compid, parent);
            }
        }

        private static void SetParent(LuaBehaviour t_lua, int compid, RectTransform parent)
        {
            // Nothing moves unless both the behaviour and the parent exist.
            if ((t_lua != null) && (parent != null))
            {
                RectTransform rectTransformById = t_lua.GetRectTransformById(compid);
                if (rectTransformById != null)
                {
                    // SetParent keeps the world position, so the widget stays where it is on
                    // screen and its local values are recalculated.
                    rectTransformById.SetParent(parent);
                }
            }
        }
        /// <summary>
        /// Sets a registered slider's value.
        /// </summary>
        public static void SetSliderValue(int pid, int compid, float value)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetSliderValue(t_lua, compid, value);
        }

        public static void SetSliderValue(int pid, int subpid, int compid, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetSliderValue(controlLuaBehaviourByID, compid, value);
            }
        }

        /// <summary>
        /// Unity clamps Slider.value to minValue..maxValue, so set the range first: on a 0..1
        /// slider, asking for 5 stores 1.
        /// </summary>
        private static void SetSliderValue(LuaBehaviour t_lua, int compid, float value)
        {
            if (t_lua != null)
            {
                Slider sliderById = t_lua.GetSliderById(compid);
                if (sliderById != null)
                {
                    sliderById.value = value;
                }
            }
        }

        /// <summary>
        /// Panel-level only. Changing the range can move the current value to stay inside it.
        /// </summary>
        public static void SetSliderMinValue(int pid, int compid, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                Slider sliderById = luaBehaviourByID.GetSliderById(compid);
                if (sliderById != null)
                {
                    sliderById.minValue = value;
                }
            }
        }

        /// <summary>
        /// Panel-level only; the same clamping applies as for the minimum.
        /// </summary>
        public static void SetSliderMaxValue(int pid, int compid, float value)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                Slider sliderById = luaBehaviourByID.GetSliderById(compid);
                if (sliderById != null)
                {
                    sliderById.maxValue = value;
                }
            }
        }

        /// <summary>
        /// Reads a slider value; 0 on any miss, which Lua cannot tell from a real 0.
        /// </summary>
        public static float GetSliderValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            return GetSliderValue(luaBehaviourByID, compid);
        }

        public static float GetSliderValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                return GetSliderValue(controlLuaBehaviourByID, compid);
            }
            return 0f;
        }

        /// <summary>
        /// Worker returning 0 for a missing behaviour or slider.
        /// </summary>
        private static float GetSliderValue(LuaBehaviour t_lua, int compid)
        {
            if (t_lua != null)
            {
                Slider sliderById = t_lua.GetSliderById(compid);
                if (sliderById != null)
                {
                    return sliderById.value;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Panel-level only; 0 on any miss.
        /// </summary>
        public static float GetSliderMinValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                Slider sliderById = luaBehaviourByID.GetSliderById(compid);
                if (sliderById != null)
                {
                    return sliderById.minValue;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Panel-level only; 0 on any miss.
        /// </summary>
        public static float GetSliderMaxValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                Slider sliderById = luaBehaviourByID.GetSliderById(compid);
                if (sliderById != null)
                {
                    return sliderById.maxValue;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Uses the same behaviour method as OnChangeValue with comptype 6.
        /// </summary>
        public static void AddSliderChange(int pid, int compid, LuaFunction luafunc)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            AddSliderChange(t_lua, compid, luafunc);
        }

        public static void AddSliderChange(int pid, int subpid, int compid, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                AddSliderChange(controlLuaBehaviourByID, compid, luafunc);
            }
        }

        private static void AddSliderChange(LuaBehaviour t_lua, int compid, LuaFunction luafunc)
        {
            if (t_lua != null)
            {
                t_lua.AddSliderChange(compid, luafunc);
            }
        }

        /// <summary>
        /// Removes the slider handler stored for this compid.
        /// </summary>
        public static void RemoveSliderChange(int pid, int compid)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            RemoveSliderChange(t_lua, compid);
        }

        public static void RemoveSliderChange(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                RemoveSliderChange(controlLuaBehaviourByID, compid);
            }
        }

        private static void RemoveSliderChange(LuaBehaviour t_lua, int compid)
        {
            if (t_lua != null)
            {
                t_lua.RemoveSliderChange(compid);
            }
        }
        /// <summary>
        /// Writes a registered Text's content.
        /// </summary>
        public static void SetTextValue(int pid, int compid, string content)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetTextValue(t_lua, compid, content);
        }

        public static void SetTextValue(int pid, int subpid, int compid, string content)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetTextValue(controlLuaBehaviourByID, compid, content);
            }
        }

        private static void SetTextValue(LuaBehaviour t_lua, int compid, string content)
        {
            if (t_lua != null)
            {
                Text textById = t_lua.GetTextById(compid);
                if (textById != null)
                {
                    // Lua strings may carry the two characters backslash and n; they become a real
                    // line break, so "Line1\nLine2" as written in Lua shows on two lines.
                    textById.text = content.Replace(@"\n", "\n");
                }
            }
        }

        /// <summary>
        /// Reads a registered Text's content; empty string on any miss.
        /// </summary>
        public static string GetTextValue(int pid, int compid)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            return GetTextValue(t_lua, compid);
        }

        public static string GetTextValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                return GetTextValue(controlLuaBehaviourByID, compid);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the text as stored, with line breaks as real characters.
        /// </summary>
        private static string GetTextValue(LuaBehaviour t_lua, int compid)
        {
            if (t_lua != null)
            {
                Text textById = t_lua.GetTextById(compid);
                if (textById != null)
                {
                    return textById.text;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets a registered Text's color; all four channels are 0..1 floats, e.g. (1, 1, 1, 0.5)
        /// is half-transparent white.
        /// </summary>
        public static void SetTextColor(int pid, int compid, float r, float g, float b, float a)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetTextColor(t_lua, compid, r, g, b, a);
        }

        public static void SetTextColor(int pid, int subpid, int compid, float r, float g, float b, float a)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetTextColor(controlLuaBehaviourByID, compid, r, g, b, a);
            }
        }

        private static void SetTextColor(LuaBehaviour t_lua, int compid, float r, float g, float b, float a)
        {
            if (t_lua != null)
            {
                Text textById = t_lua.GetTextById(compid);
                if (textById != null)
                {
                    textById.color = new Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Sets Toggle.interactable on a registered toggle.
        /// </summary>
        public static void SetToggleEnable(int pid, int compid, bool isenable)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            SetToggleEnable(t_lua, compid, isenable);
        }

        public static void SetToggleEnable(int pid, int subpid, int compid, bool isenable)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                SetToggleEnable(controlLuaBehaviourByID, compid, isenable);
            }
        }

        private static void SetToggleEnable(LuaBehaviour t_lua, int compid, bool isenable)
        {
            if (t_lua != null)
            {
                Toggle toggleById = t_lua.GetToggleById(compid);
                if (toggleById != null)
                {
                    toggleById.interactable = isenable;
                }
            }
        }

        /// <summary>
        /// Sets a registered toggle on or off.
        /// </summary>
        public static void SetToggleisOn(int pid, int compid, bool ison)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetToggleisOn(luaBehaviourByID, compid, ison);
            }
        }

        public static void SetToggleisOn(int pid, int subpid, int compid, bool ison)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    SetToggleisOn(controlLuaBehaviourByID, compid, ison);
                }
            }
        }

        /// <summary>
        /// t_lua must be non-null; both overloads check it.
        /// </summary>
        private static void SetToggleisOn(LuaBehaviour t_lua, int compid, bool ison)
        {
            Toggle toggleById = t_lua.GetToggleById(compid);
            if (toggleById != null)
            {
                // Setting isOn through the property fires the toggle's onValueChanged, so handlers
                // added through AddToggleChange may run as well.
                toggleById.isOn = ison;
            }
        }

        /// <summary>
        /// Reads a toggle's state; false on any miss.
        /// </summary>
        public static bool GetToggleValue(int pid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetToggleValue(luaBehaviourByID, compid);
            }
            return false;
        }

        public static bool GetToggleValue(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetToggleValue(controlLuaBehaviourByID, compid);
                }
            }
            return false;
        }

        /// <summary>
        /// t_lua must be non-null; both overloads check it.
        /// </summary>
        private static bool GetToggleValue(LuaBehaviour t_lua, int compid)
        {
            Toggle toggleById = t_lua.GetToggleById(compid);
            if (toggleById != null)
            {
                return toggleById.isOn;
            }
            return false;
        }

        /// <summary>
        /// Uses the same behaviour method as OnChangeValue with comptype 5.
        /// </summary>
        public static void AddToggleChange(int pid, int compid, LuaFunction luafunc)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            AddToggleChange(t_lua, compid, luafunc);
        }

        public static void AddToggleChange(int pid, int subpid, int compid, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                AddToggleChange(controlLuaBehaviourByID, compid, luafunc);
            }
        }

        private static void AddToggleChange(LuaBehaviour t_lua, int compid, LuaFunction luafunc)
        {
            if (t_lua != null)
            {
                t_lua.AddToggleChange(compid, luafunc);
            }
        }

        /// <summary>
        /// Removes the toggle handler stored for this compid.
        /// </summary>
        public static void RemoveToggleChange(int pid, int compid)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            RemoveToggleChange(t_lua, compid);
        }

        public static void RemoveToggleChange(int pid, int subpid, int compid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                RemoveToggleChange(controlLuaBehaviourByID, compid);
            }
        }

        private static void RemoveToggleChange(LuaBehaviour t_lua, int compid)
        {
            if (t_lua != null)
            {
                t_lua.RemoveToggleChange(compid);
            }
        }
        /// <summary>
        /// Sets up a registered UIWarpContent list with count items and a per-item callback,
        /// panel-level only. Each time the list hands over an item GameObject, the callback makes
        /// it a sub-control of panel pid and tells Lua its id and data index.
        /// </summary>
        public static void InitWarpContent(int pid, int compid, string module, int count, LuaFunction luafunc = null)
        {
            LuaBehaviour t_lua = GetLuaBehaviourByID(pid);
            if (t_lua != null)
            {
                // The delegate captures t_lua, pid, module and luafunc; it runs once per item the
                // list reports, which can be long after this method returned.
                t_lua.InitWarpContent(compid, count, delegate (GameObject go, int dataIndex) {
                    if (go != null)
                    {
                        ControlLuaBehaviour t_luaBeh = go.GetComponent<ControlLuaBehaviour>();
                        if (t_luaBeh == null)
                        {
                            t_luaBeh = go.AddComponent<ControlLuaBehaviour>();
                        }
                        // Each run calls AddControlLuaBehaviour for the item; a -1 is only logged
                        // and processing goes on.
                        int id = t_lua.AddControlLuaBehaviour(t_luaBeh);
                        if (id == -1)
                        {
                            UnityEngine.Debug.LogError("!!!!!!!!!!!!!!!!!InitWarpContent t_luaBeh.PanelId == -1");
                        }
                        // Init receives the owning pid, the new id, the data index and the module
                        // string as given.
                        t_luaBeh.Init(pid, id, dataIndex, module);
                        if (luafunc != null)
                        {
                            try
                            {
                                // Lua gets the PanelId after Init, then the data index; a row with
                                // dataIndex 3 calls luafunc(id, 3). Exceptions from Lua are logged
                                // and do not reach the list.
                                luafunc.Call<int, int>(t_luaBeh.PanelId, dataIndex);
                            }
                            catch (Exception exception)
                            {
                                UnityEngine.Debug.LogError(exception);
                            }
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Raw mouse position in screen pixels with the origin at the bottom left;
        /// Input.mousePosition has z 0.
        /// </summary>
        public static void GetMousePos(out float p_pos_x, out float p_pos_y, out float p_pos_z)
        {
            Vector3 mousePosition = Input.mousePosition;
            p_pos_x = mousePosition.x;
            p_pos_y = mousePosition.y;
            p_pos_z = mousePosition.z;
        }

        /// <summary>
        /// Converts the mouse to local coordinates of the object named "Canvas", using that
        /// canvas's worldCamera.
        /// </summary>
        public static void GetUIMousePos(out float p_pos_x, out float p_pos_y)
        {
            // -10000 on both axes is what Lua receives when the conversion fails, a value Lua can
            // check for.
            p_pos_x = -10000f;
            p_pos_y = -10000f;
            // GameObject.Find searches by name on every call and only among active objects.
            Canvas component = GameObject.Find("Canvas").GetComponent<Canvas>();
            Vector2 vector;
            // The conversion returns false when the screen point cannot be projected onto the
            // canvas plane; the sentinels then stay.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(component.transform as RectTransform, Input.mousePosition, component.worldCamera, out vector))
            {
                p_pos_x = vector.x;
                p_pos_y = vector.y;
            }
        }

        /// <summary>
        /// Returns the anchoredPosition3D x and y of a widget of any kind, relative to its anchors,
        /// not its screen position; (0, 0) when not found.
        /// </summary>
        public static void GetUIPosition(int pid, int compid, int gtype, out float p_pos_x, out float p_pos_y)
        {
            p_pos_x = 0f;
            p_pos_y = 0f;
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                GetUIPosition(panelCompomentObj, out p_pos_x, out p_pos_y);
            }
        }

        public static void GetUIPosition(int pid, int subpid, int compid, int gtype, out float p_pos_x, out float p_pos_y)
        {
            p_pos_x = 0f;
            p_pos_y = 0f;
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                GetUIPosition(panelCompomentObj, out p_pos_x, out p_pos_y);
            }
        }

        /// <summary>
        /// Only x and y are returned; the widget must carry a RectTransform.
        /// </summary>
        private static void GetUIPosition(GameObject obj, out float p_pos_x, out float p_pos_y)
        {
            Vector3 anchoredPosition3D = obj.GetComponent<RectTransform>().anchoredPosition3D;
            p_pos_x = anchoredPosition3D.x;
            p_pos_y = anchoredPosition3D.y;
        }

        /// <summary>
        /// Projects the widget's world position to the screen with the canvas camera, then back
        /// into the local space of the Canvas object, so positions of widgets under different
        /// parents become comparable.
        /// </summary>
        public static void GetUIPositionInCanvas(int pid, int compid, int gtype, out float p_pos_x, out float p_pos_y)
        {
            p_pos_x = 0f;
            p_pos_y = 0f;
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj == null)
            {
                return;
            }
            Canvas component = GameObject.Find("Canvas").GetComponent<Canvas>();
            CanvasScaler scaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
            // worldCamera is what the canvas uses for rendering; with a screen-space overlay
            // canvas it is null, which RectTransformUtility accepts.
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(component.worldCamera, panelCompomentObj.transform.position);
            Vector2 vector2;
            // The conversion result is not checked; on failure the local point is still copied
            // out.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(component.transform as RectTransform, screenPoint, component.worldCamera, out vector2);
            p_pos_x = vector2.x;
            p_pos_y = vector2.y;
        }

        /// <summary>
        /// Places a cloned item at a template's anchored position plus an offset: a template at
        /// (100, 50) with offset (10, -20) puts the item at (110, 30), with the template's z.
        /// </summary>
        public static void SetCloneObjPosition(int pid, int template_id, int item_id, float offset_x, float offset_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetCloneObjPosition(luaBehaviourByID, template_id, item_id, offset_x, offset_y);
            }
        }

        private static void SetCloneObjPosition(LuaBehaviour t_lua, int template_id, int item_id, float offset_x, float offset_y)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                // item_id names a sub-control while template_id names a plain GameObject entry;
                // they go through different getters.
                ControlLuaBehaviour itemLua = t_lua.GetControlLuaBehaviourByID(item_id);
                GameObject gameObject = (itemLua != null) ? itemLua.gameObject : null;
                if (gameObject != null)
                {
                    Vector3 anchoredPosition3D = gameObjectById.GetComponent<RectTransform>().anchoredPosition3D;
                    // Both objects must carry a RectTransform for the copy of the anchored
                    // position.
                    gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(anchoredPosition3D.x + offset_x, anchoredPosition3D.y + offset_y, anchoredPosition3D.z);
                }
            }
        }

        /// <summary>
        /// Shifts an item from its own current anchored position, so repeated calls add up: two
        /// calls with (10, 0) move it 20 to the right.
        /// </summary>
        public static void SetCloneObjPositionByItem(int pid, int item_id, float offset_x, float offset_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetCloneObjPositionByItem(luaBehaviourByID, item_id, offset_x, offset_y);
            }
        }

        private static void SetCloneObjPositionByItem(LuaBehaviour t_lua, int item_id, float offset_x, float offset_y)
        {
            ControlLuaBehaviour itemLua = t_lua.GetControlLuaBehaviourByID(item_id);
            GameObject gameObject = (itemLua != null) ? itemLua.gameObject : null;
            if (gameObject != null)
            {
                Vector3 anchoredPosition3D = gameObject.GetComponent<RectTransform>().anchoredPosition3D;
                gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(anchoredPosition3D.x + offset_x, anchoredPosition3D.y + offset_y, anchoredPosition3D.z);
            }
        }

        /// <summary>
        /// Shifts a registered GameObject relative to its current anchored position; calls add up
        /// as in SetCloneObjPositionByItem.
        /// </summary>
        public static void SetObjPosition(int pid, int template_id, float p_x, float p_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetObjPosition(luaBehaviourByID, template_id, p_x, p_y);
            }
        }

        private static void SetObjPosition(LuaBehaviour t_lua, int template_id, float p_x, float p_y)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                Vector3 anchoredPosition3D = gameObjectById.GetComponent<RectTransform>().anchoredPosition3D;
                gameObjectById.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(anchoredPosition3D.x + p_x, anchoredPosition3D.y + p_y, anchoredPosition3D.z);
            }
        }

        /// <summary>
        /// Absolute placement of a registered GameObject, unlike the adding SetObjPosition.
        /// </summary>
        public static void SetUIPosition(int pid, int template_id, float p_x, float p_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetUIPosition(luaBehaviourByID, template_id, p_x, p_y);
            }
        }

        private static void SetUIPosition(LuaBehaviour t_lua, int template_id, float p_x, float p_y)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                Vector3 anchoredPosition3D = gameObjectById.GetComponent<RectTransform>().anchoredPosition3D;
                // (p_x, p_y) = (40, -12) puts the object at (40, -12, 0) wherever it was, z
                // included.
                gameObjectById.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(p_x, p_y, 0f);
            }
        }

        /// <summary>
        /// The target is the GameObject of a registered DOTweenAnimation, so compid here is an
        /// animation id.
        /// </summary>
        public static void SetSubUIPosition(int pid, int subpid, int compid, float p_x, float p_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimation doTweenAnimationById = controlLuaBehaviourByID.GetDOTweenAnimationById(compid);
                    if (doTweenAnimationById != null)
                    {
                        SetSubUIPosition(doTweenAnimationById.gameObject, p_x, p_y);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the sub-control's own root object.
        /// </summary>
        public static void SetSubUIPosition(int pid, int subpid, float p_x, float p_y)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    SetSubUIPosition(controlLuaBehaviourByID.gameObject, p_x, p_y);
                }
            }
        }

        /// <summary>
        /// Absolute placement with z forced to 0.
        /// </summary>
        private static void SetSubUIPosition(GameObject obj, float p_x, float p_y)
        {
            Vector3 anchoredPosition3D = obj.GetComponent<RectTransform>().anchoredPosition3D;
            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(p_x, p_y, 0f);
        }

        /// <summary>
        /// Sets the anchored x outright, keeping y and z: an object at (30, 80) with offset 5 ends
        /// at (5, 80).
        /// </summary>
        public static void SetObjOffset_X(int pid, int template_id, float offset)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetObjOffset_X(luaBehaviourByID, template_id, offset);
            }
        }

        private static void SetObjOffset_X(LuaBehaviour t_lua, int template_id, float offset)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                Vector3 anchoredPosition3D = gameObjectById.GetComponent<RectTransform>().anchoredPosition3D;
                gameObjectById.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(offset, anchoredPosition3D.y, anchoredPosition3D.z);
            }
        }

        /// <summary>
        /// Scales the object holding a registered DOTweenAnimation; compid is an animation id.
        /// </summary>
        public static void SetUIScale(int pid, int compid, float s_x, float s_y, float s_z)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DOTweenAnimation doTweenAnimationById = luaBehaviourByID.GetDOTweenAnimationById(compid);
                if (doTweenAnimationById != null)
                {
                    SetUIScale(doTweenAnimationById.gameObject, s_x, s_y, s_z);
                }
            }
        }

        public static void SetUIScale(int pid, int subpid, int compid, float s_x, float s_y, float s_z)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DOTweenAnimation doTweenAnimationById = controlLuaBehaviourByID.GetDOTweenAnimationById(compid);
                    if (doTweenAnimationById != null)
                    {
                        SetUIScale(doTweenAnimationById.gameObject, s_x, s_y, s_z);
                    }
                }
            }
        }

        /// <summary>
        /// The scale replaces the current one; the object must carry a RectTransform.
        /// </summary>
        private static void SetUIScale(GameObject obj, float s_x, float s_y, float s_z)
        {
            RectTransform component = obj.GetComponent<RectTransform>();
            component.localScale = new Vector3(s_x, s_y, s_z);
        }

        /// <summary>
        /// Grows or shrinks a widget of any kind by adding to its sizeDelta.
        /// </summary>
        public static void SetUIObjSize(int pid, int compid, int gtype, float width, float hight)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                SetUIObjSize(panelCompomentObj, width, hight);
            }
        }

        private static void SetUIObjSize(GameObject p_obj, float width, float hight)
        {
            if (p_obj != null)
            {
                RectTransform component = p_obj.GetComponent<RectTransform>();
                // Example: (200, 100) with width 20 and hight -10 becomes (220, 90); calls add up.
                component.sizeDelta = new Vector2(component.sizeDelta.x + width, component.sizeDelta.y + hight);
            }
        }

        /// <summary>
        /// Sets a registered GameObject's sizeDelta outright, unlike the adding SetUIObjSize.
        /// </summary>
        public static void SetObjSize(int pid, int template_id, float width, float hight)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetObjSize(luaBehaviourByID, template_id, width, hight);
            }
        }

        private static void SetObjSize(LuaBehaviour t_lua, int template_id, float width, float hight)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                gameObjectById.GetComponent<RectTransform>().sizeDelta = new Vector2(width, hight);
            }
        }

        /// <summary>
        /// Turns a registered GameObject by the given Euler angles.
        /// </summary>
        public static void SetObjRotation(int pid, int template_id, float r_x, float r_y, float r_z)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetObjRotation(luaBehaviourByID, template_id, r_x, r_y, r_z);
            }
        }

        private static void SetObjRotation(LuaBehaviour t_lua, int template_id, float r_x, float r_y, float r_z)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                // Rotate adds to the current rotation in local space, so calling with (0, 0, 15)
                // twice turns the object 30 degrees.
                gameObjectById.GetComponent<RectTransform>().Rotate(new Vector3(r_x, r_y, r_z));
            }
        }

        /// <summary>
        /// Aligns a cloned item's world y with the template's, keeping its own x and z.
        /// </summary>
        public static void ResetCloneObj(int pid, int template_id, int item_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ResetCloneObj(luaBehaviourByID, template_id, item_id);
            }
        }

        private static void ResetCloneObj(LuaBehaviour t_lua, int template_id, int item_id)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                ControlLuaBehaviour itemLua = t_lua.GetControlLuaBehaviourByID(item_id);
                GameObject gameObject = (itemLua != null) ? itemLua.gameObject : null;
                if (gameObject != null)
                {
                    Vector3 position = gameObject.transform.position;
                    // World positions are used, so this works even when item and template have
                    // different parents.
                    gameObject.transform.position = new Vector3(position.x, gameObjectById.transform.position.y, position.z);
                }
            }
        }

        /// <summary>
        /// Same as ResetCloneObj, but item_id is a registered GameObject rather than a sub-control.
        /// </summary>
        public static void ResetObj(int pid, int template_id, int item_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ResetObj(luaBehaviourByID, template_id, item_id);
            }
        }

        private static void ResetObj(LuaBehaviour t_lua, int template_id, int item_id)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                GameObject gameObject = t_lua.GetGameObjectById(item_id);
                if (gameObject != null)
                {
                    Vector3 position = gameObject.transform.position;
                    gameObject.transform.position = new Vector3(position.x, gameObjectById.transform.position.y, position.z);
                }
            }
        }

        /// <summary>
        /// Renames the root object of a sub-control; template_id is a sub-control id despite its
        /// name.
        /// </summary>
        public static void SetCloneObjName(int pid, int template_id, string name)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetCloneObjName(luaBehaviourByID, template_id, name);
            }
        }

        /// <summary>
        /// gameObject.gameObject is the same object; the rename affects later name-based lookups
        /// such as GameObject.Find.
        /// </summary>
        private static void SetCloneObjName(LuaBehaviour t_lua, int template_id, string name)
        {
            ControlLuaBehaviour itemLua = t_lua.GetControlLuaBehaviourByID(template_id);
            GameObject gameObject = (itemLua != null) ? itemLua.gameObject : null;
            if (gameObject != null)
            {
                gameObject.gameObject.name = name;
            }
        }

        /// <summary>
        /// Renames a registered GameObject.
        /// </summary>
        public static void SetObjName(int pid, int template_id, string name)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetObjName(luaBehaviourByID, template_id, name);
            }
        }

        private static void SetObjName(LuaBehaviour t_lua, int template_id, string name)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                gameObjectById.gameObject.name = name;
            }
        }

        /// <summary>
        /// Moves a sub-control to the first sibling position, so it is drawn behind its siblings
        /// under the same parent.
        /// </summary>
        public static void SetCloneObjSiblingIndex(int pid, int template_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetCloneObjSiblingIndex(luaBehaviourByID, template_id);
            }
        }

        private static void SetCloneObjSiblingIndex(LuaBehaviour t_lua, int template_id)
        {
            ControlLuaBehaviour itemLua = t_lua.GetControlLuaBehaviourByID(template_id);
            GameObject gameObject = (itemLua != null) ? itemLua.gameObject : null;
            if (gameObject != null)
            {
                gameObject.transform.SetAsFirstSibling();
            }
        }

        /// <summary>
        /// Moves a sub-control to the last sibling position, so it is drawn above its siblings.
        /// </summary>
        public static void SetCloneObjLastSibling(int pid, int template_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetCloneObjLastSibling(luaBehaviourByID, template_id);
            }
        }

        private static void SetCloneObjLastSibling(LuaBehaviour t_lua, int template_id)
        {
            ControlLuaBehaviour itemLua = t_lua.GetControlLuaBehaviourByID(template_id);
            GameObject gameObject = (itemLua != null) ? itemLua.gameObject : null;
            if (gameObject != null)
            {
                gameObject.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Moves a registered GameObject, not a sub-control, to the last sibling position, drawn
        /// above its siblings.
        /// </summary>
        public static void SetSiblingIndex(int pid, int template_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                SetSiblingIndex(luaBehaviourByID, template_id);
            }
        }

        private static void SetSiblingIndex(LuaBehaviour t_lua, int template_id)
        {
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById != null)
            {
                gameObjectById.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Copies a template GameObject into a new sub-control and returns its subpid; parent_id -1
        /// means the template's own parent.
        /// </summary>
        public static int GetPanelCloneGameObject(int pid, int template_id, int parent_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                return GetPanelCloneGameObject(luaBehaviourByID, template_id, parent_id);
            }
            return -1;
        }

        public static int GetPanelCloneGameObject(int pid, int subpid, int template_id, int parent_id)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    return GetPanelCloneGameObject(controlLuaBehaviourByID, template_id, parent_id);
                }
            }
            return -1;
        }

        private static int GetPanelCloneGameObject(LuaBehaviour t_lua, int template_id, int parent_id)
        {
            GameObject gameObject;
            GameObject gameObjectById = t_lua.GetGameObjectById(template_id);
            if (gameObjectById == null)
            {
                return -1;
            }
            // -1 is the only value meaning the template's parent; any other id must resolve or
            // nothing is created.
            if (parent_id != -1)
            {
                gameObject = t_lua.GetGameObjectById(parent_id);
                if (gameObject == null)
                {
                    return -1;
                }
            }
            else
            {
                // With -1 the copy goes under the template's own parent, as a sibling of the
                // template.
                gameObject = gameObjectById.transform.parent.gameObject;
            }
            // Instantiate runs only after the parent is resolved, so a bad parent_id leaves no
            // stray copy.
            GameObject obj = UnityEngine.Object.Instantiate(gameObjectById);
            if (obj == null)
            {
                return -1;
            }
            // Parent, scale and position are set before the object is activated, so it appears
            // already in place.
            obj.transform.SetParent(gameObject.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);
            GridLayoutGroupEx component = gameObject.GetComponent<GridLayoutGroupEx>();
            // A parent GridLayoutGroupEx with reverseorder set gets the copy as its first child
            // instead of its last.
            if ((component != null) && component.reverseorder)
            {
                obj.transform.SetAsFirstSibling();
            }
            // ObjectCommon.GetComponentAddIfNotExist supplies the ControlLuaBehaviour that gets
            // registered; its id is the return value.
            ControlLuaBehaviour objComponent = ObjectCommon.GetComponentAddIfNotExist<ControlLuaBehaviour>(obj);
            if (objComponent == null)
            {
                return -1;
            }
            return t_lua.AddControlLuaBehaviour(objComponent);
        }

        /// <summary>
        /// Destroys a panel's whole GameObject.
        /// </summary>
        public static void DestroyGameObject(int pid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                DestroyGameObject(luaBehaviourByID);
            }
        }

        public static void DestroyGameObject(int pid, int subpid)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subpid);
                if (controlLuaBehaviourByID != null)
                {
                    DestroyGameObject(controlLuaBehaviourByID);
                }
            }
        }

        /// <summary>
        /// DestroyImmediate removes the object and its children within this call rather than at the
        /// end of the frame.
        /// </summary>
        private static void DestroyGameObject(LuaBehaviour t_lua)
        {
            GameObject g = t_lua.gameObject;
            if (g != null)
            {
                UnityEngine.Object.DestroyImmediate(g);
            }
        }

        /// <summary>
        /// Plays a named clip through a BaseAnimController on a registered GameObject and calls
        /// luafunc from its m_CallBack.
        /// </summary>
        public static void PlayBaseResAnim(int pid, int gameObjId, string animName, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                GameObject gameObjectById = luaBehaviourByID.GetGameObjectById(gameObjId);
                if (gameObjectById != null)
                {
                    PlayBaseResAnim(gameObjectById, animName, luafunc);
                }
            }
        }

        /// <summary>
        /// Sub-control variant; gameObjId is looked up on the sub-control.
        /// </summary>
        public static void PlayBaseResAnim(int pid, int subPid, int gameObjId, string animName, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subPid);
                if (controlLuaBehaviourByID != null)
                {
                    GameObject gameObjectById = controlLuaBehaviourByID.GetGameObjectById(gameObjId);
                    if (gameObjectById != null)
                    {
                        PlayBaseResAnim(gameObjectById, animName, luafunc);
                    }
                }
            }
        }

        /// <summary>
        /// The controller is fetched or added on demand, so any registered GameObject can play a
        /// clip.
        /// </summary>
        private static void PlayBaseResAnim(GameObject obj, string animName, LuaFunction luafunc)
        {
            BaseAnimController componentAddIfNotExist = ObjectCommon.GetComponentAddIfNotExist<BaseAnimController>(obj);
            if (componentAddIfNotExist != null)
            {
                // The callback is assigned before SetAnimClip and Play and replaces whatever an
                // earlier call left, so only the latest luafunc is called.
                componentAddIfNotExist.m_CallBack = delegate {
                    if (luafunc != null)
                    {
                        luafunc.Call();
                    }
                };
                componentAddIfNotExist.SetAnimClip(animName);
                componentAddIfNotExist.Play();
            }
        }

        /// <summary>
        /// Sub-control only; same flow as PlayBaseResAnim with a FloatTextAnimController.
        /// </summary>
        public static void PlayResAnim(int pid, int subPid, int gameObjId, string animName, LuaFunction luafunc)
        {
            LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
            if (luaBehaviourByID != null)
            {
                ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subPid);
                if (controlLuaBehaviourByID != null)
                {
                    GameObject gameObjectById = controlLuaBehaviourByID.GetGameObjectById(gameObjId);
                    if (gameObjectById != null)
                    {
                        FloatTextAnimController componentAddIfNotExist = ObjectCommon.GetComponentAddIfNotExist<FloatTextAnimController>(gameObjectById);
                        if (componentAddIfNotExist != null)
                        {
                            componentAddIfNotExist.m_CallBack = delegate {
                                if (luafunc != null)
                                {
                                    luafunc.Call();
                                }
                            };
                            componentAddIfNotExist.SetAnimClip(animName);
                            componentAddIfNotExist.Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places a sub-control over an entity's head. Both the UI camera and the main camera must
        /// exist, or nothing happens.
        /// </summary>
        public static void SetSubPidPos2EntityHead(int pid, int subPid, int entityId)
        {
            if ((UICamera.uiCamera != null) && (Camera.main != null))
            {
                LuaBehaviour luaBehaviourByID = GetLuaBehaviourByID(pid);
                if (luaBehaviourByID != null)
                {
                    ControlLuaBehaviour controlLuaBehaviourByID = luaBehaviourByID.GetControlLuaBehaviourByID(subPid);
                    if (controlLuaBehaviourByID != null)
                    {
                        // An unknown entity id leaves the sub-control where it is.
                        EntityBase entity = EntityManager.GetInstance().GetEntity(entityId);
                        if (entity != null)
                        {
                            Vector3 headPosition = entity.GetHeadPosition();
                            // World head position to screen with the main camera, then from screen
                            // back to world with the UI camera.
                            headPosition = Camera.main.WorldToScreenPoint(headPosition);
                            headPosition = UICamera.uiCamera.ScreenToWorldPoint(headPosition);
                            // z is set to 0, so the widget sits at world z 0.
                            headPosition.z = 0f;
                            // Each axis gets a random jitter in [-2, 2] world units, so several
                            // widgets on one head do not stack exactly; a head at (5, 3) may land
                            // at (6.2, 1.4).
                            headPosition.x += UnityEngine.Random.Range((float)-2f, (float)2f);
                            headPosition.y += UnityEngine.Random.Range((float)-2f, (float)2f);
                            controlLuaBehaviourByID.transform.position = headPosition;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a pointer-down handler to a widget found by GetPanelCompomentObj; Lua receives
        /// (subpid, compid). Handlers stack: each call adds one more delegate, so calling twice
        /// makes luafunc run twice per press.
        /// </summary>
        public void SetEventClickDown(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onDown = null;
                onDown = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                // += appends to the multicast delegate; nothing earlier is removed.
                EventTriggerListener.Get(panelCompomentObj).onDown += onDown;
            }
        }

        /// <summary>
        /// Panel-level variant: Lua receives only compid.
        /// </summary>
        public void SetEventClickDown(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onDown = null;
                onDown = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onDown += onDown;
            }
        }

        /// <summary>
        /// Removes every onDown handler on the widget, including ones added by other code.
        /// </summary>
        public void DelEventClickDown(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onDown != null)
                {
                    // GetInvocationList returns a copy, so removing entries while the loop runs
                    // does not disturb it.
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onDown.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onDown -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onDown removal.
        /// </summary>
        public void DelEventClickDown(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onDown != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onDown.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onDown -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a pointer-up handler on a sub-control widget; handlers stack as with
        /// SetEventClickDown.
        /// </summary>
        public void SetEventClickUp(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onUp = null;
                onUp = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onUp += onUp;
            }
        }

        /// <summary>
        /// Panel-level pointer-up handler; Lua receives compid.
        /// </summary>
        public void SetEventClickUp(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onUp = null;
                onUp = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onUp += onUp;
            }
        }

        /// <summary>
        /// Removes every onUp handler on the widget.
        /// </summary>
        public void DelEventClickUp(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onUp != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onUp.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onUp -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onUp removal.
        /// </summary>
        public void DelEventClickUp(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onUp != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onUp.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onUp -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a pointer-enter handler on a sub-control widget; Lua receives (subpid, compid).
        /// </summary>
        public void SetEventClickEnter(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onEnter = null;
                onEnter = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onEnter += onEnter;
            }
        }

        /// <summary>
        /// Panel-level pointer-enter handler.
        /// </summary>
        public void SetEventClickEnter(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onEnter = null;
                onEnter = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onEnter += onEnter;
            }
        }

        /// <summary>
        /// Removes every onEnter handler on the widget.
        /// </summary>
        public void DelEventClickEnter(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onEnter != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onEnter.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onEnter -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onEnter removal.
        /// </summary>
        public void DelEventClickEnter(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onEnter != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onEnter.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onEnter -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a pointer-exit handler on a sub-control widget; repeated calls stack.
        /// </summary>
        public void SetEventClickExit(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onExit = null;
                onExit = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onExit += onExit;
            }
        }

        /// <summary>
        /// Panel-level pointer-exit handler.
        /// </summary>
        public void SetEventClickExit(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onExit = null;
                onExit = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onExit += onExit;
            }
        }

        /// <summary>
        /// Removes every onExit handler on the widget.
        /// </summary>
        public void DelEventClickExit(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onExit != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onExit.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onExit -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onExit removal.
        /// </summary>
        public void DelEventClickExit(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onExit != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onExit.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onExit -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a click handler through EventTriggerListener, separate from the Button table used
        /// by ButtonAddClick; Lua receives (subpid, compid).
        /// </summary>
        public void SetEventClick(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onClick = null;
                onClick = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onClick += onClick;
            }
        }

        /// <summary>
        /// Panel-level click handler; works on any widget kind, not only buttons.
        /// </summary>
        public void SetEventClick(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onClick = null;
                onClick = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onClick += onClick;
            }
        }

        /// <summary>
        /// Removes every onClick handler on the widget; handlers stored by ButtonAddClick are not
        /// part of this list.
        /// </summary>
        public void DelEventClick(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onClick != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onClick.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onClick -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onClick removal.
        /// </summary>
        public void DelEventClick(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onClick != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onClick.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onClick -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a begin-drag handler on a sub-control widget.
        /// </summary>
        public void SetEventBeginDrag(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onBeginDrag = null;
                onBeginDrag = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onBeginDrag += onBeginDrag;
            }
        }

        /// <summary>
        /// Panel-level begin-drag handler.
        /// </summary>
        public void SetEventBeginDrag(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onBeginDrag = null;
                onBeginDrag = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onBeginDrag += onBeginDrag;
            }
        }

        /// <summary>
        /// Removes every onBeginDrag handler on the widget.
        /// </summary>
        public void DelEventBeginDrag(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onBeginDrag != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onBeginDrag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onBeginDrag -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onBeginDrag removal.
        /// </summary>
        public void DelEventBeginDrag(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onBeginDrag != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onBeginDrag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onBeginDrag -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a drag handler on a sub-control widget; it fires for each drag step, so keep the
        /// Lua side light.
        /// </summary>
        public void SetEventDrag(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onDrag = null;
                onDrag = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onDrag += onDrag;
            }
        }

        /// <summary>
        /// Panel-level drag handler.
        /// </summary>
        public void SetEventDrag(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onDrag = null;
                onDrag = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onDrag += onDrag;
            }
        }

        /// <summary>
        /// Removes every onDrag handler on the widget.
        /// </summary>
        public void DelEventDrag(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onDrag != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onDrag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onDrag -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onDrag removal.
        /// </summary>
        public void DelEventDrag(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onDrag != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onDrag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onDrag -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an end-drag handler on a sub-control widget.
        /// </summary>
        public void SetEventEndDrag(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onEndDrag = null;
                onEndDrag = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onEndDrag += onEndDrag;
            }
        }

        /// <summary>
        /// Panel-level end-drag handler.
        /// </summary>
        public void SetEventEndDrag(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onEndDrag = null;
                onEndDrag = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onEndDrag += onEndDrag;
            }
        }

        /// <summary>
        /// Removes every onEndDrag handler on the widget.
        /// </summary>
        public void DelEventEndDrag(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onEndDrag != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onEndDrag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onEndDrag -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onEndDrag removal.
        /// </summary>
        public void DelEventEndDrag(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onEndDrag != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onEndDrag.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onEndDrag -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a select handler on a sub-control widget; Lua receives (subpid, compid).
        /// </summary>
        public void SetEventSelect(int pid, int subpid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onSelect = null;
                onSelect = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int, int>(subpid, compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onSelect += onSelect;
            }
        }

        /// <summary>
        /// Panel-level select handler.
        /// </summary>
        public void SetEventSelect(int pid, int compid, int gtype, LuaFunction luafunc)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                EventTriggerListener.VoidDelegate onSelect = null;
                onSelect = delegate (GameObject go) {
                    if (luafunc != null)
                    {
                        luafunc.Call<int>(compid);
                    }
                };
                EventTriggerListener.Get(panelCompomentObj).onSelect += onSelect;
            }
        }

        /// <summary>
        /// Removes every onSelect handler on the widget.
        /// </summary>
        public void DelEventSelect(int pid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onSelect != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onSelect.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onSelect -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Sub-control variant of the full onSelect removal.
        /// </summary>
        public void DelEventSelect(int pid, int subpid, int compid, int gtype)
        {
            GameObject panelCompomentObj = GetPanelCompomentObj(pid, subpid, compid, gtype);
            if (panelCompomentObj != null)
            {
                if (EventTriggerListener.Get(panelCompomentObj).onSelect != null)
                {
                    Delegate[] invocationList = EventTriggerListener.Get(panelCompomentObj).onSelect.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i++)
                    {
                        EventTriggerListener.Get(panelCompomentObj).onSelect -= invocationList[i] as EventTriggerListener.VoidDelegate;
                    }
                }
            }
        }
    }
}
