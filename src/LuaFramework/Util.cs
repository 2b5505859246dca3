/*
 * Static helpers reachable from Lua and C#. They cover value conversion, string and file hashing,
 * resource paths, network and device queries, saved audio on/off state, pooled object placement
 * and child lookup in the Unity hierarchy. Most methods fetch a shared singleton at call time,
 * such as AppFacade.Instance, SingletonBase<...>, ServiceManager or PluginTool.instance. Several
 * of them return null when the manager they need is not set. Audio state lives in two
 * LocalDatabaseManager integer keys (1 on, 0 off) and in m_volume, which the pause and stop
 * methods fill and the unpause method reads back. PBDataPath is worked out on first read and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using UnityEngine;
using LuaInterface;
using System.Text.RegularExpressions ;

namespace LuaFramework {
    /// <summary>
    /// Holds two integer ping values, which start at 0, and a refresh rate.
    /// </summary>
    public class PingElement
    {
        public int PingFastValue = 0;
        public int PingNormalValue = 0;
        public float RefreshPingRate;
    }

    public class Util
    {
        //! 声音音量
        public static float m_volume = 0.0f;



        /// <summary>
        /// Stays null until PBDataPath first resolves it, then is reused for the rest of the run,
        /// so later changes to the loader type or folder settings are not picked up.
        /// </summary>
        protected static string mLocalPBDataPath;                   // 本地pb配置表存储路径

        /// <summary>
        /// 将一个对象转换为指定类型.
        /// </summary>
        public static int Int(object o)
        {
            // Convert.ToInt32 gives 0 for null, rounds 2.5 to 2 (to even), and throws on a string
            // that is not a number.
            return Convert.ToInt32(o);
        }

        /// <summary>
        /// 取两位小数的浮点
        /// </summary>
        public static float Float(object o)
        {
            // Converts to single, then rounds to two decimals, e.g. 3.14159 becomes 3.14; null
            // gives 0.
            return (float)Math.Round(Convert.ToSingle(o), 2);
        }

        public static long Long(object o)
        {
            return Convert.ToInt64(o);
        }

        /// <summary>
        /// 获得一个介于某个最小值和最大值。声音 
        /// </summary>
        /// <param name="min">最小值（包括该值）</param>
        /// <param name="max">最大值（不包括该值）</param>
        public static int Random( int min, int max )
        {
            // The int overload of Unity's Range excludes max, so Random(0, 3) returns 0, 1 or 2,
            // and Random(5, 5) returns 5.
            return UnityEngine.Random.Range(min, max);
        }


        public static float Random(float min, float max)
        {
            // The float overload includes both ends, so max itself can be returned.
            return UnityEngine.Random.Range(min, max);
        }

        public static string Uid(string uid)
        {
            // Keeps only the text after the last underscore: "player_12_345" gives "345". With no
            // underscore, LastIndexOf returns -1, Remove(0, 0) removes nothing and the whole
            // string comes back.
            int position = uid.LastIndexOf('_');
            return uid.Remove(0, position + 1);
        }

        /// <summary>
        /// Unix时间戳
        /// </summary>
        public static long GetTime()
        {
            // Counts from midnight 1970-01-01 using UTC now and returns milliseconds, not seconds:
            // one second past that moment gives 1000.
            TimeSpan ts = new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks);
            return (long)ts.TotalMilliseconds;
        }

        /// <summary>
        /// 计算字符串的MD5值
        /// </summary>
        public static string md5(string source)
        {
            // Hashes the UTF-8 bytes and returns 32 lowercase hex characters, two per byte via
            // "x2".
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] data = System.Text.Encoding.UTF8.GetBytes(source);
            byte[] md5Data = md5.ComputeHash(data, 0, data.Length);
            md5.Clear();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < md5Data.Length; i++)
            {
                sb.Append(md5Data[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        public static string md5file(string file)
        {
            try
            {
                // Opens read-only with FileShare.Read, so other readers can keep the file open
                // while it is hashed.
                FileStream fs = new FileStream(file, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Same lowercase "x2" format as md5, so a file hash can be compared with a
                    // string hash directly.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or denied access, is rethrown as a plain
                // Exception carrying only the message, so callers lose the original exception type
                // and stack trace.
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }


        /// <summary>
		/// CRC32算法
		/// </summary>
        public static uint ComputeCRC32(string fileName)
        {
            // Stays 0 when the file does not exist, so a missing file and a real checksum of 0
            // look the same to the caller.
            uint value = 0;

            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    Common_Base.CRC32 md5 = new Common_Base.CRC32();

                    // The whole file goes into one buffer and is fed to the CRC in a single update
                    // call.
                    byte[] context = new byte[fs.Length];
                    fs.Read(context, 0, (int)fs.Length);
                    fs.Close();

                    md5.update(context);
                    value = md5.getValue();
                }
            }

            return value;
        }


        public static void ClearMemory()
        {
           
            // Collects managed garbage first, so assets held only by dead objects are already
            // unreferenced when Unity scans for unused assets.
            System.GC.Collect(); 

            // UnloadUnusedAssets runs asynchronously, and this method does not wait for it to
            // finish.
            Resources.UnloadUnusedAssets(); 

            // The Lua heap is collected last, and only when the LuaManager exists.
            LuaManager lMgr = AppFacade.Instance.LuaManager;
            if( lMgr != null )
            {
                lMgr.LuaGC();
            }
        }

        /// <summary>
        /// 应用程序内容路径,该路径下只放置文件，不会被清理
        /// </summary>
        public static string DataPath
        {
            get
            {
                return ResourcesPath.localBundlePath;
            }
        }

        public static string PBDataPath
        {
            get
            {
                // If TempLoaderType matches neither case, the field stays null, every read runs
                // the switch again, and null is returned.
                if (string.IsNullOrEmpty(mLocalPBDataPath))
                {

                    switch (ResourcesSetting.TempLoaderType)
                    {
                        case ELoaderType.LoaderType_Local:
                            {
                                // Local loader: a folder next to the Assets folder,
                                // "{dataPath}/../{LuaPBFolder}/", with a trailing slash so file
                                // names can be appended.
                                mLocalPBDataPath = string.Format("{0}/../{1}/", Application.dataPath, ResourcesSetting.LuaPBFolder);
                            }
                            break;
                        case ELoaderType.LoaderType_AssetBundle:
                            {
                                // No separator is inserted between localBundlePath and the folder
                                // name, so localBundlePath has to end with one.
                                mLocalPBDataPath = string.Format("{0}{1}/", ResourcesPath.localBundlePath, ResourcesSetting.BundleConfPBFolder);
                            }
                            break;
                    }

                }

                return mLocalPBDataPath;
            }
        }

        public static string GetRelativePath()
        {
            return string.Format( "file://{0}", DataPath);
        }

        public static string GetFileText(string path)
        { 
            return File.ReadAllText(path);
        }

        /// <summary>
        /// 是否有网络
        /// </summary>
        public static bool NetAvailable 
        {
            get
            {
                // Reachability only reports which kind of route exists; it does not prove that a
                // server can be reached.
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }


        /// <summary>
        /// 是否是无线
        /// </summary>
        public static bool IsWifi
        {
            get
            {
                // LocalAreaNetwork covers Wi-Fi and wired links; mobile data returns false.
                return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static string AppContentBundlePath()
        {
            return ResourcesPath.AppContentBundlePath;
        }

        public static void Log(string str)
        {
        }

        public static void LogWarning( string str )
        {
        }

        public static void LogError( string str )
        {
        }

        public static void CopyToClipboard(string str)
        {
            PluginTool.instance.CopyToClipboard(str);
        }

        //! 调用全局函数
        public static object[] CallGlobalMethod(string func, params object[] args)
        {
            // Returns null, not an empty array, when no LuaManager exists yet.
            LuaManager lMgr = AppFacade.Instance.LuaManager;
            if (lMgr == null)
            {
                return null;
            }

            // Sends the "UpdateExtract" command carrying the function name before the Lua call
            // itself runs.
            AppFacade.Instance.SendMessageCommand("UpdateExtract", func);
            return lMgr.CallFunction(func, args);
        }

        //! 调用Module函数
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager lMgr = AppFacade.Instance.LuaManager;
            if (lMgr == null)
            {
                return null;
            }

            // Joins module and function with a dot: ("Login", "Init") becomes "Login.Init", and
            // that name is used both for the command and for the Lua lookup.
            AppFacade.Instance.SendMessageCommand("UpdateExtract", module + "." + func);
            return lMgr.CallFunction(module + "." + func, args);
        }

        // 开启读取ServiceConf
        public static void StartLoadServiceConf(LuaFunction func)
        {
            // The callback runs once ServiceManager finishes loading. errCode is not checked:
            // whatever server list bytes exist are wrapped and passed on, and the buffer is built
            // even when func is null.
            ServiceManager.GetInstance().StartLoadServiceConf(delegate(int errCode)
            {
                byte[] data = ServiceManager.GetInstance().GetServerListInfoBytes();
                LuaByteBuffer buffer = new LuaByteBuffer(data);
                if (func != null)
                {
                    func.Call(buffer);
                }
            });
        }

        // 检测账号合法性
        public static int CheckAcountRight(string strAccount)
        {
            // Returns an int rather than a bool, 1 valid and 0 invalid; null or empty input gives
            // 0.
            if (string.IsNullOrEmpty(strAccount))
            {
                return 0;
            }

            // Only ASCII letters, digits and underscore pass: "abc_12" gives 1, while "abc-12" or
            // a name with non-ASCII letters gives 0.
            Regex rg = new Regex("^[A-Za-z0-9_]+$");
            Match m = rg.Match(strAccount);
            if (!m.Success)
            {
                return 0;
            }
            return 1;
        }

        // MD5加密
        public static string GetSecurityMd5String(string user_name, string passwd)
        {
            try
            {
                MD5CryptoServiceProvider md5_instance = new MD5CryptoServiceProvider();
                // Hashes "<user> <password>" joined by one space, e.g. ("bob", "pw") hashes "bob
                // pw". Encoding.Default depends on the platform, so non-ASCII input may produce
                // different bytes on different machines.
                byte[] cipher_text = md5_instance.ComputeHash(System.Text.Encoding.Default.GetBytes(string.Format("{0} {1}", user_name, passwd)));

                // Translate cipher text to string
                StringBuilder result = new StringBuilder();
                foreach (byte b in cipher_text)
                {
                    // Uppercase hex here, unlike the lowercase output of md5 and md5file, so
                    // compare case-insensitively if they are mixed.
                    result.AppendFormat("{0:X2}", b);
                }
                return result.ToString();
            }
            catch (System.Exception err)
            {
                Debug.LogError(err.ToString());
            }
           

            // Reached only after an exception was logged; the empty string marks failure.
            return string.Empty;
        }

        public static T LoadConfigByName<T>(string name) where T : class
        {
            // Each Load* helper returns null while the config manager is not yet available;
            // otherwise the lookup's own result, which may also be null, is returned.
            GameConfigManager gcm = AppFacade.Instance.gameConfigManager;
            if (gcm == null)
            {
                return null;
            }
            
            T cf = gcm.GetXmlByName<T>(name);
            return cf;
        }


        //! 加载配置表
        public static T LoadConfigByID<T>(int id) where T : class
        {
            GameConfigManager gcm = AppFacade.Instance.gameConfigManager;
            if (gcm == null)
            {
                return null;
            }

            // Integer-keyed sheet lookup; LoadSheetLangByID below uses a string key instead.
            T cf = gcm.GetISheetById<T>(id);
            return cf;
        }

        //! 加载语言包
        public static T LoadSheetLangByID<T>(string id) where T : class
        {
            GameConfigManager gcm = AppFacade.Instance.gameConfigManager;
            if (gcm == null)
            {
                return null;
            }

            T cf = gcm.GetSSheetById<T>(id);
            return cf;
        }

        //! 加载消息码
        public static T LoadMessageCodeByID<T>( int id) where T : class
        {
            GameConfigManager gcm = AppFacade.Instance.gameConfigManager;
            if (gcm == null)
            {
                return null;
            }

            T cf = gcm.GetMessageCodeById<T>(id);
            return cf;
        }


        //获得当前场景ID
        public static void GetCurSceneID(out int sceneID)
        {
            // Reads sceneId from the CKSceneManager singleton at the moment of the call.
            sceneID = SingletonBase<CKSceneManager>.GetInstance().sceneId;
        }

        public static ADIDConfg GetADIDConf()
        {
            // The getters below each read one field of this config, so a null config makes them
            // throw NullReferenceException.
            return ServiceManager.PackADIDConfg;
        }

        public static string GetADID()
        {
            return GetADIDConf().ADID;
        }

        public static string GetAgentID()
        {
            return GetADIDConf().AgentID;
        }

        public static string GetCHID()
        {
            return GetADIDConf().CHID;
        }

        public static string GetLang()
        {
            return GetADIDConf().Lang;
        }

        public static string GetAppID()
        {
            return GetADIDConf().AppID;
        }


        public static string GetPlatform()
        {
            string platform = string.Empty;
            // Android, iPhone and OSX player get their own names; everything else, including
            // Windows standalone builds, is reported as "editor".
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    platform = "android";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    platform = "ios";
                    break;
                case RuntimePlatform.OSXPlayer:
                    platform = "mac";
                    break;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    platform = "editor";
                    break;
                default:
                    platform = "editor";
                    break;
            }
            return platform;
        }

        public static string GetSDKLoginAdd()
        {
            return ServiceManager.GetInstance().ActiveLoginAddr;
        }

        public static string GetVersion()
        {
            return ServiceManager.GetInstance().ResVersionString;
        }

        //设置播放动画
        public static void SetPlayAnimation(string name)
        {
            //播放动作
            SingletonBase<EntityManager>.GetInstance().userEntity.PlayAnimation(name, 0f, 1f);
        }

        public static void SetPlayAnimation(int p_entityid, string name)
        {
            EntityBase entity = SingletonBase<EntityManager>.GetInstance().GetEntity(p_entityid);
            // Items are cast to ItemEntity; any other entity type is cast to PlayerEntity and
            // throws InvalidCastException if it is neither. A missing entity id throws on the type
            // check.
            if (entity.entityType == JALDATIX.EEntityType.ET_Item)
            {
                ItemEntity tmpEntity = (ItemEntity)entity;
                tmpEntity.PlayAnimation(name, 0f, 1f);
            }
            else
            {
                PlayerEntity playEntity = (PlayerEntity)entity;
                playEntity.PlayAnimation(name, 0f, 1f);
            }

        }

        public static void DistroyEntity(int p_entityid)
        {
            EntityBase tmpEntity = SingletonBase<EntityManager>.GetInstance().GetEntity(p_entityid);
            // DestroyImmediate removes the actor object at once rather than at the end of the
            // frame; the entity object itself is left in the EntityManager.
            GameObject obj = tmpEntity.GetInstance().ActorObj;
            if (obj != null)
            {
                GameObject.DestroyImmediate(obj);
            }
        }

        /// <summary>
        /// 尝试播放动画
        /// </summary>
        public static void SetPlayAnimationByID(int id)
        {
            //播放动作
            SingletonBase<EntityManager>.GetInstance().userEntity.PlayAnimation((ANIMATION_ID)id);
        }

        //设置播放动画
        public static void SetPlayAnimationByID(int p_entityid, int id)
        {
            //播放动作
            PlayerEntity entity = (PlayerEntity)SingletonBase<EntityManager>.GetInstance().GetEntity(p_entityid);
            // The int is cast to ANIMATION_ID without a range check, and the entity has to be a
            // PlayerEntity or the cast throws.
            entity.PlayAnimation((ANIMATION_ID)id);
        }
        //获得动画播放时长
        public static float GetAnimationLength()
        {
            UserEntity s = SingletonBase<EntityManager>.GetInstance().userEntity;
            if (s != null)
            {
                return SingletonBase<EntityManager>.GetInstance().userEntity.GetAnimationLength();
            }
            // -100 marks "no user entity", since no real animation length is negative.
            return -100;
        }
        //获得动画播放时长
        public static float GetAnimationLength(int p_entityid)
        {
            PlayerEntity entity = (PlayerEntity)SingletonBase<EntityManager>.GetInstance().GetEntity(p_entityid);
            return entity.GetAnimationLength();
        }

        //设置旋转
        public static void SetEntityRotate(int p_entityid, float value)
        {
            EntityBase entityBase = SingletonBase<EntityManager>.GetInstance().GetEntity(p_entityid);
            Transform tran = entityBase.GetInstance().transform;
            // Subtracts value from the world-space Y Euler angle, e.g. a Y of 90 with value 30
            // gives 60, while X and Z are kept.
            Vector3 initAngle = tran.rotation.eulerAngles;
            initAngle.y -= value;
            tran.rotation = Quaternion.Euler(initAngle);
        }

        //判断某个文件是否存在
        public static bool IsFileExistByPath(string path)
        {
            FileInfo t = new FileInfo(path);
            // new FileInfo never yields null, so only Exists decides the result; a directory path
            // returns false.
            if (t == null || !t.Exists)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断某个文件是否存在
        /// </summary>
        public static bool IsFileExist(string name)
        {
            // Plain concatenation, so name needs a leading separator unless localPath ends with
            // one.
            return IsFileExistByPath(ResourcesPath.localPath + name);
        }

        /// <summary>  
        /// 截取指定范围的屏幕  
        /// </summary>  
        /// <param name="rect">截取范围</param>  
        /// <param name="isfile">是否生成文件</param>
        public static byte[] CaptureScreenshotEx(Rect rect, bool isfile = false)
        {
            // Width and height are truncated to int. ReadPixels copies from the currently active
            // render target, so the call must come after the frame has been rendered.
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();

            byte[] bytes = screenShot.EncodeToPNG();
            // The texture is destroyed once PNG bytes exist, and the byte array stays valid on its
            // own.
            GameObject.Destroy(screenShot);

            if (isfile)
            {
                //生成本地图片
                string filename = ResourcesPath.localPath + "/Screenshot.png";
                // Writes to a fixed name, so each capture overwrites the previous one.
                File.WriteAllBytes(filename, bytes);
                Debug.Log(string.Format("截屏了一张图片: {0}", filename));
            }

            return bytes;
        }

        /// <summary>
        /// 获得网络状态
        /// </summary>
        /// <param name="netState">网络状态(0:NotReachable 1:ReachableViaCarrierDataNetwork 2:ReachableViaLocalAreaNetwork)</param>
        /// <param name="pingValue">Ping延时</param>
        public static void GetNetState(out int netState, out int pingValue)
        {
            // Both out values are read live from NetWorkMonitor and BelreDex.NetManager; netState
            // is the int value of NetWorkMonitor.NetState.
            netState = (int)SingletonBase<NetWorkMonitor>.GetInstance().currentNetState;
            pingValue = BelreDex.NetManager.GetInstance().PingValue;
        }

        /// <summary>
        /// 获得电池电量
        /// </summary>
        public static float GetBattery()
        {
            return DeviceInfo.GetBatLevel();
        }

        /// <summary>
        /// 获得刷新时间
        /// </summary>
        public static string GetRefreshTime()
        {
            string time = string.Empty;
            System.DateTime now = ClientTime.GetCurDataTime();

            string hour = string.Empty;
            string min = string.Empty;

            // Pads hour and minute to two digits: 9:05 becomes "09:05".
            if (now.Hour < 10)
            {
                hour = string.Format("0{0}" , now.Hour);
            }
            else
            {
                hour = now.Hour.ToString();
            }

            if (now.Minute < 10)
            {
                min = string.Format("0{0}", now.Minute);
            }
            else
            {
                min = now.Minute.ToString();
            }

            time = string.Format("{0}:{1}", hour, min);

            return time;
        }

        /// <summary>
        /// 获得当前时间
        /// </summary>
        public uint GetTickTime()
        {
            // An instance method, unlike the rest of the class, so Lua or C# needs a Util object
            // to call it.
            return ClientTime.GetInstance().TickTime;
        }

        // ***********************background audio key
        private static string m_BgAudiokey = "BgAudio_key";
        /// <summary>
        /// Both keys hold 1 for on and 0 for off; an absent key means no choice was ever saved.
        /// </summary>
        private static string m_EffAudiokey = "EffAudio_key";


        public static bool IsBgMusicPaused()
        {
            // An absent key counts as not paused; only a saved 0 reports paused.
            if (LocalDatabaseManager.ExistKey(Util.m_BgAudiokey))
            {
                int audiostatus = 0;
                LocalDatabaseManager.GetIntDatabase(Util.m_BgAudiokey, out audiostatus);
                if (audiostatus == 0)
                    return true;
            }
            return false;
        }

        public static bool IsEffAudioPaused()
        {
            if (LocalDatabaseManager.ExistKey(Util.m_EffAudiokey))
            {
                int audiostatus = 0;
                LocalDatabaseManager.GetIntDatabase(Util.m_EffAudiokey, out audiostatus);
                if (audiostatus == 0)
                    return true;
            }
            return false;
        }

        //播放背景音乐
        public static void PlayBgMusic(string p_name)
        {

            // On the first play with no saved key, 1 is written, so background music starts on by
            // default.
            bool onceStarted = true;
            if (LocalDatabaseManager.ExistKey(Util.m_BgAudiokey))
            {
                int audiostatus = 0;
                LocalDatabaseManager.GetIntDatabase(Util.m_BgAudiokey, out audiostatus);
                if (audiostatus == 0)
                    onceStarted = false;
            }
            else
            {
                LocalDatabaseManager.SetIntDatabase(Util.m_BgAudiokey, 1);
                onceStarted = true;
            }
            // The music is created before the saved state is applied, so a paused state takes
            // effect by setting the volume to 0 right after creation.
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().CreateBgAudio(p_name);
            if (onceStarted == false)
            {
                PauseBgAudio();
            }
            else
            {
                UnPauseBgAudio();
            }
        }

        public static void ChanagBgMusic(string name)
        {
            // Stops the current track and creates the new one without touching the saved on/off
            // key or the volume.
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().StopBgAudio();
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().CreateBgAudio(name);
        }

        public static void PauseBgAudio()
        {
            LocalDatabaseManager.SetIntDatabase(Util.m_BgAudiokey, 0);

            // Saves the current volume into m_volume before silencing it, so UnPauseBgAudio can
            // restore it.
            m_volume = IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume;
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume = 0;
        }
        public static void GradualPauseBgAudio()
        {
            LocalDatabaseManager.SetIntDatabase(Util.m_BgAudiokey, 0);

            // Saves the off state and the volume but leaves the volume unchanged.
            m_volume = IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume;
        }

        //! 停止背景音乐
        public static void StopBgAudio()
        {
            // Silences like PauseBgAudio but does not write the key, so the next PlayBgMusic still
            // treats music as on.
            m_volume = IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume;
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume = 0;
        }

        // 恢复播放
        public static void UnPauseBgAudio()
        {

            LocalDatabaseManager.SetIntDatabase(Util.m_BgAudiokey, 1);
            // A saved volume of 0 falls back to 0.5. Calling PauseBgAudio twice saves 0 the second
            // time, because the volume is already 0, so unpausing then gives 0.5 instead of the
            // earlier level.
            if (m_volume == 0)
            {
                IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume = 0.5f;
            }
            else
            {
                IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BgAudioManager>.GetInstance().volume = m_volume;
            }
        }

        //播放音效
        public static void PlayEffSound(string name)
        {
            // A saved 0 means effects are off and the call returns without creating a sound; a
            // missing key is set to 1 first and the sound then plays.
            if (LocalDatabaseManager.ExistKey(Util.m_EffAudiokey))
            {
                int audiostatus = 0;
                LocalDatabaseManager.GetIntDatabase(Util.m_EffAudiokey, out audiostatus);
                if (audiostatus == 0)
                    return;
            }
            else
            {
                LocalDatabaseManager.SetIntDatabase(Util.m_EffAudiokey, 1);
            }

            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.EffAudioManager>.GetInstance().CreateEffAudio(name);
        }

        //停止音效
        public static void PauseEffSound()
        {
            // The off state is saved first, then effects already playing are paused.
            LocalDatabaseManager.SetIntDatabase(Util.m_EffAudiokey, 0);
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.EffAudioManager>.GetInstance().PauseEffAudio();
        }

        // 恢复播放
        public static void UnPauseEffAudio()
        {
            LocalDatabaseManager.SetIntDatabase(Util.m_EffAudiokey, 1);
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.EffAudioManager>.GetInstance().UnPauseEffAudio();
        }


        /// <summary>
        /// 检测是否安装微信客户端
        /// </summary>
        public static bool WeiXinIsExist()
        {
            string WxPg = "com.tencent.mm";
            // Asks the native plugin whether an app with this fixed package name is installed.
            return PluginTool.instance.AppIsExist(WxPg);

        }

        public static bool AppIsExist(string packageName)
        {
            return PluginTool.instance.AppIsExist(packageName);
        }
  

        //获取时间格式化
        public static string GetTimeFormat(uint m_s)
        {
            // The value is turned into a DateTime by ClientTime, and the formatting is left to
            // TimeHelper.
            DateTime dataTime = ClientTime.GetDataTime(m_s);
            return IxneLix.Base.TimeAPI.TimeHelper.FormatTime(dataTime);
        }

        //获得格式化时间
        public static string FormatTime(int m_s)
        {
            // Splits seconds into two-digit h:m:s: 3725 gives "01:02:05". Hours are not capped, so
            // 90000 gives "25:00:00", and a negative input skips both branches and gives
            // "00:00:-05" for -5.
            int hours = 0;
            int minutes = 0;
            int seconds = 0;
            int tempSecond = m_s;


            //小时
            if (tempSecond >= 3600)
            {
                hours = tempSecond / 3600;
                tempSecond = tempSecond - hours * 3600;
            }

            //分
            if (tempSecond >= 60)
            {
                minutes = tempSecond / 60;
                tempSecond = tempSecond - minutes * 60;
            }

            //秒
            seconds = tempSecond;

            string str = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
            return str;
        }

        /// <summary>
        /// 通过当前时间获取格式
        /// </summary>
        public static string GetTimeFormatByCurrentTime(uint p_time)
        {
            string retStr = string.Empty;
            System.DateTime data = ClientTime.GetDataTime(p_time);
            System.DateTime now = ClientTime.GetCurDataTime();

            // TimeHelper.TimeDiff writes the text for the gap between p_time and the current
            // client time into retStr.
            IxneLix.Base.TimeAPI.TimeHelper.TimeDiff(data, now, out retStr);
            return retStr;
        }

        public static void Show(string p_str)
        {
        }
        private static GameObject GetObj(string name)
        {
            // GameObject.Find only finds active objects and returns null when none matches.
            GameObject obj = GameObject.Find(name);
            if (obj != null)
            {
                return obj;
            }
            return null;
        }

        public static int GetObjByPoolName(string p_poolname)
        {
            // The pool hands back an int id, and later calls need both the pool name and this id
            // to reach the object.
            int id = AppFacade.Instance.ObjPoolManager.GetObj(p_poolname);
            return id;
        }

        public static int GetObjMJPai(string p_poolname, string p_parent)
        {
            // The parent is looked up by name. If it is missing, the pooled object stays where the
            // pool left it, but its id is still returned.
            GameObject parent = GetObj(p_parent);
            int id = AppFacade.Instance.ObjPoolManager.GetObj(p_poolname);
            GameObject obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, id);
            if (obj != null)
            {
                SetParent(parent, obj);
            }

            return id;
        }

        public static void ReleaseObjByPoolName(string poolName, int p_id)
        {
            AppFacade.Instance.ObjPoolManager.ReleaseObj(poolName, p_id);
        }
        public static void SetParent(string p_parent, int p_id)
        {
            GameObject parent = GetObj(p_parent);
            // This overload looks the object up by id alone, without a pool name.
            GameObject obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_id);
            if (obj != null)
            {
                SetParent(parent, obj);
            }
        }

        public static void SetParent(GameObject p_parent, GameObject p_obj)
        {
            if (p_parent != null && p_obj != null)
            {
                // Assigning transform.parent keeps the world position, so the local position and
                // rotation are reset afterwards to place the object exactly at the parent's
                // origin; scale is left as is.
                p_obj.transform.parent = p_parent.transform;
                p_obj.transform.localPosition = Vector3.zero;
                p_obj.transform.localRotation = Quaternion.identity;
            }
        }

        public static void SetObjActive(string p_poolname, int t_id, bool isshow)
        {
            GameObject t_obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, t_id);
            if (t_obj != null)
            {
                t_obj.SetActive(isshow);
            }
        }

        public static void GetObjPostion(string p_poolname, int t_id, out float p_pos_x, out float p_pos_y, out float p_pos_z)
        {
            // Outputs default to 0 when the object is missing, which looks the same as an object
            // at the origin.
            p_pos_x = 0;
            p_pos_y = 0;
            p_pos_z = 0;
            GameObject t_obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, t_id);
            if (t_obj != null)
            {
                Vector3 t_pos = t_obj.transform.localPosition;
                p_pos_x = t_pos.x;
                p_pos_y = t_pos.y;
                p_pos_z = t_pos.z;
            }
        }

        public static void SetObjPostion(string p_poolname, int t_id, float p_pos_x, float p_pos_y, float p_pos_z)
        {
            GameObject t_obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, t_id);
            if (t_obj != null)
            {
                Vector3 t_pos = new Vector3(p_pos_x, p_pos_y, p_pos_z);
                t_obj.transform.localPosition = (t_pos);
                // Renames the object to its id, e.g. 7 becomes "7", every time its position is
                // set.
                t_obj.name = t_id.ToString();
            }
        }

        /// <summary>
        /// 世界坐标
        /// </summary>
        public static void GetWorldObjPostion(string p_poolname, int t_id, out float p_pos_x, out float p_pos_y, out float p_pos_z)
        {
            p_pos_x = 0;
            p_pos_y = 0;
            p_pos_z = 0;
            GameObject t_obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, t_id);
            if (t_obj != null)
            {
                // The world-space counterpart of GetObjPostion; it also returns 0,0,0 when the
                // object is missing.
                Vector3 t_pos = t_obj.transform.position;
                p_pos_x = t_pos.x;
                p_pos_y = t_pos.y;
                p_pos_z = t_pos.z;
            }
        }

        public static void SetWorldObjPostion(string p_poolname, int t_id, float p_pos_x, float p_pos_y, float p_pos_z)
        {
            GameObject t_obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, t_id);
            if (t_obj != null)
            {
                Vector3 t_pos = new Vector3(p_pos_x, p_pos_y, p_pos_z);
                t_obj.transform.position = (t_pos);
                t_obj.name = t_id.ToString();
            }
        }

        public static void SetObjPostion(string p_poolname, int t_id, Vector3 p_pos)
        {
            GameObject t_obj = AppFacade.Instance.ObjPoolManager.GetObjById(p_poolname, t_id);
            if (t_obj != null)
            {
                t_obj.transform.localPosition = (p_pos);
                t_obj.name = t_id.ToString();
            }
        }

        public static T Get<T>(GameObject go, string subnode) where T : Component
        {
            if (go != null)
            {
                // Find accepts a child name or a slash path such as "Panel/Button". Null comes
                // back if go, the child or the component is missing.
                Transform sub = go.transform.Find(subnode);
                if (sub != null) return sub.GetComponent<T>();
            }
            return null;
        }

        public static T Get<T>(Transform go, string subnode) where T : Component
        {
            if (go != null)
            {
                Transform sub = go.Find(subnode);
                if (sub != null) return sub.GetComponent<T>();
            }
            return null;
        }

        public static T Get<T>(Component go, string subnode) where T : Component
        {
            // No null checks, so a missing go or child throws instead of returning null.
            return go.transform.Find(subnode).GetComponent<T>();
        }

        public static T[] GetComponents<T>(Transform go, string subnode) where T : Component
        {
            if (go != null)
            {
                Transform sub = go.Find(subnode);
                if (sub != null)
                {
                    // Returns an empty array when the child exists but has no such component, and
                    // null when go or the child is missing.
                    return sub.GetComponents<T>();
                }
            }
            return null;
        }
        public static T Add<T>(GameObject go) where T : Component
        {
            if (go != null)
            {
                // Destroy is deferred to the end of the frame, so the old components still exist
                // when the new one is added; after the frame only the new instance remains.
                T[] ts = go.GetComponents<T>();
                for (int i = 0; i < ts.Length; i++)
                {
                    if (ts[i] != null) GameObject.Destroy(ts[i]);
                }
                return go.gameObject.AddComponent<T>();
            }
            return null;
        }
        public static T Add<T>(Transform go) where T : Component
        {
            // go.gameObject is read without a null check, so a null Transform throws here.
            return Add<T>(go.gameObject);
        }

        public static GameObject Child(GameObject go, string subnode)
        {
            return Child(go.transform, subnode);
        }

        public static GameObject Child(Transform go, string subnode)
        {
            Transform tran = TranChild(go, subnode);
            if (tran == null) return null;
            return tran.gameObject;
        }

        public static Transform TranChild(Transform go, string subnode)
        {
            // Searches direct children by name, or deeper levels by a slash path; it returns null
            // when nothing matches.
            return go.Find(subnode);
        }

        public static GameObject Peer(GameObject go, string subnode)
        {
            return Peer(go.transform, subnode);
        }

        public static GameObject Peer(Transform go, string subnode)
        {
            Transform tran = TranPeer(go, subnode);
            if (tran == null) return null;
            return tran.gameObject;
        }

        public static Transform TranPeer(Transform go, string subnode)
        {
            // Searches the siblings through the parent; a root transform has no parent, so this
            // throws for it.
            return go.parent.Find(subnode);
        }

        public static void ClearChild(Transform go)
        {
            if (go == null) return;
            // Walks from the last index down. Destroy is deferred, so the children stay in the
            // hierarchy until the end of the frame.
            for (int i = go.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(go.GetChild(i).gameObject);
            }
        }
    }
}
