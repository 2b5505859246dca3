/*
 * Keeps every world entity in one list, where index 0 is reserved for the local user and all other
 * entities follow in insertion order. Protobuf entity info is copied into EntityData. AddEntity
 * then either updates an entity that already has that id, or creates one by type, places it in the
 * list and builds it. Removal, per-frame update, height reset and lookups all scan this list and
 * skip null slots. The constructor also registers GetEntityHeadPos as the handler UIEntityPos uses
 * to find head positions.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common;

public class EntityManager : SingletonBase<EntityManager>
{
    /// <summary>
    /// Slot 0 holds the user or null, and the other slots hold every other entity.
    /// </summary>
    private List<EntityBase> mEntities    = new List<EntityBase>();
    public UserEntity userEntity
    {
        get
        {
            if (mEntities == null || mEntities.Count < 1 || mEntities[0] == null)
            {
                return null;
            }
            return mEntities[0] as UserEntity;
        }
    }

    public EntityManager()
    {
        // The null placeholder makes slot 0 exist before any user arrives, so other entities start
        // at index 1.
        mEntities.Add(null);
        UIEntityPos.s_GetEntityHeadPosHandler = GetEntityHeadPos;
    }

    public Vector3 GetEntityHeadPos(int entity_id)
    {
        EntityBase entity = GetEntity(entity_id);
        // Unknown or non-positive ids give Vector3.zero rather than null.
        return entity != null ? entity.GetHeadPosition() : Vector3.zero;
    }

    public EntityBase LuaAddEntity(EntityData entitydata)
    {
        if (entitydata == null)
        {
            return null;
        }
        return null;
    }

    public EntityBase AddEntity(JALDATIX.PBEntityInfo pbEntity)
    {
        if (pbEntity == null)
        {
            return null;
        }

        var entityData = new EntityData();
        entityData.entity_id = (int)pbEntity.entity_id;
        entityData.angle = pbEntity.angle;
        entityData.walk_speed = pbEntity.speed;
        entityData.template_id = (int)pbEntity.sheet_id;
        // Without a position, the EntityData keeps its own default position.
        if (pbEntity.position != null)
        {
            entityData.position = new Vector3(pbEntity.position.x, pbEntity.position.y, pbEntity.position.z);
        }
        entityData.entity_type = pbEntity.entity_type;
        entityData.feature = pbEntity.feature;
        entityData.accessory = pbEntity.accessory;

        return AddEntity(entityData);
    }
    public EntityBase AddEntity(EntityData pbEntity)
    {
        if (pbEntity == null)
        {
            return null;
        }

        // The id lookup comes first, so a repeated id updates the existing entity and never adds a
        // second copy.
        var entity = GetEntity(pbEntity.entity_id);
        if (entity != null)
        {
            return ChanageEntity(entity, pbEntity);
        }

        entity = CreateEntity(pbEntity.entity_type);
        if (entity == null)
        {
            return null;
        }
        // A new user replaces slot 0 after the old user is cleared, while every other type is
        // appended to the end.
        if (pbEntity.entity_type == JALDATIX.EEntityType.ET_User)
        {
            if (userEntity != null)
            {
                userEntity.Clear();
            }
            if (mEntities.Count < 1)
            {
                mEntities.Add(entity);
            }
            else
            {
                mEntities[0] = entity;
            }
        }
        else
        {
            mEntities.Add(entity);
        }

        // BuildEntity runs only after the entity is already in the list, and a false result
        // returns null to the caller.
        bool bsuccess = entity.BuildEntity(pbEntity);
        if (!bsuccess)
        {
            return null;
        }
        return entity;
    }
    private EntityBase ChanageEntity(EntityBase entity, EntityData pbEntity)
    {
        var suc = entity.ChangeEntity(pbEntity);
        if (!suc)
        {
            return null;
        }
        return entity;
    }

    public void RemoveEntity(int entityId)
    {
        for (int i = mEntities.Count - 1; i >= 0; --i)
        {
            var entity = mEntities[i];
            if(entity == null) { continue; }
            if (entity.entityId == entityId)
            {
                entity.Clear();
                // slot 0 stays the user's slot
                if (i == 0)
                    mEntities[0] = null;
                else
                    mEntities.RemoveAt(i);
                break;
            }
        }
    }
    public void RemoveAllEntityNoUser()
    {
        // The loop stops at index 1 so the user slot survives, and null slots are skipped and stay
        // in the list.
        for (int i = mEntities.Count - 1; i >= 1; --i)
        {
            var entity = mEntities[i];
            if(entity == null) { continue; }
            entity.Clear();
            mEntities.RemoveAt(i);
        }
    }

    public void UpdateAllEntity(float deltaTime)
    {
        for (int i = 0; i < mEntities.Count; ++i)
        {
            var entity = mEntities[i];
            if(entity == null) { continue; }
            entity.OnUpdate(deltaTime);
        }
    }

    public bool IsOnMount(int entityId)
    {
        var entity = GetEntity(entityId);
        if (entity != null)
        {
            return entity.isOnmount;
        }
        return false;
    }
    public EntityBase GetEntity(int entityId)
    {
        // Ids of zero or below count as no entity and return without a scan.
        if (entityId <= 0)
        {
            return null;
        }

        for (int i = 0; i < mEntities.Count; ++i)
        {
            var entity = mEntities[i];
            if(entity == null) { continue; }
            if (entity.entityId == entityId)
            {
                return entity;
            }
        }
        return null;
    }

    protected static EntityBase CreateEntity(JALDATIX.EEntityType type)
    {
        switch (type)
        {
            case JALDATIX.EEntityType.ET_User: return new UserEntity();
            case JALDATIX.EEntityType.ET_Player: return new PlayerEntity();
            case JALDATIX.EEntityType.ET_NPC: return new NPCEntity();
            // Mounts are created as NPCEntity, the same class used for NPCs.
            case JALDATIX.EEntityType.ET_Mount: return new NPCEntity();
            case JALDATIX.EEntityType.ET_Item: return new ItemEntity();
            default: return null;
        }
    }


    public void ResetAllEntityHeight()
    {
        for (int i = 0; i < mEntities.Count; ++i)
        {
            if (mEntities[i] == null)
            {
                continue;
            }
            mEntities[i].ResetPosHeight();
        }
    }
    public EntityBase GetNearestEntity(float maxDis)
    {
        EntityBase nearestEntity = null;
        // Starting from maxDis means nothing farther than maxDis is returned. Height is ignored: a
        // user at (0, 5, 0) and an entity at (3, 0, 4) are 5 apart, so with maxDis 5 that entity
        // qualifies. Because the test is <=, a later entity at the same distance wins.
        float minDist = maxDis;
        Vector3 userPos = userEntity != null ? userEntity.GetPosition() : Vector3.zero;
        userPos.y = 0;
        // Starting at 1 skips the user slot, and without a user, distances are measured from the
        // origin.
        for (int i = 1; i < mEntities.Count; ++i)
        {
            var pos = mEntities[i].GetPosition();
            pos.y = 0;
            var dist = (userPos - pos).magnitude;
            if (dist <= minDist)
            {
                minDist = dist;
                nearestEntity = mEntities[i];
            }
        }
        return nearestEntity;
    }
    public EntityBase GetFarestEntity()
    {
        EntityBase farestEntity = null;
        // float.MinValue lets the first non-user entity always be taken. The strict > keeps the
        // earlier of two equally far entities, and null comes back only when no other entities
        // exist.
        float maxDist = float.MinValue;
        Vector3 userPos = userEntity != null ? userEntity.GetPosition() : Vector3.zero;
        userPos.y = 0;
        for (int i = 1; i < mEntities.Count; ++i)
        {
            var pos = mEntities[i].GetPosition();
            pos.y = 0;
            var dist = (userPos - pos).magnitude;
            if (dist > maxDist)
            {
                maxDist = dist;
                farestEntity = mEntities[i];
            }
        }
        return farestEntity;
    }

    public static EParticleType GetParticleTypeByEntity(EntityBase entity)
    {
        return EParticleType.Unknown;
    }
}
