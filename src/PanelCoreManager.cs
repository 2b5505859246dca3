/*
 * Keeps a static registry of loaded script-driven panels, indexed by slot, and decides when each
 * is loaded, shown, hidden and destroyed. m_UIInfo holds each panel name's wanted visibility.
 * SetPanelActive toggles a loaded panel or asks UIResMgr to load it once, and OnPanelLoaded places
 * the new panel under its configured canvas. Hiding stamps a close time, and OnCheckPanel,
 * scheduled by Initialize, destroys inactive auto-remove panels that are due. Configured function
 * types drive exclusion and accompanying panels through per-panel opener and closer records.
 * Initialize must run before any static registry method is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using LuaFramework;

    public class PanelCoreManager : Manager
    {
        #region Class

        /// <summary>
        /// One record per panel name, created on demand by GetUIPanelShowInfo, holding the
        /// configured function type, the panel that opened this one as an accompanying panel
        /// (opener), and the panel whose opening closed it (closer).
        /// </summary>
        protected class UIPanelShowInfo
        {
            public string panelName = string.Empty;
            /// <summary>
            /// Stays -1 for panels with no configuration entry.
            /// </summary>
            public int func_type = -1;
            public string closer = string.Empty;
            public string opener = string.Empty;
        }

        #endregion

        #region Field

        private Transform parent;
        /// <summary>
        /// Wanted visibility per panel name: true means shown or about to be shown, false means
        /// hidden or only preloaded. DestroyPanel removes the entry.
        /// </summary>
        protected Dictionary<string, bool> m_UIInfo = new Dictionary<string, bool>();
        /// <summary>
        /// Names whose load was already requested from UIResMgr, so SetPanelActive does not request
        /// them twice.
        /// </summary>
        protected List<string> m_LoadingUI;
        /// <summary>
        /// Static so the static lookups can reach it; destroyed panels leave null slots, so the
        /// indices of other panels never shift.
        /// </summary>
        private static List<LuaBehaviour> m_UIWindows = null;
        /// <summary>
        /// Number of null slots in m_UIWindows, letting AddLuaBehaviour reuse a slot before it
        /// grows the list.
        /// </summary>
        private static int nullNumber = 0;
		
		protected List<UIPanelShowInfo> m_PanelInfos = new List<UIPanelShowInfo>();

        //画布
        private Transform[] uiRoots;
        #endregion

        #region Property

        /// <summary>
        /// Finds the object named "Canvas" on first use and caches it; while none exists this
        /// returns null and retries on the next access.
        /// </summary>
        protected Transform Parent
        {
            get
            {
                if (parent == null)
                {
                    GameObject game_obj = GameObject.Find("Canvas");
                    if (game_obj != null)
                    {
                        parent = game_obj.transform;
                    }
                }
                return parent;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// 得到画布
        /// </summary>
        /// <param name="canvas_type"></param>
        /// <returns></returns>
        private Transform GetUIRoot(int canvas_type)
        {
            // Accepts only 0 to canvas_count - 1; e.g. with a count of 3, types 0, 1 and 2 are
            // valid and anything else returns null.
            int canvas_count = SingletonBase<UIConfigManager>.GetInstance().canvas_count;
            if (canvas_type < 0 || canvas_type >= canvas_count)
            {
                return null;
            }

            if (uiRoots == null)
            {
                uiRoots = new Transform[canvas_count];
            }

            if (uiRoots[canvas_type] == null)
            {
                // Looks for an object named like "Canvas2"; if none exists, an unnamed empty
                // object is created under Parent at unit scale and the origin, and cached for that
                // type.
                GameObject ui_root = GameObject.Find("Canvas" + canvas_type.ToString());
                if (ui_root == null)
                {
                    ui_root = new GameObject();
                    ui_root.transform.SetParent(Parent);
                    ui_root.transform.localScale = Vector3.one;
                    ui_root.transform.localPosition = Vector3.zero;
                }

                if (ui_root != null)
                {
                    uiRoots[canvas_type] = ui_root.transform;
                }
            }
            return uiRoots[canvas_type];
        }

        /// <summary>
        /// The id is the slot index returned by AddLuaBehaviour; out-of-range ids and destroyed
        /// slots both give null.
        /// </summary>
        public static LuaBehaviour GetLuaBehaviourByID(int id)
        {
            if (id < 0 || id >= m_UIWindows.Count)
            {
                return null;
            }
            return m_UIWindows[id];
        }

        /// <summary>
        /// Linear search by object name that skips destroyed slots; the first match wins.
        /// </summary>
        public static LuaBehaviour GetLuaBehaviourByName(string panelName)
        {
            if (string.IsNullOrEmpty(panelName))
            {
                return null;
            }
            for (int i = 0; i < m_UIWindows.Count; i++)
            {
                LuaBehaviour window = m_UIWindows[i];
                if (window == null) continue;
                if (panelName.Equals(window.name))
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// An already registered behaviour gets its existing index back. Otherwise the first null
        /// slot is reused when nullNumber says one exists, else the list grows. E.g. slots [A,
        /// null, C] with nullNumber 1: a new B takes index 1 and nullNumber becomes 0.
        /// </summary>
        public static int AddLuaBehaviour(LuaBehaviour behaviour)
        {
            if (!m_UIWindows.Contains(behaviour))
            {
                if (nullNumber > 0)
                {
                    for (int i = 0; i < m_UIWindows.Count; i++)
                    {
                        if (m_UIWindows[i] == null)
                        {
                            m_UIWindows[i] = behaviour;
                            nullNumber--;
                            return i;
                        }
                    }
                }
                m_UIWindows.Add(behaviour);
                return m_UIWindows.Count - 1;
            }
            // Reached only for a behaviour that is already registered.
            for (int i = 0; i < m_UIWindows.Count; i++)
            {
                if (m_UIWindows[i] == behaviour)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Hook that derived managers override to load or show a panel; the base does nothing, so
        /// the calls made here have no effect without an override.
        /// </summary>
        public virtual void CallLuaLoadUI(string panelName)
        { }

        public virtual void Initialize()
        {
            // The registry is static, so calling Initialize again drops every slot from any
            // earlier instance.
            m_UIWindows = new List<LuaBehaviour>();
            m_LoadingUI = new List<string>();

            float frequency = SingletonBase<UIConfigManager>.GetInstance().inspection_frequency;
            // OnCheckPanel is invoked by name, first after one second and then every
            // inspection_frequency seconds.
            this.InvokeRepeating("OnCheckPanel", 1.0f, frequency);

            // Routes texture and Spine loading for UITexture and UISpine through UIResMgr.
            UITexture.loadTextureRes = UIResMgr.GetInstance().LoadTexture;
            UISpine.loadSpineRes = UIResMgr.GetInstance().LoadSpine;
        }

        void OnDestroy()
        {
            UIResMgr.GetInstance().Clear();
        }

        public void DestroyAllPanel()
        {
            // Walks backwards, nulling each slot through DestroyPanel, then empties the list and
            // all visibility and loading records.
            for (int i = m_UIWindows.Count; i > 0; i--)
            {
                DestroyPanel(m_UIWindows[i - 1]);
            }

            m_UIWindows.Clear();
            m_UIInfo.Clear();
            m_LoadingUI.Clear();
        }

        /// <summary>
        /// 按名字删除界面
        /// </summary>
        /// <param name="panelName"></param>
        public void DestroyPanel(string panelName)
        {
            // Does nothing for an empty name or a panel that is not loaded.
            if (string.IsNullOrEmpty(panelName))
            {
                return;
            }

            LuaBehaviour luaBehaviour = GetLuaBehaviourByName(panelName);
            if (luaBehaviour == null)
            {
                return;
            }

            DestroyPanel(luaBehaviour);
        }


        /// <summary>
        /// 删除界面
        /// </summary>
        /// <param name="luaBehaviour"></param>
        private void DestroyPanel(LuaBehaviour luaBehaviour)
        {
            if (luaBehaviour == null)
            {
                return;
            }

            // Releases the panel's resources by name before its slot is freed and its GameObject
            // destroyed.
            UIResMgr.GetInstance().Destroy(luaBehaviour.name);

            for (int i = 0; i < m_UIWindows.Count; i++)
            {
                if (m_UIWindows[i] == luaBehaviour)
                {
                    // The slot is nulled instead of removed so other panels keep their indices;
                    // nullNumber records it for reuse.
                    m_UIWindows[i] = null;
                    nullNumber++;
                    break;
                }
            }
            // Dropping the entry makes IsActive report false for this name.
            if (m_UIInfo.ContainsKey(luaBehaviour.name))
            {
                m_UIInfo.Remove(luaBehaviour.name);
            }
            m_LoadingUI.Remove(luaBehaviour.name);
            GameObject.Destroy(luaBehaviour.gameObject);
        }


        /// <summary>
        /// 预加载界面
        /// </summary>
        /// <param name="panelName"></param>
        protected void PreLoadPanel(string panelName)
        {
            if (string.IsNullOrEmpty(panelName))
            {
                return;
            }
            // Marks the panel as hidden, then asks the hook to load it only if it isn't loaded
            // yet.
            m_UIInfo[panelName] = false;
            LuaBehaviour luaBehaviour = GetLuaBehaviourByName(panelName);
            if (luaBehaviour != null)
            {
                return;
            }
            CallLuaLoadUI(panelName);
        }

        /// <summary>
        /// 是否处于激活状态(注意：已加载或者将要加载)
        /// </summary>
        /// <param name="paneName"></param>
        protected bool IsActive(string paneName)
        {
            // Only a recorded true counts; unknown or empty names give false.
            if (string.IsNullOrEmpty(paneName))
            {
                return false;
            }
            bool active = false;
            if (m_UIInfo.TryGetValue(paneName, out active))
            {
                return active;
            }
            return false;
        }

        protected LuaBehaviour SetPanelActive(string panelName, bool active, Action<string, GameObject> callBack = null)
        {
            if (string.IsNullOrEmpty(panelName))
            {
                return null;
            }

            // The wanted state is stored before the panel is looked up, so it is recorded even
            // while the panel is still loading.
            m_UIInfo[panelName] = active;
            LuaBehaviour luaBehaviour = GetLuaBehaviourByName(panelName);
            if (luaBehaviour == null)
            {
                // Requests the load once per name; a callBack passed while a load is already
                // pending is not forwarded.
                if (!m_LoadingUI.Contains(panelName))
                {
                    m_LoadingUI.Add(panelName);
                    UIResMgr.GetInstance().LoadPanel(panelName, callBack);
                }
                return null;
            }
            // For a loaded panel, toggles its object and runs the show or hide handling.
            SetPanelActive(luaBehaviour, active);
            return luaBehaviour;
        }

        protected void SetPanelActive(LuaBehaviour luaBehaviour, bool active)
        {

            if (luaBehaviour == null)
            {
                return;
            }
            // Activation comes first, then DisposePanel: showing goes to depth handling and hiding
            // stamps the close time.
            luaBehaviour.gameObject.SetActive(active);
            DisposePanel(luaBehaviour, active);
        }

		protected void SetPanelShowInfo(string panelName, string opener, string closer)
		{
			UIPanelShowInfo info = GetUIPanelShowInfo(panelName);
			if (info == null) 
			{
				return;
			}

			info.opener = opener;
			info.closer = closer;
		}


		/// <summary>
		/// Linear search by name; on a miss, a new record with the configured func_type is created
		/// and stored, so every new name grows m_PanelInfos.
		/// </summary>
		protected UIPanelShowInfo GetUIPanelShowInfo(string panelName)
		{
			for (int i = 0; i < m_PanelInfos.Count; i++) 
			{
				UIPanelShowInfo info = m_PanelInfos[i];
				if (info == null) 
				{
					continue;
				}

				if (string.Equals(info.panelName, panelName)) 
				{
					return info;
				}
			}

			UIPanelShowInfo showInfo = new UIPanelShowInfo ();
			showInfo.panelName = panelName;
		    ConfUIPanelInfo confPanelInfo = SingletonBase<UIConfigManager>.GetInstance().GetPanelInfo(panelName);
		    if (confPanelInfo != null)
		    {
                showInfo.func_type = confPanelInfo.func_type;
		    }
            m_PanelInfos.Add(showInfo);
			return showInfo;
		}

		/// <summary>
		/// Hides panels of the given func_type, or of any type when func_type is Default, and never
		/// touches Warn panels. With a non-empty closer, only active panels are hidden and each
		/// remembers closer so it can reopen later. With an empty closer, every matching panel is
		/// hidden.
		/// </summary>
		protected void CloseActivePanel(int func_type, string closer)
		{
			for (int i = 0; i < m_PanelInfos.Count; i++) 
			{
				UIPanelShowInfo info = m_PanelInfos[i];
				if (info == null) 
				{
					continue;
				}

				if (!string.IsNullOrEmpty(closer) && !IsActive(info.panelName)) 
				{
					continue;
				}

				if (info.func_type == (int)UIFuncType.Warn) 
				{
					continue;
				}

				if (func_type != (int)UIFuncType.Default && info.func_type != func_type) 
				{
					continue;
				}

				// Clears opener so this panel no longer follows its opener, and records closer for
				// DisposeExclusion to restore it.
				info.opener = string.Empty;
				info.closer = closer;

				SetPanelActive(info.panelName, false);
			}

		}

		/// <summary>
		/// On open, each accompanying panel records this panel as its opener and is loaded through
		/// the hook. On close, every panel this one opened is hidden, and close_accompanying panels
		/// are loaded with their opener and closer links cleared.
		/// </summary>
		protected void DisposeAssociated(string panelName, ConfUIPanelInfo confPanelInfo, bool active)
		{
		    if (confPanelInfo == null)
		    {
		        return;
		    }
            ConfUIFuncInfo funcInfo = SingletonBase<UIConfigManager>.GetInstance().GetFuncInfo(confPanelInfo.func_type);
		    if (funcInfo == null)
		    {
		        return;
		    }

		    if (active) //开启界面时处理
		    {
                if (funcInfo.accompanying == null)
                {
                    return;
                }

                for (int i = 0; i < funcInfo.accompanying.Count; i++)
		        {
		            // The closer is left empty, so an accompanying panel is never restored by
		            // exclusion handling.
		            SetPanelShowInfo(funcInfo.accompanying[i], panelName, string.Empty);
		            CallLuaLoadUI(funcInfo.accompanying[i]);
		        }
		    }
            else //关闭界面时处理
		    {
		        for (int i = 0; i < m_PanelInfos.Count; i++)
		        {
		            UIPanelShowInfo info = m_PanelInfos[i];
		            if (info == null)
		            {
		                continue;
		            }

		            // Only panels whose opener is exactly this panel's name are hidden.
		            if (!string.Equals(panelName, info.opener))
		            {
		                continue;
		            }

		            info.opener = string.Empty;
                    SetPanelActive(info.panelName, false);
		        }

                if (funcInfo.close_accompanying == null)
		        {
		            return;
		        }

                for (int i = 0; i < funcInfo.close_accompanying.Count; i++)
		        {
		            SetPanelShowInfo(funcInfo.close_accompanying[i], string.Empty, string.Empty);
		            CallLuaLoadUI(funcInfo.close_accompanying[i]); 
		        }
		    }
		}

        /// <summary>
        /// On open, panels of each excluded function type are closed with this panel's name as
        /// closer, or with an empty closer when unexclusion is set, so that they aren't restored.
        /// On close, every panel whose closer is this panel gets its closer cleared and is loaded
        /// again through the hook. E.g. X excludes type 1: opening X hides active type-1 panel P
        /// with closer "X", and closing X reloads P.
        /// </summary>
        protected void DisposeExclusion(string panelName, ConfUIPanelInfo confPanelInfo, bool active)
        {
            if (confPanelInfo == null)
            {
                return;
            }

            if (active) //开启界面，去掉其他界面
            {
                ConfUIFuncInfo funcInfo = SingletonBase<UIConfigManager>.GetInstance().GetFuncInfo(confPanelInfo.func_type);
                if (funcInfo == null || funcInfo.exclusion == null)
                {
                    return;
                }

                for (int i = 0; i < funcInfo.exclusion.Count; i++)
                {
                    // confPanelInfo.name becomes the closer, so restoring on close needs it to
                    // equal the panelName passed then.
                    CloseActivePanel(funcInfo.exclusion[i], funcInfo.unexclusion ? string.Empty : confPanelInfo.name);
                }
            }
            else //关闭界面，开启关闭其他界面（如果有）
            {
                for (int i = 0; i < m_PanelInfos.Count; i++)
                {
                    UIPanelShowInfo info = m_PanelInfos[i];
                    if (info == null)
                    {
                        continue;
                    }

                    if (!string.Equals(panelName, info.closer))
                    {
                        continue;
                    }
                    
                    info.closer = string.Empty;
                    CallLuaLoadUI(info.panelName);
                }
            }
        }


        /// <summary>
        /// Showing runs depth handling; hiding sets the auto-destroy time.
        /// </summary>
        protected void DisposePanel(LuaBehaviour luaBehaviour, bool active)
        {
            if (luaBehaviour == null)
            {
                return;
            }
            if (active)
            {
                DisposePanelDepth(luaBehaviour);
            }
            else
            {
                DisposePanelTime(luaBehaviour);
            }          
        }

        /// <summary>
        /// 处理界面深度问题
        /// </summary>
        /// <param name="luaBehaviour"></param>
        private void DisposePanelDepth(LuaBehaviour luaBehaviour)
        {
            if (luaBehaviour == null)
            {
                return;
            }
        }

       /// <summary>
        /// 处理界面自动析构时间问题
       /// </summary>
       /// <param name="luaBehaviour"></param>
        private void DisposePanelTime(LuaBehaviour luaBehaviour)
        {
            if (luaBehaviour == null)
            {
                return;
            }
            // E.g. hidden at 100 s with delete_time 30 gives 130 s; the first OnCheckPanel run at
            // or after that destroys the panel if it is still inactive and auto_remove is set.
            luaBehaviour.close_time = Time.time + luaBehaviour.delete_time;
        }

        /// <summary>
        /// Copies the configured auto_remove and delete_time onto the panel, moves it to the UI
        /// layer, and parents it under its canvas; panels with no configuration are left untouched.
        /// </summary>
        protected void OnPanelLoaded(LuaBehaviour luaBehaviour)
        {
            if (luaBehaviour == null)
            {
                return;
            }

            ConfUIPanelInfo confPanelInfo = SingletonBase<UIConfigManager>.GetInstance().GetPanelInfo(luaBehaviour.name);
            if (confPanelInfo == null)
            {
                return;
            }

			luaBehaviour.auto_remove = confPanelInfo.auto_remove;
			luaBehaviour.delete_time = confPanelInfo.delete_time;

            GameObject panelObject = luaBehaviour.gameObject;
            panelObject.layer = LayerMask.NameToLayer("UI");

            RectTransform rectTransform = panelObject.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                // An out-of-range canvas_type makes GetUIRoot return null, and SetParent(null)
                // moves the panel to the scene root.
                rectTransform.SetParent(GetUIRoot(confPanelInfo.canvas_type));
                // Zero offsets put the rect's edges exactly on its anchors, so a panel with
                // stretched anchors fills its canvas.
                rectTransform.offsetMax = Vector2.zero;
                rectTransform.offsetMin = Vector2.zero;
                rectTransform.localPosition = Vector3.zero;
                rectTransform.localScale = Vector3.one;
                rectTransform.localRotation = Quaternion.identity;
                rectTransform.anchoredPosition = Vector3.zero;
                rectTransform.anchoredPosition3D = Vector3.zero;
            }
            else
            {
                panelObject.transform.SetParent(GetUIRoot(confPanelInfo.canvas_type));
                panelObject.transform.localScale = Vector3.one;
                panelObject.transform.localPosition = Vector3.zero;
            }
        }

        protected void OnCheckPanel()
        {
            if (m_UIWindows == null || m_UIWindows.Count < 1)
            {
                return;
            }
            float time = Time.time;
            // Skips empty slots, visible panels, panels without auto_remove, and panels whose
            // close_time hasn't been reached. Destroying only nulls slots, so the count stays
            // valid during the loop.
            for (int i = m_UIWindows.Count; i > 0; i--)
            {
                LuaBehaviour window = m_UIWindows[i - 1];
                if (window == null)
                {
                    continue;
                }
                if (window.gameObject.activeSelf)
                {
                    continue;
                }
                if (!window.auto_remove)
                {
                    continue;
                }
                if (window.close_time > time)
                {
                    continue;
                }
                DestroyPanel(window);
            }
        }
        #endregion
    }
