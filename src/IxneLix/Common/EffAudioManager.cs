/*
 * Plays one non-looping 2D sound effect at a time through AudioManager and keeps a pause flag that
 * carries over from one effect to the next. Only the instance most recently created by
 * CreateEffAudio is held, so stop, pause, resume, play-end and volume act on it alone. The flag is
 * copied onto each new instance, so an effect created while paused starts with IsPlay false.
 */
using UnityEngine;

namespace IxneLix.Common
{
    public class EffAudioManager : IxneLix.Common.Utility.MonoBehaviourSingle<EffAudioManager>
    {
        //--------------------------------------------
        // 公共方法
        //--------------------------------------------

        //! Update
        public override void OnUpdate(float deltaTime)
        {
        }

        //! 创建音效
        public void CreateEffAudio(string name)
        {
            // A null or empty name returns early and leaves the previously held instance in place.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // Replaces the held instance, so an earlier effect can no longer be stopped or paused
            // from here.
            m_EffAudio = IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.AudioManager>.GetInstance().CreateSound(name, IxneLix.Common.AudioManager.EAudioSpatialType.TwoDAudio);
            if (m_EffAudio != null)
            {
                m_EffAudio.loop = false;
                m_EffAudio.IsPlay = m_Play_Sound;
                m_EffAudio.Play();
            }
        }

        //! 停止音效
        public void StopEffAudio()
        {
            if (m_EffAudio != null)
            {
                m_EffAudio.Stop();
            }
        }

        //! 暂停音效
        public void PauseEffAudio()
        {
            // When no effect has been created yet, the flag stays unchanged too, so pausing at
            // that point does not affect later effects.
            if (m_EffAudio != null)
            {
                m_EffAudio.IsPlay = false;
                m_Play_Sound = false;
            }
        }

        //! 恢复音效
        public void UnPauseEffAudio()
        {
            if (m_EffAudio != null)
            {
                m_EffAudio.IsPlay = true;
                m_Play_Sound = true;
            }
        }

        //! 播放完整播放剩余未播放音效
        public void PlayEndEffAudio()
        {
            if (m_EffAudio != null)
            {
                m_EffAudio.PlayEnd();
            }
        }

        //! 音量
        public float volume
        {
            get
            {
                // Reads 0 when no effect has been created, and setting the volume then is ignored.
                if (m_EffAudio != null)
                {
                    return m_EffAudio.volume;
                }
                return 0;
            }
            set
            {
                if (m_EffAudio != null)
                {
                    m_EffAudio.volume = value;
                }
            }
        }

        //--------------------------------------------
        // 私有成员
        //--------------------------------------------

        // 音效实例
        private AudioInstance m_EffAudio = null;
        
        //变量状态
        private bool m_Play_Sound = true;
    }
}
