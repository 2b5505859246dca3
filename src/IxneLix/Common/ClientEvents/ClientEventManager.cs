/*
 * Keeps one handler list per int event id, shared by the enum overloads through Convert.ToInt32
 * and by PushEvent4ChipId through its cast. Every push wraps its arguments in a ClientEvent;
 * queued ones carry an absolute due time taken from Time.time and wait in m_Queue until an
 * OnUpdate at or after that time. Dispatch is the one place handlers run, both for immediate
 * pushes and for the queue.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.ClientEvents
{
    /// <summary>
    /// In-process event bus: handlers registered per event id (a handler registered again is kept once: the town's task
    /// events are set up by the game logic and again by the debug panel); an event pushed directly reaches them at
    /// once, otherwise (or with a delay) it is queued and sent from OnUpdate once its delay has passed.
    /// </summary>
    public class ClientEventManager : MonoBehaviourSingle<ClientEventManager>
    {
        private class Pending
        {
            public ClientEvent evt;
            public float time;
        }

        private readonly Dictionary<int, List<Action<ClientEvent>>> m_Handlers = new Dictionary<int, List<Action<ClientEvent>>>();
        private readonly List<Pending> m_Queue = new List<Pending>();

        public void RegisterEvent(int eventId, Action<ClientEvent> handler)
        {
            if (handler == null)
                return;
            List<Action<ClientEvent>> list;
            if (!m_Handlers.TryGetValue(eventId, out list))
                m_Handlers[eventId] = list = new List<Action<ClientEvent>>();
            // Delegate equality compares target and method, so the same method on the same object
            // is stored once.
            if (!list.Contains(handler))
                list.Add(handler);
        }

        public void RegisterEvent(Enum eventId, Action<ClientEvent> handler)
        {
            RegisterEvent(Convert.ToInt32(eventId), handler);
        }

        public void UnRegisterEvent(int eventId, Action<ClientEvent> handler, bool directly = true)
        {
            List<Action<ClientEvent>> list;
            if (m_Handlers.TryGetValue(eventId, out list))
                list.Remove(handler);
        }

        public void UnRegisterEvent(Enum eventId, Action<ClientEvent> handler, bool directly = true)
        {
            UnRegisterEvent(Convert.ToInt32(eventId), handler, directly);
        }

        public void PushEvent(NetManagertoLua.GameEventID eventId, bool directly = true, float delay = 0f, params object[] args)
        {
            PushEvent((int)eventId, directly, delay, args);
        }

        public void PushEvent4ChipId(uint chipId, bool directly, float delay, params object[] args)
        {
            PushEvent((int)chipId, directly, delay, args);
        }

        public void PushEvent(int eventId, bool directly, float delay, params object[] args)
        {
            ClientEvent evt = new ClientEvent(eventId, args);
            // A push with directly set but a positive delay is still queued: a delay of 0.5 sets
            // the due time to Time.time + 0.5.
            if (directly && delay <= 0f)
                Dispatch(evt);
            else
                m_Queue.Add(new Pending { evt = evt, time = Time.time + delay });
        }

        private void Dispatch(ClientEvent evt)
        {
            List<Action<ClientEvent>> list;
            if (!m_Handlers.TryGetValue(evt.EventId, out list))
                return;
            // Runs over a copy, so a handler may register or unregister during dispatch; the
            // change applies from the next event.
            foreach (Action<ClientEvent> handler in list.ToArray())
            {
                try
                {
                    handler(evt);
                }
                catch (Exception e)
                {
                    // A throwing handler is logged and the remaining handlers still run.
                    Debug.LogException(e);
                }
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            if (m_Queue.Count == 0)
                return;
            float now = Time.time;
            // Due entries are collected before removal, so events that handlers queue during this
            // dispatch wait for a later update, even with no delay.
            List<Pending> due = m_Queue.FindAll(p => p.time <= now);
            m_Queue.RemoveAll(p => p.time <= now);
            foreach (Pending p in due)
                Dispatch(p.evt);
        }

        public override void Clear()
        {
            // Drops only pending events; registered handlers stay.
            m_Queue.Clear();
        }
    }
}
