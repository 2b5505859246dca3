/*
 * Login event record made of the base fields plus a detail object that holds the login channel,
 * tagged with the PlayerLogin event name.
 */
using UnityEngine;


namespace IxneLix.Common.BI
{
    #region 登陆数据
    /// <summary>
    /// 用户登陆数据
    /// </summary>
    public class BILoginData
    {
        /// <summary>
        /// 登陆渠道，如google,fb
        /// </summary>
        public string LoginChannel;

        public BILoginData()
        {

        }
    }


    /// <summary>
    /// 用户登陆数据
    /// </summary>
    public class BILoginInfo : BIBaseInfo
    {
        /// <summary>
        /// Allocated with the record, so LoginChannel can be set directly; it stays null until
        /// then.
        /// </summary>
        public BILoginData staData = new BILoginData();

        public BILoginInfo()
        {
            Event = eBIEventType.PlayerLogin.ToString();
        }
    }

    #endregion
}
