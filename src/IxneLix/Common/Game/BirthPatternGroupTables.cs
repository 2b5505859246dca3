/*
 * The level's initial-fill groups (pattern_group), one per cell kind that draws its first chip from a group:
 * CT_InitGroup cells (each pattern keeps one chip, different patterns different chips) and CT_InitRandom cells
 * (a weighted draw from the pattern for every cell). Reset forgets the draws so that a new fill can be tried.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class BirthPatternGroupTables
    {
        private class InitRandomBirthPatternGroup : BirthPatternGroup
        {
            public InitRandomBirthPatternGroup(PBBirthPatternGroup data) : base(data)
            {
            }

            public override bool GetChipId(uint patternId, out uint chipId)
            {
                chipId = 0;
                PBBirthPattern pattern = GetBirthPattern(patternId);
                if (pattern == null)
                {
                    return false;
                }
                uint total = 0;
                foreach (PBChipInfo info in pattern.chips)
                {
                    total += info.weight;
                }
                if (total == 0)
                {
                    return false;
                }
                uint rand = LevelController.Inst.Random.NextInt(total);
                foreach (PBChipInfo info in pattern.chips)
                {
                    if (rand < info.weight)
                    {
                        chipId = info.chip_id;
                        return true;
                    }
                    rand -= info.weight;
                }
                return false;
            }
        }

        private List<PBBirthPatternGroup> _data;
        private readonly Dictionary<EChipType, BirthPatternGroup> _groups = new Dictionary<EChipType, BirthPatternGroup>();

        public void Setup(List<PBBirthPatternGroup> data)
        {
            _data = data;
            Reset();
        }

        public void Reset()
        {
            _groups.Clear();
            foreach (PBBirthPatternGroup group in _data)
            {
                if (group.birth_type == EChipType.CT_InitGroup)
                {
                    _groups[group.birth_type] = new InitGroupBirthPatternGroup(group);
                }
                else if (group.birth_type == EChipType.CT_InitRandom)
                {
                    _groups[group.birth_type] = new InitRandomBirthPatternGroup(group);
                }
            }
        }

        public bool GetChipId(BirthPatternKey key, out uint chipId)
        {
            BirthPatternGroup group;
            if (_groups.TryGetValue(key.Type, out group))
            {
                return group.GetChipId(key.ID, out chipId);
            }
            chipId = 0;
            return false;
        }
    }
}
