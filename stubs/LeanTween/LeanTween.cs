// Stand-in for the LeanTween plug-in: delayed calls (with a value for the callback), moves of a GameObject, cancel,
// and sequences of delays and callbacks - timed by the engine's frame loop through a hidden DontDestroyOnLoad object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween s_Instance;
    static readonly List<LTDescr> s_Running = new List<LTDescr>();

    /// <summary>Calls back after the delay with the value given by setOnCompleteParam.</summary>
    public static LTDescr delayedCall(float delayTime, Action<object> callback)
        => Add(new LTDescr { delay = delayTime, onCompleteObject = callback });

    /// <summary>Moves the object's position to the point in the given time (linearly).</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var d = new LTDescr { target = gameObject, to = to, time = time };
        d.onStart = () => d.from = gameObject.transform.position;
        d.onUpdate = t => gameObject.transform.position = Vector3.LerpUnclamped(d.from, d.to, t);
        return Add(d);
    }

    /// <summary>Stops every tween of the object, without their callbacks.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (gameObject != null) s_Running.RemoveAll(d => ReferenceEquals(d.target, gameObject));
    }

    public static LTSeq sequence(bool initSequence = true) => new LTSeq();

    internal static LTDescr Add(LTDescr d)
    {
        if (s_Instance == null)
        {
            s_Running.Clear();
            var go = new GameObject("~LeanTween") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<LeanTween>();
        }
        d.createdFrame = Time.frameCount;
        s_Running.Add(d);
        return d;
    }

    void Update()
    {
        foreach (var d in s_Running.ToArray())
        {
            if (d.createdFrame == Time.frameCount || !s_Running.Contains(d)) continue;
            if (d.target is GameObject go && go == null) { s_Running.Remove(d); continue; }
            d.passed += Time.deltaTime;
            if (d.passed < d.delay - 1e-5f) continue;
            float t = d.passed - d.delay >= d.time - 1e-5f ? 1f : Mathf.Clamp01((d.passed - d.delay) / d.time);
            try
            {
                if (!d.started) { d.started = true; d.onStart?.Invoke(); }
                d.onUpdate?.Invoke(t);
                if (t < 1f) continue;
                s_Running.Remove(d);
                d.onCompleteObject?.Invoke(d.onCompleteParam);
            }
            catch (Exception ex) { s_Running.Remove(d); Debug.LogException(ex); }
        }
    }

    void OnDestroy()
    {
        if (s_Instance != this) return;
        s_Instance = null;
        s_Running.Clear();
    }
}

/// <summary>One running tween or delayed call.</summary>
public class LTDescr
{
    internal object target;
    internal Vector3 from, to;
    internal float delay, time, passed;
    internal bool started;
    internal int createdFrame;
    internal Action onStart;
    internal Action<float> onUpdate;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }
}

/// <summary>A time line: each appended callback runs after the delays appended before it.</summary>
public class LTSeq
{
    readonly float startTime = Time.time;
    float total;

    public LTSeq append(float delay)
    {
        total += delay;
        return this;
    }

    public LTSeq append(Action callback) => append(o => callback(), null);

    public LTSeq append(Action<object> callback, object obj)
    {
        LeanTween.delayedCall(Math.Max(0f, startTime + total - Time.time), callback).setOnCompleteParam(obj);
        return this;
    }
}
