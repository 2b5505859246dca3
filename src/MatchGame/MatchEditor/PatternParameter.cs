/*
 * Represents one birth-point pattern in the editor as a group of chip icons under its
 * pattern_chips child, with a label of P_ plus its index. SetChip adds an icon, and also a weight
 * label while the manager's brush type is the weight birth point. A right click on an icon asks
 * the birth point manager to remove that chip from this pattern. The manager's OnRemoveChip and
 * OnWeightChaege events update icons and labels for the pattern whose index matches. Its creator
 * is expected to set m_del_btn and text_font, call SetIndx and call Init.
 */
namespace MatchGame.MatchEditor
{
    using IxneLix.Common.Config;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class PatternParameter : MonoBehaviour
    {
        [NonSerialized]
        public Button m_del_btn;
        [NonSerialized]
        public int pattern_index;
        [NonSerialized]
        public Font text_font;
        private Transform root;
        /// <summary>
        /// ShowWeightSet does nothing while this is false.
        /// </summary>
        public bool canbeset = false;
        private Button random_btn;
        /// <summary>
        /// Icon objects grouped by chip id. The same chip added twice has two entries, and removal
        /// takes the last one.
        /// </summary>
        public Dictionary<uint, List<GameObject>> chips = new Dictionary<uint, List<GameObject>>();
        /// <summary>
        /// Weight label for each chip id, filled only for the weight brush.
        /// </summary>
        public Dictionary<uint, Text> chip_weight = new Dictionary<uint, Text>();
        private RectTransform m_RTrans;
        private uint _currentrightClik_id;
        /// <summary>
        /// P_ index label. It is null until Start finds it, which is why SetIndexText waits.
        /// </summary>
        private Text _groupIndx;

        /// <summary>
        /// Looks up the child objects and subscribes to chip removal. The weight-setting button is
        /// shown and wired only if the manager's brush type is the weight birth point at this
        /// moment.
        /// </summary>
        private void Start()
        {
            this.m_RTrans = base.transform.Find("pattern_chips").GetComponent<RectTransform>();
            this.root = base.transform.Find("pattern_chips");
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip += new EditorBrithPointMgr.RemovechipDelegate(this.OnRemoveChip);
            this._groupIndx = base.transform.Find("select_toggle/Background/Label").GetComponent<Text>();
            this.random_btn = base.transform.Find("set_btn").GetComponent<Button>();
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                this.random_btn.gameObject.SetActive(true);
                this.random_btn.onClick.AddListener(new UnityAction(this.ShowWeightSet));
            }
            else
            {
                this.random_btn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Also removes the weight handler added in Init; removing a delegate that was never added
        /// is a no-op.
        /// </summary>
        private void OnDestroy()
        {
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnRemoveChip -= new EditorBrithPointMgr.RemovechipDelegate(this.OnRemoveChip);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnWeightChaege -= new EditorBrithPointMgr.OnChipWeightChanegeDelegate(this.ChanegeWeight);
        }

        /// <summary>
        /// Requires m_del_btn to be assigned first, since its onClick is used here.
        /// </summary>
        public void Init()
        {
            this.m_del_btn.onClick.AddListener(new UnityAction(this.DeleteParameter));
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnWeightChaege += new EditorBrithPointMgr.OnChipWeightChanegeDelegate(this.ChanegeWeight);
        }

        /// <summary>
        /// The manager owns the pattern list; this object only asks it to delete pattern_index.
        /// </summary>
        private void DeleteParameter()
        {
            SingletonBase<EditorBrithPointMgr>.GetInstance().DeleteWeightPoint(this.pattern_index);
        }

        /// <summary>
        /// Chips without a weight label are ignored.
        /// </summary>
        public void RefreshWeight(uint chip_id, int wight)
        {
            if (this.chip_weight.ContainsKey(chip_id))
            {
                this.chip_weight[chip_id].text = wight.ToString();
            }
        }

        /// <summary>
        /// Builds one icon named after the chip id under pattern_chips, with a pointer-click
        /// trigger; the weight shown defaults to 100. root is found here as well, because SetChip
        /// can run before Start.
        /// </summary>
        public void SetChip(uint chip_id, int wight = 100)
        {
            Sprite mainTexture = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chip_id);
            GameObject obj2 = new GameObject(chip_id.ToString(), new System.Type[] { typeof(Image) });
            obj2.GetComponent<Image>().sprite = mainTexture;
            if (this.root == null)
            {
                this.root = base.transform.Find("pattern_chips");
            }
            obj2.transform.SetParent(this.root);
            obj2.transform.localScale = Vector3.one;
            PBChip chipByID = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(chip_id);
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                Text weightText = new GameObject("weight", new System.Type[] { typeof(Text) }).GetComponent<Text>();
                weightText.rectTransform.SetParent(obj2.transform);
                weightText.font = this.text_font;
                weightText.fontSize = 20;
                weightText.text = wight.ToString();
                // Anchors spanning the icon plus a zero size delta make the label fill the icon,
                // with its text in the lower-right corner. raycastTarget false lets clicks reach
                // the icon beneath.
                weightText.alignment = TextAnchor.LowerRight;
                weightText.transform.position = Vector3.zero;
                weightText.rectTransform.anchorMin = Vector2.zero;
                weightText.rectTransform.anchorMax = Vector2.one;
                weightText.raycastTarget = false;
                weightText.rectTransform.localScale = Vector3.one;
                weightText.rectTransform.sizeDelta = Vector2.zero;
                weightText.gameObject.SetActive(true);
                this.chip_weight.Add(chip_id, weightText);
            }
            EventTrigger trigger = obj2.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener(delegate (BaseEventData evt) {
                PointerEventData e = evt as PointerEventData;
                this.HandleMouse(e.button, chip_id);
            });
            trigger.triggers.Add(entry);
            // A repeat chip id joins the existing list rather than replacing it.
            if (this.chips.ContainsKey(chip_id))
            {
                this.chips[chip_id].Add(obj2);
            }
            else
            {
                this.chips[chip_id] = new List<GameObject>();
                this.chips[chip_id].Add(obj2);
            }
        }

