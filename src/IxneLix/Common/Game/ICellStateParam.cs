namespace IxneLix.Common.Game
{
    /// <summary>Marks the parameter objects handed to a cell state on EnterState.</summary>
    public interface ICellStateParam
    {
    }
}
