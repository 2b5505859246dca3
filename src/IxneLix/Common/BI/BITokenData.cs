/*
 * Currency event record made of the base fields plus a receive or spend action, the currency type,
 * the source platform code and the amount, tagged Token.
 */
using System;
using UnityEngine;


namespace IxneLix.Common.BI
{
    #region 货币相关数据
    /// <summary>
    /// 用户Token数据
    /// </summary>
    public class BITokenData
    {
        /// <summary>
        /// 当前的操作 1-接收 2-花费
        /// </summary>
        public int Action;
        /// <summary>
        /// 货币类型
        /// </summary>
        public int TokenType;
        /// <summary>
        /// 获得具体平台，具体见平台类型表
        /// </summary>
        public int ActionDetail;
        /// <summary>
        /// 具体操作Token的数量
        /// </summary>
        public int Num;

        public BITokenData()
        {

        }
    }

    public class BITokenInfo : BIBaseInfo
    {
        /// <summary>
        /// All four details are ints that stay 0 until set; 0 is not one of the Action codes.
        /// </summary>
        public BITokenData staData = new BITokenData();

        public BITokenInfo()
        {
            Event = eBIEventType.Token.ToString();
        }
    }
    #endregion
}
