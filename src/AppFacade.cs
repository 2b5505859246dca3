/*
 * Lazily creates the single facade, whose framework setup registers StartUpCommand under the name
 * StartUp.
 */
using UnityEngine;

/// <summary>
/// Facade  全局唯一
/// </summary>
public class AppFacade : Facade
{
    private static AppFacade _instance;

    public AppFacade()
        : base() { }

    public static AppFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    protected override void InitFramework()
    {
        base.InitFramework();
        RegisterCommand("StartUp", typeof(StartUpCommand));
    }

    /// <summary>
    /// 启动本应用
    /// </summary>
    public void StartUp()
    {
        SendMessageCommand("StartUp");
        // The command is unregistered right after it runs, so a later StartUp call finds no
        // StartUp command.
        RemoveMultiCommand("StartUp");
    }
}
