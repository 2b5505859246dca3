/*
 * Fills empty cells of a chip grid with random chips, rejecting any chip that CanChipBeFillAt says
 * would complete a line of three or a square. FillEmptyCell and FillBlockCell each draw a chip per
 * target cell, test it, and on failure draw again from a shrinking candidate list. If a list runs
 * dry they set a flag and make a second pass over their cells. Both then run NoMatch twice when a
 * no-match map is given, re-picking marked cells so that swapping them with a neighbour makes no
 * line either. All changes are made in place on the caller's chipMap, and random draws come from
 * the LevelController singleton's generator.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;
using MatchGame.MatchEditor;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// Has no fields. Every method works only on the arrays and settings passed in, so one instance
    /// can be used for any board.
    /// </summary>
    public class InitialFilling
    {
        public InitialFilling()
        {

        }

        /// <summary>
        /// Fills each birth-point cell whose chip id is 0; any id above 0 counts as already placed
        /// and is left alone. A key of fromBirthPoint is a cell and its value is the drop patterns
        /// used for the draw. A cell listed in randGroup draws from that group instead, and cells
        /// in groupRand are overwritten first with no match check. birthSetting must be non-null
        /// whenever a group or a non-empty pattern list is used, because every draw goes through
        /// it.
        /// </summary>
        public void FillEmptyCell(Dictionary<int2, List<PBBirthPattern>> fromBirthPoint,
            BirthPointSetting.Chip[,] chipMap, uint[,] nmMap, Dictionary<int2, uint> randGroup = null, Dictionary<int2, uint> groupRand = null, BirthPointSetting birthSetting = null)
        {
            // Group cells are set before the birth-point loop, so the match checks below see them
            // as neighbours.
            var group = groupRand;
            if (null != group)
            {
                foreach (var kv in group)
                {
                    var birthChip = birthSetting.RandAnGroupElement(group[kv.Key], false);
                    chipMap[kv.Key.x, kv.Key.y] = birthChip;

                }
            }

            // Set when a cell ran out of candidates while each one still made a match; that cell
            // keeps the last failing chip and the second pass below re-picks it.
            bool stillHasMatch = false;
            foreach (var bp in fromBirthPoint)
            {
                var key = bp.Key;
                if (chipMap[key.x, key.y].id > 0)
                    continue;
                var patternList = bp.Value;
                var birthChip = new BirthPointSetting.Chip();

                if (null != randGroup && randGroup.ContainsKey(key))
                {
                    birthChip = birthSetting.RandAnRandElement(randGroup[key]);
                }
                else
                {
                    if (patternList == null || patternList.Count == 0)
                        continue;
                    // The callback gives how many cells of the whole board already hold a given
                    // id, so the draw can take the current board into account; each call scans the
                    // full grid.
                    birthChip = birthSetting.RandAnDroppedElement(patternList, x => GetCount(chipMap, x));
                }

                // Check if reference not cause match-3
                if (!CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                {
                    // start random until not match3
                    List<BirthPointSetting.Chip> allPossibleFitter;
                    // Candidates come from the cell's random group when it has one, else from
                    // every default element; the rejected id is struck first so it is not drawn
                    // again.
                    if (null != randGroup && randGroup.ContainsKey(key))
                    {
                        allPossibleFitter = birthSetting.GetAllRandGroupElement(randGroup[key]);
                    }
                    else
                    {
                        allPossibleFitter = birthSetting.GetAllDefaultElement();
                    }

                    allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                    if (allPossibleFitter.Count > 0)
                    {
                        var randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                        birthChip = allPossibleFitter[(int)randIndex];
                        // Draws until a chip fits or the list empties. Each RemoveAll reads
                        // birthChip when it runs, so it strikes the id just rejected. Example: the
                        // first pick, id 4, fails and leaves {1, 2, 3}; if 2 is drawn and fails, 2
                        // is removed and the next draw is 1 or 3.
                        while (allPossibleFitter.Count > 0 && !CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                        {
                            //Remove this chip to make sure we can 100% complete the temp
                            allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                            if (allPossibleFitter.Count > 0)
                            {
                                randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                                birthChip = allPossibleFitter[(int)randIndex];
                            }
                            else
                            {
                                // The loop now ends with Count 0 and birthChip still holding the
                                // last failing chip, which is written to the cell below.
                                stillHasMatch = true;
                            }
                        }


                    }
                    else
                    {
                        // No other candidate exists, so the cell gets id 0, which the second pass
                        // skips.
                        birthChip.id = 0;
                    }

                }
                // Written even when the first pick fitted, so later cells in this loop are checked
                // against it.
                chipMap[key.x, key.y] = birthChip;
            }

            if (stillHasMatch)
            {
                Debug.Log("stillHasMatch");
                // Every cell is now filled, so a chip that fitted against a half-filled board may
                // now complete a line with cells placed after it. Each non-empty cell is therefore
                // retested and re-picked.
                foreach (var bp in fromBirthPoint)
                {
                    var key = bp.Key;
                    if (chipMap[key.x, key.y].id == 0)
                        continue;
                    var birthChip = chipMap[key.x, key.y];
                    var patternList = bp.Value;
                    // Check if reference not cause match-3
                    if (!CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                    {
                        // start random until not match3
                        List<BirthPointSetting.Chip> allPossibleFitter;
                        if (null != randGroup && randGroup.ContainsKey(key))
                        {
                            allPossibleFitter = birthSetting.GetAllRandGroupElement(randGroup[key]);
                        }
                        else
                        {
                            // Here the fallback is the elements of this cell's own patterns, not
                            // every default element as in the first pass.
                            allPossibleFitter = birthSetting.GetAllDroppedElement(patternList);

                        }

                        allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                        if (allPossibleFitter.Count > 0)
                        {
                            var randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                            birthChip = allPossibleFitter[(int)randIndex];
                            while (allPossibleFitter.Count > 0 && !CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                            {
                                //Remove this chip to make sure we can 100% complete the temp
                                allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                                if (allPossibleFitter.Count > 0)
                                {
                                    randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                                    birthChip = allPossibleFitter[(int)randIndex];
                                }
                                else
                                {
                                    // Unlike the first pass, running out of candidates here
                                    // empties the cell with id 0 instead of keeping a chip that
                                    // still matches.
                                    birthChip.id = 0;
                                    Debug.Log("I can handle this condition");
                                }
                            }


                        }
                        else
                        {
                            birthChip.id = 0;
                        }
                        // Only cells that failed the retest are rewritten.
                        chipMap[key.x, key.y] = birthChip;
                    }
                }
            }


            // Two sweeps: the first walks the marked cells in order, and a change to a later cell
            // can make an earlier one fail again. The second sweep re-examines all of them against
            // the board the first sweep left.
            if(null!= nmMap)
            {
                NoMatch(nmMap, chipMap, birthSetting);
                NoMatch(nmMap, chipMap, birthSetting);
            }
        }

        /// <summary>
        /// Fills the listed cells whose id is 0 with the same draw, retest and NoMatch steps as
        /// FillEmptyCell, using the default elements as the only fallback. Returns null for a null
        /// list. Otherwise it returns a map from every listed position to its final chip, including
        /// cells that were already filled. Dictionary.Add throws if a position is listed twice.
        /// </summary>
        public Dictionary<int2, BirthPointSetting.Chip> FillBlockCell(List<int2> chipPosList,
            BirthPointSetting.Chip[,] chipMap, uint[,] nmMap, BirthPointSetting birthPointSetting = null)
        {
            if (null == chipPosList)
            {
                return null;
            }

            bool stillHasMatch = false;
            foreach (var bp in chipPosList)
            {
                var key = bp;
                if (chipMap[key.x, key.y].id > 0)
                    continue;
                var birthChip = new BirthPointSetting.Chip();
                // The first pick comes from RandAnElement alone; no patterns or groups apply to
                // these cells.
                birthChip = birthPointSetting.RandAnElement();

                // Check if reference not cause match-3
                if (!CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                {
                    // start random until not match3
                    var allPossibleFitter = birthPointSetting.GetAllDefaultElement();

                    allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                    if (allPossibleFitter.Count > 0)
                    {
                        var randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                        birthChip = allPossibleFitter[(int)randIndex];
                        while (allPossibleFitter.Count > 0 && !CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                        {
                            //Remove this chip to make sure we can 100% complete the temp
                            allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                            if (allPossibleFitter.Count > 0)
                            {
                                randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                                birthChip = allPossibleFitter[(int)randIndex];
                            }
                            else
                            {
                                // As in FillEmptyCell, the cell keeps the last failing chip and is
                                // handled in the second pass.
                                stillHasMatch = true;
                            }
                        }


                    }
                    else
                    {
                        birthChip.id = 0;
                    }

                }
                chipMap[key.x, key.y] = birthChip;
            }

            if (stillHasMatch)
            {
                Debug.Log("stillHasMatch");
                // Retests every non-empty listed cell against the finished board and re-picks
                // failures from the default elements, emptying a cell with id 0 if none fit.
                foreach (var bp in chipPosList)
                {
                    var key = bp;
                    if (chipMap[key.x, key.y].id == 0)
                        continue;
                    var birthChip = chipMap[key.x, key.y];
                    // Check if reference not cause match-3
                    if (!CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                    {
                        // start random until not match3
                        var allPossibleFitter = birthPointSetting.GetAllDefaultElement();

                        allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                        if (allPossibleFitter.Count > 0)
                        {
                            var randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                            birthChip = allPossibleFitter[(int)randIndex];
                            while (allPossibleFitter.Count > 0 && !CanChipBeFillAt(key.x, key.y, birthChip.id, chipMap))
                            {
                                //Remove this chip to make sure we can 100% complete the temp
                                allPossibleFitter.RemoveAll(type => type.id == birthChip.id);
                                if (allPossibleFitter.Count > 0)
                                {
                                    randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                                    birthChip = allPossibleFitter[(int)randIndex];
                                }
                                else
                                {
                                    birthChip.id = 0;
                                    Debug.Log("I can handle this condition");
                                }
                            }


                        }
                        else
                        {
                            birthChip.id = 0;
                        }
                        chipMap[key.x, key.y] = birthChip;
                    }
                }
            }


            if (null != nmMap)
            {
                NoMatch(nmMap, chipMap, birthPointSetting);
                NoMatch(nmMap, chipMap, birthPointSetting);
            }

            // Built after NoMatch, so the returned chips are the ones the board finally holds.
            var result = new Dictionary<int2, BirthPointSetting.Chip>();
            foreach (int2 pos in chipPosList)
            {
                result.Add(pos, chipMap[pos.x, pos.y]);
            }


            return result;
        }

        /// <summary>
        /// Counts the cells in the whole grid holding chipId; when chipId is 0 this counts the
        /// empty cells. Each call costs one full scan.
        /// </summary>
        uint GetCount(BirthPointSetting.Chip[,] chipMap, uint chipId)
        {
            uint count = 0;
            foreach (BirthPointSetting.Chip val in chipMap)
            {
                if (val.id == chipId)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns false when chipId placed at (x, y) would complete a line of three along x or y,
        /// or would pass IsChipInSquare. Only the neighbours are read, never the chip already at
        /// (x, y). Chips whose type is not CT_Color always pass. Example: with id 7 at (3,5) and
        /// (5,5), placing 7 at (4,5) finds both the left and the right neighbour equal and returns
        /// false.
        /// </summary>
        bool CanChipBeFillAt(int x, int y, uint chipId, BirthPointSetting.Chip[,] chipMap)
        {
            uint type = chipId;

            PBChip pbChip = LevelController.GetChipData(type);
            EChipType chipType = pbChip.chip_type;
            if (chipType != EChipType.CT_Color)
                return true;

            // Tests (x, y) as the middle of a line along y.
            if (y - 1 >= 0 && type == chipMap[x, y - 1].id)
            {
                if (y + 1 < chipMap.GetLength(1) && type == chipMap[x, y + 1].id)
                    return false;
            }
            // Tests (x, y) as the middle of a line along x, or as the end after the pair at x-1
            // and x-2. The pair at x+1 and x+2 has its own test below because it does not need x-1
            // to match.
            if (x - 1 >= 0 && type == chipMap[x - 1, y].id)
            {
                if (x + 1 < chipMap.GetLength(0) && type == chipMap[x + 1, y].id)
                    return false;
                else if (x - 2 >= 0 && type == chipMap[x - 2, y].id)
                    return false;
            }
            if (x + 2 < chipMap.GetLength(0) && type == chipMap[x + 1, y].id && type == chipMap[x + 2, y].id)
                return false;

            if (y - 2 >= 0 && type == chipMap[x, y - 1].id && type == chipMap[x, y - 2].id)
                return false;

            if (y + 2 < chipMap.GetLength(1) && type == chipMap[x, y + 1].id && type == chipMap[x, y + 2].id)
                return false;

            if (IsChipInSquare(x, y, chipId, chipMap))
                return false;

            return true;
        }

        /// <summary>
        /// For each side in Utils.straightSides, takes the side rotated by 0, 1 and 2 steps, adds
        /// each SideOffset to (x, y), and requires all three cells to lie inside the grid and hold
        /// chipId. Returns true as soon as one side passes; any cell off the grid fails that side.
        /// </summary>
        bool IsChipInSquare(int x, int y, uint chipId, BirthPointSetting.Chip[,] chipMap)
        {
            var has = true;
            foreach (var side in Utils.straightSides)
            {
                has = true;
                for (int i = 0; i < 3; i++)
                {
                    var offset = Utils.SideOffset(Utils.RotateSide(side, i));
                    offset.x += x;
                    offset.y += y;
                    if (offset.x >= chipMap.GetLength(0) || offset.y >= chipMap.GetLength(1) || offset.x < 0 ||
                        offset.y < 0
                        || chipMap[offset.x, offset.y].id != chipId)
                    {
                        has = false;
                        break;
                    }
                }

                if (has)
                    break;
            }

            return has;
        }
        /// <summary>
        /// Returns the positions of the first match through (x, y), tested in this order: middle
        /// along x, middle along y, the pair at x-1 and x-2, the pair at y-1 and y-2, the pair at
        /// x+1 and x+2, the pair at y+1 and y+2, then the square. A line returns three positions
        /// and a square returns (x, y) plus three cells, four in all. Returns an empty list when
        /// nothing matches. Unlike CanChipBeFillAt, it ignores chip type.
        /// </summary>
        public List<int2> GetChipMatch(int x, int y, uint chipId, BirthPointSetting.Chip[,] chipMap)
        {
            uint type = chipId;
            List<int2> result = new List<int2>();
            if (x - 1 >= 0 && type == chipMap[x - 1, y].id)
            {
                if (x + 1 < chipMap.GetLength(0) && type == chipMap[x + 1, y].id)
                {
                    result.Add(new int2(x - 1, y));
                    result.Add(new int2(x, y));
                    result.Add(new int2(x + 1, y));
                    return result;
                }
            }

            if (y - 1 >= 0 && type == chipMap[x, y - 1].id)
            {
                if (y + 1 < chipMap.GetLength(1) && type == chipMap[x, y + 1].id)
                {
                    result.Add(new int2(x, y - 1));
                    result.Add(new int2(x, y));
                    result.Add(new int2(x, y + 1));
                    return result;
                }
            }

            if (x - 2 >= 0 && type == chipMap[x - 1, y].id && type == chipMap[x - 2, y].id)
            {
                result.Add(new int2(x - 1, y));
                result.Add(new int2(x - 2, y));
                result.Add(new int2(x, y));
                return result;

            }
            if (y - 2 >= 0 && type == chipMap[x, y - 1].id && type == chipMap[x, y - 2].id)
            {
                result.Add(new int2(x, y));
                result.Add(new int2(x, y - 1));
                result.Add(new int2(x, y - 2));
                return result;
            }

            if (x + 2 < chipMap.GetLength(0) && type == chipMap[x + 1, y].id && type == chipMap[x + 2, y].id)
            {
                result.Add(new int2(x, y));
                result.Add(new int2(x + 1, y));
                result.Add(new int2(x + 2, y));
                return result;
            }

            if (y + 2 < chipMap.GetLength(1) && type == chipMap[x, y + 1].id && type == chipMap[x, y + 2].id)
            {
                result.Add(new int2(x, y));
                result.Add(new int2(x, y + 1));
                result.Add(new int2(x, y + 2));
                return result;
            }

            if (IsChipInSquare(x, y, type, chipMap))
            {
                result.Add(new int2(x, y));
                result.AddRange(GetChipInSquare(x, y, type, chipMap));
                return result;
            }


            return result;
        }
        /// <summary>
        /// Works like IsChipInSquare but collects the cells of the side that passes. The list is
        /// cleared for each side, yet on a total miss it still holds the cells found before the
        /// failing cell of the last side. Callers should first confirm with IsChipInSquare, as
        /// GetChipMatch does.
        /// </summary>
        List<int2> GetChipInSquare(int x, int y, uint chipId, BirthPointSetting.Chip[,] chipMap)
        {
            var has = true;
            var result = new List<int2>();
            foreach (var side in Utils.straightSides)
            {
                has = true;
                result.Clear();
                for (int i = 0; i < 3; i++)
                {
                    var offset = Utils.SideOffset(Utils.RotateSide(side, i));
                    offset.x += x;
                    offset.y += y;
                    if (offset.x >= chipMap.GetLength(0) || offset.y >= chipMap.GetLength(1) || offset.x < 0 ||
                        offset.y < 0
                        || chipMap[offset.x, offset.y].id != chipId)
                    {
                        has = false;
                        break;
                    }
                    result.Add(offset);
                }

                if (has)
                    break;
            }

            return result;
        }

        /// <summary>
        /// For each cell with a non-zero value in mapNM, picks a chip nmFill that makes no line
        /// where it stands or when swapped into any of its four neighbours. Each neighbour test
        /// swaps the two cells, checks nmFill at the neighbour, and swaps back, so the board is
        /// unchanged until nmFill is written at the end. Any re-pick sets k to -1, which k++ turns
        /// into 0, so all four directions are tested again for the new chip.
        /// </summary>
        void NoMatch(uint[,] mapNM, BirthPointSetting.Chip[,] chipMap, BirthPointSetting birthPointSetting)
        {
            int width = mapNM.GetLength(0);
            int height = mapNM.GetLength(1);

            var isrtDir = new int2[] { int2.down, int2.left, int2.up, int2.right };
            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                {
                    if (mapNM[i, j] > 0)
                    {
                        var nmFill = chipMap[i, j];
                        // Built once per marked cell and shared across all four directions, so a
                        // chip struck for one neighbour stays struck for the others.
                        var allPossibleFitter = birthPointSetting.GetAllDefaultElement();
                        for (int k = 0; k < isrtDir.Length; k++)
                        {
                            var swap = isrtDir[k];
                            var isrtPos = new int2(i + swap.x, j + swap.y);
                            if (isrtPos.x >= width || isrtPos.y >= height || isrtPos.x < 0 || isrtPos.y < 0)
                                continue;
                            // After this swap the neighbour slot is where nmFill would land if the
                            // two cells were swapped, and (i, j) holds the neighbour's chip, so
                            // the check below tests that move.
                            var tmp = chipMap[i, j];
                            chipMap[i, j] = chipMap[isrtPos.x, isrtPos.y];
                            chipMap[isrtPos.x, isrtPos.y] = tmp;
                            // Check if reference not cause match-3
                            while (!CanChipBeFillAt(isrtPos.x, isrtPos.y, nmFill.id, chipMap))
                            {

                                //Remove this chip to make sure we can 100% complete the temp
                                allPossibleFitter.Remove(nmFill);
                                // Remove strikes one element equal to nmFill, whereas the in-place
                                // check below strikes every element with nmFill's id.
                                if (allPossibleFitter.Count <= 0)
                                {
                                    Debug.Log("Can not find right chip");
                                    break;
                                }

                                // With k reset, once the new chip passes this neighbour, every
                                // direction is tested again from the first.
                                k = -1;
                                Debug.Log(isrtPos + "  " + i + " " + j + "  " + nmFill);
                                var randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                                nmFill = allPossibleFitter[(int)randIndex];
                            }

                            // The cells are swapped back before the in-place test, so (i, j) is
                            // checked against its real neighbours.
                            tmp = chipMap[i, j];
                            chipMap[i, j] = chipMap[isrtPos.x, isrtPos.y];
                            chipMap[isrtPos.x, isrtPos.y] = tmp;

                            // If the in-place test fails and no candidate is left, nmFill is kept
                            // as it is and the loop moves on to the next direction.
                            if (!CanChipBeFillAt(i, j, nmFill.id, chipMap))
                            {
                                allPossibleFitter.RemoveAll(type => type.id == nmFill.id);
                                if (allPossibleFitter.Count > 0)
                                {
                                    k = -1;
                                    var randIndex = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)allPossibleFitter.Count);
                                    nmFill = allPossibleFitter[(int)randIndex];
                                }
                            }
                        }

                        // Only now is (i, j) overwritten; until here it held its earlier chip,
                        // which each swap above moved and then restored.
                        chipMap[i, j] = nmFill;

                    }
                }
        }
    }
}
