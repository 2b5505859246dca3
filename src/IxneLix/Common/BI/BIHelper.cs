/*
 * Gathers the device, version, user and network details that analytics records need, and caches
 * them in static fields together with a local log folder and a collection URL. Init runs once: it
 * creates the folder, reads SystemInfo, unpacks packed version numbers from PlayerPrefs, loads the
 * user ID and register time from a saved profile, and takes the URL from server config. The
 * network, IP and time properties are computed fresh on every read. SetAndroidUtil can replace the
 * identifier and root flag with values from a Java helper.
 */
using System;
using System.IO;
using IxneLix.Match3;
using IxneLix.Common.Config;
using UnityEngine;
using System.Text;
using System.Net;

namespace IxneLix.Common.BI
{
    public class BIHelper
    {
        #region constant
        public const int MaxFileSize = 4096;
        public const int MaxWaitSeconds = 60;
        #endregion

        #region init
        /// <summary>
        /// Set when the class is first used; it ends in a slash so file names can be appended
        /// directly.
        /// </summary>
        private static string _logPath = Application.persistentDataPath + "/log/";
        private static bool _inited = false;
        private static string _channel = string.Empty;
        private static string _uniqueIdentifier = string.Empty;
        private static string _deviceMode = string.Empty;
        private static string _deviceOS = string.Empty;
        private static string _devicePlatform = string.Empty;
        /// <summary>
        /// Text "1" or "0"; it stays "0" unless SetAndroidUtil finds a rooted device.
        /// </summary>
        private static string _jailbreak = "0"; //是否越狱 1-越狱，0-未越狱

        /// <summary>
        /// Packed integer from PlayerPrefs; StrLocalVersion holds its dotted form, built in Init.
        /// </summary>
        private static int _localVersion;
        public static string StrLocalVersion;
        private static int _resVersion;
        public static string StrResVersion;

        /// <summary>
        /// 是否使用加密传输
        /// </summary>
        private static bool _useHttps = false;
        /// <summary>
        /// url前缀
        /// </summary>
        private static string _biUrl = "http://stats-test.example:16001/dataStatistics";
        /// <summary>
        /// Filled from the saved profile in Init or through UserId; it stays 0 if there is no
        /// profile.
        /// </summary>
        private static int _userId;
        private static long _registerTime;

        static UTF8Encoding _utf8 = new UTF8Encoding(false);
        #endregion

        #region property
        public static string LogPath
        {
            get
            {
                return _logPath;
            }
        }

        public static bool IsInited
        {
            get { return _inited; }
        }

        public static bool UseHttps
        {
            get { return _useHttps; }
        }
        public static string BIUrl
        {
            get { return _biUrl; }
        }

        public static string Channel
        {
            get { return _channel; }
        }

        public static string DeviceIdentifier
        {
            get { return _uniqueIdentifier; }
        }

        public static string DeviceModel
        {
            get { return _deviceMode; }
        }

        public static string DeviceOS
        {
            get { return _deviceOS; }
        }

        public static string DevicePlatform
        {
            get { return _devicePlatform; }
        }

        public static string Jailbreak
        {
            get { return _jailbreak; }
        }

