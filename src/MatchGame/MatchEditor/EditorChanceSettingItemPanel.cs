/*
 * One row of a chance-setting list, for a single chip. It shows the chip's icon, an editable raw
 * chance value and that chip's share as a percentage. Initialize binds the row to a chip and
 * subscribes to the chance manager's change event. OnInputFieldTextChange writes field edits back
 * with SetChance. Every change event refreshes the percentage label, and OnDestroy unsubscribes.
 * The add and minus buttons only rewrite the field text; SetChance is called only from
 * OnInputFieldTextChange.
 */
namespace MatchGame.MatchEditor
{
    using IxneLix.Common.Config;
    using UnityEngine;
    using UnityEngine.UI;

    public class EditorChanceSettingItemPanel : MonoBehaviour
    {
        public Image ChipImage;
        public Text ChanceLabel;
        public InputField ChanceInputField;
        /// <summary>
        /// The chip this row edits; Initialize sets it, and every other handler here reads its
        /// chip_id.
        /// </summary>
        private PBChipInfo _editorBirthPoint;

        public void Initialize(PBChipInfo t_chip)
        {
            this.ChipImage.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(t_chip.chip_id);
            this._editorBirthPoint = t_chip;
            SingletonBase<EditorChanceSettingManager>.GetInstance().OnChanceChange += new DelegateOnChanceChange(this.OnChanceChange);
            uint chance = SingletonBase<EditorChanceSettingManager>.GetInstance().GetChance(this._editorBirthPoint.chip_id);
            this.ChanceInputField.text = chance.ToString();
            float chancePercent = SingletonBase<EditorChanceSettingManager>.GetInstance().GetChancePercent(this._editorBirthPoint.chip_id);
            // The share is multiplied by 100 and shown with two decimals, e.g. 0.125 becomes
            // 12.50%.
            this.ChanceLabel.text = string.Format("{0}%", (chancePercent * 100f).ToString("0.00"));
        }

        public void OnClickAdd()
        {
            int num;
            string text = this.ChanceInputField.text;
            // Text that does not parse as an int is left unchanged.
            if (int.TryParse(text, out num))
            {
                num++;
                this.ChanceInputField.text = num.ToString();
            }
        }

        public void OnClickMinus()
        {
            int num;
            string text = this.ChanceInputField.text;
            if (int.TryParse(text, out num))
            {
                num--;
                // Clamped so that 0 stays 0 instead of becoming -1.
                if (num < 0)
                {
                    num = 0;
                }
                this.ChanceInputField.text = num.ToString();
            }
        }

        private void OnDestroy()
        {
            SingletonBase<EditorChanceSettingManager>.GetInstance().OnChanceChange -= new DelegateOnChanceChange(this.OnChanceChange);
        }

        public void OnInputFieldTextChange()
        {
            uint num;
            string text = this.ChanceInputField.text;
            // uint.TryParse rejects text with a minus sign or non-digits, so that text stays in
            // the field and is not sent to the manager. Parsed text is written back in normal
            // form, e.g. 007 becomes 7.
            if (uint.TryParse(text, out num))
            {
                if (num < 0)
                {
                    num = 0;
                }
                this.ChanceInputField.text = num.ToString();
                SingletonBase<EditorChanceSettingManager>.GetInstance().SetChance(this._editorBirthPoint.chip_id, num);
            }
        }

        /// <summary>
        /// Every row recomputes its own percentage on any change event, whichever id was passed.
        /// </summary>
        private void OnChanceChange(uint id, uint chance)
        {
            float chancePercent = SingletonBase<EditorChanceSettingManager>.GetInstance().GetChancePercent(this._editorBirthPoint.chip_id);
            this.ChanceLabel.text = string.Format("{0}%", (chancePercent * 100f).ToString("0.00"));
        }
    }
}
