/*
 * Owns every AttachedFX: an active list, a pool of reset ones, a waiting list for delayed requests
 * and a pool of waiting records. OnUpdate, driven each frame, first ticks active effects and
 * resets and pools finished ones, then promotes waiting records whose start time has passed.
 * AddAttachFxByEffectID either queues a delayed request or takes a pooled or new AttachedFX, runs
 * Create and assigns its id. DestoryAttachedFx removes an id from both lists, so it also cancels a
 * request that has not started.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;

/// <summary>
/// One delayed request; startTime is absolute Time.time seconds and attachID is the id already
/// returned to the caller.
/// </summary>
public class WaitingAttachedFx
{
    public int entityId;
    public int effectId;
    public float startTime;
    public long attachID;   
}

public class AttachedFxManager : SingletonBase<AttachedFxManager>
{
    protected List<AttachedFX> mAttachedFxPool = null;        //特效缓存池
    protected List<AttachedFX> mAttachedList = null;          //附加的特效列表

    protected List<WaitingAttachedFx> mWaitAttachedFxPool = null;
    protected List<WaitingAttachedFx> mWaitAttachedFxList = null;

    /// <summary>
    /// Shared by active and waiting requests, so a queued id is never handed out again when the
    /// effect is later built.
    /// </summary>
    long mAttachFxIndex = 0;	

	public AttachedFxManager() : base()
    {
        mAttachedFxPool = new List<AttachedFX>();
        mAttachedList = new List<AttachedFX>();

        mWaitAttachedFxPool = new List<WaitingAttachedFx>();
        mWaitAttachedFxList = new List<WaitingAttachedFx>();

        mAttachFxIndex = 0;
	}

    //tick
    public void OnUpdate(float deltaTime)
    {
        // Active effects are ticked before waiting ones are promoted, so an effect promoted this
        // frame gets its first Update next frame.
        UpdateAttachFx();
        UpdateWaitingAttachFx();
    }

    private void UpdateAttachFx()
    {
        if(null == mAttachedList)
        {
            return;
        }

        //遍历特效信息表，判断是否需要更新特效状态
        for (int nIdx = mAttachedList.Count - 1; nIdx >= 0; --nIdx)
        {
            AttachedFX oAttachedFX = mAttachedList[nIdx];
            if(null == oAttachedFX)
            {
                continue;
            }

            //更新当前特效
            oAttachedFX.Update();
            // IsEnd is false until the effect has started, so effects still waiting out their
            // config delay are kept.
            if (oAttachedFX.IsEnd())
            {
                // Reset before pooling so the particle goes back to its cache and the object
                // carries no old attachment data.
                oAttachedFX.Reset();
                mAttachedList.RemoveAt(nIdx);

                // 缓存起来待用
                if (null != mAttachedFxPool)
                {
                    mAttachedFxPool.Add(oAttachedFX);
                }
            }
        }
    }

    private void UpdateWaitingAttachFx()
    {
        if (null == mWaitAttachedFxList)
        {
            return;
        }       

        //遍历等待特效信息表
        //判断是否可以加载
        for (int nIdx = mWaitAttachedFxList.Count - 1; nIdx >= 0; --nIdx)
        {
            WaitingAttachedFx oAttachedFX = mWaitAttachedFxList[nIdx];
            if (null == oAttachedFX)
            {
                // Null waiting entries are dropped, while null active entries are only skipped.
                mWaitAttachedFxList.RemoveAt(nIdx);
                continue;
            }
            
            if (oAttachedFX.startTime > Time.time)
                continue;
            
            // Passes the stored id so the id the caller already holds stays valid; no delay is
            // passed, so the request is not queued again. The effect's own config delay is then
            // added by Create on top of the wait.
            AddAttachFxByEffectID(oAttachedFX.effectId, oAttachedFX.entityId, oAttachedFX.attachID);
            
            // The record is recycled; CreateAttachedFxInfo overwrites all its fields on reuse.
            mWaitAttachedFxPool.Add(oAttachedFX);                
            mWaitAttachedFxList.RemoveAt(nIdx);                 
        }
    }

    /// <summary>
    /// 添加特效到特效管理器
    /// </summary>
    /// <param name="effectID">特效ID</param>
    /// <param name="makeID">特效的唯一标识ID，如果为0则，创建唯一的ID</param>
    /// <returns>返回特效的唯一标识</returns>
    public long AddAttachFxByEffectID(int effectID, int entityId = 0, long makeID = 0, float delayTime = 0f)
    {
        // delayTime is in milliseconds (converted in CreateAttachedFxInfo); anything above 0.001
        // is queued, and the returned id is the one the waiting record keeps.
        if (delayTime > 0.001f)
            return Add2WaitList(entityId, effectID, delayTime);

        AttachedFX oAttachedFX = null;
        
        // Pooled effects are taken from the end of the list.
        if (mAttachedFxPool.Count > 0)
        {
            oAttachedFX = mAttachedFxPool[mAttachedFxPool.Count - 1];
            mAttachedFxPool.RemoveAt(mAttachedFxPool.Count - 1);
        }
        if (null == oAttachedFX)
        {
            oAttachedFX = new AttachedFX();
        }

        oAttachedFX.Create(effectID, entityId);
        // A non-zero makeID is kept as given, which is how promoted waiting requests keep their
        // id; zero draws a fresh one.
        oAttachedFX.attachID = (0 != makeID ? makeID : MakeID());
        
        if (mAttachedList != null)
        {
            mAttachedList.Add(oAttachedFX);
        }
        return oAttachedFX.attachID;
    }

    /// <summary>
    /// 手动删除某个特效
    /// </summary>
    /// <param name="attachedFx">特效</param>
    /// <param name="delayTime">删除延迟时间</param>
    public void DestoryAttachedFx(AttachedFX attachedFx, float delayTime = 0)
    {
        if (attachedFx == null)
            return;

        // Delegates to the id overload, so only the attachID of the passed object matters.
        DestoryAttachedFx(attachedFx.attachID, delayTime);
    }

    public void DestoryAttachedFx(long attachID, float delayTime = 0)
    {
        if (null == mAttachedList)
        {
            mAttachedList = new List<AttachedFX>();
        }

        for (int nIdx = mAttachedList.Count - 1; nIdx >= 0; --nIdx)
        {
            AttachedFX oAttachedFX = mAttachedList[nIdx];
            if (null == oAttachedFX)
            {
                continue;
            }
            if (oAttachedFX.attachID == attachID)
            {
                // A non-zero delay replaces the config delete delay and is read as milliseconds by
                // Reset, so 2000 caches the particle after 2 seconds; zero keeps the config value.
                if (delayTime != 0)
                {
                    oAttachedFX.delayDelete = delayTime;
                }
                oAttachedFX.Reset();
                mAttachedList.RemoveAt(nIdx);
                // 缓存起来待用
                mAttachedFxPool.Add(oAttachedFX);
                break;
            }
        }

        // The waiting list is scanned as well, so an id returned for a delayed request can be
        // cancelled before it starts.
        for (int nIdx = mWaitAttachedFxList.Count - 1; nIdx >= 0; --nIdx)
        {
            WaitingAttachedFx oAttachedFX = mWaitAttachedFxList[nIdx];
            if (null == oAttachedFX)
            {
                continue;
            }
            if (oAttachedFX.attachID == attachID)
            {
                mWaitAttachedFxList.RemoveAt(nIdx);                
                mWaitAttachedFxPool.Add(oAttachedFX); 
                break;
            }
        }
    }

    private long Add2WaitList(int entityId, int effectID, float delayTime)
    {
        WaitingAttachedFx oAttachedFX = CreateAttachedFxInfo(entityId, effectID, delayTime);
        if (null == oAttachedFX)
            return 0;

        mWaitAttachedFxList.Add(oAttachedFX);
        return oAttachedFX.attachID;
    }

    WaitingAttachedFx CreateAttachedFxInfo(int entityId, int effectID, float delayTime)
    {
        WaitingAttachedFx oAttachedFX = null;

        // Waiting records are reused from the front of their pool; order does not matter since
        // every field is reassigned below.
        if (mWaitAttachedFxPool.Count > 0)
        {
            oAttachedFX = mWaitAttachedFxPool[0];
            mWaitAttachedFxPool.RemoveAt(0);
        }
        else
        {
            oAttachedFX = new WaitingAttachedFx();
        }

        // delayTime 500 at Time.time 10 gives a start time of 10.5.
        oAttachedFX.startTime = Time.time + delayTime * 0.001f;
        oAttachedFX.entityId = entityId;
        oAttachedFX.effectId = effectID;
        // The id is drawn when queued so the caller can cancel with it straight away.
        oAttachedFX.attachID = MakeID();
       
        return oAttachedFX;
    }

    //生成特效的唯一ID
    long MakeID()
    {
        return ++mAttachFxIndex;
    }
}