        public static string CurTime
        {
            // Local clock time with dashes between every part and no spaces or colons.
            get { return DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"); }
        }

        public static System.UInt64 CurTimestamp
        {
            // Subtracts startTime, the Unix epoch converted to local time, from the local now,
            // giving seconds since the epoch; the cast drops the fraction.
            get { return ((System.UInt64)(DateTime.Now - startTime).TotalSeconds); }
        }

        public static int LocalVersion
        {
            get { return _localVersion; }
        }
        public static int ResVersion
        {
            get { return _resVersion; }
        }

        /// <summary>
        /// 网络类型：wifi,4g,offline
        /// </summary>
        public static string NetworkDesc
        {
            get
            {
                // Any carrier connection is reported as "4g" and a LAN connection as "wifi";
                // everything else falls through to "offline".
                if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                    return "4g";
                if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                    return "wifi";

                return "offline";
            }
        }

        public static string IP
        {
            get
            {
                // On LAN the address comes from Unity's Network.player; on carrier data it is the
                // last address that DNS lists for this host's own name.
                if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//"Reachable_via_wifi;
                    return Network.player.ipAddress;
                else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//Reachable_via_carrier_data_network
                {
                    string hostName = Dns.GetHostName();
                    IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                    IPAddress[] addr = ipEntry.AddressList;
                    return addr[addr.Length - 1].ToString();
                }

                return "0.0.0.0";
            }
        }

        public static int UserId { get => _userId; set => _userId = value; }
        public static long RegisterTime { get => _registerTime; set => _registerTime = value; }
        /// <summary>
        /// A static initializer, so it is set before any property can read it, even though it is
        /// declared last.
        /// </summary>
        private static System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

        #endregion

        #region method
        public static void Init()
        {
            // Only the first call does any work; later calls keep the cached values even if the
            // device or the prefs change.
            if (_inited)
                return;

            // Set before the work starts, so if a step throws, the flag stays true and later calls
            // return at once.
            _inited = true;

            //用来记录运营日志的目录不存在的话创建
            if (!Directory.Exists(LogPath))
            {
                Directory.CreateDirectory(LogPath);
            }

            //用户的渠道
            _channel = "Android";
            _uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
            _deviceMode = SystemInfo.deviceModel;
            _deviceOS = SystemInfo.operatingSystem;
            _devicePlatform = "Android";

            // GetInt returns 0 when the key is missing, which gives "0.0.0".
            _localVersion = PlayerPrefs.GetInt(ServiceManager.ClientVersionKey);
            int value = _localVersion;
            // The last three digits are the patch, the next two the minor and the next two the
            // major: 102003 gives 3, then 102 gives 2, then 1, so the result is "1.2.3". Digits
            // above these are dropped.
            int modValue = value % 1000;
            value = value / 1000;
            int mod1Value = value % 100;
            value = value / 100;
            int mod2Value = value % 100;
            StrLocalVersion = string.Format("{0}.{1}.{2}", mod2Value, mod1Value, modValue);

            _resVersion = PlayerPrefs.GetInt(ServiceManager.ResVersionKey);
            int resValue = _resVersion;
            int resModValue = resValue % 1000;
            resValue = resValue / 1000;
            int resMod1Value = resValue % 100;
            resValue = resValue / 100;
            int resMod2Value = resValue % 100;
            StrResVersion = string.Format("{0}.{1}.{2}", resMod2Value, resMod1Value, resModValue);

            // If the file is absent or loads as null, the user ID and register time keep their
            // earlier values.
            string filePath = Application.persistentDataPath + "/player_profile.xml";
            if (File.Exists(filePath))
            {
                PBPlayerProfile pBPlayerProfile = ProtoBufUtility.LoadPbFromXmlFile<PBPlayerProfile>(filePath);
                if (pBPlayerProfile != null)
                {
                    _userId = (int)pBPlayerProfile.account.user_id;
                    _registerTime = pBPlayerProfile.account.firstLoginTime;
                }
            }

            //只取一个生产环境的url
            PBServerConfig pbc = AppFacade.Instance.gameConfigManager.GetXmlByName<PBServerConfig>("server_config");
            // Without a server_config entry, the built-in default URL stays.
            if (pbc != null)
                _biUrl = pbc.bi_srv.url;
        }

        /// <summary>
        /// Android only: takes the identifier and root flag from a Java helper bound to the current
        /// activity. It starts from SystemInfo's identifier and falls back to it if the helper
        /// returns a null, empty or fixed rejected value.
        /// </summary>
        protected static void SetAndroidUtil()
        {
            _uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

            AndroidJavaObject activity = null;
            AndroidJavaObject androidUtil = null;
            // The activity reference is kept after the class wrapper is disposed, because the
            // helper needs it as its context.
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.cyou.mrd.unityplugin.AndroidUtil"))
            {
                if (jc != null)
                {
                    androidUtil = jc.CallStatic<AndroidJavaObject>("AndroidUtilInstance");
                    androidUtil.Call("setContext", activity);
                    bool isRoot = androidUtil.Call<bool>("IsRoot");
                    if (isRoot)
                    {
                        // Only ever sets the flag to "1"; a later check that finds no root does
                        // not reset it.
                        _jailbreak = "1";
                    }

                    _uniqueIdentifier = androidUtil.Call<string>("GetIdentifier");
                    // A null or empty result, or exactly this fixed string, falls back to Unity's
                    // identifier.
                    if (string.IsNullOrEmpty(_uniqueIdentifier) || _uniqueIdentifier == "02:00:00:00:00:00")
                    {
                        _uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
                    }
                }
            }

            if (androidUtil != null)
                androidUtil.Dispose();
            if (activity != null)
                activity.Dispose();
        }

        #endregion
    }
}
