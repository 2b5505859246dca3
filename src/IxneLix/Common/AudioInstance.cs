/*
 * Wraps one reusable AudioSource that loads a clip by name through AudioResMgr and plays it once,
 * after a delay, looped, or a counted number of times. Create records the name and starts the
 * load, OnAudioLoaded attaches the clip, and playback begins once the clip has arrived and Play
 * has set mPlayed, in whichever order those happen. Update notices when the source has stopped and
 * calls PlayEnd, which returns the clip to AudioResMgr's cache and, for sounds, hands the instance
 * back to AudioManager for reuse. AutoStop and the two fade callbacks fade music out, load the
 * pending name, then fade it back in.
 */
using System;
using UnityEngine;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
namespace IxneLix.Common
{
    public class AudioInstance : MonoBehaviour
    {
        private AudioSource mAudioSource;

        private string mAudioName = string.Empty;

        private AudioManager.EAudioType mAudioType;

        /// <summary>
        /// -1 means no timed stop; a positive value marks that a timed Stop may be pending, which
        /// Create cancels before reusing the instance.
        /// </summary>
        private float mDuration = -1f;

        private bool mIsLoop;

        /// <summary>
        /// True once the source has been told to play; Update relies on it to detect the end of
        /// playback exactly once.
        /// </summary>
        private bool mIsPlayed;

        private bool mIsPaused;

        private int mPlayTimes;

        private float mDelayTime;

        /// <summary>
        /// Set by Play even when no clip is ready yet, so a clip that arrives later in
        /// OnAudioLoaded still starts.
        /// </summary>
        private bool mPlayed;

        private GameObject m_Root;

        protected Transform mTran;

        /// <summary>
        /// Name waiting to be loaded; it holds the next track while a fade-out runs and is emptied
        /// as soon as its load starts.
        /// </summary>
        private string mWillLoadName = string.Empty;

        private bool m_IsPlay = true;

        /// <summary>
        /// True from AutoStop until the fade-out finishes; while set, Create defers loading and
        /// Play refuses to start.
        /// </summary>
        private bool mbAutoStop;

        /// <summary>
        /// Starting level of the current fade: the volume when the fade-out begins, and 0 for the
        /// fade-in.
        /// </summary>
        private float mPreGradualVolume;

        /// <summary>
        /// Target level as last set through the volume property; the fades write the source
        /// directly, so this value survives them and the fade-in climbs back to it.
        /// </summary>
        private float mVolume = 1f;

        private float mGradualTime = 3f;

        public bool IsPlay
        {
            get
            {
                return m_IsPlay;
            }
            set
            {
                m_IsPlay = value;
            }
        }

        public void Clear()
        {
            if (mAudioSource != null)
            {
                mAudioSource.Stop();
            }
            ClearAudioClip();
            Init();
        }

        /// <summary>
        /// Resets per-play settings before reuse; mPlayTimes, mVolume and any loaded clip are left
        /// untouched.
        /// </summary>
        public void Init()
        {
            mAudioName = string.Empty;
            loop = false;
            mDelayTime = 0f;
            mPlayed = false;
            mDuration = -1f;
        }

        /// <summary>
        /// Written to spatialBlend, where Unity treats 0 as fully 2D and 1 as fully 3D;
        /// AudioManager passes only these two values.
        /// </summary>
        public int SpatialType
        {
            set
            {
                if (AudioSrc != null)
                {
                    AudioSrc.spatialBlend = value;
                }
            }
        }

        public int TreeDDistance
        {
            set
            {
                if (AudioSrc != null)
                {
                    AudioSrc.minDistance = value;
                }
            }
        }

        public Transform tran
        {
            get
            {
                if (mTran == null)
                {
                    mTran = transform;
                }
                return mTran;
            }
        }

        private GameObject root
        {
            get
            {
                if (m_Root == null)
                {
                    m_Root = gameObject;
                }
                return m_Root;
            }
        }

        public float volume
        {
            get
            {
                if (AudioSrc != null)
                {
                    return mVolume;
                }
                return -1f;
            }
            set
            {
                // Clamps into 0..1, e.g. 1.4 becomes 1 and -0.2 becomes 0, then stores the result
                // on the source and in mVolume.
                float num = value;
                if (num < 0f)
                {
                    num = 0f;
                }
                if (num > 1f)
                {
                    num = 1f;
                }
                if (AudioSrc != null)
                {
                    AudioSrc.volume = num;
                    mVolume = num;
                }
            }
        }

