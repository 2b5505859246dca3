/*
 * Registration event record made of the base fields plus an empty detail object, tagged with the
 * PlayerRegister event name.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 注册数据

    public class BIRegisterData
    {

        public BIRegisterData()
        {

        }
    }

    /// <summary>
    /// 用户注册数据
    /// </summary>
    public class BIRegisterInfo : BIBaseInfo
    {
        public BIRegisterData staData = new BIRegisterData();

        public BIRegisterInfo()
        {
            // Event holds the enum member's name as text.
            Event = eBIEventType.PlayerRegister.ToString();
        }
    }
    #endregion
}
