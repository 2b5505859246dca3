/*
 * Holds the booster inventory, keyed by product id, and routes packed reward items to other
 * modules. OnLoadData copies the saved booster bag into the dictionary, and OnSaveData writes it
 * back. AddBooster and RemoveBooster raise HandlePlayerBoostersNumChanged with the resulting
 * count. AddPackedItem sends coin, star and dye items to the balance module and progress items to
 * the task module as a trigger event.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Match3
{
    /// <summary>
    /// Receives the product id and the quantity left after the change.
    /// </summary>
    public delegate void HandlePlayerBoostersNumChanged(uint productId, uint finalCount);
	/// <summary>
	/// 玩家道具管理模块
	/// </summary>
	public class PlayerItemLogic : PlayerLogicBase
	{
		private Dictionary<uint, PBBoosterData> _boosters = new Dictionary<uint, PBBoosterData>();

        public event HandlePlayerBoostersNumChanged HandlePlayerBoostersNumChanged;
		public PlayerItemLogic() : base()
		{
            
		}
        
		override protected void OnLoadData()
		{
            if (m_PlayerData.booster_bag != null)
            {
                for (int i = 0; i < m_PlayerData.booster_bag.boosters.Count; i++)
                {
                    PBBoosterData data = m_PlayerData.booster_bag.boosters[i];
                    // If the saved bag repeats a product id, the first record is kept and later
                    // ones are dropped.
                    if (!_boosters.ContainsKey(data.booster_product_id))
                    {
                        _boosters.Add(data.booster_product_id, data);
                    }
                }
            }
		}
        
		override protected void RegisterMessages()
		{

		}

		override protected void OnSaveData()
		{
            // With no entries the saved bag is left as it was, which may be null. Boosters that
            // reach zero stay in the dictionary and are saved with quantity 0.
            if (_boosters.Count > 0)
            {
                if (m_PlayerData.booster_bag == null)
                {
                    m_PlayerData.booster_bag = new PBBoosterBag();
                }
                m_PlayerData.booster_bag.boosters.Clear();
                foreach (var booster in _boosters.Values)
                {
                    m_PlayerData.booster_bag.boosters.Add(booster);
                }
            }
		}

		public uint GetBoosterQuantity(uint boosterProductId)
		{
			PBBoosterData data;
			if (_boosters.TryGetValue(boosterProductId, out data))
			{
				return data.quantity;
			}
			return 0;
		}

		public void RemoveBooster(uint productId , uint quantity)
		{
			PBBoosterData data;
			uint finalCount = 0;
			if (_boosters.TryGetValue(productId , out data))
			{
				// quantity is unsigned, so it is clamped to zero instead of subtracted. Example: 2
				// minus 3 would otherwise wrap to 4294967295.
				if (data.quantity < quantity)
				{
					data.quantity = 0;
				}
				else
				{
					data.quantity -= quantity;
				}
				finalCount = data.quantity;
			}

            // Raised even when the product is unknown, reporting a count of 0.
            if (HandlePlayerBoostersNumChanged != null)
            {
                HandlePlayerBoostersNumChanged(productId, finalCount);
            }
        }

		public void AddBooster(uint productId, uint quantity , bool notify = true)
		{
			PBBoosterData data;
			uint finalCount = 0;
			if(_boosters.TryGetValue(productId, out data))
			{
				data.quantity += quantity;
				finalCount = data.quantity;
			}
			else
			{
				data = new PBBoosterData();
				data.booster_product_id = productId;
				data.quantity = quantity;
				_boosters.Add(productId, data);
				finalCount = quantity;
			}
            // Passing notify as false stores the change without raising the event.
            if (HandlePlayerBoostersNumChanged != null && notify)
            {
                HandlePlayerBoostersNumChanged(productId, finalCount);
            }
        }

        public void AddPackedItem(PBPackedItem pack, int eventRelateId = 0)
        {
            if (pack == null)
            {
                return;
            }

            if (pack.item_type == EItemType.Item_Unknown)
            {
                return;
            }

            if(pack.item_type == EItemType.Item_Coin)
            {
                // Coins and dye are credited with source Auto and stars with source Award. Each of
                // these returns, so only one action runs per pack.
                LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, pack.unit_num, IxneLix.Common.BI.eBITokenActionSource.Auto);
                return;
            }

			if (pack.item_type == EItemType.Item_Star)
			{
				LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Star, pack.unit_num, IxneLix.Common.BI.eBITokenActionSource.Award);
				return;
			}

			if (pack.item_type == EItemType.Item_Dye)
			{
				LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Dye, pack.unit_num, IxneLix.Common.BI.eBITokenActionSource.Auto);
				return;
			}

            // eventRelateId is used only here. Item types not handled above are ignored.
            if (pack.item_type == EItemType.Item_ParentProgress)
            {
                PBEventTrigger treasureEvent = new PBEventTrigger();
                treasureEvent.event_code = ETriggerEvent.Event_TaskProgressPoint;
                treasureEvent.relate_id = eventRelateId;
                treasureEvent.amount = pack.unit_num;
                LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.DispatchTriggerEvent(treasureEvent);
            }
        }
	}
}
