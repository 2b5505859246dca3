/*
 * The level's frame clock. Logic actions run once per logic frame (one per FixedUpdate once Start has been called),
 * in priority order (birth points, cell begin/tick/end, other, replay) and in registration order within a priority;
 * FrameCount counts the logic frames. An action registered during a frame first runs in the next one. Display
 * actions run once per rendered frame. Every registration hands back an index whose Remove() stops the action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class FrameSchedule : SingletonDestroyOnLoad<FrameSchedule>
    {
        private class FrameAction : IFrameActionIndex
        {
            public Action Action;
            public int NextFrame;
            public int Count;
            public int IntervalFrames;
            public bool Removed;

            public void Remove()
            {
                Removed = true;
            }
        }

        private class Driver : MonoBehaviour
        {
            public FrameSchedule Schedule;

            void FixedUpdate()
            {
                Schedule.LogicFrame();
            }

            void Update()
            {
                Schedule.DisplayFrame();
            }
        }

        private readonly List<FrameAction>[] _actions = new List<FrameAction>[(int)eFrameActionPriority.COUNT];
        private readonly List<FrameAction> _displayActions = new List<FrameAction>();
        private Driver _driver;

        public FrameSchedule()
        {
            for (int i = 0; i < _actions.Length; i++)
            {
                _actions[i] = new List<FrameAction>();
            }
        }

        public int FrameCount { get; private set; }

        public void Start()
        {
            if (_driver == null)
            {
                _driver = Binder.gameObject.AddComponent<Driver>();
                _driver.Schedule = this;
            }
        }

        /// <summary>Runs <paramref name="action"/> every <paramref name="intervalFrames"/> logic frames (1 or less: every frame), <paramref name="count"/> times (-1: until removed).</summary>
        public IFrameActionIndex RegisterAction(eFrameActionPriority priority, Action action, int intervalFrames = 1, int count = -1)
        {
            FrameAction item = new FrameAction { Action = action, NextFrame = FrameCount + 1, Count = count, IntervalFrames = Math.Max(1, intervalFrames) };
            _actions[(int)priority].Add(item);
            return item;
        }

        /// <summary>Runs <paramref name="action"/> once, <paramref name="delayFrames"/> logic frames from now (at the earliest the next one); a delayed action has no interval.</summary>
        public IFrameActionIndex RegisterDelayAction(eFrameActionPriority priority, Action action, int delayFrames, int intervalFrames = -1)
        {
            FrameAction item = new FrameAction { Action = action, NextFrame = FrameCount + Math.Max(1, delayFrames), Count = 1, IntervalFrames = 1 };
            _actions[(int)priority].Add(item);
            return item;
        }

        public IFrameActionIndex RegisterDelayAction(eFrameActionPriority priority, Action<object> action, int delayFrames, object arg)
        {
            return RegisterDelayAction(priority, () => action(arg), delayFrames);
        }

        public IFrameActionIndex RegisterDisplayAction(Action action)
        {
            FrameAction item = new FrameAction { Action = action, Count = -1 };
            _displayActions.Add(item);
            return item;
        }

        public void RemoveAction(IFrameActionIndex index)
        {
            if (index != null)
            {
                index.Remove();
            }
        }

        private void LogicFrame()
        {
            FrameCount++;
            for (int p = 0; p < _actions.Length; p++)
            {
                List<FrameAction> list = _actions[p];
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    FrameAction item = list[i];
                    if (item.Removed || item.NextFrame > FrameCount)
                    {
                        continue;
                    }
                    item.NextFrame = FrameCount + item.IntervalFrames;
                    if (item.Count > 0 && --item.Count == 0)
                    {
                        item.Removed = true;
                    }
                    item.Action();
                }
                list.RemoveAll(a => a.Removed);
            }
        }

        private void DisplayFrame()
        {
            for (int i = 0, count = _displayActions.Count; i < count; i++)
            {
                if (!_displayActions[i].Removed)
                {
                    _displayActions[i].Action();
                }
            }
            _displayActions.RemoveAll(a => a.Removed);
        }
    }
}
