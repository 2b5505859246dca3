/*
 * Keeps each chip's spawn weight for the level editor's birth points, along with that weight's
 * share of the total. A Load overload fills the weight and percent dictionaries from a chip list,
 * using either the chips' own weights or a parallel list, and keeps the list as the current birth
 * points. SetChance then changes one weight, writes every current chip's weight back into that
 * list, recomputes the percents and raises OnChanceChange. LoadDefault and LoadWeight take their
 * list from the current level in EditorLevelDataMgr. Clear empties both dictionaries but keeps the
 * list reference.
 */
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorChanceSettingManager : SingletonBase<EditorChanceSettingManager>, IEditorManagerBase
    {
        #region Const

        /// <summary>
        /// Not read by any method here; ids that were never loaded report a chance of 0 instead.
        /// </summary>
        public const int DEFAULT_CHANCE = 100;

        #endregion Const


        /// <summary>
        /// Raised only through RaiseOnChanceChange, which SetChance calls after the percents are
        /// updated.
        /// </summary>
        public event DelegateOnChanceChange OnChanceChange;

        /// <summary>
        /// Holds the list passed to the last successful Load, not a copy, so SetChance's weight
        /// writes change the level data that list came from.
        /// </summary>
        private List<PBChipInfo> _editorBirthPoint = null;

        public List<PBChipInfo> EditorBirthPoint
        {
            get { return _editorBirthPoint; }
        }

        /// <summary>
        /// Raw weight per chip id, kept across Load calls until Clear, so ids from earlier lists
        /// stay in it.
        /// </summary>
        private Dictionary<uint, uint> _chances = new Dictionary<uint, uint>();
        /// <summary>
        /// Weight divided by the total weight, for example weights 2, 3 and 5 give 0.2, 0.3 and
        /// 0.5.
        /// </summary>
        private Dictionary<uint, float> _chancePercents = new Dictionary<uint, float>();

        #region IManager methods

        public void Initialize()
        {

        }


        public float GetChancePercent(uint id)
        {
            float percent;

            if (_chancePercents.TryGetValue(id, out percent))
                return percent;
            else
                return 0f;
        }

        public uint GetChance(uint id)
        {
            uint chance;

            if (_chances.TryGetValue(id, out chance))
                return chance;
            else
                return 0;
        }

        public void SetChance(uint id, uint chance)
        {
            // Does nothing until a Load has stored a non-empty list.
            if (_editorBirthPoint.Count < 1)
                return;

            if (_chances.ContainsKey(id))
                _chances[id] = chance;
            else
                _chances.Add(id, chance);

            // The total covers every id in _chances, including ids left from earlier loads that
            // are not in the current list.
            uint total = 0;

            foreach (var keyValue in _chances)
                total += keyValue.Value;

            if (total > 0)
            {
                // Only chips in the current list get their weight and percent rewritten; a chip
                // with no entry gets weight 0 from GetChance.
                for (int i = 0; i < _editorBirthPoint.Count; i++)
                {
                    var getChance = GetChance(_editorBirthPoint[i].chip_id);
                    EditorBirthPoint[i].weight = getChance;
                    SetChancePercent(_editorBirthPoint[i].chip_id, getChance / (float)total);
                }
            }
            else
            {
                // A total of zero would make every division undefined, so all current percents are
                // forced to 0.
                for (int i = 0; i < _editorBirthPoint.Count; i++)
                {
                    SetChancePercent(_editorBirthPoint[i].chip_id, 0f);
                }
            }
            // Listeners are told the requested id and chance even when that id is not in the
            // current list.
            RaiseOnChanceChange(id, chance);
        }

        private void SetChancePercent(uint id, float chancePercent)
        {
            if (_chancePercents.ContainsKey(id))
                _chancePercents[id] = chancePercent;
            else
                _chancePercents.Add(id, chancePercent);
        }

        public void Clear()
        {
            _chances.Clear();
            _chancePercents.Clear();
        }

        public void LoadDefault()
        {
            // LoadDefault returns early when the level has no default pattern, leaving the earlier
            // state in place.
            PBBirthPattern bp = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_bp;
            if (bp == null)
                return;
            List<PBChipInfo> bps = bp.chips;
            Load(bps);
        }

        public void LoadWeight(int p_index)
        {
            // p_index picks one of the level's weighted patterns; a null entry leaves the state
            // unchanged.
            PBBirthPattern bp = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp[p_index];
            if (bp == null)
                return;
            List<PBChipInfo> bps = bp.chips;
            Load(bps);
        }

        public void Load(List<PBChipInfo> bps)
        {
            if (bps == null || bps.Count < 1)
                return;

            uint total = 0;

            // The total is computed only from this list, so percents reflect this list alone, e.g.
            // weights 1 and 3 give 0.25 and 0.75.
            for (int i = 0; i < bps.Count; i++)
                total += bps[i].weight;

            for (int i = 0; i < bps.Count; i++)
            {
                if (_chances.ContainsKey(bps[i].chip_id))
                {
                    _chances[bps[i].chip_id] = bps[i].weight;
                    _chancePercents[bps[i].chip_id] = total > 0 ? bps[i].weight / (float)total : 0f;
                }
                else
                {
                    _chances.Add(bps[i].chip_id, bps[i].weight);
                    _chancePercents.Add(bps[i].chip_id, total > 0 ? bps[i].weight / (float)total : 0f);
                }
            }

            // The list is stored only after the loop; an empty or null list returns early and
            // keeps the previous list.
            _editorBirthPoint = bps;
        }

        public void Load(List<PBChipInfo> bps, List<uint> chances)
        {
            // The two lists must have the same length, because chances[i] is paired with bps[i] by
            // index.
            if (bps == null || bps.Count < 1 || chances == null || chances.Count != bps.Count)
                return;

            uint total = 0;

            for (int i = 0; i < chances.Count; i++)
                total += chances[i];

            // A uint total can only reach this branch at zero, where every percent is set to 0 to
            // avoid dividing by zero.
            if (total <= 0)
            {
                for (int i = 0; i < bps.Count; i++)
                {
                    if (_chances.ContainsKey(bps[i].chip_id))
                    {
                        _chances[bps[i].chip_id] = chances[i];
                        _chancePercents[bps[i].chip_id] = 0;
                    }
                    else
                    {
                        _chances.Add(bps[i].chip_id, chances[i]);
                        _chancePercents.Add(bps[i].chip_id, 0);
                    }
                }
            }
            else
            {
                for (int i = 0; i < bps.Count; i++)
                {
                    if (_chances.ContainsKey(bps[i].chip_id))
                        _chances[bps[i].chip_id] = chances[i];
                    else
                        _chances.Add(bps[i].chip_id, chances[i]);

                    // The chips' own weight fields are not changed here; only the dictionaries
                    // take the values from chances.
                    _chancePercents[bps[i].chip_id] = chances[i] / (float)total;
                }
            }

            _editorBirthPoint = bps;
        }

        public void RaiseOnChanceChange(uint id, uint chance)
        {
            if (OnChanceChange != null)
                OnChanceChange(id, chance);
        }

        public void Update()
        {
        }
        #endregion IManager methods
    }
}
