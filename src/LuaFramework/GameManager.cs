/*
 * Runs app startup, login, the player-profile sync with the login server, and switching between
 * the map scene ("MetaGame") and the match-3 level scene. Start and OnResourceInited begin
 * startup; the bundle-dependency callback ResourceInitedEnd starts the SDKs and Lua, reads the
 * server URL and sets the static initialize flag. LoadFirstScene logs in through ProcLogin, sets
 * GameState to GameLogic and loads the map. EnterLevel and ExitLevel move between map and level,
 * charging or refunding a heart; ExitLevel raises NeedUploadPlayerData, which Update turns into
 * UploadPlayerData. Boolean guards stop overlapping coroutines, and loadMetaGameEnd is shared
 * between the scene-load coroutines and HandleLoadMetaGameFinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using ProtoBuf;
using System.IO;
using System.Net;
using System.Text;
using BelreDex;
using IxneLix.Common.ClientEvents;
using DisplayResolution;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.IconAtlas;
using IxneLix.Common.BI;
using IxneLix.Match3;

namespace LuaFramework
{
    public class GameManager : Manager
    {
        /// <summary>
        /// Custom yield instruction handed out by LoadFirstScene; a caller yielding on it waits
        /// only until LoadFirstSceneAsync clears _keepWaiting, which happens once the loading UI is
        /// open, not when login or the map load finishes.
        /// </summary>
        public class LoadFirstSceneYield : CustomYieldInstruction
        {
            public bool _keepWaiting = true;
            public override bool keepWaiting
            {
                get
                {
                    return _keepWaiting;
                }
            }   
        }

        /// <summary>
        /// Static so it can be read without an instance; it becomes true only as the last step of
        /// ResourceInitedEnd.
        /// </summary>
        public static bool initialize;

        /// <summary>
        /// Set to GameLogic right after the login step in LoadFirstSceneAsync; Update,
        /// OnApplicationPause and OnApplicationQuit only tick, save or release the client logic in
        /// that state.
        /// </summary>
        public eGameState GameState;
        /// <summary>
        /// Consumed by Update, which clears it before saving, so each set produces at most one
        /// save-and-upload attempt.
        /// </summary>
        public bool NeedUploadPlayerData; //上传玩家数据的标识字

        /// <summary>
        /// Total deadline in seconds for a request: both the request-stream phase and the response
        /// phase of ProcLogin and UploadPlayerDataAsync are checked against one deadline computed
        /// once, not one per phase.
        /// </summary>
        private static int LoginWaitSeconds = 15; //login等待时间
        /// <summary>
        /// Default target for both login and upload requests; ResourceInitedEnd replaces it with
        /// login_srv.url from the server_config data when that config is found.
        /// </summary>
        private static string LoginURL = "http://login.example:10011/";
        /// <summary>
        /// Guards Login so a second call is ignored until LoginAsync finishes.
        /// </summary>
        private bool _isLogin;
        /// <summary>
        /// Guards EnterLevel; set only once a level is really started and cleared at the end of
        /// WaitEnterLevel.
        /// </summary>
        private bool _isEnterLevel;
        /// <summary>
        /// Polled by the map-loading loops; set by HandleLoadMetaGameFinished when the map-loaded
        /// client event arrives.
        /// </summary>
        private bool loadMetaGameEnd;

        /// <summary>
        /// Guards UploadPlayerData; every exit path of UploadPlayerDataAsync clears it.
        /// </summary>
        private bool _isuploadPlayerData;

        /// <summary>
        /// The object must survive scene loads because this class itself loads the map and level
        /// scenes and runs coroutines across them.
        /// </summary>
        void Start()
        {
            Application.targetFrameRate = 60;
            DontDestroyOnLoad(gameObject);
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            MsgHandleRegister.Register();
        }

        /// <summary>
        /// Panel resources are set up first, then ResourceInitedEnd runs as the callback once
        /// bundle dependencies are initialised.
        /// </summary>
        public void OnResourceInited()
        {
            PanelResManager.Initialize();
            IxneLix.Resources.BundleDependciesMgr.GetInstance().Init(ResourceInitedEnd);
        }

        /// <summary>
        /// Lua must be started and Logic/Game required before Game.OnInitOK is called, and the Lua
        /// start-up UIs are registered only after that.
        /// </summary>
        private void ResourceInitedEnd()
        {
            AdjustManager.instance.init();
            FaceBookManager.init();
            MonoBehaviourSingle<LocalizationAssistant>.instance.Initialize();
            LuaManager.InitStart();
            LuaManager.RequireFile("Logic/Game");
            Util.CallMethod("Game", "OnInitOK");
            SingletonBase<CsToLuaManager>.GetInstance().SetStartLuaUI("p_timerCtrl");
            SingletonBase<CsToLuaManager>.GetInstance().SetStartLuaUI("p_editModeCtrl");
            SingletonBase<CsToLuaManager>.GetInstance().SetStartLuaUI("p_permitCtrl");
            MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_bubblePanel");

            SingletonBase<AtlasManager>.GetInstance().Init();

            BIHelper.Init();

            // The tracking event carries the device identifier and an empty fp_id.
            Dictionary<string, string> callbackParam = new Dictionary<string, string>();
            callbackParam.Add("device_id", BIHelper.DeviceIdentifier);
            callbackParam.Add("fp_id", "");
            AdjustManager.instance.TrackEvent("ADJUST_EVENT_TOKEN", callbackParam);

            // When no server_config is loaded, LoginURL keeps its default.
            PBServerConfig serverConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBServerConfig>("server_config");
            if (serverConfig != null)
            {
                LoginURL = serverConfig.login_srv.url;
            }
            // Set last, so anything checking initialize sees every step above done.
            initialize = true;
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        void OnDestroy()
        {
            // LuaManager is checked for null before closing it.
            if (LuaManager != null) LuaManager.Close();
            Debug.Log("~GameManager was destroyed");
        }

        /// <summary>
        /// Network, entities and effects tick every frame in any state; client logic ticks only in
        /// GameLogic.
        /// </summary>
        void Update()
        {
            BelreDex.NetManager.GetInstance().UpdateNetwork(Time.deltaTime);
            SingletonBase<EntityManager>.GetInstance().UpdateAllEntity(Time.deltaTime);
            SingletonBase<AttachedFxManager>.GetInstance().OnUpdate(Time.deltaTime);

            if (this.GameState == eGameState.GameLogic)
            {
                LogicSingleton<LogicMain>.GetInstance().TickUpdate(gameObject);

                if(this.NeedUploadPlayerData)
                {
                    // Cleared before the upload call, so the request is consumed even when
                    // UploadPlayerData returns false because an upload is already running.
                    NeedUploadPlayerData = false;
                    LogicSingleton<PlayerLogic>.GetInstance().SavePlayerData();
                    this.UploadPlayerData();
                }
            }
        }

        private void OnApplicationPause(bool paused)
        {
            // On pause (not resume) the profile is saved and uploaded, and BI data is flushed with
            // true, since the app may not come back.
            if (paused && this.GameState == eGameState.GameLogic)
            {
                LogicSingleton<PlayerLogic>.GetInstance().SavePlayerData();
                this.UploadPlayerData();
                MonoBehaviourSingle<BIManager>.instance.UploadBI(true);
            }
        }

        private void OnApplicationQuit()
        {
            // The logout BI record is sent in every state; LogicMain is released only in
            // GameLogic, the state in which LoadFirstSceneAsync initialises it.
            MonoBehaviourSingle<BIManager>.instance.LogLogout(BIHelper.Channel);

            ///这里需要释放客户端逻辑
            if (this.GameState == eGameState.GameLogic)
            {
                LogicSingleton<LogicMain>.GetInstance().Release();
                LogicSingleton<LogicMain>.ReleaseInstance();
            }

            BelreDex.NetManager.GetInstance().DisconnectServer();
            SingletonBase<AtlasManager>.GetInstance().Clear();
        }

        /// <summary>
        /// Returns at once; the coroutine keeps running after the returned instruction stops
        /// waiting.
        /// </summary>
        public LoadFirstSceneYield LoadFirstScene()
        {
            var yield = new LoadFirstSceneYield();
            StartCoroutine(LoadFirstSceneAsync(yield));
            return yield;
        }

        private IEnumerator LoadFirstSceneAsync(LoadFirstSceneYield yield)
        {

            // The caller is released as soon as the loading UI is shown, so it can continue while
            // login and map loading go on here.
            yield return MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("MetaGameLoading"); //等待loading加载出来
            @yield._keepWaiting = false;

            // ProcLogin can end early on timeout or error without any signal; the state below
            // changes to GameLogic whatever the outcome.
            yield return ProcLogin(LoginURL);
            this.GameState = eGameState.GameLogic;

            LogicSingleton<LogicMain>.GetInstance().Init(this.gameObject);

            ///加载大厅
            this.loadMetaGameEnd = false;
            // The handler is registered before the scene load starts, so a finished event raised
            // during the load is not lost.
            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.GetInstance()
                .RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadFinished, HandleLoadMetaGameFinished);
                var loader = AppFacade.Instance.SceneLoaderManager.LoadScene("MetaGame", true);
                // The loader is passed to the loading UI before it is yielded on, presumably so
                // the UI can follow its progress.
                UIMetaGameLoading.loader = loader;
                yield return loader;


            // Loading the scene is not enough: the coroutine waits for the map-loaded event,
            // polling every 0.5 s.
            while (!loadMetaGameEnd)
                yield return new WaitForSeconds(0.5f);

            // Unregistering keeps a single handler registered when WaitLoadMetaGame registers it
            // again later.
            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.GetInstance()
                .UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadFinished, HandleLoadMetaGameFinished);

            // The Login UI is opened before the loading UI is closed, so one of them is always on
            // screen.
            yield return MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.instance.OpenUI("Login");
            MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.GetInstance().CloseUI("MetaGameLoading");
        }

        /// <summary>
        /// A second call while LoginAsync is running returns at once; the guard is cleared only
        /// after LoginAsync's 1.7 s wait.
        /// </summary>
        public void Login()
        {
            if (this._isLogin)
                return;
            this._isLogin = true;
            StartCoroutine(LoginAsync());
        }

        private IEnumerator LoginAsync()
        {
            // GameView must be open before Login closes; the enter-game event follows, and the map
            // music starts 1.7 s later.
            yield return MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("GameView");
            MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.instance.CloseUI("Login");
            Util.PlayEffSound("enter_game");
            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.GetInstance()
                .PushEvent(NetManagertoLua.GameEventID.E_Map_EnterGame);
            yield return new WaitForSeconds(1.7f);
            Util.PlayBgMusic("meta_background_music");
            this._isLogin = false;
        }

        /// <summary>
        /// Does nothing when the level setup for current_level_no or its level file cannot be
        /// found; only when both exist is one heart taken and the level started.
        /// </summary>
        public void EnterLevel(bool retry)
        {
            if (this._isEnterLevel)
                return;
            var levelIdx = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            
            var levelSetup = SingletonBase<LevelManager>.GetInstance().GetLevelSetup(levelIdx);
            if (levelSetup != null)
            {
                var level = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>(levelSetup.level_file);
                if (level != null)
                {
                    MonoBehaviourSingle<BIManager>.instance.LogCostLives(1, 2, 10, 0, new object[] { levelIdx });

                    // One heart is charged here before loading; ExitLevel gives it back when the
                    // level is cancelled.
                    LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Heart, -1, eBITokenActionSource.StartLevel);

                    this._isEnterLevel = true;
                    StartCoroutine(WaitEnterLevel(levelIdx, level, retry));
                }
            }
        }

        /// <summary>
        /// When retry is true, GameView stays open and the map is neither unloaded nor cleared;
        /// otherwise the map, navigation points, characters and buildings are torn down before the
        /// level scene loads.
        /// </summary>
        private IEnumerator WaitEnterLevel(int curLevelidx, PBLevelSetting level, bool retry)
        {
            var loading = MonoBehaviourSingle<UIManager>.instance.GetUI<UILoading>("LevelLoading");
            // GetUI is used rather than OpenUI, so the LevelLoading UI has to be open already when
            // this runs.
            yield return loading.PlayAnimation("LevelLoading_golevel");

            Util.PlayBgMusic("match_background_music");
            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("LevelPreview");

            if (!retry)
            {
                MonoBehaviourSingle<UIManager>.instance.CloseUI("GameView"); //re-open game view will be more effeciency.

                yield return MonoBehaviourSingle<MapManager>.instance.UnLoadMap();
                MonoBehaviourSingle<NavigationPointManager>.instance.Clear();
                AppFacade.Instance.CharacterManager.Clear();
                AppFacade.Instance.BuildingManager.Clear();
            }

            // The level index and settings are stored before the level scene loads so it can read
            // them from GlobalProfileData.
            SingletonBase<GlobalProfileData>.GetInstance().CurLevelIndex = curLevelidx;
            SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(level);

            // Falls back to level 1 only when PlayerLogic is null; otherwise it is the same number
            // EnterLevel read.
            var curLevelIdx = 1;
            if (LogicSingleton<PlayerLogic>.GetInstance() != null)
            {
                curLevelIdx = LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no;
            }

            // Missing entries count as unused: with UseBoosters {true} the BI record gets 1, 0, 0,
            // and with a null array it gets 0, 0, 0.
            var ubs = SingletonBase<GlobalProfileData>.GetInstance().UseBoosters;
            var useBooster1 = (ubs == null || ubs.Length < 1) ? false : ubs[0];
            var useBooster2 = (ubs == null || ubs.Length < 2) ? false : ubs[1];
            var useBooster3 = (ubs == null || ubs.Length < 3) ? false : ubs[2];
            MonoBehaviourSingle<BIManager>.instance.LogLevelBegin(curLevelIdx,
                useBooster1 ? 1 : 0,
                useBooster2 ? 1 : 0,
                useBooster3 ? 1 : 0);

            // Per-level play counter plus the last level started; ExitLevel reads both back. The
            // third start of level 5 moves level_play_5 from 2 to 3 and sets level_last_play to 5.
            string levelPlayKey = string.Format("level_play_{0}", curLevelIdx);
            var times = PlayerPrefs.GetInt(levelPlayKey, 0);
            PlayerPrefs.SetInt(levelPlayKey, times + 1);
            PlayerPrefs.SetInt("level_last_play", curLevelIdx);

            var t0 = Time.realtimeSinceStartup;
            var async = SceneManager.LoadSceneAsync(GameViewUtils.GameSceneName);
            // With activation held, Unity stops load progress at 0.9; the loop waits for that and
            // for at least 1 s of real time, checked every 0.5 s, before letting the scene switch
            // in.
            async.allowSceneActivation = false;
            while (async.progress < 0.9f || (Time.realtimeSinceStartup - t0) < 1.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }
            async.allowSceneActivation = true;

            yield return loading.PlayAnimation("LevelLoading_expand");
            MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("LevelLoading");
            // Cleared only after the expand animation, so EnterLevel stays blocked for the whole
            // transition.
            this._isEnterLevel = false;
        }

        /// <summary>
        /// Results: an inactive level counts as Cancel; an active, passed one counts as Succeed; an
        /// active, unpassed one counts as Failed and gets its end time stamped here.
        /// </summary>
        public void ExitLevel(string fromUIName)
        {
            var totalMovementCount = LevelController.Inst.AddSteps;
            var awardedStars = LevelController.Inst.AwardStars;
            var endingAwardGold = LevelController.Inst.EndingAwardGold;

            var bgcLevelState = eLevelState.Cancel;
            if (LevelController.Inst.IsActived == true)
            {
                if (LevelController.Inst.IsPassed == true)
                {
                    bgcLevelState = eLevelState.Succeed;
                }
                else
                {
                    LevelController.Inst.EndLevelTime = Time.realtimeSinceStartup;
                    bgcLevelState = eLevelState.Failed;
                }
            }

            var finishMovementCount = 0;
            if (bgcLevelState == eLevelState.Succeed)
            {
                // On success the count is the steps left at the finish; otherwise it is the level
                // goal's remaining steps.
                finishMovementCount = LevelController.Inst.FinishLeftSteps;
            }
            else
            {
                finishMovementCount = (int)LevelController.Inst.Level.LevelGoal.LeftSteps;
            }

            if(bgcLevelState == eLevelState.Cancel)
            {
                // A cancelled level returns one of each booster product and the heart EnterLevel
                // took.
                var boosters = SingletonBase<GlobalProfileData>.GetInstance().BoostersProducts;
                for(var i = 0; i < boosters.Count; i++)
                {
                    LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.AddBooster(boosters[i].id, 1u, true);
                }

                LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Heart, 1, eBITokenActionSource.CancelLevel);
            }

            var startTime = LevelController.Inst.StartLevelTime;
            var endTime = LevelController.Inst.EndLevelTime;

            // Both reads default to 1. If level_last_play is 5 and level_play_5 is 3, the finish
            // is logged for level 5, play 3.
            var lastLevelStart = PlayerPrefs.GetInt("level_last_play", 1);
            var timesKey = string.Format("level_play_{0}", lastLevelStart);
            var times = PlayerPrefs.GetInt(timesKey, 1);
            // The duration is rounded up to whole seconds: start 100.0 and end 112.2 log 13.
            MonoBehaviourSingle<BIManager>.instance.LogLevelFinish(lastLevelStart,
                times,
                awardedStars,
                endingAwardGold,
                finishMovementCount,
                totalMovementCount,
                LevelController.Inst.FrontBoosters, LevelController.Inst.LevelBoosters, LevelController.Inst.AddBoosters,
                Mathf.CeilToInt(endTime - startTime),
                (int)bgcLevelState);

            // Update only acts on this flag while GameState is GameLogic.
            AppFacade.Instance.GameManager.NeedUploadPlayerData = true;

            StartCoroutine(WaitLoadMetaGame(fromUIName));
        }

        /// <summary>
        /// Mirrors the map load in LoadFirstSceneAsync, but wrapped in the LevelLoading shrink and
        /// expand animations and ending with the enter-game event instead of the Login UI.
        /// </summary>
        private IEnumerator WaitLoadMetaGame(string fromUIName)
        {
            if (!String.IsNullOrEmpty(fromUIName))
                yield return MonoBehaviourSingle<UIManager>.instance.CloseUI(fromUIName);

            yield return MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelLoading", "LevelLoading_shrink");

            ///加载大厅
            this.loadMetaGameEnd = false;
            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.GetInstance()
                .RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadFinished, HandleLoadMetaGameFinished);
            var loader = AppFacade.Instance.SceneLoaderManager.LoadScene("MetaGame", true);
            Util.PlayBgMusic("meta_background_music");
            UIMetaGameLoading.loader = loader;
            yield return loader;

            while (!loadMetaGameEnd)
                yield return new WaitForSeconds(0.5f);

            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.GetInstance()
                .UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadFinished, HandleLoadMetaGameFinished);

            // GameView is opened without waiting for it, so the expand animation can start at
            // once.
            MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("GameView");

            var loading = MonoBehaviourSingle<UIManager>.instance.GetUI<UILoading>("LevelLoading");
            // The expand animation plays only if the LevelLoading UI is found.
            if (loading != null)
                yield return loading.PlayAnimation("LevelLoading_expand");

            MonoBehaviourSingle<UIManager>.instance.CloseUI("LevelLoading");
            MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.GetInstance()
                .PushEvent(NetManagertoLua.GameEventID.E_Map_EnterGame);
        }

        private void HandleLoadMetaGameFinished(ClientEvent evt)
        {
            // Only sets the flag; the loading coroutine polls it and unregisters this handler
            // itself.
            this.loadMetaGameEnd = true;
        }

        /// <summary>
        /// Deadline t1 is fixed here at 15 s after the start; each phase polls every 0.5 s, and on
        /// passing t1 the request is aborted and the coroutine ends without any result.
        /// </summary>
        private IEnumerator ProcLogin(string uri)
        {
            var t0 = Time.realtimeSinceStartup;
            var t1 = t0 + LoginWaitSeconds;
            var request = WebRequest.Create(uri) as HttpWebRequest;
            request.Timeout = 3000;
            CookieContainer cookie = new CookieContainer();
            request.CookieContainer = cookie;
            request.AllowAutoRedirect = true;
            request.Method = "POST";
            // The boundary is the current tick count in hexadecimal, used only in the content-type
            // header.
            var boundary = DateTime.Now.Ticks.ToString("X");
            request.ContentType = "multipart/form-data;charset=utf-8;boundary=" + boundary;

            // The callback is empty; completion is polled through IsCompleted, so the main thread
            // never blocks on the network.
            var async = request.BeginGetRequestStream((ar) => { return; }, request);
            while (!async.IsCompleted)
            {
                if (Time.realtimeSinceStartup > t1)
                {
                    request.Abort();
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }

            var exception = false;
            Stream requestStream = null;
            FileStream fileStream = null;
            try
            {
                requestStream = request.EndGetRequestStream(async);

                // The request is an envelope holding the account id, message id, a 32-byte verify
                // field and the serialized login message as bytes.
                var msgRequest = new CSMsgRequest();
                msgRequest.accountId = BIHelper.UserId;
                msgRequest.msgid = (int)EMsgCID.CS_LOGIN_CHECK_ACCOUNT;
                msgRequest.verifyMsg = new byte[32];
                
                var loginCheckAccount = new CSLoginCheckAccount();
                loginCheckAccount.version = BIHelper.StrLocalVersion;
                loginCheckAccount.accountName = BIHelper.DeviceIdentifier;
                loginCheckAccount.accountId = BIHelper.DeviceIdentifier;
                loginCheckAccount.deviceInfo = new IxneLix.Common.Config.DeviceInfo();
                loginCheckAccount.deviceInfo.uniqID = BIHelper.DeviceIdentifier;
                loginCheckAccount.deviceInfo.deviceName = BIHelper.DeviceModel;
                loginCheckAccount.deviceInfo.operatingSystem = BIHelper.DeviceOS;
                loginCheckAccount.deviceInfo.osType = BIHelper.DevicePlatform;
                loginCheckAccount.channel = BIHelper.Channel;
                loginCheckAccount.sessionKey = string.Empty;
                loginCheckAccount.loginType = (int)eLoginType.DEVICE_TOKEN;
                
                using (var stream = new MemoryStream())
                {
                    // The inner message is serialized first, and its bytes are copied into the
                    // envelope's msg field.
                    Serializer.Serialize(stream, loginCheckAccount);
                    var len = stream.Length;
                    stream.Seek(0, SeekOrigin.Begin);
                    msgRequest.msg = new byte[len];
                    stream.Read(msgRequest.msg, 0, msgRequest.msg.Length);
                }

                byte[] datas = null;
                using (var stream = new MemoryStream())
                {
                    // The envelope is written with a fixed 4-byte length prefix; if the copy reads
                    // fewer bytes than the stream length, datas is nulled and nothing is written,
                    // though the request still goes on.
                    Serializer.SerializeWithLengthPrefix<CSMsgRequest>(stream, msgRequest, PrefixStyle.Fixed32);
                    var len = stream.Length;
                    stream.Seek(0, SeekOrigin.Begin);
                    datas = new byte[len];
                    var rl = stream.Read(datas, 0, datas.Length);
                    if (rl != datas.Length)
                    {
                        datas = null;
                    }
                }

                if(datas != null)
                    requestStream.Write(datas, 0, datas.Length);
            }
            catch(Exception e)
            {
                // Any failure while building or writing the body is logged and ends the coroutine
                // before a response is requested.
                exception = true;
                UnityEngine.Debug.LogError(e.ToString());
            }
            finally
            {
                if (requestStream != null)
                    requestStream.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
            if (exception)
            {
                yield break;
            }

            // The response phase checks against the same deadline t1, so the whole login has 15 s
            // in total.
            var asyncResponse = request.BeginGetResponse((ar) => { return; }, request);
            while (!asyncResponse.IsCompleted)
            {
                if(Time.realtimeSinceStartup > t1)
                {
                    request.Abort();
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)request.EndGetResponse(asyncResponse);
            }
            catch (WebException e)
            {
                // An error response is closed and response stays null; other exceptions are
                // swallowed, and a null response ends the coroutine silently.
                if (e.Response != null)
                    e.Response.Close();
            }
            catch (Exception)
            {
            }
            if (response == null)
                yield break;

            try
            {
                // The body is read in 512-byte chunks until Read returns 0, then the buffer is
                // rewound for deserializing.
                var str = response.GetResponseStream();
                
                var ms = new MemoryStream();
                var b = new byte[512];
                while (true)
                {
                    int r = str.Read(b, 0, b.Length);

                    if (r > 0)
                    {
                        ms.Write(b, 0, r);
                    }
                    else
                    {
                        break;
                    }
                }

                ms.Seek(0, SeekOrigin.Begin);
                var msgResponse = Serializer.Deserialize<SCMsgResponse>(ms);
                // Any envelope error other than OK ends login here; on OK, msg holds the
                // serialized SCPlayerData.
                if (msgResponse.error != (int)EMsgSID.OK)
                    yield break;

                var scPlayerData = Serializer.Deserialize<SCPlayerData>(new MemoryStream(msgResponse.msg));
                if(scPlayerData != null)
                {
                    // Stored for UploadPlayerDataAsync, which mixes it into the verify hash of
                    // every upload.
                    PlayerPrefs.SetString("PlayerDataMD5Code", scPlayerData.userMd5Code);

                    var path = Application.persistentDataPath + "/player_profile.xml";
                    
                    var exist = File.Exists(path);
                    // With no local profile, one is seeded from the newbie config, and the stored
                    // version is dropped so the comparison below uses the 1.0.1 default.
                    if(!exist)
                    {
                        var newbiesConfig = LogicSingleton<PlayerDataManager>.GetInstance().GetNewbiesConfig();
                        if(newbiesConfig != null)
                        {
                            PlayerDataManager.SavePlayerProfile(newbiesConfig.newbie_profile);
                            PlayerPrefs.DeleteKey("PlayerDataVersion");
                        }
                    }

                    var localVersion = PlayerPrefs.GetString("PlayerDataVersion", "1.0.1");
                    // System.Version compares numerically, so a server "1.0.10" beats a local
                    // "1.0.9"; then the server profile replaces the local file. A malformed
                    // version string throws and lands in the catch below.
                    if(scPlayerData.playerData != null && !string.IsNullOrEmpty(scPlayerData.localVersion) && new Version(scPlayerData.localVersion) > new Version(localVersion))
                    {
                        PlayerPrefs.SetString("PlayerDataVersion", scPlayerData.localVersion);

                        // The server's 64-bit user id is cast to int for BIHelper.
                        BIHelper.UserId = (int)scPlayerData.playerData.account.user_id;
                        BIHelper.RegisterTime = scPlayerData.playerData.account.firstLoginTime;

                        ProtoBufUtility.SavePbToXmlFile<PBPlayerProfile>(scPlayerData.playerData, path);
                    }
                    else if (scPlayerData.playerData != null)
                    {
                        // When the server is not newer, only the account fields are copied into
                        // the local profile, keeping local progress.
                        var playerData = ProtoBufUtility.LoadPbFromXmlFile<PBPlayerProfile>(path);
                        if (playerData != null)
                        {
                            playerData.account.user_id = scPlayerData.playerData.account.user_id;
                            playerData.account.sdk_user_id = scPlayerData.playerData.account.sdk_user_id;
                            playerData.account.user_name = scPlayerData.playerData.account.user_name;
                            playerData.account.sdk_user_name = scPlayerData.playerData.account.sdk_user_name;
                            playerData.account.firstLoginTime = scPlayerData.playerData.account.firstLoginTime;
                            playerData.account.lastLoginTime = scPlayerData.playerData.account.lastLoginTime;
                            playerData.account.loginTotalDays = scPlayerData.playerData.account.loginTotalDays;

                            ProtoBufUtility.SavePbToXmlFile<PBPlayerProfile>(playerData, path);
                        }

                        BIHelper.UserId = (int)scPlayerData.playerData.account.user_id;
                        BIHelper.RegisterTime = scPlayerData.playerData.account.firstLoginTime;
                    }

                    // A new player is logged as registered before the login record.
                    if(scPlayerData.bNewPlayer)
                    {
                        MonoBehaviourSingle<BIManager>.instance.LogRegister();
                    }

                    MonoBehaviourSingle<BIManager>.instance.LogLogin(BIHelper.Channel);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
            }
            finally
            {
                // This finally also runs when the coroutine exits through the yield break on a
                // non-OK error.
                response.Close();
                
            }
        }

        /// <summary>
        /// Returns false and starts nothing while an upload is running; otherwise it starts the
        /// upload and returns true before it finishes.
        /// </summary>
        public bool UploadPlayerData()
        {
            if (this._isuploadPlayerData)
                return false;
            this._isuploadPlayerData = true;
            this.StartCoroutine(UploadPlayerDataAsync(LoginURL));
            return true;
        }

        private IEnumerator UploadPlayerDataAsync(string uri)
        {
            var path = Application.persistentDataPath + "/player_profile.xml";

            // Nothing is uploaded when there is no profile file or it fails to load.
            if (!File.Exists(path))
            {
                this._isuploadPlayerData = false;
                yield break;
            }

            var playerData = ProtoBufUtility.LoadPbFromXmlFile<PBPlayerProfile>(path);
            if (playerData == null)
            {
                this._isuploadPlayerData = false;
                yield break;
            }

            var request = WebRequest.Create(uri) as HttpWebRequest;
            request.Timeout = 3000;
            CookieContainer cookie = new CookieContainer();
            request.CookieContainer = cookie;
            request.AllowAutoRedirect = true;
            request.Method = "POST";
            var boundary = DateTime.Now.Ticks.ToString("X");
            request.ContentType = "multipart/form-data;charset=utf-8;boundary=" + boundary;

            // Unlike ProcLogin, the deadline starts after the request is set up, and it covers
            // both phases.
            var t1 = Time.realtimeSinceStartup + LoginWaitSeconds;
            var async = request.BeginGetRequestStream((ar) => { return; }, request);
            while (!async.IsCompleted)
            {
                if (Time.realtimeSinceStartup > t1)
                {
                    request.Abort();
                    this._isuploadPlayerData = false;
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }

            var exception = false;
            Stream requestStream = null;
            FileStream fileStream = null;
            try
            {
                requestStream = request.EndGetRequestStream(async);

                var strPlayerDataMd5 = PlayerPrefs.GetString("PlayerDataMD5Code", string.Empty);
                // The verify field is the MD5 of a fixed prefix, the user id and the code stored
                // at login, joined by underscores; user id 42 with stored code "abc" hashes
                // "<prefix>_42_abc".
                var strSrc = string.Format("VERIFY_SALT_PLACEHOLDER_{0}_{1}", BIHelper.UserId, strPlayerDataMd5);
                var src = Encoding.UTF8.GetBytes(strSrc);
                var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                var md5Code = md5.ComputeHash(src);

                var msgRequest = new CSMsgRequest();
                msgRequest.accountId = BIHelper.UserId;
                msgRequest.msgid = (int)EMsgCID.CS_SAVE_PLAYER_DATA;
                msgRequest.verifyMsg = md5Code;

                // The upload sends the whole local profile with the stored version, the force flag
                // set and the local timestamp.
                var savePlayData = new CSSavePlayerData();
                savePlayData.playerData = playerData;
                savePlayData.version = PlayerPrefs.GetString("PlayerDataVersion", "1.0.1");
                savePlayData.bForce = true;
                savePlayData.localTime = BIHelper.CurTimestamp;

                using (var stream = new MemoryStream())
                {
                    Serializer.Serialize(stream, savePlayData);
                    var len = stream.Length;
                    stream.Seek(0, SeekOrigin.Begin);
                    msgRequest.msg = new byte[len];
                    stream.Read(msgRequest.msg, 0, msgRequest.msg.Length);
                }

                byte[] datas = null;
                using (var stream = new MemoryStream())
                {
                    // Same length-prefixed envelope as at login; if the byte copy comes up short,
                    // no body is written.
                    Serializer.SerializeWithLengthPrefix<CSMsgRequest>(stream, msgRequest, PrefixStyle.Fixed32);
                    var len = stream.Length;
                    stream.Flush();
                    stream.Seek(0, SeekOrigin.Begin);
                    datas = new byte[len];
                    var rl = stream.Read(datas, 0, datas.Length);

                    if (rl != datas.Length)
                    {
                        datas = null;
                    }
                }

                if (datas != null)
                    requestStream.Write(datas, 0, datas.Length);
            }
            catch (Exception e)
            {
                // Failures while building the body are logged, and the guard is cleared before
                // exiting.
                exception = true;
                UnityEngine.Debug.LogError(e.ToString());
            }
            finally
            {
                if (requestStream != null)
                    requestStream.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
            if (exception)
            {
                this._isuploadPlayerData = false;
                yield break;
            }

            var asyncResponse = request.BeginGetResponse((ar) => { return; }, request);
            while (!asyncResponse.IsCompleted)
            {
                if (Time.realtimeSinceStartup > t1)
                {
                    request.Abort();
                    this._isuploadPlayerData = false;
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)request.EndGetResponse(asyncResponse);
            }
            catch (WebException e)
            {
                if (e.Response != null)
                    e.Response.Close();
            }
            catch (Exception)
            {
            }
            if (response == null)
            {
                this._isuploadPlayerData = false;
                yield break;
            }

            try
            {
                var str = response.GetResponseStream();

                var ms = new MemoryStream();
                var b = new byte[512];
                while (true)
                {
                    int r = str.Read(b, 0, b.Length);

                    if (r > 0)
                    {
                        ms.Write(b, 0, r);
                    }
                    else
                    {
                        break;
                    }
                }

                ms.Seek(0, SeekOrigin.Begin);
                // On any envelope error the guard is cleared and the coroutine ends; on OK, the
                // reply holds the server's save version.
                var msgResponse = Serializer.Deserialize<SCMsgResponse>(ms);
                if (msgResponse.error != (int)EMsgSID.OK)
                {
                    this._isuploadPlayerData = false;
                    yield break;
                }

                var scSavePlayerData = Serializer.Deserialize<SCSavePlayerData>(new MemoryStream(msgResponse.msg));
                if (scSavePlayerData != null)
                {
                    // The server's save version becomes the local version, which the next login
                    // compares against the server's copy.
                    PlayerPrefs.SetString("PlayerDataVersion", scSavePlayerData.saveVersion);
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                response.Close();

            }

            // Reached after a response was read; a parse failure in the block above is swallowed,
            // and the guard is still cleared here.
            this._isuploadPlayerData = false;
        }
    }
}
