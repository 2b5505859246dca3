/*
 * Lives event record made of the base fields plus the size of the change, an add or remove code, a
 * text detail whose meaning depends on the source, and an unlimited-lives flag, tagged Lives.
 */
using System;
using UnityEngine;

namespace IxneLix.Common.BI
{
    #region Lives相关数据
    /// <summary>
    /// 用户生命相关数据
    /// </summary>
    public class BICostLivesData
    {
        /// <summary>
        /// 生命数量变化
        /// </summary>
        public int Num;
        /// <summary>
        /// 操作动作 1-增加 2-减少
        /// </summary>
        public int Action;
        /// <summary>
        /// 具体操作，根据TokenType类型取值不同
        /// 如为关卡，为关卡id;如为道具，为道具id,2-replay
        /// </summary>
        public string ActionDetail;
        /// <summary>
        /// 当前是否处于无限生命周期：0-否  1-是
        /// </summary>
        public int Limitless;

        public BICostLivesData()
        {

        }
    }

    public class BICostLivesInfo : BIBaseInfo
    {
        /// <summary>
        /// ActionDetail is a string so it can carry either a level ID or a booster ID.
        /// </summary>
        public BICostLivesData staData = new BICostLivesData();

        public BICostLivesInfo()
        {
            Event = eBIEventType.Lives.ToString();
        }
    }
    #endregion
}
