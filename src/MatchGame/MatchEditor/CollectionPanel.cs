/*
 * Edits the collection target for one chip kind: each targetable chip gets a toggle, and switching
 * one on loads its stored number and weight into the two input fields. Confirming parses both
 * fields and either modifies the manager's current collection or adds a new one. Delete removes
 * the current collection; delete and close both hide the panel and clear the manager's current
 * selection. On start, InitData switches on the toggle of the collection the manager already has
 * selected, so the panel opens on it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace MatchGame.MatchEditor
{
    public class CollectionPanel : UIBase
    {
        Transform menu_toot;

        GameObject toggle_template;

        Button close_btn;

        Button enter_btn;
        Button add_btn;
        Button minus_btn;
        Button delete_btn;
        Button weightEnterBtn;
        InputField text_input;
        InputField weight_input;
        /// <summary>
        /// Chip id and toggle from the last toggle switched on; OnSure does nothing until the
        /// toggle is set.
        /// </summary>
        private uint _current_SelectChipID;

        private Toggle _currentActiveToggle;

        Dictionary<uint, Toggle> _chip_menus = new Dictionary<uint, Toggle>();

        // Use this for initialization 
        void Start()
        {
            menu_toot = transform.Find("bg/chips_menu/Viewport/Content");

            toggle_template = transform.Find("bg/chips_menu/Viewport/Content/chip_template").gameObject;

            text_input = transform.Find("bg/InputField").GetComponent<InputField>();

            weight_input = transform.Find("bg/weightinput").GetComponent<InputField>();

            close_btn = transform.Find("bg/cancel_btn").GetComponent<Button>();
            enter_btn = transform.Find("bg/enter_btn").GetComponent<Button>();
            delete_btn = transform.Find("bg/delete_btn").GetComponent<Button>();


            close_btn.onClick.AddListener(OnClosePanel);
            enter_btn.onClick.AddListener(OnSure);
            delete_btn.onClick.AddListener(RemoveCollection); 

            InitChipMenu();

            InitData();
        }

        void InitChipMenu()
        {
            foreach (var chip in EditorChipResourceMgr.GetInstance().chip_data_Editor.Keys)
            {
                if (!EditorChipResourceMgr.GetInstance().IsTargetable(chip.chip_id))
                    continue;//只保留可选target的颜色
                Toggle chip_menu = Instantiate(toggle_template).GetComponent<Toggle>();
                chip_menu.isOn = false;
                chip_menu.transform.SetParent(menu_toot);
                chip_menu.transform.localScale = Vector3.one;
                chip_menu.gameObject.SetActive(true);
                chip_menu.name = chip.chip_id.ToString();
                // chip_menu and chip are fresh for each iteration, so every listener reports its
                // own toggle and chip id.
                chip_menu.onValueChanged.AddListener((bool value) =>
                {
                    OnToggleValueChange(value, chip_menu, chip.chip_id);
                });
                Image chip_icon = chip_menu.transform.Find("Background").GetComponent<Image>();

                chip_icon.sprite = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon(chip.chip_id);
                
                // Dictionary.Add throws if two chip entries share a chip_id.
                _chip_menus.Add(chip.chip_id, chip_menu);        
            }
        }

        private void OnToggleValueChange(bool value, Toggle toggle, uint chip_id)
        {
            // Switching a toggle off does nothing here; only the newly selected toggle updates the
            // inputs and the current selection.
            if (value)
            {

                IxneLix.Common.Config.PBCollection collection = LevelTargetDataManager.GetInstance().SelectCollection(chip_id);
                //默认初期为0；
                if (collection == null)
                {
                    text_input.text = 0.ToString();

                    // A target with no stored collection starts with weight 100.
                    weight_input.text = "100";
                }
                else
                {
                    text_input.text = collection.number.ToString();

                    weight_input.text = collection.weight.ToString();
                }

                _current_SelectChipID = chip_id;

                _currentActiveToggle = toggle;
            }
        }
        void OnSure()
        {
            if (_currentActiveToggle == null)
            {
                Debug.LogError("current select is null");
                return;
            }

            uint number, weight;
            // TryParse into uint rejects empty text, negative values and anything above
            // uint.MaxValue, so "-5" or "abc" aborts without touching the manager.
            if (!uint.TryParse(text_input.text, out number) || !uint.TryParse(weight_input.text, out weight))
            {
                Debug.LogError("invalid number or weight input");
                return;
            }


            // The branch follows the manager's current collection, not the toggle: with one
            // selected, the chosen chip id, number and weight replace it; with none, a new
            // PBCollection is built from the inputs and added.
            if (LevelTargetDataManager.GetInstance()._current_collection != null)
            {
                Debug.Log("num:" + number);
                Debug.Log("weight:" + weight);
                LevelTargetDataManager.GetInstance().ModifCollection(_current_SelectChipID, number, weight);
            }
            else
            {
                IxneLix.Common.Config.PBCollection _newCollection = new IxneLix.Common.Config.PBCollection();
                _newCollection.chip_id = _current_SelectChipID;
                _newCollection.number = number;
                _newCollection.weight = weight;

                LevelTargetDataManager.GetInstance().AddCollection(_newCollection);
            }
        }
        void RemoveCollection()
        {
            // Removes whatever the manager holds as its current collection, then closes the panel.
            LevelTargetDataManager.GetInstance().RemoveCollection();

            Close();
        }

        void OnClosePanel()
        {
            Close();
        }

        void Close()
        {
            EditorUIMgr.GetInstance().HideUI("CollectionSettingPanel");
            // After this, the manager has no current collection until one is selected again.
            LevelTargetDataManager.GetInstance().ClearCurrentSelectCollection();
        }
      
        void InitData()
        {
            IxneLix.Common.Config.PBCollection collect = LevelTargetDataManager.GetInstance()._current_collection;
            if (collect != null)
            {

                foreach (uint chip in _chip_menus.Keys)
                {
                    if (chip == collect.chip_id)
                    {
                        // Setting isOn raises onValueChanged, so OnToggleValueChange also fills
                        // the inputs and records the selection before the inputs are set directly
                        // from collect.
                        _chip_menus[chip].isOn = true;
                        text_input.text = collect.number.ToString();
                        weight_input.text = collect.weight.ToString();
                        return;
                    }
                }
            }
        }
    }
}
