/*
 * Revenue event record made of the base fields plus the amount, the product type and ID, and a
 * payment-method code, tagged Revenue.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 收入相关数据
    /// <summary>
    /// 用户充值数据
    /// </summary>
    public class BIRevenueData
    {
        /// <summary>
        /// 交易额（分）
        /// </summary>
        public int RevenueUsd;
        /// <summary>
        /// 道具类型，见道具类型表
        /// </summary>
        public int ProductType;
        /// <summary>
        /// 道具id，具体见道具表
        /// </summary>
        public int ProductId;
        /// <summary>
        /// 付费方式：1-充值   2-操作付费
        /// </summary>
        public int PayType;

        public BIRevenueData()
        {

        }
    }

    public class BIRevenueInfo : BIBaseInfo
    {
        /// <summary>
        /// RevenueUsd is in cents according to its comment, so a payment of 4.99 is stored as 499.
        /// </summary>
        public BIRevenueData staData = new BIRevenueData();

        public BIRevenueInfo()
        {
            Event = eBIEventType.Revenue.ToString();
        }
    }
    #endregion
}
