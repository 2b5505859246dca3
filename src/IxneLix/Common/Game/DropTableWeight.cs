/*
 * Holds one weighted entry pairing a chip id and grade with an unsigned weight.
 */
namespace IxneLix.Common.Game
{
    public struct DropTableWeight
    {
        public uint Weight;
        public uint ChipId;
        public uint Grade;
    }

}
