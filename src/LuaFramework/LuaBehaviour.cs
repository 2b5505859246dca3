/*
 * Acts as the C# side of a Lua-scripted UI panel. On Awake it registers itself with
 * PanelCoreManager to get a panel index. It then forwards Unity lifecycle and click events through
 * Util.CallMethod, keyed by the GameObject's name, unless m_DisableLua is set. Lua code registers
 * controls through the Add methods, each of which returns a list position that the matching Get
 * method later resolves, so scripts hold plain integers instead of object references. The callback
 * methods keep LuaFunction handles in name-keyed dictionaries, and OnDestroy lets Lua run first,
 * then disposes those handles and empties the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using LuaFramework;
using UnityEngine.UI;
using DG.Tweening;

namespace LuaFramework
{
    public class LuaBehaviour : View
    {
        /// <summary>
        /// Generic registry for any UnityEngine.Object. An id from AddObj is a position in this
        /// list and stays valid until ClearObjs, because entries are never removed one at a time.
        /// </summary>
        List<UnityEngine.Object> objs = new List<UnityEngine.Object>();

        private float m_DeleteTime;
        private float m_CloseTime;
        /// <summary>
        /// Stays -1 until Awake has registered the panel with PanelCoreManager. AddToggleChange,
        /// AddDropDownChange, AddSliderChange and InitWarpContent do nothing while it is -1.
        /// </summary>
        protected int m_PanelIndex = -1;
        public int PanelId
        {
            get { return m_PanelIndex; }
        }
        private bool m_AutoRemove = true;
        public bool auto_remove
        {
            get { return m_AutoRemove; }
            set { m_AutoRemove = value; }
        }

        public float delete_time
        {
            get { return m_DeleteTime; }
            set { m_DeleteTime = value; }
        }

        public float close_time
        {
            get { return m_CloseTime; }
            set { m_CloseTime = value; }
        }

        public UnityEngine.Object GetObjById(int id)
        {
            // Any id outside 0 to Count - 1 gives null instead of throwing, including the -1 that
            // a refused add returns. Every Get method below follows the same rule.
            if (id < 0 || id >= objs.Count)
                return null;
            return objs[id];
        }

        public int AddObj(UnityEngine.Object obj)
        {

            // Adding an object already in the list returns its existing position instead of adding
            // it again. Example: adding a then b returns 0 and 1, and adding a again returns 0.
            // Contains and the scan are both linear, so each add costs time in proportion to the
            // list length.
            if (!objs.Contains(obj))
            {
                objs.Add(obj);
                return objs.Count - 1;
            }
            else
            {
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] == obj)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Every id handed out by AddObj becomes out of range after this, and ids handed out
        /// afterwards start again at 0.
        /// </summary>
        public void ClearObjs()
        {
            objs.Clear();
        }

        /// <summary>
        /// 初始化面板
        /// </summary>
        void Awake()
        {
            // Registration happens before the m_DisableLua check, so a panel without Lua still
            // gets an index. PanelId is already set when the Lua Awake receives it as its
            // argument.
            int index = PanelCoreManager.AddLuaBehaviour(this);
            this.m_PanelIndex = index;

            if (m_DisableLua)
            {
                return;
            }
            //初始化界面基础数据
            Util.CallMethod(name, "Awake", PanelId);
        }

        /// <summary>
        /// Start, OnEnable and OnDisable each pass the GameObject's name and the event name to
        /// Util.CallMethod, and each returns early without any Lua call when m_DisableLua is true.
        /// </summary>
        void Start()
        {
            if (m_DisableLua)
            {
                return;
            }
            Util.CallMethod(name, "Start");
        }

        void OnEnable()
        {
            if (m_DisableLua)
            {
                return;
            }
            Util.CallMethod(name, "OnEnable");
        }

        void OnDisable()
        {
            if (m_DisableLua)
            {
                return;
            }
            Util.CallMethod(name, "OnDisable");
        }

        void OnDestroy()
        {
            // Lua's OnDestroy runs first, while the callback dictionaries and component lists are
            // still filled, so the script can still resolve its ids. After it returns, the
            // callback handles are disposed and every list is emptied, and that cleanup runs even
            // when Lua is disabled.
            if (!m_DisableLua)
            {
                Util.CallMethod(name, "OnDestroy");
            }
            ClearClick();
            PanelClear();
            ClearObjs();
            Util.ClearMemory();
            Debug.Log("~" + name + " was destroy!");
        }

        //----------------界面消息处理--------------------//
        protected void OnClick()
        {
            if (m_DisableLua)
            {
                return;
            }
            Util.CallMethod(name, "OnClick");
        }

        /// <summary>
        /// 带GameObject参数的点击事件
        /// </summary>
        /// <param name="go"></param>
        protected void OnClickEvent(GameObject go)
        {
            if (m_DisableLua)
            {
                return;
            }
            // Uses the same Lua function name as OnClick, but passes the clicked GameObject and a
            // fixed string as extra arguments.
            Util.CallMethod(name, "OnClick", go, "p_gameCtrl");
        }

        /// <summary>
        /// Disposes every stored LuaFunction for buttons, toggles, dropdowns and sliders, then
        /// empties the four dictionaries. After this, each control name can be registered again
        /// without Dictionary.Add throwing.
        /// </summary>
        public void ClearClick()
        {
            foreach (KeyValuePair<string, LuaFunction> kv in buttons )
            {
                if (kv.Value != null )
                {
                    kv.Value.Dispose();
                }
            }
            buttons.Clear();
            foreach (KeyValuePair<string, LuaFunction> kv in toggles)
            {
                if (kv.Value != null)
                {
                    kv.Value.Dispose();
                }
            }
            toggles.Clear();
            foreach (KeyValuePair<string, LuaFunction> kv in dropdowns)
            {
                if (kv.Value != null)
                {
                    kv.Value.Dispose();
                }
            }
            dropdowns.Clear();

            foreach (KeyValuePair<string, LuaFunction> kv in sliders)
            {
                if (kv.Value != null)
                {
                    kv.Value.Dispose();
                }
            }
            sliders.Clear();
        }

        /// <summary>
        /// 清除界面组件
        /// </summary>
        public void PanelClear()
        {
            // After these lists are cleared, ids taken from them point past the end, so their Get
            // methods return null until controls are added again.
            m_text.Clear();
            m_image.Clear();
            m_button.Clear();
            m_rawimage.Clear();
            m_toggle.Clear();
            m_slider.Clear();
            m_scrollbar.Clear();
            m_dropdown.Clear();
            m_inputField.Clear();
            m_scrollView.Clear();
            m_doTweenAnimation.Clear();
            m_warpContent.Clear();
            m_gameObjects.Clear();
            m_ControlLuaBehaviour.Clear();
            m_RectTransforms.Clear();
            m_MiniMapPos.Clear();
            m_DotItems.Clear();
            m_UIIconList.Clear();
            m_UITextureList.Clear();
            m_UISpineList.Clear();
        }

        /// <summary>
        /// When true, the lifecycle and click forwarders skip their Lua calls. Registration in
        /// Awake and the cleanup in OnDestroy still happen.
        /// </summary>
        public bool m_DisableLua = false;
        /// <summary>
        /// Each list below is backed by one Add/Get pair. A control's id is its position in the
        /// list, in the order it was first added.
        /// </summary>
        private List<Text> m_text = new List<Text>();
        private List<Image> m_image = new List<Image>();
        private List<RawImage> m_rawimage = new List<RawImage>();
        private List<Button> m_button = new List<Button>();

        /// <summary>
        /// Callback stores are keyed by the control GameObject's name, not by its id. Two controls
        /// with the same name therefore cannot hold callbacks in the same dictionary at the same
        /// time.
        /// </summary>
        private Dictionary<string, LuaFunction> buttons = new Dictionary<string, LuaFunction>();
        // The listener that AddButtonClick, AddToggleChange, AddDropDownChange or AddSliderChange
        // put on a component, so that its Remove method takes off that listener alone.
        private Dictionary<UnityEngine.Object, Delegate> m_LuaListeners = new Dictionary<UnityEngine.Object, Delegate>();
        private List<Toggle> m_toggle = new List<Toggle>();
        private Dictionary<string, LuaFunction> toggles = new Dictionary<string, LuaFunction>();
        private List<Slider> m_slider = new List<Slider>();
        private List<Scrollbar> m_scrollbar = new List<Scrollbar>();

        private List<Dropdown> m_dropdown = new List<Dropdown>();
        private Dictionary<string, LuaFunction> dropdowns = new Dictionary<string, LuaFunction>();
        private List<InputField> m_inputField = new List<InputField>();
        private List<Transform> m_scrollView = new List<Transform>();

        private Dictionary<string, LuaFunction> sliders = new Dictionary<string, LuaFunction>();
        private List<DOTweenAnimation> m_doTweenAnimation = new List<DOTweenAnimation>();
        private List<GameObject> m_gameObjects = new List<GameObject>();
        private List<RectTransform> m_RectTransforms = new List<RectTransform>();
        private List<UIWarpContent> m_warpContent = new List<UIWarpContent>();
        private List<ControlLuaBehaviour> m_ControlLuaBehaviour = new List<ControlLuaBehaviour>();
        private List<UIIcon> m_UIIconList = new List<UIIcon>();
        private List<UITexture> m_UITextureList = new List<UITexture>();
        private List<UISpine> m_UISpineList = new List<UISpine>();
        private List<UIMiniMapPos> m_MiniMapPos = new List<UIMiniMapPos>();
        private List<UIDotItem> m_DotItems = new List<UIDotItem>();

        public Text GetTextById(int id)
        {
            if (id < 0 || id >= m_text.Count)
                return null;
            return m_text[id];
        }
        /// <summary>
        /// 使用index返回组件从而提升查找速度
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public int AddText(Text text)
        {
            // There is no null check here. A null Text is stored like any other entry, and adding
            // null again returns the same index.
            if (!m_text.Contains(text))
            {
                m_text.Add(text);
                return m_text.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_text.Count; i++)
                {
                    if (m_text[i] == text)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Image GetImageById(int id)
        {
            if (id < 0 || id >= m_image.Count)
                return null;
            return m_image[id];
        }

        public int AddImage(Image image)
        {
            if (!m_image.Contains(image))
            {
                m_image.Add(image);
                return m_image.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_image.Count; i++)
                {
                    if (m_image[i] == image)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public RawImage GetRawImageById(int id)
        {
            if (id < 0 || id >= m_rawimage.Count)
                return null;
            return m_rawimage[id];
        }

        public int AddRawImage(RawImage rawimage)
        {
            if (!m_rawimage.Contains(rawimage))
            {
                m_rawimage.Add(rawimage);
                return m_rawimage.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_rawimage.Count; i++)
                {
                    if (m_rawimage[i] == rawimage)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Button GetButtonById(int id)
        {
            if (id < 0 || id >= m_button.Count)
                return null;
            return m_button[id];
        }

        /// <summary>
        /// The id returned here is the compid that AddButtonClick and RemoveButtonClick expect.
        /// </summary>
        public int AddButton(Button button)
        {
            if (!m_button.Contains(button))
            {
                m_button.Add(button);
                return m_button.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_button.Count; i++)
                {
                    if (m_button[i] == button)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Toggle GetToggleById(int id)
        {
            if (id < 0 || id >= m_toggle.Count)
                return null;
            return m_toggle[id];
        }

        /// <summary>
        /// The id returned here is the compid that AddToggleChange and RemoveToggleChange expect.
        /// </summary>
        public int AddToggle(Toggle toogle)
        {
            if (!m_toggle.Contains(toogle))
            {
                m_toggle.Add(toogle);
                return m_toggle.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_toggle.Count; i++)
                {
                    if (m_toggle[i] == toogle)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Slider GetSliderById(int id)
        {
            if (id < 0 || id >= m_slider.Count)
                return null;
            return m_slider[id];
        }

        public int AddSlider(Slider slider)
        {
            if (!m_slider.Contains(slider))
            {
                m_slider.Add(slider);
                return m_slider.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_slider.Count; i++)
                {
                    if (m_slider[i] == slider)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Scrollbar GetScrollbarById(int id)
        {
            if (id < 0 || id >= m_scrollbar.Count)
                return null;
            return m_scrollbar[id];
        }

        public int AddScrollbar(Scrollbar scrollbar)
        {
            if (!m_scrollbar.Contains(scrollbar))
            {
                m_scrollbar.Add(scrollbar);
                return m_scrollbar.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_scrollbar.Count; i++)
                {
                    if (m_scrollbar[i] == scrollbar)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Dropdown GetDropdownById(int id)
        {
            if (id < 0 || id >= m_dropdown.Count)
                return null;
            return m_dropdown[id];
        }

        /// <summary>
        /// The id returned here is the compid that InitDropdownView, AddDropDownChange and
        /// RemoveDropDownChange expect.
        /// </summary>
        public int AddDropdown(Dropdown dropdown)
        {
            if (!m_dropdown.Contains(dropdown))
            {
                m_dropdown.Add(dropdown);
                return m_dropdown.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_dropdown.Count; i++)
                {
                    if (m_dropdown[i] == dropdown)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public InputField GetInputFieldById(int id)
        {
            if (id < 0 || id >= m_inputField.Count)
                return null;
            return m_inputField[id];
        }

        public int AddInputField(InputField inputfield)
        {
            if (!m_inputField.Contains(inputfield))
            {
                m_inputField.Add(inputfield);
                return m_inputField.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_inputField.Count; i++)
                {
                    if (m_inputField[i] == inputfield)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public Transform GetScrollRectById(int id)
        {
            if (id < 0 || id >= m_scrollView.Count)
                return null;
            return m_scrollView[id];
        }

        public int AddScrollRect(Transform scrollView)
        {
            // Any Transform is accepted; no scroll component is required on it, and
            // GetScrollRectById returns it unchanged.
            if (!m_scrollView.Contains(scrollView))
            {
                m_scrollView.Add(scrollView);
                return m_scrollView.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_scrollView.Count; i++)
                {
                    if (m_scrollView[i] == scrollView)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public DOTweenAnimation GetDOTweenAnimationById(int id)
        {
            if (id < 0 || id >= m_doTweenAnimation.Count)
                return null;
            return m_doTweenAnimation[id];
        }

        public int AddDOTweenAnimation(DOTweenAnimation doTweenAnimation)
        {
            if (!m_doTweenAnimation.Contains(doTweenAnimation))
            {
                m_doTweenAnimation.Add(doTweenAnimation);
                return m_doTweenAnimation.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_doTweenAnimation.Count; i++)
                {
                    if (m_doTweenAnimation[i] == doTweenAnimation)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public GameObject GetGameObjectById(int id)
        {
            if (id < 0 || id >= m_gameObjects.Count)
                return null;
            return m_gameObjects[id];
        }

        public int AddGameObject(GameObject obj)
        {
            // Null is refused with -1. GetGameObjectById maps -1 back to null, so a caller passing
            // the result straight through gets null rather than an exception.
            if (obj == null)
            {
                return -1;
            }
            if (!m_gameObjects.Contains(obj))
            {
                m_gameObjects.Add(obj);
                return m_gameObjects.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_gameObjects.Count; i++)
                {
                    if (m_gameObjects[i] == obj)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public RectTransform GetRectTransformById(int id)
        {
            if (id < 0 || id >= m_RectTransforms.Count)
                return null;
            return m_RectTransforms[id];
        }

        public int AddRectTransform(RectTransform trans)
        {
            if (trans == null)
            {
                return -1;
            }
            if (!m_RectTransforms.Contains(trans))
            {
                m_RectTransforms.Add(trans);
                return m_RectTransforms.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_RectTransforms.Count; i++)
                {
                    if (m_RectTransforms[i] == trans)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 添加按钮点击事件
        /// </summary>
        /// <param name="compid"></param>
        /// <param name="luafunc"></param>
        public void AddButtonClick(int compid, LuaFunction luafunc)
        {
            // A null function is ignored. compid must come from AddButton, because the button is
            // used below without a null check.
            if (luafunc == null)
                return;

            Button btn = GetButtonById(compid);

            #region test
            // Dictionary.Add throws if a button with this GameObject name already has a callback.
            // A name can hold one callback until RemoveButtonClick or ClearClick takes it out.
            buttons.Add(btn.gameObject.name, luafunc);
            // The lambda captures luafunc, so the button calls it with no arguments for as long as
            // this listener stays attached.
            UnityEngine.Events.UnityAction call = () =>
            {
                luafunc.Call();
            };
            m_LuaListeners[btn] = call;
            btn.onClick.AddListener(call);
            #endregion
        }

        /// <summary>
        /// 无需获取id方法
        /// </summary>
        /// <param name="go"></param>
        /// <param name="luafunc"></param>
        public void AddItemClick(GameObject go, LuaFunction luafunc)
        {
            if (go == null || luafunc == null)
                return;

            // This works without an id, so it suits list items created at runtime. The Lua
            // function receives the clicked GameObject, which lets one function serve many items
            // and tell them apart.
            Button btn = go.GetComponent<Button>();

            #region test
            // Item callbacks share the buttons dictionary with AddButtonClick, so an item and a
            // panel button with the same name cannot both be registered.
            buttons.Add(btn.gameObject.name, luafunc);
            btn.onClick.AddListener(() =>
            {
                luafunc.Call(go);
            });
            #endregion
        }

        public void RemoveButtonClick(int compid)
        {
            Button btn = GetButtonById(compid);
            if (btn != null)
            {
                LuaFunction func = null;
                // The entry is looked up by btn.gameObject.name and removed by btn.name, and for a
                // component both return the GameObject's name. The handle is disposed before its
                // entry is dropped, and an invalid compid does nothing.
                if (buttons.TryGetValue(btn.gameObject.name, out func))
                {
                    func.Dispose();
                    func = null;
                    buttons.Remove(btn.name);
                    Delegate call;
                    if (m_LuaListeners.TryGetValue(btn, out call))
                        btn.onClick.RemoveListener((UnityEngine.Events.UnityAction)call);
                    m_LuaListeners.Remove(btn);
                }
            }
        }

        public void AddToggleChange(int compid, LuaFunction luafunc)
        {
            // Nothing is registered until Awake has given the panel an index.
            if (m_PanelIndex == -1)
            {
                return;
            }
            if (luafunc == null)
                return;

            Toggle toggle = GetToggleById(compid);

            #region test
            toggles.Add(toggle.gameObject.name, luafunc);
            UnityEngine.Events.UnityAction<bool> call = (value) =>
            {
                // The Toggle's onValueChanged supplies the new on/off state, so Lua receives a
                // bool.
                luafunc.Call(value);
            };
            m_LuaListeners[toggle] = call;
            toggle.onValueChanged.AddListener(call);
            #endregion
        }

        public void RemoveToggleChange(int compid)
        {
            Toggle toggle = GetToggleById(compid);
            {
                LuaFunction func = null;
                // compid must be valid here, because the toggle found for it is used without a
                // null check. The stored handle is disposed before its entry is removed.
                if (toggles.TryGetValue(toggle.gameObject.name, out func))
                {
                    func.Dispose();
                    func = null;
                    toggles.Remove(toggle.name);
                    Delegate call;
                    if (m_LuaListeners.TryGetValue(toggle, out call))
                        toggle.onValueChanged.RemoveListener((UnityEngine.Events.UnityAction<bool>)call);
                    m_LuaListeners.Remove(toggle);
                }
            }
        }

        public void InitDropdownView(int compid, List<string> showNames, int index)
        {
            Dropdown dropdown = GetDropdownById(compid);
            // All options are replaced with showNames in order, and then only the caption text is
            // set; the dropdown's selected value is left as it was.
            dropdown.options.Clear();
            for (int i = 0; i < showNames.Count; i++)
            {
                Dropdown.OptionData optionData = new Dropdown.OptionData();
                optionData.text = showNames[i];
                dropdown.options.Add(optionData);
            }

            // Example: with showNames A, B, C and index 1, three options are rebuilt and the
            // caption shows B. With index 3 or -1, the options are still rebuilt but the caption
            // keeps its old text.
            if (index < 0 || index >= showNames.Count)
                return;
            dropdown.captionText.text = showNames[index];
        }

        public void AddDropDownChange(int compid, LuaFunction luafunc)
        {
            if (m_PanelIndex == -1)
            {
                return;
            }
            if (luafunc == null)
                return;

            Dropdown dropdown = GetDropdownById(compid);

            #region test
            dropdowns.Add(dropdown.gameObject.name, luafunc);
            UnityEngine.Events.UnityAction<int> call = (value) =>
            {
                // The Dropdown's onValueChanged supplies the chosen option's position, so Lua
                // receives an int.
                luafunc.Call(value);
            };
            m_LuaListeners[dropdown] = call;
            dropdown.onValueChanged.AddListener(call);
            #endregion
        }

        public void RemoveDropDownChange(int compid)
        {
            Dropdown dropdown = GetDropdownById(compid);
            {
                LuaFunction func = null;
                if (dropdowns.TryGetValue(dropdown.gameObject.name, out func))
                {
                    func.Dispose();
                    func = null;
                    dropdowns.Remove(dropdown.name);
                    Delegate call;
                    if (m_LuaListeners.TryGetValue(dropdown, out call))
                        dropdown.onValueChanged.RemoveListener((UnityEngine.Events.UnityAction<int>)call);
                    m_LuaListeners.Remove(dropdown);
                }
            }
        }

        public void AddSliderChange(int compid, LuaFunction luafunc)
        {
            if (m_PanelIndex == -1)
            {
                return;
            }
            if (luafunc == null)
                return;

            Slider slider = GetSliderById(compid);

            #region test
            sliders.Add(slider.gameObject.name, luafunc);
            UnityEngine.Events.UnityAction<float> call = (value) =>
            {
                // The Slider's onValueChanged supplies the new value, so Lua receives a float.
                luafunc.Call(value);
            };
            m_LuaListeners[slider] = call;
            slider.onValueChanged.AddListener(call);
            #endregion
        }

        public void RemoveSliderChange(int compid)
        {
            Slider slider = GetSliderById(compid);
            {
                LuaFunction func = null;
                // As with toggles, compid must be valid, and the stored handle is disposed before
                // its entry is removed.
                if (sliders.TryGetValue(slider.gameObject.name, out func))
                {
                    func.Dispose();
                    func = null;
                    sliders.Remove(slider.name);
                    Delegate call;
                    if (m_LuaListeners.TryGetValue(slider, out call))
                        slider.onValueChanged.RemoveListener((UnityEngine.Events.UnityAction<float>)call);
                    m_LuaListeners.Remove(slider);
                }
            }
        }

        /// <summary>
        /// 获取UIWarpContent组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public UIWarpContent GetWarpContentById(int id)
        {
            if (id < 0 || id >= m_warpContent.Count)
                return null;
            return m_warpContent[id];
        }

        /// <summary>
        /// 添加UIWarpContent组件
        /// </summary>
        /// <param name="warpContent"></param>
        /// <returns></returns>
        public int AddWarpContent(UIWarpContent warpContent)
        {
            if (warpContent == null)
            {
                // Null is refused with -1, just like AddGameObject.
                return -1;
            }
            if (!m_warpContent.Contains(warpContent))
            {
                m_warpContent.Add(warpContent);
                return m_warpContent.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_warpContent.Count; i++)
                {
                    if (m_warpContent[i] == warpContent)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取返回luaBehaviour
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ControlLuaBehaviour GetControlLuaBehaviourByID(int id)
        {
            if (id < 0 || id >= m_ControlLuaBehaviour.Count)
                return null;
            return m_ControlLuaBehaviour[id];
        }

        /// <summary>
        /// 添加luaBehaviour
        /// </summary>
        /// <param name="controlLuaBehaviour"></param>
        /// <returns></returns>
        public int AddControlLuaBehaviour(ControlLuaBehaviour controlLuaBehaviour)
        {
            // Child ControlLuaBehaviour instances get ids in the same way as plain controls, with
            // no null check.
            if (!m_ControlLuaBehaviour.Contains(controlLuaBehaviour))
            {
                m_ControlLuaBehaviour.Add(controlLuaBehaviour);
                return m_ControlLuaBehaviour.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_ControlLuaBehaviour.Count; i++)
                {
                    if (m_ControlLuaBehaviour[i] == controlLuaBehaviour)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 初始化循环列表
        /// </summary>
        public void InitWarpContent(int compid, int count, UIWarpContent.OnInitializeItem onInitializeItem = null)
        {
            if (m_PanelIndex == -1)
            {
                return;
            }
            // An unknown compid is ignored without error.
            UIWarpContent warpContent = GetWarpContentById(compid);
            if (warpContent != null)
            {
                // The callback is assigned before Init(count) runs. Omitting the argument assigns
                // null and replaces any callback set by an earlier call.
                warpContent.onInitializeItem = onInitializeItem;
                warpContent.Init(count);
            }
        }

        /// <summary>
        /// 获取UIIcon组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public UIIcon GetUIIconById(int id)
        {
            if (id < 0 || id >= m_UIIconList.Count)
                return null;
            return m_UIIconList[id];
        }

        /// <summary>
        /// 添加UIIcon组件
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public int AddUIIcon(UIIcon icon)
        {
            if (m_UIIconList == null)
                return -1;
            if (!m_UIIconList.Contains(icon))
            {
                m_UIIconList.Add(icon);
                return m_UIIconList.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_UIIconList.Count; i++)
                {
                    if (m_UIIconList[i] == icon)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取UITexture组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public UITexture GetUITextureById(int id)
        {
            if (id < 0 || id >= m_UITextureList.Count)
                return null;
            return m_UITextureList[id];
        }

        /// <summary>
        /// 添加UITexture组件
        /// </summary>
        /// <param name="texture"></param>
        /// <returns></returns>
        public int AddUITexture(UITexture texture)
        {
            if (m_UITextureList == null)
                return -1;
            if (!m_UITextureList.Contains(texture))
            {
                m_UITextureList.Add(texture);
                return m_UITextureList.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_UITextureList.Count; i++)
                {
                    if (m_UITextureList[i] == texture)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取UISpine组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public UISpine GetUISpineById(int id)
        {
            if (id < 0 || id >= m_UISpineList.Count)
                return null;
            return m_UISpineList[id];
        }

        /// <summary>
        /// 添加UISpine组件
        /// </summary>
        /// <param name="spine"></param>
        /// <returns></returns>
        public int AddUISpine(UISpine spine)
        {
            if (m_UISpineList == null)
                return -1;
            if (!m_UISpineList.Contains(spine))
            {
                m_UISpineList.Add(spine);
                return m_UISpineList.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_UISpineList.Count; i++)
                {
                    if (m_UISpineList[i] == spine)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取UIMiniMapPos组件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public UIMiniMapPos GetMiniMapPosById(int id)
        {
            if (id < 0 || id >= m_MiniMapPos.Count)
                return null;
            return m_MiniMapPos[id];
        }

        /// <summary>
        /// 添加UIMiniMapPos组件
        /// </summary>
        /// <param name="miniMapPos"></param>
        /// <returns></returns>
        public int AddMiniMapPos(UIMiniMapPos miniMapPos)
        {
            if (miniMapPos == null)
            {
                // Null is refused with -1, which GetMiniMapPosById maps back to null.
                return -1;
            }
            if (!m_MiniMapPos.Contains(miniMapPos))
            {
                m_MiniMapPos.Add(miniMapPos);
                return m_MiniMapPos.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_MiniMapPos.Count; i++)
                {
                    if (m_MiniMapPos[i] == miniMapPos)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public UIDotItem GetDotItemById(int id)
        {
            if (id < 0 || id >= m_DotItems.Count)
                return null;
            return m_DotItems[id];
        }

        public int AddDotItem(UIDotItem dotItem)
        {
            if (dotItem == null)
            {
                return -1;
            }
            // Ids follow first-insertion order among distinct items. Example: adding x, y, x
            // returns 0, 1, 0, and a null item returns -1.
            if (!m_DotItems.Contains(dotItem))
            {
                m_DotItems.Add(dotItem);
                return m_DotItems.Count - 1;
            }
            else
            {
                for (int i = 0; i < m_DotItems.Count; i++)
                {
                    if (m_DotItems[i] == dotItem)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
