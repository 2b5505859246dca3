/*
 * Keeps the editor's selection state for birth point patterns and reports each edit to listeners
 * through events. Init subscribes to EditorBrush.OnBrushChange. A brush change then picks which of
 * three pattern lists (weight, loop, henhouse) is active. m_selectgroup and _select_index route
 * every read and write through _currentBrushType to that list and to its own saved index.
 * Creating, deleting and selecting patterns act on the active list, while chip edits act on
 * current_selectgroup, the one pattern picked by SelectWeightPoint or SetSelectedIndex. The
 * methods that raise events change the data first, so handlers see the updated lists.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorBrithPointMgr : SingletonBase<EditorBrithPointMgr>
    {

        public delegate void SelectChanegeDelegate(int p_index);
        public event SelectChanegeDelegate OnSelectChanege;

        /// <summary>
        /// Raised after a pattern is appended to the active list; CreatWeightPoint passes true for
        /// iscreate.
        /// </summary>
        public delegate void CreatWeightPointDelegate(PBBirthPattern point,
                                                      bool iscreate);
        public event CreatWeightPointDelegate OnCreatPointWeight;

        /// <summary>
        /// index is the position the pattern had before it was removed, and type is the brush type
        /// at the time of deletion.
        /// </summary>
        public delegate void DeleteWeightPointDelegate(int index,
                                                       EChipType type);
        public event DeleteWeightPointDelegate OnDeletePointWeight;

        public delegate void AddChipDelegate(int index,
                                             uint chip_id);

        public event AddChipDelegate OnAddChip;

        public delegate void RemovechipDelegate(int index,
                                                uint chip_id);

        public event RemovechipDelegate OnRemoveChip;

        public delegate void OnChipWeightChanegeDelegate(uint chip_id, int weight);

        public event OnChipWeightChanegeDelegate OnWeightChaege;

        /// <summary>
        /// There is one list per patterned brush type. Each is set when that brush is chosen and
        /// kept while other brushes are active.
        /// </summary>
        private List<PBBirthPattern> m_weight_select;
        private List<PBBirthPattern> m_Loop_select;
        private List<PBBirthPattern> m_henhouse_select;

        /// <summary>
        /// Under any brush type other than these three, including CT_BirthPoint, the getter returns
        /// null and the setter discards the value.
        /// </summary>
        public List<PBBirthPattern> m_selectgroup
        {
            get 
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    return m_weight_select;
                }
                if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    return m_Loop_select;
                }
                if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    return m_henhouse_select;
                }
                return null;
            }
            set 
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    m_weight_select = value;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    m_Loop_select = value;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    m_henhouse_select = value;
                }
            }
        }

        /// <summary>
        /// This is the single pattern that chip edits target. It is null until a pattern is
        /// selected and is cleared on every brush change, which makes AddWeightPointChip and
        /// RemoveChip return early.
        /// </summary>
        private PBBirthPattern current_selectgroup;

        /// <summary>
        /// Each brush type keeps its own selected position, so switching to another brush and back
        /// restores the index even though current_selectgroup is cleared.
        /// </summary>
        private int m_weight_index;
        private int m_loop_index;
        private int m_henhouse_index;

        /// <summary>
        /// Reads return 0 and writes are ignored for any brush type other than the three patterned
        /// ones.
        /// </summary>
        public int _select_index
        {
            get 
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    return m_weight_index;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    return m_loop_index;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    return m_henhouse_index;
                }
                return 0;
            }
            set 
            {
                if (_currentBrushType == EChipType.CT_BirthPointWeight)
                {
                    m_weight_index = value;
                }
                else if (_currentBrushType == EChipType.CT_BirthPointLoop)
                {
                    m_loop_index = value;
                }
                else if (_currentBrushType == EChipType.CT_Henhouse)
                {
                    m_henhouse_index = value;
                }
            }
        }

        /// <summary>
        /// Both routing properties depend on this. OnBrushChange sets it for four brush types and
        /// leaves it unchanged for any other.
        /// </summary>
        public EChipType _currentBrushType;

        /// <summary>
        /// Each call adds another subscription, so calling it twice makes every brush change run
        /// OnBrushChange twice.
        /// </summary>
        public void Init()
        {
            EditorBrush.OnBrushChange += OnBrushChange;
        }

        void Update()
        {

        }

        private void OnBrushChange(EditorBrush oldbrush, EditorBrush newbrush)
        {
            // A null new brush leaves the previous type, list and selection untouched.
            if (newbrush==null)
            {
                return;
            }
            // This is cleared before the type switch so that a pattern from the previous list
            // can't receive chips added under the new brush.
            current_selectgroup = null;
            if (newbrush.BrushType==EChipType.CT_BirthPoint)
            {
                _currentBrushType = EChipType.CT_BirthPoint;
                // With _currentBrushType now CT_BirthPoint, the index setter matches none of its
                // branches, so no saved index changes.
                _select_index = 0;
            }
            if (newbrush.BrushType == EChipType.CT_BirthPointWeight)
            {
                _currentBrushType = EChipType.CT_BirthPointWeight;

                // A missing list is created on the level first. m_selectgroup then refers to the
                // level's own list object, so creates and deletes here edit the level data
                // directly.
                if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp == null)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp =
                            new List<PBBirthPattern>();
                }

                m_selectgroup = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_weight_bp;
            }

            if (newbrush.BrushType == EChipType.CT_BirthPointLoop)
            {
                _currentBrushType = EChipType.CT_BirthPointLoop;

                // Same as the weight branch, but for the level's order list.
                if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp == null)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp =
                            new List<PBBirthPattern>();
                }

                m_selectgroup = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_order_bp;
            }

            if (newbrush.BrushType == EChipType.CT_Henhouse)
            {
                _currentBrushType = EChipType.CT_Henhouse;

                m_selectgroup = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.GetHenhouseBirthPatternList();
            }
        }

        public void CreatWeightPoint()
        {
            PBBirthPattern point = new PBBirthPattern();
            // The id follows the list length at creation time: with three patterns present, the
            // new one gets id 3 and lands at index 3.
            point.pattern_id = (uint)m_selectgroup.Count;
            point.pattern_type = _currentBrushType;
            m_selectgroup.Add(point);
            OnCreatPointWeight(point,
                               true);
        }

        public void DeleteWeightPoint(int index)
        {
            // index must be within the active list; the pattern at that position is removed by
            // reference.
            m_selectgroup.Remove(m_selectgroup[index]);
            // Only loop patterns have pattern_id rewritten to match their new positions. For
            // example, ids 0,1,2,3 with index 1 deleted become 0,1,2.
            if (_currentBrushType == EChipType.CT_BirthPointLoop)
            {
                for (int i = 0; i < m_selectgroup.Count; i++)
                {
                    m_selectgroup[i].pattern_id = (uint)i;
                }
            }
            // The event carries the removed position, not a pattern id.
            OnDeletePointWeight(index,
                                _currentBrushType);
        }

        public void SelectWeightPoint(int p_index)
        {
            // The index is stored before the lookup, so an out-of-range p_index is already saved
            // when the list indexer throws.
            _select_index = p_index;
            current_selectgroup = m_selectgroup[p_index];
            OnSelectChanege(p_index);
        }

        public void AddWeightPointChip(uint chip_id)
        {
            if (current_selectgroup == null)
            {
                return;
            }
            // Weight patterns start each chip at weight 100, while loop and henhouse chips keep
            // whatever weight a new PBChipInfo has. Duplicates aren't checked, so adding the same
            // chip twice gives two entries.
            if (_currentBrushType == EChipType.CT_BirthPointLoop)
            {
                PBChipInfo chipinfo = new PBChipInfo();
                chipinfo.chip_id = chip_id;
                current_selectgroup.chips.Add(chipinfo);
            }
            else if (_currentBrushType == EChipType.CT_BirthPointWeight)
            {
                PBChipInfo chipinfo = new PBChipInfo();
                chipinfo.chip_id = chip_id;
                chipinfo.weight = 100;
                current_selectgroup.chips.Add(chipinfo);
            }
            else if (_currentBrushType == EChipType.CT_Henhouse)
            {
                PBChipInfo chipinfo = new PBChipInfo();
                chipinfo.chip_id = chip_id;
                current_selectgroup.chips.Add(chipinfo);
            }
            // Listeners get the saved index for the current brush, which SelectWeightPoint set to
            // current_selectgroup's position.
            OnAddChip(_select_index,
                      chip_id);
        }

        public void RemoveChip(int index,
                               uint chip_id)
        {
            if (current_selectgroup == null)
            {
                return;
            }
            // Each branch scans from the end and removes only the last entry with chip_id: chips
            // 5,7,5 with 5 removed leave 5,7. index plays no part in the lookup and is only passed
            // to OnRemoveChip, which is raised even when no entry matched.
            if (_currentBrushType == EChipType.CT_BirthPointLoop)
            {
                for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
                {
                    if (current_selectgroup.chips[i].chip_id == chip_id)
                    {
                        current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                        break;
                    }
                }
            }
            else if (_currentBrushType == EChipType.CT_BirthPointWeight)
            {
                for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
                {
                    if (current_selectgroup.chips[i].chip_id == chip_id)
                    {
                        current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                        break;
                    }
                }
            }
            else if (_currentBrushType == EChipType.CT_Henhouse)
            {
                for (int i = current_selectgroup.chips.Count - 1; i >= 0; i--)
                {
                    if (current_selectgroup.chips[i].chip_id == chip_id)
                    {
                        current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                        break;
                    }
                }
            }

            OnRemoveChip(index,
                         chip_id);
        }

        public void SetChipWeight(uint chip_id,
                                  int weight)
        {
            // Every entry with chip_id gets the weight, not just the first. A negative weight
            // wraps in the uint cast, so -1 is stored as 4294967295 while the event still reports
            // -1.
            for (int i = 0; i < current_selectgroup.chips.Count; i++)
            {
                if (current_selectgroup.chips[i].chip_id == chip_id)
                {
                    current_selectgroup.chips[i].weight = (uint)weight;
                }
            }

            OnWeightChaege(chip_id,
                           weight);
        }

        /// <summary>
        /// Selects like SelectWeightPoint but raises no OnSelectChanege.
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            _select_index = index;
            current_selectgroup = m_selectgroup[index];
        }
    }
}
