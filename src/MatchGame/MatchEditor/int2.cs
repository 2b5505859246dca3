/*
 * A 2D integer point of the board (y grows upward), a dictionary key in the board algorithms; the same steps as
 * Mechanism.int2, which it converts to and from.
 */
namespace MatchGame.MatchEditor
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

        public static int2 up { get { return Mechanism.int2.up; } }
        public static int2 down { get { return Mechanism.int2.down; } }
        public static int2 left { get { return Mechanism.int2.left; } }
        public static int2 right { get { return Mechanism.int2.right; } }

        public static implicit operator int2(Mechanism.int2 v) { return new int2(v.x, v.y); }
        public static int2 operator +(int2 a, int2 b) { return new int2(a.x + b.x, a.y + b.y); }
        public static bool operator ==(int2 a, int2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(int2 a, int2 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is int2 && this == (int2)obj; }
        public override int GetHashCode() { return x * 397 ^ y; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }
}
