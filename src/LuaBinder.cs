/*
 * Registers with a LuaState every C# class that has a wrap, each in the Lua module of its namespace
 * (LuaFramework.PanelManager, DG.Tweening.Core.ABSSequentiable, ...).
 */
using LuaInterface;

public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        NetManagertoLuaWrap.Register(L);
        EntityManagerToLuaWrap.Register(L);
        BuildingManagerWrap.Register(L);
        L.BeginModule("LuaFramework");
        LuaFramework_LuaHelperWrap.Register(L);
        LuaFramework_PanelManagerWrap.Register(L);
        LuaFramework_ResourceManagerWrap.Register(L);
        LuaFramework_PlayerDataProxyWrap.Register(L);
        LuaFramework_UtilWrap.Register(L);
        L.EndModule();
        L.BeginModule("DG");
        L.BeginModule("Tweening");
        L.BeginModule("Core");
        DG_Tweening_Core_ABSSequentiableWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
    }
}
