/*
 * A foam chip that adds itself to the board's FoamSet when built, creating the set if it is
 * missing, and removes itself when destroyed.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using System.Collections.Generic;

    public class ChipFoam : ChipBase
    {
        public ChipFoam(PBChip data, int grade) : base(data, grade)
        {
            if (LevelController.Inst.Level.ChessBoard.FoamSet == null)
            {
                LevelController.Inst.Level.ChessBoard.FoamSet = new FoamSet();
            }
            LevelController.Inst.Level.ChessBoard.FoamSet.Add(this);
        }


        public override void OnDestroyed(ICellDestroyParam param)
        {
            LevelController.Inst.Level.ChessBoard.FoamSet.Remove(this);
        }
    }
}
