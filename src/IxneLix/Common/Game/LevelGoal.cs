/*
 * Tracks a level's remaining collection targets, its steps and its score. The constructor turns
 * the configured collections into a remaining count per chip id. Collect maps a destroyed chip to
 * the id it counts as, decrements that count and raises notifications; once every goal reaches
 * zero it records the frame on which the last collect animation ends, which IsAllAnimFinished
 * checks. Steps count down from the configured limit, where a limit of 0 means unlimited; score
 * grows only when scoring is enabled and turns into stars through ascending thresholds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using static NetManagertoLua;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelGoal : PBDataHandler<PBLevelGoal>
    {
        private Dictionary<uint, uint> _needCollectGoals = new Dictionary<uint, uint>();
        private uint _leftSteps;
        public int _currentScore ;
        public bool openScore;

        public bool _finalAnim = false;
        public int _finalAnimEndFrame = 0;

        public LevelGoal(PBLevelGoal data,bool openScore) : base(data)
        {
            // Removes zero-count goals from the config data itself, so later loops over
            // Data.collections see only live goals; a duplicate chip id left in the list makes Add
            // throw.
            Data.collections.RemoveAll(x => x.number == 0);
            for (int i = 0; i < Data.collections.Count; ++i)
            {
                _needCollectGoals.Add(Data.collections[i].chip_id, Data.collections[i].number);
            }
            _leftSteps = Data.limit_steps;

            this.openScore = openScore;
        }

        public uint LeftSteps
        {
            get { return _leftSteps; }
        }

        public event Action<uint, uint> OnCollect;
        public event Action<uint> OnStepChange;

        public int GoalCount
        {
            get { return _needCollectGoals.Count; }
        }

        public void AddCollectChipNum(uint chipId, uint num)
        {
            if (_needCollectGoals.ContainsKey(chipId))
            {
                _needCollectGoals[chipId] += num;
            }
        }

        //一般用于优化特效触发 一次清除掉所有收集目标
        public void ClearGoals()
        {
            // Loops over a copied key array, because assigning through the indexer while
            // enumerating Keys can invalidate the enumerator.
            foreach (var key in _needCollectGoals.Keys.ToArray())
            {
                _needCollectGoals[key] = 0;
            }

            // With every count at zero, the end frame is the current frame with no fly time added,
            // unlike in Collect.
            if (IsAllCollected())
            {
                _finalAnim = true;
                _finalAnimEndFrame = FrameSchedule.Inst.FrameCount ;
            }
        }


        /// <summary>
        /// A chip with grade above 0 counts as its downgrade id if it has one, and as 0, which is
        /// never a goal, if it does not; a grade-0 chip counts as its collapsed id if set, else as
        /// its own id.
        /// </summary>
        public uint GetCanCollectChipId(ICellChip chip)
        {
            if (chip.Data.downgrade_chip_id > 0 && chip.Grade>0 )
            {
                return chip.Data.downgrade_chip_id;
            }
            else
            {
                if (chip.Grade > 0)
                {
                    return 0;
                }
                else
                {
                    if (chip.Data.collapsed_chip_id > 0)
                    {
                        return chip.Data.collapsed_chip_id;
                    }
                    else
                    {
                        return chip.ChipId;
                    }
                }
            }
        }

        // 最终只取GetCanCollectChipId 保留此函数判断是否为收集目标
        private uint GetCollectId(ICellChip chip)
        {
            // Differs from GetCanCollectChipId only for a graded chip with no downgrade id: here
            // it still maps to its collapsed or own id, so IsGoal can be true while IsCanCollect
            // is false.
            if (chip.Data.downgrade_chip_id > 0 && chip.Grade > 0)
            {
                return chip.Data.downgrade_chip_id;
            }
            else
            {
                if (chip.Data.collapsed_chip_id > 0)
                {
                    return chip.Data.collapsed_chip_id;
                }
                else
                {
                    return chip.ChipId;
                }
            }
        }


        public List<uint> GetCollectChipIds()
        {
            var ids = new List<uint>();
            for (int i = 0; i < Data.collections.Count; ++i)
            {
                var chipId = Data.collections[i].chip_id;
                // Keeps the config order from Data.collections and skips goals already at zero.
                if (_needCollectGoals[chipId] > 0)
                {
                    ids.Add(chipId);
                }
            }
            return ids;
        }

        public void GetCollectionGoal(Action<uint, uint> result)
        {
            if (result == null)
            {
                return;
            }
            foreach (var kv in _needCollectGoals)
            {
                result(kv.Key, kv.Value);
            }
        }

        public uint LeftCollectCount(uint collectId)
        {
            uint count;
            if (_needCollectGoals.TryGetValue(collectId, out count))
            {
                return count;
            }
            return 0;
        }

        private bool IsContain(uint collectId)
        {
            if (_needCollectGoals.ContainsKey(collectId))
            {
                return _needCollectGoals[collectId] != 0;
            }

            return false;
        }

        public bool IsGoal(ICellChip chip)
        {
            var collectId = GetCollectId(chip);
            return IsContain(collectId);
        }

        public bool IsCanCollect(ICellChip chip)
        {
            return IsContain(GetCanCollectChipId(chip));
        }

        public bool Collect(ICellChip chip, ICellDestroyParam param = null)
        {
            var chipId = GetCanCollectChipId(chip);
            if (IsContain(chipId))
            {
                // The count is decremented before both notifications, so both report the number
                // left after this chip.
                _needCollectGoals[chipId] -= 1;
                LevelLogicDelegate.Inst.RaiseLevelGoalCollect(chip, chipId, _needCollectGoals[chipId], param);
                
                if (IsAllCollected())
                {
                    _finalAnim = true;
                    var collectType = LevelController.GetCollectType(chipId);
                    // A chip with no collect type is treated as ImmediateFly. For example, at
                    // frame 100 with AnimThenFly and anim_frame 30, the end frame is 130 plus
                    // CollectFlyFrame, while NoAnim ends at frame 100.
                    var showType = collectType == null ? ECollectDisplayType.Collect_ImmediateFly : collectType.collect_type;
                    if (showType == ECollectDisplayType.Collect_NoAnim)
                    {
                        _finalAnimEndFrame = FrameSchedule.Inst.FrameCount;
                    }
                    else if (showType == ECollectDisplayType.Collect_AnimThenFly && collectType != null)
                    {
                        _finalAnimEndFrame = FrameSchedule.Inst.FrameCount + (int)collectType.anim_frame + Match3Config.CollectFlyFrame;
                    }
                    else
                    {
                        _finalAnimEndFrame = FrameSchedule.Inst.FrameCount + Match3Config.CollectFlyFrame;
                    }
                }

                if (OnCollect != null)
                {
                    OnCollect(chipId, _needCollectGoals[chipId]);
                }
                return true;
            }
            return false;
        }


        public bool IsAllAnimFinished()
        {
            if (!_finalAnim)
            {
                return false;
            }

            var frame = FrameSchedule.Inst.FrameCount;
            return frame >= _finalAnimEndFrame;
        }

        public bool IsAllCollected()
        {
            for (int i = 0; i < Data.collections.Count; ++i)
            {
                // Looks up each configured goal with the indexer, so every remaining
                // Data.collections id must be in the dictionary, as the constructor ensures; an
                // empty goal list counts as all collected.
                if (_needCollectGoals[Data.collections[i].chip_id] > 0)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsCollected(uint chipId)
        {
            if (_needCollectGoals.ContainsKey(chipId))
            {
                if (_needCollectGoals[chipId] <= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsCanUseSteps()
        {
            // A limit of 0 means unlimited steps; otherwise steps can be used until the count
            // reaches 0.
            return Data.limit_steps == 0 || _leftSteps != 0;
        }

        public void UseSteps(int condition = 0)
        {
            // Only limited levels count down; check IsCanUseSteps before calling, because
            // _leftSteps is unsigned and decrementing 0 would wrap around.
            if (Data.limit_steps > 0)
            {
                _leftSteps -= 1;
            }
            if (OnStepChange != null)
            {
                OnStepChange(_leftSteps);
            }
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Game_LevelUseStep,false,0,new object[]{_leftSteps} );
            LevelLogicDelegate.Inst.RaiseUseStep(_leftSteps, condition);
        }

        public void AddSteps(uint steps)
        {
            // Also adds to the total of granted steps on LevelController and reports the new count
            // to CsToLuaManager, whereas UseSteps reports through the client event and
            // LevelLogicDelegate.
            LevelController.Inst.AddSteps += (int)steps;
            _leftSteps += steps;
            if (OnStepChange != null)
            {
                OnStepChange(_leftSteps);
            }

            SingletonBase<CsToLuaManager>.GetInstance().SetStep((int) _leftSteps);
        }

        public void AddScore(Position pos,int score)
        {
            if (!openScore)
            {
                return;
            }

            if (score <= 0)
            {
                return;
            }

            _currentScore += score;
            SingletonBase<CsToLuaManager>.GetInstance().SetScore(_currentScore);
            SingletonBase<CsToLuaManager>.GetInstance().ShowAddScore(pos,score);
        }
         
        /// <summary>
        /// Counts thresholds in list order until the first one above the score, so the thresholds
        /// must be ascending; for example, thresholds 1000, 2000 and 3000 with a score of 2500 give
        /// 2 stars.
        /// </summary>
        public int GetStar()
        {
            int stars = 0;
            for (int i = 0; i < Data.star_scores.Count; ++i)
            {
                if (_currentScore < Data.star_scores[i])
                {
                    break;
                }
                stars++;
            }
            return stars;
        }
    }
}