        /// <summary>
        /// Waits one frame at a time until Start has found the label, so SetIndx can be called
        /// right after creation, before Start.
        /// </summary>
        private IEnumerator SetIndexText(string group_index)
        {
            while (this._groupIndx == null)
            {
                yield return 0;
            }
            this._groupIndx.text = group_index;
        }

        private void LateUpdate()
        {
            base.StartCoroutine("UpdateLayout");
        }

        /// <summary>
        /// Rebuilds the layout of pattern_chips and waits for the end of the frame. While its width
        /// is still zero, it logs the width and rebuilds again each frame.
        /// </summary>
        private IEnumerator UpdateLayout()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_RTrans);
            yield return new WaitForEndOfFrame();
            Vector3 localScale = this.m_RTrans.localScale;
            float width = this.m_RTrans.rect.width;
            float height = this.m_RTrans.rect.height;
            while (this.m_RTrans.rect.width == 0f)
            {
                Debug.Log(this.m_RTrans.rect.width);
                LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_RTrans);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Only a right click removes the chip. The icons change when the manager's OnRemoveChip
        /// reaches this object, not here.
        /// </summary>
        private void HandleMouse(eEditorSimulateMouseButton button, uint chip_id)
        {
            if (button == eEditorSimulateMouseButton.Right)
            {
                SingletonBase<EditorBrithPointMgr>.GetInstance().RemoveChip(this.pattern_index, chip_id);
            }
        }

        /// <summary>
        /// With raycastTarget off, the icons ignore pointer clicks, so only a pattern selected with
        /// true can have its chips right-clicked away.
        /// </summary>
        public void Selected(bool is_seleced)
        {
            foreach (List<GameObject> list in this.chips.Values)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].GetComponent<Image>().raycastTarget = is_seleced;
                }
            }
        }

        /// <summary>
        /// Acts only for this pattern's index. Removes the most recently added icon of chip_id;
        /// e.g. with two icons for chip 5, the second goes and the first stays. The chip's weight
        /// label entry is dropped whether or not icons remain. The icon is hidden at once and
        /// destroyed one second later.
        /// </summary>
        public void OnRemoveChip(int index, uint chip_id)
        {
            if (index == this.pattern_index)
            {
                GameObject obj2 = null;
                if (this.chips.ContainsKey(chip_id))
                {
                    obj2 = this.chips[chip_id][this.chips[chip_id].Count - 1];
                    this.chips[chip_id].Remove(obj2);
                }
                if (this.chip_weight.ContainsKey(chip_id))
                {
                    this.chip_weight.Remove(chip_id);
                }
                if (obj2 != null)
                {
                    obj2.SetActive(false);
                    UnityEngine.Object.DestroyObject(obj2, 1f);
                }
            }
        }

        /// <summary>
        /// Handler for the manager's weight event; it updates the label exactly as RefreshWeight
        /// does.
        /// </summary>
        private void ChanegeWeight(uint chip_id, int weight)
        {
            if (this.chip_weight.ContainsKey(chip_id))
            {
                this.chip_weight[chip_id].text = weight.ToString();
            }
        }

        private void ShowWeightSet()
        {
            if ((this.chips.Count < 0) && (this.chips == null))
            {
                return;
            }
            // Opens the chance-setting UI only when canbeset is true and this pattern's entry in
            // the level's weight list has at least one chip; otherwise it shows a tip.
            // pattern_index must be a valid index into level_weight_bp.
            if (!this.canbeset)
            {
                return;
            }
            if ((SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[this.pattern_index] == null) || (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[this.pattern_index].chips.Count < 1))
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("not have chips", true);
            }
            else
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIChanceSetting");
            }
        }

        /// <summary>
        /// Example: index 3 gives the label P_3, written by the coroutine once the label exists.
        /// </summary>
        public void SetIndx(int P_index)
        {
            this.pattern_index = P_index;
            string group_index = string.Format("{0}{1}", "P_", this.pattern_index);
            base.StartCoroutine(this.SetIndexText(group_index));
        }
    }
}
