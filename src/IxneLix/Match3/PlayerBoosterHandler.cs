namespace IxneLix.Match3
{
    /// <summary>
    /// 当玩家拥有的boosters数量发生变化时
    /// </summary>
    /// <param name="boosterProductid"></param>
    /// <param name="quantity"></param>
    public delegate void HandlePlayerBoostersNumChanged(uint boosterProductid, uint quantity);
}
