namespace IxneLix.Match3
{
    /// <summary>
    /// 当本地玩家鉴赏家的基建状态步骤改变时
    /// </summary>
    /// <param name="gridIdx"></param>
    /// <param name="statusId"></param>
    /// <param name="stepIdx"></param>
    public delegate void HandlePlayerMapStatusStepIdxChange(int gridIdx, string statusId, int stepIdx);
}
