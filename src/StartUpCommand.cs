/*
 * Registers the game's managers with the AppFacade singleton when the startup command executes,
 * each under its ManagerName key.
 */
using UnityEngine;
using LuaFramework;
using IxneLix.Common.Game;

/// <summary>
/// 开机
/// </summary>
public class StartUpCommand : ControllerCommand
{
    public StartUpCommand() : base()
    {
    }

    public override void Execute(IMessage message)
    {
        // Managers are added in exactly this order, from LuaManager first to SceneLoaderManager
        // last. The TimerManager is stored under "TimeManager", and NetManagertoLua and
        // EntityManagerToLua use keys equal to their class names.
        AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua);
        AppFacade.Instance.AddManager<PanelManager>(ManagerName.Panel);
        AppFacade.Instance.AddManager<ResourceManager>(ManagerName.Resource);
        AppFacade.Instance.AddManager<SoundManager>(ManagerName.Sound);
        AppFacade.Instance.AddManager<TimerManager>(ManagerName.Timer);
        AppFacade.Instance.AddManager<ObjectPoolManager>(ManagerName.ObjectPool);
        AppFacade.Instance.AddManager<GameConfigManager>(ManagerName.GameConfig);
        AppFacade.Instance.AddManager<EntityManagerToLua>(ManagerName.EntityManager);
        AppFacade.Instance.AddManager<LocalDatabaseManager>(ManagerName.LocalDatabase);
        AppFacade.Instance.AddManager<NetManagertoLua>(ManagerName.NetManager);
        AppFacade.Instance.AddManager<GameManager>(ManagerName.Game);
        AppFacade.Instance.AddManager<TutorialManager>(ManagerName.TutorialManager);
        AppFacade.Instance.AddManager<BuildingManager>(ManagerName.BuildingManager);
        AppFacade.Instance.AddManager<CharacterManager>(ManagerName.CharacterManager);
        AppFacade.Instance.AddManager<SceneLoaderManager>(ManagerName.SceneLoaderManager);
    }
}
