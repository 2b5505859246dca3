/*
 * Singleton that owns the player profile and the seven sub-modules that manage parts of it.
 * InitLogic builds the modules and loads the profile. If no profile exists it makes one from the
 * newbie template and saves it, then gives the same profile object to each module's LoadData in
 * list order. On the first run it also activates the newbie tasks. ReleaseLogic and SavePlayerData
 * each flush every module's SaveData before writing the file, and UpdateLogic drives heart
 * regeneration.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using IxneLix.Common.Config;

namespace IxneLix.Match3
{
    /// <summary>
    /// 玩家操作逻辑总控
    /// </summary>
    public class PlayerLogic : LogicSingleton<PlayerLogic>
    {
        private PBPlayerProfile m_PlayerData;//玩家信息
        private PlayerBalanceLogic m_BalanceLogic;
        private PlayerItemLogic m_ItemLogic;
        private PlayerTaskLogic m_TaskLogic;
        private PlayerMapLogic m_MapLogic;
        private PlayerCharacterLogic m_CharacterLogic;
        private PlayerBuildingLogic m_BuildingLogic;
        private PlayerEventLogic m_EventLogic;

        /// <summary>
        /// Load and save order follow this list.
        /// </summary>
        private List<PlayerLogicBase> m_LogicList;

        public PBPlayerProfile PlayerData
        {
            get { return m_PlayerData; }
        }
        public PlayerBalanceLogic BalanceLogic
        {
            get { return m_BalanceLogic; }
        }
        public PlayerItemLogic ItemLogic
        {
            get { return m_ItemLogic; }
        }
        public PlayerTaskLogic TaskLogic
        {
            get { return m_TaskLogic; }
        }
        public PlayerMapLogic MapLogic
        {
            get { return m_MapLogic; }
        }
        public PlayerCharacterLogic CharacterLogic
        {
            get { return m_CharacterLogic; }
        }
        public PlayerBuildingLogic BuildingLogic
        {
            get { return m_BuildingLogic; }
        }

        public PlayerEventLogic EventLogic
        {
            get { return m_EventLogic; }
        }

        public override void InitLogic()
        {
            Debug.Log(">>>>>>>>>>> Init Game Logic");

            m_BalanceLogic = new PlayerBalanceLogic();
            m_ItemLogic = new PlayerItemLogic();
            m_TaskLogic = new PlayerTaskLogic();
            m_MapLogic = new PlayerMapLogic();
            m_CharacterLogic = new PlayerCharacterLogic();
            m_BuildingLogic = new PlayerBuildingLogic();
            m_EventLogic = new PlayerEventLogic();
            m_LogicList = new List<PlayerLogicBase>();
            m_LogicList.Add(m_BalanceLogic);
            m_LogicList.Add(m_ItemLogic);
            m_LogicList.Add(m_TaskLogic);
            m_LogicList.Add(m_MapLogic);
            m_LogicList.Add(m_CharacterLogic);
            m_LogicList.Add(m_BuildingLogic);
            m_LogicList.Add(m_EventLogic);

            // Null when no saved profile file exists.
            m_PlayerData = PlayerDataManager.GetPlayerProfile();

            //玩家第一次创建 创建新手数据
            PBNewbiesConfig newbies = PlayerDataManager.GetInstance().GetNewbiesConfig();
            if (newbies != null && m_PlayerData == null)
            {
                // Deep-cloned so play never changes the newbie template cached in
                // PlayerDataManager. The new profile is saved at once.
                m_PlayerData = Serializer.DeepClone(newbies.newbie_profile);
                PlayerDataManager.SavePlayerProfile(m_PlayerData);
            }

            foreach (PlayerLogicBase logic in m_LogicList)
            {
                logic.LoadData(m_PlayerData);
            }

            //新激活第一次进游戏 激活新手task
            if (newbies != null && m_PlayerData != null 
                && ((m_PlayerData.flag & (int)EPlayerFlag.Flag_NewPlayerTaskActived) == 0))
            {
                // The flag is set on the profile, so the newbie tasks are activated once per
                // profile. The change reaches disk only at the next save.
                m_PlayerData.flag |= (int)EPlayerFlag.Flag_NewPlayerTaskActived;
                foreach (var taskId in newbies.newbie_task_id)
                {
                    TaskLogic.AvtiveTask(taskId,0); 
                }
            }
        }

        public override void ReleaseLogic()
        {
            //固化数据
            foreach (var logic in m_LogicList)
            {
                // Modules keep data in their own collections, so each SaveData must run before the
                // profile is written.
                logic.SaveData();
            }
            PlayerDataManager.SavePlayerProfile(m_PlayerData);
        }

        public void SavePlayerData()
        {
            //固化数据
            foreach (var logic in m_LogicList)
            {
                logic.SaveData();
            }
            // Same flush-and-write as ReleaseLogic, for saving while the game keeps running.
            PlayerDataManager.SavePlayerProfile(m_PlayerData);
        }

        public void SetCurrentLevel(int curLevelIdx)
        {
            m_PlayerData.current_level_no = curLevelIdx;
        }

        public override void UpdateLogic()
        {
            // Runs on every update; hearts are worked out again from the wall clock each time.
            m_BalanceLogic.UpdateLives();
        }
    }
}
