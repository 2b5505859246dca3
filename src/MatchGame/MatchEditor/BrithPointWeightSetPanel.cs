/*
 * Runs the editor panel for birth-point patterns, which has a palette of birthable chip icons and
 * a list of pattern entries, each with a selection toggle and a delete button. Start looks up the
 * UI, builds the palette, wires the two buttons and subscribes to the EditorBrithPointMgr events.
 * A coroutine then builds entries for the patterns the manager already holds. User actions are
 * passed to the manager, and the entries and palette are changed in the handlers subscribed to its
 * events. The toggles and parmeters lists stay parallel, so index i in both is the same entry and
 * is also the index sent to SelectWeightPoint.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// 设置棋子出生点权重界面
    /// </summary>
    public class BrithPointWeightSetPanel : UIBase
    {
        /// <summary>
        /// Font given to each new entry as its text_font before its Init runs.
        /// </summary>
        public Font text_style;
        private Button m_AddBtn;
        private GameObject m_template;
        private Transform chips_root;
        private Button m_closeBtn;
        private Text m_title;
        /// <summary>
        /// Entry of the selected pattern; AddChip and OnRefreshWeight write into it, and
        /// OnSelectChanege replaces it.
        /// </summary>
        private PatternParameter _currentParmeter;
        /// <summary>
        /// Set only when a toggle turns on; while it is null, HandleMouse ignores palette clicks,
        /// so no chip can be added before a pattern is selected.
        /// </summary>
        private Toggle _activeToggle;
        /// <summary>
        /// Palette icons keyed by chip id, filled once by InitChips and shown or hidden to reflect
        /// the chips the selected pattern already holds.
        /// </summary>
        Dictionary<uint, GameObject> chips = new Dictionary<uint, GameObject>();
        /// <summary>
        /// Kept parallel to parmeters: both gain one item per entry in creation order and lose the
        /// same index on delete.
        /// </summary>
        List<Toggle> toggles = new List<Toggle>();
        List<PatternParameter> parmeters = new List<PatternParameter>();
        void Start()
        {

            // Handled by OnRefreshWeight and unregistered in OnDestroy, like every manager
            // subscription below.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(EEventType.WeightRefresh, OnRefreshWeight);

            m_AddBtn= transform.Find("loop/pattern/Viewport/Content/Button").GetComponent<Button>();
            m_closeBtn = transform.Find("loop/close_btn").GetComponent<Button>();
            m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            chips_root = transform.Find("loop/chips");
            m_title = transform.Find("loop/Image/Text").GetComponent<Text>();
            // The title follows the manager's current brush type; any other type leaves the
            // label's existing text.
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                m_title.text = "BirthPointWeight";
            }
            else if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointLoop)
            {
                m_title.text = "BirthPointQueue";
            }
            else if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_Henhouse)
            {
                m_title.text = "Hehouse";
            }
            InitChips();
            m_AddBtn.onClick.AddListener(AddNewPattern);
            m_closeBtn.onClick.AddListener(Close);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight += OnCreatBrithPointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight += OnDeletePointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege += OnSelectChanege;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnAddChip += AddChip;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip += RemoveChip;
            // StartCoroutine runs the coroutine at once up to its first yield, so if the manager's
            // group already exists the entries are built inside Start, after the handlers above
            // are attached.
            StartCoroutine(ReflectionDate());
        }
        public void Close()
        {
            // The grid panel is shown again before this panel hides itself by name.
            SingletonBase<EditorUIMgr>.GetInstance().ShowGridPanel(true);
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("brithpoint_weightPanel",false,false);
        }
        void AddNewPattern()
        {
            // No entry is added here; entries are created in OnCreatBrithPointWeight, the handler
            // for the manager's OnCreatPointWeight event.
            SingletonBase<EditorBrithPointMgr>.GetInstance().CreatWeightPoint();
        }
        void OnCreatBrithPointWeight(PBBirthPattern Point, bool iscreate)
        {
            if(m_template == null)
            {
                m_template = transform.Find("loop/pattern/Viewport/Content/pattern_prefab").gameObject;
            }
            // Clones the template into its own parent, the same Content object that holds the add
            // button.
            var go = GameObject.Instantiate<GameObject>(m_template, m_template.transform.parent);
            var count = m_template.transform.parent.childCount;
            // The clone is appended last, and moving it to childCount-2 puts it just before the
            // former last child. Example: template, button and two entries plus the clone give 5
            // children, so the clone goes to index 3 and the former last child stays at index 4.
            go.transform.SetSiblingIndex(count-2);
            go.SetActive(true);
           PatternParameter re= go.AddComponent<PatternParameter>();
            re.m_del_btn = go.transform.Find("delete_btn").GetComponent<Button>();
            // The index is the count before adding, so it matches the entry's position in
            // parmeters and toggles.
            re.SetIndx(parmeters.Count);
            re.text_font = text_style;
            re.Init();
            if(Point.chips != null)
            {
                for (int i = 0; i < Point.chips.Count; i++)
                {
                    // Preloads the stored chips, with each weight cast to int.
                    re.SetChip(Point.chips[i].chip_id, (int)Point.chips[i].weight);
                }
            }
            Toggle t_toggle = go.transform.Find("select_toggle").GetComponent<Toggle>();
            toggles.Add(t_toggle);
            parmeters.Add(re);
            // A newly created pattern selects its own entry; rebuilt entries select the entry at
            // the manager's _select_index.
            int index = 0;
            if (iscreate)
            {
                index = toggles.Count - 1;
            }
            else
            {
                index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
            }
            // Exactly one toggle is turned on, and OnToggleClick is called for it directly.
            for (int i = 0; i < toggles.Count; i++)
            {
                if(i == index)
                {
                    toggles[i].isOn = true;
                    OnToggleClick(toggles[i], true);
                }
                else
                {
                    toggles[i].isOn = false;
                }
            }
            // The listener is attached after the loop, so setting this toggle's isOn above does
            // not also reach OnToggleClick through it.
            t_toggle.onValueChanged.AddListener((bool value) => { OnToggleClick(t_toggle, value); });
        }
        public void OnToggleClick(Toggle t_toggle,bool value)
        {
            // Toggles turning off are ignored; the turned-on toggle's index is found by reference
            // and sent to the manager.
            if (value)
            {
                for (int i = 0; i < toggles.Count; i++)
                {
                    if(toggles[i] == t_toggle)
                    {
                        _activeToggle = t_toggle;
                        SingletonBase<EditorBrithPointMgr>.GetInstance().SelectWeightPoint(i);
                    }
                }
            }
        }
        void InitChips()
        {
            // Each birthable chip with a menu icon gets an Image under chips_root; chips with no
            // icon get none and cannot be added from this panel.
            foreach (var chip in SingletonBase<EditorChipResourceMgr>.GetInstance().chip_data_Editor.Keys)
            {
                if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsBirthable(chip.chip_id))
                {
                    Sprite print = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                    if (print != null)
                    {
                        Image chip_icon = new GameObject(SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorTipName(chip.chip_id), typeof(Image)).GetComponent<Image>();
                        chip_icon.transform.SetParent(chips_root);
                        chip_icon.transform.localScale = Vector3.one;
                        chip_icon.sprite = print;
                        EventTrigger chipTrigger = chip_icon.gameObject.AddComponent<EventTrigger>();
                        EventTrigger.Entry entryup = new EventTrigger.Entry();
                        entryup.eventID = EventTriggerType.PointerDown;
                        entryup.callback = new EventTrigger.TriggerEvent();
                        // Each listener captures its own loop chip, so a press passes that icon's
                        // chip id together with the pressed button.
                        entryup.callback.AddListener((evt) => {
                            PointerEventData eventData = evt as PointerEventData;
                            HandleMouse((eEditorSimulateMouseButton)eventData.button, chip.chip_id);
                        });
                        chipTrigger.triggers.Add(entryup);

                        // Dictionary.Add throws on a repeated chip id.
                        chips.Add(chip.chip_id, chip_icon.gameObject);
                    }
                }
            }
        }
        void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            // Only the left button adds a chip, and only once some entry's toggle has been turned
            // on.
            if(button== eEditorSimulateMouseButton.Left)
            {
                if (_activeToggle == null)
                    return;
                SingletonBase<EditorBrithPointMgr>.GetInstance().AddWeightPointChip(chip_id);
            }
        }

        void OnSelectChanege(int index)
        {
            // Throws if index is outside parmeters, so the manager's index must follow the order
            // in which entries were created.
            _currentParmeter = parmeters[index];
            for (int i = 0; i < parmeters.Count; i++)
            {
                // All entries are deselected and locked, then only the chosen one is selected and
                // made editable.
                parmeters[i].Selected(false);
                parmeters[i].canbeset = false;
            }
            _currentParmeter.Selected(true);
            _currentParmeter.canbeset = true;
            // Every icon is shown again; in weight mode, the chips already in the selected pattern
            // are then hidden, so they cannot be clicked again.
            foreach (uint chipId in chips.Keys)
            {
                chips[chipId].SetActive(true);
            }
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                if(_currentParmeter!=null||_currentParmeter.chips.Count > 0)
                {
                    foreach (uint chipId in _currentParmeter.chips.Keys)
                    {
                        chips[chipId].SetActive(false);
                    }
                }
            }
        }
        void OnDeletePointWeight(int index, EChipType type)
        {
            // If the deleted entry is the selected one, all palette icons are shown again.
            var parmeter = parmeters[index];
            if (parmeter == _currentParmeter)
            {
                foreach (uint chipId in chips.Keys)
                {
                    chips[chipId].SetActive(true);
                }
            }
            parmeters.Remove(parmeter);
            // Removes the same index from both parallel lists.
            toggles.Remove(toggles[index]);
            // DestroyImmediate takes the entry out of its parent at once, so a later childCount in
            // OnCreatBrithPointWeight no longer counts it.
            DestroyImmediate(parmeter.gameObject);
            // Remaining entries are renumbered to their list positions; deleting index 1 of three
            // turns the old index 2 into 1.
            for (int i = 0; i < parmeters.Count; i++)
            {
                parmeters[i].SetIndx(i);
            }
            // After a delete, the first remaining entry is selected; with none left, nothing is
            // selected.
            if (toggles != null&& toggles.Count>0)
            {
                toggles[0].isOn = true;
                OnToggleClick(toggles[0],true);
            }
        }

        void AddChip(int index, uint chip_id)
        {
            // In weight mode, the added chip's icon is hidden. The chip goes into the selected
            // entry with a starting weight of 100.
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                chips[chip_id].SetActive(false);
            }
            if (_currentParmeter!=null)
            {
                _currentParmeter.SetChip(chip_id,100);
            }
        }
        void RemoveChip(int index, uint chip_id)
        {
            // Shows the icon again; chip ids with no palette icon are skipped.
            if (chips.ContainsKey(chip_id))
            {
                chips[chip_id].SetActive(true);
            }
        }
        IEnumerator ReflectionDate()
        {
            // Waits one frame at a time until the manager's group exists, then builds one entry
            // per stored pattern with iscreate false.
            while (SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup == null)
            {
                yield return 0;
            }
            for (int i = 0; i < SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup.Count; i++)
            {
                OnCreatBrithPointWeight(SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup[i], false);
            }
            yield return 0;
        }
        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(EEventType.WeightRefresh, OnRefreshWeight, true);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight -= OnCreatBrithPointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight -= OnDeletePointWeight;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege -= OnSelectChanege;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnAddChip -= AddChip;
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip -= RemoveChip;
        }
        private void OnRefreshWeight(ClientEvent p_eve)
        {
            // Reads the selected pattern from the current level's level_weight_bp and copies each
            // chip weight, cast to int, into the selected entry.
            var birthpoint = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index];
            if (birthpoint.chips != null)
            {
                for (int i = 0; i < birthpoint.chips.Count; i++)
                {
                    _currentParmeter.RefreshWeight(birthpoint.chips[i].chip_id,(int)birthpoint.chips[i].weight);
                }
            }
        }
    }
}
