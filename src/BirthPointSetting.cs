/*
 * Picks the chips, each an id with a grade, that appear at a board's birth points and from its
 * group, recycle, collection and block tables. Init must run first: it files drop patterns by type
 * into one plain table, weighted and looping tables reached by pattern_id, and the group tables,
 * and it records per-chip caps from the collection and block groups. Draws gather candidates, sum
 * their weights and pick by cumulative ranges in Rand, which is fed by the onRand callback or else
 * the level controller's random source. Capped chips join a draw only while the caller's count for
 * them is below the cap.
 */
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;


public class BirthPointSetting
{
    /// <summary>
    /// Scratch candidate list shared by both RandAnDroppedElement overloads. It is cleared at the
    /// start of each, so it holds only the current draw's candidates.
    /// </summary>
    List<PBChipInfo> randBirthDatas;
    List<Chip> allDroppedElement;
    /// <summary>
    /// Maps a chip id to the most of it allowed, taken from the link of its collection or block
    /// pattern. Init fills it and the weighted draw reads it.
    /// </summary>
    Dictionary<uint, int> dictLimitCount = new Dictionary<uint, int>();

    /// <summary>
    /// Two chips are equal when both id and grade match. RandAllGroupRand relies on this default
    /// struct equality through List.Contains.
    /// </summary>
    public struct Chip
    {
        public uint id;
        public uint grade;

        public Chip(uint id, uint grade)
        {
            this.id = id;
            this.grade = grade;
        }
    }

    List<Chip> groupRandTypes;  //For 尋寶圖
    List<Chip> allDefaultTypes;  //For 引導圖
    List<Chip> allRandGroupTypes;     //For 咕嚕罐

    //顆來行列
    PBBirthPattern level_bp;
    /// <summary>
    /// A copy of the plain table with every weight set to 100, built by Init and swapped in by
    /// ChangeEndingDropTable.
    /// </summary>
    PBBirthPattern ending_level_bp;
    /// <summary>
    /// Weighted and looping tables, kept in the order Init meets them. A birth point's pattern_id
    /// is used as the index into these lists, not matched against their ids.
    /// </summary>
    List<PBBirthPattern> level_weight_bp = new List<PBBirthPattern>();
    List<PBBirthPattern> level_order_bp = new List<PBBirthPattern>();
    //尋寶圖
    PBBirthPatternGroup rand_group;
    //RoundChip
    PBBirthPatternGroup group_rand;
    //Collect
    PBBirthPatternGroup rand_recycle;
    PBBirthPatternGroup rand_block;
    PBBirthPatternGroup rand_donuts;

    /// <summary>
    /// Given a range, returns the draw. When it is null, Rand falls back to the level controller.
    /// </summary>
    Func<uint, uint> onRand;

