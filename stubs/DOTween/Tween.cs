// Stand-in for the DOTween tweening library: the tween types (Tween, Tweener, TweenerCore, Sequence), the easing
// curves, and the hidden component that advances every running tween once a frame from the engine's Update.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>Anything that can stand at a position in a sequence: a tween, or a callback (onStart).</summary>
    public abstract class ABSSequentiable
    {
        public TweenType tweenType;
        public float sequencedPosition;
        public float sequencedEndPosition;
        public TweenCallback onStart;
    }

    /// <summary>A callback placed in a sequence: fires (onStart) when the sequence's time crosses its position.</summary>
    internal sealed class SequenceCallback : ABSSequentiable
    {
        internal SequenceCallback(float position, TweenCallback callback)
        {
            tweenType = TweenType.Callback;
            sequencedPosition = sequencedEndPosition = position;
            onStart = callback;
        }
    }

    /// <summary>The hidden DontDestroyOnLoad object whose Update advances the running tweens.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent s_Instance;
        internal static readonly List<Tween> Active = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (s_Instance == null)
            {
                Active.Clear();
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<DOTweenComponent>();
            }
            t.createdFrame = Time.frameCount;
            Active.Add(t);
        }

        void Update()
        {
            foreach (var t in Active.ToArray())
                if (t.active && t.createdFrame != Time.frameCount) t.Advance(Time.deltaTime);
        }

        void OnDestroy()
        {
            if (s_Instance != this) return;
            s_Instance = null;
            foreach (var t in Active) t.active = false;
            Active.Clear();
        }
    }
}

namespace DG.Tweening
{
    /// <summary>
    /// This stub's enum lacks the Flash eases (Flash, InFlash, OutFlash, InOutFlash) and the
    /// internal Zero and Custom values that DOTween's Ease has. OutQuad has no case of its own in
    /// EaseManager and takes the default branch, which gives the same curve.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    /// <summary>Base of every tween. Time runs from 0 to delay + duration * loops; Goto places the tween at a time.</summary>
    public abstract class Tween : ABSSequentiable
    {
        public object id;
        public object target;
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        public Ease easeType = Ease.OutQuad;
        internal AnimationCurve customEase;
        internal float easeOvershootOrAmplitude = 1.70158f, easePeriod;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true, active = true, isPlaying = true, isBackwards, isComplete, startedUp;
        internal float elapsed;
        internal int createdFrame;
        internal Sequence sequenceParent;
        internal SpecialStartupMode specialStartupMode;
        internal TweenCallback onPlayInternal;
        int lastLoop;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * Math.Max(1, loops);

        /// <summary>Reads the start values from the target (once, when the tween first leaves its delay).</summary>
        internal abstract void Startup();
        /// <summary>Sets the target to the value at linear position t (0..1) of one loop.</summary>
        internal abstract void Apply(float t);
        internal virtual void OnLoopStart() { }

        internal float EaseValue(float t)
        {
            if (easeType == Ease.Unset && customEase != null) return customEase.Evaluate(t);
            return EaseManager.Evaluate(easeType, t, easeOvershootOrAmplitude, easePeriod);
        }

        bool TargetLost => target is UnityEngine.Object o && o == null;

        /// <summary>Root tweens: one frame of play, forwards or backwards.</summary>
        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            if (!isBackwards) { Goto(elapsed + dt); return; }
            if (elapsed > delay) Goto(Math.Max(delay, elapsed - dt));
            if (elapsed <= delay) isPlaying = false;
        }

