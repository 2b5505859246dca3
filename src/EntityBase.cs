/*
 * Abstract base for scene entities that holds position, facing, walk speed, the model instance and
 * attached effects. It turns a network EntityData record into an EntityCreatData that subclasses
 * use to build or swap their model. BuildEntity(EntityData) fills the id, speed and an fsm id
 * taken from the template config, calls the abstract BuildEntity, and then applies direction and
 * position in that order. ChangeEntity(EntityData) merges only the fields present in the update.
 * Clear raises OnRemoveAction, resets the id to -1 and hands the model instance back to
 * ActorManager.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Resource;
using System;
using IxneLix.Common;

using UnityEngine.Events;
public abstract class EntityBase
{
    /// <summary>
    /// Keys returned by AttachedFxManager for effects this entity owns; RemoveAllAttachFx destroys
    /// exactly these.
    /// </summary>
    protected List<long> m_AttachFxIDList = new List<long>();
    protected CK_ActorInstance mInstance = null;
    protected Vector3 mPosition = Vector3.zero;
    /// <summary>
    /// Remaining seconds for the current turn, set by SetDirection in proportion to the turn angle;
    /// 0 means the turn is instant.
    /// </summary>
    protected float mChangeDirectionLeftSeconds = 0;

    /// <summary>
    /// Holds -1 after Clear, and the entityId setter logs an error whenever -1 is assigned through
    /// it.
    /// </summary>
    protected int m_EntityId;
    protected EntityData m_PBEntity = null;

    // 移动方向
    protected Vector3 m_Direction = Vector3.forward;
    // 方向
    protected Quaternion m_DirectionQuaternion = new Quaternion();

    // 走的速度
    protected float m_WalkSpeed = 4.5f;

    protected float mSpeedModifer = 1.0f;     // 速度修正值，外部使用
    /// <summary>
    /// Set by SetRotation so that a subclass update can apply m_DirectionQuaternion once;
    /// ItemEntity clears it after applying.
    /// </summary>
    protected bool m_isrotation = false;

    protected bool mIsOnmount = false;

    public abstract JALDATIX.EEntityType entityType
    {
        get;
    }

    /// <summary> 创建实体 </summary>
    public abstract bool BuildEntity(EntityCreatData c_data);

    /// <summary> 换装处理 </summary>
    public abstract bool ChangeEntity(EntityCreatData c_data);

    /// <summary> 实体Update </summary>
    public abstract void OnUpdate(float deltaTime);

    /// <summary> 设置位置 </summary>
    public abstract void SetPosition (Vector3 pos);

    /// <summary> 获取模型对象 </summary>
    public abstract CK_ActorInstance GetInstance ();


    /// <summary>
    /// Scratch vector reused by GetHeadPosition to avoid allocating; Vector3 is a struct, so
    /// callers receive a copy.
    /// </summary>
    private Vector3 m_TmpVec3 = Vector3.zero;

    public EntityData pbEntity
    {
        get
        {
            return this.m_PBEntity;
        }
    }

    /// <summary>
    /// 设置缓慢改变方向
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="turnSeconds"></param>
    public virtual bool SetDirection(Vector3 dir, float turnSeconds = 0.2f)
    {
        Vector3 tmpDir = dir;

        // Flattened to the horizontal plane before comparing, so vertical input never affects
        // facing; for example, (0,5,3) becomes (0,0,1).
        tmpDir.y = 0.0f;
        tmpDir.Normalize();

        // 已经是该方向了
        if (m_Direction == tmpDir || (Mathf.Abs(tmpDir.x) < 0.001f && Mathf.Abs(tmpDir.z) < 0.001f))
        {
            // Returns false with all state unchanged when the flat direction equals the current
            // one or is near zero, as a straight-up vector is once flattened.
            return false;
        }

        if (turnSeconds > 0.0f)
        {
            // The turn time scales with GetAngle divided by 180; for example, a result of 90 with
            // turnSeconds 0.2 gives 0.1 seconds, and 180 uses the full turnSeconds.
            mChangeDirectionLeftSeconds = turnSeconds * MathUtils.GetAngle(m_Direction, tmpDir) / 180.0f;
        }
        else
        {
            mChangeDirectionLeftSeconds = 0;
        }

        m_Direction = tmpDir;
        if (mChangeDirectionLeftSeconds > 0.0f)
        {
            // The target quaternion is refreshed only when there is turn time; an instant turn
            // updates m_Direction alone.
            m_DirectionQuaternion.SetLookRotation(m_Direction);
        }
        else
        {
            mChangeDirectionLeftSeconds = 0.0f;
        }

        return true;
    }

    public void SetRotation(Vector3 dir)
    {
        // Quaternion.Euler reads the components as degrees, and the flag makes a subclass apply
        // the result on its next update.
        m_DirectionQuaternion = Quaternion.Euler(dir);
        m_isrotation = true;
    }

    /// <summary>
    /// 设置方向角度
    /// </summary>
    /// <param name="angle"></param>
    public void SetDirection(float angle, float turnSeconds = 0.2f)
    {
        // The angle goes through MathUtils.RadianToVector3, then follows the same flattening and
        // turn rules as the vector overload.
        SetDirection(MathUtils.RadianToVector3(angle), turnSeconds);
    }

    /// <summary>
    /// 得到方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetDirection()
    {
        return m_Direction;
    }

    /// <summary> 获取实体所在位置 </summary>
    public Vector3 GetPosition ()
    {
        return mPosition;
    }

    public Vector3 GetHeadPosition()
    {
        if (mInstance != null)
        {
            Transform t = mInstance.GetBoneByIndex((int)IxneLix.Common.Config.EStickBone.head, false);
            if (t != null)
            {
                return t.position;
            }
        }

        // Without a model or head bone, the head is estimated 2 units above the position; for
        // example, (1,0,3) gives (1,2,3).
        m_TmpVec3.Set(mPosition.x, mPosition.y + 2.0f, mPosition.z);
        return m_TmpVec3;
    }
    /// <summary>
    /// 实体ID
    /// </summary>
    public int entityId
    {
        get { return this.m_EntityId; }
        set
        {
            if(value == -1)
            {
                // Logs the id being replaced when -1 is assigned through the property.
                Debug.LogError(">>>>>>>>>>>>>>>>>" + m_EntityId);
            }
            this.m_EntityId = value;
        }
    }


    public bool isOnmount
    {
        get { return this.mIsOnmount; }
        set { this.mIsOnmount = value; }
    }

    #region 协议数据重构实体

    public bool BuildEntity(EntityData pbEntity)
    {
        // Stored before the null check, so a null argument also clears the previous record.
        this.m_PBEntity = pbEntity;
        if(this.m_PBEntity == null)
        {
            return false;
        }

        this.entityId = pbEntity.entity_id;
        this.m_WalkSpeed = pbEntity.walk_speed;

        EntityCreatData data = new EntityCreatData();
        data.entity_type = pbEntity.entity_type;
        data.feature = pbEntity.feature;
        data.template_id = pbEntity.template_id;
        data.accessory = pbEntity.accessory;
        data.entity_id = pbEntity.entity_id;

		IxneLix.Common.Config.ConfPlayerTemplete playerTemplete = LuaFramework.Util.LoadConfigByID<IxneLix.Common.Config.ConfPlayerTemplete>(pbEntity.template_id);
        if(playerTemplete != null)
        {
            data.fsm_id = playerTemplete.fsm_id;
        }else
        {
            // Fixed fallback fsm id used when the template config is missing; ChangeEntity uses
            // the same constant.
            data.fsm_id = 413000001;
        }

        // The subclass builds the model before direction and position are applied, so SetPosition
        // can move the new instance.
        this.BuildEntity(data);

        Vector3 pos = pbEntity.position;
        SetDirection(pbEntity.angle, 0.2f);
        this.SetPosition(pos);

        return true;
    }

    public bool ChangeEntity(EntityData pbEntity)
    {
        if (pbEntity == null)
        {
            return false;
        }

        // A walk_speed below 0.0001, such as 0, means keep the current speed.
        if (pbEntity.walk_speed >= 0.0001f)
        {
            this.m_WalkSpeed = pbEntity.walk_speed;
        }

        EntityCreatData data = new EntityCreatData();

        // ET_None means the type was not sent, so data keeps its default.
        if (pbEntity.entity_type != JALDATIX.EEntityType.ET_None)
            data.entity_type = pbEntity.entity_type;

        data.feature = pbEntity.feature;

        if(pbEntity.template_id != 0)
        {
            if(this.m_PBEntity.template_id != pbEntity.template_id)
            {
                //change temlate id, change fsm info
                IxneLix.Common.Config.ConfPlayerTemplete playerTemplete = LuaFramework.Util.LoadConfigByID<IxneLix.Common.Config.ConfPlayerTemplete>(pbEntity.template_id);
                if (playerTemplete != null)
                {
                    data.fsm_id = playerTemplete.fsm_id;
                }
                else
                {
                    data.fsm_id = 413000001;
                }
                data.template_id = pbEntity.template_id;
            }
            else
            {
                data.template_id = pbEntity.template_id;
            }
        }
        data.accessory = pbEntity.accessory;
        data.entity_id = pbEntity.entity_id;

        // Replaced before the abstract ChangeEntity runs, so subclasses see the new record through
        // pbEntity.
        this.m_PBEntity = pbEntity;
        this.ChangeEntity(data);

        return true;
    }

    #endregion

    #region 属性

    /// <summary>
    /// 走路速度
    /// </summary>
    public float walkSpeed
    {
        // Returns the base speed times the modifier, for example 4.5 × 0.5 = 2.25; the setter
        // stores the unmodified base speed.
        get { return this.m_WalkSpeed * this.speedModifer; }
        set { this.m_WalkSpeed = value; }
    }
    public float speedModifer
    {
        get { return this.mSpeedModifer; }
        set { this.mSpeedModifer = value; }
    }
    public string Show_name
    {
        get { return this.m_Showname; }
    }
    public string Headicon
    {
        get { return this.m_Headicon; }
    }
    public int Vip
    {
        get { return this.m_Vip; }
    }
    public int Level
    {
        get { return this.m_Level; }
    }

    protected string m_Showname;
    protected string m_Headicon;
    protected int m_Vip;
    protected int m_Level;
    public void SetViewData(EntityShowData entityshowdata)
    {
        m_Showname = entityshowdata.m_name;
        m_Headicon = entityshowdata.m_Headicon;
        m_Vip = entityshowdata.m_Vip;
        m_Level = entityshowdata.m_Level;
    }
    #endregion

    #region 删除

    public event UnityAction OnRemoveAction;

    /// <summary>
    /// 删除
    /// </summary>
    public void OnRemove()
    {
        if (OnRemoveAction != null)
        {
            // Handlers run synchronously before the id and model are reset in Clear.
            OnRemoveAction();
        }
    }
    public delegate void ViewDataChangeDelegate(EntityShowData entityData);

    public virtual void Clear()
    {
        this.OnRemove();
        // Written to the field directly, so the setter's -1 error log does not fire here.
        this.m_EntityId = -1;
        this.m_PBEntity = null;
        if (mInstance != null)
        {
            ActorManager.GetInstance().RemoveInstance(mInstance);
            mInstance = null;
        }
    }
    #endregion

    #region 模型挂点编辑

    /// <summary>
    /// 获取bone名的挂点
    /// </summary>
    public virtual Transform GetBone(string boneName)
    {
        return null;
    }

    public virtual void Scale(float scale)
    {
        
    }
    /// <summary>
    /// 重新设置高度
    /// </summary>
    public virtual void ResetPosHeight()
    {
        // Re-applies the stored position through the subclass SetPosition so its height logic runs
        // again.
        this.SetPosition(this.mPosition);
    }

    /// <summary>
    /// 增加一个附身特效
    /// </summary>
    /// <param name="effectID"></param>
    /// <param name="manager_self"></param>
    public long AddAttachFx(int effectID, bool manager_self = true)
    {
        // Registered under this entity's id; with manager_self false, the caller keeps the key and
        // neither removal method below will touch that effect.
        long key = AttachedFxManager.GetInstance().AddAttachFxByEffectID(effectID, entityId);
        if (manager_self)
        {
            m_AttachFxIDList.Add(key);
        }
        return key;
    }

    /// <summary>
    /// 删除一个附身特效
    /// </summary>
    /// <param name="attachFxID"></param>
    public void RemoveAttachFx(long attachFxID)
    {
        // Ids this entity does not own are ignored, so effects added with manager_self false are
        // not destroyed here.
        if (!m_AttachFxIDList.Contains(attachFxID))
        {
            return;
        }
        AttachedFxManager.GetInstance().DestoryAttachedFx(attachFxID);
        m_AttachFxIDList.Remove(attachFxID);
    }

    /// <summary>
    /// 删除挂点为该实体的外挂特效
    /// </summary>
    public void RemoveAllAttachFx()
    {
        for (int i = 0; i < m_AttachFxIDList.Count; i++)
        {
            AttachedFxManager.GetInstance().DestoryAttachedFx(m_AttachFxIDList[i]);
        }
        m_AttachFxIDList.Clear();
    }

    /// <summary>
    /// 附加下级
    /// </summary>
    public virtual void AttachedFx(AttachedFX attachedFx, EAttachMode attachMode, IxneLix.Common.Config.EStickBone bone, Vector3 offset)
    {
        if (attachedFx == null || attachedFx.particleTran == null)
        {
            return;
        }
        Attach(attachedFx.particleTran, attachMode, bone, offset);
    }
    /// <summary>
    /// 附接到指定骨头挂点
    /// </summary>
    public virtual void Attach(Transform attachTran, EAttachMode attachMode, IxneLix.Common.Config.EStickBone bone, Vector3 offset)
    {
        if (attachTran == null || mInstance == null)
        {
            return;
        }

        // Spawn only places the object at the offset. UserBone and AttachWeapon attach it to the
        // bone through AttachingSth. Follow and BoneUnFollow make the identical
        // MoveObjectToPosition call. AttachWeapon accepts only the two weapon bones, and any other
        // bone just logs a warning. Unlisted modes do nothing.
        switch (attachMode)
        {
            case EAttachMode.Spawn:
                mInstance.MoveObjectToPosition(attachTran, offset);
                break;
            case EAttachMode.UserBone:
                mInstance.AttachingSth(attachTran, (int)bone, true, offset);
                break;
            //! 跟随骨骼运动
            case EAttachMode.Follow:
                mInstance.MoveObjectToPosition((int)bone, attachTran, offset, false);
                break;
            //! 粗暴的Attach,把特效放到bone骨骼上面
            case EAttachMode.AttachWeapon:
                if (bone == IxneLix.Common.Config.EStickBone.fx_WeaponL01 || bone == IxneLix.Common.Config.EStickBone.fx_WeaponR01)
                {
                    mInstance.AttachingSth(attachTran, (int)bone, true, offset);
                }
                else
                {
                    Debug.LogWarning("武器挂点配置错误:bone" + bone.ToString());
                }
                break;
			case EAttachMode.BoneUnFollow:
				mInstance.MoveObjectToPosition((int)bone, attachTran, offset, false);
				break;
            default:
                break;
        }
    }

    #endregion
}
