/*
 * Quest event record made of the base fields plus the quest ID, an amount and the currency type it
 * concerns, tagged Quest.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 用户直接获取任务相关数据

    /// <summary>
    /// 任务数据
    /// </summary>
    public class BIQuestData
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int QuestId;
        /// <summary>
        /// 数量
        /// </summary>
        public int Num;
        /// <summary>
        /// 货币类型
        /// </summary>
        public int TokenType;

        public BIQuestData()
        {

        }
    }

    public class BIQuestInfo : BIBaseInfo
    {
        /// <summary>
        /// Allocated with the record; each detail stays 0 until a caller sets it.
        /// </summary>
        public BIQuestData staData = new BIQuestData();

        public BIQuestInfo()
        {
            Event = eBIEventType.Quest.ToString();
        }
    }

    #endregion
}
