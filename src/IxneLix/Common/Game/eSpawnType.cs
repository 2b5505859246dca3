/*
 * Lists the ways a chip is spawned, with Default at 0.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// 生成类型
    /// </summary>
    public enum eSpawnType
    {
        Default,
        CombineToBonus,
        TurnIntoBonus,
        StepToBonus,
    }

}
