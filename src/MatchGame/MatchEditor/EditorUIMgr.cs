/*
 * Opens and closes editor panels by name and keeps one instance of each in a cache. A panel is
 * reactivated from the cache, or else loaded as a prefab from Resources under "EditorUI/Panel/"
 * plus its name, instantiated, given Init and cached. HideUI either deactivates a panel and keeps
 * it, or destroys it and drops it from the cache. Both ways it releases any wait instructor handed
 * out by CoroutineShowUI. Showing a panel turns the _showGrid flag off, and hiding turns it back
 * on unless the hide is marked as secondary.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorUIMgr : SingletonBase<EditorUIMgr> {

        /// <summary>
        /// Set by InitUIManager from the scene object named "Canvas_Editor"; an error is logged if
        /// none is found.
        /// </summary>
        public GameObject ui_root;
        string UI_path = "EditorUI/Panel/";

        /// <summary>
        /// Maps panel name to the UIBase component on its instance.
        /// </summary>
        Dictionary<string, UIBase> totla_ui = new Dictionary<string, UIBase>();
        public bool _showGrid = true;

        void Start()
        {

        }
        #region open cloese
        public void InitUIManager()
        {
          
            ui_root = GameObject.Find("Canvas_Editor");
            if (ui_root == null)
            {
                Debug.LogError("ui root not find");
            }
        }
        void Update()
        {
          
        }

        public void ShowUI(string ui_name)
        {
            ShowGridPanel(false);
            if (totla_ui.ContainsKey(ui_name))
            {
                // Unity's == treats a destroyed object as null, so a panel destroyed elsewhere is
                // dropped here and loaded again.
                if (totla_ui[ui_name] == null)
                {
                    totla_ui.Remove(ui_name);
                }
                else
                {
                    totla_ui[ui_name].gameObject.SetActive(true);
                    return;
                }
            }
          
            // E.g. "UITipPanel" loads "EditorUI/Panel/UITipPanel".
            GameObject obj = Resources.Load(string.Format("{0}{1}", UI_path, ui_name)) as GameObject;
            if (obj == null)
            {
                Debug.LogError(string.Format("the{0} editor ui not find,check your config plase!", ui_name));
                return;
            }
            GameObject ui = GameObject.Instantiate(obj);
            ui.name = ui_name;
            ui.SetActive(true);
            UIBase ui_base= ui.GetComponent<UIBase>();
            ui_base.Init();
            totla_ui.Add(ui_name, ui_base);

        }
        /// <summary>
        /// Opens the panel like ShowUI and returns its WaitInstructor, which HideUI ends by setting
        /// its _keepWaiting to false.
        /// </summary>
        public UIWaitInstructor CoroutineShowUI(string ui_name)
        {
            UIWaitInstructor waitIns=null;
            if (totla_ui.ContainsKey(ui_name) && totla_ui[ui_name] == null)
            {
                totla_ui.Remove(ui_name);
            }
            if (totla_ui.ContainsKey(ui_name))
            {
                totla_ui[ui_name].gameObject.SetActive(true);
                waitIns = totla_ui[ui_name].WaitInstructor;
            }
            else
            {
                GameObject obj = Resources.Load(string.Format("{0}{1}", UI_path, ui_name)) as GameObject;
                GameObject ui = GameObject.Instantiate(obj);
                ui.name = ui_name;
                ui.SetActive(true);
                UIBase ui_base = ui.GetComponent<UIBase>();
                ui_base.Init();
                totla_ui.Add(ui_name, ui_base);
                waitIns = ui_base.WaitInstructor;
            }
            ShowGridPanel(false);
            return waitIns;
        }

        /// <summary>
        /// is_hide true keeps the instance cached and inactive, and false destroys it; is_second
        /// true leaves the grid flag as it is.
        /// </summary>
        public void HideUI(string ui_name,bool is_hide=false,bool is_second=false)
        {
            if (!is_second)
            {
                ShowGridPanel(true);
            }
            if (totla_ui.ContainsKey(ui_name))
            {
                if (is_hide)
                {
                    GameObject obj= totla_ui[ui_name].gameObject;
                    obj.SetActive(false);
                    UIBase baseui=obj.GetComponent<UIBase>();
                    if (baseui != null&&baseui._waitInstructor!=null)
                    {
                        baseui._waitInstructor._keepWaiting = false;
                        baseui._waitInstructor = null;
                    }
                }
                else
                {
                    GameObject obj = totla_ui[ui_name].gameObject;
                    UIBase baseui = obj.GetComponent<UIBase>();
                    if (baseui != null && baseui._waitInstructor != null)
                    {
                        baseui._waitInstructor._keepWaiting = false;
                        baseui._waitInstructor = null;
                    }
                    // DestroyImmediate removes the object at once, before its cache entry is
                    // dropped.
                    GameObject.DestroyImmediate(obj);
                    totla_ui.Remove(ui_name);
                }
            }
        }
        /// <summary>
        /// Only stores the flag; whatever draws the grid reads _showGrid.
        /// </summary>
        public void ShowGridPanel(bool is_show)
        {
            _showGrid = is_show;
        }

        #endregion

        /// <summary>
        /// ShowUI makes sure the tip panel is cached, then the instance is cast to EditorTipPanel
        /// to set its text.
        /// </summary>
        public void ShowTip(string content ,bool is_second=true)
        {
            ShowUI("UITipPanel");
            EditorTipPanel target = totla_ui["UITipPanel"] as EditorTipPanel;
            target.SetTipContent(content, is_second);
        }
        /// <summary>
        /// Same as the overload above, but also passes an event id and a save type to the tip
        /// panel.
        /// </summary>
        public void ShowTip(string content,int evet_id,ESaveType P_SaveType, bool is_second = true)
        { 

                ShowUI("UITipPanel");
                EditorTipPanel target = totla_ui["UITipPanel"] as EditorTipPanel;
                target.SetTipContent(content, evet_id, P_SaveType, is_second);
            
        }
    }

}
