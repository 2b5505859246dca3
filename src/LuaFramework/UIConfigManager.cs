/*
 * The UI rules (ConfUIInfo, config document "ui_config"): canvas count, how often unused panels are checked, and the
 * per-panel and per-function rules that PanelCoreManager applies.
 */
using IxneLix.Common.Config;

namespace LuaFramework
{
    public enum UIFuncType
    {
        Default = 0,
        Warn = 1,
    }

    public class UIConfigManager : SingletonBase<UIConfigManager>
    {
        private ConfUIInfo m_Info;

        private ConfUIInfo Info
        {
            get
            {
                // Cached after the first read. A missing document caches a default ConfUIInfo, so
                // it is not looked up again.
                if (m_Info == null)
                {
                    GameConfigManager configs = AppFacade.Instance.gameConfigManager;
                    // Before the facade has a config manager, a new default is returned each time
                    // without caching, so a later call can still load the document.
                    if (configs == null)
                        return new ConfUIInfo();
                    m_Info = configs.GetXmlByName<ConfUIInfo>("ui_config") ?? new ConfUIInfo();
                }
                return m_Info;
            }
        }

        public int canvas_count
        {
            get { return Info.canvas_count; }
        }

        public float inspection_frequency
        {
            get { return Info.inspection_frequency; }
        }

        public ConfUIPanelInfo GetPanelInfo(string panelName)
        {
            if (Info.panel_list == null || Info.panel_list.panel_info == null)
                return null;
            // The first panel whose name matches exactly, or null.
            return Info.panel_list.panel_info.Find(p => p.name == panelName);
        }

        public ConfUIFuncInfo GetFuncInfo(int funcType)
        {
            if (Info.func_list == null || Info.func_list.func_info == null)
                return null;
            // funcType is compared with func_type as an int; for example, (int)UIFuncType.Warn is
            // 1. The first match is returned, or null.
            return Info.func_list.func_info.Find(f => f.func_type == funcType);
        }
    }
}
