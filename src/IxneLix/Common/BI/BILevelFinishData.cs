/*
 * Level-end event record made of the base fields plus the level's pass count, stars, coins, steps,
 * time taken and outcome state, tagged LevelFinish. Three string-keyed count tables record
 * boosters used before the level, boosters used inside it and boosters bought.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 关卡结束数据
    /// <summary>
    /// 关卡结束数据
    /// </summary>
    public class BILevelFinishData
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int Level;
        /// <summary>
        /// 当前关越过该关总次数
        /// </summary>
        public int Times;
        /// <summary>
        /// 得星数
        /// </summary>
        public int Star;
        /// <summary>
        /// 获得Soft数量
        /// </summary>
        public int Coin;
        /// <summary>
        /// 剩余步数
        /// </summary>
        public int LeftSteps;
        /// <summary>
        /// 额外步数
        /// </summary>
        public int AddSteps;
        /// <summary>
        /// 使用的前置道具记录
        /// </summary>
        public Dictionary<string, int> FrontBoosters;
        /// <summary>
        /// 本关内首接的道具
        /// </summary>
        public Dictionary<string, int> LevelBoosters;
        /// <summary>
        /// 购买的道具
        /// </summary>
        public Dictionary<string, int> AddBoosters;
        /// <summary>
        /// 通关耗时
        /// </summary>
        public int CostTime;
        /// <summary>
        /// 通关方式 1-闯关胜利  2-闯关失败  3-退出  4-取消
        /// </summary>
        public int State;

        /// <summary>
        /// Leaves the three booster dictionaries null, so a caller must assign each one before
        /// adding counts to it.
        /// </summary>
        public BILevelFinishData()
        {

        }
    }

    /// <summary>
    /// Built together with its detail object, so staData is ready to fill.
    /// </summary>
    public class BILevelFinishInfo : BIBaseInfo
    {
        public BILevelFinishData staData = new BILevelFinishData();

        public BILevelFinishInfo()
        {
            Event = eBIEventType.LevelFinish.ToString();
        }
    }
    #endregion
}
