/*
 * Shows one numbered icon for each birth-point pattern of the current brush and keeps a white
 * highlight on the selected icon. A brush change rebuilds the list from the current level's
 * weight, loop or henhouse pattern list. After that, the birth point manager's create, delete and
 * selection events add an icon, remove one or move the highlight. A left click on an icon reports
 * its position back to that manager. Start subscribes to these events and OnDestroy unsubscribes.
 * An icon's position in m_chip_menu is the pattern index shared with the manager.
 */
namespace MatchGame.MatchEditor
{
    using IxneLix.Common.Config;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class EditorBirthPointToolPanel : MonoBehaviour
    {
        /// <summary>
        /// Parent of the icons: the Viewport/Content child found in Start.
        /// </summary>
        private Transform _menu_root;
        /// <summary>
        /// The icon OnGUI outlines; null means nothing is drawn.
        /// </summary>
        private GameObject _currentSelect;
        /// <summary>
        /// Brush type of the list on show. New icons take their name and sprite from it, and
        /// DeleteChipMenu ignores deletions for any other type.
        /// </summary>
        private EChipType _currentBrithPointType;
        /// <summary>
        /// Icons in display order. An icon's index here is the number on its label and the value
        /// passed to SetSelectedIndex.
        /// </summary>
        private List<Image> m_chip_menu = new List<Image>();
        /// <summary>
        /// Font for the index labels, assigned outside this code.
        /// </summary>
        public Font _font;

        /// <summary>
        /// Appends one icon when the manager creates a pattern. Its number is m_selectgroup.Count -
        /// 1, which assumes the new pattern is already in that group. Example: three patterns after
        /// the add give an icon named with the type plus 2 and labelled 2. Nothing is added while
        /// the manager's m_selectgroup is null.
        /// </summary>
        private void AddBrithPointMenu(PBBirthPattern point, bool iscreate)
        {
            if (SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup != null)
            {
                int count = SingletonBase<EditorBrithPointMgr>.GetInstance().m_selectgroup.Count - 1;
                // The name is the brush type followed by the number, the same scheme CreatChipMenu
                // uses.
                Image chip_menu = new GameObject(string.Format("{0}{1}", this._currentBrithPointType.ToString(), count), new System.Type[] { typeof(Image) }).GetComponent<Image>();
                this.m_chip_menu.Add(chip_menu);
                chip_menu.gameObject.SetActive(true);
                chip_menu.transform.SetParent(this._menu_root);
                chip_menu.transform.position = Vector3.zero;
                chip_menu.transform.localScale = Vector3.one;
                // The first sprite of the type's sprite set serves as the icon image.
                Sprite[] spritesRes = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(this._currentBrithPointType);
                chip_menu.sprite = spritesRes[0];
                // An EventTrigger catches the pointer click so the pressed button can be checked;
                // MouseEvent acts only on the left button.
                EventTrigger trigger = chip_menu.gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback = new EventTrigger.TriggerEvent();
                entry.callback.AddListener(delegate (BaseEventData evt) {
                    PointerEventData e = evt as PointerEventData;
                    this.MouseEvent(e.button, chip_menu);
                });
                trigger.triggers.Add(entry);
                // The label child must be called index, because DeleteChipMenu finds it by that
                // name when renumbering.
                Text text = new GameObject("index", new System.Type[] { typeof(Text) }).GetComponent<Text>();
                text.transform.SetParent(chip_menu.transform);
                text.transform.position = Vector3.zero;
                text.transform.localScale = Vector3.one;
                text.font = this._font;
                text.alignment = TextAnchor.MiddleCenter;
                text.fontSize = 0x19;
                text.text = count.ToString();
                // The newly added icon becomes the highlighted one.
                this._currentSelect = chip_menu.gameObject;
            }
        }

        /// <summary>
        /// Builds one icon for each entry of the pattern list, numbered 0 upward in list order,
        /// then highlights the manager's _select_index. A null or empty list builds nothing and
        /// leaves the highlight unchanged.
        /// </summary>
        private void CreatChipMenu(List<PBBirthPattern> currentBrithPoint, EChipType type)
        {
            if ((currentBrithPoint != null) && (currentBrithPoint.Count >= 1))
            {
                if ((this.m_chip_menu != null) || (this.m_chip_menu.Count > 0))
                {
                    for (int j = 0; j < this.m_chip_menu.Count; j++)
                    {
                        UnityEngine.Object.DestroyImmediate(this.m_chip_menu[j]);
                        this.m_chip_menu.Remove(this.m_chip_menu[j]);
                    }
                }
                for (int i = 0; i < currentBrithPoint.Count; i++)
                {
                    // Names follow type plus index, e.g. the second weight pattern becomes the
                    // type name followed by 1.
                    Image chip_menu = new GameObject(string.Format("{0}{1}", type.ToString(), i), new System.Type[] { typeof(Image) }).GetComponent<Image>();
                    this.m_chip_menu.Add(chip_menu);
                    chip_menu.gameObject.SetActive(true);
                    chip_menu.transform.SetParent(this._menu_root);
                    chip_menu.transform.position = Vector3.zero;
                    chip_menu.transform.localScale = Vector3.one;
                    Sprite[] spritesRes = SingletonBase<EditorChipResourceMgr>.GetInstance().GetSpritesRes(type);
                    chip_menu.sprite = spritesRes[0];
                    EventTrigger trigger = chip_menu.gameObject.AddComponent<EventTrigger>();
                    EventTrigger.Entry entry = new EventTrigger.Entry();
                    entry.eventID = EventTriggerType.PointerClick;
                    entry.callback = new EventTrigger.TriggerEvent();
                    entry.callback.AddListener(delegate (BaseEventData evt) {
                        PointerEventData e = evt as PointerEventData;
                        this.MouseEvent(e.button, chip_menu);
                    });
                    trigger.triggers.Add(entry);
                    Text text = new GameObject("index", new System.Type[] { typeof(Text) }).GetComponent<Text>();
                    text.transform.SetParent(chip_menu.transform);
                    text.transform.position = Vector3.zero;
                    text.transform.localScale = Vector3.one;
                    text.font = this._font;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 0x19;
                    text.text = i.ToString();
                }
                // _select_index must be a valid position in the rebuilt list, or the indexer
                // throws.
                int index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                this._currentSelect = this.m_chip_menu[index].gameObject;
            }
        }

        /// <summary>
        /// Handles a deleted pattern: removes the icon at index, then rewrites every remaining
        /// label to its new position. Example: deleting 1 from icons 0, 1, 2 leaves two icons
        /// labelled 0 and 1. Deletions for a brush type other than the one on show are ignored.
        /// </summary>
        private void DeleteChipMenu(int index, EChipType type)
        {
            if ((type == this._currentBrithPointType) && (this.m_chip_menu.Count >= 1))
            {
                if (this.m_chip_menu.Count > 0)
                {
                    UnityEngine.Object.DestroyImmediate(this.m_chip_menu[index].gameObject);
                    this.m_chip_menu.Remove(this.m_chip_menu[index]);
                }
                // Renumbering keeps each label equal to the index that MouseEvent will report for
                // that icon.
                for (int i = 0; i < this.m_chip_menu.Count; i++)
                {
                    this.m_chip_menu[i].transform.Find("index").GetComponent<Text>().text = i.ToString();
                }
            }
        }

        /// <summary>
        /// Destroys every icon object immediately and empties the list, so a rebuild in the same
        /// call starts from nothing. _currentSelect is left as is, but Unity's null check treats a
        /// destroyed object as null, so OnGUI stops drawing it.
        /// </summary>
        private void DstroyAllMenu()
        {
            if (this.m_chip_menu != null)
            {
                for (int i = 0; i < this.m_chip_menu.Count; i++)
                {
                    GameObject gameObject = this.m_chip_menu[i].gameObject;
                    UnityEngine.Object.DestroyImmediate(gameObject);
                }
                this.m_chip_menu.Clear();
            }
        }

        /// <summary>
        /// Only left clicks act. The clicked icon is highlighted at once, and its position, found
        /// by reference in m_chip_menu, goes to SetSelectedIndex. Other buttons are ignored.
        /// </summary>
        private void MouseEvent(eEditorSimulateMouseButton mouse, Image menu)
        {
            if (mouse == eEditorSimulateMouseButton.Left)
            {
                this._currentSelect = menu.gameObject;
                for (int i = 0; i < this.m_chip_menu.Count; i++)
                {
                    if (menu == this.m_chip_menu[i])
                    {
                        SingletonBase<EditorBrithPointMgr>.GetInstance().SetSelectedIndex(i);
                    }
                }
            }
        }

        /// <summary>
        /// Every brush change first clears the icons. Only the weight, loop and henhouse brush
        /// types show the root and rebuild the list, each from its own list on the current level.
        /// For any other type, or a null new brush, the list stays empty and the root's visibility
        /// is left as it was.
        /// </summary>
        private void OnBrushChange(EditorBrush oldbrush, EditorBrush newburhs)
        {
            this.DstroyAllMenu();
            if (newburhs != null)
            {
                // The type is stored even for other brushes, so deletion events for the earlier
                // type are then ignored.
                this._currentBrithPointType = newburhs.BrushType;
                if (newburhs.BrushType == EChipType.CT_BirthPointWeight)
                {
                    this._menu_root.gameObject.SetActive(true);
                    this.CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp, this._currentBrithPointType);
                }
                else if (newburhs.BrushType == EChipType.CT_BirthPointLoop)
                {
                    this._menu_root.gameObject.SetActive(true);
                    this.CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp, this._currentBrithPointType);
                }
                else if (newburhs.BrushType == EChipType.CT_Henhouse)
                {
                    this._menu_root.gameObject.SetActive(true);
                    this.CreatChipMenu(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.GetHenhouseBirthPatternList(), this._currentBrithPointType);
                }
            }
        }

        /// <summary>
        /// Removes the four handlers Start added. Without this, the static OnBrushChange event
        /// would keep calling into a destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            EditorBrush.OnBrushChange -= new DelegateOnBrushChange(this.OnBrushChange);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight -= new EditorBrithPointMgr.CreatWeightPointDelegate(this.AddBrithPointMenu);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight -= new EditorBrithPointMgr.DeleteWeightPointDelegate(this.DeleteChipMenu);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege -= new EditorBrithPointMgr.SelectChanegeDelegate(this.OnSelectChanege);
        }

        /// <summary>
        /// On each GUI pass, the highlighted icon's rect is moved from local space into world
        /// space, then into screen coordinates through the editor UI camera, and drawn as a white
        /// quad.
        /// </summary>
        private void OnGUI()
        {
            if (this._currentSelect != null)
            {
                RectTransform component = this._currentSelect.GetComponent<RectTransform>();
                Rect rect = component.rect;
                rect.position = component.TransformPoint(rect.position);
                rect.position = RectTransformUtility.WorldToScreenPoint(EditorUIConfig.Inst.Camera, rect.position);
                EditorDrawUtils.DrawQuad(rect, Color.white, true);
            }
        }

        /// <summary>
        /// Called when the manager's selection changes. index must be a valid position in
        /// m_chip_menu.
        /// </summary>
        private void OnSelectChanege(int index)
        {
            this._currentSelect = this.m_chip_menu[index].gameObject;
        }

        /// <summary>
        /// Subscribes to the brush and birth point events and finds the icon root.
        /// </summary>
        private void Start()
        {
            EditorBrush.OnBrushChange += new DelegateOnBrushChange(this.OnBrushChange);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnCreatPointWeight += new EditorBrithPointMgr.CreatWeightPointDelegate(this.AddBrithPointMenu);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight += new EditorBrithPointMgr.DeleteWeightPointDelegate(this.DeleteChipMenu);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnSelectChanege += new EditorBrithPointMgr.SelectChanegeDelegate(this.OnSelectChanege);
            this._menu_root = base.transform.Find("Viewport/Content");
        }
    }
}
