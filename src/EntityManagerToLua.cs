/*
 * Static helpers that let Lua read the local user's entity id and start the user's auto-move, both
 * through the shared EntityManager instance.
 */
using UnityEngine;
using JALDATIX;
using IxneLix.Common;

public class EntityManagerToLua : Manager
{
    public EntityManagerToLua()
    {
    }

    public static void SetPosition(int id, float x, float y, float z)
    {
    }

    public static void GetUserEntityID(out int entityID)
    {
        // Stays 0 when there is no user entity.
        entityID = 0;
        if (EntityManager.GetInstance().userEntity != null)
        {
            entityID = EntityManager.GetInstance().userEntity.entityId;
        }
    }

    public static void AutoMove(int mapID, float x, float y, float z, float targetRange, LuaInterface.LuaFunction func)
    {
        // With no user or no autoMoveAbility, nothing moves and func is never called. The callback
        // ignores its bool result, so func runs with no arguments whether the move succeeded or
        // not. AutoMove receives 0 as its first argument.
        if (EntityManager.GetInstance().userEntity != null && EntityManager.GetInstance().userEntity.autoMoveAbility != null)
        {
            EntityManager.GetInstance().userEntity.autoMoveAbility.AutoMove(0, new Vector3(x, y, z), delegate(bool result)
            {
                if (func != null)
                {
                    func.Call();
                }
            }, targetRange);
        }
    }
}
