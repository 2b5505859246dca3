/*
 * Holds two editor widgets. TargetSetPanel shows up to three level-target buttons cloned from its
 * add button, keyed by chip id. It keeps them in step with LevelTargetDataManager through the add,
 * remove, change, full-refresh and number-change events it subscribes to in Start and drops in
 * OnDestroy; a target or the add button can open CollectionSettingPanel. RandomChipParameter shows
 * one random-chip pattern's chips as icons, and a right click asks EditorRandomChipManager to
 * remove a chip. The icon is destroyed only when the manager raises OnRemoveChip for that pattern.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace MatchGame.MatchEditor
{
    public class TargetSetPanel : UIBase
    {
        Button add_btn;
        Transform target_root;

        /// <summary>
        /// Buttons for the shown targets, keyed by chip id; its count sets the three-target cap and
        /// each new button's sibling index.
        /// </summary>
        Dictionary<uint, Button> _target_btn = new Dictionary<uint, Button>();

        // Use this for initialization
        void Start()
        {
            _target_btn.Clear();
            add_btn = transform.Find("Scroll_View/Viewport/root/add_btn").GetComponent<Button>();

            add_btn.onClick.AddListener(OnAddTarge);

            target_root = transform.Find("Scroll_View/Viewport/root").transform;

            // The manager singleton outlives the panel, so each handler added here is removed
            // again in OnDestroy.
            LevelTargetDataManager.GetInstance().OnCollectionADD+= OnCollectionAdd;
            LevelTargetDataManager.GetInstance().OnCollectionRemove+= OnCollectionRemove;
            LevelTargetDataManager.GetInstance().OnCollectionChnged+= OnCollectionChnge;
            LevelTargetDataManager.GetInstance().OnCollectReflection += ReflectChipMenu;
            LevelTargetDataManager.GetInstance().OnCollectNmChange += ReflectChipNumber;

        }

        void OnDestroy()
        {
            LevelTargetDataManager.GetInstance().OnCollectionADD -= OnCollectionAdd;
            LevelTargetDataManager.GetInstance().OnCollectionRemove -= OnCollectionRemove;
            LevelTargetDataManager.GetInstance().OnCollectionChnged -= OnCollectionChnge;
            LevelTargetDataManager.GetInstance().OnCollectNmChange -= ReflectChipNumber;
            LevelTargetDataManager.GetInstance().OnCollectReflection -= ReflectChipMenu;
        }


        void OnAddTarge()
        {

            // At three targets the add button does nothing; the settings panel opens only while
            // fewer are shown.
            if (_target_btn.Count >= 3)
            {
                return;
            }
            ShowTargetSetting();
        }
        void ReflectChipMenu(List<IxneLix.Common.Config.PBCollection> collections)
        {
            if (collections == null)
                return;
            // Buttons are copied to a list before destruction, and DestroyImmediate removes them
            // at once, so the sibling indices set below count only the new buttons.
            List<Button> defult_child = new List<Button>();
            if (_target_btn.Count > 0)
            {
                if (_target_btn != null)
                {
                    foreach (var tb in _target_btn)
                    {
                        defult_child.Add(tb.Value);
                    }
                    for (int j = 0; j < defult_child.Count; j++)
                    {
                        if (defult_child[j] != null)
                            DestroyImmediate(defult_child[j].gameObject);
                    }
                }
            }
            _target_btn.Clear();
               
            
            int count = 0;
            // The add button stays visible below three targets and is hidden at three or more.
            if (collections.Count < 3)
            {
                add_btn.gameObject.SetActive(true);
            }
            else
            {
                add_btn.gameObject.SetActive(false);
            }
            foreach (var pc in collections)
            {
                // Instantiate does not copy listeners added with AddListener, so a clone runs only
                // the OnChipMenuClick listener added below.
                var target = Instantiate(add_btn, target_root);
                target.gameObject.SetActive(true);
                count += 1;
                // Clones are named "1", "2", "3" in list order.
                target.name = (count).ToString();
                Image icon = target.GetComponent<Image>();
                icon.sprite = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon(pc.chip_id);
                target.onClick.AddListener(() =>
                {
                    OnChipMenuClick(pc);
                });
                Text num = target.transform.Find("number").GetComponent<Text>();
                num.gameObject.SetActive(true);
                num.text = pc.number.ToString();
                // Add throws if the list holds two collections with the same chip_id.
                _target_btn.Add(pc.chip_id, target);
                // The n-th button goes to sibling index n-1, so targets sit in list order at the
                // front of root: the first at 0, the second at 1.
                target.transform.SetSiblingIndex(_target_btn.Count - 1);
            }
        }

        void ReflectChipNumber(IxneLix.Common.Config.PBCollection chip)
        {
            // Only the label of the button keyed by the collection's chip id changes; an id with
            // no button is ignored.
            foreach (uint id in _target_btn.Keys)
            {
                if (chip.chip_id == id)
                {
                    Button currentBtn = _target_btn[id];
                    if (currentBtn != null)
                    {
                        Text k = currentBtn.transform.Find("number").GetComponent<Text>();
                        k.text = chip.number.ToString();
                        return;
                    }
                }
            }
        }


        void OnCollectionAdd(IxneLix.Common.Config.PBCollection collection)
        {
            if (collection == null)
                return;

            // The add button is activated before cloning because Instantiate copies its active
            // state, so the clone comes out visible.
            add_btn.gameObject.SetActive(true);
            Button target = Instantiate(add_btn, target_root);
            Image icon = target.GetComponent<Image>();
            icon.sprite = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon(collection.chip_id);
            target.onClick.AddListener(() =>
            {
                OnChipMenuClick(collection);
            });
            target.name = icon.sprite.name + "111111111111111111111";
            Text num = target.transform.Find("number").GetComponent<Text>();
            num.gameObject.SetActive(true);
            num.text = collection.number.ToString();
            _target_btn.Add(collection.chip_id, target);
            target.transform.SetSiblingIndex(_target_btn.Count - 1);
            // The add button is hidden again once this makes three targets.
            if (_target_btn.Count >= 3)
            {
                add_btn.gameObject.SetActive(false);
            }
        }

        void OnCollectionRemove(IxneLix.Common.Config.PBCollection collection)
        {
            Button button = null;
            // The match is found inside the loop and removed after it, because removing from a
            // Dictionary while enumerating its keys throws.
            foreach (uint id in _target_btn.Keys)
            {
                if (id == collection.chip_id)
                {
                    button = _target_btn[id];
                }
            }

            if (button != null)
            {
                DestroyImmediate(button.gameObject);
                _target_btn.Remove(collection.chip_id);
            }
            // Dropping below three makes the add button visible again, even when no button
            // matched.
            if (_target_btn.Count < 3)
            {
                add_btn.gameObject.SetActive(true);
            }
        }

        void OnChipMenuClick(IxneLix.Common.Config.PBCollection collection)
        {
            // The settings panel opens only if the manager accepts this collection as the
            // selection.
            if (LevelTargetDataManager.GetInstance().SelectCollection(collection))
            {
                ShowTargetSetting();
            }
        }
        /// <summary>
        /// Moves a button from the old chip id to the new one, swapping its icon and count, so
        /// later events for the new chip find it. The key is removed after the loop for the same
        /// reason as in OnCollectionRemove, and Add throws if the new chip already has a button.
        /// </summary>
        void OnCollectionChnge(IxneLix.Common.Config.PBCollection old, IxneLix.Common.Config.PBCollection collection)
        {
            Button target = null;
            foreach (uint id in _target_btn.Keys)
            {
                if (old.chip_id == id)
                {
                    target = _target_btn[id];
                }
            }
            if (target != null)
            {
                _target_btn.Remove(old.chip_id);
                target.image.sprite = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon(collection.chip_id);
                Text num = target.transform.Find("number").GetComponent<Text>();
                num.text = collection.number.ToString();
                _target_btn.Add(collection.chip_id, target);
            }
        }


        void ShowTargetSetting()
        {
            EditorUIMgr.GetInstance().ShowUI("CollectionSettingPanel");
        }
    }
    /// <summary>
    /// Shows one random-chip pattern. m_del_btn is not serialized, so its owner assigns it before
    /// calling Init; text_font is read by SetChip, and SetIndx sets the pattern index.
    /// </summary>
    public class RandomChipParameter : MonoBehaviour
    {
        [System.NonSerialized]
        public Button m_del_btn;

        Transform root;
        public bool canbeset = false;

        Button random_btn;
        RectTransform m_RTrans;
        [System.NonSerialized]
        public int pattern_index = 0;
        /// <summary>
        /// Icon object for each chip id in this pattern; SetChip adds entries and OnRemoveChip
        /// removes them, and Add throws if a chip id is set twice.
        /// </summary>
        public Dictionary<uint, GameObject> chips = new Dictionary<uint, GameObject>();
        [System.NonSerialized]
        public Font text_font;

        private uint _currentrightClik_id;
        // Use this for initialization
        void Start()
        {
            m_RTrans = transform.Find("pattern_chips").GetComponent<RectTransform>();


            root = transform.Find("pattern_chips");


            // Every pattern subscribes to the same manager event, so OnRemoveChip filters by
            // pattern_index.
            SingletonBase<EditorRandomChipManager>.GetInstance().OnRemoveChip += OnRemoveChip;
            _groupIndx = transform.Find("select_toggle/Background/Label").GetComponent<Text>();

        }

        void OnDestroy()
        {
            SingletonBase<EditorRandomChipManager>.GetInstance().OnRemoveChip -= OnRemoveChip;
        }

        public void Init()
        {
            m_del_btn.onClick.AddListener(DeleteParameter);
        }

        void DeleteParameter()
        {
            SingletonBase<EditorRandomChipManager>.GetInstance().DeleteRandomChip(pattern_index);
        }

        private Text _groupIndx;

        public void SetChip(uint chip_id,int wight =1)
        {
            string chipid = chip_id.ToString();

            GameObject chipObj = new GameObject(chipid, new System.Type[] { typeof(Image) });

            chipObj.GetComponent<Image>().sprite = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon(chip_id);

            // root is looked up here if SetChip runs before Start has set it.
            if (root == null)
            {
                root = transform.Find("pattern_chips");
            }
            chipObj.transform.SetParent(root);
            chipObj.transform.localScale = Vector3.one;
             // The "weight" Text is stretched over the icon (anchors 0 to 1, sizeDelta zero) and
             // aligned bottom centre; raycastTarget off lets clicks reach the icon's EventTrigger.
             Text txt = (new GameObject("weight", new System.Type[] { typeof(Text) })).GetComponent<Text>();
            txt.rectTransform.SetParent(chipObj.transform);
            txt.font = text_font;          
            txt.fontSize = 20;           
            txt.alignment = TextAnchor.LowerCenter;
            txt.transform.position = Vector3.zero;
            txt.rectTransform.anchorMin = Vector2.zero;
            txt.rectTransform.anchorMax = Vector2.one;
            txt.rectTransform.localScale = Vector3.one;
            txt.rectTransform.sizeDelta = Vector2.zero;
            
           
            txt.gameObject.SetActive(true);
            txt.raycastTarget = false;

            EventTrigger evt = chipObj.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry mouseRight = new EventTrigger.Entry();
            // PointerDown fires for any mouse button; HandleMouse acts only on the right one.
            mouseRight.eventID = EventTriggerType.PointerDown;
            mouseRight.callback = new EventTrigger.TriggerEvent();
            mouseRight.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>((data) =>
                {
                    PointerEventData eventData = data as PointerEventData;
                    HandleMouse(eventData.button, chip_id);
                }
            ));
            evt.triggers.Add(mouseRight);

            chips.Add(chip_id, chipObj);
        }

        void LateUpdate()
        {
            // A new UpdateLayout coroutine starts on each LateUpdate; each one forces a layout
            // rebuild of pattern_chips, waits for end of frame, and keeps rebuilding once per
            // frame while the rect width is still zero.
            StartCoroutine("UpdateLayout");
        }
        System.Collections.IEnumerator UpdateLayout()
        {
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(m_RTrans);
            yield return new WaitForEndOfFrame();
            Vector3 vecScale = m_RTrans.localScale;
            float tmpLeft = m_RTrans.rect.width;
            float tmpH = m_RTrans.rect.height;            
            while (m_RTrans.rect.width==0f)
            {
                Debug.Log(m_RTrans.rect.width);
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(m_RTrans);
                yield return new WaitForEndOfFrame();
            }           
        }
        void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            if (button == eEditorSimulateMouseButton.Right)
            {
                // The icon stays until the manager raises OnRemoveChip with this pattern index and
                // chip id.
                SingletonBase<EditorRandomChipManager>.GetInstance().RemoveRandomChip(pattern_index, chip_id);

            }
        }

        public void Selected(bool is_seleced)
        {
            foreach (KeyValuePair<uint, GameObject> kv in chips)
            {
                // Icon raycasts follow selection, so only a selected pattern gets the right click
                // that removes a chip.
                kv.Value.GetComponent<Image>().raycastTarget = is_seleced;
            }
        }

        public void OnRemoveChip(int index, uint chip_id)
        {
            if (index != pattern_index)
                return;
            GameObject obj = null;
            if (chips.ContainsKey(chip_id))
            {
                obj = chips[chip_id];
                chips.Remove(chip_id);
            }

            if (obj != null)
            {
                // The icon is hidden at once and destroyed one second later.
                obj.SetActive(false);
                DestroyObject(obj, 1);
            }
        }
        /// <summary>
        ///     P_index : int : index of the random chip pattern in EditorRandomChipManager
        /// </summary>
        public void SetIndx(int P_index)
        {
            // Example: index 4 gives the label "RC_4". A coroutine is used because SetIndx can run
            // before Start has found the label Text.
            pattern_index = P_index;

            string groupIndx = string.Format("{0}{1}", "RC_", pattern_index);

            StartCoroutine (SetIndexText (groupIndx));
        }
        /// <summary>
        ///     group_index : string :  RC_ + the pattern index
        /// </summary>
        /// <param name="group_index"></param>
        /// <returns></returns>
        System.Collections.IEnumerator SetIndexText(string group_index)
        {
            // yield return 0 waits one frame per check until Start assigns _groupIndx.
            while (_groupIndx == null) 
            {
                yield return 0;
            }
            _groupIndx.text = group_index;
        }
    }
}
