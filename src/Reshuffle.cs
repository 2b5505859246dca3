/*
 * Detects match-three boards with no available swap move and rearranges chips, aiming for a layout
 * where some swap makes a match and none is already matched. Each board is passed twice: as Cell
 * objects carrying position, type and free/matchable/reshuffleble flags, and as an int grid of
 * types indexed [x, y] in which 0 counts as no cell; rearrangements go through ExchangeChips so
 * the two stay in step. CheckAndReshuffle and DoReshuffle shuffle randomly up to four times before
 * DeStalemate places chips deliberately, while CheckAndDeStalemate goes to DeStalemate at once.
 * CanShuffle gates both paths, and when no three movable chips share a type, DeStalemateP2P tries
 * one or two pair swaps by brute force. recursionCount bounds the mutual calls between OnShuffle
 * and DeStalemate; Init may supply the random source, otherwise UnityEngine.Random is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Reshuffle
{
    /// <summary>
    /// Unit offsets of the four orthogonal neighbours, used by HasSwapMatch, FindCellsForMatch and
    /// DeMatch; their order decides which neighbour is tried first.
    /// </summary>
    private Mechanism.int2[] directions = new Mechanism.int2[4]
    {
        Mechanism.int2.down,
        Mechanism.int2.left,
        Mechanism.int2.up,
        Mechanism.int2.right
    };

    /// <summary>
    /// Random source set by Init; Rand passes it the range bound and its result is used as a list
    /// index, so it has to return values below that bound.
    /// </summary>
    private Func<uint, uint> onRand;

    public void Init(Func<uint, uint> onRand)
    {
        // Without a call to Init, Rand falls back to UnityEngine.Random.
        this.onRand = onRand;
    }

    /// <summary>
    /// 尝试进行死局检查，如果检查到死局，则触发摇奖逻辑并检查摇奖后的结果
    /// </summary>
    /// <param name="cells"></param>
    /// <returns></returns>
    public int CheckAndReshuffle(List<Cell> cells, int[,] allCells)
    {
        // Reset per public check so the DeStalemate cap counts entries within this check only, not
        // over the object's lifetime.
        recursionCount = 0;
        // IsStalemate is true when no free pair of neighbours can be swapped into a match; only
        // then does the board go to DoReshuffle. A board that already holds a direct match but
        // still has a swap move returns 0 untouched. Results: 1 rearranged, -1 lost, 0 nothing to
        // do.
        bool hasSwapMatch = IsStalemate(cells, allCells);
        if (hasSwapMatch)
        {
            return DoReshuffle(cells, allCells);
        }
        Log(cells, allCells, "Input map:");
        return 0;
    }

    // 棋盘状态检查
    // 是否可以摇奖
    // 摇奖
    // 摇奖后的死局检查

    /// <summary>
    /// 进行摇奖逻辑
    /// </summary>
    /// <param name="cells"></param>
    /// <returns></returns>
    public int DoReshuffle(List<Cell> cells, int[,] allCells)
    {
        Log(cells, allCells, "Input map:");
        // Any code other than 1 ends in -1, except 5 (no three movable chips of one type), where
        // pairwise swapping in DeStalemateP2P still gets a chance and can return 1.
        int canShuffle = CanShuffle(cells, allCells);
        if (canShuffle != 1)
        {
            if (canShuffle == 5)
            {
                if (DeStalemateP2P(cells, allCells))
                {
                    return 1;
                }
            }
            Debug.Log("Lose");
            return -1;
        }
        // OnShuffle changes the passed cells and allCells in place; the caller sees the new layout
        // through the same objects.
        OnShuffle(cells, allCells);
        Log(cells, allCells, "Output map:");
        return 1;
    }

    /// <summary>
    /// 进行摇奖逻辑
    /// </summary>
    /// <param name="chips"></param>
    /// <returns></returns>
    private void OnShuffle(List<Cell> chips, int[,] allCells)
    {
        Debug.Log("OnShuffle");
        bool hasSwapMatch = true;
        bool hasDirectMatch = true;
        // Up to four random shuffles; the loop stops at the first layout that has a swap move and
        // no ready match. If the fourth still fails, DeStalemate places chips deliberately, and it
        // may call OnShuffle again, bounded by recursionCount.
        for (var i = 0; i < 4; ++i)
        {
            Shuffle(chips, allCells);
            hasSwapMatch = IsStalemate(chips, allCells);
            hasDirectMatch = HasDirectMatch(chips, allCells);
            if (!hasSwapMatch && !hasDirectMatch)
                break;
        }
        if (hasSwapMatch || hasDirectMatch)
        {
            DeStalemate(chips, allCells);
        }
    }


    /// <summary>
    /// 摇奖所有能摇的东西并执行匹配
    /// </summary>
    /// <param name="targetChips"></param>
    /// <returns></returns>
    private void Shuffle(List<Cell> targetChips, int[,] allCells)
    {
        // The list itself is never reordered; only Cell fields and allCells change, so the foreach
        // stays valid while exchanging.
        foreach (var chip in targetChips)// Make sure is reshuffled can be match.
        {
            // Only chips that are both matchable and reshuffleble move, and only with a partner
            // that is also both, so fixed chips keep their place. The partner is drawn from the
            // whole list: an ineligible draw skips the chip, and drawing the chip itself leaves it
            // unchanged.
            if (!chip.matchable || !chip.reshuffleble)
            {
                continue;
            }
            Cell dest = targetChips[(int)Rand(((uint)targetChips.Count))];
            if (dest.matchable && dest.reshuffleble)
            {
                ExchangeChips(chip, dest, allCells);
            }
        }
    }

    /// <summary>
    /// Returns 1 when rearranging can work, otherwise the code of the first failing check: 2 single
    /// chip, 3 fewer than two free chips (also for an empty list), 4 two chips that are not
    /// adjacent or have no room, 5 no same-type trio of movable chips, 6 no grid value counted
    /// three times, 7 no reshuffleble chip with room for a three-shape.
    /// </summary>
    private int CanShuffle(List<Cell> targetChips, int[,] allCells)
    {
        if (targetChips.Count == 1)
        {
            return 2;
        }
        int freeChips = 0;
        foreach (var chip in targetChips)
        {
            if (chip.isFree)
            {
                // Counting stops at two because only "at least two free" matters.
                if (++freeChips > 1)
                {
                    break;
                }
            }
        }
        if (freeChips < 2)
        {
            return 3;
        }
        /// special handle for 2 chips
        if (targetChips.Count == 2)
        {
            // With exactly two chips, they must be orthogonal neighbours and at least one of them
            // must have room for a three-shape around it, otherwise code 4.
            bool test = false;
            if (IsNeighbor(targetChips[0], targetChips[1]))
            {
                if (HasEnoughCell(targetChips[0], allCells) || HasEnoughCell(targetChips[1], allCells))
                {
                    test = true;
                }
            }
            if (!test)
            {
                return 4;
            }
        }

        // FindSameColorForMatch returns three positions when a trio exists and at most one
        // otherwise, so a count below three means no type has three movable chips.
        if (FindSameColorForMatch(targetChips).Count < 3)
        {
            return 5;
        }

        if (!HasEnoughChip(allCells))
        {
            return 6;
        }
        if (!HasEnoughCell(targetChips, allCells))
        {
            return 7;
        }
        return 1;
    }

    /// <summary>
    /// Scratch counts per grid value, shared by calls of HasEnoughChip and cleared at the start of
    /// each.
    /// </summary>
    Dictionary<int, int> tempTypeCount = new Dictionary<int, int>();
    private bool HasEnoughChip(int[,] allCells)
    {
        tempTypeCount.Clear();
        int type;
        // Every grid entry counts, zeros included, and the scan returns as soon as a value is seen
        // a third time; e.g. values 4,2,4,4 return true at the fourth entry.
        foreach (var cell in allCells)
        {
            type = cell;
            if (tempTypeCount.ContainsKey(type))
            {
                tempTypeCount[type]++;
                if (tempTypeCount[type] > 2)
                {
                    return true;
                }
                continue;
            }
            tempTypeCount.Add(type, 1);
        }
        return false;
    }

    private bool HasEnoughCell(List<Cell> targetChips, int[,] allCells)
    {
        foreach (var cell in targetChips)
        {
            // True as soon as one reshuffleble chip passes the single-chip test below; chips that
            // are not reshuffleble are skipped.
            if (cell.reshuffleble)
            {
                if (HasEnoughCell(cell, allCells))
                {
                    return true;
                }
            }
        }
        return false;
    }

    // check neighbors for cells's nearby
    private bool HasEnoughCell(Cell targetChip, int[,] allCells)
    {
        Cell cell = targetChip;
        int x = cell.x;
        int y = cell.y;

        // Three shapes anchored at the chip are tried: a run of three toward lower x, a run of
        // three toward lower y, and a 2x2 block toward lower x and y. Each needs its other cells
        // non-empty plus at least one more non-empty cell touching the shape. Example at (3,3):
        // (2,3), (1,3) and (0,3) non-empty pass the first shape.
        if (IsValidCell(x - 1, y, allCells) && IsValidCell(x - 2, y, allCells))
        {
            if (IsValidCell(x - 1, y - 1, allCells) || 
                IsValidCell(x - 1, y + 1, allCells) || 
                IsValidCell(x - 2, y - 1, allCells) || 
                IsValidCell(x - 2, y + 1, allCells) || 
                IsValidCell(x - 3, y, allCells))
            {
                return true;
            }
        }
        if (IsValidCell(x, y - 1, allCells) && IsValidCell(x, y - 2, allCells))
        {
            if (IsValidCell(x - 1, y - 1, allCells) || 
                IsValidCell(x + 1, y - 1, allCells) || 
                IsValidCell(x - 1, y - 2, allCells) || 
                IsValidCell(x + 1, y - 2, allCells) || 
                IsValidCell(x, y - 3, allCells))
            {
                return true;
            }
        }
        if (IsValidCell(x - 1, y, allCells) && IsValidCell(x, y - 1, allCells) && IsValidCell(x - 1, y - 1, allCells))
        {
            if (IsValidCell(x + 1, y, allCells) || 
                IsValidCell(x + 1, y - 1, allCells) || 
                IsValidCell(x - 2, y, allCells) || 
                IsValidCell(x - 2, y - 1, allCells) || 
                IsValidCell(x - 1, y + 1, allCells) || 
                IsValidCell(x, y + 1, allCells) || 
                IsValidCell(x - 1, y - 2, allCells) || 
                IsValidCell(x, y - 2, allCells))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// In bounds and non-zero; 0 in allCells is treated as no cell.
    /// </summary>
    private bool IsValidCell(int x, int y, int[,] allCells)
    {
        var map = allCells;
        if (x < 0 || x >= map.GetLength(0))
        {
            return false;
        }
        if (y < 0 || y >= map.GetLength(1))
        {
            return false;
        }
        if (map[x, y] == 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Counts DeStalemate entries since the last public check; DeStalemate and OnShuffle can call
    /// each other, and this counter ends the chain.
    /// </summary>
    private int recursionCount = 0;

    /// <summary>
    /// 尝试进行死局检查
    /// 如果处于死局，则进行死局化解的操作
    /// 化解死局后，检查死局化解的结果
    /// </summary>
    /// <param name="cells"></param>
    /// <returns></returns>
    public int CheckAndDeStalemate(List<Cell> cells, int[,] allCells)
    {
        recursionCount = 0;
        bool hasSwapMatch = IsStalemate(cells, allCells);
        bool hasDirectMatch = HasDirectMatch(cells, allCells);
        // Unlike CheckAndReshuffle, a board holding a ready match also needs work, so 0 is
        // returned only when a swap move exists and nothing matches yet.
        if (hasSwapMatch || hasDirectMatch)
        {
            Log(cells, allCells, "Input map:");


            // Same gate and results as in DoReshuffle, but a passing board goes straight to
            // DeStalemate instead of random shuffling first.
            var cs = CanShuffle(cells, allCells);
            if (cs != 1)
            {
                if (cs == 5)
                {
                    if (DeStalemateP2P(cells, allCells))
                    {
                        return 1;
                    }
                }
                Debug.Log("Lose");
                return -1;
            }
            Debug.Log("Check And DeStalemated");
            if (!DeStalemate(cells, allCells))
            {
                Debug.Log("DeStalemate Lose");
                return -1;
            }
            Log(cells, allCells, "Output map:");
        }
        else
        {
            return 0;
        }
        return 1;
    }


    /// <summary>
    /// 检查所有可摆放区域，对其所处地形及邻近块元素进行判断
    /// 并针对其所处地形进行特别判断，使其生成3连的可能性变高
    /// 1.满足3或者以上同色元素相连的条件，则进行摆放操作
    /// 2.如果不能满足3连的条件，则继续进行检查，直到检查完所有格子，然后取得模式相同但是颜色不同的 区域
    /// 3.去掉目录中同属横向边中心点或者纵向边中心点的选项
    /// 4.将目录中最靠前的作为本次摆放的位置，颜色拷贝同级别的一个块
    /// 5.如果第当前块既可以做左右3连的左边，又可以做收缩3连的，则移动3连的位置使得左右3连的块变多
    /// 6.为这个区域随机一个匹配后有得分的块
    /// 7.如果找不到，则随便找一个可摆放的时候不会马上触发匹配的块放下去
    /// </summary>
    /// <param name="targetChips"></param>
    /// <returns></returns>
    private bool DeStalemate(List<Cell> targetChips, int[,] allCells)
    {
        Debug.Log("DeStalemate");
        // Post-increment: entries with the count at 0 through 40 proceed, so 41 entries are
        // allowed per check, and the 42nd returns false without touching the board.
        if (recursionCount++ > 40)
        {
            return false;
        }
        // Only reshuffleble chips are candidates, for the trio, for the target spots and later for
        // DeMatch.
        var canSwapChips = targetChips.FindAll(x => x.reshuffleble);
        
        // Three positions of movable chips sharing one type.
        var colorList = FindSameColorForMatch(canSwapChips);
        // Target spots: an anchor position first, then the positions that line up with one of the
        // anchor's neighbours, so swapping the anchor into that neighbour makes a match. The
        // free-only search runs first because HasSwapMatch counts only swaps between free chips;
        // the unrestricted search is the fallback.
        var cellList = FindCellsForMatch(canSwapChips, true);
        if (cellList == null)
        {
            cellList = FindCellsForMatch(canSwapChips, false);
        }

        if(cellList != null && colorList != null)
            {
            // Trio chips already standing on a target stay there; the rest are paired in order
            // with targets. Example: trio (0,0),(5,5),(3,1) and targets (2,3),(1,1),(3,1) leave
            // two chips, so wantSize is 2, (0,0) goes to (2,3) and (5,5) to (1,1).
            colorList.RemoveAll(a => cellList.Contains(a));
            var wantSize = Mathf.Min(colorList.Count, cellList.Count);
            for (int i = 0; i < wantSize; i++)
            {
                var color = colorList[i];
                var cell = cellList[i];
                ExchangeChips(color.x, color.y, cell.x, cell.y, targetChips, allCells);
                var chipCell = GetChip(cell.x, cell.y, targetChips);
            }
        }
        Log(targetChips, allCells, "Befor DeMatch:");
        // The target spots are passed as locked positions, so the arranged trio survives while
        // accidental matches elsewhere are broken up.
        DeMatch(canSwapChips, allCells, cellList);


        // If placement still left no swap move, or left a ready match, another shuffle round runs,
        // which may come back here under the recursionCount cap; true is returned whatever that
        // round achieved.
        if (IsStalemate(targetChips, allCells) || HasDirectMatch(targetChips, allCells))
        {
            Debug.Log("Need to restart reshuffle");
            OnShuffle(targetChips, allCells);
        }
        return true;
    }

    /// <summary>
    /// P to P exchange
    /// </summary>
    /// <returns></returns>
    private bool DeStalemateP2P(List<Cell> targetChips, int[,] allCells)
    {
        // Brute force over pairs of reshuffleble chips. Each pair (i,j) is swapped and tested; if
        // that alone does not give a swap move with no ready match, every second pair (k,l)
        // avoiding i and j is swapped on top and tested. Failed second swaps are undone at once
        // and the first swap after its inner loop, so on false the board is as it came; the four
        // nested loops make the cost grow steeply with chip count.
        Debug.Log("DeStalemateP2P");
        var size = targetChips.Count;
        for (var i = 0; i < size; i++)
        {
            var chip1 = targetChips[i];
            if (!chip1.reshuffleble)
            {
                continue;
            }

            for (int j = i + 1; j < size; j++)
            {
                var chip2 = targetChips[j];
                if (!chip2.reshuffleble)
                {
                    continue;
                }
                ExchangeChips(chip1, chip2, allCells);
                if (!IsStalemate(targetChips, allCells) && !HasDirectMatch(targetChips, allCells))
                {
                    // Returns with the successful swap left in place.
                    return true;
                }


                for (int k = 0; k < size; k++)
                {
                    if (k == i || k == j)
                        continue;
                    var chip3 = targetChips[k];
                    if (!chip3.reshuffleble)
                        continue;
                    for (int l = k; l < size; l++)
                    {
                        if (l == i || l == j)
                            continue;
                        var chip4 = targetChips[l];
                        if (!chip4.reshuffleble)
                            continue;
                        ExchangeChips(chip3, chip4, allCells);
                        if (!IsStalemate(targetChips, allCells) && !HasDirectMatch(targetChips, allCells))
                        {
                            return true;
                        }
                        ExchangeChips(chip3, chip4, allCells);
                    }
                }

                ExchangeChips(chip1, chip2, allCells);
            }
        }

        return false;
    }


    private void DeMatch(List<Cell> list, int[,] allCells, List<Mechanism.int2> lockedPos)
    {
        // Holds only the matchable chips of list, others 0, and is swapped alongside allCells, so
        // cells visited later in the scan see swaps already made.
        var chipMap = ListToMap(list, allCells.GetLength(0), allCells.GetLength(1));
        for (var i = 0; i < chipMap.GetLength(0); i++)
        {
            for (var j = 0; j < chipMap.GetLength(1); j++)
            {
                if (chipMap[i, j] == 0)
                {
                    continue;
                }
                var matchList = GetDirectMatch(i, j, chipMap[i, j], chipMap);
                // GetDirectMatch yields three positions for a line or four for a 2x2 block and is
                // empty otherwise, so more than two means a match covers (i,j).
                if (matchList.Count > 2)//has match3
                {
                    Debug.Log("DeMatch");
                    bool success = false;
                    int temp;
                    // First pass: for each matched position not locked, try its neighbours. A
                    // neighbour qualifies with a different non-zero type, not locked and belonging
                    // to list. The swap is tried in chipMap and applied through ExchangeChips only
                    // if the type landing on the neighbour forms no match there; otherwise chipMap
                    // is swapped back. The first applied swap ends this pass.
                    foreach (var item in matchList)
                    {
                        success = false;
                        if (lockedPos.Contains(item))
                        {
                            continue;
                        }
                        foreach (var direction in directions)
                        {
                            var pos = item + direction;
                            if (pos.x < 0 || pos.y < 0 || pos.x >= chipMap.GetLength(0) || pos.y >= chipMap.GetLength(1))
                            {
                                continue;
                            }
                            if (chipMap[pos.x, pos.y] == 0)
                            {
                                continue;
                            }
                            if (chipMap[pos.x, pos.y] == chipMap[item.x, item.y])
                            {
                                continue;
                            }
                            if (lockedPos.Contains(new Mechanism.int2(pos.x, pos.y)))
                            {
                                continue;
                            }
                            if (GetChip(pos.x, pos.y, list) == null)
                            {
                                continue;
                            }
                            temp = chipMap[item.x, item.y];
                            chipMap[item.x, item.y] = chipMap[pos.x, pos.y];
                            chipMap[pos.x, pos.y] = temp;
                            // Example: an item of type 2 moving to pos is kept only if pos does
                            // not then sit between, beside or in a block with other 2s.
                            if (CanChipBeFillAt(pos.x, pos.y, chipMap[pos.x, pos.y], chipMap))
                            {
                                //change chips
                                ExchangeChips(item.x, item.y, pos.x, pos.y, list, allCells);
                                Debug.Log("RedeMatch success 1");
                                success = true;
                                break;
                            }
                            //just handle 1
                            else
                            {
                                temp = chipMap[item.x, item.y];
                                chipMap[item.x, item.y] = chipMap[pos.x, pos.y];
                                chipMap[pos.x, pos.y] = temp;
                            }
                        }
                        if (success)
                        {
                            break;
                        }
                    }
                    // Second pass when no neighbour worked: any unlocked cell (p,q) of a different
                    // non-zero type anywhere on the map is tried as the partner of (i,j), with the
                    // same test at (p,q); when (i,j) itself is locked nothing is tried.
                    if (!success)
                    {
                        for (int p = 0; p < chipMap.GetLength(0); p++)
                        {
                            for (int q = 0; q < chipMap.GetLength(1); q++)
                            {
                                if (chipMap[p, q] == 0)
                                {
                                    continue;
                                }
                                if(chipMap[p, q] == chipMap[i, j])
                                {
                                    continue;
                                }
                                if(lockedPos.Contains(new Mechanism.int2(p, q)))
                                {
                                    continue;
                                }
                                if (lockedPos.Contains(new Mechanism.int2(i, j)))
                                {
                                    continue;
                                }
                                temp = chipMap[i, j];
                                chipMap[i, j] = chipMap[p, q];
                                chipMap[p, q] = temp;
                                if (CanChipBeFillAt(p, q, chipMap[p, q], chipMap))
                                {
                                    //change chips
                                    ExchangeChips(i, j, p, q, list, allCells);
                                    Debug.Log("RedeMatch success 2");
                                    success = true;
                                    break;
                                }
                                //just handle 1
                                else
                                {
                                    temp = chipMap[i, j];
                                    chipMap[i, j] = chipMap[p, q];
                                    chipMap[p, q] = temp;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 寻找出相同颜色3个可摆放的元素，一般用于死局化解
    /// </summary>
    /// <param name="targetChips"></param>
    /// <returns></returns>
    private List<Mechanism.int2> FindSameColorForMatch(List<Cell> targetChips)
    {
        // For each matchable, reshuffleble chip, looks for the next two later chips of the same
        // type; the first chip that finds two returns [later, later, itself]. The list is cleared
        // per candidate, so on failure it holds at most one position.
        List<Mechanism.int2> list = new List<Mechanism.int2>();
        for (int i = 0; i < targetChips.Count; i++)
        {
            if (!targetChips[i].matchable || !targetChips[i].reshuffleble)
            {
                continue;
            }
            var type = targetChips[i].type;
            list.Clear();
            for (int j = i + 1; j < targetChips.Count; j++)
            {
                if (type == targetChips[j].type)
                {
                    list.Add(new Mechanism.int2(targetChips[j].x, targetChips[j].y));
                    if (list.Count == 2)
                    {
                        break;
                    }
                }
            }
            if (list.Count == 2)
            {
                list.Add(new Mechanism.int2(targetChips[i].x, targetChips[i].y));
                break;
            }
        }
        return list;
    }

    private List<Mechanism.int2> FindCellsForMatch(List<Cell> cells, bool checkSwaped)
    {
        List<Mechanism.int2> result = null;
        // A random offset rotates the scan order; e.g. with 10 chips and r = 7 the indices run
        // 7,8,9,0,…,6, so repeated calls can pick different anchors.
        int r = (int)Rand((uint)cells.Count);
        int index = 0;
        for (int i = 0; i < cells.Count; i++)
        {
            index = (i + r) % cells.Count;
            var cell = cells[index];
            // With checkSwaped, both the anchor and its neighbour must be free, the rule
            // HasSwapMatch uses; without it, any neighbour position holding a listed chip is
            // accepted.
            if (checkSwaped && !cell.isFree)
            {
                continue;
            }
            if (!cell.matchable || !cell.reshuffleble)
            {
                continue;
            }
            var x = cell.x;
            var y = cell.y;
            for (int j = 0; j < directions.Length; j++)
            {
                var direction = directions[j];
                var pos = new Mechanism.int2(x + direction.x, y + direction.y);

                if (checkSwaped)
                {
                    if (!IsValidForSwaped(pos.x, pos.y, cells))
                    {
                        continue;
                    }
                }
                else
                {
                    if (!IsValid(pos.x, pos.y, cells))
                    {
                        continue;
                    }
                }
                // The anchor is excluded from the partners because it is the chip that will move
                // into pos. On success the anchor is put first, and setting i to Count ends the
                // outer loop after the break.
                if (CanCellFormMatch(pos.x, pos.y, out result, cells, x, y))
                {
                    result.Insert(0, new Mechanism.int2(x, y));
                    i = cells.Count;
                    break; //找到第一组就完成
                }
            }
        }
        // null when no anchor and neighbour pair can host a match.
        return result;
    }

    // 用4种模式检查可以搭建成3个
    // _A_ | 
    // 1.在左右两侧找到可以放置这个元素的方法则返回，否则进行第2步
    // 2.在上下两侧找到可以放置这个元素的方法则返回，否则进行第3步
    // _AA|_AA| AAA
    // 3.在左侧延长线上找到可以放置这个元素的方法则返回，否则进行第4步
    // 4.在上侧延长线上找到可以放置这个元素的方法则返回，否则进行第5步
    // 5.右侧延长光先上找到可以放置这个元素的方法则返回，否则进行第6步
    // 6.下侧延长线上找到可以放置这个元素的方法则返回，否则进行第7步
    // 7.在不在直线上的时候，检查4个田
    private bool CanCellFormMatch(int x, int y, out List<Mechanism.int2> list, List<Cell> cells, int exceptX = -1, int exceptY = -1)
    {
        // FindAll builds a new list, so the caller's list is untouched. Line patterns are checked
        // in the order centred in x, centred in y, two at lower x, two at lower y, two at higher
        // x, two at higher y; the 2x2 check comes last and gives three partners instead of two.
        cells = cells.FindAll(c => c.x != exceptX || c.y != exceptY);
        if (IsValidForMatch(x - 1, y, cells) && IsValidForMatch(x + 1, y, cells))
        {
            list = new List<Mechanism.int2>() { new Mechanism.int2(x - 1, y), new Mechanism.int2(x + 1, y) };
            return true;
        }
        if (IsValidForMatch(x, y - 1, cells) && IsValidForMatch(x, y + 1, cells))
        {
            list = new List<Mechanism.int2>() { new Mechanism.int2(x, y - 1), new Mechanism.int2(x, y + 1) };
            return true;
        }
        if (IsValidForMatch(x - 2, y, cells) && IsValidForMatch(x - 1, y, cells))
        {
            list = new List<Mechanism.int2>() { new Mechanism.int2(x - 2, y), new Mechanism.int2(x - 1, y) };
            return true;
        }
        if (IsValidForMatch(x, y - 2, cells) && IsValidForMatch(x, y - 1, cells))
        {
            list = new List<Mechanism.int2>() { new Mechanism.int2(x, y - 2), new Mechanism.int2(x, y - 1) };
            return true;
        }
        if (IsValidForMatch(x + 2, y, cells) && IsValidForMatch(x + 1, y, cells))
        {
            list = new List<Mechanism.int2>() { new Mechanism.int2(x + 2, y), new Mechanism.int2(x + 1, y) };
            return true;
        }
        if (IsValidForMatch(x, y + 2, cells) && IsValidForMatch(x, y + 1, cells))
        {
            list = new List<Mechanism.int2>() { new Mechanism.int2(x, y + 2), new Mechanism.int2(x, y + 1) };
            return true;
        }

        if (IsChipInSquare(x, y, out list, cells))
        {
            return true;
        }

        // On failure the out list is null, whatever IsChipInSquare left in it.
        list = null;
        return false;
    }
    /// <summary>
    /// For each side in Mechanism.Share.straightSides, checks the three positions SideOffset gives
    /// for RotateSide(side, 0..2) around (x, y); succeeds when all three hold matchable chips from
    /// the list, and leaves those positions in list.
    /// </summary>
    private bool IsChipInSquare(int x, int y, out List<Mechanism.int2> list, List<Cell> targetChip)
    {
        bool result = true;
        list = new List<Mechanism.int2>();
        foreach (var straightSide in Mechanism.Share.straightSides)
        {
            list.Clear();
            result = true;
            for (int i = 0; i < 3; i++)
            {
                var offset = Mechanism.Share.SideOffset(Mechanism.Share.RotateSide(straightSide, i));
                offset.x += x;
                offset.y += y;
                if (!IsValidForMatch(offset.x, offset.y, targetChip))
                {
                    result = false;
                    break;
                }
                list.Add(offset);
            }
            if (result)
            { break; }
        }
        return result;
    }
    /// <summary>
    /// True when some listed chip sits at (x, y), whatever its flags.
    /// </summary>
    private bool IsValid(int x, int y, List<Cell> targetChip)
    {
        foreach (var chip in targetChip)
        {
            if (chip.x == x && chip.y == y)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Like IsValid, but the chip at (x, y) must also be free.
    /// </summary>
    private bool IsValidForSwaped(int x, int y, List<Cell> targetChip)
    {
        foreach (var chip in targetChip)
        {
            if (chip.x == x && chip.y == y && chip.isFree)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Like IsValid, but the chip at (x, y) must also be matchable.
    /// </summary>
    private bool IsValidForMatch(int x, int y, List<Cell> targetChip)
    {
        foreach (var chip in targetChip)
        {
            if (chip.x == x && chip.y == y && chip.matchable)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据坐标在list里找元素
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    private Cell GetChip(int x, int y, List<Cell> list)
    {
        // Linear scan, first chip at the coordinates, null when none is there.
        foreach (var item in list)
        {
            if (item.x == x && item.y == y)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 将列表转换为Map，空部分为0
    /// </summary>
    /// <param name="list"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    private int[,] ListToMap(List<Cell> list, int width, int height)
    {
        // Indexed [x, y] like allCells; non-matchable chips and positions without a chip stay 0.
        int[,] map = new int[width, height];
        foreach (var item in list)
        {
            if(item.matchable)
                map[item.x, item.y] = item.type;
        }
        return map;
    }

    private void ExchangeChips(int x1, int y1, int x2, int y2, List<Cell> cells, int[,] allCells)
    {
        // Both positions must hold a chip of cells, otherwise the Cell overload receives null.
        var a = GetChip(x1, y1, cells);
        var b = GetChip(x2, y2, cells);
        ExchangeChips(a, b, allCells);
    }
    


    /// <summary>
    /// 交换两个块的数据
    /// </summary>
    /// <param name="cell1"></param>
    /// <param name="cell2"></param>
    private void ExchangeChips(Cell cell1, Cell cell2, int[,] allCells)
    {
        // Types are written crosswise into the grid, then Cell.Exchange swaps positions and flags
        // but not type. Each chip keeps its type and moves, while isFree, matchable and
        // reshuffleble stay with the board position. Example: A type 3 free at (0,0) and B type 5
        // not free at (1,0) end as A at (1,0) not free, B at (0,0) free, allCells[0,0]=5,
        // allCells[1,0]=3.
        allCells[cell1.x, cell1.y] = cell2.type;
        allCells[cell2.x, cell2.y] = cell1.type;
        cell1.Exchange(cell2);
    }


    /// <summary>
    /// 给定的map是否是死局
    /// </summary>
    /// <param name="cells"></param>
    /// <param name="allCells"></param>
    /// <returns></returns>
    private bool IsStalemate(List<Cell> cells, int[,] allCells)
    {
        // A board counts as stalemated exactly when no swap produces a match.
        bool hasSwapMatch = HasSwapMatch(cells, allCells);
        return !hasSwapMatch;
    }


    /// <summary>
    /// 给定的map中，是否有可以直接匹配的区域
    /// </summary>
    /// <param name="cells"></param>
    /// <param name="allCells"></param>
    /// <returns></returns>
    public bool HasDirectMatch(List<Cell> cells, int[,] allCells)
    {
        foreach (var cell in cells)
        {
            if (!cell.matchable)
            {
                continue;
            }
            // The chip's own type is tested at its own position, so false means it already sits in
            // a line of three or a 2x2 block.
            if (!CanChipBeFillAt(cell.x, cell.y, cell.type, allCells))
            {
                Debug.Log("HasDirectMatch");
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 给定的map中，是否有可以交换后被匹配的，如果没有则处于死局
    /// </summary>
    /// <param name="cells"></param>
    /// <param name="allCells"></param>
    /// <returns></returns>
    public bool HasSwapMatch(List<Cell> cells, int[,] allCells)
    {
        var x = 0;
        var y = 0;
        foreach (var cell in cells)
        {
            x = cell.x;
            y = cell.y;
            // Only free, matchable chips start a swap, and the neighbour must be a free chip of a
            // different value; swapping equal values would change nothing.
            if (!cell.isFree || !cell.matchable)
            {
                continue;
            }
            foreach (var direction in directions)
            {
                var nextX = x + direction.x;
                var nextY = y + direction.y;
                if (nextX < 0 || nextY < 0 || nextX >= allCells.GetLength(0) || nextY >= allCells.GetLength(1))
                {
                    continue;
                }
                if(allCells[nextX, nextY] == allCells[x , y])
                {
                    continue;
                }
                var nextCell = GetChip(nextX, nextY, cells);
                if (nextCell == null)
                {
                    continue;
                }
                if (!nextCell.isFree) 
                {
                    continue;
                }
                //exchange
                var temp = allCells[x, y];
                allCells[x, y] = allCells[nextX, nextY];
                allCells[nextX, nextY] = temp;
                var success = !CanChipBeFillAt(nextX, nextY, allCells[nextX, nextY], allCells);
                //reset
                allCells[nextX, nextY] = allCells[x, y];
                allCells[x, y] = temp;
                if (success)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsNeighbor(Cell cell1, Cell cell2)
    {
        // Orthogonal adjacency only; diagonal cells are not neighbours.
        if (Mathf.Abs(cell1.x - cell2.x) == 1 && cell1.y == cell2.y)
        {
            return true;
        }
        if (Mathf.Abs(cell1.y - cell2.y) == 1 && cell1.x == cell2.x)
        {
            return true;
        }

        return false;
    }

    public void Log(List<Cell> cells, int[,] allCells, string title)
    {
        var builder = new StringBuilder();
        builder.Append(title);
        builder.AppendLine();
        // Rows are written from the highest y down, each value followed by a comma, so a printed
        // map shows y = 0 at the bottom.
        for (var y = allCells.GetLength(1) - 1; y > -1; y--)
        {
            for (var x = 0; x < allCells.GetLength(0); x++)
            {
                builder.AppendFormat("{0},", allCells[x, y]);
            }
            builder.AppendLine();
        }

        var items = new StringBuilder();
        foreach (var item in cells)
        {
            items.AppendFormat("({0}),", item);
        }
    }

    private uint Rand(uint rangeMax)
    {
        if (onRand != null)
        {
            // The injected source gets rangeMax as is.
            return onRand(rangeMax);
        }
        else
        {
            // Int Random.Range excludes its upper bound, so the result is 0 to rangeMax - 1.
            return (uint)UnityEngine.Random.Range(0, (int)rangeMax);
        }
    }

    /// <summary>
    /// True when placing type at (x, y) forms no match: equal values on both sides, two equal in a
    /// row on either side in x or y, or a 2x2 block. The value already at (x, y) is never read.
    /// Example: type 4 with chipMap[x-1,y] and chipMap[x-2,y] both 4 returns false.
    /// </summary>
    private bool CanChipBeFillAt(int x, int y, int type, int[,] chipMap)
    {
        int num = type;
        // Each bound is checked before the array read it guards, relying on left-to-right
        // short-circuit evaluation of &&.
        if (x - 1 >= 0 && num == chipMap[x - 1, y] && x + 1 < chipMap.GetLength(0) && num == chipMap[x + 1, y])
        {
            return false;
        }
        if (y - 1 >= 0 && num == chipMap[x, y - 1] && y + 1 < chipMap.GetLength(1) && num == chipMap[x, y + 1])
        {
            return false;
        }
        if (x - 2 >= 0 && num == chipMap[x - 1, y] && num == chipMap[x - 2, y])
        {
            return false;
        }
        if (y - 2 >= 0 && num == chipMap[x, y - 1] && num == chipMap[x, y - 2])
        {
            return false;
        }
        if (x + 2 < chipMap.GetLength(0) && num == chipMap[x + 1, y] && num == chipMap[x + 2, y])
        {
            return false;
        }
        if (y + 2 < chipMap.GetLength(1) && num == chipMap[x, y + 1] && num == chipMap[x, y + 2])
        {
            return false;
        }
        if (IsChipInSquare(x, y, type, chipMap))
        {
            return false;
        }
        return true;
    }

    //检查当前块是否和其他3块组成田
    private bool IsChipInSquare(int x, int y, int type, int[,] chipMap)
    {
        // Grid form of the 2x2 test; offsets outside the map count as mismatches.
        bool result = true;
        foreach (var straightSide in Mechanism.Share.straightSides)
        {
            result = true;
            for (int i = 0; i < 3; i++)
            {
                var offset = Mechanism.Share.SideOffset(Mechanism.Share.RotateSide(straightSide, i));
                offset.x += x;
                offset.y += y;
                if (offset.x >= chipMap.GetLength(0) || offset.y >= chipMap.GetLength(1) || offset.x < 0 || offset.y < 0 || chipMap[offset.x, offset.y] != type)
                {
                    result = false;
                    break;
                }
            }
            if (result)
            { break; }
        }
        return result;
    }

    /// <summary>
    /// Returns the positions of the first pattern found, checking in the same order as
    /// CanChipBeFillAt, so it is empty exactly when that method returns true; lines give three
    /// positions, the 2x2 block four.
    /// </summary>
    private List<Mechanism.int2> GetDirectMatch(int x, int y, int type, int[,] chipMap)
    {
        int num = type;
        List<Mechanism.int2> list = new List<Mechanism.int2>();
        if (x - 1 >= 0 && num == chipMap[x - 1, y] && x + 1 < chipMap.GetLength(0) && num == chipMap[x + 1, y])
        {
            list.Add(new Mechanism.int2(x - 1, y));
            list.Add(new Mechanism.int2(x, y));
            list.Add(new Mechanism.int2(x + 1, y));
            return list;
        }
        if (y - 1 >= 0 && num == chipMap[x, y - 1] && y + 1 < chipMap.GetLength(1) && num == chipMap[x, y + 1])
        {
            list.Add(new Mechanism.int2(x, y - 1));
            list.Add(new Mechanism.int2(x, y));
            list.Add(new Mechanism.int2(x, y + 1));
            return list;
        }
        if (x - 2 >= 0 && num == chipMap[x - 1, y] && num == chipMap[x - 2, y])
        {
            list.Add(new Mechanism.int2(x - 1, y));
            list.Add(new Mechanism.int2(x - 2, y));
            list.Add(new Mechanism.int2(x, y));
            return list;
        }
        if (y - 2 >= 0 && num == chipMap[x, y - 1] && num == chipMap[x, y - 2])
        {
            list.Add(new Mechanism.int2(x, y));
            list.Add(new Mechanism.int2(x, y - 1));
            list.Add(new Mechanism.int2(x, y - 2));
            return list;
        }
        if (x + 2 < chipMap.GetLength(0) && num == chipMap[x + 1, y] && num == chipMap[x + 2, y])
        {
            list.Add(new Mechanism.int2(x, y));
            list.Add(new Mechanism.int2(x + 1, y));
            list.Add(new Mechanism.int2(x + 2, y));
            return list;
        }
        if (y + 2 < chipMap.GetLength(1) && num == chipMap[x, y + 1] && num == chipMap[x, y + 2])
        {
            list.Add(new Mechanism.int2(x, y));
            list.Add(new Mechanism.int2(x, y + 1));
            list.Add(new Mechanism.int2(x, y + 2));
            return list;
        }
        if (IsChipInSquare(x, y, type, chipMap))
        {
            list.Add(new Mechanism.int2(x, y));
            list.AddRange(GetChipInSquare(x, y, type, chipMap));
            return list;
        }
        return list;
    }

    //检查当前块是否和其他3块组成田
    private List<Mechanism.int2> GetChipInSquare(int x, int y, int type, int[,] chipMap)
    {
        // Same search as the grid IsChipInSquare, but returns the three other positions of the
        // first full block; the list is cleared before each side is tried.
        bool result = true;
        List<Mechanism.int2> list = new List<Mechanism.int2>();
        foreach (var straightSide in Mechanism.Share.straightSides)
        {
            result = true;
            list.Clear();
            for (int i = 0; i < 3; i++)
            {
                var offset = Mechanism.Share.SideOffset(Mechanism.Share.RotateSide(straightSide, i));
                offset.x += x;
                offset.y += y;
                if (offset.x >= chipMap.GetLength(0) || offset.y >= chipMap.GetLength(1) || offset.x < 0 || offset.y < 0 || chipMap[offset.x, offset.y] != type)
                {
                    result = false;
                    break;
                }
                list.Add(offset);
            }
            if (result)
            { break; }
        }
        return list;
    }

    /// <summary>
    /// x, y and the three flags describe the board slot the chip currently occupies; type belongs
    /// to the chip and moves with it.
    /// </summary>
    public class Cell
    {
        public int x;
        public int y;
        public int type;
        public bool isFree;
        public bool matchable = true;
        public bool reshuffleble = true;
        /// <summary>
        /// Position at construction; isDirty turns true once exchanges have moved the chip
        /// elsewhere.
        /// </summary>
        public int initX { get; private set; }
        public int initY { get; private set; }
        public bool isDirty { get { return x != initX || y != initY; } }

        /// <summary>
        /// reshuffleble defaults to true.
        /// </summary>
        public Cell(int x, int y, int type, bool isFreeCell, bool matchable) : this(x, y, type, isFreeCell, matchable, true)
        {
        }

        public Cell(int x, int y, int type, bool isFreeCell, bool matchable, bool reshuffleble)
        {
            this.x = initX = x;
            this.y = initY = y;
            this.type = type;
            this.isFree = isFreeCell;
            this.matchable = matchable;
            this.reshuffleble = reshuffleble;
        }

        /// <summary>
        /// Swaps position and the isFree, matchable and reshuffleble flags with cell, but never
        /// type; callers go through ExchangeChips so allCells is updated too.
        /// </summary>
        public void Exchange(Cell cell)
        {
            var thisCell = this;
            var otherCell = cell;
            var x = thisCell.x;
            var y = thisCell.y;
            var isFree = thisCell.isFree;
            var matchable = thisCell.matchable;
            var reshuffleble = thisCell.reshuffleble;
            thisCell.isFree = otherCell.isFree;
            otherCell.isFree = isFree;
            thisCell.matchable = otherCell.matchable;
            otherCell.matchable = matchable;
            thisCell.reshuffleble = otherCell.reshuffleble;
            otherCell.reshuffleble = reshuffleble;
            thisCell.x = otherCell.x;
            thisCell.y = otherCell.y;
            otherCell.x = x;
            otherCell.y = y;
        }

        public override string ToString()
        {
            return string.Format("Cell:({0},{1},{2},{3},{4},{5})", x, y, type, isFree, matchable, reshuffleble);
        }
    }
}
