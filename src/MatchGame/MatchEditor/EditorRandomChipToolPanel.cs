/*
 * Keeps a scrollable list of icon entries in step with the random-chip groups held by
 * EditorRandomChipManager, for the brush types CT_InitRandom and CT_InitGroup. Start subscribes to
 * brush-change events and to the manager's create, delete and selection-change events, and
 * OnDestroy unsubscribes the same four handlers. A brush change destroys every entry and rebuilds
 * the list from the level data for the new type, while create and delete events add or remove one
 * entry at a time. Positions in the list serve as group indices in both directions: a left click
 * sends an entry's position to the manager as the selected index, and selection events from the
 * manager pick the entry at that position. OnGUI then draws a white quad over the selected entry
 * on every GUI pass.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
	public class EditorRandomChipToolPanel : MonoBehaviour
	{
		public Font _font;
        /// <summary>
        /// Entry i stands for group index i in the manager, and its child "index" Text shows that
        /// number, so removals must renumber the entries that follow.
        /// </summary>
        List<Image> m_chip_menu = new List<Image>();
        Transform _menu_root;
        /// <summary>
        /// The entry that OnGUI outlines; while it is null, nothing is drawn.
        /// </summary>
        GameObject _currentSelect;
        /// <summary>
        /// Set only in OnBrushChange, and only for the two random-chip brush types; it filters
        /// delete events and picks the name and sprite for entries added later.
        /// </summary>
        EChipType _currentBrithPointType;

        void Start()
        {
            EditorBrush.OnBrushChange += OnBrushChange;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnCreatRandomChip += AddRandomChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip += DeleteChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnSelectChanege += OnSelectChanege;
            // Every entry is parented under this Content transform.
            _menu_root = transform.Find("Viewport/Content");
        }
        void OnDestroy()
        {
            EditorBrush.OnBrushChange -= OnBrushChange;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnCreatRandomChip -= AddRandomChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip -= DeleteChipMenu;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnSelectChanege -= OnSelectChanege;
        }
        void DeleteChipMenu(int index, EChipType type)
        {
            // Delete events for a chip type other than the one shown are ignored.
            if (type != _currentBrithPointType) return;
            if (m_chip_menu.Count < 1)
            {
                return;
            }
            if (m_chip_menu.Count > 0)
            {
                GameObject.DestroyImmediate(m_chip_menu[index].gameObject);
                m_chip_menu.Remove(m_chip_menu[index]);
            }
            // Entries after the removed one shift down by one position, so every label is
            // rewritten; removing 1 from [0,1,2] leaves two entries labelled 0 and 1.
            for (int i = 0; i < m_chip_menu.Count; i++)
            {
                m_chip_menu[i].transform.Find("index").GetComponent<Text>().text = i.ToString();
            }
        }
        void AddRandomChipMenu(PBBirthPattern point,bool iscreate)
        {
            if (SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup == null) return;
            // The new entry is taken to stand for the group just appended: with 3 groups in
            // m_selectgroup, it is named and labelled with index 2.
            var index = SingletonBase<EditorRandomChipManager>.GetInstance().m_selectgroup.Count - 1;
            var chip_menu = new GameObject(string.Format("{0}{1}", _currentBrithPointType.ToString(), index), typeof(Image)).GetComponent<Image>();
            
            m_chip_menu.Add(chip_menu);
            chip_menu.gameObject.SetActive(true);
            chip_menu.transform.SetParent(_menu_root);
            chip_menu.transform.position = Vector3.zero;
            // SetParent keeps the world transform by default, so the local scale is reset to one
            // after parenting.
            chip_menu.transform.localScale = Vector3.one;
            Sprite[] sprites = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(_currentBrithPointType);
            // The first sprite the resource manager returns for the chip type becomes the entry's
            // icon.
            chip_menu.sprite = sprites[0];
            EventTrigger trigger = chip_menu.gameObject.AddComponent<EventTrigger>();
            //添加一个事件触发
            EventTrigger.Entry pointDown = new EventTrigger.Entry();
            pointDown.eventID = EventTriggerType.PointerDown;
            pointDown.callback = new EventTrigger.TriggerEvent();
            // The lambda captures this entry's Image, so the click handler can find the entry's
            // position in m_chip_menu.
            pointDown.callback.AddListener((evt) =>
            {
                PointerEventData mouseEvt = evt as PointerEventData;
                MouseEvent(mouseEvt.button, chip_menu);
            });
            trigger.triggers.Add(pointDown);
            var index_text = new GameObject("index", typeof(Text)).GetComponent<Text>();
            index_text.transform.SetParent(chip_menu.transform);
            index_text.transform.position = Vector3.zero;
            index_text.transform.localScale = Vector3.one;
            index_text.font = _font;
            index_text.alignment = TextAnchor.MiddleCenter;
            index_text.fontSize = 25;
            index_text.text = index.ToString();
            // A newly added entry becomes the highlighted one.
            _currentSelect = chip_menu.gameObject;
        }
        void CreatChipMenu(List<PBBirthPattern> currentBrithPoint, EChipType type)
        {
            if (currentBrithPoint == null || currentBrithPoint.Count < 1)
            {
                return;
            }
            if (m_chip_menu != null || m_chip_menu.Count > 0)
            {
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    GameObject.DestroyImmediate(m_chip_menu[i]);
                    m_chip_menu.Remove(m_chip_menu[i]);
                }
            }
            // One entry is built per birth pattern, named after the type and labelled with its
            // position i.
            for (int i = 0; i < currentBrithPoint.Count; i++)
            {
                var chip_menu = new GameObject(string.Format("{0}{1}", type.ToString(), i), typeof(Image)).GetComponent<Image>();
                m_chip_menu.Add(chip_menu);
                chip_menu.gameObject.SetActive(true);
                chip_menu.transform.SetParent(_menu_root);
                chip_menu.transform.position = Vector3.zero;
                chip_menu.transform.localScale = Vector3.one;
                Sprite[] sprites = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(type);
                chip_menu.sprite = sprites[0];
                EventTrigger trigger = chip_menu.gameObject.AddComponent<EventTrigger>();
                //添加一个事件触发
                EventTrigger.Entry pointDown = new EventTrigger.Entry();
                pointDown.eventID = EventTriggerType.PointerDown;
                pointDown.callback = new EventTrigger.TriggerEvent();
                pointDown.callback.AddListener((evt) =>
                {
                    PointerEventData mouseEvt = evt as PointerEventData;
                    MouseEvent(mouseEvt.button,chip_menu);
                });
                trigger.triggers.Add(pointDown);
                var index = new GameObject("index", typeof(Text)).GetComponent<Text>();
                index.transform.SetParent(chip_menu.transform);
                index.transform.position = Vector3.zero;
                index.transform.localScale = Vector3.one;
                index.font = _font;
                index.alignment = TextAnchor.MiddleCenter;
                index.fontSize = 25;
                index.text = i.ToString();
            }
            // The manager's _select_index is used directly as a position in the rebuilt list, so
            // it has to fall within the number of patterns.
            int _select_index = SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
            _currentSelect = m_chip_menu[_select_index].gameObject;
        }
        void MouseEvent(eEditorSimulateMouseButton mouse, Image menu)
        {
            if (mouse == eEditorSimulateMouseButton.Left)
            {
                _currentSelect = menu.gameObject;
                // A linear search finds the clicked entry's position, which the manager then
                // stores as the selected group; buttons other than the left one do nothing.
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    if (menu == m_chip_menu[i])
                    {
                        SingletonBase<EditorRandomChipManager>.GetInstance().SetSelectedIndex(i);
                    }
                }
            }
        }
        void OnBrushChange(EditorBrush oldbrush, EditorBrush newburhs)
        {
            // The list is always cleared first, so changing to any other brush leaves it empty,
            // and the root is activated only for the two random-chip types.
            DstroyAllMenu();
            if (newburhs != null && (newburhs.BrushType == EChipType.CT_InitRandom || newburhs.BrushType == EChipType.CT_InitGroup))
            {
                _currentBrithPointType = newburhs.BrushType;
                _menu_root.gameObject.SetActive(true);
                CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().GetChipTypyList(_currentBrithPointType), _currentBrithPointType);
            }
        }
        void DstroyAllMenu()
        {
            if (m_chip_menu != null)
            {
                for (int i = 0; i < m_chip_menu.Count; i++)
                {
                    GameObject go = m_chip_menu[i].gameObject;
                    GameObject.DestroyImmediate(go);
                }
                // The list is emptied only after every entry's GameObject has been destroyed, so
                // no destroyed references remain in it.
                m_chip_menu.Clear();
            }
        }
        void OnSelectChanege(int index)
        {
            // The manager's index is used as a list position without a range check.
            _currentSelect = m_chip_menu[index].gameObject;
        }
        void OnGUI()
        {
            if (_currentSelect != null)
            {
                var rt = _currentSelect.GetComponent<RectTransform>();
                Rect r = rt.rect;
                // rect is in local units with its position at the min corner; TransformPoint moves
                // that corner into world space, and the editor camera then maps it to screen
                // space, while the size keeps its local values.
                r.position = rt.TransformPoint(r.position);
                r.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, r.position);
                EditorDrawUtils.DrawQuad(r, Color.white, true);
            }
        }
	}
}
