namespace LuaFramework
{
    public static class LuaHelper
    {
        public static NetManagertoLua GetNetManager()
        {
            return AppFacade.Instance.NetManager;
        }
    }
}
