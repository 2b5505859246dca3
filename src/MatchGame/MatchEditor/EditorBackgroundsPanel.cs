/*
 * Lets the user choose which backgrounds belong to the current level, using two scroll lists. The
 * all list holds one item per background in the chip resource manager's editor definition. The
 * selected list holds the level's level_background names. Clicking an item in the all list copies
 * it into the selected list, hides the original and adds its name to the level. Clicking a
 * selected item destroys it, shows the original again and removes the name. Every click edits
 * CurrentLevel directly.
 */
namespace MatchGame.MatchEditor
{
    using IxneLix.Common.Config;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class EditorBackgroundsPanel : UIBase
    {
        [SerializeField]
        private ScrollRect scrollRectAll;
        [SerializeField]
        private ScrollRect scrollRectSelected;
        [SerializeField]
        private GameObject goTemplate;
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Button btnConfirm;

        /// <summary>
        /// Close (1) and confirm (2) behave identically: each click has already changed the level,
        /// so neither applies nor reverts anything.
        /// </summary>
        private void OnClick(int idx)
        {
            if (idx == 1)
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIBackgroundPanel", false, false);
            }
            else if (idx == 2)
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIBackgroundPanel", false, false);
            }
        }

        /// <summary>
        /// Example: clicking the all-list item for a background named X puts a copy named X into
        /// the selected list, hides the original and appends X to level_background.
        /// </summary>
        private void OnItemSelect(GameObject go, string name)
        {
            GameObject goItem = UnityEngine.Object.Instantiate<GameObject>(go, this.scrollRectSelected.content);
            // Listeners on the copy are reset before binding OnItemSelected, so a click on the
            // copy removes the background rather than adding it again.
            goItem.GetComponent<Button>().onClick.RemoveAllListeners();
            goItem.GetComponent<Button>().onClick.AddListener(delegate {
                this.OnItemSelected(goItem, name);
            });
            // Hiding the original stops the same background from being added twice from the all
            // list.
            go.SetActive(false);
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_background.Add(name);
        }

        private void OnItemSelected(GameObject go, string name)
        {
            // Relies on all-list items being named after their background in Start, so Find by
            // name reaches the hidden original.
            this.scrollRectAll.content.Find(name).gameObject.SetActive(true);
            UnityEngine.Object.Destroy(go);
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_background.Remove(name);
        }

        private void Start()
        {
            this.btnClose.onClick.AddListener(delegate {
                this.OnClick(1);
            });
            this.btnConfirm.onClick.AddListener(delegate {
                this.OnClick(2);
            });
            List<PBLevelBackground> backgrounds = SingletonBase<EditorChipResourceMgr>.GetInstance().m_chip_editordefin.backgrounds;
            List<string> level_background = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_background;
            foreach (PBLevelBackground background in backgrounds)
            {
                Sprite sprite = Resources.Load<Sprite>(string.Format("BgIcons/{0}", background.name));
                GameObject goItem = UnityEngine.Object.Instantiate<GameObject>(this.goTemplate, this.scrollRectAll.content);
                // Backgrounds already on the level start hidden in the all list, because they
                // appear in the selected list instead.
                goItem.SetActive(!level_background.Contains(background.name));
                goItem.name = background.name;
                goItem.GetComponent<Image>().sprite = sprite;
                goItem.GetComponent<Button>().onClick.AddListener(delegate {
                    this.OnItemSelect(goItem, goItem.name);
                });
            }
            // Each name saved on the level gets a visible item in the selected list, wired to
            // remove itself when clicked.
            foreach (string str2 in level_background)
            {
                Sprite sprite2 = Resources.Load<Sprite>(string.Format("BgIcons/{0}", str2));
                GameObject goItem = UnityEngine.Object.Instantiate<GameObject>(this.goTemplate, this.scrollRectSelected.content);
                goItem.SetActive(true);
                goItem.name = str2;
                goItem.GetComponent<Image>().sprite = sprite2;
                goItem.GetComponent<Button>().onClick.AddListener(delegate {
                    this.OnItemSelected(goItem, goItem.name);
                });
            }
            // The template is hidden only after every clone has been made from it and given its
            // own active state.
            this.goTemplate.SetActive(false);
        }
    }
}
