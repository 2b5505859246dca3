/*
 * Grid steps for the board algorithms (reshuffle, initial filling): a 2D integer point whose y grows upward, and the
 * eight sides of a cell (IxneLix.Common.Config.ESide, 0..7 clockwise from the top) as steps.
 */
using IxneLix.Common.Config;

namespace Mechanism
{
    public struct int2
    {
        public int x;
        public int y;

        public int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static int2 up { get { return new int2(0, 1); } }
        public static int2 down { get { return new int2(0, -1); } }
        public static int2 left { get { return new int2(-1, 0); } }
        public static int2 right { get { return new int2(1, 0); } }

        public static int2 operator +(int2 a, int2 b) { return new int2(a.x + b.x, a.y + b.y); }
        public static bool operator ==(int2 a, int2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(int2 a, int2 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is int2 && this == (int2)obj; }
        public override int GetHashCode() { return x * 397 ^ y; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public static class Share
    {
        public static readonly ESide[] straightSides = { ESide.Side_Top, ESide.Side_Right, ESide.Side_Bottom, ESide.Side_Left };

        private static readonly int2[] s_Offsets =
        {
            new int2(0, 1), new int2(1, 1), new int2(1, 0), new int2(1, -1),
            new int2(0, -1), new int2(-1, -1), new int2(-1, 0), new int2(-1, 1),
        };

        /// <summary>The side <paramref name="steps"/> eighth turns clockwise from <paramref name="side"/>.</summary>
        public static ESide RotateSide(ESide side, int steps)
        {
            return (ESide)(((int)side + steps) % 8);
        }

        /// <summary>The step to the neighbour on <paramref name="side"/>; (0, 0) for Side_None.</summary>
        public static int2 SideOffset(ESide side)
        {
            int i = (int)side;
            return i >= 0 && i < s_Offsets.Length ? s_Offsets[i] : new int2(0, 0);
        }
    }
}
