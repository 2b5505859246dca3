/*
 * Base behaviour of managers and views: the facade's managers, reached through AppFacade.Instance.
 */
using UnityEngine;

/// <summary>
/// Each property reads AppFacade.Instance on every access and keeps no copy. A subclass therefore
/// gets whatever manager the facade holds at that moment, and the facade must be set up before any
/// property is read.
/// </summary>
public class Base : MonoBehaviour
{

    public LuaFramework.LuaManager LuaManager { get { return AppFacade.Instance.LuaManager; } }
    public LuaFramework.ResourceManager ResManager { get { return AppFacade.Instance.ResManager; } }
    public LuaFramework.PanelManager PanelResManager { get { return AppFacade.Instance.PanelResManager; } }
    public LuaFramework.SoundManager SoundManager { get { return AppFacade.Instance.SoundManager; } }
    /// <summary>
    /// The network, building and character managers are types outside the LuaFramework namespace.
    /// All the other managers here are LuaFramework types.
    /// </summary>
    public NetManagertoLua NetManager { get { return AppFacade.Instance.NetManager; } }
    public LuaFramework.GameConfigManager gameConfigManager { get { return AppFacade.Instance.gameConfigManager; } }
    public LuaFramework.TimerManager TimerManager { get { return AppFacade.Instance.TimerManager; } }
    public LuaFramework.ThreadManager ThreadManager { get { return AppFacade.Instance.ThreadManager; } }
    public LuaFramework.ObjectPoolManager ObjPoolManager { get { return AppFacade.Instance.ObjPoolManager; } }
    public BuildingManager BuildingManager { get { return AppFacade.Instance.BuildingManager; } }
    public CharacterManager CharacterManager { get { return AppFacade.Instance.CharacterManager; } }
    public LuaFramework.SceneLoaderManager SceneLoaderManager { get { return AppFacade.Instance.SceneLoaderManager; } }
    public LuaFramework.GameManager GameManager { get { return AppFacade.Instance.GameManager; } }
}
