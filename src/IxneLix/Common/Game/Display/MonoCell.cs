/*
 * Every frame, paints this object's Image red while the owning cell has the UnReachableByGravity
 * flag and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game.Display
{
    public class MonoCell : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before the first Update runs, because Update reads it without a null
        /// check.
        /// </summary>
        [System.NonSerialized] public ICell CellOwner = null;
        private Image _image;
        void Start()
        {
            _image = GetComponent<Image>();
        }

        void Update()
        {
            if (CellOwner.HasFlag(eCellFlag.UnReachableByGravity))
            {
                _image.color = Color.red;
            }
            else
            {
                _image.color = Color.green;
            }
        }
    }
}
