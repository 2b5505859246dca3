namespace IxneLix.Common.Game.Logic
{
    public static class Consts
    {
        /// <summary> names of the layers and sorting layers of the board </summary>
        public static class Layer
        {
            public const string ChessBoard = "ChessBoard";
            public const string MatchEffect = "MatchEffect";
        }
    }
}