        public bool loop
        {
            set
            {
                mIsLoop = value;
                if (AudioSrc != null)
                {
                    AudioSrc.loop = mIsLoop;
                }
            }
        }

        public float durationTime
        {
            get
            {
                return mDuration;
            }
            set
            {
                mDuration = value;
            }
        }

        public float delayTime
        {
            set
            {
                mDelayTime = value;
            }
        }

        public Transform parent
        {
            set
            {
                if (tran != null)
                {
                    tran.parent = value;
                    tran.localPosition = Vector3.zero;
                }
            }
        }

        public int playTimes
        {
            get
            {
                return mPlayTimes;
            }
            set
            {
                mPlayTimes = value;
            }
        }

        public Vector3 pos
        {
            set
            {
                if (tran != null)
                {
                    tran.position = value;
                }
            }
        }

        /// <summary>
        /// Adds the AudioSource on first use with playOnAwake off, so attaching a clip never starts
        /// it before Play is called.
        /// </summary>
        private AudioSource AudioSrc
        {
            get
            {
                if (mAudioSource == null)
                {
                    mAudioSource = root.AddComponent<AudioSource>();
                    mAudioSource.playOnAwake = false;
                }
                return mAudioSource;
            }
        }

        public AudioManager.EAudioType audioType
        {
            get
            {
                return mAudioType;
            }
        }

        public bool AttachTransform(Transform attchTran, Vector3 offPos)
        {
            if (attchTran == null)
            {
                return false;
            }
            tran.parent = attchTran;
            tran.localPosition = offPos;
            return true;
        }

        /// <summary>
        /// With a clip already loaded, an instance that has played first gives its clip back via
        /// PlayEnd and then loads the new name; during a fade-out nothing loads here and
        /// OnAudioStopEnd picks up mWillLoadName later.
        /// </summary>
        public bool Create(string audioName, AudioManager.EAudioType type)
        {
            if (string.IsNullOrEmpty(audioName))
            {
                return false;
            }
            mAudioType = type;
            mWillLoadName = audioName;
            // Fresh instance, or one with no clip, and no fade running: start the load straight
            // away.
            if (!mbAutoStop && (mAudioSource == null || mAudioSource.clip == null))
            {
                Create();
                return true;
            }
            if (mDuration > 0f)
            {
                vp_Timer.Cancel(new vp_Timer.Callback(Stop));
            }
            if (mIsPlayed && !mbAutoStop)
            {
                PlayEnd();
                Create();
            }
            return true;
        }

        private bool Create()
        {
            if (string.IsNullOrEmpty(mWillLoadName))
            {
                return false;
            }
            mAudioName = mWillLoadName;
            mWillLoadName = string.Empty;
            MonoBehaviourSingle<AudioResMgr>.GetInstance().LoadRes(mAudioName, OnAudioLoaded);
            return true;
        }

        /// <summary>
        /// Returns false while the clip is still loading, but mPlayed stays true so OnAudioLoaded
        /// starts it on arrival.
        /// </summary>
        public bool Play()
        {
            mPlayed = true;
            if (mbAutoStop || !m_IsPlay)
            {
                return false;
            }
            if (mAudioSource == null || mAudioSource.clip == null)
            {
                return false;
            }
            PlayAudio();
            return true;
        }

        private void PlayAudio()
        {
            if (mAudioSource == null || mAudioSource.clip == null || !mPlayed)
            {
                return;
            }
            // Counted play: 3 times a 2-second clip gives mDuration 6, passed to vp_Timer.In with
            // Stop as the callback so playback is halted after the three passes.
            if (mPlayTimes > 0)
            {
                mDuration = mPlayTimes * mAudioSource.clip.length;
                vp_Timer.In(mDuration + Mathf.Max(0f, mDelayTime), new vp_Timer.Callback(Stop), null);
            }
            PlayAudioSrc(mDelayTime);
        }

