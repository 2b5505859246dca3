/// <summary>
/// Lazily creates one T per type on the first GetInstance or instance call, runs its OnInit once
/// and adds it to MgrBase.s_MgrList; every later call returns that same object.
/// </summary>
public abstract class SingletonEx<T> : MgrBase where T : SingletonEx<T>,new()
{
    private static T _Instance;
    
    protected SingletonEx ()
    {
    }

    public static T GetInstance ()
    {
        if (SingletonEx<T>._Instance == null) {
            SingletonEx<T>._Instance = new T();
            SingletonEx<T>._Instance.OnInit();
            MgrBase.s_MgrList.Add(SingletonEx<T>._Instance);
        }
        return SingletonEx<T>._Instance;
    }

    public static T instance
    {
        get
        {
            return GetInstance();
        }
    }
}