    /// <summary>
    /// The weighted and looping lists and the caps start afresh. The plain table and each group,
    /// though, keep an earlier Init's value when this call's lists hold none of their type, and a
    /// later pattern of the same type replaces an earlier one.
    /// </summary>
    public void Init(List<PBBirthPattern> allDropBitrhPattern, List<PBBirthPatternGroup> randChipGroupPattern, Func<uint, uint> onRand)
    {
        this.onRand = onRand;

        level_weight_bp = new List<PBBirthPattern>();
        level_order_bp = new List<PBBirthPattern>();
        dictLimitCount.Clear();

        foreach (var data in allDropBitrhPattern)
        {
            if (data.pattern_type == EChipType.CT_BirthPoint)
            {
                level_bp = data;
                // Example: a plain table with chips weighted 10, 40 and 0 gives an ending table
                // weighted 100, 100 and 100. Once the ending table is in use, each chip is equally
                // likely, even the one that was weighted 0.
                ending_level_bp = new PBBirthPattern();
                ending_level_bp.pattern_id = level_bp.pattern_id;
                ending_level_bp.pattern_type = level_bp.pattern_type;
                for (int i = 0; i < level_bp.chips.Count; i++)
                {
                    PBChipInfo chipInfo = new PBChipInfo();
                    chipInfo.chip_id = level_bp.chips[i].chip_id;
                    chipInfo.grade = level_bp.chips[i].grade;
                    chipInfo.weight = 100;
                    ending_level_bp.chips.Add(chipInfo);
                }
            }
            else if (data.pattern_type == EChipType.CT_BirthPointWeight)
            {
                level_weight_bp.Add(data);
            }
            else if (data.pattern_type == EChipType.CT_BirthPointLoop)
            {
                level_order_bp.Add(data);
            }
        }

        foreach (var data in randChipGroupPattern)
        {
            if (data.birth_type == EChipType.CT_InitGroup)
            {
                group_rand = data;
            }
            else if (data.birth_type == EChipType.CT_InitRandom)
            {
                rand_group = data;
            }
            else if (data.birth_type == EChipType.CT_Recycle)
            {
                rand_recycle = data;
            }
            else if (data.birth_type == EChipType.CT_Collection)
            {
                rand_donuts = data;
                foreach (var element in rand_donuts.birth_pattern)
                {
                    foreach (var cd in element.chips)
                    {
                        // A chip listed in several patterns keeps the link of the last one seen,
                        // so block groups override collection groups when they come later in the
                        // list.
                        dictLimitCount[cd.chip_id] = element.link;
                    }
                }
            }
            else if (data.birth_type == EChipType.CT_Block)
            {
                rand_block = data;
                foreach (var element in rand_block.birth_pattern)
                {
                    foreach (var cd in element.chips)
                    {
                        dictLimitCount[cd.chip_id] = element.link;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing before Init has built an ending table. After the swap, every draw that reads
    /// the plain table uses the equal weights, including GetAllDefaultElement and RandAnElement.
    /// </summary>
    public void ChangeEndingDropTable()
    {
        if (ending_level_bp != null)
            level_bp = ending_level_bp;
    }

    /// <summary>
    /// Returns the same reused list on each call and clears it at the start, so a caller that keeps
    /// the result must copy it before the next call. A point type met more than once adds its chips
    /// again, so duplicates are possible.
    /// </summary>
    public List<Chip> GetAllDroppedElement(List<PBBirthPattern> listPoint)
    {
        if (allDroppedElement == null)
        {
            allDroppedElement = new List<Chip>();
        }
        List<Chip> result = allDroppedElement;
        result.Clear();

        foreach (var data in listPoint)
        {
            List<PBChipInfo> birthData = null;

            if (data.pattern_type == EChipType.CT_BirthPoint)
            {
                birthData = level_bp.chips;
            }
            else if (data.pattern_type == EChipType.CT_BirthPointWeight)
            {
                // A weighted point whose pattern_id is past the end of the weighted list adds
                // nothing.
                if (data.pattern_id < level_weight_bp.Count)
                {
                    birthData = level_weight_bp[(int)data.pattern_id].chips;
                }
            }
            else if (data.pattern_type == EChipType.CT_BirthPointLoop)
            {
                // Sets the weights in the stored looping table itself. Every chip of it then
                // passes the weight check below, and later reads of that table see weight 1.
                birthData = level_order_bp[(int)data.pattern_id].chips;
                foreach (var element in birthData)
                {
                    element.weight = 1;
                }
            }
            
            if (birthData != null && birthData.Count > 0)
            {
                foreach (var element in birthData)
                {
                    if (element.weight > 0)
                    {
                        result.Add(new Chip(element.chip_id, element.grade));
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Lists the plain table's chips that have a positive weight, with their stored grades. The
    /// list is reused and cleared on each call.
    /// </summary>
    public List<Chip> GetAllDefaultElement()
    {
        if (allDefaultTypes == null)
        {
            allDefaultTypes = new List<Chip>();
        }
        allDefaultTypes.Clear();
        foreach (var element in level_bp.chips)
        {
            if (element.weight > 0)
            {
                allDefaultTypes.Add(new Chip(element.chip_id, element.grade));
            }
        }
        return allDefaultTypes;
    }

    /// <summary>
    /// Each entry of listPoint adds the whole plain table, plus the block chips still under their
    /// cap, whatever the entry's type; an empty listPoint leaves no candidates. Block chips join
    /// only when onBirthLimit is given and returns a count below their pattern's link.
    /// </summary>
    public Chip RandAnDroppedElement(List<PBBirthPattern> listPoint, Func<uint, uint> onBirthLimit)
    {
        if (randBirthDatas == null)
        {
            randBirthDatas = new List<PBChipInfo>();
        }
        randBirthDatas.Clear();
        foreach (var data in listPoint)
        {
            randBirthDatas.AddRange(level_bp.chips);
            if (rand_block != null)
            {
                foreach (var element in rand_block.birth_pattern)
                {
                    foreach (var cd in element.chips)
                    {
                        if (onBirthLimit != null && onBirthLimit(cd.chip_id) < element.link)
                        {
                            randBirthDatas.Add(cd);
                        }
                    }
                }
            }
        }
        return Rand(randBirthDatas);
    }

    /// <summary>
    /// Chooses the candidates by the point's type. Plain points draw from the plain table, weighted
    /// points from the table at pattern_id, and looping points take the next chip in order.
    /// </summary>
    public Chip RandAnDroppedElement(PBBirthPattern data, Func<uint, uint> onBirthLimit, bool isEnding)
    {
        if (randBirthDatas == null)
        {
            randBirthDatas = new List<PBChipInfo>();
        }
        randBirthDatas.Clear();

        if (data.pattern_type == EChipType.CT_BirthPoint)
        {
            randBirthDatas.AddRange(level_bp.chips);

            // Collection and block chips can join only outside the ending phase, and only when
            // onBirthLimit is given and returns a count below their link. Example: with a link of
            // 3, a count of 2 adds the chip and a count of 3 leaves it out.
            if (isEnding == false)
            {
                if (rand_donuts!=null)
                {
                    foreach (var element in rand_donuts.birth_pattern)
                    {
                        foreach (var cd in element.chips)
                        {
                            if (onBirthLimit != null && onBirthLimit(cd.chip_id) < element.link)
                            {
                                randBirthDatas.Add(cd);
                            }
                        }
                    }
                }

                if (rand_block != null)
                {
                    foreach (var element in rand_block.birth_pattern)
                    {
                        foreach (var cd in element.chips)
                        {
                            if (onBirthLimit != null && onBirthLimit(cd.chip_id) < element.link)
                            {
                                randBirthDatas.Add(cd);
                            }
                        }
                    }
                }
            }
        }
        else if (data.pattern_type == EChipType.CT_BirthPointWeight)
        {
            // An out-of-range pattern_id leaves the candidate list empty.
            if (data.pattern_id < level_weight_bp.Count)
            {
                foreach (var cd in level_weight_bp[(int)data.pattern_id].chips)
                {
                    // A capped chip is checked against its cap only when onBirthLimit is given.
                    // Uncapped chips, and all chips when onBirthLimit is null, are always
                    // candidates.
                    if (dictLimitCount.ContainsKey(cd.chip_id) && onBirthLimit != null)
                    {
                        if (onBirthLimit(cd.chip_id) < dictLimitCount[cd.chip_id])
                            randBirthDatas.Add(cd);
                    }
                    else
                        randBirthDatas.Add(cd);
                }
            }
        }
        else if (data.pattern_type == EChipType.CT_BirthPointLoop)
        {
            // Looping points skip the weighted draw entirely, so their weights play no part.
            return GetChipFromOrderLoop(data);
        }

        return Rand(randBirthDatas);
    }
    /////////////////////////////////////// 
    /// 顆來時取動物和顏色調用
    ///////////////////////////////////////
    public Chip RandAnElement()
    {
        List<PBChipInfo> birthData = level_bp.chips;
        return Rand(birthData);
    }

    Dictionary<PBBirthPattern, int> tempOrderIndexs = new Dictionary<PBBirthPattern, int>();
    /// <summary>
    /// Keeps one position for each pattern passed in, starting at 0, and wraps to the start after
    /// the last chip. Example: chips A, B and C give A, B, C, A, B over five calls. The grade
    /// returned is the stored one rather than a drawn one, and the looping table must hold at least
    /// one chip.
    /// </summary>
    Chip GetChipFromOrderLoop(PBBirthPattern birthPattern)
    {
        List<PBChipInfo> birthData = level_order_bp[(int)birthPattern.pattern_id].chips;

        if (!tempOrderIndexs.ContainsKey(birthPattern))
        {
            tempOrderIndexs.Add(birthPattern, 0);
        }

        int currIndex = tempOrderIndexs[birthPattern];
        uint result = birthData[currIndex].chip_id;

        if (currIndex + 1 < birthData.Count)
        {
            //取下一顆
            tempOrderIndexs[birthPattern]++;
        }
        else
        {
            //重头取
            tempOrderIndexs[birthPattern] = 0;
        }
        return new Chip(result, birthData[currIndex].grade);
    }

    /////////////////////////////////////// 
    /// 被夹住不能交换出来的动物使用
    ///////////////////////////////////////
    public Chip RandAnRandElement(uint groupId)
    {
        // Looks up the pattern whose pattern_id equals groupId in the random-init group. When that
        // group or pattern is missing, the chip comes from the plain table instead.
        PBBirthPatternGroup randChipGroupPattern = rand_group;
        if (randChipGroupPattern != null)
        {
            foreach (var pointData in randChipGroupPattern.birth_pattern)
            {
                if (pointData.pattern_id == groupId)
                {
                    return Rand(pointData.chips);
                }
            }
        }
        return RandAnElement();
    }

    /// <summary>
    /// Draws one chip for each pattern of the init group, in pattern order, trying to keep them all
    /// different. The result is the reused groupRandTypes list, which RandAnGroupElement also
    /// keeps, so a direct call changes what that method returns.
    /// </summary>
    public List<Chip> RandAllGroupRand()
    {
        if (groupRandTypes == null)
        {
            groupRandTypes = new List<Chip>();
        }
        groupRandTypes.Clear();
        PBBirthPatternGroup randChipGroupPattern = group_rand;
        if (randChipGroupPattern != null)
        {
            foreach (PBBirthPattern pointData in randChipGroupPattern.birth_pattern)
            {
                bool isSearch = false;
                // Up to 100 draws look for a chip not already chosen. Equality covers the grade
                // too, so the same id with another grade counts as new.
                for (int i = 0; i < 100; i++)
                {
                    Chip chip = Rand(pointData.chips);
                    if (!groupRandTypes.Contains(chip))
                    {
                        isSearch = true;
                        groupRandTypes.Add(chip);
                        break;
                    }
                }

                if (!isSearch)
                {
                    // When no new chip turned up, a Chip with id 0 and grade 0 fills the slot.
                    // This keeps each result at the index of its pattern.
                    groupRandTypes.Add(default(Chip));
                }
            }
        }
        return groupRandTypes;
    }

    List<Chip> tempRandedAllGroupRand;
    /// <summary>
    /// The first call, or any call with resetRandedGroup true, draws all groups anew. Other calls
    /// return the chip already drawn, so the same groupId gives the same chip until a reset.
    /// </summary>
    public Chip RandAnGroupElement(uint groupId, bool resetRandedGroup = false)
    {
        if (tempRandedAllGroupRand == null || resetRandedGroup)
        {
            tempRandedAllGroupRand = RandAllGroupRand();
        }
        // groupId is a position in the drawn list, not a pattern_id. A value past the group count
        // throws ArgumentOutOfRangeException.
        int index = (int)groupId;
        return tempRandedAllGroupRand[index];
    }

    /// <summary>
    /// Returns null when there is no random-init group or no pattern with this id. Otherwise it
    /// returns the reused list, cleared on each call, holding every chip of that pattern regardless
    /// of weight, with stored grades.
    /// </summary>
    public List<Chip> GetAllRandGroupElement(uint groupId)
    {
        PBBirthPatternGroup randChipGroupPattern = rand_group;
        if (randChipGroupPattern == null)
        {
            return null;
        }

        List<PBChipInfo> birthData = null;
        foreach (var pointData in randChipGroupPattern.birth_pattern)
        {
            if (pointData.pattern_id == groupId)
            {
                birthData = pointData.chips;
                break;
            }
        }

        if (birthData == null)
        {
            return null;
        }

        if (allRandGroupTypes == null)
        {
            allRandGroupTypes = new List<Chip>();
        }
        allRandGroupTypes.Clear();
        foreach (var element in birthData)
        {
            allRandGroupTypes.Add(new Chip(element.chip_id, element.grade));
        }
        return allRandGroupTypes;
    }

    /// <summary>
    /// Only the init and random-init group tables are searched. Any other type, a missing table or
    /// an unknown groupId gives 0.
    /// </summary>
    public int GetRandElementCount(EChipType type, uint groupId)
    {
        PBBirthPatternGroup itemBirthPattern = null;
        if(type == EChipType.CT_InitGroup){
            itemBirthPattern = group_rand;
        }
        else if(type == EChipType.CT_InitRandom)
        {
            itemBirthPattern = rand_group;
        }
        if (itemBirthPattern != null)
        {
            foreach (var pointData in itemBirthPattern.birth_pattern)
            {
                if (pointData.pattern_id == groupId)
                {
                    return pointData.chips.Count;
                }
            }
        }
        return 0;
    }

    public uint RandRecycle(uint curNumOnChessboard)
    {
        if(rand_recycle == null)
        {
            return 0;
        }

        PBChipInfo currPhaseRandedChipInfo = null;
        int limitCount = 0; //限制数量小于这些数量时可以生成物品
        // After the loop, limitCount holds the last phase's link, and the chip is the first one of
        // the last phase that has any chip.
        foreach (var pointData in rand_recycle.birth_pattern) //这里每个阶段都只有一个物品
        {
            limitCount = pointData.link;
            // 每阶段只有一个物品
            foreach (var chipInfo in pointData.chips) 
            {
                currPhaseRandedChipInfo = chipInfo;
                break;
            }
        }

        // 没找到有效点阶段的物品
        if(currPhaseRandedChipInfo == null)
        {
            return 0;
        }

        // Example: a link of 5 with 5 chips already on the board yields 0, while with 4 on the
        // board the chip's weight decides.
        if (curNumOnChessboard >= limitCount)
        {
            return 0;
        }

        // The chip's weight is compared with a draw over a range of 100, so it acts as a
        // percentage chance. A weight of 0 never spawns anything.
        if (Rand(100) < currPhaseRandedChipInfo.weight)
        {
            return currPhaseRandedChipInfo.chip_id;
        }

        return 0;
    }

    /// <summary>
    /// Sums the candidates' weights, then walks them in order, with each non-zero weight owning the
    /// next slice of the range.
    /// </summary>
    Chip Rand(List<PBChipInfo> birthData)
    {
        uint total = 0;
        foreach (var data in birthData)
        {
            total += data.weight;
        }
        uint rand = 0;
        rand = Rand(total);
        float startRange = 0;
        foreach (var data in birthData)
        {
            if (data.weight == 0)
                continue;
            if (rand >= startRange)
            {
                // Example: weights 3, 0 and 5 give a total of 8. A draw of 4 misses the first
                // slice [0,3), skips the zero-weight chip and falls in [3,8), so the third chip
                // wins.
                if (rand < (startRange += data.weight))
                {
                    // The grade is drawn too, using the stored grade as the range. A stored grade
                    // of 0 gives 0.
                    return new Chip(data.chip_id, data.grade > 0 ? Rand(data.grade) : 0);
                }
            }
        }
        // Reached only when no slice holds the draw, for instance when the list is empty or all
        // weights are 0 and onRand is set. The caller then gets a Chip with id 0 and grade 0.
        return default(Chip);
    }

    uint Rand(uint rangeMax)
    {
        if (onRand != null)
        {
            // With onRand set, a range of 0 returns 0 without calling the callback.
            if (rangeMax == 0)
            {
                return 0;
            }
            return onRand(rangeMax);
        }
        else
        {
            // Without onRand, numbers come from the level controller singleton's random source, so
            // that controller must exist.
            return IxneLix.Common.Game.SingletonDestroyOnLoad<IxneLix.Common.Game.LevelController>.Inst.Random.NextInt(rangeMax);
        }
    }
}
