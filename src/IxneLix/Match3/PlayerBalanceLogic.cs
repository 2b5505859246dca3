/*
 * Keeps the player's four currencies and regenerates hearts over time. OnLoadData makes sure the
 * profile has a balance record, binds m_Balance to that same object and runs UpdateLives once.
 * AddMoney changes one field, caps hearts at the configured maximum, logs non-heart changes to BI
 * and broadcasts a deep-cloned snapshot through NoticeMoneyUpdate. UpdateLives runs again on every
 * PlayerLogic update. Each run turns the seconds elapsed since lives_cd_timepoint into whole
 * hearts and adds them through AddMoney.
 */
using System;
using IxneLix.Common.BI;
using IxneLix.Common.Config;
using UnityEngine;
using ProtoBuf;
using LitJson;

namespace IxneLix.Match3
{
	public class PlayerBalanceLogic : PlayerLogicBase
	{
        /// <summary>
        /// Same object as m_PlayerData.balance, so every change here is already in the profile and
        /// OnSaveData has nothing to copy back.
        /// </summary>
        private PBPlayerBalance m_Balance;
        /// <summary>
        /// Seconds until the next heart. Only UpdateLives writes it, and only while hearts are
        /// below the maximum, so at full hearts it keeps its last value.
        /// </summary>
        private int _leftSecondsToUpdateLives;
        public int LeftSecondsToUpdateLives
        {
            get { return _leftSecondsToUpdateLives; }
        }

        public PlayerBalanceLogic() : base()
        {
            
        }
        
        override protected void OnLoadData()
        {
            // A profile without a balance record gets an empty one, with all currencies and the
            // timer at zero.
            if (m_PlayerData.balance == null)
            {
                m_PlayerData.balance = new PBPlayerBalance();
            }
            m_Balance = m_PlayerData.balance;
            // lives_cd_timepoint is saved with the profile, so this call credits hearts
            // regenerated while the game was closed.
            UpdateLives();
            
            Debug.LogFormat("Load player balance {0}", JsonMapper.ToJson(m_Balance));
        }

        
        override protected void RegisterMessages()
        {
            // The reply to a balance request is the ordinary balance broadcast, not a response to
            // that one caller.
            GameMessageManager.GetInstance().RegisterHandler<PBBalanceRequest>(EMessageId.MSG_Balance_Request, OnBalanceRequest);
        }

        private void OnBalanceRequest(PBBalanceRequest request, EMessageCode code)
        {
            NoticeMoneyUpdate();
        }
        
        override protected void OnSaveData()
        {
        }

        public int GetMoney(ECurrencyXType type)
        {
            switch (type)
            {
                case ECurrencyXType.Currency_Coin:
                    return m_Balance.gold_coin;

                case ECurrencyXType.Currency_Star:
                    return m_Balance.star;

                case ECurrencyXType.Currency_Heart:
                    return m_Balance.heart;

                case ECurrencyXType.Currency_Dye:
                    return m_Balance.dye;
            }
            // A currency type not listed above reads as 0.
            return 0;
        }

        public bool HasEnoughMoneyFor(ECurrencyXType type, int amount)
        {
            int curValue = GetMoney(type);
            // Example: with 10 coins, an amount of 12 gives -2 and fails, while an amount of 10
            // gives 0 and passes.
            if (curValue - amount < 0)
            {
                return false;
            }
            return true;
        }

