/*
 * Resolves two kites swapped together as a 3x3 blast around pos followed by a volley of kites. The
 * second chip's cell is released, and the eight neighbours are locked against falling and swapping
 * by the kite cell. After KiteFireEffectFrame all nine cells are hit and the neighbours unlocked,
 * and KiteFlyDelayFrame later the combine ends and 3 + enhance kites fly out. The blast and every
 * kite share one trigger list, with this kite recorded in it.
 */
using IxneLix.Common.Config;
using System;

namespace IxneLix.Common.Game
{
	public class BonusKiteKite : BonusCombine
	{
		public BonusKiteKite() { }

        /// <summary>
        /// The nine offsets around pos, centre included; the blast, LockAroundCells and
        /// UnLockAroundCells all walk this array.
        /// </summary>
        private Position[] _kiteKiteExplodeRange = new Position[9]
        {
            new Position(-1, 1), new Position(0, 1), new Position(1, 1),
            new Position(-1, 0), new Position(0, 0), new Position(1, 0),
            new Position(-1, -1), new Position(0, -1), new Position(1, -1)
        };

        /// <summary>
        /// Entry i is the wall mask used with offset i of _kiteKiteExplodeRange, so the two arrays
        /// must keep the same length and order.
        /// </summary>
        private int[] _kiteKiteExplodeWallMask = new int[9]
        {
            6, 14, 12,
            7, 15, 13,
            3, 11, 9
        };

        public override void Combine(ICellContainer container, Position pos, 
            ICellChip chip1, ICellChip chip2, ICell cell1, ICell cell2)
		{
			BonusTriggerList triggerList = BonusTriggerList.New();
			// 为了表现时序，会有一定延迟，这个trigger将逻辑和表现放在一起触发
			triggerList.Add(pos, eBonusTriggerType.Kite);

            var originalCell = container.GetCell(pos);

            // 先解格子掉落销毁锁
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell2, chip2,
                new CellDestroyParam(eCellDestroyType.CombineToBonus));

            LockAroundCells(pos, originalCell);

            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireWithBonus(pos, chip1, chip2);

            // 表现诉求是等喷火完成一段后再进行引爆，延长了这两个能力的衔接顺畅感，因此此处进行一个addaction注册欲触发事件
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                for (int i = 0; i < _kiteKiteExplodeRange.Length; ++i)
                {
                    // An offset off the board gives a null cell, which EnterDestroyState ignores.
                    var cell = container.GetCell(pos + _kiteKiteExplodeRange[i]);
                    BonusHelper.EnterDestroyState(container, cell, eCellDestroyType.DestroyByKite, pos,
                        Match3Config.CellDestroyLockFrame, triggerList, _kiteKiteExplodeWallMask[i]);
                }

                // 解格子锁掉落销毁
                UnLockAroundCells(pos, originalCell);

                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    // 机会触发弹出消除步骤及其他后续内容
                    this.EndTrigger();

                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireEnd(pos, chip1, chip2);

                    int enhance = container.GetEnhance(EBonusType.Bonus_Kite);

                    // Two kites send 3 + enhance kites, against enhance + 1 for a kite with a
                    // bomb.
                    var targets = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetKiteTarget(pos, 3 + enhance, triggerList);

                    // Every target is flagged DestroyProtect_Kite in its own pass, before the
                    // first FlyKite call.
                    for (int i = 0; i < targets.Count; i++)
                    {
                        targets[i].SetFlag(eCellFlag.DestroyProtect_Kite);
                    }

                    // 计算格子与原点的距离，越远飞行时间越长
                    for (int i = 0; i < targets.Count; i++)
                    {
                        var cell = targets[i];

                        // 计算heading
                        int xOffset = (cell.Pos.X - pos.X) * Match3Config.FallingStraightLen;
                        int yOffset = (cell.Pos.Y - pos.Y) * Match3Config.FallingStraightLen;
                        int distance = (int)Util.SqrtInt((uint)(xOffset * xOffset + yOffset * yOffset));
                        // Same distance rule as for a kite with a bomb: a target 3 columns and 4
                        // rows away is 5 × FallingStraightLen away, so it gets at least that
                        // divided by KiteFlySpeed, and never fewer than KiteFlyMinNeedFrame
                        // frames.
                        int frame = Math.Max(distance / Match3Config.KiteFlySpeed, Match3Config.KiteFlyMinNeedFrame);

                        BonusTriggerKite.FlyKite(container, pos, EBonusType.Bonus_Kite, frame, cell, triggerList);
                    }
                }, Match3Config.KiteFlyDelayFrame);
            }, Match3Config.KiteFireEffectFrame);
        }

		/// <summary>
		/// Offset (0,0) returns the cell at pos, the same cell Combine passes as kiteCell, and is
		/// skipped, so only the neighbours are locked.
		/// </summary>
		private void LockAroundCells(Position pos, ICell kiteCell)
		{
            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;

			// 先查找两个kite8方向是否有格子没销毁，如果没有销毁则加相应flag,这样在掉落逻辑里就不会掉落这个格子了
			for (int i = 0; i < _kiteKiteExplodeRange.Length; ++i)
			{
                Cell cell = chessBoard.GetCell(pos + _kiteKiteExplodeRange[i]);
				// 掉落和交换销毁都要屏蔽
				if (cell != null && cell != kiteCell)
				{
					cell.LockFallingBy(kiteCell);
                    cell.LockSwapBy(kiteCell);
				}
			}
		}

		/// <summary>
		/// Mirror of LockAroundCells, releasing with the same kiteCell, so the two calls must use
		/// the same pos and cell.
		/// </summary>
		private void UnLockAroundCells(Position pos, ICell kiteCell)
		{
            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;

            for (int i = 0; i < _kiteKiteExplodeRange.Length; ++i)
			{
                Cell cell = chessBoard.GetCell(pos + _kiteKiteExplodeRange[i]);

				if (cell != null && cell != kiteCell)
				{
					cell.UnLockFallingBy(kiteCell);
					cell.UnLockSwapBy(kiteCell);
				}
			}
		}
	}
}
