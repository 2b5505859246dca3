/*
 * Deserializes the server's update_control XML into a tree of nested classes and answers update
 * questions from it: whether a newer app build exists, and which app, news and data addresses to
 * use. Lookups take a channel id and an agent id. GetPlatformInfo picks the first client_type
 * whose key matches, then a platform inside it, falling back to one keyed "default", and caches
 * that platform on the instance until Reset. Version numbers are stored as the raw attribute
 * strings and converted when read, so a missing or malformed value reads as 0 instead of failing
 * the load. Data addresses join the public_info base address with a data version that is looked up
 * first by gateway id and then by client version.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace IxneLix.Common
{
    [XmlRoot("update_control")]
    public class UpdateControl
    {
        const string m_SysType = "android";

        [XmlAttribute("version")]
        public int m_ListVersion;

        [XmlElement(ElementName = "public_info")]
        public PublicInfo m_PublicInfo;

        [XmlElement(ElementName = "version_control")]
        public VersionControl m_VersionControl;

        [XmlElement(ElementName = "client_download")]
        public ClientDownload m_ClientDownload;

        /// <summary>
        /// Stays true when the element is absent, because XmlSerializer only overwrites members
        /// that appear in the XML.
        /// </summary>
        [XmlElement(ElementName = "enable_crasheye")]
        public bool m_EnableCrasheye = true;

        /// <summary>
        /// Private, so XmlSerializer neither reads nor writes it; it holds the platform found by
        /// GetPlatformInfo and is shared by every address and version lookup.
        /// </summary>
        Platform m_PlatformInfo = null;

        public UpdateControl()
        {

        }

        /// <summary>
        /// Clears the cached platform so the next GetPlatformInfo call searches the client list
        /// again, for example after the channel or agent id has changed.
        /// </summary>
        public void Reset()
        {
            m_PlatformInfo = null;
        }

        /// <summary>
        /// Returns null for null or empty text and for text that fails to deserialize; the
        /// exception is logged rather than rethrown, so callers must check for null.
        /// </summary>
        public static UpdateControl Load(string controlText)
        {
            try
            {
                if (String.IsNullOrEmpty(controlText))
                {
                    return null;
                }

                UpdateControl vUpdateControl = XmlConfigManager.GetXmlByStringText<UpdateControl>(controlText);
                return vUpdateControl;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Load update_control failed ! " + e.ToString());
            }
            return null;
        }

        public enum EControlCode
        {
            CC_UpdateList = 0,
            CC_AppCanUpgrade,
            CC_AppForceUpgrade,
            CC_None,
        }

        /// <summary>
        /// Result is the platform for the channel id (client_type key) and agent id (platform key),
        /// or null when the download section is missing or nothing matches.
        /// </summary>
        public Platform GetPlatformInfo(string p_chId, string p_agentId)
        {
            if ((m_ClientDownload == null) ||
                (m_ClientDownload.m_ClientTypeList == null))
            {
                return null;
            }

            // The search runs only while nothing is cached, so once a platform is found, later
            // calls return it whatever ids they pass until Reset. A search that finds nothing
            // leaves the cache null and is repeated on the next call.
            if (m_PlatformInfo == null)
            {
                for (int i = 0; i < m_ClientDownload.m_ClientTypeList.Count; i++)
                {
                    ClientType vClientType = m_ClientDownload.m_ClientTypeList[i];
                    if (vClientType == null)
                    {
                        continue;
                    }
                    // Only the first client_type with a matching key is searched; the loop breaks
                    // even if GetPlatform returns null, so duplicate keys further down are never
                    // reached.
                    if (vClientType.m_TypeKey != p_chId)
                    {
                        continue;
                    }
                    m_PlatformInfo = vClientType.GetPlatform(p_agentId);
                    break;
                }
            }

            return m_PlatformInfo;
        }

        /// <summary>
        /// Channel-wide fallback news address taken from the first client_type whose key matches;
        /// empty when the download section is missing or no key matches.
        /// </summary>
        public string GetDefaultNews(string p_chId)
        {
            if ((m_ClientDownload == null) ||
                (m_ClientDownload.m_ClientTypeList == null))
            {
                return String.Empty;
            }            

            for (int i = 0; i < m_ClientDownload.m_ClientTypeList.Count; i++)
            {
                ClientType vClientType = m_ClientDownload.m_ClientTypeList[i];
                if (vClientType == null)
                {
                    continue;
                }
                if (vClientType.m_TypeKey != p_chId)
                {
                    continue;
                }
                return vClientType.m_dftNewsAddr;
            }

            return String.Empty;
        }

        /// <summary>
        /// Prefers the platform's news_addr; a missing platform or an empty news_addr falls back to
        /// the channel default from GetDefaultNews.
        /// </summary>
        public string GetNewsAddr(string chId, string p_agentId)
        {
            Platform vPlatformInfo = GetPlatformInfo(chId, p_agentId);
            if ((vPlatformInfo == null) ||
                 String.IsNullOrEmpty(vPlatformInfo.m_NewsAddr))
            {
                string dftnews = GetDefaultNews(chId);
                return dftnews;
            }
            return vPlatformInfo.m_NewsAddr;

        }

        /// <summary>
        /// Empty when no platform matched; otherwise the platform's addr, which for a "default"
        /// platform may already have had {0} replaced by the agent id inside GetPlatform.
        /// </summary>
        public string GetAppAddr(string chId, string p_agentId)
        {
            Platform vPlatformInfo = GetPlatformInfo(chId, p_agentId);
            if (vPlatformInfo == null)
            {
                return String.Empty;
            }

            return vPlatformInfo.m_DownloadAddr;
        }

        /// <summary>
        /// Takes the larger of the platform's check_version and the available element's
        /// check_version, and 0 when neither exists; for example platform 3 and available 5 give 5.
        /// </summary>
        int GetCheckVersion(string chId, string p_agentId)
        {
            int checkVersion = 0;

            Platform platform = GetPlatformInfo(chId, p_agentId);
            if (platform != null)
            {
                checkVersion = platform.CheckVersion;
            }

            if ((m_VersionControl != null) &&
                (m_VersionControl.m_Available != null))
            {
                if (m_VersionControl.m_Available.CheckVersion > checkVersion)
                {
                    checkVersion = m_VersionControl.m_Available.CheckVersion;
                }
            }

            return checkVersion;
        }

        /// <summary>
        /// Same rule as GetCheckVersion, using the platform's client_version and available's
        /// client_top; for example platform 12 and client_top 15 give 15.
        /// </summary>
        int GetControlTopVersion(string p_chId, string p_agentId)
        {
            int checkVersion = 0;

            Platform platform = GetPlatformInfo(p_chId, p_agentId);
            if (platform != null)
            {
                checkVersion = platform.ClientVersion;
            }

            if ((m_VersionControl != null) &&
                (m_VersionControl.m_Available != null))
            {
                if (m_VersionControl.m_Available.ClientTopVersion > checkVersion)
                {
                    checkVersion = m_VersionControl.m_Available.ClientTopVersion;
                }
            }

            return checkVersion;
        }

        /// <summary>
        /// A gateway-specific entry in special_server wins; when none matches (any negative
        /// result), the data version comes from the available table's exact client version entry.
        /// Returns -1 when version_control or available is missing or neither lookup finds a row.
        /// </summary>
        public int GetDataVersionBygwId(int clientVersion, int gwId)
        {
            if ((m_VersionControl == null) ||
                (m_VersionControl.m_Available == null))
            {
                return -1;
            }

            int nDataVersion = -1;
            if (m_VersionControl.m_SpecialServer != null)
            {
                nDataVersion = m_VersionControl.m_SpecialServer.GetDataVersionBygwId(gwId);
            }
            if (nDataVersion < 0)
            {
                nDataVersion = m_VersionControl.m_Available.GetDataVersion(clientVersion);
            }

            return nDataVersion;
        }

        /// <summary>
        /// Only two outcomes come out of this method: CC_AppCanUpgrade when the highest known
        /// client version is above the running one, otherwise CC_UpdateList. Example: top version
        /// 15 and clientVersion 14 give CC_AppCanUpgrade; clientVersion 15 gives CC_UpdateList.
        /// </summary>
        public UpdateControl.EControlCode GetAppControl(string p_chId, string p_agentId, int clientVersion)
        {
            EControlCode controlCode = EControlCode.CC_UpdateList;

            int nCheckVersion = GetControlTopVersion(p_chId, p_agentId);
            if (nCheckVersion > clientVersion)
            {
                return EControlCode.CC_AppCanUpgrade;
            }

            return controlCode;
        }

        /// <summary>
        /// Builds base/agentId/dataVersion/bundleFolder/. For example, base "cdn/res", agent "a1",
        /// data version 7 and bundle folder "B" give "cdn/res/a1/7/B/". When no data version is
        /// found, the segment reads "-1".
        /// </summary>
        public string GetDataAddr(int clientVersion, int gwId)
        {
            int nDataVersion = GetDataVersionBygwId(clientVersion, gwId);
            string dataAddr = string.Empty;
            if (m_PublicInfo != null)
            {
                dataAddr = m_PublicInfo.m_DataAddr;
            }

            if (dataAddr == null)
            {
                dataAddr = string.Empty;
            }

            // Appends a slash only when the base does not already end with one. For an empty base,
            // LastIndexOf returns -1 and Length - 1 is also -1, so nothing is appended and the
            // result starts with the agent id.
            if (dataAddr.LastIndexOf("/") != (dataAddr.Length - 1))
            {
                dataAddr += "/";
            }

            return String.Format("{0}{1}/{2}/{3}/", dataAddr, ServiceManager.PackADIDConfg.AgentID, nDataVersion.ToString(), ResourcesSetting.BundleFolder);
        }

        /// <summary>
        /// Like GetDataAddr, but uses standby_data_addr and stops after the version segment: base
        /// "bak" and data version 7 give "bak/7/".
        /// </summary>
        public string GetStandbyDataAddr(int clientVersion, int gwId)
        {
            int nDataVersion = GetDataVersionBygwId(clientVersion, gwId);
            string dataAddr = string.Empty;
            if (m_PublicInfo != null)
            {
                dataAddr = m_PublicInfo.m_StandbyDataAddr;
            }

            if (dataAddr == null)
            {
                dataAddr = string.Empty;
            }

            if (dataAddr.LastIndexOf("/") != (dataAddr.Length - 1))
            {
                dataAddr += "/";
            }

            return String.Format("{0}{1}/", dataAddr, nDataVersion.ToString());
        }

        /// <summary>
        /// Attributes of the public_info element: a control code and the primary and standby data
        /// base addresses.
        /// </summary>
        public class PublicInfo
        {
            [XmlAttribute("control_code")]
            public string m_ControlCode;

            [XmlAttribute("data_addr")]
            public string m_DataAddr;

            [XmlAttribute("standby_data_addr")]
            public string m_StandbyDataAddr;

            public PublicInfo() { }

            /// <summary>
            /// A null or empty attribute reads as 0. Text that Convert.ToInt32 cannot parse, such
            /// as "abc", is logged and also reads as 0. Every numeric property below follows the
            /// same rule.
            /// </summary>
            public int ControlCode
            {
                get
                {
                    if (String.IsNullOrEmpty(m_ControlCode))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_ControlCode);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

        }

        /// <summary>
        /// One version_info row that maps a client version to the data version that client should
        /// load.
        /// </summary>
        public class VersionInfo
        {
            [XmlAttribute("client_version")]
            public string m_ClientVersion;

            [XmlAttribute("data_version")]
            public string m_DataVersion;

            public VersionInfo() { }

            public int ClientVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_ClientVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_ClientVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

            public int DataVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_DataVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_DataVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// The available element: the newest client version (client_top), a check version, and the
        /// table that maps client versions to data versions.
        /// </summary>
        public class Available
        {
            [XmlAttribute("client_top")]
            public string m_ClientTopVersion;

            [XmlAttribute("check_version")]
            public string m_CheckVersion;

            [XmlElement(ElementName = "version_info")]
            public List<VersionInfo> m_VersionInfoList;

            public Available() { }

            public int ClientTopVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_ClientTopVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_ClientTopVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

            public int CheckVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_CheckVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_CheckVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Returns the data version of the first row whose client version equals the argument
            /// exactly, and -1 when the list is absent or no row matches. A row whose
            /// client_version is missing or unparsable reads as 0, so it matches a clientVersion of
            /// 0.
            /// </summary>
            public int GetDataVersion(int clientVersion)
            {
                if (m_VersionInfoList == null)
                {
                    return -1;
                }

                for (int i = 0; i < m_VersionInfoList.Count; i++)
                {
                    VersionInfo vVerInfo = m_VersionInfoList[i];
                    if (vVerInfo == null)
                    {
                        continue;
                    }
                    if (vVerInfo.ClientVersion == clientVersion)
                    {
                        return vVerInfo.DataVersion;
                    }
                }
                return -1;
            }
            
        }

        /// <summary>
        /// One special_info row that assigns a data version to a single gateway id.
        /// </summary>
        public class SpecialInfo
        {
            [XmlAttribute("gw_id")]
            public string m_GatewayId;

            [XmlAttribute("data_version")]
            public string m_DataVersion;

            public SpecialInfo() { }

            public int GatewayId
            {
                get
                {
                    if (String.IsNullOrEmpty(m_GatewayId))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_GatewayId);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

            public int DataVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_DataVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_DataVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

        }

        public class SpecialServer
        {

            [XmlElement(ElementName = "special_info")]
            public List<SpecialInfo> m_SpecialInfoList;

            public SpecialServer() { }

            /// <summary>
            /// A gwId of 0 always gives -1, so rows whose gw_id is missing or unparsable (and so
            /// read as 0) can never be selected. Otherwise the first row with an equal id supplies
            /// its data version.
            /// </summary>
            public int GetDataVersionBygwId(int gwId)
            {
                if ((m_SpecialInfoList == null) || (gwId == 0))
                {
                    return -1;
                }

                for (int i = 0; i < m_SpecialInfoList.Count; i++)
                {
                    SpecialInfo vSpeInfo = m_SpecialInfoList[i];
                    if (vSpeInfo == null)
                    {
                        continue;
                    }
                    if (vSpeInfo.GatewayId == gwId)
                    {
                        return vSpeInfo.DataVersion;
                    }
                }
                return -1;
            }

        }

        /// <summary>
        /// The version_control element; either child may be null when its element is absent, and
        /// the lookups above check for that.
        /// </summary>
        public class VersionControl
        {
            [XmlElement(ElementName = "available")]
            public Available m_Available;

            [XmlElement(ElementName = "special_server")]
            public SpecialServer m_SpecialServer;

            public VersionControl() { }
        }

        /// <summary>
        /// One platform entry under a client_type, matched by key against the agent id. Empty
        /// string defaults survive when the attributes are absent.
        /// </summary>
        public class Platform
        {
            [XmlAttribute("client_version")]
            public string m_ClientVersion;

            [XmlAttribute("check_version")]
            public string m_CheckVersion;

            [XmlAttribute("key")]
            public string m_PlatformKey = string.Empty;

            [XmlAttribute("addr")]
            public string m_DownloadAddr = string.Empty;

            [XmlAttribute("news_addr")]
            public string m_NewsAddr = string.Empty;

            public Platform() { }

            public int ClientVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_ClientVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_ClientVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

            public int CheckVersion
            {
                get
                {
                    if (String.IsNullOrEmpty(m_CheckVersion))
                    {
                        return 0;
                    }
                    try
                    {
                        return Convert.ToInt32(m_CheckVersion);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.Message.ToString());
                        return 0;
                    }
                }
            }

        }

        public class ClientType
        {
            [XmlElement(ElementName = "platform")]
            public List<Platform> m_PlatformList;

            [XmlAttribute("key")]
            public string m_TypeKey = string.Empty;

            [XmlAttribute("news_addr")]
            public string m_dftNewsAddr = string.Empty;

            public ClientType() { }

            /// <summary>
            /// An exact key match is returned at once. Otherwise the last entry keyed "default" is
            /// returned, and any {0} in its addr is replaced by the requested key. For example,
            /// "pkg/{0}.apk" with key "a1" becomes "pkg/a1.apk". The formatted address overwrites
            /// the stored one, so a later call finds no {0} left to replace.
            /// </summary>
            public Platform GetPlatform(string platfomKey)
            {
                if (m_PlatformList == null)
                {
                    return null;
                }

                Platform vPlatform = null;
                for (int i = 0; i < m_PlatformList.Count; i++ )
                {
                    Platform vPlatformInfo = m_PlatformList[i];
                    if (vPlatformInfo ==null)
                    {
                        continue;
                    }

                    // A "default" entry is remembered but the loop continues, so an exact match
                    // later in the list still takes priority over it.
                    if (vPlatformInfo.m_PlatformKey == "default")
                    {
                        vPlatform = vPlatformInfo;
                        continue;
                    }

                    if (vPlatformInfo.m_PlatformKey == platfomKey)
                    {
                        return vPlatformInfo;
                    }
                }

                try
                {
                    string strDow = vPlatform.m_DownloadAddr;
                    if (strDow.Contains("{0}"))
                    {
                        vPlatform.m_DownloadAddr = string.Format(strDow, platfomKey);                        
                    }
                }
                catch (System.Exception ex)
                {
                    UnityEngine.Debug.Log(ex.ToString());
                }

                return vPlatform;
            }
        }

        /// <summary>
        /// The client_download element: the list of client_type entries that GetPlatformInfo and
        /// GetDefaultNews search by key.
        /// </summary>
        public class ClientDownload
        {
            [XmlElement(ElementName = "client_type")]
            public List<ClientType> m_ClientTypeList;

            public ClientDownload() { }
        }

    }
}
