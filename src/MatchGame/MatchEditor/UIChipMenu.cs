/*
 * Menu entry for one chip type in the editor's chip menu. Start shows the chip's menu icon from
 * EditorChipResourceMgr. The selection callbacks make the chip the current EditorBrush or clear
 * it, and on right-click they open the chip's own settings UI when one is registered.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using System;

namespace MatchGame.MatchEditor
{
    public class UIChipMenu : MonoBehaviour
    {
        /// <summary>
        /// Not serialized, so it must be assigned in code before Start for the icon to load.
        /// </summary>
        [NonSerialized]
        public IxneLix.Common.Config.PBChip ChipTool;
        private Image image;

        protected void Start()
        {
            image = GetComponent<Image>();
            if (ChipTool != null)
            {
                var sprtie = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(ChipTool.chip_id);
                if (sprtie != null)
                {
                    image.sprite = sprtie;
                }
            }            
        }
        public virtual void OnSelect(eEditorSimulateMouseButton evt, EditorChipMenuPanel menu, MonoBehaviour from)
        {
            EditorBrush.Selected(ChipTool.chip_type, ChipTool, image);

            // A right-click both selects the chip and opens its settings UI; a null or empty UI
            // name leaves only the selection.
            if (evt == eEditorSimulateMouseButton.Right)
            {
                var ui = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorMenuUI(ChipTool.chip_id);
                if (ui == null||ui==string.Empty)
                {
                    return;
                }
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI(ui);
            }
        }
        /// <summary>
        /// Opens the settings UI on right-click without changing the brush.
        /// </summary>
        public virtual void OnSelectMouseClick(eEditorSimulateMouseButton evt, EditorChipMenuPanel menu, MonoBehaviour from)
        {
            if (evt == eEditorSimulateMouseButton.Right)
            {
                var ui = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorMenuUI(ChipTool.chip_id);
                if (ui == null || ui == string.Empty)
                {
                    return;
                }
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI(ui);
            }
        }
        public virtual void OnUnSelect(EditorChipMenuPanel menu, MonoBehaviour from)
        {
            // The brush is cleared only if it is still this entry's chip, so unselecting this
            // entry does not discard a brush chosen elsewhere.
            if (EditorBrush.Current != null && EditorBrush.Current.BrushType == ChipTool.chip_type && EditorBrush.Current.Chip_Tool == ChipTool)
            {
                EditorBrush.ClearSelect();
            }
            // The static m_grivitytClick on EditorChipMenuPanel is reset on every unselect,
            // whether or not the brush was cleared.
            EditorChipMenuPanel.m_grivitytClick = 0;
        }
    }
}
