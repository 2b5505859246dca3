/*
 * Tracks a hero skill's charge. Collect adds however many of the init chip the callback reports,
 * and IsActived is true once that total reaches the init item's number. Trigger hands the create
 * item's chip and count to a callback and resets the total to 0.
 */
using IxneLix.Common.Config;
using System;

namespace IxneLix.Common.Game
{
    public class HeroPower : PBDataHandler<PBHero>
    {
        public HeroPower(PBHero data) : base(data)
        {
            heroId = data.hero_id;
            initChipId = data.skill.init_item.chip_id;
            initChipCount = data.skill.init_item.number;
            // Without a create item, the final chip id and count stay 0.
            if(data.skill.create_item != null)
            {
                finalChipId = data.skill.create_item.chip_id;
                finalChipCount = data.skill.create_item.number;
            }
            collectedCount = 0;
        }

        public int collectedCount { get; private set; }

        public int heroId { get; private set; }

        public uint initChipId { get; private set; }
        public int initChipCount { get; private set; }

        public uint finalChipId { get; private set; }
        public int finalChipCount { get; private set; }

        public bool IsActived()
        {
            if(collectedCount >= initChipCount)
            {
                return true;
            }
            return false;
        }

        public void Collect(Func<uint, int> getTargetCount)
        {
            int num = getTargetCount(initChipId);
            collectedCount += num;
        }

        public void Trigger(Action<uint, int> triggered)
        {
            if (triggered != null)
            {
                triggered(finalChipId, finalChipCount);
            }
            // The charge resets even when no callback is given.
            collectedCount = 0;
        }
    }
}
