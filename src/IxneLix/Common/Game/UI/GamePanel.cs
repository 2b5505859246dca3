/*
 * Holds inspector-wired references for the in-level HUD. GameCtrl reads and toggles these fields,
 * and the panel itself holds no logic.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace IxneLix.Common.Game.UI
{
    public class GamePanel : Panel
    {
        [Tooltip("The setting button")]
        public UnityEngine.UI.Button btnSetting;

        [Tooltip("The light hammer button")]
        public UnityEngine.UI.Button btnLightHammer;

        [Tooltip("The heavy hammer button")]
        public UnityEngine.UI.Button btnHeavyHammer;

        /// <summary>
        /// As GameCtrl uses them, suffix 1 belongs to the light hammer slot and suffix 2 to the
        /// heavy hammer slot. Each slot shows either its icon and number background or its lock
        /// background.
        /// </summary>
        public GameObject objIcon1;
        public GameObject objIcon2;

        public GameObject objNumberBg1;
        public GameObject objNumberBg2;

        public GameObject objLockBg1;
        public GameObject objLockBg2;

        public UnityEngine.UI.Text textLightHammerNumber;
        public UnityEngine.UI.Text textHeavyHammerNumber;

        public GameObject addLightHammerObj;
        public GameObject addHeavyHammerObj;

        [Tooltip("The text of left step")]
        public UnityEngine.UI.Text textStep;

        [Tooltip("The text of level number")]
        public UnityEngine.UI.Text textLevel;

        [Tooltip("It's the line to separate")]
        public UnityEngine.UI.Image imageLine;

        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old name goTargetTemplate.
        /// </summary>
        [Tooltip("The template of the target complete check")]
        [FormerlySerializedAs("goTargetTemplate")]
        public LevelGoalItemPanel targetTemplate;

        public UnityEngine.UI.Button btnFinishLevel;
    }
}
