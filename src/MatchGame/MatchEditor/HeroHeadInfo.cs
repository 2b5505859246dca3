/*
 * Holds the UI references for one hero head entry: the constructor stores them, and the setters
 * fetch sprites from EditorChipResourceMgr. The hero icon is looked up by PBHero; the chip and
 * skill icons are looked up by id through the chip-menu icon lookup. The Text fields and the
 * toggle are only stored.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class HeroHeadInfo
    {
        public GameObject parentOBJ;
        public Image head;
        public Image chip;
        public Image skill;
        public Text chip_num;
        public Text skill_num;
        public Toggle best;

        public HeroHeadInfo(GameObject Parent, Image phead, Image pchip, Image pskill, Text pchipnum, Text pskillnum, Toggle pbest)
        {
            parentOBJ = Parent;
            head = phead;
            chip = pchip;
            skill = pskill;
            chip_num = pchipnum;
            skill_num = pskillnum;
            best = pbest;
        }

        public void SetHead(PBHero Hero)
        {
            head.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorHeroIcon(Hero);
        }

        public void SetChip(uint id)
        {
            chip.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(id);
        }

        public void SetSkill(uint id)
        {
            // Skill icons use the same chip-menu icon lookup as chips, so the id is resolved as a
            // chip id.
            skill.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(id);
        }
    }
}
