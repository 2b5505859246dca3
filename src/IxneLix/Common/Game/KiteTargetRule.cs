/*
 * Picks target cells on the board for a kite, given the goal chip ids it should help with and how
 * many targets to return. Requested ids are matched to the configured goals. The board is then
 * scanned for cells holding those chips, or lying on the route of a collection chip. Each
 * candidate gets a base priority from its goal plus an added priority from the configured cell
 * rules. Picks go to the highest total, with random tie breaks, and any damageable cell is used
 * when too few goal cells exist. The KiteFlyTargetCandidate flag marks taken or excluded cells
 * during a call and is cleared before returning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
  public class KiteTargetRule : LevelListenerBindPBData<Config.PBKiteTargetRule>
  {
    /// <summary>
    /// Records the priority of the goal that holds a collection-type chip; if several do, the last
    /// one scanned wins, and it stays 0 when none does. The three scratch arrays are sized to the
    /// board's total cell count, so the cells passed to GetCellsWithGoalChipId must not outnumber
    /// them.
    /// </summary>
    public KiteTargetRule(Config.PBKiteTargetRule data) : base(data)
    {
      for (int i = 0; i < data.goals.Count; i++)
      {
        for (int j = 0; j < Data.goals[i].chip_ids.Count; j++)
        {
          var chip = LevelController.GetChipData(Data.goals[i].chip_ids[j]);
          if (chip.chip_type == Config.EChipType.CT_Collection)
          {
            _basePriorityOfCollect = Data.goals[i].priority;
          }
        }
      }
      int num = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.TotalCells.Length;
      selected = new bool[num];
      priorities = new uint[num];
      cellIdxes = new int[num];
    }

    /// <summary>
    /// Returns at most count distinct cells, possibly fewer when the board lacks candidates. Each
    /// KiteFlyTargetCandidate flag this call sets is removed before either return.
    /// </summary>
    public List<ICell> GetCellsWithGoalChipId(List<uint> goalChipIds, Position kitePos, 
      ICell[] cells, int count, BonusTriggerList bonusTriggerList)
    {
      // Reset on each call because TrySelectCells treats selected as false for every cell at the
      // start.
      Array.Clear(selected, 0, selected.Length);
      Array.Clear(priorities, 0, priorities.Length);
      Array.Clear(cellIdxes, 0, cellIdxes.Length);

      // A configured goal chip matches a requested id through its collapsed id (when nonzero, else
      // its own chip id) or through its downgrade id. A goal chip that matches several requested
      // ids is added once per match.
      List<ChipIdWeight> chipIds = new List<ChipIdWeight>();
      for (int i = 0; i < goalChipIds.Count; i++)
      {
        for (int j = 0; j < Data.goals.Count; j++)
        {
          for (int m = 0; m < Data.goals[j].chip_ids.Count; m++)
          {
            var chip = LevelController.GetChipData(Data.goals[j].chip_ids[m]);
            uint id = chip.collapsed_chip_id > 0 ? chip.collapsed_chip_id : chip.chip_id;
            if (id == goalChipIds[i] || chip.downgrade_chip_id == goalChipIds[i])
            {
              chipIds.Add(new ChipIdWeight() {Chip = chip, BasePriority = Data.goals[j].priority});
            }
          }
        }
      }
      // Sorted by descending base priority, so TrySelectCells tries the most important goal first
      // and stops at the first one the cell holds.
      chipIds.Sort((ChipIdWeight lhs, ChipIdWeight rhs) =>
      {
        return rhs.BasePriority.CompareTo(lhs.BasePriority);
      });

      List<CellWeight> chooseCells = new List<CellWeight>();
      List<CollectCellList> collectCells = new List<CollectCellList>();
      List<ICell> needRemoveFlags = new List<ICell>();

      if (chipIds.Count > 0)
      {
        for (int i = 0; i < cells.Length; i++)
        {
          ICellChip chip = cells[i].FirstChip;
          if (chip == null) continue;

          // 占据多个Cell的障碍要排除掉障碍块占据的除了主Cell，其它Cell
          if (chip.Width > 1 || chip.Height > 1)
          {
            // Only on the chip's own cell, the additional cells from index Grade to the end are
            // flagged, so the later pruning drops them as targets. E.g. three additional cells and
            // Grade 1 flag indexes 2 and 1 and leave 0 selectable; Grade 3 or more flags none.
            // They are listed so the flag can be cleared before returning.
            if (chip.Cell == cells[i] && chip.Grade < chip.AdditionalCells.Length)
            {
              for (int j = chip.AdditionalCells.Length - 1; j > chip.Grade - 1; j--)
              {
                chip.AdditionalCells[j].SetFlag(eCellFlag.KiteFlyTargetCandidate);
                needRemoveFlags.Add(chip.AdditionalCells[j]);
              }
            }
          }

          // Cells carrying these marks are skipped; the same test appears in FilterNormalCell and
          // on the carpet and collection paths.
          if (cells[i].HasFlag(eCellFlag.NormalBuildingBirthPoint |
            eCellFlag.KiteAccelerateBirthPoint |
            eCellFlag.ScatterBirthPoint |
            eCellFlag.RocketTargetCandidate |
            eCellFlag.ShakyChip))
          {
            continue;
          }

          // Skipped when the top chip is also the first destroyable chip and is protected from
          // damage here.
          if (chip == cells[i].FirstDestroyableChip && chip.DamageProtectedFor(cells[i], bonusTriggerList, true))
          {
            continue;
          }

          // i is the cell's key into the selected, priorities and cellIdxes arrays.
          TrySelectCells(cells[i], kitePos, chipIds, chooseCells, collectCells, i, selected, priorities, cellIdxes);
        }
      }
      if (chooseCells.Count > 0)
      {
        // Ascending by total priority, so the best candidates sit at the end, where
        // ChooseOneFromCells and ChooseOneWithHighPriority read them.
        chooseCells.Sort((CellWeight lhs, CellWeight rhs) =>
        {
          return (lhs.BasePriority + lhs.AddPriority).CompareTo(rhs.BasePriority + rhs.AddPriority);
        });
      }
      if (collectCells.Count > 0)
      {
        for (int i = 0; i < collectCells.Count; i++)
        {
          // Sorted the same way. Within one list every entry shares the goal's base priority, so
          // this orders the list by added priority.
          collectCells[i].Cells.Sort((CellWeight lhs, CellWeight rhs) =>
          {
            return (lhs.BasePriority + lhs.AddPriority).CompareTo(rhs.BasePriority + rhs.AddPriority);
          });
        }
      }
      List<ICell> ret = new List<ICell>();
      // Each pick is flagged so ChooseOneFromCells prunes it on the next pass, keeping the results
      // distinct. A null pick means both candidate sources are empty.
      while (ret.Count < count)
      {
        ICell cell = ChooseOneFromCells(chooseCells, collectCells);
        if (cell == null)
        {
          break;
        }
        else
        {
          cell.SetFlag(eCellFlag.KiteFlyTargetCandidate);
          ret.Add(cell);
        }
      }
      // Enough goal cells were found, so every temporary flag is cleared and the fallback is
      // skipped.
      if (ret.Count >= count)
      {
        if (needRemoveFlags.Count > 0)
        {
          for (int k = 0; k < needRemoveFlags.Count; k++)
          {
            needRemoveFlags[k].RemoveFlag(eCellFlag.KiteFlyTargetCandidate);
          }
        }
        
        for (int k = 0; k < ret.Count; k++)
        {
          ret[k].RemoveFlag(eCellFlag.KiteFlyTargetCandidate);
        }
        return ret;
      }

      // Fallback: the remaining slots are filled from any cell passing FilterNormalCell, ranked
      // only by chip and distance rules because no collection cell is given. Cells already picked
      // keep their flag and are pruned below, so they are not chosen twice.
      chooseCells.Clear();

      for (int i = 0; i < cells.Length; i++)
      {
        if (!FilterNormalCell(cells[i], bonusTriggerList))
        {
          continue;
        }

        uint priority = CalcCellPriority(cells[i], null, kitePos, false);
        chooseCells.Add(new CellWeight() {Cell = cells[i], BasePriority = priority});
      }
      if (chooseCells.Count > 0)
      {
        chooseCells.Sort((CellWeight lhs, CellWeight rhs) =>
        {
          return (lhs.BasePriority + lhs.AddPriority).CompareTo(rhs.BasePriority + rhs.AddPriority);
        });
      }
      while (ret.Count < count)
      {
        if (chooseCells.Count < 1)
        {
          break;
        }
        else
        {
          // Each pass prunes the cell picked in the previous pass, as well as the flagged extra
          // cells of large chips.
          for (int k = chooseCells.Count - 1; k > -1; k--)
          {
            if (chooseCells[k].Cell.HasFlag(eCellFlag.KiteFlyTargetCandidate))
            {
              chooseCells.RemoveAt(k);
            }
          }

          CellWeight weight = ChooseOneWithHighPriority(chooseCells);
          if (weight.Cell == null)
          {
            break;
          }
          else
          {
            weight.Cell.SetFlag(eCellFlag.KiteFlyTargetCandidate);
            ret.Add(weight.Cell);
          }
        }
      }
      if (needRemoveFlags.Count > 0)
      {
        for (int k = 0; k < needRemoveFlags.Count; k++)
        {
          needRemoveFlags[k].RemoveFlag(eCellFlag.KiteFlyTargetCandidate);
        }
      }

      for (int k = 0; k < ret.Count; k++)
      {
        ret[k].RemoveFlag(eCellFlag.KiteFlyTargetCandidate);
      }
      return ret;
    }

    /// <summary>
    /// A cell passes when it lacks the excluded marks and has a first destroyable chip that is not
    /// damage protected; a cell with no destroyable chip fails.
    /// </summary>
    bool FilterNormalCell(ICell cell, BonusTriggerList bonusTriggerList)
    {
      if (cell.HasFlag(eCellFlag.NormalBuildingBirthPoint |
            eCellFlag.KiteAccelerateBirthPoint |
            eCellFlag.ScatterBirthPoint |
            eCellFlag.RocketTargetCandidate |
            eCellFlag.ShakyChip))
      {
        return false;
      }

      ICellChip chip = cell.FirstDestroyableChip;
      if (chip == null)
      {
        return false;
      }

      if (chip.DamageProtectedFor(cell, bonusTriggerList, true))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Prunes flagged cells from both sources and drops collection lists left empty, then picks one
    /// cell from one source. Returns null when both sources are empty.
    /// </summary>
    ICell ChooseOneFromCells(List<CellWeight> chooseCells, List<CollectCellList> collectCells)
    {
      for (int i = chooseCells.Count - 1; i > -1; i--)
      {
        if (chooseCells[i].Cell.HasFlag(eCellFlag.KiteFlyTargetCandidate))
        {
          chooseCells.RemoveAt(i);
        }
      }
      for (int i = collectCells.Count - 1; i > -1; i--)
      {
        for (int j = collectCells[i].Cells.Count - 1; j > -1; j--)
        {
          if (collectCells[i].Cells[j].Cell.HasFlag(eCellFlag.KiteFlyTargetCandidate))
          {
            collectCells[i].Cells.RemoveAt(j);
          }
        }
        if (collectCells[i].Cells.Count < 1)
        {
          collectCells.RemoveAt(i);
        }
      }

      ChooseCellType type = ChooseCellType.None;
      if (collectCells.Count > 0 && chooseCells.Count > 0)
      {
        // When both sources have cells, the number of collection lists is weighed against goalLen.
        // goalLen counts the entries after the last one, scanning back, whose base priority is
        // below the collection goal's. E.g. five normal entries where only index 1 is below give
        // level 1 and goalLen 3. With two lists the draw covers five values, taking NextInt(n) as
        // 0..n-1 as the indexing below requires, so Collect has a 2 in 5 chance. If the last entry
        // is below, goalLen is 0 and Collect is certain.
        int level = -1;
        for (int i = chooseCells.Count - 1; i > -1; i--)
        {
          if (chooseCells[i].BasePriority < _basePriorityOfCollect)
          {
            level = i;
            break;
          }
        }
        int goalLen = chooseCells.Count - level - 1;
        int rand = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)(goalLen + collectCells.Count));
        if (rand < collectCells.Count)
        {
          type = ChooseCellType.Collect;
        }
        else
        {
          type = ChooseCellType.NormalGoal;
        }
      }
      else if (collectCells.Count > 0 && chooseCells.Count < 1)
      {
        type = ChooseCellType.Collect;
      }
      else if (collectCells.Count < 1 && chooseCells.Count > 0)
      {
        type = ChooseCellType.NormalGoal;
      }

      if (type == ChooseCellType.Collect)
      {
        // Gathers every cell tied at the highest added priority across all lists. Each list is
        // read from its best end and left as soon as an entry drops below the current best. One
        // tied cell is then taken at random.
        List<CellWeight> lst = new List<CellWeight>();
        for (int i = 0; i < collectCells.Count; i++)
        {
          for (int j = collectCells[i].Cells.Count - 1; j > -1; j--)
          {
            CellWeight weight = collectCells[i].Cells[j];
            if (lst.Count < 1)
            {
              lst.Add(weight);
              continue;
            }
            else if (lst[0].AddPriority < weight.AddPriority)
            {
              lst.Clear();
              lst.Add(weight);
            }
            else if (lst[0].AddPriority == weight.AddPriority)
            {
              lst.Add(weight);
            }
            else
            {
              break;
            }
          }
        }
        int rand = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)lst.Count);
        return lst[rand].Cell;
      }
      else if (type == ChooseCellType.NormalGoal)
      {
        return ChooseOneWithHighPriority(chooseCells).Cell;
      }

      return null;
    }

    /// <summary>
    /// Returns a random entry among those tied with the highest total at the end of an ascending
    /// list, or a default entry with a null Cell when the list is empty. E.g. totals 3, 5, 7, 7
    /// give sameNum 2, so index 3 or 2 is returned.
    /// </summary>
    CellWeight ChooseOneWithHighPriority(List<CellWeight> lst)
    {
      if (lst.Count < 1)
      {
        CellWeight invalid = new CellWeight();
        return invalid;
      }

      CellWeight result = lst[lst.Count - 1];
      uint priority = result.AddPriority + lst[lst.Count - 1].BasePriority;
      int sameNum = 0;
      for (int i = lst.Count - 1; i > -1; i--)
      {
        uint p = lst[i].AddPriority + lst[i].BasePriority;
        if (p < priority)
        {
          break;
        }
        sameNum++;
      }

      uint rand = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)sameNum);
      return lst[lst.Count - (int)rand - 1];
    }

    /// <summary>
    /// Goals are tried in descending priority, and the method returns after the first goal whose
    /// chip_id matches a chip on the cell. For this cell's idx, the arrays record whether an entry
    /// exists, its base priority and its index in chooseCells. A later hit replaces that entry only
    /// when its base priority is higher, and the replacement keeps the earlier added priority.
    /// </summary>
    private void TrySelectCells(
      ICell cell, Position kitePos,
      List<ChipIdWeight> chipIds, List<CellWeight> chooseCells, 
      List<CollectCellList> collectCells, int idx, 
      bool[] selected, uint[] priorities, int[] cellIdxes)
    {
      for (int i = 0; i < chipIds.Count; i++)
      {
        var node = cell.FirstChipNode;
        while (node != null)
        {
          if (node.Value.ChipId == chipIds[i].Chip.chip_id)
          {
            bool isGnome = chipIds[i].Chip.chip_type == Config.EChipType.CT_Gnomes;
            // A gnome goal chip counts only when the cell also holds leaves; otherwise the next
            // chip on the cell is checked.
            if (isGnome)
            {
              bool hasLeaves = cell.HasChipType(Config.EChipType.CT_Leaves);
              if (!hasLeaves)
              {
                node = node.Next;
                continue;
              }
            }

            bool isRedCarpet = chipIds[i].Chip.chip_type == Config.EChipType.CT_RedCarpet;
            if (isRedCarpet)
            {
              // The carpet's own cell is a candidate when the next carpet cell can move.
              ICell redCarpetCell = ChipRedCarpet.GetNextCell(cell.Pos, cell.Pos);
              Config.EChipType topChipType;
              if (ChipRedCarpet.CanMove(redCarpetCell, out topChipType))
              {
                uint addPriority = CalcCellPriority(cell, null, kitePos, false);
                chooseCells.Add(new CellWeight() {Cell = cell, BasePriority = chipIds[i].BasePriority, AddPriority = addPriority});
              }
              // The walk follows the carpet while inside the active rect and adds a cell that
              // cannot move, has no excluded mark and whose top chip is neither a bonus nor a
              // collection. Because entries are keyed by the source cell, only the first such cell
              // on the path is added.
              while (redCarpetCell != null)
              {
                bool isActive = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.IsInActiveRect(redCarpetCell.Pos);
                if (!isActive)
                {
                  break;
                }
                if (!ChipRedCarpet.CanMove(redCarpetCell, out topChipType) &&
                  !redCarpetCell.HasFlag(eCellFlag.NormalBuildingBirthPoint |
                  eCellFlag.KiteAccelerateBirthPoint |
                  eCellFlag.ScatterBirthPoint |
                  eCellFlag.RocketTargetCandidate |
                  eCellFlag.ShakyChip) &&
                  topChipType != Config.EChipType.CT_Bonus &&
                  topChipType != Config.EChipType.CT_Collection)
                {
                  if (!selected[idx])
                  {
                    selected[idx] = true;
                    cellIdxes[idx] = chooseCells.Count;
                    priorities[idx] = chipIds[i].BasePriority;
                    uint weight = CalcCellPriority(redCarpetCell, null, kitePos, false);
                    chooseCells.Add(new CellWeight() {Cell = redCarpetCell, BasePriority = chipIds[i].BasePriority, AddPriority = weight});
                  }
                  else if (priorities[idx] < chipIds[i].BasePriority)
                  {
                    priorities[idx] = chipIds[i].BasePriority;
                    uint prePriority = chooseCells[cellIdxes[idx]].AddPriority;
                    chooseCells[cellIdxes[idx]] = new CellWeight() {Cell = redCarpetCell, BasePriority = chipIds[i].BasePriority, AddPriority = prePriority};
                  }
                }
                redCarpetCell = ChipRedCarpet.GetNextCell(redCarpetCell.Pos, redCarpetCell.Pos);
              }
              return;
            }

            bool isCollect = chipIds[i].Chip.chip_type == Config.EChipType.CT_Collection;
            if (isCollect)
            {
              // A collection chip starts its own path list, filled by TrySelectCollectCells from
              // the chip's cell onward; these cells go to collectCells, not chooseCells.
              CollectCellList list = new CollectCellList();
              list.SrcCollectCell = cell;
              collectCells.Add(list);

              TrySelectCollectCells(cell, cell, kitePos, list, chipIds[i].BasePriority);
              return;
            }
            else
            {
              if (!selected[idx])
              {
                selected[idx] = true;
                cellIdxes[idx] = chooseCells.Count;
                priorities[idx] = chipIds[i].BasePriority;
                // Passing the matched chip id limits OR chip rules to that id, so other listed
                // chips on the cell add no priority.
                uint weight = CalcCellPriority(cell, null, kitePos, false, node.Value.ChipId, true);
                chooseCells.Add(new CellWeight() {Cell = cell, BasePriority = chipIds[i].BasePriority, AddPriority = weight});
              }
              else if (priorities[idx] < chipIds[i].BasePriority)
              {
                priorities[idx] = chipIds[i].BasePriority;
                uint prePriority = chooseCells[cellIdxes[idx]].AddPriority;
                chooseCells[cellIdxes[idx]] = new CellWeight() {Cell = cell, BasePriority = chipIds[i].BasePriority, AddPriority = prePriority};
              }
              return;
            }
          }
          node = node.Next;
        }
      }
    }

    /// <summary>
    /// Recursively follows the route from the collection chip's cell. It takes a portal first;
    /// otherwise the straight next cell unless a wall blocks it; otherwise both unblocked diagonal
    /// cells, which branches the search. It stops outside the active rect or after a cell with a
    /// Collector. A cell is kept when it has destroyable chips, no excluded mark and a positive
    /// priority, with collection rules measured from collectCell.
    /// </summary>
    void TrySelectCollectCells(ICell cell, ICell collectCell, Position kitePos, CollectCellList ccl, uint basePriority)
    {
      bool isActive = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.IsInActiveRect(cell.Pos);
      if (!isActive)
      {
        return;
      }

      if (cell.HasDestroyableChips &&
          !cell.HasFlag(eCellFlag.NormalBuildingBirthPoint |
                        eCellFlag.KiteAccelerateBirthPoint |
                        eCellFlag.ScatterBirthPoint |
                        eCellFlag.RocketTargetCandidate |
                        eCellFlag.ShakyChip))
      {
        uint priority = CalcCellPriority(cell, collectCell, kitePos, true);
        if (priority > 0)
        {
          ccl.Cells.Add(new CellWeight() {Cell = cell, BasePriority = basePriority, AddPriority = priority});
        }
      }
      if (cell.Collector != null)
      {
        return;
      }
      if (cell.NextStraightPortalCell != null)
      {
        TrySelectCollectCells(cell.NextStraightPortalCell, collectCell, kitePos, ccl, basePriority);
        return;
      }
      if (cell.NextStraightCell != null && !Cell.IsPreStraightCellBlockByWall(cell, cell.NextStraightCell))
      {
        TrySelectCollectCells(cell.NextStraightCell, collectCell, kitePos, ccl, basePriority);
        return;
      }
      if (cell.NextLeftCell != null && !Cell.IsPreDiagonalCellBlockByWall(cell, cell.NextLeftCell))
      {
        TrySelectCollectCells(cell.NextLeftCell, collectCell, kitePos, ccl, basePriority);
      }
      if (cell.NextRightCell != null && !Cell.IsPreDiagonalCellBlockByWall(cell, cell.NextRightCell))
      {
        TrySelectCollectCells(cell.NextRightCell, collectCell, kitePos, ccl, basePriority);
      }
    }

    /// <summary>
    /// For each configured rule group, the highest chip, collection and distance priority within
    /// that group are added to the result. Collection configs count only when isCollect is set and
    /// collectCell is given. E.g. a group with chip configs giving 10 and 20 and a distance config
    /// giving 5 adds 25; a second group adding 3 makes 28.
    /// </summary>
    uint CalcCellPriority(ICell cell, ICell collectCell, Position kitePos, bool isCollect, uint chipId = 0, bool useChipId = false)
    {
      uint result = 0;
      for (int i = 0; i < Data.cells.Count; i++)
      {
        uint chipPriority = 0;
        uint collectPriority = 0;
        uint distPriority = 0;
        var configs = Data.cells[i].configs;
        for (int j = 0; j < configs.Count; j++)
        {
          switch (configs[j].type)
          {
            case Config.EKiteTargetType.KT_Chips:
            {
              uint tmp = ApplyPriorityConfigChips(cell, configs[j], chipId, useChipId);
              if (tmp > chipPriority)
              {
                chipPriority = tmp;
              }
              break;
            }
            case Config.EKiteTargetType.KT_Collection:
            {
              if (isCollect && collectCell != null)
              {
                uint tmp = ApplyPriorityConfigCollect(cell, collectCell, configs[j]);
                if (tmp > collectPriority)
                {
                  collectPriority = tmp;
                }
              }
              break;
            }
            case Config.EKiteTargetType.KT_Distance:
            {
              uint tmp = ApplyPriorityDistance(cell, kitePos, configs[j]);
              if (tmp > distPriority)
              {
                distPriority = tmp;
              }
              break;
            }
          }
        }
        result = result + chipPriority + collectPriority + distPriority;
      }

      return result;
    }

    /// <summary>
    /// OR returns the priority for the first listed chip on the cell, skipping ids other than
    /// chipId when useChipId is set. AND needs every listed chip, so an empty list returns the
    /// priority. HeroPower needs a hero power with chips whose initial chip is on the cell. Other
    /// relations give 0.
    /// </summary>
    uint ApplyPriorityConfigChips(ICell cell, Config.PBKiteTargetConfig config, uint chipId = 0, bool useChipId = false)
    {
      switch (config.relation)
      {
        case Config.EKiteTargetRelation.KR_OR:
        {
          for (int i = 0; i < config.chip_ids.Count; i++)
          {
            if (useChipId && config.chip_ids[i] != chipId)
            {
              continue;
            }
            if (cell.HasChipId(config.chip_ids[i]))
            {
              return config.priority;
            }
          }
          break;
        }
        case Config.EKiteTargetRelation.KR_AND:
        {
          for (int i = 0; i < config.chip_ids.Count; i++)
          {
            if (!cell.HasChipId(config.chip_ids[i]))
            {
              return 0;
            }
          }
          return config.priority;
        }
        case Config.EKiteTargetRelation.KR_HeroPower:
        {
          HeroPower heroPower = SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower;
          if (heroPower != null && heroPower.initChipCount > 0)
          {
            if (cell.HasChipId(heroPower.initChipId))
            {
              return config.priority;
            }
          }
          break;
        }
      }
      return 0;
    }

    /// <summary>
    /// Equal matches an exact Manhattan distance from the collection cell and Greater a strictly
    /// larger one; other relations give 0.
    /// </summary>
    uint ApplyPriorityConfigCollect(ICell cell, ICell collectCell, Config.PBKiteTargetConfig config)
    {
      uint distance = DistanceBetweenCells(cell, collectCell);
      switch (config.relation)
      {
        case Config.EKiteTargetRelation.KR_Equal:
        {
          if (distance == config.distance)
          {
            return config.priority;
          }
          break;
        }
        case Config.EKiteTargetRelation.KR_Greater:
        {
          if (distance > config.distance)
          {
            return config.priority;
          }
          break;
        }
      }
      return 0;
    }

    /// <summary>
    /// Same test as ApplyPriorityConfigCollect, but measured from the kite's position.
    /// </summary>
    uint ApplyPriorityDistance(ICell cell, Position pos, Config.PBKiteTargetConfig config)
    {
      uint distance = DistanceBetweenCells(cell.Pos, pos);
      switch (config.relation)
      {
        case Config.EKiteTargetRelation.KR_Equal:
        {
          if (distance == config.distance)
          {
            return config.priority;
          }
          break;
        }
        case Config.EKiteTargetRelation.KR_Greater:
        {
          if (distance > config.distance)
          {
            return config.priority;
          }
          break;
        }
      }
      return 0;
    }

    uint ApplyPriorityHeropower(ICell cell, ICell collectCell, Config.PBKiteTargetConfig config)
    {
      return config.priority;
    }

    /// <summary>
    /// Manhattan distance: cells at (1, 2) and (4, 0) are 3 + 2 = 5 apart.
    /// </summary>
    uint DistanceBetweenCells(ICell cell0, ICell cell1)
    {
      return (uint)(Mathf.Abs(cell0.Pos.X - cell1.Pos.X) +
                Mathf.Abs(cell0.Pos.Y - cell1.Pos.Y));
    }

    uint DistanceBetweenCells(Position pos0, Position pos1)
    {
      return (uint)(Mathf.Abs(pos0.X - pos1.X) +
                    Mathf.Abs(pos0.Y - pos1.Y));
    }

    /// <summary>
    /// Compared with normal candidates' base priorities when choosing between the two sources.
    /// </summary>
    uint _basePriorityOfCollect;

    /// <summary>
    /// Per-call scratch arrays keyed by a cell's index in the cells argument.
    /// </summary>
    bool[] selected;
    uint[] priorities;
    int[] cellIdxes;

    private enum ChooseCellType
    {
      None,
      NormalGoal,
      Collect,
    }

    /// <summary>
    /// BasePriority comes from the goal and AddPriority from the cell rules; ordering uses their
    /// sum.
    /// </summary>
    struct CellWeight
    {
      public ICell Cell;
      public uint BasePriority;
      public uint AddPriority;
    }

    struct ChipIdWeight
    {
      public Config.PBChip Chip;
      public uint BasePriority;
    }

    /// <summary>
    /// Candidates on the route from one collection chip, all with that goal's base priority.
    /// </summary>
    class CollectCellList
    {
      public ICell SrcCollectCell;
      public List<CellWeight> Cells = new List<CellWeight>();
    }
  }
}
