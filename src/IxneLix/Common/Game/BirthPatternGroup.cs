/*
 * Picks a chip id for each birth pattern in a group of patterns read from PBBirthPatternGroup
 * data. The base class finds a pattern by id in the data. InitGroupBirthPatternGroup draws one
 * chip at random from a pattern's chips, skipping chip ids that other patterns in the same group
 * already took. It then caches that choice per pattern id, so repeated calls for one pattern
 * return the same chip while different patterns get different chips.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using Random = UnityEngine.Random;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// BirthPatternKey
    /// 缓存 id 和 类型的model
    /// </summary>
    public class BirthPatternKey
    {
        //模型ID
        public uint ID;

        public EChipType Type;
    }

    /// <summary>
    /// BirthPatternGroup基类 主要是数据和子节点的索引
    /// </summary>
    public abstract class BirthPatternGroup : PBDataHandler<PBBirthPatternGroup>
    {
        public BirthPatternGroup(PBBirthPatternGroup data) : base(data)
        {

        }


        /// <summary>
        /// Linear scan of Data.birth_pattern returning the first pattern whose pattern_id matches;
        /// null when none does.
        /// </summary>
        protected PBBirthPattern GetBirthPattern(uint patternId)
        {
            for (int i = 0; i < Data.birth_pattern.Count; i++)
            {
                if (Data.birth_pattern[i].pattern_id == patternId)
                {
                    return Data.birth_pattern[i];
                }
            }

            return null;
        }


        /// <summary>
        /// Implementations return true and set chipId on success; false means no chip could be
        /// chosen for that pattern.
        /// </summary>
        public abstract bool GetChipId(uint patternId, out uint chipId);
    }

    /// <summary>
    /// InitGroupBirthPatternGroup 重载BirthPatternGroup会给birth的操作
    /// </summary>
    public class InitGroupBirthPatternGroup : BirthPatternGroup
    {
        /// <summary>
        /// Chosen chip per pattern id, filled on the first successful call for that pattern;
        /// _useChipIds holds every chip id already handed to any pattern of this group.
        /// </summary>
        private Dictionary<uint, PBChipInfo> _chipInfoCaches = new Dictionary<uint, PBChipInfo>();
        private List<uint> _useChipIds = new List<uint>();


        public InitGroupBirthPatternGroup(PBBirthPatternGroup data) : base(data)
        {

        }

        /// <summary>
        /// 获取随机一个chip
        /// </summary>
        /// <param name="patternId">模型id</param>
        /// <param name="chipId">即将生成的chipid</param>
        /// <returns></returns>
        public override bool GetChipId(uint patternId, out uint chipId)
        {
            chipId = 0;

            // Only the first request for a pattern draws; later requests read the cache at the
            // bottom.
            if (!_chipInfoCaches.ContainsKey(patternId))
            {
                var pattern = GetBirthPattern(patternId);
                if (pattern == null)
                {
                    return false;
                }

                //检查 pattern chip id 是否在用, 若在用则排除 
                var idxs = new List<int>();
                for (int i = 0; i < pattern.chips.Count; i++)
                {
                    var isExist = false;
                    var id = pattern.chips[i].chip_id;
                    for (int j = 0; j < _useChipIds.Count; j++)
                    {
                        if (_useChipIds[j] == id)
                        {
                            isExist = true;
                            break;
                        }
                    }

                    if (!isExist)
                    {
                        idxs.Add(i);
                    }
                }

                // Every chip of the pattern is already taken: nothing is cached, so a later call
                // runs the whole check again, and chipId stays 0.
                if (idxs.Count == 0)
                {
                    return false;
                }

                // The draw indexes idxs, so only unused chip positions can come out; e.g. chips
                // [7,8,9] with 8 taken gives idxs [0,2], and a draw of 1 picks chips[2], chip 9.
                var ri = idxs[(int)LevelController.Inst.Random.NextInt((uint)idxs.Count)];
                var info = pattern.chips[ri];
                _useChipIds.Add(info.chip_id);
                _chipInfoCaches.Add(patternId, info);
                chipId = info.chip_id;
                return true;
            }

            chipId = _chipInfoCaches[patternId].chip_id;
            return true;
        }
    }
}
