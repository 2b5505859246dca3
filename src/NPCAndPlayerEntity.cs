/*
 * NPC and player entities built on CharacterEntity. Each build or change first runs the base
 * version and stops if it fails, then replaces mInstance with a model from ActorInstanceUtils and
 * names it after the entity id. The players distinguish the local user by name on build, and NPCs
 * create a fresh instance even on change.
 */
using UnityEngine;
using JALDATIX;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using LuaFramework;
using IxneLix.Common;
using IxneLix;

public class NPCEntity : CharacterEntity
{
    public NPCEntity()
    {
    }

    public override EEntityType entityType
    {
        get
        {
            return EEntityType.ET_NPC;
        }
    }


    public override bool BuildEntity(EntityCreatData c_data)
    {
        bool ret = base.BuildEntity(c_data);
        if (!ret)
        {
            return false;
        }

        this.mInstance = ActorInstanceUtils.CreateNPCInstance(c_data);
        this.mInstance.name = this.entityId.ToString();

        return true;
    }

    public override bool ChangeEntity(EntityCreatData c_data)
    {
        bool ret = base.ChangeEntity(c_data);
        if (!ret)
        {
            return false;
        }

        // The NPC change path calls CreateNPCInstance again rather than a change-specific helper.
        this.mInstance = ActorInstanceUtils.CreateNPCInstance(c_data);
        this.mInstance.name = this.entityId.ToString();
        return true;
    }
}


public class PlayerEntity : CharacterEntity
{
    public PlayerEntity() : base()
    {
    }

    /// <summary>
    /// 实体类型
    /// </summary>
    public override EEntityType entityType
    {
        get
        {
            return EEntityType.ET_Player;
        }
    }

    /// <summary>
    /// 重构实体
    /// </summary>
    /// <param name="c_data"></param>
    public override bool BuildEntity(EntityCreatData c_data)
    {
        bool ret = base.BuildEntity(c_data);
        if(!ret)
        {
            return false;
        }

        this.mInstance = ActorInstanceUtils.CreatePlayerInstance(c_data);

        // On build, the local user's model gets a "USER:" prefix, while ChangeEntity below names
        // every player by the bare id.
        if (c_data.entity_type == EEntityType.ET_User)
        {
            this.mInstance.name = "USER:" + this.entityId.ToString();
        }
        else 
        {
            this.mInstance.name = this.entityId.ToString();
        }

        return true;
    }

    public override bool ChangeEntity(EntityCreatData c_data)
    {
        bool ret = base.ChangeEntity(c_data);
        if (!ret)
        {
            return false;
        }

        // Unlike the build path, this swaps the existing player model through
        // ChangePlayerInstance.
        this.mInstance = ActorInstanceUtils.ChangePlayerInstance(c_data);

        this.mInstance.name = this.entityId.ToString();
        return true;
    }
}