        public void AddMoney(ECurrencyXType type, int amount, eBITokenActionSource src)
        {
            // Returns before any logging or broadcast, so an UpdateLives run that earns no hearts
            // sends no notice.
            if (amount == 0)
            {
                return;
            }

            switch (type)
            {
                case ECurrencyXType.Currency_Coin:
                     m_Balance.gold_coin += amount;
                    break;

                case ECurrencyXType.Currency_Star:
                    m_Balance.star += amount;
                    break;

                case ECurrencyXType.Currency_Heart:
                    m_Balance.heart += amount;
                    PBGameConfig heartConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
                    // Falls back to a cap of 5 when game_config is missing. Only the upper bound
                    // is applied here.
                    int maxHearts = heartConfig != null ? (int)heartConfig.max_lives : 5;
                    if (m_Balance.heart > maxHearts)
                    {
                        m_Balance.heart = maxHearts;
                    }
                    break;

                case ECurrencyXType.Currency_Dye:
                    m_Balance.dye += amount;
                    break;

                default:
                    // An unlisted type changes nothing and sends no log or notice.
                    return;
            }

            // Heart changes skip token logging; regenerated hearts are logged separately in
            // UpdateLives. The second argument is 1 for a gain and 2 for a spend, and the amount
            // is sent as an absolute value.
            if (type != ECurrencyXType.Currency_Heart)
            {
                BIManager.instance.LogToken((int)type, amount >= 0 ? 1 : 2, (int)src ,Mathf.Abs(amount));
            }

            NoticeMoneyUpdate();
        }

        public void NoticeMoneyUpdate()
        {
            if (m_Balance == null)
            {
                return;
            }

            PBBalanceNotice notice = new PBBalanceNotice();
            // The notice carries a copy, so receivers cannot change the live balance, and later
            // changes do not alter a notice already sent.
            notice.balance = Serializer.DeepClone(m_Balance);
            DoSendMessage(EMessageId.MSG_Balance_Notice, notice, EMessageCode.CODE_Success);
        }

        public void UpdateLives()
        {
            // Without game_config nothing happens, and the timer and the remaining seconds stay as
            // they were.
            PBGameConfig b = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
            if (b != null)
            {
                if (m_Balance.heart < b.max_lives)
                {
                    // ToFileTime counts 100 ns ticks, so dividing by TicksPerSecond gives whole
                    // seconds, the unit kept in lives_cd_timepoint.
                    long curTime = System.DateTime.Now.ToFileTime() / TimeSpan.TicksPerSecond;
                    // Zero marks an idle timer. It is started at the current time, so the first
                    // heart comes one full cooldown later.
                    if (m_Balance.lives_cd_timepoint == 0)
                    {
                        m_Balance.lives_cd_timepoint = curTime;
                    }

                    long timeCost = curTime - m_Balance.lives_cd_timepoint;
                    // A clock set back before the timepoint counts as no elapsed time instead of a
                    // negative reward.
                    if (timeCost < 0)
                    {
                        timeCost = 0;
                    }

                    // A configured cooldown of 0 becomes 1 second so the division below cannot
                    // divide by zero.
                    long UpdateTime = b.lives_cd_seconds == 0 ? 1 : b.lives_cd_seconds;
                    // Example: with a cooldown of 1800 and 4000 s elapsed, 2 hearts are earned and
                    // the timepoint moves forward 3600 s. The remaining 400 s carry over, so
                    // LeftSecondsToUpdateLives becomes 1400.
                    int rewardCount = (int)(timeCost / UpdateTime);
                    
                    // Example: with 4 hearts, a maximum of 5 and 2 hearts earned, only 1 is
                    // granted and the timer goes idle.
                    if (m_Balance.heart + rewardCount > b.max_lives)
                    {
                        m_Balance.lives_cd_timepoint = 0;
                        rewardCount = (int)b.max_lives - m_Balance.heart;
                    }
                    else
                    {
                        m_Balance.lives_cd_timepoint += rewardCount * UpdateTime;
                    }
                    // A reward of 0 returns early inside AddMoney. A positive reward passes
                    // through its heart cap again.
                    AddMoney(ECurrencyXType.Currency_Heart, rewardCount, eBITokenActionSource.Auto);
                    
                    if (rewardCount > 0)
                    {
                        BIManager.instance.LogCostLives(rewardCount, 1, (int) eBILiveFreeGetType.Time, 0);
                    }
                    
                    int curTimeCost = (int)(timeCost % UpdateTime);
                    _leftSecondsToUpdateLives = (int) (UpdateTime - curTimeCost);
                }
                else
                {
                    // At or above the maximum the timer stays idle, so regeneration restarts from
                    // the moment the next heart is lost.
                    m_Balance.lives_cd_timepoint = 0;
                }
            }
        }
    }
}
