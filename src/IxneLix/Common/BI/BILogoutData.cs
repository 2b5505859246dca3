/*
 * Logout event record made of the base fields plus the channel the user left through, tagged with
 * the event name PlayerOut.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 登出数据
    /// <summary>
    /// 用户退出数据
    /// </summary>
    public class BILogoutData
    {
        /// <summary>
        /// 用户退出渠道 
        /// </summary>
        public string LogoutChannel;

        public BILogoutData()
        {

        }
    }


    /// <summary>
    /// The event name comes from PlayerOut.
    /// </summary>
    public class BILogoutInfo : BIBaseInfo
    {
        public BILogoutData staData = new BILogoutData();

        public BILogoutInfo()
        {
            Event = eBIEventType.PlayerOut.ToString();
        }
    }
    #endregion
}
