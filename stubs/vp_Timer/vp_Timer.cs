// Stand-in for the vp_Timer plug-in (the variant this game calls): delayed callbacks and timed ticks, fired from the
// engine's frame loop by a hidden DontDestroyOnLoad object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    /// <summary>Gets the seconds the timer has run: its delay, or for ticks the time since ticking began.</summary>
    public delegate void Callback(float time);
    public delegate void ArgCallback(object args);

    /// <summary>Stands for one scheduled timer; a new schedule with the same handle replaces the old one.</summary>
    public class Handle
    {
        internal Event timer;
    }

    internal class Event
    {
        public Callback callback;
        public ArgCallback argCallback;
        public object args;
        public Action onEnd;
        public float delay, duration = -1f, interval, elapsed, nextTick;
        public int createdFrame;
    }

    static vp_Timer s_Instance;
    static readonly List<Event> s_Timers = new List<Event>();

    public static void In(float delay, Callback callback, Handle timerHandle = null)
        => Schedule(new Event { callback = callback, delay = delay }, timerHandle);

    public static void In(float delay, ArgCallback callback, object arguments, Handle timerHandle = null)
        => Schedule(new Event { argCallback = callback, args = arguments, delay = delay }, timerHandle);

    /// <summary>After the delay, calls onTick every interval with the time since ticking began, for duration seconds
    /// (the last tick gets the full duration), then onEnd.</summary>
    public static void In(float delay, Callback onTick, Action onEnd, float duration, float interval, Handle timerHandle)
        => Schedule(new Event { callback = onTick, onEnd = onEnd, delay = delay, duration = Math.Max(0f, duration), interval = interval }, timerHandle);

    /// <summary>Cancels every timer that would call this callback.</summary>
    public static void Cancel(Callback callback)
    {
        if (callback != null) s_Timers.RemoveAll(e => Equals(e.callback, callback));
    }

    static void Schedule(Event e, Handle handle)
    {
        if (e.callback == null && e.argCallback == null && e.onEnd == null) return;
        if (s_Instance == null)
        {
            s_Timers.Clear();
            var go = new GameObject("vp_Timer") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<vp_Timer>();
        }
        if (handle != null)
        {
            s_Timers.Remove(handle.timer);
            handle.timer = e;
        }
        e.createdFrame = Time.frameCount;
        s_Timers.Add(e);
    }

    void Update()
    {
        foreach (var e in s_Timers.ToArray())
        {
            if (e.createdFrame == Time.frameCount || !s_Timers.Contains(e)) continue;
            e.elapsed += Time.deltaTime;
            if (e.elapsed < e.delay - 1e-5f) continue;
            try
            {
                if (e.duration < 0f)
                {
                    s_Timers.Remove(e);
                    if (e.argCallback != null) e.argCallback(e.args);
                    else e.callback(e.elapsed);
                    continue;
                }
                float t = Math.Max(0f, e.elapsed - e.delay);
                bool end = t >= e.duration - 1e-5f;
                if (end) s_Timers.Remove(e);
                if (end || t >= e.nextTick - 1e-5f)
                {
                    e.nextTick += e.interval;
                    if (e.nextTick <= t) e.nextTick = t + e.interval;
                    e.callback?.Invoke(end ? e.duration : t);
                }
                if (end) e.onEnd?.Invoke();
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }

    void OnDestroy()
    {
        if (s_Instance != this) return;
        s_Instance = null;
        s_Timers.Clear();
    }
}
