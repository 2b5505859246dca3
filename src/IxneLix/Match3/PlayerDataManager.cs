/*
 * Loads and saves the player profile as an XML file under the application's persistent data path.
 * It also loads and caches the newbie configuration from Resources.
 */
using System.IO;
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;
using ProtoBuf;

namespace IxneLix.Match3
{
    /// <summary>
    /// 玩家数据管理类
    /// </summary>
    public class PlayerDataManager : LogicSingleton<PlayerDataManager>
    {
        private static readonly string m_DataRoot = Application.persistentDataPath;

        #region GetPlayerData
        public static PBPlayerProfile GetPlayerProfile()
        {
            string path = string.Format("{0}/{1}", m_DataRoot, "player_profile.xml");
            if (!File.Exists(path))
            {
                // A missing file gives null, which PlayerLogic takes as the first run.
                return null;
            }
            return LoadPlayerProfile(path);
        }

        public static PBPlayerProfile LoadPlayerProfile(string dataFile)
        {
            return ProtoBufUtility.LoadPbFromXmlFile<PBPlayerProfile>(dataFile);
        }

        public static bool SavePlayerProfile(PBPlayerProfile pb)
        {
            string profile_path = string.Format("{0}/{1}", m_DataRoot, "player_profile.xml");
            ProtoBufUtility.SavePbToXmlFile<PBPlayerProfile>(pb, profile_path);
            // Returns true whatever happens during the write; the result says nothing about
            // whether it succeeded.
            return true;

        }


        #endregion

        
        #region Newbie Data
        PBNewbiesConfig m_NewbiesConfig = null;

        public PBNewbiesConfig GetNewbiesConfig()
        {
            // Loaded from Resources on the first call only; later calls return the same cached
            // object.
            if (m_NewbiesConfig != null)
                return m_NewbiesConfig;

            string content = UnityEngine.Resources.Load("xml/newbies_data").ToString();
            m_NewbiesConfig = ProtoBufUtility.LoadPbFromXmlString<PBNewbiesConfig>(content);

            return m_NewbiesConfig;
        }

        #endregion
        

    }
}
