// Stand-in for the DOTween tweening library: the DOTween entry points, the settings and control extensions, the
// shortcuts on engine types (Transform, Material, SpriteRenderer) and the path a path tween follows.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>A tween with no target: the setter gets the value from start to end.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return Tweens.FloatTo(() => v, x => { v = x; setter(x); }, endValue, duration);
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
            => new TweenerCore<Vector4, Vector4, VectorOptions>(getter, setter, endValue, duration, c => c.getter(),
                (c, t) => c.startValue + (c.endValue - c.startValue) * c.EaseValue(t));

        /// <summary>Tweens only the alpha of a colour; the other channels stay as the getter gives them.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
            => Tweens.AlphaTo(getter, setter, endValue, duration);

        /// <summary>Goes through the values one after another, each stretch taking its own duration.</summary>
        public static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> ToArray(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] endValues, float[] durations)
        {
            float total = 0f;
            int n = Math.Min(endValues.Length, durations.Length);
            for (int i = 0; i < n; i++) total += durations[i];
            var core = new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(getter, setter, endValues, total, c => new[] { c.getter() }, (c, t) =>
            {
                Vector3 from = c.startValue[0], origin = c.specialStartupMode == SpecialStartupMode.SetPunch ? from : Vector3.zero;
                float time = t * c.duration;
                var ds = c.plugOptions.durations;
                for (int i = 0; i < ds.Length; i++)
                {
                    Vector3 to = origin + c.endValue[i];
                    if (time <= ds[i] || i == ds.Length - 1)
                        return Vector3.LerpUnclamped(from, to, ds[i] > 0f ? c.EaseValue(Mathf.Clamp01(time / ds[i])) : 1f);
                    time -= ds[i];
                    from = to;
                }
                return from;
            });
            core.plugOptions.durations = durations.Length == n ? durations : new List<float>(durations).GetRange(0, n).ToArray();
            return core;
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the running tweens whose id or target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            if (targetOrId == null) return 0;
            foreach (var t in DOTweenComponent.Active.ToArray())
                if (t.active && (targetOrId.Equals(t.id) || targetOrId.Equals(t.target))) { t.Kill(complete); n++; }
            return n;
        }
    }

    /// <summary>Builders for the plain value tweens the shortcuts use.</summary>
    internal static class Tweens
    {
        internal static TweenerCore<float, float, FloatOptions> FloatTo(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, c => c.getter(),
                (c, t) => Mathf.LerpUnclamped(c.startValue, c.endValue, c.EaseValue(t)));

        /// <summary>Vector3 tween; with an axis constraint only that axis moves and the others follow the target.</summary>
        internal static TweenerCore<Vector3, Vector3, VectorOptions> VectorTo(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration,
            AxisConstraint axis = AxisConstraint.None, bool snapping = false)
        {
            var core = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, c => c.getter(), (c, t) =>
            {
                Vector3 v = Vector3.LerpUnclamped(c.startValue, c.endValue, c.EaseValue(t));
                if (c.plugOptions.snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
                var ax = c.plugOptions.axisConstraint;
                if (ax == AxisConstraint.None) return v;
                Vector3 cur = c.getter();
                return new Vector3((ax & AxisConstraint.X) != 0 ? v.x : cur.x, (ax & AxisConstraint.Y) != 0 ? v.y : cur.y, (ax & AxisConstraint.Z) != 0 ? v.z : cur.z);
            });
            core.plugOptions.axisConstraint = axis;
            core.plugOptions.snapping = snapping;
            return core;
        }

        internal static TweenerCore<Color, Color, ColorOptions> ColorTo(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, c => c.getter(),
                (c, t) => Color.LerpUnclamped(c.startValue, c.endValue, c.EaseValue(t)));

        internal static TweenerCore<Color, Color, ColorOptions> AlphaTo(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var core = new TweenerCore<Color, Color, ColorOptions>(getter, setter, new Color(0f, 0f, 0f, endValue), duration, c => c.getter(), (c, t) =>
            {
                Color v = c.getter();
                v.a = Mathf.LerpUnclamped(c.startValue.a, c.endValue.a, c.EaseValue(t));
                return v;
            });
            core.plugOptions.alphaOnly = true;
            return core;
        }

        /// <summary>Rotation to the given euler angles: the shortest way (Fast), else through the angles themselves.</summary>
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> RotationTo(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            var core = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration, c => c.getter().eulerAngles, (c, t) =>
            {
                float e = c.EaseValue(t);
                // Every mode except Fast goes through the euler angles here. In DOTween, the
                // additive modes (WorldAxisAdd, LocalAxisAdd) add the given rotation to the
                // current one instead.
                if (c.plugOptions.rotateMode == RotateMode.Fast)
                    return Quaternion.SlerpUnclamped(Quaternion.Euler(c.startValue), Quaternion.Euler(c.endValue), e);
                return Quaternion.Euler(Vector3.LerpUnclamped(c.startValue, c.endValue, e));
            });
            core.plugOptions.rotateMode = mode;
            return core;
        }

        /// <summary>Along the waypoints from where the target is, at even speed; with SetLookAt it also turns the target.</summary>
        internal static TweenerCore<Vector3, Path, PathOptions> PathTo(Transform target, bool local, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            DOGetter<Vector3> getter = local ? (DOGetter<Vector3>)(() => target.localPosition) : () => target.position;
            DOSetter<Vector3> setter = local ? (DOSetter<Vector3>)(x => target.localPosition = x) : x => target.position = x;
            var core = new TweenerCore<Vector3, Path, PathOptions>(getter, setter, new Path(pathType, path, resolution), duration,
                c => { c.endValue.Build(c.getter()); return c.endValue; }, (c, t) =>
                {
                    float perc = c.EaseValue(t);
                    Vector3 pos = c.endValue.Evaluate(perc);
                    if (c.plugOptions.orientType == OrientType.ToPath) Orient(c, target, perc, pos);
                    return pos;
                });
            core.target = target;
            core.plugOptions.mode = pathMode;
            core.plugOptions.useLocalPosition = local;
            return core;
        }

        static void Orient(TweenerCore<Vector3, Path, PathOptions> c, Transform target, float perc, Vector3 pos)
        {
            var o = c.plugOptions;
            Vector3 dir = perc + o.lookAhead <= 1f ? c.endValue.Evaluate(perc + o.lookAhead) - pos : pos - c.endValue.Evaluate(Math.Max(0f, perc - o.lookAhead));
            if (dir.sqrMagnitude < 1e-10f) return;
            Quaternion forward = o.hasCustomForwardDirection ? o.forward : Quaternion.identity;
            Quaternion rot;
            if (o.mode == PathMode.Full3D) rot = Quaternion.LookRotation(dir, Vector3.up) * Quaternion.Inverse(forward);
            else if (o.mode == PathMode.Ignore) return;
            else
            {
                // 2D: turn about Z so that the target's own up (as SetLookAt gave it) points along the path
                Vector3 up = forward * Vector3.up;
                rot = Quaternion.Euler(0f, 0f, (Mathf.Atan2(dir.y, dir.x) - Mathf.Atan2(up.y, up.x)) * Mathf.Rad2Deg);
            }
            if (o.useLocalPosition) target.localRotation = rot; else target.rotation = rot;
        }

        /// <summary>A punch: shakes away from the start along the vector, back and forth with falling strength, and comes back.</summary>
        internal static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> PunchTo(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(2, (int)(vibrato * duration)) + 1;
            var values = new Vector3[n];
            var durations = new float[n];
            for (int i = 0; i < n; i++)
            {
                float strength = (float)(n - 1 - i) / n;
                values[i] = i == n - 1 ? Vector3.zero : punch * (i % 2 == 0 ? strength : -strength * Mathf.Clamp01(elasticity));
                durations[i] = duration / n;
            }
            return Core.Extensions.SetSpecialStartupMode(DOTween.ToArray(getter, setter, values, durations), SpecialStartupMode.SetPunch);
        }
    }

    /// <summary>Settings: chained on a tween as it is made.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.easeType = ease; t.customEase = null; }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null) t.easeOvershootOrAmplitude = overshoot;
            return t.SetEase(ease);
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null) { t.easeOvershootOrAmplitude = amplitude; t.easePeriod = period; }
            return t.SetEase(ease);
        }

        /// <summary>Eases by the curve: its value at the position (0..1) is the progress.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null && animCurve != null) { t.easeType = Ease.Unset; t.customEase = animCurve; }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.startedUp) t.delay = delay;
            return t;
        }

        /// <summary>Plays the tween the given number of times (-1: for ever), restarting or going back and forth.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.startedUp) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Path tweens: the target turns to look at the point lookAhead (0..1 of the path) ahead of it.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            if (t == null) return t;
            t.plugOptions.orientType = OrientType.ToPath;
            t.plugOptions.lookAhead = Mathf.Clamp(lookAhead, 0.0001f, 0.9999f);
            t.plugOptions.hasCustomForwardDirection = forwardDirection.HasValue || up.HasValue;
            t.plugOptions.forward = Quaternion.LookRotation(forwardDirection ?? Vector3.forward, up ?? Vector3.up);
            return t;
        }
    }

    /// <summary>Control: what can be done with a tween once it exists.</summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t?.Play(null);
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.isPlaying = false;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.Rewind(includeDelay);
            t.Play(false);
        }

        public static void Rewind(this Tween t, bool includeDelay = true) => t?.Rewind(includeDelay);

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying;

        /// <summary>How far the tween is, 0..1, over all its loops or within the current one.</summary>
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            float p = Math.Max(0f, t.elapsed - t.delay);
            if (t.duration <= 0f) return t.isComplete ? 1f : 0f;
            if (includeLoops && t.loops > 0) return Mathf.Clamp01(p / (t.duration * t.loops));
            float inLoop = p - (int)(p / t.duration) * t.duration;
            return inLoop == 0f && p > 0f ? 1f : inLoop / t.duration;
        }
    }

    /// <summary>Shortcuts: tweens of engine objects' properties, with the object as the tween's target.</summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Target(Tweens.VectorTo(() => target.position, x => target.position = x, endValue, duration, AxisConstraint.None, snapping), target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Target(Tweens.VectorTo(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y, snapping), target);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Target(Tweens.RotationTo(() => target.rotation, x => target.rotation = x, endValue, duration, mode), target);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Target(Tweens.RotationTo(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode), target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Target(Tweens.VectorTo(() => target.localScale, x => target.localScale = x, endValue, duration), target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// gizmoColor is ignored in this stub. DOTween uses it to draw the path in the editor's
        /// scene view.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => Tweens.PathTo(target, false, path, duration, pathType, pathMode, resolution);

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => Tweens.PathTo(target, true, path, duration, pathType, pathMode, resolution);

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
            => Target(Tweens.PunchTo(() => target.localPosition, x => target.localPosition = snapping ? new Vector3(Mathf.Round(x.x), Mathf.Round(x.y), Mathf.Round(x.z)) : x,
                punch, duration, vibrato, elasticity), target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
            => Target(Tweens.ColorTo(() => target.color, x => target.color = x, endValue, duration), target);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
            => Target(Tweens.AlphaTo(() => target.color, x => target.color = x, endValue, duration), target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Target(Tweens.ColorTo(() => target.color, x => target.color = x, endValue, duration), target);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
            => Target(Tweens.AlphaTo(() => target.color, x => target.color = x, endValue, duration), target);

        /// <summary>Kills the tweens whose target is this object; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

        internal static T Target<T>(T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public static class Extensions
    {
        /// <summary>How the tween reads its start: SetPunch makes an array tween's values offsets from the start.</summary>
        public static T SetSpecialStartupMode<T>(this T t, SpecialStartupMode mode) where T : Tween
        {
            if (t != null) t.specialStartupMode = mode;
            return t;
        }

        /// <summary>Marks a tween that can't be turned into a From tween; this stand-in has no From, so it only passes it on.</summary>
        public static TweenerCore<T1, T2, TPlugOptions> NoFrom<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t) where TPlugOptions : struct => t;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>The way a path tween goes: the start point, then the waypoints, straight or on a Catmull-Rom curve.</summary>
    public class Path
    {
        readonly PathType type;
        readonly Vector3[] wps;
        readonly int resolution;
        Vector3[] points = new Vector3[0];
        float[] lengths = new float[0];

        internal Path(PathType type, Vector3[] waypoints, int resolution)
        {
            this.type = type;
            wps = waypoints ?? new Vector3[0];
            this.resolution = Math.Max(1, resolution);
        }

        internal void Build(Vector3 start)
        {
            var p = new List<Vector3> { start };
            p.AddRange(wps);
            var pts = new List<Vector3> { start };
            for (int i = 0; i < p.Count - 1; i++)
            {
                if (type == PathType.Linear) { pts.Add(p[i + 1]); continue; }
                Vector3 a = p[Math.Max(0, i - 1)], b = p[i], c = p[i + 1], d = p[Math.Min(p.Count - 1, i + 2)];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = (float)s / resolution, t2 = t * t, t3 = t2 * t;
                    pts.Add(0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * t2 + (3f * b - a - 3f * c + d) * t3));
                }
            }
            points = pts.ToArray();
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        /// <summary>The point at the given part (0..1) of the path's length.</summary>
        internal Vector3 Evaluate(float perc)
        {
            if (points.Length == 0) return Vector3.zero;
            float total = lengths[lengths.Length - 1];
            if (total <= 0f) return points[points.Length - 1];
            float d = perc * total;
            int i = 1;
            while (i < points.Length - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            return Vector3.LerpUnclamped(points[i - 1], points[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
        }
    }
}
