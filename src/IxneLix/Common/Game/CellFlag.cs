namespace IxneLix.Common.Game
{
    /// <summary>Marks a bonus puts on cells it works on, in bits apart from eCellFlag's.</summary>
    public static class CellFlag
    {
        public const int Selected = 1 << 23;
        public const int Lock = 1 << 24;
    }
}
