/*
 * Wraps an eSpawnType as an IParameters struct, copied by value when passed.
 */
namespace IxneLix.Common.Game
{
    public struct ParamSpawnChip : IParameters
    {
        public eSpawnType type;
    }

}
