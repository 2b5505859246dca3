/*
 * The base class for clickable map buildings. OnLoad sets the loaded flag and connects pointer
 * click, down and up on the element's EventTrigger to three virtual callbacks that subclasses
 * override. InitEventTrigger reuses an existing EventTrigger or adds one, then replaces its entry
 * list, so any earlier entries are dropped before the three new ones are added. OnUnLoad only
 * clears the flag; the listeners stay attached.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;

public abstract class BuildingBase : MapResBase
{
	public int buildId;
    public int groupIndex;
    EventTrigger trigger;
	public PBMapGridLayer GridLayer;
    private IEnumerator timeCalcuEnum;

    public MapElement element;

    [SerializeField]
    public bool enterEdit = false;
    private Action _handleAnimFinished;
    private bool calculatingTime = false;
    private bool _loaded;
    private PBBuildingData saveData;
    private EventTrigger.Entry onClick;
    private EventTrigger.Entry beginHold;
    private EventTrigger.Entry endHold;
    public override void OnLoad()
    {
        _loaded = true;
        InitEventTrigger();

    }

    public override void OnUnLoad()
    {
        _loaded = false;
    }

    protected virtual void Awake()
    {

    }

    protected  virtual void Start()
    {
       
    }

    /// <summary>
    /// Requires trigger to be set, so it is called only from InitEventTrigger after the component
    /// is found or added.
    /// </summary>
    private void RegisterInputEvent()
    {
        onClick = new EventTrigger.Entry();
        onClick.eventID = EventTriggerType.PointerClick;
        onClick.callback.AddListener(CallbackOnClick);
        trigger.triggers.Add(onClick);

        beginHold = new EventTrigger.Entry();
        beginHold.eventID = EventTriggerType.PointerDown;
        beginHold.callback.AddListener(CallbackOnHold);
        trigger.triggers.Add(beginHold);

        endHold = new EventTrigger.Entry();
        endHold.eventID = EventTriggerType.PointerUp;
        endHold.callback.AddListener(CallbackOnEndHold);
        trigger.triggers.Add(endHold);
    }

    /// <summary>
    /// This only returns early, and nothing follows the check, so an override that calls it must
    /// repeat the IsLock check to stop its own work.
    /// </summary>
    protected virtual void CallbackOnClick(BaseEventData data)
    {
        if (CameraController.IsLock)
        {
            return;
        }
    }

    protected virtual void CallbackOnHold(BaseEventData data)
    {

    }

    protected virtual void CallbackOnEndHold(BaseEventData data)
    {

    }


    /// <summary>
    /// When element is null this does nothing: trigger stays unset and no callbacks are registered.
    /// </summary>
    public void InitEventTrigger()
    {
        if (element != null)
        {
            // The assignment inside the condition relies on Unity's bool conversion for objects,
            // which is false when no component was found.
            if (!(trigger = element.GetComponent<EventTrigger>()))
            {
                trigger = element.gameObject.AddComponent<EventTrigger>();
            }
            // A fresh list means repeated OnLoad calls do not add duplicate entries.
            trigger.triggers = new List<EventTrigger.Entry>();
            RegisterInputEvent();
        } 

    }
	
}
