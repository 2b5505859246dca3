/*
 * Builds the level editor's chip palette and tracks which chip is selected. Start fills a grid
 * with one instance of a prefab loaded from Resources for each visible chip definition and
 * attaches pointer triggers to each one. Pressing a chip routes through HandleMouse, which swaps
 * the selection and calls OnUnSelect and OnSelect on the chips. Clicking the panel background, or
 * the ClearSelect editor event, clears the selection. Static fields hold the gravity click counter
 * and the gravity overlay flag, so every instance of the panel shares them. OnGUI outlines the
 * selected chip on each repaint.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
namespace MatchGame.MatchEditor
{
    public class EditorChipMenuPanel : MonoBehaviour
    {
        /// <summary>
        /// Flipped by each right click on a gravity chip and passed to ShowGravity.
        /// </summary>
        private static bool GravityShow = false;

        /// <summary>
        /// Excluded from serialization, so the selection starts empty when the panel loads and only
        /// changes at runtime.
        /// </summary>
        [System.NonSerialized]
        public UIChipMenu CurrentChipMenu = null;

        public UnityEngine.UI.GridLayoutGroup ContentGridLayoutGroup = null;

        private float _gridSize = 0.0f;

        /// <summary>
        /// Counts left clicks on a gravity chip since ClearSelect last reset it to 0.
        /// </summary>
        static public int m_grivitytClick = 0;
        void Awake()
        {
            // Paired with the unregister in OnDestroy, so a destroyed panel stops receiving
            // ClearSelect.
            ClientEventManager.instance.RegisterEvent(EditorEvent.ClearSelect, ClearSelect);
        }

        // Use this for initialization
        void Start()
        {
            // A click on the panel itself, outside any chip, cancels the current selection.
            EventTrigger pTrigger = gameObject.AddComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();

            entry.eventID = EventTriggerType.PointerClick;

            entry.callback = new EventTrigger.TriggerEvent();

            entry.callback.AddListener((evt) =>
            {
                this.CancelSelect();
            });
            pTrigger.triggers.Add(entry);
            // Every cell is square, sized from the editor UI config.
            _gridSize = EditorUIConfig.Inst.GridSizeInMenu;
            ContentGridLayoutGroup.cellSize = new Vector2(_gridSize, _gridSize);
            GameObject gimeObj = Resources.Load("Extension/GridChipDrawer") as GameObject;

            foreach (var item in SingletonBase<EditorChipResourceMgr>.GetInstance().m_chip_editordefin.chips)
            {
                // Chip definitions marked not visible get no palette entry.
                if(item.visable == false)
                {
                    continue;
                }
                var chipInst = GameObject.Instantiate(gimeObj);
                UIChipMenu comp = chipInst.GetComponent<UIChipMenu>();
                // Adds the menu component if the prefab does not already carry one, so every cell
                // has a UIChipMenu to select.
                if (comp == null)
                {
                   comp=  chipInst.AddComponent<UIChipMenu>();
                }
                comp.ChipTool = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(item.chip_id);

                chipInst.transform.SetParent(ContentGridLayoutGroup.transform);

                // SetParent keeps the world transform by default, so the scale is reset to match
                // the grid's local space.
                chipInst.transform.localScale = Vector3.one;
                chipInst.name = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(item.chip_id);


                EventTrigger trigger = chipInst.AddComponent<EventTrigger>();

                EventTrigger.Entry pointDownEntry = new EventTrigger.Entry();

                pointDownEntry.eventID = EventTriggerType.PointerDown;

                pointDownEntry.callback = new EventTrigger.TriggerEvent();

                // Passes the pressed button and this cell's menu component to HandleMouse.
                pointDownEntry.callback.AddListener((evt) =>
                {
                    PointerEventData pEvent = evt as PointerEventData;
                    UIChipMenu uiChipMenu = chipInst.GetComponent<UIChipMenu>();
                    this.HandleMouse(pEvent.button, uiChipMenu);
                });
                trigger.triggers.Add(pointDownEntry);

                EventTrigger.Entry pointEnterEntry = new EventTrigger.Entry();

                pointEnterEntry.eventID = EventTriggerType.PointerEnter;

                pointEnterEntry.callback = new EventTrigger.TriggerEvent();

                // Shows the chip's tip name at the cell's screen position and hides it again on
                // pointer exit.
                pointEnterEntry.callback.AddListener((evt) =>
                {
                    UIChipMenu uiChipMenu = chipInst.GetComponent<UIChipMenu>();
                    Vector2 pos = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, uiChipMenu.transform.position);
                    EditorMainWindow.Inst.ShowTip(SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(uiChipMenu.ChipTool.chip_id), pos);
                });
                trigger.triggers.Add(pointEnterEntry);

                EventTrigger.Entry pointExitEntry = new EventTrigger.Entry();

                pointExitEntry.eventID = EventTriggerType.PointerExit;

                pointExitEntry.callback = new EventTrigger.TriggerEvent();

                pointExitEntry.callback.AddListener((evt) =>
                {
                    EditorMainWindow.Inst.HideTip();
                });

                trigger.triggers.Add(pointExitEntry);
            }

        }
        void OnDestroy()
        {
            ClientEventManager.instance.UnRegisterEvent(EditorEvent.ClearSelect, ClearSelect, true);
        }
        /// <summary>
        /// A left press selects the chip. A right press on the selected chip calls
        /// OnSelectMouseClick, and a right press on any other chip selects it.
        /// </summary>
        public void HandleMouse(eEditorSimulateMouseButton evt, UIChipMenu chip)
        {
            if (evt == eEditorSimulateMouseButton.Left)
            {
                if (CurrentChipMenu != chip)
                {
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnUnSelect(this, this);
                    }
                    CurrentChipMenu = chip;
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnSelect(evt, this, this);
                    }
                }
                // With a gravity chip, the first left press does nothing, the second calls
                // SetGravityDefault, and the third and later call SetAllGravity. The counter rises
                // by one on each press.
                if (CurrentChipMenu.ChipTool.chip_type == EChipType.CT_Gravity)
                {
                    if (m_grivitytClick == 1)
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetGravityDefault();
                    else if (m_grivitytClick > 1)
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetAllGravity();
                    m_grivitytClick++;
                }
            }
            else if (evt == eEditorSimulateMouseButton.Right)
            {
                if (CurrentChipMenu == chip)
                {
                    CurrentChipMenu.OnSelectMouseClick(evt, this,this);
                }
                else if (CurrentChipMenu != chip)
                {
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnUnSelect(this, this);
                    }
                    CurrentChipMenu = chip;
                    if (CurrentChipMenu != null)
                    {
                        CurrentChipMenu.OnSelect(evt, this, this);
                    }
                }
                // Each right press on a gravity chip toggles the shared overlay flag and passes
                // the new value to ShowGravity.
                if (CurrentChipMenu.ChipTool.chip_type == EChipType.CT_Gravity)
                {
                    GravityShow =!GravityShow ;
                    SingletonBase<EditorLevelDataMgr>.GetInstance().ShowGravity(GravityShow);
                }
            }
            
            
        }

 
        /// <summary>
        /// Unlike ClearSelect, this only drops the chip selection and leaves the brush and the
        /// gravity counter as they are.
        /// </summary>
        private void CancelSelect()
        {
            if (CurrentChipMenu != null)
            {
                CurrentChipMenu.OnUnSelect(this, this);
                CurrentChipMenu = null;
            }
        }

        void OnGUI()
        {
            // Drawing only during the Repaint event avoids drawing the quad again for layout and
            // input events.
            if (Event.current.type == EventType.Repaint)
            {
                if (CurrentChipMenu != null)
                {
                    RectTransform parent = CurrentChipMenu.GetComponent<RectTransform>();
                    Rect rect = parent.rect;
                    // The rect's corner moves from the chip's local space to world space and then
                    // to screen space through the editor camera.
                    rect.position = parent.TransformPoint(rect.position);
                    rect.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, rect.position);

                    EditorDrawUtils.DrawQuad(rect, Color.white, true);
                }
            }
        }
        /// <summary>
        /// Resets all selection state: the chip, the birth-point brush type, the editor brush, and
        /// the gravity click counter.
        /// </summary>
        void ClearSelect(ClientEvent p_event)
        {
            if (CurrentChipMenu != null)
            {
                CurrentChipMenu.OnUnSelect(this, this);
            }

            SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType = EChipType.CT_None;

            EditorBrush.ClearSelect();

            CurrentChipMenu = null;

            m_grivitytClick = 0;
        }
    }
}
