// Stand-in for the Unity engine: Animation, Animator and AnimationCurve. Clips have no keys: a played clip keeps its
// state and ends when its length has passed; curves evaluate their keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] m_Keys;
        public AnimationCurve() { m_Keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }
        public Keyframe[] keys { get => (Keyframe[])m_Keys.Clone(); set => m_Keys = value ?? new Keyframe[0]; }
        public int length => m_Keys.Length;
        public Keyframe this[int index] => m_Keys[index];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            // Unlike Unity, which adds no key and returns -1 when a key already sits at that time,
            // this stub adds the duplicate and returns the index of the first equal key.
            var l = m_Keys.ToList(); l.Add(key); m_Keys = l.OrderBy(k => k.time).ToArray();
            return Array.IndexOf(m_Keys, key);
        }
        public void RemoveKey(int index) { var l = m_Keys.ToList(); l.RemoveAt(index); m_Keys = l.ToArray(); }
        public int MoveKey(int index, Keyframe key) { RemoveKey(index); return AddKey(key); }
        /// <summary>
        /// Empty in this stub; Unity recalculates the tangents of the key at that index.
        /// </summary>
        public void SmoothTangents(int index, float weight) { }
        /// <summary>Cubic Hermite between keys, clamped outside them.</summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            // Times outside the keys clamp to the end values whatever preWrapMode and postWrapMode
            // hold, whereas Unity loops or ping-pongs the curve by those modes.
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[m_Keys.Length - 1].time) return m_Keys[m_Keys.Length - 1].value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                var a = m_Keys[i]; var b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
                if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * m1;
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
    }

    public class Motion : Object { }
    public sealed class AnimationClip : Motion
    {
        /// <summary>
        /// Settable in this stub; in Unity length is read-only and comes from the clip's curves.
        /// </summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        /// <summary>
        /// Empty in this stub; Unity poses the GameObject as the clip stands at that time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
        public void AddEvent(AnimationEvent evt) { var l = events.ToList(); l.Add(evt); events = l.ToArray(); }
        /// <summary>
        /// Ignored in this stub; Unity adds the curve to the clip.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal float m_StartedAt = -1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip != null ? clip.length : 0f;
        public float time { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }
    public class TrackedReference { }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] bool m_PlayAutomatically = true;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;
        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }
        public bool playAutomatically { get => m_PlayAutomatically; set => m_PlayAutomatically = value; }
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public AnimationState this[string name] { get { State(name); return m_States.TryGetValue(name, out var s) ? s : null; } }
        public int GetClipCount() => m_States.Count;
        AnimationState State(string name)
        {
            if (name == null) return null;
            if (!m_States.TryGetValue(name, out var s))
            {
                if (m_Clip != null && m_Clip.name == name) m_States[name] = s = new AnimationState { clip = m_Clip, name = name };
                else return null;
            }
            return s;
        }
        public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState { clip = clip, name = newName }; }
        public void RemoveClip(string clipName) => m_States.Remove(clipName);
        public void RemoveClip(AnimationClip clip) { foreach (var k in m_States.Where(p => p.Value.clip == clip).Select(p => p.Key).ToList()) m_States.Remove(k); }
        public AnimationClip GetClip(string name) => State(name)?.clip;
        public bool Play() => Play(m_Clip != null ? m_Clip.name : null);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            var s = State(animation);
            if (s == null) return false;
            // Other states stay enabled here, while Unity, with StopSameLayer or StopAll, stops
            // the other animations.
            m_Playing = animation; s.enabled = true; s.time = 0f; s.m_StartedAt = Time.time;
            return true;
        }
        /// <summary>
        /// Switches at once with no blend over fadeLength, unlike Unity.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        /// <summary>
        /// Starts the clip at once; Unity, under CompleteOthers, waits for the other animations to
        /// finish first.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation); return State(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => PlayQueued(animation, queue, mode);
        public void Stop() { m_Playing = null; foreach (var s in m_States.Values) s.enabled = false; }
        public void Stop(string name) { var s = State(name); if (s != null) s.enabled = false; if (m_Playing == name) m_Playing = null; }
        public void Rewind() { foreach (var s in m_States.Values) s.time = 0f; }
        public void Rewind(string name) { var s = State(name); if (s != null) s.time = 0f; }
        /// <summary>
        /// Empty in this stub; Unity samples the animations at their current state.
        /// </summary>
        public void Sample() { }
        public bool isPlaying => m_Playing != null && IsPlaying(m_Playing);
        public bool IsPlaying(string name)
        {
            var s = State(name);
            if (s == null || !s.enabled) return false;
            if (s.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop || s.clip != null && s.clip.wrapMode == WrapMode.Loop) return true;
            return Time.time - s.m_StartedAt < s.length / Mathf.Max(0.0001f, Mathf.Abs(s.speed));
        }
        public IEnumerator GetEnumerator() { if (m_Clip != null) State(m_Clip.name); return m_States.Values.ToList().GetEnumerator(); }
        void OnEnable() { if (m_PlayAutomatically && m_Clip != null) Play(); }
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get => m_Overrides.TryGetValue(name, out var c) ? c : null; set => m_Overrides[name] = value; }
        public AnimationClip this[AnimationClip clip] { get => this[clip.name]; set => this[clip.name] = value; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Hash; internal float m_Normalized, m_Length; internal bool m_Loop;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public int fullPathHash => m_Hash;
        public int shortNameHash => m_Hash;
        [Obsolete] public int nameHash => m_Hash;
        public float normalizedTime => m_Normalized;
        public float length => m_Length;
        public float speed => 1f;
        public bool loop => m_Loop;
        public bool IsTag(string tag) => false;
    }
    public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } public float weight { get; internal set; } }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public class AnimatorControllerParameter { public string name { get; set; } public AnimatorControllerParameterType type { get; set; } public int nameHash => Animator.StringToHash(name); }

    /// <summary>Keeps parameters and the current state name; a state lasts one second unless it names a clip of the controller.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_State; float m_StateStart; string m_StateName;
        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public Avatar avatar { get; set; }
        public bool isInitialized => true;
        public bool hasBoundPlayables => m_Controller != null;
        public int layerCount => 1;
        /// <summary>
        /// Always empty in this stub; Unity lists the parameters of the controller.
        /// </summary>
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (var c in name ?? "") h = h * 31 + c; return h; } }
        public void SetBool(string name, bool v) => m_Params[StringToHash(name)] = v;
        public void SetBool(int id, bool v) => m_Params[id] = v;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Params.TryGetValue(id, out var v) && v is bool b && b;
        public void SetFloat(string name, float v) => m_Params[StringToHash(name)] = v;
        public void SetFloat(int id, float v) => m_Params[id] = v;
        public void SetFloat(string name, float v, float dampTime, float deltaTime) => SetFloat(name, v);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => m_Params.TryGetValue(id, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int v) => m_Params[StringToHash(name)] = v;
        public void SetInteger(int id, int v) => m_Params[id] = v;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_Params.TryGetValue(id, out var v) && v is int i ? i : 0;
        public void SetTrigger(string name) => m_Params[StringToHash(name)] = true;
        public void SetTrigger(int id) => m_Params[id] = true;
        public void ResetTrigger(string name) => m_Params.Remove(StringToHash(name));
        public void ResetTrigger(int id) => m_Params.Remove(id);
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { m_StateName = stateName; m_State = StringToHash(stateName); m_StateStart = Time.time - normalizedTime * StateLength; }
        /// <summary>
        /// normalizedTime is ignored here and the state starts at the current time, unlike Unity,
        /// which starts at that point of the state.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { m_State = stateNameHash; m_StateName = null; m_StateStart = Time.time; }
        public void CrossFade(string stateName, float duration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public void CrossFadeInFixedTime(string stateName, float duration, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, 0f);
        float StateLength => m_Controller?.animationClips.FirstOrDefault(c => c.name == m_StateName)?.length ?? 1f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Hash = m_State, m_Length = StateLength, m_Normalized = (Time.time - m_StateStart) * speed / StateLength };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var c = m_Controller?.animationClips.FirstOrDefault(x => x.name == m_StateName);
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = c, weight = 1f } };
        }
        public bool IsInTransition(int layerIndex) => false;
        public int GetLayerIndex(string layerName) => 0;
        /// <summary>
        /// The weight is dropped and GetLayerWeight always gives 1 in this stub; Unity keeps a
        /// weight per layer.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { }
        public float GetLayerWeight(int layerIndex) => 1f;
        public void Rebind() { m_Params.Clear(); }
        public void StopPlayback() { }
        /// <summary>
        /// Empty in this stub; Unity evaluates the Animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
        /// <summary>
        /// Always null in this stub; Unity returns the bone of a humanoid avatar.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;
        /// <summary>
        /// Always true in this stub; Unity reports whether the layer has that state.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => true;
    }
    public class Avatar : Object { }
    public enum HumanBodyBones { Hips = 0, Head = 10, LeftHand = 17, RightHand = 18 }

}
