/*
 * One configured particle effect attached to an entity, placed in the scene, under a UI node or
 * under the main camera. Create loads the config and sets an absolute start time; Update, called
 * each frame by the owner, runs Build once that time has passed and keeps follow-type effects
 * tracking their entity. Build copies stick mode, bone, offset and delete delay from the config,
 * fetches a particle and places it by fx_type. IsEnd tells the owner when to discard it, and Reset
 * hands the particle back to ParticleManager's cache so the object can be reused by a later
 * Create.
 */
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using LuaFramework;

public class AttachedFX
{
    public long attachID;                                                  //附加的唯一ID

    protected ParticleInstance m_Particle;
    private ConfEffect mConf = null;

    public EAttachMode StickMode;                                         //站位方式
    public Vector3 Offset;                                                //偏移量
    public int StickBone;                                                 //挂载的骨骼


    /// <summary>
    /// Milliseconds; Reset multiplies by 0.001 before passing it to the particle cache. Build sets
    /// it from the config and a caller may overwrite it before Reset.
    /// </summary>
    public float delayDelete;
    public Transform particleTran {
        get
        {
            if (m_Particle == null)
            {
                return null;
            }
            return m_Particle.transform;
        }
    }
    /// <summary>
    /// An absolute Time.time value, not a duration.
    /// </summary>
    public float playDelay;
    private bool isStart;

    private int entityId;

    //重置挂点信息
    public void Reset()
    {
        if (m_Particle != null)
        {
            // The particle is cached after delayDelete milliseconds, for example 1500 gives 1.5
            // seconds.
            ParticleManager.GetInstance().AddCache(m_Particle, delayDelete*0.001f,true);
            m_Particle = null;
        }

        Offset = Vector3.zero;
        StickMode = EAttachMode.None;
        StickBone = 0;
        attachID = 0;
        playDelay = 0;
        isStart = false;
    }

    public void Create(int effectID,int entityId = 0)
    {
        // When the config is missing, mConf becomes null and playDelay keeps its old value, so the
        // next Update starts at once, Build does nothing and IsEnd then returns true, letting the
        // owner drop the effect.
        mConf = Util.LoadConfigByID<ConfEffect>(effectID);

        if (mConf == null)
        {
            return;
        }
        this.entityId = entityId;
        // Config delay is in milliseconds: with Time.time at 10 and a delay of 200 the effect
        // builds once Time.time passes 10.2.
        playDelay = Time.time + mConf.delay * 0.001f;
        isStart = false;
    }

    /// <summary>
    /// Before starting it never ends, so a delayed effect is kept; after starting it ends when its
    /// particle ends, or at once if Build produced no particle.
    /// </summary>
    public bool IsEnd()
    {
        if(isStart == false)
        {
            return false;
        }
        if (isStart == true && m_Particle != null)
        {
            return m_Particle.IsEnd();
        }
        return true;
    }
    
    public void Update()
    {
        // isStart is set before Build, so Build runs a single time even if it fails.
        if (isStart == false && Time.time > playDelay)
        {
            isStart = true;
            Build(entityId);
        }

        // Runs on every update, even before Build, re-attaching follow-type effects with
        // BoneUnFollow so they track the bone as the entity moves.
        EntityBase entityBase = EntityManager.GetInstance().GetEntity(entityId);
        if (entityBase != null)
        {
            if (StickMode == EAttachMode.Follow || StickMode == EAttachMode.UserBone2)
            {
                entityBase.AttachedFx(this, EAttachMode.BoneUnFollow, (EStickBone)StickBone, Offset);
            }
        }
    }

    public void Build(int entityId = 0)
    {
        if (this.mConf == null)
        {
            return;
        }

        // Mode, bone and offset are taken from the config here, so before Build they hold the
        // values left by Reset.
        StickMode = (EAttachMode)this.mConf.stick_mode;
        StickBone = mConf.stick_bone;
        Offset = new Vector3(mConf.offset_x, mConf.offset_y, mConf.offset_z);
        delayDelete = mConf.delete_delay;

        // Entity effect: needs a live entity, and returns without a particle if the entity is
        // gone.
        if (mConf.fx_type == 0)//特效
        {
            EntityBase entityBase = EntityManager.GetInstance().GetEntity(entityId);
            if (entityBase == null)
            {
                return;
            }
            EParticleType ParticleType = EntityManager.GetParticleTypeByEntity(entityBase);
            m_Particle = ParticleManager.GetInstance().GetParticleInstance(this.mConf.effect_name, ParticleType);

            if (null == m_Particle)
            {
                return;
            }

            // Follow and UserBone2 are attached as BoneUnFollow; Update repeats this each frame to
            // keep the position current.
            if (StickMode == EAttachMode.Follow || StickMode == EAttachMode.UserBone2)
            {
                entityBase.AttachedFx(this, EAttachMode.BoneUnFollow, (EStickBone)StickBone, Offset);
            }
            else
            {
                entityBase.AttachedFx(this, StickMode, (EStickBone)StickBone, Offset);
            }
        }
        else if (mConf.fx_type == 1)//场景特效
        {
            EParticleType ParticleType = EParticleType.Static;
            m_Particle = ParticleManager.GetInstance().GetParticleInstance(this.mConf.effect_name, ParticleType);

            if(null == m_Particle)
            {
                return;
            }

            //设置特效的位置
            m_Particle.SetPostion(Offset);
        }
        else if (mConf.fx_type == 2)//2D特效
        {
            EParticleType ParticleType = EParticleType.UI;
            m_Particle = ParticleManager.GetInstance().GetParticleInstance(this.mConf.effect_name, ParticleType);
            if (null == m_Particle)
            {
                return;
            }
            // StickBone is used as a child name under "UI Root", so a bone value of 3 looks up "UI
            // Root/3"; if it is missing the particle stays unplaced and unplayed.
            GameObject obj = GameObject.Find(string.Format("UI Root/{0}", StickBone));
            if (obj == null)
            {
                return;
            }
            m_Particle.transform.parent = obj.transform;
            m_Particle.transform.localPosition = Offset;
        }
        else if (mConf.fx_type == 3)//2D特效挂在图集上
        {
            EParticleType ParticleType = EParticleType.Unknown;
            m_Particle = ParticleManager.GetInstance().GetParticleInstance(this.mConf.effect_name, ParticleType);
            if (null == m_Particle)
            {
                return;
            }
            if (Camera.main == null)
            {
                return;
            }
            // Parented to the main camera with the offset as local position.
            m_Particle.transform.parent = Camera.main.transform;
            m_Particle.transform.localPosition = Offset;
        }

        // last_time is in milliseconds, so 2000 becomes 2 seconds.
        SetDuration(mConf.repeat_mode, mConf.last_time*0.001f);
        if (m_Particle != null)
        {
            m_Particle.Play();
        }
    }

    public void Play()
    {
        if (m_Particle == null)
            return;

        m_Particle.Play();
    }

    public void Stop()
    {
        if (m_Particle == null)
            return;

        m_Particle.Stop();
    }

    protected void SetDuration(int repeatMode, float duration)
    {
        if (m_Particle == null)
            return;

        // Repeat mode 0 sets a non-looping duration only when it is positive; any other mode sets
        // a looping duration, even when it is 0.
        if (repeatMode == 0)
        {
            if (duration > 0)
                m_Particle.SetDuration(false, duration);
        }
        else
        {
            m_Particle.SetDuration(true, duration);
        }
    }
}
