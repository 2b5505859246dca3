/*
 * Drives the panel for editing the random chip patterns held by EditorRandomChipManager. Start
 * finds the child widgets and builds one clickable icon per birthable chip. It then subscribes to
 * the manager's events and starts ReflectionDate, which waits for the manager's pattern list and
 * builds a row for each saved pattern. After that, edits go to the manager first, and the panel
 * changes rows and icons only in the event handlers. For example, a left click on an icon asks the
 * manager to add that chip, and the AddChip handler then hides the icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using IxneLix.Common;
using IxneLix;
namespace MatchGame.MatchEditor
{
    public class RandomChipSetPanel : UIBase
    {
        public Font text_style;

        private Button m_AddBtn;
        private GameObject m_template;
        private Transform chips_root;
        private Button m_closeBtn;

        private Text m_title;

        private RandomChipParameter _currentParmeter;

        /// <summary>
        /// Maps each chip id to its icon. An icon is hidden while the selected pattern holds that
        /// chip.
        /// </summary>
        private Dictionary<uint, GameObject> chips = new Dictionary<uint, GameObject>();

        private List<Toggle> toggles = new List<Toggle>();
        /// <summary>
        /// parmeters and toggles are kept in step, one entry per row in build order, so index i
        /// names the same row in both.
        /// </summary>
        private List<RandomChipParameter> parmeters = new List<RandomChipParameter>();

        /// <summary>
        /// This is the last row toggled on; until one exists, icon clicks add nothing.
        /// </summary>
        private Toggle _activeToggle;

        void Start()
        {
            m_AddBtn = transform.Find("loop/pattern/Viewport/Content/Button").GetComponent<Button>();
            m_closeBtn = transform.Find("loop/close_btn").GetComponent<Button>();
            m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            chips_root = transform.Find("loop/chips");
            m_title = transform.Find("loop/Image/Text").GetComponent<Text>();

            // The title is chosen once, from the manager's brush type at the moment the panel
            // starts.
            if (SingletonBase<EditorRandomChipManager>.GetInstance()._currentBrushType == IxneLix.Common.Config.EChipType.CT_InitGroup)
            {
                m_title.text = "InitGroupChips";
            }
            else
            {
                m_title.text = "InitRandomChips";
            }

            InitChips();
            m_AddBtn.onClick.AddListener(AddNewPattern);
            m_closeBtn.onClick.AddListener(Close);

            // These handlers stay subscribed until OnDestroy, including while the panel is hidden.
            SingletonBase<EditorRandomChipManager>.GetInstance().OnCreatRandomChip += OnCreatRandomChip;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip += OnDeleteRandomChip;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnSelectChanege += OnSelectChanege;

            SingletonBase<EditorRandomChipManager>.GetInstance().OnAddChip += AddChip;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnRemoveChip += RemoveChip;
            StartCoroutine(ReflectionDate());
        }

        public void Close()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("random_chipPanel",
                                                            false,
                                                            false);
        }

        private void AddNewPattern()
        {
            SingletonBase<EditorRandomChipManager>.GetInstance().CreatRandomChip();
        }

        private void OnCreatRandomChip(PBBirthPattern Point, bool iscreate)
        {
            if (m_template == null)
            {
                m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            }
            GameObject cell = GameObject.Instantiate(m_template, m_template.transform.parent);

            // The clone is created as the last child and is moved to just before the child that
            // was last before it. With three children, for example, it goes to index 1.
            int p_count = m_template.transform.parent.childCount;
            cell.transform.SetSiblingIndex(p_count - 2);
            cell.SetActive(true);

            RandomChipParameter parameter = cell.AddComponent<RandomChipParameter>();
            parameter.m_del_btn = cell.transform.Find("delete_btn").GetComponent<Button>();
            // The row's index is its upcoming position in parmeters, since it is added to that
            // list below.
            parameter.SetIndx(parmeters.Count);
            parameter.text_font = text_style;
            parameter.Init();

            // Saved chips appear on the row with their stored weight. Their icons are hidden
            // later, when OnSelectChanege runs for this row.
            if (Point.chips != null)
            {
                for (int i = 0; i < Point.chips.Count; i++)
                {
                    parameter.SetChip(Point.chips[i].chip_id, (int)Point.chips[i].weight);
                }
            }
            Toggle t_toggle = cell.transform.Find("select_toggle").GetComponent<Toggle>();

            toggles.Add(t_toggle);
            parmeters.Add(parameter);

            int selectindex = 0;
            // A newly created pattern is selected. Rows rebuilt from saved data select the
            // manager's stored index instead, so with stored index 2, no row is selected until the
            // third row is built.
            if (iscreate)
            {
                selectindex = toggles.Count - 1;
            }
            else
            {
                selectindex = SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
            }

            // The new toggle's listener is attached only after this loop, so setting its isOn here
            // doesn't reach OnToggleClick; the direct call covers that.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (i == selectindex)
                {
                    toggles[i].isOn = true;
                    OnToggleClick(toggles[i],
                                  true);
                }
                else
                {
                    toggles[i].isOn = false;
                }
            }

            t_toggle.onValueChanged.AddListener(delegate (bool value)
            {
                OnToggleClick(t_toggle,
                              value);
            });
        }

        public void OnToggleClick(Toggle t_toggle,
                                        bool value)
        {
            // Turning a toggle off does nothing. Turning one on finds its position by reference
            // and passes that position to the manager.
            if (value)
            {
                for (int i = 0; i < toggles.Count; i++)
                {
                    if (toggles[i] == t_toggle)
                    {
                        _activeToggle = t_toggle;
                        SingletonBase<EditorRandomChipManager>.GetInstance().SelectRandomChip(i);
                    }
                }
            }
        }

        private void InitChips()
        {
            // Only chips that are birthable and have a menu icon get an icon. Two entries with the
            // same chip_id would make Dictionary.Add throw.
            foreach (PBChip chip in SingletonBase<EditorChipResourceMgr>.GetInstance().chip_data_Editor.Keys)
            {
                if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsBirthable(chip.chip_id))
                {
                    Sprite sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                    if (sprite != null)
                    {
                        GameObject t_obj = new GameObject(SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(chip.chip_id),
                                                          typeof(Image));
                        Image m_img = t_obj.GetComponent<Image>();
                        m_img.transform.SetParent(chips_root);
                        m_img.transform.localScale = Vector3.one;
                        m_img.sprite = sprite;
                        EventTrigger trigger = m_img.gameObject.AddComponent<EventTrigger>();
                        EventTrigger.Entry pointerClick = new EventTrigger.Entry
                        { eventID = EventTriggerType.PointerDown, callback = new EventTrigger.TriggerEvent() };
                        // Each icon passes the pressed pointer button and its own chip id to
                        // HandleMouse on PointerDown.
                        pointerClick.callback.AddListener(evt =>
                                                          {
                                                              PointerEventData eventData = evt as PointerEventData;
                                                              HandleMouse((eEditorSimulateMouseButton)eventData.button, chip.chip_id);
                                                          });

                        trigger.triggers.Add(pointerClick);

                        chips.Add(chip.chip_id, m_img.gameObject);
                    }
                }
            }
        }

        private void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            // Only the left button adds a chip, and only after a row has been toggled on.
            if (button == eEditorSimulateMouseButton.Left)
            {
                if (_activeToggle == null)
                {
                    return;
                }
                SingletonBase<EditorRandomChipManager>.GetInstance().AddRandomChip(chip_id);
            }
        }

        private void OnSelectChanege(int index)
        {
            // index must be a valid row position. All rows are deselected and locked before the
            // chosen row is selected and made settable.
            _currentParmeter = parmeters[index];
            for (int i = 0; i < parmeters.Count; i++)
            {
                parmeters[i].Selected(false);
                parmeters[i].canbeset = false;
            }
            _currentParmeter.Selected(true);
            _currentParmeter.canbeset = true;

            // All icons are shown again and then the chips already in the chosen pattern are
            // hidden, so the grid offers only chips not yet in it.
            foreach (uint p_chip_id in chips.Keys)
            {
                chips[p_chip_id].SetActive(true);
            }
            if (_currentParmeter != null || _currentParmeter.chips.Count > 0)
            {
                foreach (uint p_chip_id in _currentParmeter.chips.Keys)
                {
                    chips[p_chip_id].SetActive(false);
                }
            }
        }

        private void OnDeleteRandomChip(int index,
                                        EChipType type)
        {
            RandomChipParameter m_parmeter = parmeters[index];
            // When the deleted row is the selected one, all icons are shown again because no
            // pattern now hides any of them.
            if (m_parmeter == _currentParmeter)
            {
                foreach (uint chip_id in chips.Keys)
                {
                    chips[chip_id].SetActive(true);
                }
            }
            // Both lists drop the same position, and the remaining rows are renumbered: rows 0,1,2
            // with 1 deleted leave rows that report 0 and 1.
            parmeters.Remove(m_parmeter);
            toggles.Remove(toggles[index]);

            GameObject.DestroyImmediate(m_parmeter.gameObject);

            for (int i = 0; i < parmeters.Count; i++)
            {
                parmeters[i].SetIndx(i);
            }

            if (toggles != null)
            {
                // After a delete, the first remaining row is selected, if any remain.
                if (toggles.Count > 0)
                {
                    toggles[0].isOn = true;
                    OnToggleClick(toggles[0],
                                  true);
                }
            }
        }

        private void AddChip(int index,
                             uint chip_id)
        {
            // chip_id must have an icon. The icon is hidden and the current row shows the chip
            // with weight 1; index isn't used.
            chips[chip_id].SetActive(false);
            if (_currentParmeter != null)
            {
                _currentParmeter.SetChip(chip_id,
                                         1);
            }
        }

        private void RemoveChip(int index,
                                uint chip_id)
        {
            // Only the icon comes back; this handler leaves the row's own chip display unchanged.
            if (chips.ContainsKey(chip_id))
            {
                chips[chip_id].SetActive(true);
            }
        }

        private IEnumerator ReflectionDate()
        {
            // Waits frame by frame until the manager has an active list, then builds a row for
            // each saved pattern with iscreate false.
            while (SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup == null)
            {
                yield return 0;
            }
            for (int i = 0;
                 i < SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup.Count;
                 i++)
            {
                OnCreatRandomChip(SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup[i],
                                  false);
            }
            yield return 0;
        }

        private void OnDestroy()
        {
            // Unsubscribing here keeps the manager's events from calling into a destroyed panel.
            SingletonBase<EditorRandomChipManager>.GetInstance().OnCreatRandomChip -= OnCreatRandomChip;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip -= OnDeleteRandomChip;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnSelectChanege -= OnSelectChanege;

            SingletonBase<EditorRandomChipManager>.GetInstance().OnAddChip -= AddChip;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnRemoveChip -= RemoveChip;
        }
    }
}
