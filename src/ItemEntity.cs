/*
 * Item entity whose model is created or swapped through ActorInstanceUtils and named after the
 * entity id. It keeps the model at the stored position and applies a pending rotation once per
 * SetRotation. Its animation helpers play a clip with optional crossfade and report whether the
 * clip has finished.
 */
using UnityEngine;
using IxneLix.Common.Resource;
using IxneLix.Common;

/// <summary>
/// Item 是Item实例的壳
/// </summary>
/// 
public class ItemEntity : EntityBase
{

    public ItemEntity():base()
    {
    }

    #region 几个接口

    public override JALDATIX.EEntityType entityType
    {
        get
        {
            return JALDATIX.EEntityType.ET_Item;
        }
    }
    public override CK_ActorInstance GetInstance()
    {
        return mInstance;
    }

    #endregion

    public override void OnUpdate (float deltaTime)
    {
        if(m_isrotation)
        {
            m_isrotation = false;
            // Applies the rotation set by SetRotation once on the next update, then clears the
            // flag.
            mInstance.transform.rotation = m_DirectionQuaternion;           
        }
    }

    public override void SetPosition (Vector3 pos)
    {
        this.mPosition = pos;
        if (mInstance != null)
        {
            this.mInstance.SetPostion(this.mPosition);
        }
    }

    public override bool BuildEntity(EntityCreatData c_data)
    {
        mInstance = ActorInstanceUtils.CreateItemInstance(c_data);
        this.mInstance.name = this.entityId.ToString();

        return true;
    }

    public override bool ChangeEntity(EntityCreatData c_data)
    {
        mInstance = ActorInstanceUtils.ChangeItemInstance(c_data);
        this.mInstance.name = this.entityId.ToString();
        return true;
    }

    /// <summary> 播放动作，包含混合动作, Item只处理动画 </summary>
    public void PlayAnimation (string aniName, float crossFadeTime = 0.2f, float speed = 1.0f)
    {
        if (mInstance == null)
            return;

        // A positive crossfade requests blending, while 0 or less plays without it.
        bool bOverride = crossFadeTime > 0;
        mInstance.PlayAnim (aniName, bOverride, speed, crossFadeTime);
    }

    /// <summary> 获取动画长度，未混合播放按播放剩余时间计算 </summary>
    public float GetAnimationLength ()
    {
        return mInstance.GetAnimationLength ();
    }

    /// <summary> 动作是否播放完成 </summary>
    public bool IsPlayOver ()
    {
        if (mInstance == null)
        {
            // No model counts as finished, so anything waiting on this check is not held up.
            return true;
        }

        return mInstance.IsPlayOver ();
    }

}
