/*
 * Keeps one looping background music track created through AudioManager. It forwards stop, pause,
 * resume, fade and volume calls to that track, and each call is ignored while no track exists. The
 * last requested name is remembered so the volume property can recreate the track.
 */
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common
{
    public class BgAudioManager : MonoBehaviourSingle<BgAudioManager>
    {
        private AudioInstance m_BgAudio;
        /// <summary>
        /// Kept even after the track stops, because only the volume property reads it back.
        /// </summary>
        private string m_name;


        public BgAudioManager()
        {

        }

        #region 更新
        public override void OnUpdate(float deltaTime)
        {
            
        }
        #endregion

        #region 播放音效
        public void CreateBgAudio(string name)
        {
            // A null or empty name leaves both the remembered name and the current track
            // untouched.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            m_name = name;
            m_BgAudio = MonoBehaviourSingle<AudioManager>.GetInstance().CreateMusic(name, 0, false);
            if(m_BgAudio != null)
            {
                // Looping is set before Play, so the track repeats from its first playthrough.
                m_BgAudio.loop = true;
                m_BgAudio.Play();
            }
        }
        #endregion

        #region 停止
        public void StopBgAudio()
        {
            if (m_BgAudio != null)
            {
                // The reference is kept after stopping, so the volume property will not recreate
                // the track.
                m_BgAudio.Stop();
            }
        }
        #endregion

        #region 暂停播放
        public void PauseBgAudio()
        {
            if (m_BgAudio != null)
            {
                m_BgAudio.Pause();
            }
        }

        #endregion

        #region 取消暂停
        public void UnPauseBgAudio()
        {
            if (m_BgAudio != null)
            {
                m_BgAudio.UnPause();
            }
        }
        #endregion

        #region 渐弱消失
        public void GradualStopBgAudio()
        {
            if (m_BgAudio != null)
            {
                m_BgAudio.AutoStop(1.7f);
            }
        }
        #endregion

        #region 音乐淡出
        public void PlayEndBgAudio()
        {
            if (m_BgAudio != null)
            {
                m_BgAudio.PlayEnd();
            }
        }
        #endregion

        #region 音量
        public float volume
        {
            get
            {
                // Reading or setting the volume creates and starts the remembered track when none
                // exists. With no name remembered, reading returns 0 and setting does nothing.
                if(m_BgAudio == null)
                {
                    CreateBgAudio(m_name);
                }

                if (m_BgAudio != null)
                {
                    return m_BgAudio.volume;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (m_BgAudio == null)
                {
                    CreateBgAudio(m_name);
                }

                if (m_BgAudio != null)
                {
                    m_BgAudio.volume = value;
                }
            }
        }
        #endregion

    }

}
