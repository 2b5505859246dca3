/*
 * Links a LuaBehaviour to a named Lua module. Init stores the parent and panel indices and calls
 * the module's Create, and OnDestroy calls the module's OnDestroy with the same indices before
 * clearing clicks, panel, objects and memory.
 */
namespace LuaFramework
{
    public class ControlLuaBehaviour : LuaBehaviour
    {
        private string m_Name = string.Empty;
        private string m_Module = string.Empty;

        protected int m_ParentIndex = -1;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private void Awake()
        {
        }

        private void Start()
        {
        }
        private void OnDestroy()
        {
            if (!string.IsNullOrEmpty(m_Module))
                Util.CallMethod(m_Module, "OnDestroy", m_ParentIndex, m_PanelIndex);
            ClearClick();
            PanelClear();
            ClearObjs();
            Util.ClearMemory();
        }
        public void Init(int pid, int t_pid, int dataIndex, string module)
        {
            m_ParentIndex = pid;
            m_PanelIndex = t_pid;
            m_Module = module;
            if (!string.IsNullOrEmpty(module))
                Util.CallMethod(module, "Create", pid, m_PanelIndex, dataIndex);
        }
        /// <summary>
        /// Sets no module, so OnDestroy skips the Lua call.
        /// </summary>
        public void Init(int t_pid)
        {
            m_PanelIndex = t_pid;
        }
    }
}
