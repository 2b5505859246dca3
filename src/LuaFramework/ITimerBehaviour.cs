/*
 * Defines a single TimerUpdate call for objects driven by a timer.
 */
namespace LuaFramework
{
    public interface ITimerBehaviour
    {
        void TimerUpdate();
    }
}
