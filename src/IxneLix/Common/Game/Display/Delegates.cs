/*
 * Declares void single-cell callback types for selecting and unselecting a cell.
 */
namespace IxneLix.Common.Game.Display
{
    public delegate void DelegateSelectCell(ICell cell);

    public delegate void DelegateUnSelectCell(ICell cell);
}
