/*
 * Static helpers that forward player operations to the PlayerLogic instance from LogicSingleton,
 * fetched anew on every call. Currency changes go through BalanceLogic.AddMoney with the Other
 * action source. The infinite-lives flag goes through CharacterLogic, new-character and town hall
 * markers through EventLogic queries and removals, and permits through PlayerData.permit_datas.
 * Each Judge method pairs a balance check with an optional deduction that reuses the matching Add
 * method with a negated amount.
 */
using System.Collections.Generic;
using IxneLix.Common.BI;
using IxneLix.Common.Config;
using IxneLix.Match3;

namespace LuaFramework
{
    public static class PlayerDataProxy
    {
        static PlayerDataProxy()
        {
        }

        #region 角色
        public static void AddGold(int gold)
        {
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, gold, eBITokenActionSource.Other);
        }

        public static void AddDye(int dye)
        {
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Dye, dye, eBITokenActionSource.Other);
        }

        public static void AddStar(int star)
        {
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Star, star, eBITokenActionSource.Other);
        }

        /// <summary>
        /// Sets or removes the infinite-lives flag, then passes a zero heart change through
        /// AddPower, so AddMoney runs once more for hearts after the flag has changed.
        /// </summary>
        public static void PowerInfinite(bool state)
        {
            if (state)
            {
                LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.SetFlag(EPlayerFlag.PF_InfiniteLives);
            }
            else
            {
                LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.RemoveFlag(EPlayerFlag.PF_InfiniteLives);
            }
            AddPower(0);
        }

        public static void AddPower(int power)
        {
            LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Heart, power, eBITokenActionSource.Other);
            var infinite = LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.HasFlag(EPlayerFlag.PF_InfiniteLives);
        }

        /// <summary>
        /// Returns whether the coin balance is at least gold, and deducts it only when reduce is
        /// set and the check passes. With 100 coins, JudgeGold(30, true) returns true and adds -30;
        /// with 20 coins it returns false and leaves the balance unchanged. The other Judge methods
        /// follow the same pattern for their own currency.
        /// </summary>
        public static bool JudgeGold(int gold, bool reduce = false)
        {
            var curGold = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin);
            var result = curGold >= gold;
            if (reduce && result)
            {
                AddGold(-gold);
            }
            return result;
        }

        public static bool JudgeDye(int dye, bool reduce = false)
        {
            var curDye = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Dye);
            var result = curDye >= dye;
            if (reduce && result)
            {
                AddDye(-dye);
            }
            return result;
        }

        public static bool JudgeStar(int star, bool reduce = false)
        {
            var curStar = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Star);
            var result = curStar >= star;
            if (reduce && result)
            {
                AddStar(-star);
            }
            return result;
        }

        public static bool JudgePower(int power, bool reduce = false)
        {
            var curPower = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(ECurrencyXType.Currency_Heart);
            var result = curPower >= power;
            if (reduce && result)
            {
                AddPower(-power);
            }
            return result;
        }
        #endregion
        
        #region 人物信息
        /// <summary>
        /// Copies the character_id of each entry, in the order GetCharacterDatas returns them.
        /// </summary>
        public static int[] GetCharacterDatas()
        {
            var datas = LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.GetCharacterDatas();
            int[] array = new int[datas.Count];
            for (int i = 0; i < datas.Count; i++)
            {
                array[i] = datas[i].character_id;
            }
            return array;
        }

        /// <summary>
        /// Lists the pivotal_id of each pivotal entry belonging to the character with the given id.
        /// </summary>
        public static int[] GetCharacterPivotalDatas(int id)
        {
            var characterData = LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.GetCharacterData(id);
            int[] array = new int[characterData.pivotal_datas.Count];
            for (int i = 0; i < characterData.pivotal_datas.Count; i++)
            {
                array[i] = characterData.pivotal_datas[i].pivotal_id;
            }
            return array;
        }

        /// <summary>
        /// Picks, in order: int_param1 of the first PE_NewCharacter event, then int_param1 of the
        /// first PE_NewCharacterPivotal event, then the id of the first owned character. Returns 0
        /// when none of these exists.
        /// </summary>
        public static int GetNewCharacter()
        {
            var eventData = LogicSingleton<PlayerLogic>.GetInstance().EventLogic.GetPlayerFirstEventByType(EPlayerEventType.PE_NewCharacter, false);
            if (eventData != null)
            {
                return eventData.int_param1;
            }
            var pivotalEvent = LogicSingleton<PlayerLogic>.GetInstance().EventLogic.GetPlayerFirstEventByType(EPlayerEventType.PE_NewCharacterPivotal, false);
            if (pivotalEvent != null)
            {
                return pivotalEvent.int_param1;
            }

            var characters = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.character_datas;
            if (characters != null && characters.Count > 0)
            {
                return characters[0].character_id;
            }
            return 0;
        }

        /// <summary>
        /// True when an event of either new-character type is present.
        /// </summary>
        public static bool HasNewCharacter()
        {
            var state = LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(EPlayerEventType.PE_NewCharacter);
            if (state)
            {
                return true;
            }
            return LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(EPlayerEventType
                .PE_NewCharacterPivotal);
        }

        public static bool IsNewTownHall()
        {
            return LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(EPlayerEventType.PE_NewTownhall);
        }

        /// <summary>
        /// True when a PE_NewCharacter event exists for this character id; ChangeCharacterState
        /// removes that event.
        /// </summary>
        public static bool JudgeCharacterState(int id)
        {
            return LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(EPlayerEventType.PE_NewCharacter, id);
        }

        /// <summary>
        /// Returns int_param2 of the first PE_NewCharacterPivotal event for this id, or 0 when
        /// there is none.
        /// </summary>
        public static int JudgeCharacterPivotalState(int id)
        {
            var eventData = LogicSingleton<PlayerLogic>.GetInstance().EventLogic.GetPlayerFirstEventByType(EPlayerEventType.PE_NewCharacterPivotal, id, false);
            if (eventData != null)
            {
                return eventData.int_param2;
            }
            return 0;
        }

        public static void ChangeCharacterState(int id)
        {
            LogicSingleton<PlayerLogic>.GetInstance().EventLogic.RemovePlayerEventByType(EPlayerEventType.PE_NewCharacter, id);
        }

        /// <summary>
        /// Removes the pivotal event that matches both the character id and the pivotal id.
        /// </summary>
        public static void ChangePivotalState(int characterId,int pivotalId)
        {
            LogicSingleton<PlayerLogic>.GetInstance().EventLogic.RemovePlayerEventByType(EPlayerEventType.PE_NewCharacterPivotal, characterId, pivotalId);
        }
        #endregion

        #region 火车
        public static List<PBPermitData> GetPermitDatas()
        {
            return LogicSingleton<PlayerLogic>.GetInstance().PlayerData.permit_datas;
        }

        public static PBPermitData GetPermitData(int id)
        {
            // List.Find returns the first permit with this id, or null when none matches.
            return LogicSingleton<PlayerLogic>.GetInstance().PlayerData.permit_datas.Find(a => a.id == id);
        }

        public static void AddPermitData(PBPermitData permit)
        {
            // Appends without checking for an existing id, so while an earlier permit with the
            // same id remains, GetPermitData returns that earlier one.
            LogicSingleton<PlayerLogic>.GetInstance().PlayerData.permit_datas.Add(permit);
        }
        #endregion
    }
}
