namespace IxneLix.Common.Game
{
    /// <summary>A chip on a side of a cell (a wall); its sides in the order of the level data's sides.</summary>
    public class SideCellChip
    {
        public enum Side
        {
            Up = 0,
            Right = 1,
            Down = 2,
            Left = 3,
        }
    }
}
