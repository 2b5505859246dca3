/*
 * The update service. The app's own settings are packed with it (Resources "service_conf": whether to install, to
 * offer app upgrades and to update resources; the channel identity; the packed resource version; where the server's
 * update control lives; the sign-in address). StartLoadServiceConf fetches the update control
 * (IxneLix.Common.UpdateControl: newest app, data version and data address per client version) and calls back with 0,
 * or with an error code: -22503/-22504 the settings are missing/unreadable, -22506/-22507 the update control could not
 * be fetched/read. Versions are packed as MMmmppp (1.2.3 -> 102003).
 */
using System;
using System.Text;
using System.Xml.Serialization;
using IxneLix.Common;
using UnityEngine;

public class ServiceManager : SingletonBase<ServiceManager>
{
    public class ResVersion
    {
        public int AppVersionInt;
        public int ResVersionInt;
    }

    [XmlRoot("service_conf")]
    public class ServiceConf
    {
        [XmlAttribute("start_update")]
        public bool StartUpdate;

        [XmlAttribute("install")]
        public bool HasInstallState;

        [XmlAttribute("update_app")]
        public bool HasUpdateAppState;

        [XmlAttribute("res_version")]
        public string ResVersion = string.Empty;

        [XmlAttribute("update_url")]
        public string UpdateUrl = string.Empty;

        [XmlAttribute("login_addr")]
        public string LoginAddr = string.Empty;

        [XmlElement("adid")]
        public ADIDConfg ADID = new ADIDConfg();
    }

    public static string ResVersionKey = "ResVersion";
    public static string ClientVersionKey = "ClientVersion";

    public static bool StartUpdate;
    public static bool HasInstallState;
    public static bool HasUpdateAppState;
    public static ResVersion PackResVersion = new ResVersion();
    public static ADIDConfg PackADIDConfg = new ADIDConfg();

    /// <summary>Where the update control is fetched from; empty: there is none and nothing newer to get.</summary>
    public static string UpdateControlUrl = string.Empty;

    private static string s_LoginAddr = string.Empty;
    private static int s_ConfError;

    private UpdateControl m_UpdateControl;
    private byte[] m_UpdateControlBytes = new byte[0];

    static ServiceManager()
    {
        TextAsset text = Resources.Load<TextAsset>("service_conf");
        if (text == null)
        {
            s_ConfError = -22503;
            return;
        }
        ServiceConf conf = XmlConfigManager.GetXmlByStringText<ServiceConf>(text.text);
        if (conf == null)
        {
            s_ConfError = -22504;
            return;
        }
        StartUpdate = conf.StartUpdate;
        HasInstallState = conf.HasInstallState;
        HasUpdateAppState = conf.HasUpdateAppState;
        PackADIDConfg = conf.ADID ?? new ADIDConfg();
        PackResVersion.AppVersionInt = Pack(Application.version);
        PackResVersion.ResVersionInt = Pack(conf.ResVersion);
        UpdateControlUrl = conf.UpdateUrl;
        s_LoginAddr = conf.LoginAddr;
    }

    public static int Pack(string version)
    {
        string[] parts = (version ?? string.Empty).Split('.');
        int[] v = new int[3];
        for (int i = 0; i < 3 && i < parts.Length; i++)
        {
            int.TryParse(parts[i], out v[i]);
        }
        return v[0] * 100000 + v[1] * 1000 + v[2];
    }

    public void StartLoadServiceConf(Action<int> callback)
    {
        if (s_ConfError != 0)
        {
            callback(s_ConfError);
            return;
        }
        if (string.IsNullOrEmpty(UpdateControlUrl))
        {
            callback(0);
            return;
        }
        bool started = HttpAccessorManager.instance.StartRequestGet(UpdateControlUrl, delegate (string response)
        {
            if (response.StartsWith("[error]"))
            {
                Debug.LogWarning("update control: " + response);
                callback(-22506);
                return;
            }
            UpdateControl control = UpdateControl.Load(response);
            if (control == null)
            {
                callback(-22507);
                return;
            }
            m_UpdateControl = control;
            m_UpdateControlBytes = Encoding.UTF8.GetBytes(response);
            callback(0);
        });
        if (!started)
        {
            callback(-22506);
        }
    }

    /// <summary>The resource version the server has for this app version (packed); the app's own without an update control.</summary>
    public int ResVersionInt32
    {
        get
        {
            int dataVersion = m_UpdateControl == null ? -1 : m_UpdateControl.GetDataVersionBygwId(PackResVersion.AppVersionInt, 0);
            return dataVersion < 0 ? PackResVersion.ResVersionInt : dataVersion;
        }
    }

    public string ResVersionString
    {
        get
        {
            int v = ResVersionInt32;
            return string.Format("{0}.{1}.{2}", v / 100000 % 100, v / 1000 % 100, v % 1000);
        }
    }

    /// <summary>The address the resource files of that version are downloaded from.</summary>
    public string DataPath
    {
        get { return m_UpdateControl == null ? string.Empty : m_UpdateControl.GetDataAddr(PackResVersion.AppVersionInt, 0); }
    }

    public byte[] GetServerListInfoBytes()
    {
        return m_UpdateControlBytes;
    }

    public string AppUpgradeAddr
    {
        get { return m_UpdateControl == null ? string.Empty : m_UpdateControl.GetAppAddr(PackADIDConfg.CHID, PackADIDConfg.AgentID); }
    }

    public UpdateControl.EControlCode AppForceUpgrade
    {
        get
        {
            if (m_UpdateControl == null)
            {
                return UpdateControl.EControlCode.CC_None;
            }
            return m_UpdateControl.GetAppControl(PackADIDConfg.CHID, PackADIDConfg.AgentID, PackResVersion.AppVersionInt);
        }
    }

    public string ActiveLoginAddr
    {
        get { return s_LoginAddr; }
    }
}
