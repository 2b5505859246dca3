/*
 * Panel listing chance-setting items drawn from EditorChanceSettingManager. On its first Start it
 * loads the item prefab, builds a pool around it and fills the list. The list holds the weights of
 * the selected birth point when the birth-point brush type is CT_BirthPointWeight, and the
 * manager's defaults otherwise. OnClose returns the items to the pool, OnClickClose hides the
 * panel (and for the weight brush also pushes the end-of-weight-setting event), and OnDestroy
 * clears the manager.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using static NetManagertoLua;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorUIChanceSetting : UIBase
    {
        public VerticalLayoutGroup ContentLayoutGroup;

        EditorGameObjectPool _pool;
        /// <summary>
        /// This guard makes the prefab load and pool creation run once per instance.
        /// </summary>
        bool is_first = false;

        void Awake()
        {
        }
        // Use this for initialization
        void Start()
        {
            if (!is_first)
            {
                OnFirstTimeLoad();
                is_first = true;
            }
        }
        void OnDestroy()
        {
            is_first = false;
            SingletonBase<EditorChanceSettingManager>.GetInstance().Clear();
        }
        public void OnFirstTimeLoad()
        {
            // The prefab is loaded from a Resources path, so it must sit under a Resources folder.
            var pf = Resources.Load("Extension/UIChanceSettingItem") as GameObject;
            _pool = new EditorGameObjectPool(pf);

            OnShow();
        }

        public void OnShow()
        {
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                SingletonBase<EditorChanceSettingManager>.GetInstance().LoadWeight(SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index);

            }
            else
            {
                SingletonBase<EditorChanceSettingManager>.GetInstance().LoadDefault();

            }
            // The manager's list is built by one of the two Load calls above; when it is null, no
            // items are added.
            var list = SingletonBase<EditorChanceSettingManager>.GetInstance().EditorBirthPoint;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Each pooled item is parented under the layout group, has its scale reset and
                    // is initialized with its list entry before being shown.
                    var go = _pool.Pop();
                    go.transform.SetParent(ContentLayoutGroup.transform);
                    go.transform.localScale = Vector3.one;
                    var chanceItem = go.GetComponent<EditorChanceSettingItemPanel>();
                    chanceItem.Initialize(list[i]);
                    go.SetActive(true);
                }
            }
        }

        public void OnClose()
        {
            // OnShow only adds items, so items already shown stay until OnClose hands them back to
            // the pool.
            ContentLayoutGroup.transform.ForeachChild(child =>
            {
                _pool.Push(child.gameObject);
            });
        }

        public void OnClickClose()
        {
            if (SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType == EChipType.CT_BirthPointWeight)
            {
                // In weight mode, the last HideUI argument is true and the end event is pushed as
                // well.
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIChanceSetting", false, true);
                ClientEventManager.instance.PushEvent(GameEventID.E_Editor_EndWeightSetting, true, 0f);
            }
            else
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIChanceSetting", false, false);
            }
        }
    }

}
