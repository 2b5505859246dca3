namespace IxneLix.Common.Game
{
    public enum eCellFlag
    {
        UnReachableByGravity = 1 << 0,
        UnReachable = 1 << 2,
        UnReachableDirectly = 1 << 3,
        MarkAsEndOfChain = 1 << 4,
        BlockSwap = 1 << 5,
        BlockMove = 1 << 6,
        BlockMatch = 1 << 7,
        BlockHammer = 1 << 8,
        DestroyProtect = 1 << 9,
        NoReshuffe = 1 << 10,
        NoMatch = 1 << 11,
        NoBoosters = 1 << 12,
        Area = 1 << 13,

        UpWall = 1 << 15,
        RightWall = 1 << 16,
        DownWall = 1 << 17,
        LeftWall = 1 << 18,

        KiteFlyTargetCandidate = 1 << 19,
        KiteFlyTarget = 1 << 20,
        BlockRainbowSelect = 1 << 21,

        HaveInitFixedChip = 1 << 22
    }

}
