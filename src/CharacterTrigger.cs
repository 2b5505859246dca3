/*
 * Forwards pointer clicks on this object's EventTrigger to one registered Action. A click does
 * nothing until RegisterCallback supplies an action, and registering again replaces the earlier
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class CharacterTrigger : MonoBehaviour
{
    EventTrigger trigger;
    Action callbackOnClick;
    void Awake()
    {
        trigger = GetComponent<EventTrigger>();
        // The new list drops any entries set up earlier, so only the click entry added here calls
        // Callback.
        trigger.triggers = new List<EventTrigger.Entry>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener(Callback);
        trigger.triggers.Add(entry);
    }

    void Callback(BaseEventData data)
    {
        if (callbackOnClick != null)
            callbackOnClick();
    }

    public void RegisterCallback(Action callback)
    {
        callbackOnClick = callback;
    }
}
