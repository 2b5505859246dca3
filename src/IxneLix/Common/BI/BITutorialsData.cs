/*
 * Tutorial event record made of the base fields plus the tutorial step and an action code for
 * start, finish or skip, tagged Tutorials.
 */
using System;
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region 引导数据
    /// <summary>
    /// 用户引导数据
    /// </summary>
    public class BITutorialsData
    {
        /// <summary>
        /// 引导阶段
        /// </summary>
        public int Tutorialsstep;
        /// <summary>
        /// 操作动作 1-开始 2-完成 3-跳过
        /// </summary>
        public int Action;

        public BITutorialsData()
        {

        }
    }

    public class BITutorialsInfo : BIBaseInfo
    {
        /// <summary>
        /// Both detail values start at 0, which is none of the action codes, until a caller sets
        /// them.
        /// </summary>
        public BITutorialsData staData = new BITutorialsData();

        public BITutorialsInfo()
        {
            Event = eBIEventType.Tutorials.ToString();
        }
    }
    #endregion
}
