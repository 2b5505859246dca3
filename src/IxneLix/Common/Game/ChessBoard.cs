using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using int2 = MatchGame.MatchEditor.int2;

namespace IxneLix.Common.Game
{
	/// <summary>
	/// Board model bound to its PBChessBoard record. Each Cell it creates is handed this board as
	/// its ICellContainer, and most board-wide queries go through GetCell, which by default only
	/// sees cells inside ActiveRect.
	/// </summary>
	public class ChessBoard : LevelListenerBindPBData<PBChessBoard>, ICellContainer
	{
		/// <summary>
		/// birthPointSetting is kept for InitializeCell and FillEmptyBlock. TapOnBonus starts true,
		/// so tapping an already selected non-rainbow bonus a second time sets SelectedPos2 to the
		/// same cell. UseOnlyEnableInputCell starts false, so every cell accepts selection until a
		/// caller turns the filter on.
		/// </summary>
		public ChessBoard(PBChessBoard data, BirthPointSetting birthPointSetting) : base(data)
		{
            this.birthPointSetting = birthPointSetting;
            this.TapOnBonus = true;
            this.UseOnlyEnableInputCell = false;
        }
		/// <summary>
		/// Per bonus type value written by AddEnhance and read by GetEnhance. Dictionary.Add throws
		/// on a duplicate key, so each type can be given a value only once.
		/// </summary>
		private Dictionary<EBonusType, int> dictEnhance = new Dictionary<EBonusType, int>();
		/// <summary>
		/// Cells that flying kites are currently aimed at. While this set is non-empty,
		/// IsChessboardStable reports false.
		/// </summary>
		private HashSet<Cell> _kiteFlyTargetCells = new HashSet<Cell>();
		private LinkedList<Cell> _kiteSelectedCells = new LinkedList<Cell>();
		/// <summary>
		/// True while at least one kite target is registered.
		/// </summary>
		public bool HasFlyTargetCells
		{
			get => _kiteFlyTargetCells.Count > 0;
		}
		/// <summary>
		/// A cell that is already in the set is left as it is, so repeated adds need only one
		/// remove.
		/// </summary>
		public void AddKiteFlyTargetCell(Cell cell)
		{
			if (!this._kiteFlyTargetCells.Contains(cell))
			{
				this._kiteFlyTargetCells.Add(cell);
			}
		}
		public void RemoveKiteFlyTargetCell(Cell cell)
		{
			_kiteFlyTargetCells.Remove(cell);
		}
		#region Booster
		/// <summary>
		/// Read-only access to the kite selection list; callers add and remove the cells
		/// themselves.
		/// </summary>
		public LinkedList<Cell> KiteSelectedCells => _kiteSelectedCells;
		#endregion
		/// <summary>
		/// Counts how many bonuses SettlementGenerateBonus() has created. It indexes
		/// SettlementStepScores, and once past the end of that table it keeps using the last entry.
		/// </summary>
		private int _settlementStepTimes;
		/// <summary>
		/// Fires the bonus chip in the cell at pos, looking only inside the active rect. Nothing
		/// happens when there is no cell there or when the cell's first destroyable chip is not a
		/// bonus. The chip is taken out of the cell and the cell is put into Wait before the
		/// trigger starts, so the bonus no longer occupies the cell while it runs.
		/// </summary>
		public void TriggerBonus(Position pos, BonusTriggerList triggerList = null)
		{
			Cell cell = GetCell(pos, true);
			if (null == cell)
			{
				return;
			}
			ICellChip bonus = cell.FirstDestroyableChip;
			if (null == bonus || bonus.Data.bonus_type == EBonusType.Bonus_None)
			{
				return;
			}
			cell.RemoveChip(bonus);
			cell.EnterState(eCellState.Wait);

			// When the call continues a chain (the list already records a trigger type), the
			// list's flags are reset before reuse: no big bomb explosion, falling and swap
			// unlocked, cell and chip destroy protection on, and the one-time protection bypass
			// cleared.
			if (null != triggerList && triggerList.LastTriggerType != eBonusTriggerType.None)
			{
				triggerList.IsBombBigExplode = false;
				triggerList.UnLockFalling = true;
				triggerList.UnLockSwap = true;
				triggerList.UseCellDestroyProtect = true;
				triggerList.UseChipDestroyProtect = true;
				triggerList.IngoreDestroyProtectOnce = false;
			}
			BonusTriggerController.Inst.StartBonus(pos, bonus, null,triggerList);
		}
		/// <summary>
		/// Starts the effect of a swap that involves at least one bonus. Both chips are read from
		/// the color chip group of each cell, and the swap event is raised before any chip is
		/// removed, so listeners still see both chips in place.
		/// </summary>
		public void TriggerBonus(eSwapType swapType, Position pos1, Position pos2, BonusTriggerList triggerList = null)
		{
			Cell cell1 = GetCell(pos1, true);
			Cell cell2 = GetCell(pos2, true);
			ICellChip bonus1 = cell1.GetChip(Match3Config.ColorChipGroupIndex);
			ICellChip bonus2 = cell2.GetChip(Match3Config.ColorChipGroupIndex);
			BonusLogicDelegate.Inst.RaiseBonusSwap(swapType, pos1, pos2);

			switch (swapType)
			{
				// A bonus swapped with a plain chip. cell1 is checked first: if it holds a bonus,
				// that bonus fires and bonus2 is passed as its partner, and cell2 is never fired.
				// Only when cell1 has no bonus does cell2's bonus fire, with bonus1 as partner.
				case eSwapType.Rainbow_Normal:
				case eSwapType.Bomb_Normal:
				case eSwapType.HRocket_Normal:
				case eSwapType.VRocket_Normal:
				case eSwapType.Kite_Normal:
					{
						if (null != bonus1 && bonus1.Data.bonus_type != EBonusType.Bonus_None)
						{
							cell1.RemoveChip(bonus1);
							cell1.EnterState(eCellState.Wait);
							BonusTriggerController.Inst.StartBonus(cell1.Pos, bonus1, bonus2);
						}
						else if (null != bonus2 && bonus2.Data.bonus_type != EBonusType.Bonus_None)
						{
							cell2.RemoveChip(bonus2);
							cell2.EnterState(eCellState.Wait);
							BonusTriggerController.Inst.StartBonus(cell2.Pos, bonus2, bonus1);
						}
						break;
					}

				// Two bonuses that combine without a rainbow, or two rainbows. Both chips leave
				// their cells and the combination is started at cell2's position with bonus2
				// listed first. Nothing happens if either cell is destroy-protected or either chip
				// is missing.
				case eSwapType.Rainbow_Rainbow:
				case eSwapType.Bomb_Bomb:
				case eSwapType.Bomb_HRocket:
				case eSwapType.Bomb_VRocket:
				case eSwapType.Bomb_Kite:
				case eSwapType.HRocket_HRocket:
				case eSwapType.HRocket_VRocket:
				case eSwapType.HRocket_Kite:
				case eSwapType.VRocket_VRocket:
				case eSwapType.VRocket_Kite:
				case eSwapType.Kite_Kite:
					{
						if (!cell1.HasFlag(eCellFlag.DestroyProtect) && !cell2.HasFlag(eCellFlag.DestroyProtect) && null != bonus1 && null != bonus2)
						{
							cell1.RemoveChip(bonus1);
							cell1.EnterState(eCellState.Wait);
							cell2.RemoveChip(bonus2);
							cell2.EnterState(eCellState.Wait);
							BonusCombineController.Inst.StartCombine(cell2.Pos, bonus2, bonus1, cell2, cell1);
						}
						break;
					}

				// A rainbow paired with another bonus. Only the rainbow's chip is removed from its
				// cell; the partner stays where it is and is passed as the trigger chip, while the
				// combination is centred on the rainbow cell, whichever of the two cells that is.
				case eSwapType.Rainbow_Bomb:
				case eSwapType.Rainbow_HRocket:
				case eSwapType.Rainbow_VRocket:
				case eSwapType.Rainbow_Kite:
					{
						if (!cell1.HasFlag(eCellFlag.DestroyProtect) && !cell2.HasFlag(eCellFlag.DestroyProtect) && null != bonus1 && null != bonus2)
						{
							ICellChip newChip = null;
							ICellChip triggerChip = null;
							ICell rainbowCell = null;
							ICell swapCell = null;

							if (bonus1.Data.bonus_type == EBonusType.Bonus_Rainbow)
							{
								triggerChip = bonus2;
								newChip = bonus1;
								rainbowCell = cell1;
								swapCell = cell2;
							}
							else
							{
								triggerChip = bonus1;
								newChip = bonus2;
								rainbowCell = cell2;
								swapCell = cell1;
							}
							rainbowCell.RemoveChip(newChip);
							rainbowCell.EnterState(eCellState.Wait);
							BonusCombineController.Inst.StartCombine(rainbowCell.Pos, newChip, triggerChip, rainbowCell, swapCell);
						}
						break;
					}
			}
		}
		/// <summary>
		/// Reports whether any runtime cell holds a bonus that can be set off by a swap. A
		/// non-rainbow bonus counts as soon as its cell has swap chips. A rainbow also needs an up,
		/// down, left or right neighbour inside the active rect holding a color chip, since it has
		/// nothing to act on otherwise.
		/// </summary>
		public bool CheckHasTriggerBonus()
		{
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				EBonusType bonusType = cell.GetChipBonusType();
				if (bonusType != EBonusType.Bonus_None)
				{
					if (!cell.HasSwapChips)
					{
						continue;
					}
					if (bonusType == EBonusType.Bonus_Rainbow)
					{
						//Rainbow
						Cell leftCell = GetCell(cell.Pos.Left, true);
						if (leftCell != null && leftCell.HasChipType(EChipType.CT_Color))
						{
							return true;
						}
						Cell rightCell = GetCell(cell.Pos.Right, true);
						if (rightCell != null && rightCell.HasChipType(EChipType.CT_Color))
						{
							return true;
						}
						Cell upCell = GetCell(cell.Pos.Up, true);
						if (upCell != null && upCell.HasChipType(EChipType.CT_Color))
						{
							return true;
						}
						Cell downCell = GetCell(cell.Pos.Down, true);
						if (downCell != null && downCell.HasChipType(EChipType.CT_Color))
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Same test limited to rect (max edges exclusive). Cells are fetched without the
		/// active-rect check, so a rect reaching outside ActiveRect is still scanned, but
		/// neighbours of a rainbow are still looked up inside the active rect only, and neighbours
		/// flagged BlockSwap do not count here.
		/// </summary>
		public bool CheckHasTriggerBonus(RectInt rect)
		{
			for (int x = rect.xMin; x < rect.xMax; x++)
				for (int y = rect.yMin; y < rect.yMax; y++)
				{
					Cell cell = GetCell(x, y, false);
					if (null == cell)
					{
						continue;
					}
					EBonusType bonusType = cell.GetChipBonusType();
					if (bonusType != EBonusType.Bonus_None)
					{
						if (!cell.HasSwapChips)
						{
							continue;
						}
						if (bonusType == EBonusType.Bonus_Rainbow)
						{
							//Rainbow
							Cell leftCell = GetCell(cell.Pos.Left, true);
							if (null != leftCell && !leftCell.HasFlag(eCellFlag.BlockSwap) && leftCell.HasChipType(EChipType.CT_Color))
							{
								return true;
							}
							Cell rightCell = GetCell(cell.Pos.Right, true);
							if (null != rightCell && !rightCell.HasFlag(eCellFlag.BlockSwap) && rightCell.HasChipType(EChipType.CT_Color))
							{
								return true;
							}
							Cell upCell = GetCell(cell.Pos.Up, true);
							if (null != upCell && !upCell.HasFlag(eCellFlag.BlockSwap) && upCell.HasChipType(EChipType.CT_Color))
							{
								return true;
							}
							Cell downCell = GetCell(cell.Pos.Down, true);
							if (null != downCell && !downCell.HasFlag(eCellFlag.BlockSwap) && downCell.HasChipType(EChipType.CT_Color))
							{
								return true;
							}
						}
						else
						{
							return true;
						}
					}
				}

			return false;
		}
		/// <summary>
		/// True as soon as any runtime cell holds a chip whose bonus type is not Bonus_None,
		/// whether or not it could be swapped.
		/// </summary>
		public bool HasBonusInChessBoard()
		{
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				EBonusType bonusType = cell.GetChipBonusType();
				if (bonusType != EBonusType.Bonus_None)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Fires every bonus found in the runtime cells, in array order. No trigger list is passed,
		/// so the chain flag reset in TriggerBonus does not apply to these.
		/// </summary>
		public void TriggerAllBonusInChessBoard()
		{
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				EBonusType bonusType = cell.GetChipBonusType();
				if (bonusType != EBonusType.Bonus_None)
				{
					TriggerBonus(cell.Pos);
				}
			}
		}
		/// <summary>
		/// Turns one given cell into a random bonus during settlement. NextInt(4) picks uniformly
		/// among kite (0), horizontal rocket (1), vertical rocket (2) and bomb (3). The color chip,
		/// if any, is destroyed with Settlement type before the bonus is spawned at grade 0 with
		/// the StepToBonus spawn type. Returns the chosen chip data, which is null only if the
		/// lookup yields null.
		/// </summary>
		public PBChip SettlementGenerateBonus(Cell cell)
		{
			LuaFramework.Util.PlayEffSound("move_left_reduce_in_the_level");
			ICellChip oldChip = cell.GetChip(EChipType.CT_Color);
			PBChip newBonus = null;
			switch (LevelController.Inst.Random.NextInt(4))
			{
				case 0:
					newBonus = LevelController.GetChipData(EBonusType.Bonus_Kite);
					break;
				case 1:
					newBonus = LevelController.GetChipData(EBonusType.Bonus_HRocket);
					break;
				case 2:
					newBonus = LevelController.GetChipData(EBonusType.Bonus_VRocket);
					break;
				case 3:
					newBonus = LevelController.GetChipData(EBonusType.Bonus_Bomb);
					break;
			}

			if (null != oldChip)
			{
				oldChip.Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.Settlement });
			}
			if (null != newBonus)
			{
				cell.SpawnChip(newBonus, 0, eSpawnType.StepToBonus);
			}
			return newBonus;
		}
		/// <summary>
		/// Converts one random runtime cell into a bonus and adds settlement score; returns false
		/// when no cell qualifies. The scan starts at a random index and wraps, e.g. with 10 cells
		/// and start 7 it visits 7, 8, 9, 0 … 6, so every cell is tried once.
		/// </summary>
		public bool SettlementGenerateBonus()
		{
			uint startPos = LevelController.Inst.Random.NextInt((uint)_runtimeCells.Length);
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[(i + startPos) % _runtimeCells.Length];
				// Qualifies only when the cell holds a color chip and its chip list has a single
				// node, so any cell with a second chip, such as a cover or layer, is skipped.
				if (cell.HasChipType(EChipType.CT_Color) && cell.FirstChipNode.Next == null)
				{
					ICellChip oldChip = cell.GetChip(EChipType.CT_Color);
					PBChip newBonus = null;
					switch (LevelController.Inst.Random.NextInt(4))
					{
						case 0:
							newBonus = LevelController.GetChipData(EBonusType.Bonus_Kite);
							break;
						case 1:
							newBonus = LevelController.GetChipData(EBonusType.Bonus_HRocket);
							break;
						case 2:
							newBonus = LevelController.GetChipData(EBonusType.Bonus_VRocket);
							break;
						case 3:
							newBonus = LevelController.GetChipData(EBonusType.Bonus_Bomb);
							break;
					}
					if (null != oldChip)
					{
						oldChip.Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.Settlement });
						// After the color chip is destroyed, every other chip in the cell for
						// which IsMutex returns false against the color chip's group index is
						// destroyed too.
						cell.ForeachChip((chip) => 
						{
							if (!MatchGame.MatchEditor.UtilLayer.GetInstance().IsMutex(oldChip.Data.group_index, chip.Data.group_index))
							{
								chip.Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.Settlement });
							}
						});
					}
					if (null != newBonus)
						cell.SpawnChip(newBonus, 0, eSpawnType.TurnIntoBonus);
					// Score follows the settlement step table and is clamped to its last entry,
					// e.g. with a 3-entry table the fourth and later conversions all get entry 2.
					int score;
					if (_settlementStepTimes < Match3Config.SettlementStepScores.Length)
					{
						score = Match3Config.SettlementStepScores[_settlementStepTimes];
					}
					else
					{
						score = Match3Config.SettlementStepScores[Match3Config.SettlementStepScores.Length - 1];
					}
					LevelController.Inst.Level.LevelGoal.AddScore(cell.Pos, score);
					_settlementStepTimes++;
					return true;
				}

			}
			return false;
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if this type already has a value.
		/// </summary>
		public void AddEnhance(EBonusType type, int num)
		{
			dictEnhance.Add(type, num);
		}

		/// <summary>
		/// Resolves the chip id to its data and records the value under that chip's bonus type; ids
		/// with no chip data are ignored without error.
		/// </summary>
		public void AddEnhance(int chipId, int num)
		{
			var pChip = LevelController.GetChipData((uint)chipId);
			if (pChip != null)
			{
				AddEnhance(pChip.bonus_type, num);
			}
		}

		/// <summary>
		/// Types that were never added read as 0, because TryGetValue leaves num at its default
		/// when the key is missing.
		/// </summary>
		public int GetEnhance(EBonusType type)
		{
			int num = 0;
			dictEnhance.TryGetValue(type, out num);
			return num;
		}

		// 获取合法的格子
		public List<Cell> GetFrontBoosterVaildCells(int num, bool inLevel = false)
		{
			// Picks up to num distinct cells for front boosters, each pick starting a wrapped scan
			// at a fresh random index. Cells flagged NoBoosters are skipped. A cell qualifies if
			// it is in Wait state, or if its only destroyable chip is a color chip and either
			// inLevel is set or the cell has no HaveInitFixedChip flag. A pass that finds nothing
			// still uses up one of num, so the list can be shorter than num.
			int count = _runtimeCells.Length;
			List<Cell> resultCells = new List<Cell>();
			for (; num>0;num--)
			{
				uint startPos = LevelController.Inst.Random.NextInt((uint)count);

				for (int i = 0; i < count; ++i)
				{
					Cell cell = _runtimeCells[(i + startPos) % count];
					if (resultCells.Contains(cell)) continue;
					if (cell.HasFlag(eCellFlag.NoBoosters)) continue;

					// Cells in Wait state are accepted without looking at their chips.
					if (cell.State == eCellState.Wait && !resultCells.Contains(cell))
					{
						resultCells.Add(cell);
						break;
					}
					if (cell.HasDestroyableChips && cell.FirstDestroyableChip.ChipType == EChipType.CT_Color && cell.FirstDestroyableChipNode.Next == null)
					{
						if (inLevel || !cell.HasFlag(eCellFlag.HaveInitFixedChip))
						{
							if (!resultCells.Contains(cell))
							{
								resultCells.Add(cell);
								break;
							}
						}
					}
				}
			}
			return resultCells;
			
		}

		/// <summary>
		/// The three extra steps are added only after UseFrontBoosterFrame frames, but the booster
		/// event is raised right away with no cells attached.
		/// </summary>
		private void UseFrontAdd3Steps()
		{
			FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
			{
				LevelController.Inst.Level.LevelGoal.AddSteps(3);
			}, Match3Config.UseFrontBoosterFrame);
			CellLogicDelegate.Inst.RaiseCellUseBooster(eBoosterType.Front_Add3Steps, null, null, true);

		}
		/// <summary>
		/// Needs two cells from GetFrontBoosterVaildCells; with fewer, nothing is scheduled and
		/// false is returned. The cells are chosen now, but their contents are replaced only after
		/// the booster delay. The first cell gets a horizontal rocket when NextInt(2) returns 1 and
		/// a vertical one otherwise; the second gets a bomb. The booster event is raised
		/// immediately with both cells.
		/// </summary>
		private bool UseFrontRocketBomb()
		{
			List<Cell> cells = GetFrontBoosterVaildCells(2);
			if (cells.Count < 2)
			{
				return false;
			}

			FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
			{
				if (cells[0].HasDestroyableChips)
				{
					cells[0].Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.DestroyByFrontBooster, SelfBindDestroy = false });
				}
				if (LevelController.Inst.Random.NextInt(2) == 1)
				{
					cells[0].SpawnChip(LevelController.GetChipData(EBonusType.Bonus_HRocket));
				}
				else
				{
					cells[0].SpawnChip(LevelController.GetChipData(EBonusType.Bonus_VRocket));
				}

				if (cells[1].HasDestroyableChips)
				{
					cells[1].Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.DestroyByFrontBooster, SelfBindDestroy = false });
				}
				cells[1].SpawnChip(LevelController.GetChipData(EBonusType.Bonus_Bomb));

			}, Match3Config.UseFrontBoosterFrame);
			CellLogicDelegate.Inst.RaiseCellUseBooster(eBoosterType.Front_RocketBomb, cells[0], cells[1], true);

			return true;
		}
		/// <summary>
		/// Same pattern with one cell: after the booster delay, any destroyable chips in it are
		/// destroyed and a rainbow is spawned; returns false without scheduling anything when no
		/// cell qualifies.
		/// </summary>
		private bool UseFrontRainbow()
		{
			List<Cell> cells = GetFrontBoosterVaildCells(1);
			if (cells.Count < 1)
			{
				return false;
			}

			FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
			{
				if (cells[0].HasDestroyableChips)
				{
					cells[0].Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.DestroyByFrontBooster, SelfBindDestroy = false });
				}
				cells[0].SpawnChip(LevelController.GetChipData(EBonusType.Bonus_Rainbow));
			}, Match3Config.UseFrontBoosterFrame);

			CellLogicDelegate.Inst.RaiseCellUseBooster(eBoosterType.Front_Rainbow, cells[0], null, true);

			return true;
		}

		/// <summary>
		/// Applies the boosters in list order and returns true if at least one took effect.
		/// Add3Steps always counts as applied; the rocket-bomb and rainbow boosters count only when
		/// they found cells. Any other booster type is ignored.
		/// </summary>
		public bool UseFrontBoosters(List<eBoosterType> frontBoosters)
		{
			bool result = false;
			for(int i = 0; i < frontBoosters.Count; i++)
			{
				switch(frontBoosters[i])
				{
					case eBoosterType.Front_Add3Steps:
						{
							UseFrontAdd3Steps();
							result = true;
							break;
						}
					case eBoosterType.Front_RocketBomb:
						{
							if (UseFrontRocketBomb())
							{
								result = true;
							}
							break;
						}
					case eBoosterType.Front_Rainbow:
						{
							if (UseFrontRainbow())
							{
								result = true;
							}
							break;
						}
				}
			}
			return result;
		}



		/// <summary>
		/// Full grid indexed [x, y], sized width by height from the level data; a slot is null
		/// where the level defines no cell.
		/// </summary>
		private Cell[,] _cells;
		/// <summary>
		/// Every created cell, in level-data order, whether or not it lies in the active rect.
		/// </summary>
		private Cell[] _totalUnNullCells;
		/// <summary>
		/// Cells inside ActiveRect, rebuilt each time ActiveRect is assigned; most board scans
		/// iterate this array.
		/// </summary>
		private Cell[] _runtimeCells;
		private RectInt activeRect;

		public Cell[] Cells
		{
			get { return _runtimeCells; }
		}
		public Cell[] TotalCells
		{
			get { return _totalUnNullCells; }
		}

        public FoamSet FoamSet { get; set; }
        public PipesSet PipesSet { get; set; }
        public AreaSet AreaSet { get; set; }

        /// <summary>
        /// Setting the rect rebuilds _runtimeCells from its positions. The field is stored first
        /// because GetCell, called inside the loop, checks bounds against ActiveRect, which must
        /// already return the new value. Positions with no cell are left out.
        /// </summary>
        public RectInt ActiveRect
		{
			get => this.activeRect;
			set
			{
				this.activeRect = value;

				List<Cell> activeCells = new List<Cell>();
				foreach (Vector2Int pos in activeRect.allPositionsWithin)
				{
					Cell cell = GetCell(pos.x, pos.y);
					if (cell == null) continue;
					activeCells.Add(cell);
				}
				_runtimeCells = activeCells.ToArray();
			}
		}

		/// <summary>
		/// Bounds are half-open: xMin and yMin are inside, xMax and yMax are not.
		/// </summary>
		public bool IsInActiveRect(Position pos)
		{
			if (pos.X < ActiveRect.xMin || pos.X >= ActiveRect.xMax ||
				pos.Y < ActiveRect.yMin || pos.Y >= ActiveRect.yMax)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shortcut for the x, y overload; by default only cells inside the active rect are
		/// returned.
		/// </summary>
		public Cell GetCell(Position pos, bool inActiveRect = true)
		{
			return GetCell(pos.X, pos.Y, inActiveRect);
		}

		/// <summary>
		/// Returns null when the point is outside the active rect (only if inActiveRect is set) or
		/// outside the grid, and otherwise the stored slot, which may itself be null. For example,
		/// with ActiveRect starting at y = 2, a request for y = 1 returns null by default even if a
		/// cell exists there, but returns that cell with inActiveRect false.
		/// </summary>
		public Cell GetCell(int x, int y, bool inActiveRect = true)
		{
			if (inActiveRect)
			{
				if (x < ActiveRect.xMin || x >= ActiveRect.xMax ||
					y < ActiveRect.yMin || y >= ActiveRect.yMax)
				{
					return null;
				}
			}
			if (x < 0 || x >= (_cells.GetLength(0)) ||
				y < 0 || y >= (_cells.GetLength(1)))
			{
				return null;
			}
			return _cells[x, y];
		}

		/// <summary>
		/// Counts chips of the given type across every chip in each runtime cell, not just the top
		/// one.
		/// </summary>
		public uint GetChipCount(EChipType type)
		{
			uint count = 0;
			foreach (Cell cell in _runtimeCells)
			{
				cell.ForeachChip(x =>
				{
					if (x.ChipType == type) count++;
				});
			}
			return count;
		}

		/// <summary>
		/// Same count, matching on chip id instead of chip type.
		/// </summary>
		public uint GetChipCount(uint chipId)
		{
			uint count = 0;
			foreach (Cell cell in _runtimeCells)
			{
				cell.ForeachChip(x =>
				{
					if (x.ChipId == chipId) count++;
				});
			}
			return count;
		}

		/// <summary>
		/// Converts level-data coordinates to grid coordinates by subtracting the stored offsets,
		/// e.g. data x 5 with offset_x 2 gives grid x 3. PopAssignedKiteFlyTarget applies the
		/// reverse conversion.
		/// </summary>
		public Position RuntimePos(PBCellPos pos)
		{
			return new Position(pos.x - this.Data.offset_x, pos.y - this.Data.offset_y);
		}

		/// <summary>
		/// Build order matters: cells are created and set up, flow links are made, ActiveRect is
		/// set to the whole grid (filling _runtimeCells), chips and then path chips are set up, the
		/// match-count arrays are allocated, InitializeCell places the starting chips, and finally
		/// the input handlers are attached. The count arrays must exist before InitializeCell,
		/// because its birth-pattern fill calls CheckHasGlobalMatch, which writes to them.
		/// </summary>
		public override void Setup()
		{
			// Setup Cells
			_cells = new Cell[Data.width, Data.height];
			List<Cell> foundsCells = new List<Cell>();
			for (int i = 0; i < Data.cells.Count; ++i)
			{
				// Grid position is the data position minus the offsets; a position outside width
				// by height makes the array store throw IndexOutOfRangeException.
				Position pos = new Position(Data.cells[i].pos.x - Data.offset_x, Data.cells[i].pos.y - Data.offset_y);
				Cell cell = new Cell(Data.cells[i], this, pos);
				_cells[pos.X, pos.Y] = cell;
				cell.Setup();
				foundsCells.Add(cell);
			}
			_totalUnNullCells = foundsCells.ToArray();
			// Linking happens before ActiveRect is first set; it reads cells with the active-rect
			// check turned off, so it does not depend on the rect.
			InitializeCellRelationship();
			ActiveRect = new RectInt(0, 0, Data.width, Data.height);

			for (int i = 0; i < _totalUnNullCells.Length; ++i)
			{
				_totalUnNullCells[i].SetupChips();
			}

            // Path chips are set up in a separate pass, so when any ChipPathBase runs
            // SetupChipPath, every cell has already run SetupChips.
            for (int i = 0; i < _totalUnNullCells.Length; ++i)
            {
                LinkedListNode<ICellChip> node = _totalUnNullCells[i].FirstChipNode;
                while (null != node)
                {
                    if (node.Value is ChipPathBase)
                    {
                        (node.Value as ChipPathBase).SetupChipPath();
                    }

                    node = node.Next;
                }
            }


            _rightMatchCounts = new int[_cells.GetLength(0), _cells.GetLength(1)];
			_downMatchCounts = new int[_cells.GetLength(0), _cells.GetLength(1)];
			_markMatchCells = new bool[_cells.GetLength(0), _cells.GetLength(1)];

			InitializeCell();

			// The handlers receive raw screen positions from GeneralInput; onPress does the
			// raycast to find the cell.
			GeneralInput.Inst.onPress += this.onPress;
			GeneralInput.Inst.onDrag += this.onDrag;
			GeneralInput.Inst.onRelease += this.onRelease;
		}

		/// <summary>
		/// Levels without falling_init enable falling on all cells at once; with falling_init,
		/// ActiveOnTouch is left for another caller.
		/// </summary>
		public override void Start()
		{
			if (!this.Data.falling_init)
			{
				ActiveOnTouch();
			}
		}

		public override void Stop()
		{
			FSMManager.Inst.Stop();
		}

		public bool ProcessEndingFinished => _processEndingFinished;
		/// <summary>
		/// Clears the finished flag and registers a frame action. On each run, if any bonus
		/// remains, EndingTriggerBonus fires at most one; the ending counts as finished only when
		/// that call returns false and no runtime cell's first destroyable chip is a bonus. With no
		/// bonus on the board, it finishes on the first run.
		/// </summary>
		public void StartEndingProcess()
		{
			this._processEndingFinished = false;

			FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, () =>
			{
				if (HasBonusInChessBoard())
				{
					if (!EndingTriggerBonus() && !Array.Exists(_runtimeCells, c => c.FirstDestroyableChip != null && c.FirstDestroyableChip.ChipType == EChipType.CT_Bonus))
					{
						this._processEndingFinished = true;
					}
				}
				else
				{
					this._processEndingFinished = true;
				}
			}, -1);
		}
		/// <summary>
		/// Fires the next queued bonus once enough frames have passed, and returns whether the
		/// ending sequence is still busy. It refills the queue only when the queue is empty, so
		/// bonuses created during the sequence are picked up on a later refill.
		/// </summary>
		private bool EndingTriggerBonus()
		{
			if (_endingCells.Count<1)
			{
				// The rows are scanned from yMin upward, each row from right to left. Because
				// cells are popped from the end of the list, firing runs from the top row down,
				// left to right within a row. Cells that are destroy-protected, have no
				// destroyable chip, hold a non-bonus chip or are damage-protected are skipped.
				RectInt activeRect = ActiveRect;
				for (int y = ActiveRect.yMin; y < ActiveRect.yMax; ++y)
				{
					for(int x = ActiveRect.xMax - 1; x >= ActiveRect.xMin; --x)
					{
						Cell cell = GetCell(new Position(x, y), true);
						if (null == cell || cell.HasFlag(eCellFlag.DestroyProtect))
						{
							continue;
						}
						if (null == cell.FirstDestroyableChip)
						{
							continue;
						}
						if (cell.FirstDestroyableChip.ChipType != EChipType.CT_Bonus)
						{
							continue;
						}
						if (cell.FirstDestroyableChip.DamageProtectedFor(cell, null))
						{
							continue;
						}
						_endingCells.Add(cell);
					}
				}
			}
			if (_endingCells.Count < 1)
			{
				return false;
			}
			// The first call only records the current frame, so even the first bonus waits a full
			// interval. For example, with an interval of 10 and the last trigger at frame 100,
			// frames 100 to 109 return true without firing anything and frame 110 fires.
			int cur = FrameSchedule.Inst.FrameCount;
			if (_lastTriggerFrame == 0)
			{
				_lastTriggerFrame = FrameSchedule.Inst.FrameCount;
			}
			if (cur - _lastTriggerFrame < _triggerIntervalFrame)
			{
				return true;
			}
			// The game config is read on every firing; when it is missing, no gold is awarded but
			// the bonus still fires.
			var gameConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
			// Queued cells may have changed since they were collected, so entries no longer
			// holding a bonus are dropped until one is found. Only one bonus fires per call, and
			// true is returned even if the queue empties without firing.
			while (_endingCells.Count>0 )
			{
				Cell cell = _endingCells[_endingCells.Count - 1];
				_endingCells.RemoveAt(_endingCells.Count - 1);
				if (null == cell.FirstDestroyableChip)
				{
					continue;
				}
				if (cell.FirstDestroyableChip.ChipType != EChipType.CT_Bonus)
				{
					continue;
				}
				EBonusType bonusType = cell.FirstDestroyableChip.Data.bonus_type;
				if (null != gameConfig)
				{ 
					int addGold = 0;
					switch (bonusType)
					{
						case EBonusType.Bonus_Kite:
							addGold = (int)gameConfig.gold_kite_award;
							break;
						case EBonusType.Bonus_VRocket:
						case EBonusType.Bonus_HRocket:
							addGold = (int)gameConfig.gold_rocket_award;
							break;
						case EBonusType.Bonus_Bomb:
							addGold = (int)gameConfig.gold_bomb_award;
							break;
						case EBonusType.Bonus_Rainbow:
							addGold = (int)gameConfig.gold_rainbow_award;
							break;
					}
					LevelController.Inst.EndingAwardGold += addGold;
				}
				TriggerBonus(cell.Pos);
				_lastTriggerFrame = cur;
				break;
			}
			return true;
		}
		/// <summary>
		/// The first pass links each cell to its portal destination and to its straight,
		/// diagonal-left and diagonal-right successors, as GravityHelper allows for the two cells'
		/// gravities. The second pass walks straight chains from each birth point and flags the
		/// cells where a chain loops back or runs into another birth point.
		/// </summary>
		private void InitializeCellRelationship()
		{
			for (int i = 0; i < _totalUnNullCells.Length; ++i)
			{
				Cell cell = _totalUnNullCells[i];

				if (null != cell.Portal)
				{
					Cell destCell = this.GetCell(cell.Portal.DestPos, false);
					if (null != destCell)
					{
						cell.NextStraightPortalCell = destCell;
						destCell.PreStraightPortalCell = cell;
					}
				}

				Position nextPos;
				if (GravityHelper.GetStraightFlowNext(cell.Pos, cell.Gravity, out nextPos))
				{
					Cell nextCell = GetCell(nextPos, false);
					if (null != nextCell && GravityHelper.IsStraightFlowEnabled(cell.Gravity, nextCell.Gravity))
					{
						// A successor with the same gravity records this cell as its single
						// PreStraightCell (a later feeder overwrites an earlier one); a successor
						// with a different gravity collects feeders in PreCells instead.
						if (nextCell.Gravity == cell.Gravity)
						{
							nextCell.PreStraightCell = cell;
						}
						else
						{
							nextCell.PreCells.Add(cell);
						}
						cell.NextStraightCell = nextCell;
					}
				}

				Position leftPos;
				if (GravityHelper.GetDiagonalFlowNextLeft(cell.Pos, cell.Gravity, out leftPos))
				{
					Cell leftCell = GetCell(leftPos, false);
					if (null != leftCell && GravityHelper.IsDiagonalFlowNextLeftEnabled(cell.Gravity, leftCell.Gravity))
					{
						leftCell.PreDiagonalCells.Add(cell);
						cell.NextLeftCell = leftCell;
					}
				}

				Position rightPos;
				if (GravityHelper.GetDiagonalFlowNextRight(cell.Pos, cell.Gravity, out rightPos))
				{
					Cell rightCell = GetCell(rightPos, false);
					if (null != rightCell && GravityHelper.IsDiagonalFlowNextRightEnabled(cell.Gravity, rightCell.Gravity))
					{
						rightCell.PreDiagonalCells.Add(cell);
						cell.NextRightCell = rightCell;
					}
				}
			}
			// Each walk keeps its own visited set and follows a portal link in preference to the
			// straight link. It stops at a cell with no successor. A portal back into an already
			// visited cell flags the current cell CrossLine. Reaching another birth point stops
			// the walk and flags the current cell unless it is itself a birth point. Revisiting a
			// cell whose PreStraightCell is the current cell marks a loop and flags it too.
			for (int i = 0; i < BirthPoints.Count; ++i)
			{
				ICell curCell = BirthPoints[i].Cell;
				HashSet<ICell> processedCells = new HashSet<ICell>();
				processedCells.Add(curCell);
				while (null != curCell)
				{
					ICell portalCell = curCell.NextStraightPortalCell;
					if (null != portalCell)
					{
						if (!processedCells.Contains(portalCell))
						{
							processedCells.Add(portalCell);
							curCell = portalCell;
						}
						else
						{
							curCell.SetFlag(eCellFlag.CrossLine);
							break;
						}
					}
					else
					{
						ICell nextCell = curCell.NextStraightCell;
						if (null != nextCell)
						{
							if (nextCell.IsBirthPoint)
							{
                                if (!curCell.IsBirthPoint)
                                {
                                    curCell.SetFlag(eCellFlag.CrossLine);
                                }
								break;
							}
							bool added = processedCells.Contains(nextCell);
							if (nextCell.PreStraightCell == curCell&& added)
							{
								curCell.SetFlag(eCellFlag.CrossLine);
								break;
							}
							if (!added)
							{
								processedCells.Add(nextCell);
							}
							curCell = nextCell;
						}
						else
						{
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Passes this board to BonusHelper together with the caller's arguments unchanged.
		/// </summary>
		public void EnterDestroyState(ICell destroyCell, eCellDestroyType dt, Position bonusPos, int protectFrame, BonusTriggerList triggerList, int wallMask = 0, bool isPreKiteFlyHit = false)
		{
			BonusHelper.EnterDestroyState(this, destroyCell, dt, bonusPos, protectFrame, triggerList, wallMask, isPreKiteFlyHit);
		}
		/// <summary>
		/// Side codes follow GetPipes: 0 up, 1 right, 2 down, 3 left. Orthogonal neighbours test
		/// only the one shared edge, read from the lower or left cell. Diagonal pairs combine two
		/// ORs with an AND; for cell2 up-right of cell1 the result is true only when both routes
		/// are cut: right-then-up (cell1 side 1 or cell2 side 2) and up-then-right (cell1 side 0 or
		/// cell2 side 3). A null cell, the same cell, or cells more than one step apart give false.
		/// </summary>
		public bool IsThereWallBetween(Cell cell1, Cell cell2)
		{
			if (null == cell1 || null == cell2)
			{
				return false;
			}
			int dx = cell2.Pos.X - cell1.Pos.X;
			int dy = cell2.Pos.Y - cell1.Pos.Y;
			if (dy == 0)
			{
				if (dx == 1)
				{
					return HasWall(cell1, 1);
				}
				else if (dx == -1)
				{
					return HasWall(cell2, 1);
				}
			}
			else if (dx == 0)
			{
				if (dy == 1)
				{
					return HasWall(cell1, 0);
				}
				else if (dy == -1)
				{
					return HasWall(cell2, 0);
				}
			}
			else if (dx == 1)
			{
				if (dy == 1)
				{
					bool hasCell1RightWall = HasWall(cell1, 1);
					bool hasCell2BottomWall = HasWall(cell2, 3);
					bool hasCell1TopWall = HasWall(cell1, 0);
					bool hasCell2LeftWall = HasWall(cell2, 2);
					return (hasCell1RightWall || hasCell2LeftWall) && (hasCell1TopWall || hasCell2BottomWall);
				}
				else if (dy == -1)
				{
					bool hasCell2BottomWall = HasWall(cell2, 3);
					bool hasCell1RightWall = HasWall(cell1, 1);
					bool hasCell1LeftWall = HasWall(cell1, 2);
					bool hasCell2TopWall = HasWall(cell2, 0);
					return (hasCell1RightWall || hasCell2TopWall) && (hasCell2BottomWall || hasCell1LeftWall);
				}
			}
			else if (dx == -1)
			{
				if (dy == 1)
				{
					bool hasCell1BottomWall = HasWall(cell1, 3);
					bool hasCell2RightWall = HasWall(cell2, 1);
					bool hasCell2LeftWall = HasWall(cell2, 2);
					bool hasCell1TopWall = HasWall(cell1, 0);
					return (hasCell2RightWall || hasCell1TopWall) && (hasCell1BottomWall || hasCell2LeftWall);
				}
				else if (dy == -1)
				{
					bool hasCell2RightWall = HasWall(cell2, 1);
					bool hasCell1BottomWall = HasWall(cell1, 3);
					bool hasCell2TopWall = HasWall(cell2, 0);
					bool hasCell1LeftWall = HasWall(cell1, 2);
					return (hasCell2RightWall || hasCell1LeftWall) && (hasCell2TopWall || hasCell1BottomWall);
				}
			}
			return false;
		}
		/// <summary>
		/// Both positions are looked up inside the active rect; either one outside it makes the
		/// answer false.
		/// </summary>
		public bool IsThereWallBetween(Position position1, Position position2)
		{
			return IsThereWallBetween(GetCell(position1), GetCell(position2));
		}

		/// <summary>
		/// A wall counts only when a pipe chip is found on that side and its grade is above zero.
		/// </summary>
		private bool HasWall(Cell cell, int side)
		{
			ChipPipes pipe = GetPipes(cell.Pos, side);
			if (null == pipe)
			{
				return false;
			}
			return pipe.Grade > 0;
		}

		/// <summary>
		/// Looks for the cell's own wall on that side first, then for the neighbour's wall on the
		/// facing side, (side + 2) % 4, e.g. side 1 (right) checks the right neighbour's side 3.
		/// Both lookups use the active rect, and a side outside 0 to 3 with no own wall returns
		/// null.
		/// </summary>
		public ChipPipes GetPipes(Position position, int side)
		{
			Cell cell = GetCell(position);
			if (null == cell)
			{
				return null;
			}
			ChipPipes pipe = cell.GetWall(side);
			if (null != pipe)
			{
				return pipe;
			}
			Cell oppositeCell = null;
			switch (side)
			{
				case 0:
					oppositeCell = GetCell(cell.Pos.Up);
					break;
				case 1:
					oppositeCell = GetCell(cell.Pos.Right);
					break;
				case 2:
					oppositeCell = GetCell(cell.Pos.Down);
					break;
				case 3:
					oppositeCell = GetCell(cell.Pos.Left);
					break;
			}
			if (null != oppositeCell)
			{
				int oppositeSide = (side + 2) % 4;
				pipe = oppositeCell.GetWall(oppositeSide);
			}
			return pipe;
		}
		/// <summary>
		/// Number of further cells to the right (+x) that continue a match from (x, y), so a count
		/// of 2 means a run of three starts here. Rebuilt by GetGlobalMatchList and partly by
		/// CheckHasGlobalMatch.
		/// </summary>
		private int[,] _rightMatchCounts;
		/// <summary>
		/// Same as the right counts, measured downward (toward lower y).
		/// </summary>
		private int[,] _downMatchCounts;
		/// <summary>
		/// Set when a cell is claimed by a match result in the current scan, so no two results
		/// share a cell; cleared at the start of each global scan.
		/// </summary>
		private bool[,] _markMatchCells;
		public int[,] RightMatchCounts => _rightMatchCounts;
		public int[,] DownMatchCounts => _downMatchCounts;
		/// <summary>
		/// Checks only the full grid bounds, never the active rect.
		/// </summary>
		public bool IsValidXY(int x, int y)
		{
			if (x < 0 || x >= _cells.GetLength(0) ||
				y < 0 || y >= _cells.GetLength(1))
			{
				return false;
			};
			return true;
		}
		/// <summary>
		/// The board is stable only when no kite is in flight, no bonus trigger or combine is
		/// running, pipes are stable, and every runtime cell is unlocked and either Filled, Init or
		/// unreachable. Locks are checked before state, so a locked cell makes the board unstable
		/// even when it is Filled.
		/// </summary>
		public bool IsChessboardStable()
		{
			if (HasFlyTargetCells)
			{
				return false;
			}

			if (BonusCombineController.Inst.HasTrigger || BonusTriggerController.Inst.HasTrigger)
			{
				return false;
			}

            if (null != this.PipesSet && !this.PipesSet.IsStable())
            {
                return false;
            }

            for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				if (cell.LockFalling || cell.LockSwap || cell.LockMatch)
				{
					return false;
				}
				if (cell.State == eCellState.Filled)
				{
					continue;
				}
				if (cell.IsUnReachable)
				{
					continue;
				}
				if (cell.State == eCellState.Init)
				{
					continue;
				}
				return false;
			}
			return true;

		}

		/// <summary>
		/// Upper bound on refill attempts in InitializeBirthPattern.
		/// </summary>
		private const int INITIALIZE_FILL_TRY_TIMES = 1000;

		/// <summary>
		/// Set once by ActiveOnTouch and never cleared here.
		/// </summary>
		private bool _actived = false;

		/// <summary>
		/// Minimum number of frames between two bonuses fired by the ending sequence.
		/// </summary>
		private int _triggerIntervalFrame = Match3Config.EndingTriggerBonusIntervalFrame;
		/// <summary>
		/// Queue of cells still to fire in the ending sequence; the last entry fires first.
		/// </summary>
		private List<Cell> _endingCells = new List<Cell>();
		/// <summary>
		/// Frame of the last ending trigger; 0 means no trigger has been timed yet.
		/// </summary>
		private int _lastTriggerFrame = 0;
		private bool _processEndingFinished = false;
		/// <summary>
		/// True if any of the given cells has already been claimed in this scan.
		/// </summary>
		private bool IsExistMatchInCellPoss(Position[] cellPoss)
		{
			for (int i = 0; i < cellPoss.Length; ++i)
			{
				if (_markMatchCells[cellPoss[i].X, cellPoss[i].Y])
				{
					return true;
				}
			}
			return false;
		}

		private bool IsExistMatchInCellPoss(int x, int y)
		{
			return _markMatchCells[x, y];
		}

		/// <summary>
		/// Claims all given cells so that lower-priority shapes cannot reuse them.
		/// </summary>
		private void SetMarkMatchInCellPoss(Position[] cellPoss)
		{
			for (int i = 0; i < cellPoss.Length; ++i)
			{
				_markMatchCells[cellPoss[i].X, cellPoss[i].Y] = true;
			}
		}

		/// <summary>
		/// The first pass fills the run counts, walking x from right to left and y upward, so the
		/// right neighbour's count (x + 1) and the lower neighbour's count (y - 1) are always
		/// computed before they are read. Cells that are missing, outside the active rect, or not
		/// in a matching state get zero. Marks are then cleared, and shapes are collected in
		/// priority order; each claims its cells before the next shape type is tried.
		/// </summary>
		private List<MatchResult> GetGlobalMatchList()
		{
			for (int x = _cells.GetLength(0) - 1; x >= 0; x--)
			{
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					Cell cell = _cells[x, y];
					if (null == cell || !IsInActiveRect(cell.Pos) || !IsGloalMatchState(cell))
					{
						_rightMatchCounts[x, y] = 0;
						_downMatchCounts[x, y] = 0;
						continue;
					}
					// Worked example for row y with colors A A A B at x = 0 to 3: x = 3 gives 0, x
					// = 2 gives 0 (A against B), x = 1 gives 0 + 1 = 1, and x = 0 gives 1 + 1 = 2,
					// meaning three in a row start at x = 0.
					if (IsGlobalMatch(cell, new Position(x + 1, y)))
					{
						_rightMatchCounts[x, y] = _rightMatchCounts[x + 1, y] + 1;
					}
					else
					{
						_rightMatchCounts[x, y] = 0;
					}
					// The lower neighbour at y - 1 was already computed in this column, because y
					// rises in the inner loop.
					if (IsGlobalMatch(cell, new Position(x, y - 1)))
					{
						_downMatchCounts[x, y] = _downMatchCounts[x, y - 1] + 1;
					}
					else
					{
						_downMatchCounts[x, y] = 0;
					}
				}
			}

			for (int x = 0; x < _cells.GetLength(0); x++)
			{
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					_markMatchCells[x, y] = false;
				}
			}

			List<MatchResult> matchResultList = new List<MatchResult>();

			// Generate Rainbow
			for (int x = 0; x < _cells.GetLength(0); x++)
			{
				// Scanning from the top down and left to right finds each long run at its top or
				// leftmost cell first, where the count covers the whole run; shorter tails of the
				// same run are already claimed when they are visited.
				for (int y = _cells.GetLength(1) - 1; y > -1; y--)
				{
					if (null == _cells[x, y] || !IsInActiveRect(_cells[x, y].Pos))
					{
						continue;
					}
					Position[] cellPoss = GetRainbowMatchPoss(x, y);
					if (null != cellPoss)
					{
						matchResultList.Add(new MatchResult { BonusType = EBonusType.Bonus_Rainbow, CellPoss = cellPoss });
					}
				}
			}
			// Generate Bomb
			for (int x = 0; x < _cells.GetLength(0); x++)
			{
				// The bomb, rocket, kite and normal scans use the same bounds and active-rect
				// filter, each running only after the previous shape type has claimed its cells.
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					if (null == _cells[x, y] || !IsInActiveRect(_cells[x, y].Pos))
					{
						continue;
					}
					Position bonusPos;
					Position[] cellPoss = GetBombMatchPoss(x, y, out bonusPos);
					if (null != cellPoss && cellPoss.Length > 0)
					{
						matchResultList.Add(new MatchResult { BonusType = EBonusType.Bonus_Bomb, CellPoss = cellPoss, GenerateBonusPos = bonusPos });
					}
				}
			}
			// Generate Rocket
			for (int x = 0; x < _cells.GetLength(0); x++)
			{
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					if (null == _cells[x, y] || !IsInActiveRect(_cells[x, y].Pos))
					{
						continue;
					}
					Position[] cellPoss = GetRocketMatchPoss(x, y);
					if (null != cellPoss)
					{
						// The direction comes from the first two cells: a shared X means a
						// vertical run of four, which yields a horizontal rocket, and a horizontal
						// run yields a vertical rocket.
						matchResultList.Add(new MatchResult { BonusType = cellPoss[0].X == cellPoss[1].X ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket, CellPoss = cellPoss });
					}
				}
			}
			// Generate Kite
			for (int x = 0; x < _cells.GetLength(0); x++)
			{
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					if (null == _cells[x, y] || !IsInActiveRect(_cells[x, y].Pos))
					{
						continue;
					}
					Position[] cellPoss = GetKiteMatchPoss(x, y);
					if (null != cellPoss)
					{
						matchResultList.Add(new MatchResult { BonusType = EBonusType.Bonus_Kite, CellPoss = cellPoss });
					}
				}
			}
			// Generate None Bonus
			for (int x = 0; x < _cells.GetLength(0); x++)
			{
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					if (null == _cells[x, y] || !IsInActiveRect(_cells[x, y].Pos))
					{
						continue;
					}
					Position[] cellPoss = GetNormalMatchPoss(x, y);
					if (null != cellPoss)
					{
						matchResultList.Add(new MatchResult { BonusType = EBonusType.Bonus_None, CellPoss = cellPoss });
					}
				}
			}
			return matchResultList;
		}

		/// <summary>
		/// Finds a straight run of at least five (count 4 or more), horizontal first and then
		/// vertical. The whole run is returned only if none of its cells is claimed; for example, a
		/// right count of 5 at (1, 4) returns x = 1 to 6 in row 4.
		/// </summary>
		private Position[] GetRainbowMatchPoss(int x, int y)
		{
			int rightMatchCount = _rightMatchCounts[x, y];
			if (rightMatchCount >= 4)
			{
				Position[] cellPoss = new Position[rightMatchCount + 1];
				for (int i = 0; i < rightMatchCount + 1; ++i)
				{
					cellPoss[i] = new Position(x + i, y);
				}
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			int downMatchCount = _downMatchCounts[x, y];
			if (downMatchCount >= 4)
			{
				Position[] cellPoss = new Position[downMatchCount + 1];
				for (int i = 0; i < downMatchCount + 1; ++i)
				{
					cellPoss[i] = new Position(x, y - i);
				}
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			return null;
		}

		/// <summary>
		/// Tries nine L and T shapes, each made of exactly five cells: a three-cell row and a
		/// three-cell column sharing one cell. Each arm needs a count of 2 or 3, so runs of five or
		/// more, which belong to rainbow, do not qualify. The first unclaimed shape wins, and
		/// bonusPos is the shared cell. When none fits, bonusPos is set to (x, y) and null is
		/// returned.
		/// </summary>
		private Position[] GetBombMatchPoss(int x, int y, out Position bonusPos)
		{
			// BombMatch1
			if (_rightMatchCounts[x, y] >= 2 && _rightMatchCounts[x, y] < 4 && _downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4)
			{
				// Shapes 1 to 4 are L corners: at (x, y) going down and right, at (x + 2, y) with
				// the column under the row's right end, at (x, y - 2) with the row ending there,
				// and at (x, y - 2) with the row starting there.
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x, y - 1), new Position(x, y - 2), new Position(x + 1, y), new Position(x + 2, y) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y);
					return cellPoss;
				}
			}
			// BombMatch2
			if (_rightMatchCounts[x, y] >= 2 && _rightMatchCounts[x, y] < 4 && _downMatchCounts[x + 2, y] >= 2 && _downMatchCounts[x + 2, y] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x + 1, y), new Position(x + 2, y), new Position(x + 2, y - 1), new Position(x + 2, y - 2) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x + 2, y);
					return cellPoss;
				}
			}
			// BombMatch3
			if (_downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4 && IsValidXY(x - 2, y - 2) && _rightMatchCounts[x - 2, y - 2] >= 2 && _rightMatchCounts[x - 2, y - 2] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x - 2, y - 2), new Position(x - 1, y - 2), new Position(x, y), new Position(x, y - 1), new Position(x, y - 2) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y - 2);
					return cellPoss;
				}
			}
			// BombMatch4
			if (_downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4 && _rightMatchCounts[x, y - 2] >= 2 && _rightMatchCounts[x, y - 2] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x, y - 1), new Position(x, y - 2), new Position(x + 1, y - 2), new Position(x + 2, y - 2) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y - 2);
					return cellPoss;
				}
			}
			// BombMatch5
			if (_rightMatchCounts[x, y] >= 2 && _rightMatchCounts[x, y] < 4 && _downMatchCounts[x + 1, y] >= 2 && _downMatchCounts[x + 1, y] < 4)
			{
				// Shapes 5 to 9 are T and cross forms, with the bonus on the crossing cell: a row
				// with its stem under the middle at (x + 1, y), a column with an arm to the left
				// or right from its middle (x, y - 1), a column sitting on the middle of a row at
				// (x, y - 2), and a full cross centred at (x, y - 1).
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x + 1, y), new Position(x + 1, y - 1), new Position(x + 1, y - 2), new Position(x + 2, y) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x + 1, y);
					return cellPoss;
				}
			}
			// BombMatch6
			if (_downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4 && IsValidXY(x - 2, y - 1) && _rightMatchCounts[x - 2, y - 1] >= 2 && _rightMatchCounts[x - 2, y - 1] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x - 2, y - 1), new Position(x - 1, y - 1), new Position(x, y), new Position(x, y - 1), new Position(x, y - 2) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y - 1);
					return cellPoss;
				}
			}
			// BombMatch7
			if (_downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4 && IsValidXY(x - 1, y - 2) && _rightMatchCounts[x - 1, y - 2] >= 2 && _rightMatchCounts[x - 1, y - 2] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x - 1, y - 2), new Position(x, y), new Position(x, y - 1), new Position(x, y - 2), new Position(x + 1, y - 2) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y - 2);
					return cellPoss;
				}
			}
			// BombMatch8
			if (_downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4 && _rightMatchCounts[x, y - 1] >= 2 && _rightMatchCounts[x, y - 1] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x, y - 1), new Position(x, y - 2), new Position(x + 1, y - 1), new Position(x + 2, y - 1) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y - 1);
					return cellPoss;
				}
			}
			// BombMatch9
			if (_downMatchCounts[x, y] >= 2 && _downMatchCounts[x, y] < 4 && IsValidXY(x - 1, y - 1) && _rightMatchCounts[x - 1, y - 1] >= 2 && _rightMatchCounts[x - 1, y - 1] < 4)
			{
				Position[] cellPoss = new Position[] { new Position(x - 1, y - 1), new Position(x, y), new Position(x, y - 1), new Position(x, y - 2), new Position(x + 1, y - 1) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					bonusPos = new Position(x, y - 1);
					return cellPoss;
				}
			}
			bonusPos = new Position(x, y);
			return null;
		}

		private Position[] GetRocketMatchPoss(int x, int y)
		{
			// RocketMatch1
			if (_rightMatchCounts[x, y] == 3)
			{
				// A run of exactly four cells (count 3), horizontal before vertical; longer runs
				// were already taken by rainbow.
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x + 1, y), new Position(x + 2, y), new Position(x + 3, y) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			// RocketMatch2
			if (_downMatchCounts[x, y] == 3)
			{
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x, y - 1), new Position(x, y - 2), new Position(x, y - 3) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			return null;
		}

		private Position[] GetKiteMatchPoss(int x, int y)
		{
			// KiteMatch1
			if (_rightMatchCounts[x, y] >= 1 && _rightMatchCounts[x, y] < 3 && _downMatchCounts[x, y] >= 1 && _downMatchCounts[x, y] < 3 && _rightMatchCounts[x, y - 1] >= 1 && _rightMatchCounts[x, y - 1] < 3)
			{
				// A 2 by 2 square with (x, y) as its upper-left cell. The square's cells must have
				// counts of 1 or 2, so they are not the start of a run long enough for rocket or
				// rainbow.
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x + 1, y), new Position(x, y - 1), new Position(x + 1, y - 1) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			return null;
		}

		private Position[] GetNormalMatchPoss(int x, int y)
		{
			// NormalMatch1
			if (_rightMatchCounts[x, y] == 2)
			{
				// Exactly three in a line, horizontal first; anything longer has already been
				// claimed by a higher-priority shape.
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x + 1, y), new Position(x + 2, y) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}

			}
			// NormalMatch2
			if (_downMatchCounts[x, y] == 2)
			{
				Position[] cellPoss = new Position[] { new Position(x, y), new Position(x, y - 1), new Position(x, y - 2) };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			return null;
		}

		/// <summary>
		/// For a rainbow run, looks for two extra matching cells branching off the run's third
		/// cell, perpendicular to the run, so a run with a side arm is cleared as one result.
		/// </summary>
		private Position[] GetRainbowMatchOptionCellPoss(MatchResult matchResult)
		{
			// Rainbow option 1
			if (matchResult.CellPoss[0].Y == matchResult.CellPoss[1].Y)
			{
				// For a horizontal run, it checks above first: a down count of 2 or more at (x, y
				// + 2) means (x, y + 2), (x, y + 1) and (x, y) match, so those two upper cells are
				// added. Otherwise it checks the two cells below.
				int x = matchResult.CellPoss[2].X;
				int y = matchResult.CellPoss[2].Y + 2;
				if (IsValidXY(x, y))
				{
					if (_downMatchCounts[x, y] >= 2)
					{
						Position[] cellPoss = new Position[] { new Position(x, y), new Position(x, y - 1) };
						if (!IsExistMatchInCellPoss(cellPoss))
						{
							SetMarkMatchInCellPoss(cellPoss);
							return cellPoss;
						}
					}
				}
				x = matchResult.CellPoss[2].X;
				y = matchResult.CellPoss[2].Y;
				if (_downMatchCounts[x, y] >= 2)
				{
					Position[] cellPoss = new Position[] { new Position(x, y - 1), new Position(x, y - 2) };
					if (!IsExistMatchInCellPoss(cellPoss))
					{
						SetMarkMatchInCellPoss(cellPoss);
						return cellPoss;
					}
				}
			}
			// Rainbow option 2
			else
			{
				// Rainbow option 2-1
				int x = matchResult.CellPoss[2].X;
				// For a vertical run, it checks to the right first (x + 1 and x + 2), then the two
				// cells to the left, starting at x - 2.
				int y = matchResult.CellPoss[2].Y;
				if (_rightMatchCounts[x, y] >= 2)
				{
					Position[] cellPoss = new Position[] { new Position(x + 1, y), new Position(x + 2, y) };
					if (!IsExistMatchInCellPoss(cellPoss))
					{
						SetMarkMatchInCellPoss(cellPoss);
						return cellPoss;
					}
				}
				// Rainbow option 2-2
				x = matchResult.CellPoss[2].X - 2;
				if (IsValidXY(x, y) && _rightMatchCounts[x, y] >= 2)
				{
					Position[] cellPoss = new Position[] { new Position(x, y), new Position(x + 1, y) };
					if (!IsExistMatchInCellPoss(cellPoss))
					{
						SetMarkMatchInCellPoss(cellPoss);
						return cellPoss;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Extends a bomb shape by at most one cell on each axis through the bonus cell. It first
		/// measures how far the shape's row and column reach, then adds a matching cell just past
		/// the left end (or else the right end) and just below (or else above). For example, bonus
		/// (2, 5) with cells (2, 4), (2, 3), (3, 5), (4, 5) reaches x 2 to 4 and y 3 to 5, so (1,
		/// 5) is added if it is unclaimed and continues the row.
		/// </summary>
		private Position[] GetBombMatchOptionCellPoss(MatchResult matchResult)
		{
			int minXCancelGeneratePos = matchResult.GenerateBonusPos.X;
			int maxXCancelGeneratePos = minXCancelGeneratePos;
			int minYCancelGeneratePos = matchResult.GenerateBonusPos.Y;
			int maxYCancelGeneratePos = minYCancelGeneratePos;
			for (int i = 1; i < matchResult.CellPoss.Length; ++i)
			{
				int x = matchResult.CellPoss[i].X;
				int y = matchResult.CellPoss[i].Y;
				if (x == matchResult.GenerateBonusPos.X)
				{
					if (y < minYCancelGeneratePos)
					{
						minYCancelGeneratePos = y;
					}
					else if (y > maxYCancelGeneratePos)
					{
						maxYCancelGeneratePos = y;
					}
				}
				else if (y == matchResult.GenerateBonusPos.Y)
				{
					if (x < minXCancelGeneratePos)
					{
						minXCancelGeneratePos = x;
					}
					else if (x > maxXCancelGeneratePos)
					{
						maxXCancelGeneratePos = x;
					}
				}
			}
			List<Position> cellPoss = new List<Position>();
			if (IsValidXY(minXCancelGeneratePos - 1, matchResult.GenerateBonusPos.Y) && !IsExistMatchInCellPoss(minXCancelGeneratePos - 1, matchResult.GenerateBonusPos.Y) && _rightMatchCounts[minXCancelGeneratePos - 1, matchResult.GenerateBonusPos.Y] > 0)
			{
				cellPoss.Add(new Position(minXCancelGeneratePos - 1, matchResult.GenerateBonusPos.Y));
			}
			else if (IsValidXY(maxXCancelGeneratePos + 1, matchResult.GenerateBonusPos.Y) && !IsExistMatchInCellPoss(maxXCancelGeneratePos + 1, matchResult.GenerateBonusPos.Y) && _rightMatchCounts[maxXCancelGeneratePos, matchResult.GenerateBonusPos.Y] > 0)
			{
				cellPoss.Add(new Position(maxXCancelGeneratePos + 1, matchResult.GenerateBonusPos.Y));
			}

			if (IsValidXY(matchResult.GenerateBonusPos.X, minYCancelGeneratePos - 1) && !IsExistMatchInCellPoss(matchResult.GenerateBonusPos.X, minYCancelGeneratePos - 1) && _downMatchCounts[matchResult.GenerateBonusPos.X, minYCancelGeneratePos] > 0)
			{
				cellPoss.Add(new Position(matchResult.GenerateBonusPos.X, minYCancelGeneratePos - 1));
			}
			else if (IsValidXY(matchResult.GenerateBonusPos.X, maxYCancelGeneratePos + 1) && !IsExistMatchInCellPoss(matchResult.GenerateBonusPos.X, maxYCancelGeneratePos + 1) && _downMatchCounts[matchResult.GenerateBonusPos.X, maxYCancelGeneratePos + 1] > 0)
			{
				cellPoss.Add(new Position(matchResult.GenerateBonusPos.X, maxYCancelGeneratePos + 1));
			}
			return cellPoss.ToArray();
		}

		/// <summary>
		/// Returns one neighbour of pos that matches it and is not yet claimed, trying left, up,
		/// right and down in that order. A neighbour matches when the run count pointing from it to
		/// pos, or from pos to it, is at least 1; the neighbour is claimed before it is returned.
		/// </summary>
		private Position[] GetAroundMatchOptionCell(Position pos)
		{
			if (IsValidXY(pos.X - 1, pos.Y) && _rightMatchCounts[pos.X - 1, pos.Y] >= 1)
			{
				Position[] cellPoss = new Position[] { pos.Left };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			if (IsValidXY(pos.X, pos.Y + 1) && _downMatchCounts[pos.X, pos.Y + 1] >= 1)
			{
				Position[] cellPoss = new Position[] { pos.Up };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			if (_rightMatchCounts[pos.X, pos.Y] >= 1)
			{
				Position[] cellPoss = new Position[] { pos.Right };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			if (_downMatchCounts[pos.X, pos.Y] >= 1)
			{
				Position[] cellPoss = new Position[] { pos.Down };
				if (!IsExistMatchInCellPoss(cellPoss))
				{
					SetMarkMatchInCellPoss(cellPoss);
					return cellPoss;
				}
			}
			return null;
		}

		/// <summary>
		/// Walks the square's cells in order and returns the first single extra neighbour found,
		/// giving a square with one tail cell.
		/// </summary>
		private Position[] GetKiteMatchOptionCellPoss(MatchResult matchResult)
		{
			for (int i = 0; i < matchResult.CellPoss.Length; ++i)
			{
				Position[] cellPoss = GetAroundMatchOptionCell(matchResult.CellPoss[i]);
				if (null != cellPoss)
				{
					return cellPoss;
				}
			}
			return null;
		}

		/// <summary>
		/// Only rainbow, bomb and kite results are extended; rockets and plain matches return null.
		/// </summary>
		private Position[] GetMatchOptionCellPoss(MatchResult matchResult)
		{
			switch (matchResult.BonusType)
			{
				case EBonusType.Bonus_Rainbow:
					{
						return GetRainbowMatchOptionCellPoss(matchResult);
					}
				case EBonusType.Bonus_Bomb:
					{
						return GetBombMatchOptionCellPoss(matchResult);
					}
				case EBonusType.Bonus_Kite:
					{
						return GetKiteMatchOptionCellPoss(matchResult);
					}
			}
			return null;
		}

		/// <summary>
		/// Runs the raw scan, then drops every result with a cell that is neither Filled nor Init,
		/// picks where each bonus appears, appends extra cells and downgrades results that have
		/// nowhere to place their bonus. The return value reports whether the raw scan found
		/// anything, so it can be true while the output list is empty.
		/// </summary>
		public bool GetGlobalMatchList(out List<MatchResult> matchResultList)
		{
			List<MatchResult> matchResults = GetGlobalMatchList();
			matchResultList = new List<MatchResult>();
			for (int i = 0; i < matchResults.Count; ++i)
			{
				MatchResult matchResult = matchResults[i];
				bool findUnstableCell = false;
				for (int j = 0; j < matchResult.CellPoss.Length; ++j)
				{
					Cell cell = GetCell(matchResult.CellPoss[j]);
					if (cell.State != eCellState.Filled && cell.State != eCellState.Init)
					{
						findUnstableCell = true;
						break;
					}
				}
				if (findUnstableCell)
				{
					continue;
				}

				bool validateMatch = true;

				switch (matchResult.BonusType)
				{
					case EBonusType.Bonus_Rainbow:
						//Rainbow
						if (matchResult.CellPoss.Length % 2 != 0)
						{
							Position pos = matchResult.CellPoss[matchResult.CellPoss.Length / 2];
							if(CouldBeBonusGeneratePos(pos))
							{
								matchResult.GenerateBonusPos = pos;
							}
							else if (RandomGeneratePosInArray(matchResult.CellPoss, out pos))
							{
								matchResult.GenerateBonusPos = pos;
							}
							else
							{
								validateMatch = false;
							}
						}
						else
						{
							// Even-length run: the two middle cells are candidates, e.g. indices 3
							// and 2 of 6. When both are valid a coin flip chooses, when one is
							// valid it is used, and otherwise a random valid cell of the run is
							// tried.
							Position pos;
							int midIndex = matchResult.CellPoss.Length / 2;
							bool midIsValid = CouldBeBonusGeneratePos(matchResult.CellPoss[midIndex]);
							bool forwardIsValid = CouldBeBonusGeneratePos(matchResult.CellPoss[midIndex - 1]);
							if (midIsValid && forwardIsValid)
							{
								matchResult.GenerateBonusPos = LevelController.Inst.Random.NextInt(2) == 1 ? matchResult.CellPoss[midIndex] : matchResult.CellPoss[midIndex - 1];
							}
							else if(midIsValid && !forwardIsValid)
							{
								matchResult.GenerateBonusPos = matchResult.CellPoss[midIndex];
							}
							else if (!midIsValid && forwardIsValid)
							{
								matchResult.GenerateBonusPos = matchResult.CellPoss[midIndex - 1];
							}
							else if (RandomGeneratePosInArray(matchResult.CellPoss, out pos))
							{
								matchResult.GenerateBonusPos = pos;
							}
							else
							{
								validateMatch = false;
							}
						}
						break;
					// The corner chosen by the shape is kept if it can hold the bonus. Because of
					// the short-circuit OR, the random pick runs, and overwrites GenerateBonusPos,
					// only when the corner cannot.
					case EBonusType.Bonus_Bomb:
						//Bomb
						if (!(CouldBeBonusGeneratePos(matchResult.GenerateBonusPos) || RandomGeneratePosInArray(matchResult.CellPoss, out matchResult.GenerateBonusPos)))
						{
							validateMatch = false;
						}
						break;
					// The two inner cells of the four (indices 1 and 2) are preferred, with a coin
					// flip when both qualify.
					case EBonusType.Bonus_VRocket:
					case EBonusType.Bonus_HRocket:
						Position pos1;
						bool pos1IsValid = CouldBeBonusGeneratePos(matchResult.CellPoss[1]);
						bool pos2IsValid = CouldBeBonusGeneratePos(matchResult.CellPoss[2]);
						if (pos1IsValid && pos2IsValid)
						{
							matchResult.GenerateBonusPos = LevelController.Inst.Random.NextInt(2) == 1 ? matchResult.CellPoss[1] : matchResult.CellPoss[2];
						}
						else if (pos1IsValid && !pos2IsValid)
						{
							matchResult.GenerateBonusPos = matchResult.CellPoss[1];
						}
						else if (!pos1IsValid && pos2IsValid)
						{
							matchResult.GenerateBonusPos = matchResult.CellPoss[2];
						}
						else if (RandomGeneratePosInArray(matchResult.CellPoss, out pos1))
						{
							matchResult.GenerateBonusPos = pos1;
						}
						else
						{
							validateMatch = false;
						}
						break;
					case EBonusType.Bonus_Kite:
						//Kite
						if (!RandomGeneratePosInArray(matchResult.CellPoss, out matchResult.GenerateBonusPos))
						{
							validateMatch = false;
						}
						break;
				}
				// Extra cells are searched even for invalid matches; if the main shape had no
				// valid cell, one of the extras may hold the bonus instead. Extras are appended
				// after the bonus position has been chosen from the main shape.
				Position[] cellPoss = GetMatchOptionCellPoss(matchResult);
				if (null != cellPoss)
				{
					if (!validateMatch)
					{
						if (RandomGeneratePosInArray(cellPoss, out matchResult.GenerateBonusPos))
						{
							validateMatch = true;
						}
					}
					matchResult.CellPoss = matchResult.CellPoss.Concat(cellPoss).ToArray();
				}
				// A result with no possible bonus cell still clears its cells, but as a plain
				// match.
				if (!validateMatch)
				{
					matchResult.BonusType = EBonusType.Bonus_None;
				}
				matchResultList.Add(matchResult);
			}

			return matchResults.Count > 0;
		}

		/// <summary>
		/// A cell can hold a new bonus when it has a destroyable chip and that chip is either a
		/// color chip or does not block damage under it. The grid is read directly, without a
		/// bounds check, so positions must come from the scan.
		/// </summary>
		private bool CouldBeBonusGeneratePos(Position pos)
		{
			Cell cell = _cells[pos.X, pos.Y];
			if (null == cell)
			{
				return false;
			}
			if (null == cell.FirstDestroyableChip)
			{
				return false;
			}
			if (cell.FirstDestroyableChip.ChipType!= EChipType.CT_Color && cell.FirstDestroyableChip.CouldBlockDamageUnder)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Two passes: the first counts the valid positions, then NextInt picks n in [0, count) and
		/// the second pass returns the nth valid one. For example, with valid indices 0, 2 and 3
		/// and n = 1, poss[2] is returned. With no valid position, pos is the default Position and
		/// false is returned.
		/// </summary>
		private bool RandomGeneratePosInArray(Position[] poss, out Position pos)
		{
			int count = 0;
			for (int i = 0; i < poss.Length; ++i)
			{
				if (CouldBeBonusGeneratePos(poss[i]))
				{
					count++;
				}
			}
			if (count < 1)
			{
				pos = default(Position);
				return false;
			}
			int n = (int)LevelController.Inst.Random.NextInt((uint)count);
			int j = 0;
			int k = 0;
			for (; j < poss.Length; j++)
			{
				if (CouldBeBonusGeneratePos(poss[j]))
				{
					if (k == n)
					{
						pos = poss[j];
						return true;
					}
					k++;
				}
			}
			pos = default(Position);
			return false;
		}

		/// <summary>
		/// Fills every runtime cell that has a birth pattern key from BirthPatternGroupTables,
		/// retrying until the table supplies every id and the board has no ready-made match.
		/// retryCount starts at 0 and is checked with &lt;=, so at most 1001 attempts run; after
		/// the last failed one the board keeps whatever was placed.
		/// </summary>
		private void InitializeBirthPattern(ICellChip[,] blackboard)
		{
			Cell[,] cells = new Cell[Data.width, Data.height];
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				if (null != cell.BirthPatternKey)
				{
					cells[cell.Pos.X, cell.Pos.Y] = cell;
				}
			}
			int retryCount = 0;
			while (retryCount <= INITIALIZE_FILL_TRY_TIMES)
			{
				retryCount++;
				bool needRetryFill = false;
				for (int i = 0; i < cells.GetLength(0); ++i)
				{
					for (int j = 0; j < cells.GetLength(1); ++j)
					{
						Cell cell = cells[i, j];
						if (null == cell)
						{
							continue;
						}
						uint chipId;
						if (LevelController.Inst.Level.BirthPatternGroupTables.GetChipId(cell.BirthPatternKey, out chipId))
						{
							PBChip data = LevelController.GetChipData(chipId);
							ICellChip chip = ChipFactory.New(data, 0);
							// blackboard remembers the chip this fill put into each cell, so a
							// retry removes it before adding the new one and the cell never holds
							// chips from two attempts.
							if (blackboard[cell.Pos.X, cell.Pos.Y] != null)
							{
								cell.RemoveChip(blackboard[cell.Pos.X, cell.Pos.Y]);
							}
							blackboard[cell.Pos.X, cell.Pos.Y] = chip;
							cell.AddChip(chip);
						}
						else
						{
							needRetryFill = true;
							break;
						}
					}
					if (needRetryFill)
					{
						break;
					}
				}
				// The match check covers the whole grid, not only the pattern cells; either
				// failure resets the tables before the next attempt.
				if (needRetryFill || CheckHasGlobalMatch())
				{
					LevelController.Inst.Level.BirthPatternGroupTables.Reset();
				}
				else
				{
					break;
				}
			}
		}

		private BirthPointSetting birthPointSetting;
		/// <summary>
		/// Birth points read by the flow-chain walk in InitializeCellRelationship and by the
		/// reachability pass in InitializeCell.
		/// </summary>
		public List<BirthPoint> BirthPoints = new List<BirthPoint>();
		/// <summary>
		/// Builds chipMap from known or pre-rolled chips and nmMap from NoMatch cells, fills empty
		/// blocks and binds recycle chips. It then runs either the falling_init path (a whole-board
		/// fill, chip replacement and a deadlock fix per camera rect) or the birth-pattern fill.
		/// Afterwards it marks CreateClean on cells that birth points cannot reach, sets each
		/// cell's starting state and links the pipes.
		/// </summary>
		private void InitializeCell()
		{
			BirthPointSetting.Chip[,] chipMap = new BirthPointSetting.Chip[this.Data.width, this.Data.height];
			uint[,] nmMap = new uint[this.Data.width, this.Data.height];

			Dictionary<int2, uint> gruopDict = new Dictionary<int2, uint>();
			Dictionary<int2, uint> randomDict = new Dictionary<int2, uint>();

			// first step: pick up the none empty cell
			for (int i = 0; i < this.Data.width; i++)
			{
				for (int j = 0; j < this.Data.height; j++)
				{
					var cell = _cells[i, j];
					if (cell == null)
					{
						continue;
					}

					if (cell.BirthPatternKey != null)
					{
						var key = cell.BirthPatternKey;
						// Every random or group cell is recorded in its dictionary; when its key
						// offers exactly one element, that element is also rolled now into
						// chipMap, and the rest is left for InitialFilling.
						var count = birthPointSetting.GetRandElementCount(key.Type, key.ID);

						if (key.Type == EChipType.CT_InitRandom)
						{
							randomDict.Add(new int2(cell.Pos.X, cell.Pos.Y), key.ID);
							
							if (count == 1)
							{
								chipMap[i, j] = birthPointSetting.RandAnRandElement(key.ID);
							}
						}
						else if (key.Type == EChipType.CT_InitGroup)
						{
							gruopDict.Add(new int2(cell.Pos.X, cell.Pos.Y), key.ID);

							if (count == 1)
							{
								chipMap[i, j] = birthPointSetting.RandAnGroupElement(key.ID, false);
							}
						}
					}
					else
					{
						// Cells without a pattern key put their existing color-group chip, with
						// its grade, into chipMap as a fixed entry.
						var chip = cell.GetChip(Match3Config.ColorChipGroupIndex);
						if (chip != null)
						{
							chipMap[i, j] = new BirthPointSetting.Chip(chip.ChipId, (uint)chip.Grade);
						}
					}

					// 1 marks a cell flagged NoMatch.
					if (cell.HasFlag(eCellFlag.NoMatch))
					{
						nmMap[i, j] = 1;
					}
				}
			}

			FillEmptyBlock(chipMap, nmMap);
			BindRecycleToChip();


			if (this.Data.falling_init)
			{
				this.AreaSet?.InitSwap();

				// Maps each cell's grid position (data position minus offsets) to its drop-point
				// list; two cells at the same position would make Dictionary.Add throw.
				var birthMap = new Dictionary<int2, List<PBBirthPattern>>();

				foreach (var cellData in this.Data.cells)
				{
					birthMap.Add(new int2(cellData.pos.x - this.Data.offset_x, cellData.pos.y - this.Data.offset_y), cellData.drop_point);
				}

				InitialFilling filling = new InitialFilling();
				filling.FillEmptyCell(birthMap, chipMap, nmMap, gruopDict, randomDict, birthPointSetting);

				// Every chipMap entry with a non-zero id is applied: a color-group chip that
				// already has that id is kept, any other chip is destroyed and a new chip is added
				// at the planned grade.
				for (int i = 0; i < this.Data.width; i++)
				{
					for (int j = 0; j < this.Data.height; j++)
					{
						var point = chipMap[i, j];
						uint id = point.id;
						if (id > 0)
						{
							var cell = _cells[i, j];
							var chip = cell.GetChip(Match3Config.ColorChipGroupIndex);

							if (chip != null && chip.ChipId == id)
							{
								continue;
							}
							else
							{
								if (chip != null)
								{
									chip.Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.Other });
								}

								var data = LevelController.GetChipData(id);
								chip = ChipFactory.New(data, (int)point.grade, null, false);
								cell.AddChip(chip);
							}

						}
					}
				}

				var camerasRect = LevelController.Inst.Level.Cameraman.cameraRects;

				// Camera rects that already contain a playable bonus are skipped. For the others,
				// the movable match chips (not fixed, not NoMatch, not blocked) are listed with
				// coordinates relative to the rect, e.g. grid x 5 in a rect starting at x 2
				// becomes 3, and passed to the reshuffler.
				foreach (RectInt rect in camerasRect)
				{
					if (!CheckHasTriggerBonus(rect))
					{
						int[,] data = new int[rect.width, rect.height];

						List<Reshuffle.Cell> cells = new List<Reshuffle.Cell>(data.Length);

						foreach (var pos in rect.allPositionsWithin)
						{
							var c = GetCell(pos.x, pos.y, false);
							if (c == null)
							{
								continue;
							}
							if (!c.HasSwapChip)
							{
								continue;
							}
							if (c.HasBlockMatchChips && c.HasMatchChip)
							{
								continue;
							}

							int relativeX = pos.x - rect.xMin;
							int relativeY = pos.y - rect.yMin;

							if (!c.HasFlag(eCellFlag.HaveInitFixedChip) && !c.HasFlag(eCellFlag.NoMatch))
							{
								if (rect.Contains(pos))
								{
									if (c.MatchChip != null)
									{
										int chipId = (int)c.MatchChip.ChipId;
										bool isCanSwap = !c.HasFlag(eCellFlag.BlockSwap);
										bool isCanMatch = c.HasMatchChip;

										cells.Add(new Reshuffle.Cell(relativeX, relativeY, chipId, isCanSwap, isCanMatch));
									}
								}
							}

							// The id grid gets the first match chip of every cell that has one,
							// including cells left out of the movable list above.
							if (c.HasMatchChip)
							{
								int chipId = (int)c.MatchChips[0].ChipId;

								data[relativeX, relativeY] = chipId;
							}

						}

						int ret = LevelController.Inst.Level.Reshuffle.CheckAndDeStalemate(cells, data);
						// When the reshuffler returns 1, moves are applied in two phases: all
						// moving chips are first removed from their source cells and collected,
						// then added to their targets. This way a chip moving into a cell whose
						// own chip is moving out is not lost. Two moves into the same target would
						// make Dictionary.Add throw.
						if (ret == 1)
						{
							Dictionary<Cell, ICellChip> restCells = new Dictionary<Cell, ICellChip>();

							foreach (var cell in cells)
							{
								if (cell.isDirty)
								{
									int initX = cell.initX + rect.xMin;
									int initY = cell.initY + rect.yMin;
									int x = cell.x + rect.xMin;
									int y = cell.y + rect.yMin;

									Cell sourceCell = GetCell(initX, initY, true);
									Cell targetCell = GetCell(x, y, true);
									ICellChip maybeOldChip = sourceCell.MatchChip;
									restCells.Add(targetCell, maybeOldChip);
									sourceCell.RemoveChip(maybeOldChip);
								}
							}

							foreach (var kv in restCells)
							{
								var targetCell = kv.Key;
								var oldChip = kv.Value;

								targetCell.AddChip(oldChip, null);
							}
						}
					}

				}

			}
			else
			{
				ICellChip[,] blackboard = new ICellChip[this.Data.width, this.Data.height];
				InitializeBirthPattern(blackboard);
			}

			// CreateClean is set on every runtime cell and then removed from each cell reachable
			// from a birth point, so it stays only on cells that gravity cannot refill from a
			// birth point.
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				_runtimeCells[i].SetFlag(eCellFlag.CreateClean);
			}



			HashSet<ICell> processedCells = new HashSet<ICell>();

			for (int i = 0; i < this.BirthPoints.Count; ++i)
			{
				var startCell = GetCell(this.BirthPoints[i].StartPos, false);
				if (null != startCell)
				{
					InitializeCellGravityReachable(startCell, processedCells);
				}
			}
			// Cells with default-layer chips start Filled; the rest start in Wait.
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				if (cell.HasDefaultLayerChips)
				{
					cell.EnterState(eCellState.Filled);
				}
				else
				{
					cell.EnterState(eCellState.Wait);
				}
			}

            if (null != this.PipesSet)
            {
                this.PipesSet.InitPipesLink();
            }
        }


        /// <summary>
        /// Collects every cell that reports an empty block and, if there is any, has InitialFilling
        /// choose chips for them; each chosen chip is added at its grade without a spawn path.
        /// </summary>
        private void FillEmptyBlock(BirthPointSetting.Chip[,] chipMap, uint[,] nmMap)
		{
			List<int2> emptyBlockList = new List<int2>();
			for (int i = 0; i < this.Data.width; i++)
			{
				for (int j = 0; j < this.Data.height; j++)
				{
					var cell = _cells[i, j];
					if (cell == null)
					{
						continue;
					}
					if (cell.HasEmptyBlock())
					{
						emptyBlockList.Add(new int2(i, j));
					}
				}
			}

			if (emptyBlockList.Count > 0)
			{
				InitialFilling filling = new InitialFilling();
				var result = filling.FillBlockCell(emptyBlockList, chipMap, nmMap, birthPointSetting);

				foreach (var item in result)
				{
					PBChip data = LevelController.GetChipData(item.Value.id);
					ICellChip chip = ChipFactory.New(data, (int)item.Value.grade, null, false);
					_cells[item.Key.x, item.Key.y].AddChip(chip);
				}
			}
		}

		/// <summary>
		/// First counts the cells that already hold both a color chip and a recycle chip. Then each
		/// other color cell, in x-major order, asks RandRecycle with the running count; each chip
		/// it adds raises the count, so later cells are drawn with the updated total.
		/// </summary>
		private void BindRecycleToChip()
		{
			uint cycleCount = 0;
			List<Cell> list = new List<Cell>();

			for (int x = 0; x < this.Data.width; x++)
			{
				for (int y = 0; y < this.Data.height; y++)
				{
					var cell = _cells[x, y];
					if (cell == null)
					{
						continue;
					}

					if (cell.HasChipType(EChipType.CT_Color))
					{
						if (cell.HasChipType(EChipType.CT_Recycle))
						{
							cycleCount++;
						}
						else
						{
							list.Add(cell);
						}
					}
				}
			}

			foreach (var cell in list)
			{
				var result = LevelController.Inst.Level.birthPointSetting.RandRecycle(cycleCount);

				if (result > 0)
				{
					PBChip data = LevelController.GetChipData(result);
					ICellChip chip = ChipFactory.New(data, 0, null, false);
					cell.AddChip(chip);
					cycleCount++;
				}
			}
		}

		/// <summary>
		/// Runs once; later calls return immediately. It enables falling on every created cell,
		/// including cells outside the active rect.
		/// </summary>
		public void ActiveOnTouch()
		{
			if (_actived)
			{
				return;
			}
			_actived = true;
			LevelController.Inst.IsActived = true;
			for (int i = 0; i < _totalUnNullCells.Length; ++i)
			{
				Cell cell = _totalUnNullCells[i];
				cell.IsEnableFalling = true;
			}
		}

		public bool IsActived()
		{
			return _actived;
		}

		/// <summary>
		/// Depth-first walk over straight, diagonal and portal successors. The visited set is
		/// shared across all birth points, so each cell is visited at most once overall.
		/// </summary>
		private void InitializeCellGravityReachable(ICell cell, HashSet<ICell> cells)
		{
			if (cells.Contains(cell))
			{
				return;
			}

			cell.RemoveFlag(eCellFlag.CreateClean);
			cells.Add(cell);
			if (null != cell.NextStraightCell)
			{
				InitializeCellGravityReachable(cell.NextStraightCell, cells);
			}
			if (null != cell.NextLeftCell)
			{
				InitializeCellGravityReachable(cell.NextLeftCell, cells);
			}
			if (null != cell.NextRightCell)
			{
				InitializeCellGravityReachable(cell.NextRightCell, cells);
			}
			if (null != cell.NextStraightPortalCell)
			{
				InitializeCellGravityReachable(cell.NextStraightPortalCell, cells);
			}
		}

		/// <summary>
		/// Rebuilds the run counts like the first pass of GetGlobalMatchList, but compares chips
		/// with Cell.IsMatch only, ignoring state, locks, flags and the active rect, and returns at
		/// the first three in a line or 2 by 2 square. Returning early leaves the counts partly
		/// updated, which is harmless because GetGlobalMatchList rewrites every entry before
		/// reading it.
		/// </summary>
		public bool CheckHasGlobalMatch()
		{
			for (int x = _cells.GetLength(0) - 1; x >= 0; x--)
			{
				for (int y = 0; y < _cells.GetLength(1); y++)
				{
					Cell cell = _cells[x, y];
					if (null == cell)
					{
						_rightMatchCounts[x, y] = 0;
						_downMatchCounts[x, y] = 0;
						continue;
					}
					Cell right = GetCell(new Position(x + 1, y), false);
					if (Cell.IsMatch(cell, right))
					{
						_rightMatchCounts[x, y] = _rightMatchCounts[x + 1, y] + 1;
					}
					else
					{
						_rightMatchCounts[x, y] = 0;
					}
					// A count of exactly 2 here means three equal cells start at this one; a
					// longer run reaches 2 at its right or lower end first in this scan order.
					if (_rightMatchCounts[x, y] == 2)
					{
						return true;
					}

					Cell down = GetCell(new Position(x, y - 1), false);
					if (Cell.IsMatch(cell, down))
					{
						_downMatchCounts[x, y] = _downMatchCounts[x, y - 1] + 1;
					}
					else
					{
						_downMatchCounts[x, y] = 0;
					}
					if (_downMatchCounts[x, y] == 2)
					{
						return true;
					}

					// A square is detected at its upper-left cell: it matches to the right and
					// below, and the cell below also matches to the right.
					if (_rightMatchCounts[x, y] == 1 && _downMatchCounts[x, y] == 1 && _rightMatchCounts[x, y - 1] == 1)
					{
						return true;
					}
				}

			}
			return false;
		}

		/// <summary>
		/// Queues scripted kite targets in the order given; PopAssignedKiteFlyTarget consumes them.
		/// </summary>
		public void PushAssignedKiteFlyTarget(List<PBTutorialKiteFly> kiteFlyTargets)
		{
			for (int i = 0; i < kiteFlyTargets.Count; i++)
			{
				_assignedKiteFlyTargets.AddLast(kiteFlyTargets[i]);
			}
		}

		public LinkedList<PBTutorialKiteFly> _assignedKiteFlyTargets = new LinkedList<PBTutorialKiteFly>();
		/// <summary>
		/// Converts the kite's grid position to data coordinates, takes the first queued entry with
		/// that start, converts its target back and removes it from the queue. For example, with
		/// offsets (1, 2), a kite at (3, 4) matches start (4, 6), and target (7, 8) becomes (6, 6).
		/// Returns false with (0, 0) when nothing matches.
		/// </summary>
		public bool PopAssignedKiteFlyTarget(Position pos, out int targetx, out int targety)
		{
			targetx = 0;
			targety = 0;

			if (null == _assignedKiteFlyTargets.First)
			{
				return false;
			}
			for (LinkedListNode<PBTutorialKiteFly> node = _assignedKiteFlyTargets.First; null != node; node = node.Next)
			{
				if (node.Value.start_x == pos.X + Data.offset_x && node.Value.start_y == pos.Y + Data.offset_y)
				{
					targetx = node.Value.target_x - Data.offset_x;
					targety = node.Value.target_y - Data.offset_y;
					_assignedKiteFlyTargets.Remove(node);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Asks the level's KiteTargetRule for one runtime cell, scored against the chips the level
		/// goal collects, and returns null when the rule gives none.
		/// </summary>
		public ICell GetKiteTarget(Position kitePos, BonusTriggerList bonusTriggerList)
		{
			var collectChips = LevelController.Inst.Level.LevelGoal.GetCollectChipIds();
			KiteTargetRule rule = LevelController.Inst.KiteTargetRule;

			var result = rule.GetCellsWithGoalChipId(collectChips, kitePos, _runtimeCells, 1, bonusTriggerList);
			if(result.Count > 0)
			{
				return result[0];
			}
			return null;
		}
		/// <summary>
		/// Same rule, asking for up to count cells; the list is returned as the rule gives it.
		/// </summary>
		public List<ICell> GetKiteTarget(Position kitePos, int count, BonusTriggerList bonusTriggerList = null)
		{
			var collectChips = LevelController.Inst.Level.LevelGoal.GetCollectChipIds();
			KiteTargetRule rule = LevelController.Inst.KiteTargetRule;

			return rule.GetCellsWithGoalChipId(collectChips, kitePos, _runtimeCells, count, bonusTriggerList);
		}

		/// <summary>
		/// Neighbour test for CheckHasSwapMatch: the neighbour must exist in the active rect, and
		/// its state is not checked.
		/// </summary>
		private bool IsCheckMatch(Cell cell, Position toMatchPos)
		{
			Cell toMatchCell = GetCell(toMatchPos);
			if (null == toMatchCell)
			{
				return false;
			}
			return Cell.IsMatch(cell, toMatchCell);
		}
		/// <summary>
		/// Only Filled or Pause cells without DestroyProtect or BlockMatch can join a swap match.
		/// </summary>
		private bool IsSwapMatchState(Cell cell)
		{
			return !cell.HasFlag(eCellFlag.DestroyProtect) && !cell.HasFlag(eCellFlag.BlockMatch) && (cell.State == eCellState.Filled || cell.State == eCellState.Pause);
		}
		private bool IsSwapMatch(Cell cell, Position toMatchPos)
		{
			Cell toMatchCell = GetCell(toMatchPos);
			if (null == toMatchCell)
			{
				return false;
			}
			if (IsSwapMatchState(toMatchCell))
			{
				return Cell.IsMatch(cell, toMatchCell);
			}
			return false;
		}

		/// <summary>
		/// Also accepts InFilling and InFillEnd, so chips that are still settling can form a run
		/// during the scan; GetGlobalMatchList(out) later drops results containing cells that are
		/// not Filled or Init.
		/// </summary>
		private bool IsGloalMatchState(Cell cell)
		{
			return !cell.HasFlag(eCellFlag.DestroyProtect) && !cell.HasFlag(eCellFlag.BlockMatch) &&
				(cell.State == eCellState.InFilling ||
				cell.State == eCellState.InFillEnd ||
				cell.State == eCellState.Filled ||
				cell.State == eCellState.Pause);
		}

		/// <summary>
		/// Only the other cell's state is checked here, since the caller has already checked the
		/// first cell; a LockMatch on either cell blocks the match.
		/// </summary>
		private bool IsGlobalMatch(Cell cell, Position toMatchPos)
		{
			if (cell.LockMatch)
				return false;

			Cell toMatchCell = GetCell(toMatchPos);
			if (null == toMatchCell)
			{
				return false;
			}

			if (toMatchCell.LockMatch)
				return false;
			if (IsGloalMatchState(toMatchCell))
			{
				return Cell.IsMatch(cell, toMatchCell);
			}
			return false;
		}

		/// <summary>
		/// Cascade multiplier: it starts at 1, rises by one for each executed result up to
		/// MaxSequenceMatchTimes, and returns to 1 through ResetSequenceMatchTimes.
		/// </summary>
		private int _sequenceMatchTimes = 1;
		public void ResetSequenceMatchTimes()
		{
			this._sequenceMatchTimes = 1;
		}
		/// <summary>
		/// Executes each result in list order. A bonus result puts the bonus cell into SpawnBonus
		/// and destroys the other cells as DevoteToSpawnBonus; a plain result destroys all its
		/// cells as Matching. Score is the type's base score times the multiplier read before it is
		/// raised, e.g. base 60 at multiplier 3 gives 180 and the multiplier becomes 4.
		/// </summary>
		public void ExecuteMatchResultList(List<MatchResult> matchResultList)
		{
			for (int i = 0; i < matchResultList.Count; ++i)
			{
				MatchResult matchResult = matchResultList[i];
				CellStateSpawnBonusParam param = new CellStateSpawnBonusParam { BonusType = matchResult.BonusType };
				if (matchResult.BonusType != EBonusType.Bonus_None)
				{
					BonusLogicDelegate.Inst.RaiseBonusSpawnByMatch(matchResult);
					for (int j = 0; j < matchResult.CellPoss.Length; ++j)
					{
						Cell cell = GetCell(matchResult.CellPoss[j]);
						CellDestroyParam destroyParam = new CellDestroyParam { DestroyType = eCellDestroyType.DevoteToSpawnBonus,
							CellWallGrade = 20, CellWallExceptGrade = matchResult.GenerateBonusPos };
                        // The bonus cell always has its walls hit at grade 15. Other cells use 15
                        // only when their first destroyable chip is a color chip, and 0 otherwise.
                        if (cell.Pos == matchResult.GenerateBonusPos)
                        {
                            cell.EnterState(eCellState.SpawnBonus, new CellStateSpawnBonusParam { BonusType = matchResult.BonusType });
                            cell.DestoryWalls(15, destroyParam);
                        }
                        else
                        {
                            int wallGrade = 0;

                            if (null != cell.FirstDestroyableChip && cell.FirstDestroyableChip.Data.chip_type == EChipType.CT_Color)
                            {
                                wallGrade = 15;
                            }
                            cell.DestoryWalls(wallGrade, destroyParam);
                            cell.Destroy(destroyParam);
                        }
					}
				}
				else
				{
					for (int j = 0; j < matchResult.CellPoss.Length; ++j)
					{
						Cell cell = GetCell(matchResult.CellPoss[j]);
						CellDestroyParam destroyParam = new CellDestroyParam { DestroyType = eCellDestroyType.Matching };

                        int wallGrade = 0;

                        if (null != cell.FirstDestroyableChip)
                        {
                            // Plain matches also use grade 15 for recycle chips.
                            if (cell.FirstDestroyableChip.Data.chip_type == EChipType.CT_Color
                                || cell.FirstDestroyableChip.Data.chip_type == EChipType.CT_Recycle)
                            {
                                wallGrade = 15;
                            }
                        }
                        cell.DestoryWalls(wallGrade, destroyParam);
                        cell.Destroy(new CellDestroyParam { DestroyType = eCellDestroyType.Matching });
					}
				}
				int score = Match3Config.MatchBaseScore[matchResult.BonusType] * this._sequenceMatchTimes;
				if (this._sequenceMatchTimes < Match3Config.MaxSequenceMatchTimes)
				{
					this._sequenceMatchTimes++;
				}
				// Plain matches are scored at the integer average of their positions, e.g. (2, 5),
				// (3, 5), (4, 5) give (3, 5); bonus matches are scored at the bonus cell.
				if (matchResult.BonusType == EBonusType.Bonus_None)
				{
					int totalx = 0;
					int totaly = 0;
					for (int j = 0; j < matchResult.CellPoss.Length; ++j)
					{
						totalx += matchResult.CellPoss[j].X;
						totaly += matchResult.CellPoss[j].Y;
					}
					totalx /= matchResult.CellPoss.Length;
					totaly /= matchResult.CellPoss.Length;
					Position pos = new Position(totalx, totaly);
					LevelController.Inst.Level.LevelGoal.AddScore(pos, score);
				}
				else
				{
					LevelController.Inst.Level.LevelGoal.AddScore(matchResult.GenerateBonusPos, score);
				}
			}
		}

		/// <summary>
		/// Tries each runtime cell against its four neighbours inside the active rect and returns
		/// true at the first pair that SwapMatchHelper reports as making a match. Each pair is
		/// tried from both sides.
		/// </summary>
		public bool CheckHasSwapMatch()
		{
			for (int i = 0; i < _runtimeCells.Length; ++i)
			{
				Cell cell = _runtimeCells[i];
				Cell leftCell = GetCell(cell.Pos.Left);
				if (null != leftCell && SwapMatchHelper.CheckHasSwapMatch(cell, cell.Pos, leftCell, leftCell.Pos, IsCheckMatch))
				{
					return true;
				}
				Cell rightCell = GetCell(cell.Pos.Right);
				if (null != rightCell && SwapMatchHelper.CheckHasSwapMatch(cell, cell.Pos, rightCell, rightCell.Pos, IsCheckMatch))
				{
					return true;
				}
				Cell upCell = GetCell(cell.Pos.Up);
				if (null != upCell && SwapMatchHelper.CheckHasSwapMatch(cell, cell.Pos, upCell, upCell.Pos, IsCheckMatch))
				{
					return true;
				}
				Cell downCell = GetCell(cell.Pos.Down);
				if (null != downCell && SwapMatchHelper.CheckHasSwapMatch(cell, cell.Pos, downCell, downCell.Pos, IsCheckMatch))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Gets run lengths in the four directions and the four diagonal flags from SwapMatchHelper
		/// for cellFrom around toPos. It then returns the first config, in list order, whose
		/// minimum counts and required diagonals are all met, so config order decides priority. The
		/// result lists exactly the config's arm lengths, then its diagonals, then toPos, and
		/// places the bonus at toPos; e.g. left 1 and right 1 give (x - 1, y), (x + 1, y), (x, y).
		/// </summary>
		private MatchResult GetSwapMatchResult(Position fromPos, Position toPos, List<SwapMatchConfig> swapMatchConfigs)
		{
			Cell cellFrom = GetCell(fromPos);
			if (null == cellFrom)
			{
				return null;
			}
			Cell cellTo = GetCell(toPos);
			if (null == cellTo)
			{
				return null;
			}
			int leftCount = SwapMatchHelper.GetLeftMatchCount(cellFrom, fromPos, toPos, IsSwapMatch);
			int rightCount = SwapMatchHelper.GetRightMatchCount(cellFrom, fromPos, toPos, IsSwapMatch);
			int upCount = SwapMatchHelper.GetUpMatchCount(cellFrom, fromPos, toPos, IsSwapMatch);
			int downCount = SwapMatchHelper.GetDownMatchCount(cellFrom, fromPos, toPos, IsSwapMatch);
			bool hasLeftTop = SwapMatchHelper.HasLeftUpMatch(cellFrom, fromPos, toPos, IsSwapMatch);
			bool hasRightTop = SwapMatchHelper.HasRightUpMatch(cellFrom, fromPos, toPos, IsSwapMatch);
			bool hasLeftBottom = SwapMatchHelper.HasLeftDownMatch(cellFrom, fromPos, toPos, IsSwapMatch);
			bool hasRightBottom = SwapMatchHelper.HasRightDownMatch(cellFrom, fromPos, toPos, IsSwapMatch);

			for (int i = 0; i < swapMatchConfigs.Count; ++i)
			{
				SwapMatchConfig swapMatchConfig = swapMatchConfigs[i];
				if (leftCount >= swapMatchConfig.LeftMatchCount
					&& rightCount >= swapMatchConfig.RightMatchCount
					&& upCount >= swapMatchConfig.TopMatchCount
					&& downCount >= swapMatchConfig.BottomMatchCount)
				{
					if (swapMatchConfig.HasLeftTop && !hasLeftTop)
					{
						continue;
					}
					if (swapMatchConfig.HasRightTop && !hasRightTop)
					{
						continue;
					}
					if (swapMatchConfig.HasLeftBottom && !hasLeftBottom)
					{
						continue;
					}
					if (swapMatchConfig.HasRightBottom && !hasRightBottom)
					{
						continue;
					}
					List<Position> cellPoss = new List<Position>();
					for (int j = 1; j <= swapMatchConfig.LeftMatchCount; ++j)
					{
						cellPoss.Add(new Position(toPos.X - j, toPos.Y));
					}
					for (int j = 1; j <= swapMatchConfig.TopMatchCount; ++j)
					{
						cellPoss.Add(new Position(toPos.X, toPos.Y + j));
					}
					for (int j = 1; j <= swapMatchConfig.RightMatchCount; ++j)
					{
						cellPoss.Add(new Position(toPos.X + j, toPos.Y));
					}
					for (int j = 1; j <= swapMatchConfig.BottomMatchCount; ++j)
					{
						cellPoss.Add(new Position(toPos.X, toPos.Y - j));
					}
					if (swapMatchConfig.HasLeftTop)
					{
						cellPoss.Add(new Position(toPos.X - 1, toPos.Y + 1));
					}
					if (swapMatchConfig.HasRightTop)
					{
						cellPoss.Add(new Position(toPos.X + 1, toPos.Y + 1));
					}
					if (swapMatchConfig.HasLeftBottom)
					{
						cellPoss.Add(new Position(toPos.X - 1, toPos.Y - 1));
					}
					if (swapMatchConfig.HasRightBottom)
					{
						cellPoss.Add(new Position(toPos.X + 1, toPos.Y - 1));
					}
					cellPoss.Add(toPos);
					MatchResult matchResult = new MatchResult
					{
						BonusType = swapMatchConfig.BonusType,
						CellPoss = cellPoss.ToArray(),
						GenerateBonusPos = toPos
					};
					return matchResult;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the shared config list from SwapMatchHelper.
		/// </summary>
		public MatchResult GetSwapMatchResult(Position fromPos, Position toPos)
		{
			return GetSwapMatchResult(fromPos, toPos, SwapMatchHelper.SwapMatchConfigs);
		}
		public bool CheckSwapResult(Position pos1, Position pos2, out List<MatchResult> matchResultList, out eSwapType swapType, out bool isSwapBlocked)
		{
			matchResultList = new List<MatchResult>();
			swapType = eSwapType.Normal_Normal;
			isSwapBlocked = false;
			// Classifies a swap. It returns false when either cell has falling chips but no swap
			// chips, or when a wall blocks the pair (isSwapBlocked is then set). Two bonuses
			// always give a combine type with no match results. A bonus with a plain chip gives
			// that bonus's swap type, and a rainbow also needs a color chip on the other side. Two
			// plain chips succeed only if either direction makes a match.
			Cell cell1 = GetCell(pos1);
			Cell cell2 = GetCell(pos2);
			EBonusType bonusType1 = cell1.GetChipBonusType();
			EBonusType bonusType2 = cell2.GetChipBonusType();
			// FallingChips must have SwapChips 
			if (!cell1.HasSwapChips && cell1.HasFallingChips|| !cell2.HasSwapChips && cell2.HasFallingChips)
			{
				return false;
			}
			if (Cell.IsPreStraightCellBlockByWall(cell1, cell2))
			{
				isSwapBlocked = true;
				return false;
			}
			switch (bonusType1)
			{
				case EBonusType.Bonus_None:
					{
						// The first chip's match at pos2 is computed before the second cell's type
						// is known, so a plain-with-bonus swap can also carry this match.
						MatchResult matchResult1 = GetSwapMatchResult(pos1, pos2);
						if (null != matchResult1)
						{
							matchResultList.Add(matchResult1);
						}
						switch (bonusType2)
						{
							case EBonusType.Bonus_Rainbow:
								{
									if (cell1.HasChipType(EChipType.CT_Color))
									{
										swapType = eSwapType.Rainbow_Normal;
										return true;
									}
									// A rainbow with no color chip on the other side ends in
									// false, though matchResultList may already hold the match
									// computed above.
									break;
								}

							case EBonusType.Bonus_Bomb:
								{

									swapType = eSwapType.Bomb_Normal;
									return true;
								}
							case EBonusType.Bonus_HRocket:
								{

									swapType = eSwapType.HRocket_Normal;
									return true;
								}
							case EBonusType.Bonus_VRocket:
								{

									swapType = eSwapType.VRocket_Normal;
									return true;
								}
							case EBonusType.Bonus_Kite:
								{

									swapType = eSwapType.Kite_Normal;
									return true;
								}
							case EBonusType.Bonus_None:
								{
									swapType = eSwapType.Normal_Normal;
									MatchResult matchResult2 = GetSwapMatchResult(pos2, pos1);
									if (null != matchResult2)
									{
										matchResultList.Add(matchResult2);
									}
									if (matchResultList.Count > 0)
									{
										return true;
									}
									break;
								}
						}
						break;
					}
				case EBonusType.Bonus_Bomb:
					{
						switch (bonusType2)
						{
							case EBonusType.Bonus_Rainbow:
								{

									swapType = eSwapType.Rainbow_Bomb;
									return true;
								}
							case EBonusType.Bonus_Bomb:
								{

									swapType = eSwapType.Bomb_Bomb;
									return true;
								}
							case EBonusType.Bonus_HRocket:
								{

									swapType = eSwapType.Bomb_HRocket;
									return true;
								}
							case EBonusType.Bonus_VRocket:
								{

									swapType = eSwapType.Bomb_VRocket;
									return true;
								}
							case EBonusType.Bonus_Kite:
								{

									swapType = eSwapType.Bomb_Kite;
									return true;
								}
							case EBonusType.Bonus_None:
								{
									// A bonus swapped with a plain chip also records any match the
									// plain chip makes at pos1; the same holds in the rocket and
									// kite branches below.
									MatchResult matchResult2 = GetSwapMatchResult(pos2, pos1);
									if (null != matchResult2)
									{
										matchResultList.Add(matchResult2);
									}
									swapType = eSwapType.Bomb_Normal;
									return true;
								}
						}
						break;
					}
				case EBonusType.Bonus_HRocket:
					{
						switch (bonusType2)
						{
							case EBonusType.Bonus_Rainbow:
								{

									swapType = eSwapType.Rainbow_HRocket;
									return true;
								}
							case EBonusType.Bonus_Bomb:
								{

									swapType = eSwapType.Bomb_HRocket;
									return true;
								}
							case EBonusType.Bonus_HRocket:
								{

									swapType = eSwapType.HRocket_HRocket;
									return true;
								}
							case EBonusType.Bonus_VRocket:
								{

									swapType = eSwapType.HRocket_VRocket;
									return true;
								}
							case EBonusType.Bonus_Kite:
								{

									swapType = eSwapType.HRocket_Kite;
									return true;
								}
							case EBonusType.Bonus_None:
								{
									MatchResult matchResult2 = GetSwapMatchResult(pos2, pos1);
									if (null != matchResult2)
									{
										matchResultList.Add(matchResult2);
									}
									swapType = eSwapType.HRocket_Normal;
									return true;
								}
						}
						break;
					}
				case EBonusType.Bonus_VRocket:
					{
						switch (bonusType2)
						{
							case EBonusType.Bonus_Rainbow:
								{

									swapType = eSwapType.Rainbow_VRocket;
									return true;
								}
							case EBonusType.Bonus_Bomb:
								{

									swapType = eSwapType.Bomb_VRocket;
									return true;
								}
							case EBonusType.Bonus_HRocket:
								{

									swapType = eSwapType.HRocket_VRocket;
									return true;
								}
							case EBonusType.Bonus_VRocket:
								{

									swapType = eSwapType.VRocket_VRocket;
									return true;
								}
							case EBonusType.Bonus_Kite:
								{

									swapType = eSwapType.VRocket_Kite;
									return true;
								}
							case EBonusType.Bonus_None:
								{
									MatchResult matchResult2 = GetSwapMatchResult(pos2, pos1);
									if (null != matchResult2)
									{
										matchResultList.Add(matchResult2);
									}

									swapType = eSwapType.VRocket_Normal;
									return true;
								}
						}
						break;
					}
				case EBonusType.Bonus_Kite:
					{
						switch (bonusType2)
						{
							case EBonusType.Bonus_Rainbow:
								{

									swapType = eSwapType.Rainbow_Kite;
									return true;
								}
							case EBonusType.Bonus_Bomb:
								{

									swapType = eSwapType.Bomb_Kite;
									return true;
								}
							case EBonusType.Bonus_HRocket:
								{

									swapType = eSwapType.HRocket_Kite;
									return true;
								}
							case EBonusType.Bonus_VRocket:
								{

									swapType = eSwapType.VRocket_Kite;
									return true;
								}
							case EBonusType.Bonus_Kite:
								{

									swapType = eSwapType.Kite_Kite;
									return true;
								}
							case EBonusType.Bonus_None:
								{
									MatchResult matchResult2 = GetSwapMatchResult(pos2, pos1);
									if (null != matchResult2)
									{
										matchResultList.Add(matchResult2);
									}
									swapType = eSwapType.Kite_Normal;
									return true;
								}

						}
						break;
					}
				case EBonusType.Bonus_Rainbow:
					{
						switch (bonusType2)
						{
							case EBonusType.Bonus_Rainbow:
								{
									swapType = eSwapType.Rainbow_Rainbow;
									return true;
								}
							case EBonusType.Bonus_Bomb:
								{

									swapType = eSwapType.Rainbow_Bomb;
									return true;
								}
							case EBonusType.Bonus_HRocket:
								{

									swapType = eSwapType.Rainbow_HRocket;
									return true;
								}
							case EBonusType.Bonus_VRocket:
								{

									swapType = eSwapType.Rainbow_VRocket;
									return true;
								}
							case EBonusType.Bonus_Kite:
								{

									swapType = eSwapType.Rainbow_Kite;
									return true;
								}
							case EBonusType.Bonus_None:
								{
									if (cell2.HasChipType(EChipType.CT_Color))
									{
										MatchResult matchResult2 = GetSwapMatchResult(pos2, pos1);
										if (null != matchResult2)
										{
											matchResultList.Add(matchResult2);
										}
										swapType = eSwapType.Rainbow_Normal;
										return true;
									}
									break;
								}
						}
						break;
					}
			}
			return false;
		}
		/// <summary>
		/// Puts both cells into Swap, but only cell1 carries the tick callback, which counts
		/// frameCount down and acts when it reaches zero: a failed swap restores both states, a
		/// successful one swaps the chips, lets each cell's collector collect, restores states and
		/// calls successCallback. For example, with 8 frames, the callback returns early on ticks 1
		/// to 7 and acts on tick 8. The event is raised with the starting frame count.
		/// </summary>
		public void playSwapAnim(Position pos1, Position pos2, bool isSuccess, Action successCallback, bool isSwapBlocked)
		{
			Cell cell1 = GetCell(pos1);
			Cell cell2 = GetCell(pos2);
			int frameCount = isSuccess ? Match3Config.SuccessSwapFrame : Match3Config.FailSwapFrame;
			Action tickCallback = () =>
			{
				--frameCount;
				if (frameCount > 0)
				{
					return;
				}
				if (!isSuccess)
				{
					cell1.EnterState(cell1.HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
					cell2.EnterState(cell2.HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
				}
				else
				{
					Cell.Swap(cell1, cell2);
					if (null != cell1.Collector)
					{
						cell1.Collector.Collect(cell1);
					}
					if (null != cell2.Collector)
					{
						cell2.Collector.Collect(cell2);
					}
					cell1.EnterState(cell1.HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
					cell2.EnterState(cell2.HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
					successCallback();
				}
			};
			cell1.EnterState(eCellState.Swap, new CellStateSwapParam { TickFrame = tickCallback });
			cell2.EnterState(eCellState.Swap, new CellStateSwapParam { TickFrame = null});
			CellLogicDelegate.Inst.RaiseCellChipSwap(cell1, cell2, isSuccess, FrameSchedule.Inst.FrameCount, frameCount, isSwapBlocked);
		}

		#region Selecting
		public Position? SelectedPos1 { get; private set; }
		public Position? SelectedPos2 { get; private set; }
		public eBoosterType? SelectedBooster { get; private set; }
		public float SelectedPastTime { get; set; }
		public bool TapOnBonus { get; set; }
		public bool DisableInput { get; set; }

		/// <summary>
		/// When true, only cells added through AddOnlyEnableInputCell can be selected; with the set
		/// empty, no cell can be selected.
		/// </summary>
		public bool UseOnlyEnableInputCell { get; set; }
		HashSet<ICell> _onlyEnableInputCells = new HashSet<ICell>();
		public void AddOnlyEnableInputCell(ICell cell)
		{
			_onlyEnableInputCells.Add(cell);
		}
		public bool TapOnWait { get; set; }

		public void ClearOnlyEnableInputCell()
		{
			_onlyEnableInputCells.Clear();
		}

		public void SetSelectedBooster(eBoosterType booster)
		{
			SelectedBooster = booster;
		}
		/// <summary>
		/// Returns early if input is disabled, no steps are left, all goals are collected,
		/// TapOnWait is set while the state machine is not waiting, a pair is already chosen, there
		/// is no cell, or the cell is filtered out. Hammer boosters take only the first tap and
		/// skip the lock checks below. Otherwise the first tap sets SelectedPos1, an adjacent tap
		/// sets SelectedPos2, and any other tap moves SelectedPos1 to the new cell.
		/// </summary>
		public void SetSelectedPos(Position pos)
		{
			if (this.DisableInput)
			{
				return;
			}
			if(!LevelController.Inst.Level.LevelGoal.IsCanUseSteps())
			{
				return;
			}
			if (LevelController.Inst.Level.LevelGoal.IsAllCollected())
			{
				return;
			}
			if (TapOnWait && !FSMManager.Inst.IsWaitState())
			{
				return;
			}
			if (SelectedPos2.HasValue)
			{
				return;
			}
			Cell cell = GetCell(pos);
			if (null == cell)
			{
				return;
			}
            if (this.UseOnlyEnableInputCell)
            {
                if (_onlyEnableInputCells.Count < 1 || !_onlyEnableInputCells.Contains(cell))
                {
                    return;
                }
            }
            if (SelectedBooster == eBoosterType.Hammer || SelectedBooster == eBoosterType.HeavyHammer)
			{
				if (!SelectedPos1.HasValue)
				{
					SelectedPos1 = pos;
				}
				return;
			}
			if (cell.IsDisableInput)
			{
				return;
			}
			if (cell.LockSwap)
			{
				return;
			}
			if (!SelectedPos1.HasValue)
			{
				SelectedPos1 = pos;
				return;
			}
			// Tapping the selected cell again with TapOnBonus sets SelectedPos2 equal to
			// SelectedPos1 for a non-rainbow bonus; a rainbow or plain chip tapped twice changes
			// nothing.
			if (SelectedPos1.Value == pos && TapOnBonus)
			{
				EBonusType bonusType = cell.GetChipBonusType();
				if (bonusType != EBonusType.Bonus_None && bonusType!= EBonusType.Bonus_Rainbow)
				{
                    SelectedPos2 = pos;
					return;
                }
                return;
            }
            if (SelectedPos1.Value.IsLeftNeighborOf(pos) || SelectedPos1.Value.IsRightNeighborOf(pos)
				|| SelectedPos1.Value.IsUpNeighborOf(pos) || SelectedPos1.Value.IsDownNeighborOf(pos))
			{
				SelectedPos2 = pos;
				return;
			}
			SelectedPos1 = pos;
		}

		/// <summary>
		/// The deselect event is raised for SelectedPos1 before it is cleared, so it may carry
		/// null. A replay clear record is written only for user input, and the selection, the
		/// chosen booster and the timer are all reset.
		/// </summary>
		public void ClearSelectedPos(bool fromUserInput = false)
		{
			CellLogicDelegate.Inst.RaiseCellSelect(SelectedPos1, false, false);
			if (fromUserInput)
			{
				ReplayWriter.Inst.AddRecord(FrameSchedule.Inst.FrameCount, EMatch3RecordType.MR_Clear);
			}
			if (SelectedPos1.HasValue)
			{
				SelectedPos1 = null;
			}
			if (SelectedPos2.HasValue)
			{
				SelectedPos2 = null;
			}
			if (SelectedBooster.HasValue)
			{
				SelectedBooster = null;
			}
			SelectedPastTime = 0;
		}
		#endregion
		#region Input
		/// <summary>
		/// Ignored while a replay is playing. The raycast from the main camera finds a CellInput. A
		/// pending hammer booster is handed to the input state machine with the hit position and
		/// then cleared, without touching the selection. Otherwise the tap goes through
		/// SetSelectedPos; a selected bonus schedules a clear after CellSelectTime, the select
		/// event reports whether both chosen cells can be swap sources, and the selection is
		/// cleared when they cannot.
		/// </summary>
		private void onPress(Vector3 screenPos)
		{
			if (LevelController.Inst.ReplayData != null)
			{
				return;
			}
			Ray ray = Camera.main.ScreenPointToRay(screenPos);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo))
			{
				if (null != hitInfo.collider)
				{
					// The press position is stored as the origin that onDrag measures from; it is
					// updated only when a collider is hit.
					_lastMousePos = screenPos;
					CellInput cell = hitInfo.collider.GetComponent<CellInput>();
					if (null != cell)
					{
						if (SelectedBooster.HasValue && (SelectedBooster == eBoosterType.Hammer || SelectedBooster==eBoosterType.HeavyHammer))
						{
							FSMManager.Inst.InputStateMachine.UseBooster = true;
							FSMManager.Inst.InputStateMachine.SelectedBooster = SelectedBooster.Value;
							FSMManager.Inst.InputStateMachine.BoosterPos1 = cell.Pos;
							SelectedBooster = null;
							return;
						}
						SetSelectedPos(cell.Pos);

						if (SelectedPos1.HasValue)
						{
							Cell selectedCell0 = GetCell(SelectedPos1.Value);
							if (selectedCell0.FirstChip!= null && selectedCell0.FirstChip.ChipType == EChipType.CT_Bonus)
							{
								vp_Timer.In(Match3Config.CellSelectTime, (x) => 
								{
									ClearSelectedPos(true);
								});
							}

							Position pos = SelectedPos2.HasValue ? SelectedPos2.Value : SelectedPos1.Value;

							bool isCanSwap = selectedCell0.CouldBeSwapSource && !selectedCell0.HasFlag(eCellFlag.BlockSwap);
							
							if (SelectedPos2.HasValue)
							{
								Cell selectedCell1 = GetCell(SelectedPos2.Value);
								isCanSwap = isCanSwap && selectedCell1.CouldBeSwapSource && !selectedCell1.HasFlag(eCellFlag.BlockSwap);
							}

                            CellLogicDelegate.Inst.RaiseCellSelect(pos, isCanSwap, true);
							
							if (!isCanSwap)
							{
								ClearSelectedPos(true);
							}
						}
					}
				}
			}
		}
		Vector3 _lastMousePos = Vector3.zero;
		/// <summary>
		/// Minimum drag, in the same screen units as the input positions, along the dominant axis
		/// before a drag counts as a swipe.
		/// </summary>
		public float FingerWipeDistance = 15;
		/// <summary>
		/// Turns a drag from the press point into a neighbour selection. The larger of the absolute
		/// x and y deltas must exceed FingerWipeDistance; e.g. a delta of (-30, 10) with a
		/// threshold of 15 picks the left neighbour, and screen y up maps to Up. Equal deltas or
		/// short drags leave wipePos on the selected cell, which then changes nothing.
		/// </summary>
		private void onDrag(Vector3 screenPos)
		{
			var board = LevelController.Inst.Level.ChessBoard;
			if (board.SelectedPos1.HasValue)
			{
				Position curSelectPos = board.SelectedPos1.Value;
				Cell cell = GetCell(curSelectPos);
				if (!cell.CouldBeSwapSource || cell.HasFlag(eCellFlag.BlockSwap))
				{
					return;
				}

				Position wipePos = curSelectPos;

				Vector3 delta = screenPos - _lastMousePos;
				float deltaX = Mathf.Abs(delta.x);
				float deltaY = Mathf.Abs(delta.y);
				if (deltaX > deltaY && deltaX > FingerWipeDistance)
				{
					wipePos = delta.x < 0 ? curSelectPos.Left : curSelectPos.Right;
				}
				else if (deltaX < deltaY && deltaY > FingerWipeDistance)
				{
					wipePos = delta.y < 0 ? curSelectPos.Down : curSelectPos.Up;
				}

				Cell wipeCell = board.GetCell(wipePos);
				if (null != wipeCell)
				{
					Position newPos = wipeCell.Pos;
					if (!board.SelectedPos1.HasValue || newPos != board.SelectedPos1)
					{
						// The neighbour is refused when its first chip is interactive but the cell
						// cannot be a swap source, or when it is flagged BlockSwap; otherwise
						// SetSelectedPos makes it SelectedPos2, since it is adjacent.
						if (wipeCell.FirstChip != null && wipeCell.FirstChip.CouldInteractive && !wipeCell.CouldBeSwapSource
								|| wipeCell.HasFlag(eCellFlag.BlockSwap))
						{
							return;
						}
						board.SetSelectedPos(wipeCell.Pos);
					}
				}
			}

		}
		private void onRelease(Vector3 screenPos)
		{
		}
		#endregion
	}
}
