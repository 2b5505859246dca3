/*
 * One goal widget: the chip icon, the completion check and the remaining count text, all set by
 * GameCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game.UI
{
    public class LevelGoalItemPanel : Panel
    {
        [Tooltip("The target icon")]
        public Image icon;

        [Tooltip("The complete check icon")]
        public Image check;

        [Tooltip("The left target num")]
        public Text text;
    }
}
