/*
 * When pressed, this UI element raises its serializable ClickEvent with its configured ChipId,
 * which passes the chip to listeners wired to that event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace IxneLix.Common.Game
{
    [System.Serializable]
    public class CheatChipClickEvent : UnityEvent<uint> { }

    public class CheatChip : MonoBehaviour, IPointerDownHandler
    {
        public uint ChipId;
        public CheatChipClickEvent ClickEvent;

        public void OnPointerDown(PointerEventData eventData)
        {
            ClickEvent.Invoke(ChipId);
        }
    }
}
