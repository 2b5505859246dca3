namespace IxneLix.Common.Game
{
    /// <summary>
    /// 颜色炸弹，类似BonusRainbowLightning，但增加传递bonus类型功能
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="chip"></param>
    /// <param name="targetCell"></param>
    /// <param name="animFrame"></param>
    public delegate void RainbowLightningWithBonus(Position pos, ICellChip chip, ICell targetCell, int animFrame, Config.EBonusType bonusType);

}
