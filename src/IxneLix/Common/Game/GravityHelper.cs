/*
 * Works out where a piece moves next under each of the four straight gravity sides, and whether
 * that move is allowed against a second side g1. The Get helpers return the cell through an out
 * parameter. For any side that is not straight they return false with a default position, so
 * callers must test the result first. Each Is check compares g1 with the step that the matching
 * Get helper makes for g0. GetVector turns any of the eight sides into a grid step vector.
 */
using UnityEngine;


using IxneLix.Common.Config;
using IxneLix;
using Debug = UnityEngine.Debug;


namespace IxneLix.Common.Game
{
    public static class GravityHelper
    {
        public static bool GetStraightFlowNext(Position p, ESide g, out Position np)
        {
            switch (g)
            {
                case ESide.Side_Bottom:
                    np = p.Down;
                    return true;
                case ESide.Side_Top:
                    np = p.Up;
                    return true;
                case ESide.Side_Left:
                    np = p.Left;
                    return true;
                case ESide.Side_Right:
                    np = p.Right;
                    return true;
                default:
                    np = default(Position);
                    return false;
            }
        }

        /// <summary>
        /// Allows the move unless g1 is exactly opposite g0. For example, g0 Side_Bottom with g1
        /// Side_Top gives false, while Side_Left or Side_Bottom gives true.
        /// </summary>
        public static bool IsStraightFlowEnabled(ESide g0, ESide g1)
        {
            switch (g0)
            {
                case ESide.Side_Bottom:
                    return g1 != ESide.Side_Top;
                case ESide.Side_Top:
                    return g1 != ESide.Side_Bottom;
                case ESide.Side_Left:
                    return g1 != ESide.Side_Right;
                case ESide.Side_Right:
                    return g1 != ESide.Side_Left;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Picks one of the two diagonal cells one step ahead along the gravity. Each pick is the
        /// point reflection of the pick for the opposite gravity: Bottom gives DownLeft and Top
        /// gives UpRight.
        /// </summary>
        public static bool GetDiagonalFlowNextLeft(Position p, ESide g, out Position np)
        {
            switch (g)
            {
                case ESide.Side_Bottom:
                    np = p.DownLeft;
                    return true;
                case ESide.Side_Top:
                    np = p.UpRight;
                    return true;
                case ESide.Side_Left:
                    np = p.UpLeft;
                    return true;
                case ESide.Side_Right:
                    np = p.DownRight;
                    return true;
                default:
                    np = default(Position);
                    return false;
            }
        }

        /// <summary>
        /// Picks the other diagonal cell ahead, mirroring GetDiagonalFlowNextLeft across the
        /// straight step; Side_Bottom gives DownRight where the left helper gives DownLeft.
        /// </summary>
        public static bool GetDiagonalFlowNextRight(Position p, ESide g, out Position np)
        {
            switch (g)
            {
                case ESide.Side_Bottom:
                    np = p.DownRight;
                    return true;
                case ESide.Side_Top:
                    np = p.UpLeft;
                    return true;
                case ESide.Side_Left:
                    np = p.DownLeft;
                    return true;
                case ESide.Side_Right:
                    np = p.UpRight;
                    return true;
                default:
                    np = default(Position);
                    return false;
            }
        }

        /// <summary>
        /// Rejects g1 when it is opposite g0 or opposite the sideways part of the step. For
        /// example, g0 Side_Bottom steps to DownLeft, so g1 Side_Top or Side_Right gives false.
        /// </summary>
        public static bool IsDiagonalFlowNextLeftEnabled(ESide g0, ESide g1)
        {
            switch (g0)
            {
                case ESide.Side_Bottom:
                    return g1 != ESide.Side_Top && g1 != ESide.Side_Right;
                case ESide.Side_Top:
                    return g1 != ESide.Side_Bottom && g1 != ESide.Side_Left;
                case ESide.Side_Left:
                    return g1 != ESide.Side_Right && g1 != ESide.Side_Bottom;
                case ESide.Side_Right:
                    return g1 != ESide.Side_Left && g1 != ESide.Side_Top;
            }

            // Reached for any g0 that is not straight, matching the default branch of the sibling
            // checks.
            return false;
        }

        /// <summary>
        /// Same rule, using the right step: g0 Side_Left steps to DownLeft, so g1 Side_Right or
        /// Side_Top is rejected.
        /// </summary>
        public static bool IsDiagonalFlowNextRightEnabled(ESide g0, ESide g1)
        {
            switch (g0)
            {
                case ESide.Side_Bottom:
                    return g1 != ESide.Side_Top && g1 != ESide.Side_Left;
                case ESide.Side_Top:
                    return g1 != ESide.Side_Bottom && g1 != ESide.Side_Right;
                case ESide.Side_Left:
                    return g1 != ESide.Side_Right && g1 != ESide.Side_Top;
                case ESide.Side_Right:
                    return g1 != ESide.Side_Left && g1 != ESide.Side_Bottom;
                default:
                    return false;
            }
        }

        // 8 direction convert to v2.
        public static Vector2 GetVector(ESide s)
        {
            // Uses +x to the right and +y upward. Diagonals have both parts at magnitude 1, so
            // their length is about 1.41, not 1.
            switch (s)
            {
                case ESide.Side_Right:
                    return new Vector2(1.0f, 0.0f);
                case ESide.Side_TopRight:
                    return new Vector2(1.0f, 1.0f);
                case ESide.Side_Top:
                    return new Vector2(0.0f, 1.0f);
                case ESide.Side_TopLeft:
                    return new Vector2(-1.0f, 1.0f);
                case ESide.Side_Left:
                    return new Vector2(-1.0f, 0.0f);
                case ESide.Side_BottomLeft:
                    return new Vector2(-1.0f, -1.0f);
                case ESide.Side_Bottom:
                    return new Vector2(0.0f, -1.0f);
                case ESide.Side_BottomRight:
                    return new Vector2(1.0f, -1.0f);
            }

            // Any other ESide value gives a zero vector rather than an error.
            return new Vector2(0.0f, 0.0f);
        }
    }
}
