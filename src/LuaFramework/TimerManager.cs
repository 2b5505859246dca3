/*
 * The facade's timer manager (ManagerName.Timer, "TimeManager"). Nothing in the C# code asks anything of it;
 * timers from Lua go through NetManagertoLua's vp_Timer calls.
 */
namespace LuaFramework
{
    public class TimerManager : Manager
    {
    }
}
