/*
 * Defines the chip shapes a swap can complete and tests whether moving one chip onto a position
 * completes any of them. Each shape is written once, and AddMatchConfig registers its four quarter
 * turns while skipping geometry already present. CheckHasSwapMatch measures the matching arms
 * around the destination and compares them only with the smallest shapes, three in a row and the
 * square.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// Describes a shape measured around the cell a chip lands on. It records how many matching
    /// cells run in each direction, which diagonal neighbours must also match, and the bonus and
    /// formation the shape stands for.
    /// </summary>
    public class SwapMatchConfig
    {
        public SwapMatchConfig(EBonusType bonusType, eBonusFormationType bonusFormationType)
        {
            BonusType = bonusType;
            BonusFormationType = bonusFormationType;
        }

        /// <summary>
        /// Arm lengths run from 0 to 2, the most the Get*MatchCount helpers can return. Top pairs
        /// with the up count (Y + 1) and Bottom with the down count (Y - 1).
        /// </summary>
        public int LeftMatchCount;

        public int RightMatchCount;

        public int TopMatchCount;

        public int BottomMatchCount;

        public bool HasLeftTop;

        public bool HasRightTop;

        public bool HasLeftBottom;

        public bool HasRightBottom;

        public EBonusType BonusType;

        public eBonusFormationType BonusFormationType;
    }

    public static class SwapMatchHelper
    {
        public static readonly List<SwapMatchConfig> SwapMatchConfigs = new List<SwapMatchConfig>();

        public static readonly Dictionary<eBonusFormationType, List<SwapMatchConfig>> SwapMatchConfigDicts = new Dictionary<eBonusFormationType, List<SwapMatchConfig>>();

        /// <summary>
        /// Holds only the Match3 and Match4Square orientations, the configs CheckHasSwapMatch
        /// tries.
        /// </summary>
        public static readonly List<SwapMatchConfig> CheckSwapMatchConfigs = new List<SwapMatchConfig>();

        /// <summary>
        /// Registration order matters: a geometry that repeats an earlier one is dropped whatever
        /// its bonus, and the larger formations are listed first.
        /// </summary>
        static SwapMatchHelper()
        {
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Rainbow, eBonusFormationType.Match5WithExtra2)
            { LeftMatchCount = 2, RightMatchCount = 2, TopMatchCount = 2 });

            // Example with {Left 2, Right 2}: the first turn gives {Top 2, Bottom 2}, the second
            // gives back {Left 2, Right 2}, and the last two are duplicates, so only two entries
            // are added.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Rainbow, eBonusFormationType.Match5)
            { LeftMatchCount = 2, RightMatchCount = 2 });

            // These six lines give eight distinct entries. The turns of the first two shapes cover
            // every other line here, and the duplicate check skips those lines.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            { LeftMatchCount = 2, TopMatchCount = 1, BottomMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            { LeftMatchCount = 2, RightMatchCount = 1, BottomMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            { LeftMatchCount = 1, RightMatchCount = 2, BottomMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            { TopMatchCount = 1, RightMatchCount = 2, BottomMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            { LeftMatchCount = 2, RightMatchCount = 1, BottomMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5LWithExtra1)
            { LeftMatchCount = 1, RightMatchCount = 2, BottomMatchCount = 2 });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5L)
            { LeftMatchCount = 2, BottomMatchCount = 2 });
            // This shape is one of the previous line's turns, so it adds nothing.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5L)
            { RightMatchCount = 2, BottomMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Bomb, eBonusFormationType.Match5T)
            { LeftMatchCount = 1, RightMatchCount = 1, BottomMatchCount = 2 });

            // AddMatchConfig sets the rocket type for each orientation. {Left 1, Right 2} becomes
            // Bonus_HRocket as {Top 1, Bottom 2} and {Top 2, Bottom 1}, and Bonus_VRocket in both
            // left-right forms. The next line only repeats turns already added.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_HRocket, eBonusFormationType.Match4)
            { LeftMatchCount = 1, RightMatchCount = 2 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_HRocket, eBonusFormationType.Match4)
            { LeftMatchCount = 2, RightMatchCount = 1 });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            { TopMatchCount = 1, RightMatchCount = 1, BottomMatchCount = 1, HasRightBottom = true });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            { TopMatchCount = 1, LeftMatchCount = 1, BottomMatchCount = 1, HasLeftBottom = true });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            { RightMatchCount = 1, BottomMatchCount = 2, HasRightBottom = true});
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4SquareWithExtra1)
            { LeftMatchCount = 1, BottomMatchCount = 2, HasLeftBottom = true });

            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_Kite, eBonusFormationType.Match4Square)
            { RightMatchCount = 1, BottomMatchCount = 1, HasRightBottom = true });

            // The landing cell either sits in the middle of three or at one end with two beyond
            // it. The middle form yields two entries and the end form four.
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_None, eBonusFormationType.Match3)
            { LeftMatchCount = 1, RightMatchCount = 1 });
            AddMatchConfig(new SwapMatchConfig(EBonusType.Bonus_None, eBonusFormationType.Match3)
            { LeftMatchCount = 0, RightMatchCount = 2 });

            for (int index = 0; index < SwapMatchConfigs.Count; index++)
            {
                SwapMatchConfig config = SwapMatchConfigs[index];
                if (!SwapMatchConfigDicts.ContainsKey(config.BonusFormationType))
                {
                    SwapMatchConfigDicts.Add(config.BonusFormationType, new List<SwapMatchConfig>());
                }
                SwapMatchConfigDicts[config.BonusFormationType].Add(config);
            }

            // CheckHasSwapMatch compares arms with >=, so these smallest shapes are enough to tell
            // whether any match forms. For example, Match5L's {Left 2, Bottom 2} already meets the
            // Match3 entry {Left 2}.
            CheckSwapMatchConfigs.AddRange(SwapMatchConfigDicts[eBonusFormationType.Match3]);
            CheckSwapMatchConfigs.AddRange(SwapMatchConfigDicts[eBonusFormationType.Match4Square]);
        }

        /// <summary>
        /// Compares geometry only, meaning the four arm counts and four corner flags; bonus and
        /// formation types are ignored.
        /// </summary>
        private static bool hasMatchConfig(SwapMatchConfig config)
        {
            for (int index = 0; index < SwapMatchConfigs.Count; index++)
            {
                if (SwapMatchConfigs[index].LeftMatchCount == config.LeftMatchCount &&
                    SwapMatchConfigs[index].RightMatchCount == config.RightMatchCount &&
                    SwapMatchConfigs[index].TopMatchCount == config.TopMatchCount &&
                    SwapMatchConfigs[index].BottomMatchCount == config.BottomMatchCount &&
                    SwapMatchConfigs[index].HasLeftTop == config.HasLeftTop &&
                    SwapMatchConfigs[index].HasRightTop == config.HasRightTop &&
                    SwapMatchConfigs[index].HasLeftBottom == config.HasLeftBottom &&
                    SwapMatchConfigs[index].HasRightBottom == config.HasRightBottom)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each pass builds a new config a quarter turn from the previous one. The bottom arm
        /// becomes left, right becomes bottom, top becomes right and left becomes top, and the
        /// corners move the same way. Four passes return to the start, so the original shape is
        /// added on the last pass unless an earlier turn already matched it.
        /// </summary>
        private static void AddMatchConfig(SwapMatchConfig config)
        {
            for (int index = 0; index < 4; index++)
            {
                config = new SwapMatchConfig(config.BonusType, config.BonusFormationType)
                {
                    LeftMatchCount = config.BottomMatchCount,
                    BottomMatchCount = config.RightMatchCount,
                    RightMatchCount = config.TopMatchCount,
                    TopMatchCount = config.LeftMatchCount,
                    HasLeftTop = config.HasLeftBottom,
                    HasRightTop = config.HasLeftTop,
                    HasRightBottom = config.HasRightTop,
                    HasLeftBottom = config.HasRightBottom
                };

                if (!hasMatchConfig(config))
                {
                    if (config.BonusType == EBonusType.Bonus_HRocket || config.BonusType == EBonusType.Bonus_VRocket)
                    {
                        // Rocket direction follows the turned arms: any left arm gives
                        // Bonus_VRocket, otherwise Bonus_HRocket. The next pass starts from this
                        // changed object, but the type is decided again there.
                        config.BonusType = config.LeftMatchCount > 0 ? EBonusType.Bonus_VRocket : EBonusType.Bonus_HRocket;
                    }
                    SwapMatchConfigs.Add(config);
                }
            }
        }

        /// <summary>
        /// Counts matching cells to the left of toPosition, stopping at the first miss or after
        /// two. It returns 0 when the chip comes from the left, because that cell is fromPosition,
        /// which receives the other chip. For example, from (3,5) to (4,5) gives 0, while from
        /// (5,5) to (4,5) checks (3,5) and then (2,5).
        /// </summary>
        public static int GetLeftMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.X < toPosition.X)
            {
                return 0;
            }
            int count = 0;
            for (int numLeft = toPosition.X - 1; numLeft >= toPosition.X - 2; numLeft--)
            {
                if (matchFunc(fromCell, new Position(numLeft, toPosition.Y)))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Mirrors GetLeftMatchCount: it is skipped when the chip comes from the right, and
        /// otherwise checks X + 1 and then X + 2.
        /// </summary>
        public static int GetRightMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.X > toPosition.X)
            {
                return 0;
            }
            int count = 0;
            for (int numRight = toPosition.X + 1; numRight <= toPosition.X + 2; numRight++)
            {
                if (matchFunc(fromCell, new Position(numRight, toPosition.Y)))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Up means Y + 1. The count is skipped when fromPosition lies above, and otherwise checks
        /// Y + 1 and then Y + 2.
        /// </summary>
        public static int GetUpMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.Y > toPosition.Y)
            {
                return 0;
            }
            int count = 0;
            for (int numUp = toPosition.Y + 1; numUp <= toPosition.Y + 2; numUp++)
            {
                if (matchFunc(fromCell, new Position(toPosition.X, numUp)))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Down means Y - 1. The count is skipped when fromPosition lies below, and otherwise
        /// checks Y - 1 and then Y - 2.
        /// </summary>
        public static int GetDownMatchCount(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            if (fromPosition.Y < toPosition.Y)
            {
                return 0;
            }
            int count = 0;
            for (int numDown = toPosition.Y - 1; numDown >= toPosition.Y - 2; numDown--)
            {
                if (matchFunc(fromCell, new Position(toPosition.X, numDown)))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Each corner helper tests the single diagonal neighbour of toPosition, whichever side the
        /// chip comes from.
        /// </summary>
        public static bool HasLeftUpMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X - 1, toPosition.Y + 1));
        }

        public static bool HasRightUpMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X + 1, toPosition.Y + 1));
        }

        public static bool HasLeftDownMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X - 1, toPosition.Y - 1));
        }

        public static bool HasRightDownMatch(Cell fromCell, Position fromPosition, Position toPosition, Func<Cell, Position, bool> matchFunc)
        {
            return matchFunc(fromCell, new Position(toPosition.X + 1, toPosition.Y - 1));
        }

        /// <summary>
        /// Tests one direction only: whether fromCell's chip, moved onto toPos, completes a three
        /// in a row or a square. It returns false before any counting when either cell is null,
        /// when fromCell lacks matchable or swappable chips, or when either cell is flagged
        /// BlockSwap.
        /// </summary>
        public static bool CheckHasSwapMatch(Cell fromCell, Position fromPos, Cell toCell, Position toPos, Func<Cell, Position, bool> matchFunc)
        {
            if (fromCell == null || toCell == null)
            {
                return false;
            }

            if (!fromCell.HasMatchChips || !fromCell.HasSwapChips || fromCell.HasFlag(eCellFlag.BlockSwap))
            {
                return false;
            }

            // && binds first, so toCell fails only when it has default-layer chips but no swap
            // chips, or when it is flagged BlockSwap. A toCell with no default-layer chips passes.
            if (toCell.HasDefaultLayerChips && !toCell.HasSwapChips || toCell.HasFlag(eCellFlag.BlockSwap))
            {
                return false;
            }

            int leftMatchCount = GetLeftMatchCount(fromCell, fromPos, toPos, matchFunc);
            int rightMatchCount = GetRightMatchCount(fromCell, fromPos, toPos, matchFunc);
            int upMatchCount = GetUpMatchCount(fromCell, fromPos, toPos, matchFunc);
            int downMatchCount = GetDownMatchCount(fromCell, fromPos, toPos, matchFunc);

            bool hasLeftUp = HasLeftUpMatch(fromCell, fromPos, toPos, matchFunc);
            bool hasRightUp = HasRightUpMatch(fromCell, fromPos, toPos, matchFunc);
            bool hasLeftDown = HasLeftDownMatch(fromCell, fromPos, toPos, matchFunc);
            bool hasRightDown = HasRightDownMatch(fromCell, fromPos, toPos, matchFunc);

            for (int index = 0; index < CheckSwapMatchConfigs.Count; index++)
            {
                SwapMatchConfig config = CheckSwapMatchConfigs[index];

                // A config fits when every arm reaches at least its length, and extra matching
                // cells never disqualify it. For example, from (3,5) to (4,5) with (5,5) and (6,5)
                // matching gives a right count of 2, which meets {Right 2}. A right count of 1, a
                // down count of 1 and a matching (5,4) meet the square.
                if (leftMatchCount >= config.LeftMatchCount &&
                    rightMatchCount >= config.RightMatchCount &&
                    upMatchCount >= config.TopMatchCount &&
                    downMatchCount >= config.BottomMatchCount)
                {
                    // Corner flags are demanded only when set. A failed corner moves on to the
                    // next config rather than ending the search.
                    if (config.HasLeftTop && !hasLeftUp) continue;
                    if (config.HasRightTop && !hasRightUp) continue;
                    if (config.HasLeftBottom && !hasLeftDown)continue;
                    if (config.HasRightBottom && !hasRightDown)continue;
                    return true;
                }
            }
            return false;
        }
    }
}
