/*
 * Owns every AudioInstance: one reused instance plays music, while sounds come from a list of idle
 * instances or, when it is empty, from a MonoBehaviourPool. Each handed-out instance is registered
 * in mAudioList under its type, which the clear, pause and unpause methods walk. Changing music
 * reuses the current music instance and, unless an immediate change is asked for, fades it out
 * before the new track loads. Sound and music volume are clamped to 0..1 and applied to every new
 * instance in Create.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using IxneLix.Common.Utility;

namespace IxneLix.Common
{
    public class AudioManager : MonoBehaviourSingle<AudioManager>
    {
        public enum EAudioSpatialType
        {
            ThreeDAudio,
            TwoDAudio
        }

        public enum EAudioType
        {
            Music_Type,
            Sound_Type
        }

        protected Transform mRootTran;

        /// <summary>
        /// Fallback source of instances when no idle sound instance is available; Update ticks it
        /// every frame.
        /// </summary>
        private MonoBehaviourPool<AudioInstance> mAudioPool = new MonoBehaviourPool<AudioInstance>();

        private CommonCounter<AudioManager.EAudioType, AudioInstance> mAudioList = new CommonCounter<AudioManager.EAudioType, AudioInstance>();

        /// <summary>
        /// Idle sound instances returned through AddCache, used before the pool.
        /// </summary>
        private List<AudioInstance> mFakeAudioList = new List<AudioInstance>();

        private float mSoundVolume = 1f;

        /// <summary>
        /// Music starts at half volume, sounds at full.
        /// </summary>
        private float mMusicVolume = 0.5f;

        private float mGradualTime = 3f;

        /// <summary>
        /// Lazily creates an "Audio_Root" object kept across scene loads, so instances parented to
        /// it keep playing when scenes change.
        /// </summary>
        protected Transform rootTran
        {
            get
            {
                if (mRootTran == null)
                {
                    var gameObject = new GameObject("Audio_Root");
                    DontDestroyOnLoad(gameObject);
                    mRootTran = gameObject.transform;
                }
                return mRootTran;
            }
        }

        public float soundVolume
        {
            get
            {
                return mSoundVolume;
            }
            set
            {
                mSoundVolume = value;
                if (mSoundVolume < 0f)
                {
                    mSoundVolume = 0f;
                }
                if (mSoundVolume > 1f)
                {
                    mSoundVolume = 1f;
                }
            }
        }

        public float musicVolume
        {
            get
            {
                return mMusicVolume;
            }
        }

        /// <summary>
        /// Music is always 2D; passing false for isImmediatelyChange fades the current track out
        /// before the new one loads.
        /// </summary>
        public AudioInstance CreateMusic(string audioName, float gradualTime, bool isImmediatelyChange)
        {
            return Create(audioName, AudioManager.EAudioType.Music_Type, isImmediatelyChange, AudioManager.EAudioSpatialType.TwoDAudio);
        }

        public AudioInstance CreateSound(string audioName, AudioManager.EAudioSpatialType audioSpatialType = AudioManager.EAudioSpatialType.TwoDAudio)
        {
            return Create(audioName, AudioManager.EAudioType.Sound_Type, true, audioSpatialType);
        }

        private AudioInstance Create(string audioName, AudioManager.EAudioType audioType, bool isImmediatelyChange, AudioManager.EAudioSpatialType audioSpatialType)
        {
            // Must come before the instance's Create: for music it may start the fade-out that
            // makes AudioInstance.Create defer the load.
            AudioInstance audioInstance = GetAudioInstance(audioType, isImmediatelyChange);
            if (audioInstance == null)
            {
                return null;
            }
            audioInstance.Create(audioName, audioType);
            // The volume is set after Create while the clip may still be loading; it is kept in
            // mVolume as the level a later fade-in targets.
            if (audioType == AudioManager.EAudioType.Music_Type)
            {
                audioInstance.volume = mMusicVolume;
            }
            else if (audioType == AudioManager.EAudioType.Sound_Type)
            {
                audioInstance.volume = mSoundVolume;
            }
            if (audioSpatialType == AudioManager.EAudioSpatialType.ThreeDAudio)
            {
                audioInstance.SpatialType = 1;
            }
            else if (audioSpatialType == AudioManager.EAudioSpatialType.TwoDAudio)
            {
                audioInstance.SpatialType = 0;
            }
            return audioInstance;
        }

        /// <summary>
        /// Music reuses the first registered music instance and, for a gradual change, starts its
        /// fade-out; sounds take the oldest idle instance. Either falls back to the pool, parented
        /// under rootTran, before Init clears per-play settings and the instance is registered
        /// under its type.
        /// </summary>
        private AudioInstance GetAudioInstance(AudioManager.EAudioType audioType, bool isImmediatelyChange)
        {
            AudioInstance audioInstance = null;
            if (audioType == AudioManager.EAudioType.Music_Type)
            {
                List<AudioInstance> list = mAudioList.GetList(audioType, false);
                if (list != null && list.Count > 0)
                {
                    audioInstance = list[0];
                    if (audioInstance != null && !isImmediatelyChange)
                    {
                        audioInstance.AutoStop(mGradualTime);
                    }
                }
            }
            else if (mFakeAudioList.Count > 0)
            {
                audioInstance = mFakeAudioList[0];
                mFakeAudioList.RemoveAt(0);
            }
            if (audioInstance == null)
            {
                audioInstance = mAudioPool.GetMonoBehaviour();
                audioInstance.transform.parent = rootTran;
            }
            // Init leaves the fade flag alone, so a fade-out started just above keeps running.
            audioInstance.Init();
            mAudioList.AddValue(audioType, audioInstance, false, true);
            return audioInstance;
        }

        /// <summary>
        /// Clear stops and resets the instance; deactivating keeps idle instances silent until
        /// OnAudioLoaded reactivates them.
        /// </summary>
        public void AddCache(AudioInstance audio)
        {
            if (audio == null)
            {
                return;
            }
            mAudioList.RemoveValue(audio.audioType, audio);
            audio.Clear();
            audio.transform.parent = rootTran;
            audio.gameObject.SetActive(false);
            mFakeAudioList.Add(audio);
        }

        /// <summary>
        /// One value sets sound volume, music volume and the current music instance. The global
        /// AudioListener pause follows it: going from 0 to 0.4 unpauses and plays at 0.4, while
        /// going from 0.4 to 0 pauses everything.
        /// </summary>
        public void ChangeAudioVolume(float volume)
        {
            if (volume < 0f)
            {
                volume = 0f;
            }
            if (volume > 1f)
            {
                volume = 1f;
            }
            soundVolume = volume;
            List<AudioInstance> musicList = mAudioList.GetList(AudioManager.EAudioType.Music_Type, false);
            AudioInstance audioInstance = (musicList != null && musicList.Count > 0) ? musicList[0] : null;
            if (audioInstance != null)
            {
                if (audioInstance.volume <= 0f && volume > 0f)
                {
                    AudioListener.pause = false;
                }
                if (volume <= 0f)
                {
                    AudioListener.pause = true;
                }
                audioInstance.volume = volume;
            }
            mMusicVolume = volume;
        }

        public void ClearAllAudio()
        {
            // Runs over 0 and 1, the two EAudioType values; the bound must grow with the enum, as
            // in the pause loops below.
            for (int i = 0; i < 2; i++)
            {
                ClearType((AudioManager.EAudioType)i);
            }
        }

        public void ClearType(AudioManager.EAudioType type)
        {
            List<AudioInstance> audioleList = GetAudioleList(type);
            if (audioleList == null || audioleList.Count < 1)
            {
                return;
            }
            for (int i = 0; i < audioleList.Count; i++)
            {
                AddCache(audioleList[i]);
            }
        }

        public void PauseAllAudio()
        {
            for (int i = 0; i < 2; i++)
            {
                PauseType((AudioManager.EAudioType)i);
            }
        }

        public void PauseType(AudioManager.EAudioType type)
        {
            List<AudioInstance> audioleList = GetAudioleList(type);
            if (audioleList == null || audioleList.Count < 1)
            {
                return;
            }
            for (int i = 0; i < audioleList.Count; i++)
            {
                AudioInstance audioInstance = audioleList[i];
                if (!(audioInstance == null))
                {
                    audioInstance.Pause();
                }
            }
        }

        public void UnPauseAllAudio()
        {
            for (int i = 0; i < 2; i++)
            {
                UnPauseType((AudioManager.EAudioType)i);
            }
        }

        public void UnPauseType(AudioManager.EAudioType type)
        {
            List<AudioInstance> audioleList = GetAudioleList(type);
            if (audioleList == null || audioleList.Count < 1)
            {
                return;
            }
            for (int i = 0; i < audioleList.Count; i++)
            {
                AudioInstance audioInstance = audioleList[i];
                if (!(audioInstance == null))
                {
                    audioInstance.UnPause();
                }
            }
        }

        /// <summary>
        /// Returns a new list filled from the registry's list for the type; callers loop over this
        /// rather than the registry's own list.
        /// </summary>
        private List<AudioInstance> GetAudioleList(AudioManager.EAudioType type)
        {
            var list = new List<AudioInstance>();
            CommonUtils.CopyFrom(list, mAudioList.GetList(type, false), true);
            return list;
        }

        /// <summary>
        /// A 2D sound that is started and left to run: durationTime is applied only when looping,
        /// and delayTime goes to PlayDelayed once the clip is loaded, even if Play runs before the
        /// load completes.
        /// </summary>
        public void PlaySound(string audioName, float delayTime = 0f, bool isLoop = false, float durationTime = 0f)
        {
            if (string.IsNullOrEmpty(audioName))
            {
                return;
            }
            AudioInstance audioInstance = CreateSound(audioName, AudioManager.EAudioSpatialType.TwoDAudio);
            if (audioInstance == null)
            {
                return;
            }
            audioInstance.delayTime = delayTime;
            if (isLoop)
            {
                audioInstance.durationTime = durationTime;
            }
            audioInstance.loop = isLoop;
            audioInstance.Play();
        }

        private void Update()
        {
            mAudioPool.Update();
        }
    }
}
