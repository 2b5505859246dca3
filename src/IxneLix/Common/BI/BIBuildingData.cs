/*
 * Building event record made of the base fields plus the building ID, a 0-or-1 completion flag and
 * a hero ID, tagged Building.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 建筑建设相关数据

    /// <summary>
    /// 用户游戏建筑数据
    /// </summary>
    public class BIBuildingData
    {
        /// <summary>
        /// 建筑ID
        /// </summary>
        public int Building;
        /// <summary>
        /// 建筑建设完成：0-否 1-是
        /// </summary>
        public int HeroFinish;
        /// <summary>
        /// 英雄ID
        /// </summary>
        public int HeroId;

        public BIBuildingData()
        {

        }
    }

    /// <summary>
    /// 用户游戏建筑相关数据
    /// </summary>
    public class BIBuildingInfo : BIBaseInfo
    {
        /// <summary>
        /// HeroFinish holds the building-complete flag, 0 or 1, next to the hero ID.
        /// </summary>
        public BIBuildingData staData = new BIBuildingData();

        public BIBuildingInfo()
        {
            Event = eBIEventType.Building.ToString();
        }
    }
    #endregion
}
