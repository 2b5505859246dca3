/*
 * Defines one state's behaviour for its owner cell, entered with a parameter and then exited.
 */
namespace IxneLix.Common.Game
{
    public interface ICellStateAction
    {
        eCellState State { get; }

        ICell OwnerCell { get; }

        ICellStateParam Param { get; }

        void OnEnter(ICellStateParam param);

        void OnExit();

    }

}
