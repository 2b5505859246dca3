/*
 * Plays configured 2D sounds and returns an id the caller later passes to Stop. PlayAudio loads
 * the audio config by id and refuses with -1 when the config is missing or a sound with the same
 * audio name is already held with an active game object. Otherwise it creates a looping 2D sound,
 * records it by name, and stores it in the list under a fresh id. Stop searches that list for the
 * id, stops the sound and drops the entry.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common;
using IxneLix.Common.Utility;
using LuaFramework;

//挂载的音效管理器
public class AttachedAudioMgr : SingletonBase<AttachedAudioMgr>
{
    /// <summary>
    /// Counter behind MakeID; because MakeID pre-increments, the first id is 1 and ids never reach
    /// the -1 failure value.
    /// </summary>
    long mAttachAudioIndex = 0;

    List<AttachedAudioInfo> mAudioList = null;

    const long UNVALID_ID = -1;

    /// <summary>
    /// Keyed by the config's audio_name so a second request for the same sound can be refused while
    /// the earlier instance's game object is still active.
    /// </summary>
    Dictionary<string, AudioInstance> dicAudioName = new Dictionary<string, AudioInstance>();

    //构造
    public AttachedAudioMgr()
        : base()
    {
        mAudioList = new List<AttachedAudioInfo>();
    }

    //播放音效
    public long PlayAudio(int auidoID)
    {
        //从配置数据中获取相关信息
        ConfAudio oAudioConfig = Util.LoadConfigByID<ConfAudio>(auidoID);
        if(null == oAudioConfig)
        {
            return UNVALID_ID;
        }

        AudioInstance audioInstance;
        // A name that is mapped to a destroyed or inactive instance does not block; a new sound is
        // created and overwrites the mapping.
        if(dicAudioName.TryGetValue(oAudioConfig.audio_name,out audioInstance) && audioInstance!=null && audioInstance.gameObject.activeSelf)
        {
            return UNVALID_ID;
        }
        //创建相关实例
        audioInstance = AudioManager.GetInstance().CreateSound(oAudioConfig.audio_name, AudioManager.EAudioSpatialType.TwoDAudio);
        if(null != audioInstance)
        {
            dicAudioName[oAudioConfig.audio_name] = audioInstance;
            // The config delay is in milliseconds, so a delay of 250 becomes 0.25 seconds.
            audioInstance.delayTime = oAudioConfig.delay * 0.001f;
            audioInstance.playTimes = oAudioConfig.play_times;

            //需要重复播放，就循环，播放完了手动删除
            audioInstance.loop = true;
            audioInstance.Play();

            AttachedAudioInfo oAudioInstance = new AttachedAudioInfo();
            // The id is taken only once the sound was created, so a failed creation consumes no
            // id.
            oAudioInstance.attachID = MakeID();
            oAudioInstance.auidoID = auidoID;
            oAudioInstance.audioInstance = audioInstance;

            if(null != mAudioList)
                mAudioList.Add(oAudioInstance);

            return oAudioInstance.attachID;
        }

        //未能真正挂载上去
        return UNVALID_ID;
    }


    //删除指定的音效
    public void Stop(long attachID)
    {
        if (mAudioList == null)
        {
            mAudioList = new List<AttachedAudioInfo>();
        }

        // Only the first entry with a matching id is stopped and removed; the break right after
        // RemoveAt keeps the loop from running on shifted indices.
        for (int nIdx = 0; nIdx < mAudioList.Count; ++nIdx)
        {
            if (mAudioList[nIdx] == null)
            {
                continue;
            }

            if (mAudioList[nIdx].attachID == attachID)
            {
                if (mAudioList[nIdx].audioInstance != null)
                {
                    mAudioList[nIdx].audioInstance.Stop();
                }

                mAudioList.RemoveAt(nIdx);
                break;
            }
        }
    }

    //生成唯一ID
    long MakeID()
    {
        // Pre-increment, so ids run 1, 2, 3 for the lifetime of the singleton.
        return ++mAttachAudioIndex;
    }
}
