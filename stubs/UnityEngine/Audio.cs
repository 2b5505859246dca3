// Stand-in for the Unity engine: audio. Nothing is heard: a source keeps its clip, volume and play state, and a
// playing source stops by itself when its clip's length has passed.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool preloadAudioData => true;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        /// <summary>
        /// GetData leaves the array untouched and SetData stores nothing, yet both return true;
        /// Unity copies real sample data in or out of the clip.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop, m_PlayOnAwake = true, m_Mute;
        float m_StartedAt = -1f, m_PausedTime;
        bool m_Paused;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying
        {
            get
            {
                if (m_StartedAt < 0f || m_Paused) return false;
                if (m_Loop || m_Clip == null || m_Clip.length <= 0f) return true;
                return Time.unscaledTime - m_StartedAt < m_Clip.length;
            }
        }
        public float time
        {
            get => m_StartedAt < 0f ? 0f : m_Paused ? m_PausedTime : m_Clip != null && m_Clip.length > 0 ? (Time.unscaledTime - m_StartedAt) % m_Clip.length : Time.unscaledTime - m_StartedAt;
            set { if (m_StartedAt >= 0f) m_StartedAt = Time.unscaledTime - value; }
        }
        public int timeSamples { get => (int)(time * (m_Clip?.frequency ?? 44100)); set => time = value / (float)(m_Clip?.frequency ?? 44100); }
        public void Play() { m_StartedAt = Time.unscaledTime; m_Paused = false; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { m_StartedAt = Time.unscaledTime + delay; m_Paused = false; }
        /// <summary>
        /// The scheduled time is ignored and playback starts at once, unlike Unity, which starts
        /// the clip at that DSP time.
        /// </summary>
        public void PlayScheduled(double time) => Play();
        /// <summary>
        /// PlayOneShot does nothing in this stub, and isPlaying stays unchanged; Unity plays the
        /// clip over whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_StartedAt = -1f; m_Paused = false; }
        public void Pause() { if (m_StartedAt >= 0f && !m_Paused) { m_PausedTime = Time.unscaledTime - m_StartedAt; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { m_StartedAt = Time.unscaledTime - m_PausedTime; m_Paused = false; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        void Awake() { }
        void OnEnable() { if (m_PlayOnAwake && m_Clip != null && m_StartedAt < 0f) Play(); }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate => 44100;
        /// <summary>
        /// dspTime is taken from Time.unscaledTime here, whereas Unity reads it from the audio
        /// system's own sample clock.
        /// </summary>
        public static double dspTime => Time.unscaledTime;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> m_Params = new System.Collections.Generic.Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new AudioMixerGroup[0];
    }
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
}
