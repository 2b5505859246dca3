/*
 * Dialogue event record made of the base fields plus the dialogue ID, the current line number
 * within it and how many taps or swipes the player made, tagged Dialogue.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 对话相关数据

    /// <summary>
    /// 用户对话数据
    /// </summary>
    public class BIDialogueData
    {
        /// <summary>
        /// 对话ID
        /// </summary>
        public int DialogueID;
        /// <summary>
        /// 当前对话的具体编号
        /// </summary>
        public int DialogueNo;
        /// <summary>
        /// 点击或者滑动屏幕的次数
        /// </summary>
        public int Click;

        public BIDialogueData()
        {

        }
    }

    /// <summary>
    /// 用户对话相关数据
    /// </summary>
    public class BIDialogueInfo : BIBaseInfo
    {
        /// <summary>
        /// Click counts taps and swipes together as one number.
        /// </summary>
        public BIDialogueData staData = new BIDialogueData();

        public BIDialogueInfo()
        {
            Event = eBIEventType.Dialogue.ToString();
        }
    }

    #endregion


}