        internal void Goto(float e)
        {
            if (!active) return;
            if (TargetLost) { Kill(false); return; }
            float full = FullDuration;
            if (e < 0f) e = 0f;
            if (e >= full - 1e-5f) e = full;
            elapsed = e;
            if (e < delay) return;
            if (!startedUp)
            {
                startedUp = true;
                try { Startup(); }
                catch (Exception ex) { Debug.LogException(ex); Kill(false); return; }
                Call(onStart);
                Call(onPlayInternal);
            }
            int loop; float t;
            float p = e - delay;
            if (duration <= 0f) { loop = Math.Max(0, loops - 1); t = 1f; }
            else
            {
                loop = (int)(p / duration);
                t = (p - loop * duration) / duration;
                if (loops >= 0 && loop >= Math.Max(1, loops)) { loop = Math.Max(1, loops) - 1; t = 1f; }
            }
            if (loop != lastLoop) { lastLoop = loop; OnLoopStart(); }
            // Yoyo is the only loop type handled here; every other type replays each loop from the
            // start value, whereas DOTween's Incremental loops carry on from where the previous
            // loop ended.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            try { Apply(t); }
            catch (Exception ex) { Debug.LogException(ex); Kill(false); return; }
            Call(onUpdate);
            if (e < full) { isComplete = false; return; }
            if (isComplete || isBackwards) return;
            isComplete = true;
            if (sequenceParent == null) isPlaying = false;
            Call(onComplete);
            if (sequenceParent == null && autoKill) Kill(false);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && loops >= 0 && !isComplete) { isBackwards = false; Goto(FullDuration); }
            active = false;
            isPlaying = false;
            DOTweenComponent.Active.Remove(this);
            if (this is Sequence s) foreach (var c in s.items) if (c is Tween ct) ct.active = false;
        }

        /// <summary>Plays on (in the given direction); nothing if already at that direction's end.</summary>
        internal void Play(bool? backwards = null)
        {
            if (!active) return;
            if (backwards.HasValue) isBackwards = backwards.Value;
            if (isBackwards ? elapsed <= delay : isComplete) return;
            if (!isPlaying && startedUp) Call(onPlayInternal);
            isPlaying = true;
        }

        internal void Rewind(bool includeDelay)
        {
            if (!active) return;
            isPlaying = false;
            isBackwards = true;
            if (startedUp) Goto(delay);
            isBackwards = false;
            isComplete = false;
            elapsed = includeDelay ? 0f : delay;
            lastLoop = 0;
            OnLoopStart();
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }

    /// <summary>A tween of one value reached through a getter and setter. T1 is the value, T2 what the start/end are.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal T2 startValue, endValue;
        internal TPlugOptions plugOptions;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal Func<TweenerCore<T1, T2, TPlugOptions>, T2> readStart;
        internal Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate;
        internal bool hasStartValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<TweenerCore<T1, T2, TPlugOptions>, T2> readStart, Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate)
        {
            tweenType = TweenType.Tweener;
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
            this.readStart = readStart; this.evaluate = evaluate;
            DOTweenComponent.Add(this);
        }

        internal override void Startup()
        {
            if (hasStartValue) return;
            startValue = readStart(this);
            hasStartValue = true;
        }

        internal override void Apply(float t) => setter(evaluate(this, t));

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            // A start value whose type is not T2 throws InvalidCastException in this stub, where
            // DOTween logs a warning and returns the tween unchanged.
            startValue = (T2)newStartValue;
            hasStartValue = true;
            if (newDuration > 0f) duration = newDuration;
            elapsed = 0f;
            isComplete = false;
            return this;
        }
    }

    /// <summary>Tweens and callbacks laid out on one time line, played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<ABSSequentiable> items = new List<ABSSequentiable>();
        float lastTime = -1f;

        internal Sequence()
        {
            tweenType = TweenType.Sequence;
            easeType = Ease.Linear;
            DOTweenComponent.Add(this);
        }

        public Sequence Append(Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t == this) return this;
            DOTweenComponent.Active.Remove(t);
            t.sequenceParent = this;
            t.isPlaying = true;
            t.isBackwards = false;
            t.sequencedPosition = duration;
            duration += t.loops < 0 ? t.delay + t.duration : t.FullDuration;
            t.sequencedEndPosition = duration;
            items.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null) items.Add(new SequenceCallback(duration, callback));
            return this;
        }

        internal override void Startup() { }
        internal override void OnLoopStart() => lastTime = -1f;

        internal override void Apply(float t)
        {
            float time = EaseValue(t) * duration;
            float prev = lastTime;
            lastTime = time;
            foreach (var item in items.ToArray())
            {
                if (item is Tween child)
                {
                    if (!child.active || (time < child.sequencedPosition && !child.startedUp)) continue;
                    child.Goto(Math.Min(time - child.sequencedPosition, child.sequencedEndPosition - child.sequencedPosition));
                }
                else if (prev < item.sequencedPosition && time >= item.sequencedPosition)
                {
                    Call(item.onStart);
                }
            }
        }
    }

    /// <summary>The easing curves: position t (0..1) to eased progress.</summary>
    internal static class EaseManager
    {
        const float PI = (float)Math.PI, HalfPI = PI / 2f;

        internal static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * HalfPI);
                case Ease.OutSine: return Mathf.Sin(t * HalfPI);
                case Ease.InOutSine: return -(Mathf.Cos(PI * t) - 1f) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - Mathf.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc: return Mathf.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - Mathf.Sqrt(Math.Max(0f, 1f - 4f * t * t))) / 2f
                                    : (Mathf.Sqrt(Math.Max(0f, 1f - (2f * t - 2f) * (2f * t - 2f))) + 1f) / 2f;
                case Ease.InElastic: return 1f - Elastic(1f - t, overshoot, period == 0f ? 0.3f : period);
                case Ease.OutElastic: return Elastic(t, overshoot, period == 0f ? 0.3f : period);
                case Ease.InOutElastic:
                    return t < 0.5f ? (1f - Elastic(1f - 2f * t, overshoot, period == 0f ? 0.45f : period)) / 2f
                                    : (1f + Elastic(2f * t - 1f, overshoot, period == 0f ? 0.45f : period)) / 2f;
                case Ease.InBack: return (overshoot + 1f) * t * t * t - overshoot * t * t;
                case Ease.OutBack: { float u = t - 1f; return 1f + (overshoot + 1f) * u * u * u + overshoot * u * u; }
                case Ease.InOutBack:
                    {
                        float s = overshoot * 1.525f;
                        return t < 0.5f ? (4f * t * t * ((s + 1f) * 2f * t - s)) / 2f
                                        : ((2f * t - 2f) * (2f * t - 2f) * ((s + 1f) * (2f * t - 2f) + s) + 2f) / 2f;
                    }
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default: return Out(t, 2);
            }
        }

        static float In(float t, int n) => Mathf.Pow(t, n);
        static float Out(float t, int n) => 1f - Mathf.Pow(1f - t, n);
        static float InOut(float t, int n) => t < 0.5f ? Mathf.Pow(2f, n - 1) * Mathf.Pow(t, n) : 1f - Mathf.Pow(-2f * t + 2f, n) / 2f;

        /// <summary>Out-elastic: overshoots and settles at 1 in a decaying sine of the given period.</summary>
        static float Elastic(float t, float amplitude, float period)
        {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            float s;
            if (amplitude < 1f) { amplitude = 1f; s = period / 4f; }
            else s = period / (2f * PI) * Mathf.Asin(1f / amplitude);
            return amplitude * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - s) * (2f * PI) / period) + 1f;
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
