/*
 * Applies one bonus hit to a cell, damaging its walls first. The hit then stops at a
 * DestroyProtect flag, at a missing chip or one bonuses cannot destroy, or at a protected bonus
 * chip. An unprotected bonus chip is set off in turn, chaining the effect. Any other chip destroys
 * the cell, which scores its returned value plus BonusScore.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public static class BonusHelper
	{
		public static void EnterDestroyState(ICellContainer container, ICell destroyCell, eCellDestroyType dt,
			Position bonusPos, int protectFrame, BonusTriggerList triggerList = null, int wallDestoryMask = 0, bool isPreKiteFlyHit = false)
		{
			if (destroyCell == null)
				return;
			CellDestroyParam param = new CellDestroyParam(dt, protectFrame, bonusPos);
			param.ChipDestroyProtect = triggerList.UseChipDestroyProtect;
			param.CellDestroyProtect = triggerList.UseCellDestroyProtect;

			// 先触发墙
			destroyCell.DestoryWalls(wallDestoryMask, param, triggerList);

			// Walls are hit even when the cell itself is protected.
			if (destroyCell.HasFlag(eCellFlag.DestroyProtect))
				return;

			var chip = destroyCell.FirstDestroyableChip;

			if (chip == null || !chip.CouldDestroyByBonus)
				return;

			if (chip.ChipType == EChipType.CT_Bonus)
			{
				if (chip.DamageProtectedFor(destroyCell, triggerList))
					return;
				var chessBoard = container as ChessBoard;
				chessBoard.TriggerBonus(destroyCell.Pos, triggerList);
			}
			else
			{
				int levelScore = destroyCell.Destroy(param, triggerList) + Match3Config.BonusScore;
				LevelController.Inst.Level.LevelGoal.AddScore(destroyCell.Pos, levelScore);
			}
		}
	}
}
