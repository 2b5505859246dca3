/*
 * Holds fixed boolean grids for gnome footprints, where the first index is the row as written and
 * true marks a filled cell. Shape2x2p1, for example, has three rows of two cells with the
 * bottom-right cell empty.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayGnomes : DisplayChip
    {
        #region Gnome安置时的图形并不与其实际形状相同 这里对图形进行修正
        public static readonly bool[,] Shape2x1p1 = new bool[,]
        {
            {false, true },
            {true, true },
        };
        public static readonly bool[,] Shape2x2 = new bool[,]
        {
            {true, true },
            {true, true },
        };
        public static readonly bool[,] Shape2x2p1 = new bool[,]
        {
            {true, true },
            {true, true },
            {true, false }
        };
        public static readonly bool[,] Shape3x2p1 = new bool[,]
        {
            {false, true, true },
            {true, true, true},
            {true, true, false}
        };
        #endregion
    }
}
