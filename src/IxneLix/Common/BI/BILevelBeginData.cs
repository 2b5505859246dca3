/*
 * Level-start event record made of the base fields plus the level ID and three pre-level booster
 * values, tagged LevelBegin. The three booster fields are numbered slots, and their comments tie
 * them to cargo, weather and M_Station.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 关卡开始数据
    /// <summary>
    /// 关卡开始数据
    /// </summary>
    public class BILevelBeginData
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int Level;
        /// <summary>
        /// 开始时货物
        /// </summary>
        public int FrontBoosters1;
        /// <summary>
        /// 开始时天气
        /// </summary>
        public int FrontBoosters2;
        /// <summary>
        /// 开始是M_Station
        /// </summary>
        public int FrontBoosters3;

        public BILevelBeginData()
        {

        }
    }

    public class BILevelBeginInfo : BIBaseInfo
    {
        /// <summary>
        /// Allocated with the record; any slot left unset reports 0.
        /// </summary>
        public BILevelBeginData staData = new BILevelBeginData();

        public BILevelBeginInfo()
        {
            Event = eBIEventType.LevelBegin.ToString();
        }
    }
    #endregion
}
