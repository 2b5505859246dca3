/*
 * Dialogue-choice event record made of the base fields plus the dialogue ID, an option ID and
 * whether that option was picked, tagged Selection.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 选项相关数据
    /// <summary>
    /// 用户选项数据
    /// </summary>
    public class BISelectionData
    {
        /// <summary>
        /// 对话ID
        /// </summary>
        public int DialogueID;
        /// <summary>
        /// 选择项的ID
        /// </summary>
        public int SelectionID;
        /// <summary>
        /// 是否选择：0-否 1-是
        /// </summary>
        public int Select;

        public BISelectionData()
        {

        }
    }

    /// <summary>
    /// 用户选项相关数据
    /// </summary>
    public class BISelectionInfo : BIBaseInfo
    {
        /// <summary>
        /// One record covers one option, so Select is 1 for the option picked and 0 for one passed
        /// over.
        /// </summary>
        public BISelectionData staData = new BISelectionData();

        public BISelectionInfo()
        {
            Event = eBIEventType.Selection.ToString();
        }
    }
    #endregion
}
