using System.Collections.Generic;

/// <summary>
/// Base of the SingletonEx managers: every created manager is kept in s_MgrList.
/// </summary>
public abstract class MgrBase
{
    public static List<MgrBase> s_MgrList = new List<MgrBase>();

    public virtual void OnInit()
    {
    }
}
