/*
 * Passes every pointer press on this image to the assigned step's OnClickArrow; Awake makes pixels
 * with alpha below 0.1 ignore hits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class TutorialMaskImage : MonoBehaviour, IPointerDownHandler
    {
        public TutorialStep Tutorial;

        private void Awake()
        {
            GetComponent<Image>().alphaHitTestMinimumThreshold = 0.1f;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Tutorial.OnClickArrow();
        }
    }
}
