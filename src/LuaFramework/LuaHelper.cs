namespace LuaFramework
{
    /// <summary>
    /// Hands Lua scripts (and C# callers) the managers they call, as the facade keeps them.
    /// </summary>
    public static class LuaHelper
    {
        public static PanelManager GetPanelManager()
        {
            return AppFacade.Instance.PanelResManager;
        }

        public static ResourceManager GetResManager()
        {
            return AppFacade.Instance.ResManager;
        }

        public static NetManagertoLua GetNetManager()
        {
            return AppFacade.Instance.NetManager;
        }

        public static BuildingManager GetBuildingManager()
        {
            return AppFacade.Instance.BuildingManager;
        }
    }
}
