/*
 * The facade's thread manager (ManagerName.Thread). Nothing is asked of it.
 */
namespace LuaFramework
{
    public class ThreadManager : Manager
    {
    }
}
