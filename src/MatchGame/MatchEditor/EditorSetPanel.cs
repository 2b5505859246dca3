/*
 * Dialog that edits the link number, the weight and an optional grade for the current brush's chip
 * inside the level's birth pattern groups. Start finds the child controls, hooks up the buttons,
 * loads the existing values through InitCurLevelSet and sets the chip icon. On enter, the parsed
 * values are written into the first matching chip, or else a new group holding one pattern and one
 * chip is appended, and the panel hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using System;

namespace MatchGame.MatchEditor
{
	public class EditorSetPanel : UIBase
	{
		Button _closeBtn;
		Button _enterBtn;
		InputField _numberInput;
		InputField _weightInput;
        InputField _gradeInput;
		Text _percentText;
		Image _icon;

		int _number;
		int _weight;
        int _grade;

		void Start()
		{
			_closeBtn = transform.Find("Background/close").GetComponent<Button>();
			_enterBtn = transform.Find("Background/enter").GetComponent<Button>();
			_numberInput = transform.Find("Background/number").GetComponent<InputField>();
			_weightInput = transform.Find("Background/weight").GetComponent<InputField>();
			_icon = transform.Find("Background/icon").GetComponent<Image>();
            // The grade field is optional; without it, _grade keeps the value InitCurLevelSet
            // found, or 0, and is still written on enter.
            var gradeTransform = transform.Find("Background/grade");
            if (gradeTransform != null)
            {
                _gradeInput = gradeTransform.GetComponent<InputField>();
            }
			var tfText = transform.Find("TextPercent");
			if (tfText != null)
			{
				_percentText = tfText.GetComponent<Text>();
				// The percentage label follows edits to the weight field only when a TextPercent
				// child exists.
				_weightInput.onValueChanged.AddListener((string value) => {
					_percentText.text = string.Format("{0:0.00%}", GetChancePercent());
				});

			}
			_enterBtn.onClick.AddListener(OnEnterClick);
			_closeBtn.onClick.AddListener(OnCloseClick);
			InitCurLevelSet();
			_icon.sprite = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorChipMenuIcon(EditorBrush.Current.Chip_Tool.chip_id);
		}
			
		void Update()
		{
		}

		void OnEnterClick()
		{
			// If the number or the weight is not an integer, nothing changes and the panel stays
			// open.
			if (!int.TryParse(_numberInput.text, out _number) || !int.TryParse(_weightInput.text, out _weight))
			{
				return;
			}
			if (_gradeInput != null)
			{
                if (!int.TryParse(_gradeInput.text, out _grade))
                {
                    return;
                }
			}
			// Only the first chip in a group of the brush's chip type with a matching id is
			// updated, along with the link of its pattern, before the method returns.
			foreach (var Group in SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.pattern_group)
			{
				if (Group.birth_type != EditorBrush.Current.Chip_Tool.chip_type)
					continue;

				foreach (var pattern in Group.birth_pattern)
				{
					foreach (var chip in pattern.chips)
					{
						if (chip.chip_id == EditorBrush.Current.Chip_Tool.chip_id)
						{
							chip.weight = (uint)_weight;
                            chip.grade = (uint)_grade;
							pattern.link = _number;
							SingletonBase<EditorUIMgr>.GetInstance().HideUI(name, false, false);
							return;
						}
					}
				}
			}
			// If no chip matched, a new group holding a single pattern and chip is appended.
			var group_info = new PBBirthPatternGroup();
			var pattern_info = new PBBirthPattern();
			var chip_info = new PBChipInfo();

			chip_info.chip_id = EditorBrush.Current.Chip_Tool.chip_id;
			chip_info.weight = (uint)_weight;
            chip_info.grade = (uint)_grade;
			pattern_info.link = _number;

			pattern_info.chips.Add(chip_info);

			group_info.birth_type = EditorBrush.Current.Chip_Tool.chip_type;
			group_info.birth_pattern.Add(pattern_info);

			SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.pattern_group.Add(group_info);
			SingletonBase<EditorUIMgr>.GetInstance().HideUI(name, false, false);
		}

		void OnCloseClick()
		{
			SingletonBase<EditorUIMgr>.GetInstance().HideUI(name, false, false);
		}

		void InitCurLevelSet()
		{
			// The loops do not stop at a match, so the last matching chip's values win; with no
			// match, the fields keep their earlier values, which are 0 on first open.
			foreach (var group in SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.pattern_group)
			{
				if (group.birth_type == EditorBrush.Current.Chip_Tool.chip_type)
				{
					foreach (var pattern in group.birth_pattern)
					{
						foreach (var chip in pattern.chips)
						{
							if (chip.chip_id == EditorBrush.Current.Chip_Tool.chip_id)
							{
								_weight = (int)chip.weight;
								_number = pattern.link;
                                _grade = (int)chip.grade;
							}
						}
					}
				}
			}

			_numberInput.text = _number.ToString();
			_weightInput.text = _weight.ToString();
            if (_gradeInput != null)
            {
                _gradeInput.text = _grade.ToString();
            }
			if (_percentText != null)
				_percentText.text = string.Format("{0:0.00%}", GetChancePercent());
		}

		/// <summary>
		/// 计算百分比
		/// </summary>
		/// <returns>The chance.</returns>
		float GetChancePercent()
		{
			// The typed weight (0 if it does not parse) is added to the sum of the level_bp chip
			// weights: typing 20 with existing weights 30 and 50 gives 20/100, shown as "20.00%".
			// When every weight is 0, the division is 0/0.
			uint current;
			uint.TryParse(_weightInput.text, out current);
			var total = current;
			var chips = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_bp.chips;
			foreach (var chip in chips)
			{
				total += chip.weight;
			}
			return current * 1f / total * 1f;
		}
	}
}