        private void Update()
        {
            // Playback has ended, so release the clip and clear mIsPlayed so this branch runs only
            // once per play.
            if (mAudioSource != null && mAudioSource.clip != null && mIsPlayed && !mIsPaused && !mAudioSource.isPlaying)
            {
                PlayEnd();
                mIsPlayed = false;
            }
        }

        private bool PlayAudioSrc(float delayTime)
        {
            if (mAudioSource == null || mAudioSource.clip == null)
            {
                return false;
            }
            if (delayTime > 0f)
            {
                mAudioSource.PlayDelayed(delayTime);
            }
            else
            {
                mAudioSource.Play();
            }
            mIsPlayed = true;
            mIsPaused = false;
            return true;
        }

        private void Stop(float deltaTime)
        {
            Stop();
        }

        public void Stop()
        {
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                mAudioSource.Stop();
            }
            mIsPaused = false;
        }

        public void Pause()
        {
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                mAudioSource.Pause();
                mIsPaused = true;
            }
        }

        public void UnPause()
        {
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                mAudioSource.UnPause();
            }
            mIsPaused = false;
        }

        /// <summary>
        /// Captures the current volume as the fade's start, then timer ticks lower the source
        /// volume until OnAudioStopEnd loads the pending track and fades it in over the same time.
        /// </summary>
        public bool AutoStop(float time)
        {
            mbAutoStop = true;
            mGradualTime = time;
            mPreGradualVolume = volume;
            vp_Timer.In(0f, OnAudioStopChanged, OnAudioStopEnd, mGradualTime, 0.03f, null);
            return true;
        }

        /// <summary>
        /// Clearing mbAutoStop first lets Create load the deferred name; the load callback then
        /// plays it while the fade-in ramps up from 0.
        /// </summary>
        private void OnAudioStopEnd()
        {
            mbAutoStop = false;
            if (!string.IsNullOrEmpty(mWillLoadName))
            {
                ClearAudioClip();
            }
            Create();
            mPreGradualVolume = 0f;
            vp_Timer.In(0f, OnAudioStartChanged, OnAudioStartEnd, mGradualTime, 0.03f, null);
        }

        private void OnAudioStartEnd()
        {
        }

        protected void OnAudioStartChanged(float deltaTime)
        {
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                // The tick argument is treated as elapsed time; Min holds t at 1 once it passes
                // the fade length. Example: mVolume 0.5, fade 3, argument 1 gives 0 + 0.5 × 1/3 ≈
                // 0.17.
                float t = Mathf.Min(1f, deltaTime / mGradualTime);
                float volume = mPreGradualVolume + (mVolume - mPreGradualVolume) * t;
                mAudioSource.volume = volume;
            }
        }

        protected void OnAudioStopChanged(float deltaTime)
        {
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                // With mGradualTime 3 and argument 1.5, t is 0.5, so a fade-out starting from 0.6
                // sets the source to 0.3.
                float t = Mathf.Min(1f, deltaTime / mGradualTime);
                float volume = mPreGradualVolume * (1f - t);
                mAudioSource.volume = volume;
            }
        }

        /// <summary>
        /// Only sounds go back to the idle list; music instances stay with AudioManager and are
        /// reused for the next track.
        /// </summary>
        public void PlayEnd()
        {
            ClearAudioClip();
            if (mAudioType == AudioManager.EAudioType.Sound_Type)
            {
                MonoBehaviourSingle<AudioManager>.GetInstance().AddCache(this);
            }
        }

        /// <summary>
        /// Gives the clip back to AudioResMgr under the name it was loaded with, then detaches it
        /// from the source.
        /// </summary>
        private void ClearAudioClip()
        {
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                MonoBehaviourSingle<AudioResMgr>.GetInstance().AddCache(mAudioName, mAudioSource.clip);
                mAudioSource.clip = null;
            }
        }

        private bool OnAudioLoaded(string key, AudioClip clip)
        {
            // Ignores callbacks for any name but the current one, so a load finishing after a
            // newer Create cannot replace the newer clip.
            if (string.IsNullOrEmpty(key) || !string.Equals(key, mAudioName))
            {
                return false;
            }
            if (clip == null)
            {
                return false;
            }
            AudioSrc.clip = clip;
            // Reactivates the object, because AddCache deactivates idle instances.
            root.SetActive(true);
            PlayAudio();
            return true;
        }
    }
}
