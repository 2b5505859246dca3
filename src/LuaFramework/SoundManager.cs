/*
 * The facade's sound manager (ManagerName.Sound). The game plays its sounds through AudioManager; nothing is
 * asked of this one.
 */
namespace LuaFramework
{
    public class SoundManager : Manager
    {
    }
}
