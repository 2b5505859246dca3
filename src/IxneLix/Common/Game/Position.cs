/*
 * A cell position on the chess board: X grows to the right, Y grows upward (Up is Y + 1).
 * Compared by value, so it serves as a dictionary key; it converts to a Vector2 for display maths.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public struct Position
    {
        public int X;
        public int Y;

        public Position(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Each neighbour is one step along the axes with no bounds check, so edge cells give
        /// off-board coordinates: (0,0).Left is (-1,0).
        /// </summary>
        public Position Left { get { return new Position(X - 1, Y); } }
        public Position Right { get { return new Position(X + 1, Y); } }
        public Position Up { get { return new Position(X, Y + 1); } }
        public Position Down { get { return new Position(X, Y - 1); } }
        /// <summary>
        /// Diagonals move one step on both axes at once: (2,3).UpLeft is (1,4).
        /// </summary>
        public Position UpLeft { get { return new Position(X - 1, Y + 1); } }
        public Position UpRight { get { return new Position(X + 1, Y + 1); } }
        public Position DownLeft { get { return new Position(X - 1, Y - 1); } }
        public Position DownRight { get { return new Position(X + 1, Y - 1); } }

        /// <summary>The four straight neighbours in side order: up, right, down, left.</summary>
        public Position[] Neighbors { get { return new Position[] { Up, Right, Down, Left }; } }

        /// <summary>
        /// A cell is centred on its integer coordinates and spans half a unit each way, so
        /// (2,3).UpRightCorner is (2.5,3.5) and its UpSide is (2,3.5).
        /// </summary>
        public Vector2 UpLeftCorner { get { return new Vector2(X - 0.5f, Y + 0.5f); } }
        public Vector2 UpRightCorner { get { return new Vector2(X + 0.5f, Y + 0.5f); } }
        public Vector2 DownLeftCorner { get { return new Vector2(X - 0.5f, Y - 0.5f); } }
        public Vector2 DownRightCorner { get { return new Vector2(X + 0.5f, Y - 0.5f); } }
        public Vector2 UpSide { get { return new Vector2(X, Y + 0.5f); } }
        public Vector2 RightSide { get { return new Vector2(X + 0.5f, Y); } }

        /// <summary>This position is the left neighbour of <paramref name="pos"/>.</summary>
        public bool IsLeftNeighborOf(Position pos) { return this == pos.Left; }
        /// <summary>
        /// These test this position against the given one's neighbour, so
        /// (3,1).IsRightNeighborOf((2,1)) is true.
        /// </summary>
        public bool IsRightNeighborOf(Position pos) { return this == pos.Right; }
        public bool IsUpNeighborOf(Position pos) { return this == pos.Up; }
        public bool IsDownNeighborOf(Position pos) { return this == pos.Down; }
        public bool IsUpLeftNeighborOf(Position pos) { return this == pos.UpLeft; }
        public bool IsUpRightNeighborOf(Position pos) { return this == pos.UpRight; }
        public bool IsDownLeftNeighborOf(Position pos) { return this == pos.DownLeft; }
        public bool IsDownRightNeighborOf(Position pos) { return this == pos.DownRight; }
        /// <summary>
        /// True only for horizontal adjacency; vertical and diagonal neighbours give false.
        /// </summary>
        public bool IsLeftOrRightNeighborOf(Position pos) { return IsLeftNeighborOf(pos) || IsRightNeighborOf(pos); }

        public static bool operator ==(Position a, Position b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Position a, Position b) { return !(a == b); }
        /// <summary>
        /// Subtraction gives the offset between two cells: (3,1) - (2,1) is (1,0).
        /// </summary>
        public static Position operator +(Position a, Position b) { return new Position(a.X + b.X, a.Y + b.Y); }
        public static Position operator -(Position a, Position b) { return new Position(a.X - b.X, a.Y - b.Y); }
        /// <summary>
        /// Scales the coordinates into a Vector2 for display: (2,3) * 0.5f is (1,1.5).
        /// </summary>
        public static Vector2 operator *(Position a, float f) { return new Vector2(a.X * f, a.Y * f); }
        public static implicit operator Vector2(Position pos) { return new Vector2(pos.X, pos.Y); }

        /// <summary>
        /// Any object that is not a boxed Position, null included, compares unequal.
        /// </summary>
        public override bool Equals(object obj) { return obj is Position && this == (Position)obj; }
        /// <summary>
        /// Multiplication binds before XOR, so (1,0) hashes to 397 and (0,1) to 1. Equal positions
        /// always hash alike, which keeps dictionary keys consistent with ==.
        /// </summary>
        public override int GetHashCode() { return X * 397 ^ Y; }
        public override string ToString() { return "(" + X + ", " + Y + ")"; }
    }
}
