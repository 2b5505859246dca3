/*
 * Lets the level editor set up the heroes of the current level: each hero has a hero type, a
 * starting chip with a count and a created chip with a count, and one hero can be flagged as best.
 * Start finds the panel's widgets and builds three rows of picker toggles, one each from the hero,
 * init-chip and final-chip lists of the hero definition. It then creates a head button for each
 * hero already stored in the level. Three lists share one index: m_heroData, _headInfos and
 * _heroBtns. Picker and input events write straight into m_heroData[m_selectIndex], which is the
 * level's own list, and refresh the matching head.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using IxneLix.Common.Match3;
using IxneLix.Common.Config;
namespace MatchGame.MatchEditor
{
    public class EditorUIHeroSetPanel : UIBase
    {
        // button
        private Button _enterBtn;
        private Button _closeBtn;

        // input
        private InputField _chip_num;
        private InputField _skill_num;

        // template
        private Toggle _heroBtn_template;
        private Button _add_HeroBtn;
        private Button _del_HeroBtn;
        private Toggle _hero_template;
        private Toggle _chip_template;
        private Toggle _skill_template;

        private PBHero m_curSelectHero = null;

        // init list
        private List<Toggle> _init_chips = new List<Toggle>();
        private List<Toggle> _init_skills = new List<Toggle>();
        private List<Toggle> _init_heros = new List<Toggle>();
        private List<Toggle> _init_best = new List<Toggle>();

        /// <summary>
        /// Head buttons and their widgets, index-aligned with m_heroData; RemoveHero and the select
        /// handlers rely on all three lists staying the same length and order.
        /// </summary>
        private List<Toggle> _heroBtns = new List<Toggle>();
        private List<HeroHeadInfo> _headInfos = new List<HeroHeadInfo>();
        private List<PBHero> m_heroData = new List<PBHero>();

        /// <summary>
        /// Index of the hero whose settings the pickers and inputs currently edit.
        /// </summary>
        int m_selectIndex = 0;
        int m_bestSelectIndex = 0;

        /// <summary>
        /// Widgets are looked up by fixed child paths, so renaming the prefab hierarchy breaks
        /// these lookups. InitEditorDate runs last because it needs the templates and input fields
        /// found above.
        /// </summary>
        void Start()
        {
            _closeBtn = transform.Find("setting_bg/close").GetComponent<Button>();
            _closeBtn.onClick.AddListener(OnCloseClick);

            _chip_num = transform.Find("setting_bg/bg/chips/InputField").GetComponent<InputField>();
            _skill_num = transform.Find("setting_bg/bg/skills/InputField").GetComponent<InputField>();
            _chip_num.onEndEdit.AddListener((string a) => { OnInputEnd(true); });
            _skill_num.onEndEdit.AddListener((string a) => { OnInputEnd(false); });

            _heroBtn_template = transform.Find("heros/content/hero_template").GetComponent<Toggle>();

            _add_HeroBtn = transform.Find("heros/content/btns/add_btn").GetComponent<Button>();
            _del_HeroBtn = transform.Find("heros/content/btns/del_btn").GetComponent<Button>();
            _add_HeroBtn.onClick.AddListener(AddHero);
            _del_HeroBtn.onClick.AddListener(RemoveHero);

            _hero_template = transform.Find("setting_bg/bg/heros/Scroll_View/Viewport/Content/hero_template").GetComponent<Toggle>();
            _chip_template = transform.Find("setting_bg/bg/chips/Scroll_View/Viewport/Content/chip_template").GetComponent<Toggle>();
            _skill_template = transform.Find("setting_bg/bg/skills/Scroll_View/Viewport/Content/skill_template").GetComponent<Toggle>();

            InitEditorDate();
        }

        void InitEditorDate()
        {
            //init toggle
            foreach (var hero in SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes)
            {
                Toggle bHeadToggle = Instantiate(_hero_template, _hero_template.transform.parent).GetComponent<Toggle>();
                bHeadToggle.gameObject.SetActive(true);
                Image bHeadImg = bHeadToggle.transform.Find("Background").GetComponent<Image>();
                bHeadImg.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorHeroIcon(hero);
                bHeadToggle.isOn = false;
                _init_heros.Add(bHeadToggle);
                bHeadToggle.onValueChanged.AddListener((bool a) => { OnHeroSelectChange(); });

                // m_heroData is still the empty field list at this point, so this call and the two
                // like it below return at once without writing anything.
                OnHeroSelectChange();
            }
            foreach (var chipID in SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id)
            {
                Toggle bchipToggle = Instantiate(_chip_template, _chip_template.transform.parent).GetComponent<Toggle>();
                bchipToggle.gameObject.SetActive(true);
                Image bchipimg = bchipToggle.transform.Find("Background").GetComponent<Image>();
                bchipimg.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(chipID);
                bchipToggle.isOn = false;
                _init_chips.Add(bchipToggle);
                bchipToggle.onValueChanged.AddListener((bool a) => { OnChipSelectChange(); });

                OnChipSelectChange();
            }
            foreach (var skiilid in SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id)
            {
                Toggle bskillToggle = Instantiate(_skill_template, _skill_template.transform.parent).GetComponent<Toggle>();
                bskillToggle.gameObject.SetActive(true);
                Image bchipimg = bskillToggle.transform.Find("Background").GetComponent<Image>();
                bchipimg.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(skiilid);
                bskillToggle.isOn = false;
                _init_skills.Add(bskillToggle);
                bskillToggle.onValueChanged.AddListener((bool a) => { OnSkillSelelctChange(); });

                OnSkillSelelctChange();
            }
            // A missing hero list is replaced by a new list stored on the level itself, so
            // m_heroData below refers to the level's list and every edit lands in the level data.
            if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros == null)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros = new List<PBHero>();
            }
            m_heroData = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros;
            for (int i = 0; i < m_heroData.Count; i++)
            {
                PBHero item = m_heroData[i];
                // Null entries get no head button but are still left in m_heroData.
                if (item != null)
                {
                    CreatHero(item);
                }
            }
        }
        /// <summary>
        /// Adds one hero with defaults and selects it, unless the count has reached
        /// level_max_heroes. For example, with a limit of 4 and 4 heroes, nothing happens.
        /// </summary>
        void AddHero()
        {
            if (m_heroData.Count >= SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.level_max_heroes)
            {
                return;
            }
            PBHero newHero = new PBHero();
            // The default hero and chips are taken from index 1 of each definition list, so each
            // of those lists needs at least two entries.
            newHero.hero_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes[1].hero_id;
            PBHeroSkill skill = new PBHeroSkill();
            newHero.skill = skill;
            newHero.skill.init_item = new PBItemChip();
            newHero.skill.create_item = new PBItemChip();
            newHero.skill.init_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id[1];
            newHero.skill.init_item.number = 2;
            newHero.skill.create_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id[1];
            newHero.skill.create_item.number = 2;
            // Only the first hero added to an empty level starts flagged as best.
            if (m_heroData.Count == 0)
            {
                newHero.best = true;
            }
            CreatHero(newHero);
        }
        /// <summary>
        /// Always removes the last hero, not the selected one, along with its head and button at
        /// the same index.
        /// </summary>
        void RemoveHero()
        {
            if (m_heroData == null || m_heroData.Count < 1)
            {
                return;
            }
            PBHero newHero = m_heroData[m_heroData.Count - 1];
            HeroHeadInfo moveInfo = _headInfos[m_heroData.Count - 1];
            _headInfos.Remove(moveInfo);
            // 清理数据
            UnityEngine.Object.DestroyImmediate(moveInfo.parentOBJ);
            _heroBtns.Remove(_heroBtns[m_heroData.Count - 1]);
            m_heroData.Remove(newHero);
            // Moves the selection only when it pointed past the new end. With 3 heroes and index 2
            // selected, removing one leaves Count 2, so the index becomes 1 and that button is
            // re-selected. With index 0 selected, nothing changes. When the list becomes empty,
            // the index is 0 and no button is selected.
            if (m_selectIndex >= m_heroData.Count)
            {
                m_selectIndex = Math.Max(0, m_heroData.Count - 1);
                if (m_heroData.Count > 0)
                {
                    _heroBtns[m_selectIndex].isOn = true;
                    LevelSelectChange(_heroBtns[m_selectIndex]);
                }
            }
        }
        /// <summary>
        /// Acts only when the toggle turns on. It finds the toggle's index, loads that hero's
        /// counts into the inputs and turns on the picker toggles whose definition entries match
        /// the hero's ids. m_selectIndex is set before those toggles change, so the handlers they
        /// fire write back into this same hero.
        /// </summary>
        void LevelSelectChange(Toggle p_toggle)
        {
            if (p_toggle.isOn)
            {
                for (int i = 0; i < _heroBtns.Count; i++)
                {
                    if (_heroBtns[i] == p_toggle)
                    {
                        m_selectIndex = i;
                        _chip_num.text = m_heroData[m_selectIndex].skill.init_item.number.ToString();
                        _skill_num.text = m_heroData[m_selectIndex].skill.create_item.number.ToString();
                        for (int j = 0; j < SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes.Count; j++)
                        {
                            if (m_heroData[m_selectIndex].hero_id == SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes[j].hero_id)
                            {
                                _init_heros[j].isOn = true;
                                break;
                            }
                        }

                        for (int j = 0; j < SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id.Count; j++)
                        {
                            if (m_heroData[m_selectIndex].skill.init_item.chip_id == SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id[j])
                            {
                                _init_chips[j].isOn = true;
                                break;
                            }
                        }

                        for (int j = 0; j < SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id.Count; j++)
                        {
                            if (m_heroData[m_selectIndex].skill.create_item.chip_id == SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id[j])
                            {
                                _init_skills[j].isOn = true;
                                break;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Copies the id and icon of the picked definition hero into the selected hero and redraws
        /// its head. Every toggle that is on writes in turn, so the last one that is on, in list
        /// order, decides the result.
        /// </summary>
        void OnHeroSelectChange()
        {
            if (m_heroData.Count < 1 || m_heroData[m_selectIndex] == null)
            {
                return;
            }
            for (int i = 0; i < _init_heros.Count; ++i)
            {
                if (_init_heros[i].isOn)
                {
                    PBHero newHero = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.heroes[i];
                    m_heroData[m_selectIndex].hero_id = newHero.hero_id;
                    m_heroData[m_selectIndex].hero_icon = newHero.hero_icon;
                    _headInfos[m_selectIndex].SetHead(m_heroData[m_selectIndex]);
                }
            }
        }
        /// <summary>
        /// Same pattern as OnHeroSelectChange, for the starting chip id taken from init_chip_id.
        /// </summary>
        void OnChipSelectChange()
        {
            if (m_heroData.Count < 1 || m_heroData[m_selectIndex] == null)
            {
                return;
            }
            for (int i = 0; i < _init_chips.Count; ++i)
            {
                if (_init_chips[i].isOn)
                {
                    m_heroData[m_selectIndex].skill.init_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.init_chip_id[i];
                    _headInfos[m_selectIndex].SetChip(m_heroData[m_selectIndex].skill.init_item.chip_id);
                }
            }
        }
        /// <summary>
        /// Same pattern, for the created chip id taken from final_chip_id.
        /// </summary>
        void OnSkillSelelctChange()
        {
            if (m_heroData.Count < 1 || m_heroData[m_selectIndex] == null)
            {
                return;
            }
            for (int i = 0; i < _init_skills.Count; i++)
            {
                if (_init_skills[i].isOn)
                {
                    m_heroData[m_selectIndex].skill.create_item.chip_id = SingletonBase<EditorChipResourceMgr>.GetInstance().m_hero_define.final_chip_id[i];
                    _headInfos[m_selectIndex].SetSkill(m_heroData[m_selectIndex].skill.create_item.chip_id);
                }
            }
        }
        /// <summary>
        /// The argument is ignored; every head's best toggle is re-read into the hero at the same
        /// index.
        /// </summary>
        void OnBestChanged(bool best)
        {
            for (int i = 0; i < _headInfos.Count; ++i)
            {
                if (_headInfos[i].best.isOn == true)
                {
                    m_heroData[i].best = true;
                }
                else
                {
                    m_heroData[i].best = false;
                }
            }
        }
        /// <summary>
        /// Text that does not parse as an int leaves both the data and the head unchanged. The head
        /// shows the raw input text, so typing "05" stores 5 but displays "05".
        /// </summary>
        void OnInputEnd(bool ischip)
        {
            if (m_heroData.Count < 1)
            {
                return;
            }
            int number;
            if (ischip)
            {
                if (!int.TryParse(_chip_num.text, out number))
                {
                    return;
                }
                m_heroData[m_selectIndex].skill.init_item.number = number;
                _headInfos[m_selectIndex].chip_num.text = _chip_num.text;
            }
            else
            {
                if (!int.TryParse(_skill_num.text, out number))
                {
                    return;
                }
                m_heroData[m_selectIndex].skill.create_item.number = number;
                _headInfos[m_selectIndex].skill_num.text = _skill_num.text;
            }
        }
        /// <summary>
        /// Adds the hero to m_heroData unless it is already there, which is the case when called
        /// from InitEditorDate. It then builds a head button for it and makes it the only selected
        /// button.
        /// </summary>
        void CreatHero(PBHero hero)
        {
            if (!m_heroData.Contains(hero))
            {
                m_heroData.Add(hero);
            }
            Toggle t_btn = Instantiate(_heroBtn_template, _heroBtn_template.transform.parent);
            t_btn.gameObject.SetActive(true);
            Toggle bestToggle = t_btn.transform.Find("Background/head/has/Toggle").GetComponent<Toggle>();
            Image bg = t_btn.transform.Find("Background/head/has").GetComponent<Image>();
            Image chip = t_btn.transform.Find("Background/head/has/chip").GetComponent<Image>();
            Text chip_num = t_btn.transform.Find("Background/head/has/chip/Text").GetComponent<Text>();
            Image skill = t_btn.transform.Find("Background/head/has/skill").GetComponent<Image>();
            Text skill_num = t_btn.transform.Find("Background/head/has/skill/Text").GetComponent<Text>();

            HeroHeadInfo headInfo = new HeroHeadInfo(t_btn.gameObject, bg, chip, skill, chip_num, skill_num, bestToggle);
            headInfo.head.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorHeroIcon(hero);
            headInfo.chip.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(hero.skill.init_item.chip_id);
            headInfo.skill.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(hero.skill.create_item.chip_id);
            headInfo.chip_num.text = hero.skill.init_item.number.ToString();
            headInfo.skill_num.text = hero.skill.create_item.number.ToString();
            // The listener is attached before isOn is set, so a change of state here already syncs
            // the best flags.
            headInfo.best.onValueChanged.AddListener(OnBestChanged);
            headInfo.best.isOn = hero.best;
            // Runs before this head is added to _headInfos, so it only re-reads the earlier heads;
            // the new hero keeps its own best value.
            OnBestChanged(true);

            _headInfos.Add(headInfo);
            t_btn.transform.Find("Background/head").gameObject.SetActive(true);
            foreach (var item in _heroBtns)
            {
                item.isOn = false;
            }
            t_btn.isOn = true;
            _heroBtns.Add(t_btn);
            t_btn.onValueChanged.AddListener((bool a) => { LevelSelectChange(t_btn); });
            // Called directly because setting isOn above happened before this listener existed.
            // This makes the new hero the edited one.
            LevelSelectChange(t_btn);

            // Keeps the add/remove button group after the newly added head.
            _add_HeroBtn.transform.parent.GetComponent<RectTransform>().SetAsLastSibling();
        }
        /// <summary>
        /// Nothing needs saving here: m_heroData is the level's own list, so edits are already in
        /// CurrentLevel.level_heros.
        /// </summary>
        void OnCloseClick()
        {
            List<PBHero> list = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_heros;
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIHeroSettingPanel");
        }
    }
}
