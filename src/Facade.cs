/*
 * Routes named command messages through the shared Controller and keeps a registry of manager
 * objects keyed by string. Commands are registered by name with a type, and SendMessageCommand
 * wraps the name and body in a Message for the controller to execute. Managers live in a static
 * dictionary, so every facade sees the same entries. AddManager<T> attaches new managers as
 * components on the scene object named GameManager. Each typed property fetches its manager by a
 * fixed key and keeps it in a field, and it repeats the lookup on each access while the manager is
 * still missing.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using IxneLix.Match3;

public class Facade
{
    /// <summary>
    /// Set once by InitFramework; every command method forwards to it.
    /// </summary>
    protected IController m_controller;

    protected Facade()
    {
        // InitFramework is virtual and called here, so a subclass override runs before the
        // subclass constructor body.
        InitFramework();
    }

    /// <summary>
    /// Static, so the scene lookup is shared by all facades and runs only while no object has been
    /// found.
    /// </summary>
    private static GameObject m_GameManager;

    /// <summary>
    /// Static and keyed by the name the caller passes, not by type; the same string must be used to
    /// add, get and remove a manager.
    /// </summary>
    static Dictionary<string, object> m_Managers = new Dictionary<string, object>();
    /// <summary>
    /// AppGameAppManager
    /// </summary>
    GameObject AppGameManager
    {
        get
        {
            // If no scene object named GameManager exists, the field stays null and Find runs
            // again on the next access.
            if (m_GameManager == null)
            {
                m_GameManager = GameObject.Find("GameManager");
            }

            return m_GameManager;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void InitFramework()
    {
        // Keeps a second call from replacing the controller that is already set.
        if (m_controller != null)
            return;

        m_controller = Controller.Instance;
    }

    /// <summary>
    /// 注册Command
    /// </summary>
    public virtual void RegisterCommand(string commandName, System.Type commandType)
    {
        m_controller.RegisterCommand(commandName, commandType);
    }

    /// <summary>
    /// 移除Command
    /// </summary>
    public virtual void RemoveCommand(string commandName)
    {
        m_controller.RemoveCommand(commandName);
    }

    /// <summary>
    /// 查看是否已经注册了Command
    /// </summary>
    public virtual bool HasCommand(string commandName)
    {
        return m_controller.HasCommand(commandName);
    }

    /// <summary>
    /// 一次注册多个Command
    /// </summary>
    public void RegisterMultiCommand(System.Type commandType, params string[] commandNames)
    {
        // Registers every name against the same command type, in order.
        int count = commandNames.Length;
        for (int i = 0; i < count; ++i)
        {
            RegisterCommand(commandNames[i], commandType);
        }
    }

    /// <summary>
    /// 一次移除多个Command
    /// </summary>
    public void RemoveMultiCommand(params string[] commandName)
    {
        // Each name goes through the virtual RemoveCommand, so an override applies to every entry.
        int count = commandName.Length;
        for (int i = 0; i < count; ++i)
        {
            RemoveCommand(commandName[i]);
        }
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    public void SendMessageCommand(string message, object body = null)
    {
        // The message's type string is left null.
        m_controller.ExecuteCommand(new Message(message, body));
    }

    /// <summary>
    /// 添加一个管理器
    /// </summary>
    /// <param name="typeName">Type name.</param>
    /// <param name="obj">Object.</param>
    public void AddManager(string typeName, object obj)
    {
        // The first object registered under a name wins; later adds with the same name are ignored
        // and do not replace it.
        if (!m_Managers.ContainsKey(typeName))
        {
            m_Managers.Add(typeName, obj);
        }
    }
    /// <summary>
    /// 添加一个管理器
    /// </summary>
    /// <param name="typeName">Type name.</param>
    public T AddManager<T>(string typeName) where T : Component
    {
        object result = null;
        // TryGetValue leaves result null for a missing name, which falls through to creating the
        // component.
        m_Managers.TryGetValue(typeName, out result);

        // An existing entry is returned without adding a component; the cast throws
        // InvalidCastException if that entry is not a T.
        if (result != null)
        {
            return (T)result;
        }

        // Adds the component to the GameManager object, so the manager lives on that object.
        Component c = AppGameManager.AddComponent<T>();

        // Registered under the given name, so a second call with the same name returns this
        // component.
        m_Managers.Add(typeName, c);

        return (T)c;
    }

    /// <summary>
    /// 获取一个管理器
    /// </summary>
    /// <param name="typeName">Type name.</param>
    public T GetManager<T>(string typeName) where T : class
    {
        // A missing name yields null and does not throw; a present entry of another type makes the
        // cast throw.
        if (!m_Managers.ContainsKey(typeName))
        {
            return null;
        }

        object manager = null;
        m_Managers.TryGetValue(typeName, out manager);

        return (T)manager;
    }

    /// <summary>
    /// 移除一个管理器
    /// </summary>
    /// <param name="typeName">Type name.</param>
    public void RemoveManager(string typeName)
    {
        if (!m_Managers.ContainsKey(typeName))
        {
            return;
        }

        object obj = null;
        m_Managers.TryGetValue(typeName, out obj);

        // Only MonoBehaviour subclasses are destroyed, and Unity defers that to the end of the
        // frame; other objects are just dropped from the registry.
        System.Type type = obj.GetType();
        if (type.IsSubclassOf(typeof(MonoBehaviour)))
        {
            MonoBehaviour.Destroy((Component)obj);
        }

        m_Managers.Remove(typeName);
    }

    private LuaFramework.LuaManager m_LuaMgr;
    /// <summary>
    /// 返回Lua管理器
    /// </summary>
    public LuaFramework.LuaManager LuaManager
    {
        get
        {
            // Only a non-null result is kept, so the lookup repeats on every access until a
            // LuaManager is registered; the same holds for each property below.
            if (m_LuaMgr == null) { m_LuaMgr = GetManager<LuaFramework.LuaManager>("LuaManager"); }
            return m_LuaMgr;
        }
    }

    private LuaFramework.ResourceManager m_ResMgr;
    /// <summary>
    /// 返回资源管理器
    /// </summary>
    public LuaFramework.ResourceManager ResManager
    {
        get
        {
            if (m_ResMgr == null) { m_ResMgr = GetManager<LuaFramework.ResourceManager>("ResourceManager"); }
            return m_ResMgr;
        }
    }

    private LuaFramework.PanelManager m_PanelMgr;
    /// <summary>
    /// 返回面板管理器
    /// </summary>
    public LuaFramework.PanelManager PanelResManager
    {
        get
        {
            if (m_PanelMgr == null) { m_PanelMgr = GetManager<LuaFramework.PanelManager>("PanelManager"); }
            return m_PanelMgr;
        }
    }

    private LuaFramework.SoundManager m_SoundMgr;
    /// <summary>
    /// 声音管理器
    /// </summary>
    public LuaFramework.SoundManager SoundManager
    {
        get
        {
            if (m_SoundMgr == null) { m_SoundMgr = GetManager<LuaFramework.SoundManager>("SoundManager"); }
            return m_SoundMgr;
        }
    }

    private NetManagertoLua m_netmanager;
    /// <summary>
    /// 网络消息管理器
    /// </summary>
    public NetManagertoLua NetManager
    {
        get
        {
            if (m_netmanager == null) { m_netmanager = GetManager<NetManagertoLua>("NetManagertoLua"); }
            return m_netmanager;
        }
    }

    private LuaFramework.GameConfigManager m_GameConfigMgr;
    public LuaFramework.GameConfigManager gameConfigManager
    {
        get
        {
            if (m_GameConfigMgr == null)
            {
                m_GameConfigMgr = this.GetManager<LuaFramework.GameConfigManager>("GameConfigManager");
            }
            return m_GameConfigMgr;
        }
    }

    private EntityManagerToLua m_EntityManagerMgr;
    public EntityManagerToLua entityManager
    {
        get
        {
            if (m_EntityManagerMgr == null)
            {
                m_EntityManagerMgr = this.GetManager<EntityManagerToLua>("EntityManagerToLua");
            }
            return m_EntityManagerMgr;
        }
    }

    private LocalDatabaseManager m_LocalDatabaseMgr;
    public LocalDatabaseManager localDatabaseManager
    {
        get
        {
            if (m_LocalDatabaseMgr == null)
            {
                m_LocalDatabaseMgr = this.GetManager<LocalDatabaseManager>("LocalDatabaseManager");
            }
            return m_LocalDatabaseMgr;
        }
    }

    private LuaFramework.TimerManager m_TimerMgr;
    /// <summary>
    /// 定时器管理器
    /// </summary>
    public LuaFramework.TimerManager TimerManager
    {
        get
        {
            // The key here is TimeManager, so the timer manager must be registered under that
            // exact string.
            if (m_TimerMgr == null) { m_TimerMgr = GetManager<LuaFramework.TimerManager>("TimeManager"); }
            return m_TimerMgr;
        }
    }

    private LuaFramework.ThreadManager m_ThreadMgr;
    /// <summary>
    /// 线程管理器
    /// </summary>
    public LuaFramework.ThreadManager ThreadManager
    {
        get
        {
            if (m_ThreadMgr == null) { m_ThreadMgr = GetManager<LuaFramework.ThreadManager>("ThreadManager"); }
            return m_ThreadMgr;
        }
    }

    private LuaFramework.ObjectPoolManager m_ObjectPoolMgr;
    /// <summary>
    /// 对象池管理器
    /// </summary>
    public LuaFramework.ObjectPoolManager ObjPoolManager
    {
        get
        {
            if (m_ObjectPoolMgr == null) { m_ObjectPoolMgr = GetManager<LuaFramework.ObjectPoolManager>("ObjectPoolManager"); }
            return m_ObjectPoolMgr;
        }
    }

    private BuildingManager m_buildingMgr;
    /// <summary>
    /// 建筑管理器
    /// </summary>
    public BuildingManager BuildingManager
    {
        get
        {
            if (m_buildingMgr == null) { m_buildingMgr = GetManager<BuildingManager>("BuildingManager"); }
            return m_buildingMgr;
        }
    }


    private IxneLix.Common.Game.TutorialManager m_TutorialManager;
    /// <summary>
    /// 新手引导管理器
    /// </summary>
    public IxneLix.Common.Game.TutorialManager TutorialManager
    {
        get
        {
            if (m_TutorialManager == null) { m_TutorialManager = GetManager<IxneLix.Common.Game.TutorialManager>("TutorialManager"); }
            return m_TutorialManager;
        }
    }

    private CharacterManager m_characterManager;
    /// <summary>
    /// 角色管理器
    /// </summary>
    public CharacterManager CharacterManager
    {
        get
        {
            if (m_characterManager == null) { m_characterManager = GetManager<CharacterManager>("CharacterManager"); }
            return m_characterManager;
        }
    }

    private LuaFramework.SceneLoaderManager m_SceneLoaderManager;
    /// <summary>
    /// 返回场景组件管理器
    /// </summary>
    public LuaFramework.SceneLoaderManager SceneLoaderManager
    {
        get
        {
            if (m_SceneLoaderManager == null)
            {
                m_SceneLoaderManager = GetManager<LuaFramework.SceneLoaderManager>("SceneLoaderManager");
            }
            return m_SceneLoaderManager;
        }
    }

    /// <summary>
    /// Looks up the registry entry named GameManager, not the scene object that AppGameManager
    /// finds.
    /// </summary>
    private LuaFramework.GameManager m_GameManagerInst;
    /// <summary>
    /// 返回GameManager脚本组件
    /// </summary>
    public LuaFramework.GameManager GameManager
    {
        get
        {
            if (m_GameManagerInst == null)
            {
                m_GameManagerInst = GetManager<LuaFramework.GameManager>("GameManager");
            }
            return m_GameManagerInst;
        }
    }
}
