/*
 * Shows the player's star, coin, life and dye counts. The handler for balance notices is
 * registered once at Awake, and every enable sends a balance request whose reply fills the four
 * text fields.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Common.BI;

namespace IxneLix.Match3
{
    public class GameViewUIPanel : UIPanelBase
    {
        public Text m_StarNum;
        public Text m_CoinNum;
        public Text m_LivesNum;
        public Text m_DyeNum;

        protected override void Awake()
        {
            base.Awake();
            MonoBehaviourSingleton<GameMessageManager>.GetInstance().RegisterHandler<PBBalanceNotice>(EMessageId.MSG_Balance_Notice, OnBalanceNotice);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The request carries no payload; the reply arrives through OnBalanceNotice.
            MonoBehaviourSingleton<GameMessageManager>.GetInstance().SendMessage<PBBalanceRequest>(EMessageId.MSG_Balance_Request, null, EMessageCode.CODE_Success);
        }

        private void OnBalanceNotice(PBBalanceNotice notice, EMessageCode code)
        {
            // The whole notice is logged as indented JSON before its fields are copied.
            Debug.LogFormat("Balance update: {0}", JsonUtility.ToJson(notice, true));

            PBPlayerBalance balance = notice.balance;

            m_StarNum.text = balance.star.ToString();
            m_CoinNum.text = balance.gold_coin.ToString();
            m_LivesNum.text = balance.heart.ToString();
            m_DyeNum.text = balance.dye.ToString();
        }
    }
}
