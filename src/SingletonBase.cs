/// <summary>
/// Lazily creates one T on the first GetInstance call; every later call returns that same object.
/// </summary>
public class SingletonBase<T> where T : class, new()
{
    private static T s_Instance;

    public static T GetInstance()
    {
        if (s_Instance == null)
            s_Instance = new T();
        return s_Instance;
    }
}
