/*
 * Gives each cell flag its own bit so flags combine in one int. Aliases reuse a bit, so testing
 * Block is the same as testing UnReachable. The wall bits 15 to 18 keep eWallMask's Top, Right,
 * Bottom, Left order, so shifting a wall mask left by 15 gives the matching flags; for example,
 * Hor, which is 10, becomes RightWall | LeftWall.
 */
namespace IxneLix.Common.Game
{
    public enum eCellFlag
    {
        UnReachableByGravity = 1 << 0,
        BelongToRandomGroup = 1 << 1,
        UnReachable = 1 << 2,
        Block = UnReachable,
        UnReachableDirectly = 1 << 3,
        MarkAsEndOfChain = 1 << 4,
        BlockSwap = 1 << 5,
        BlockMove = 1 << 6,
        BlockMatch = 1 << 7,
        BlockHammer = 1 << 8,
        UnBreakable = BlockHammer,
        DestroyProtect = 1 << 9,
        DestroyLock = DestroyProtect,
        NoReshuffe = 1 << 10,
        NoMatch = 1 << 11,
        NoBoosters = 1 << 12,
        Area = 1 << 13,
        CreateClean = 1 << 14,

        UpWall = 1 << 15,
        RightWall = 1 << 16,
        DownWall = 1 << 17,
        LeftWall = 1 << 18,

        KiteFlyTargetCandidate = 1 << 19,
        KiteFlyTarget = 1 << 20,
        KiteFly = KiteFlyTarget,
        Kite = KiteFlyTarget,
        BlockRainbowSelect = 1 << 21,

        HaveInitFixedChip = 1 << 22,

        // 1 << 23 and 1 << 24: CellFlag
        CrossLine = 1 << 25,
        DestroyProtect_Kite = 1 << 26,
        Rainbow = 1 << 27,
        DoubleClick_ForbidOperation = 1 << 29,
        // birth points and chips a kite must not target; nothing sets them yet
        NormalBuildingBirthPoint = 1 << 28,
        /// <summary>
        /// This name and the three after it share bit 28 with NormalBuildingBirthPoint, so a flag
        /// set holding ShakyChip also holds KiteAccelerateBirthPoint.
        /// </summary>
        KiteAccelerateBirthPoint = NormalBuildingBirthPoint,
        ScatterBirthPoint = NormalBuildingBirthPoint,
        RocketTargetCandidate = NormalBuildingBirthPoint,
        ShakyChip = NormalBuildingBirthPoint,
    }

}
