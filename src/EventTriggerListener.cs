/*
 * Pointer, selection and drag events of one UI object, handed to plain GameObject delegates (Lua panels hook these
 * through PanelManager). Get adds the listener to the object on first use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The event system calls the matching interface method when the object is hit; the delegates are
/// public fields, so assigning replaces a handler and += chains more.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
    IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onSelect;
    public VoidDelegate onBeginDrag;
    public VoidDelegate onDrag;
    public VoidDelegate onEndDrag;

    public static EventTriggerListener Get(GameObject go)
    {
        // Returns the component already on go or adds one, so repeated Get calls on the same
        // object share one set of delegates.
        return ObjectCommon.GetComponentAddIfNotExist<EventTriggerListener>(go);
    }

    private void Raise(VoidDelegate handler)
    {
        // An unset delegate is skipped, so events with no handler are ignored; handlers get the
        // object this component sits on, not the event data.
        if (handler != null)
            handler(gameObject);
    }

    public void OnPointerClick(PointerEventData eventData) { Raise(onClick); }
    public void OnPointerDown(PointerEventData eventData) { Raise(onDown); }
    public void OnPointerUp(PointerEventData eventData) { Raise(onUp); }
    public void OnPointerEnter(PointerEventData eventData) { Raise(onEnter); }
    public void OnPointerExit(PointerEventData eventData) { Raise(onExit); }
    /// <summary>
    /// OnSelect takes BaseEventData, because selection is not a pointer event.
    /// </summary>
    public void OnSelect(BaseEventData eventData) { Raise(onSelect); }
    public void OnBeginDrag(PointerEventData eventData) { Raise(onBeginDrag); }
    public void OnDrag(PointerEventData eventData) { Raise(onDrag); }
    public void OnEndDrag(PointerEventData eventData) { Raise(onEndDrag); }
}
