/*
 * Exposes C# game services to Lua scripts: network sends and message registration, timers, SDK
 * init/login/logout/pay/share flows, entity creation, scene loading, UI lookups and pushes of
 * GameEventID events. The SDK flows share one pattern: install a completion delegate on
 * SDKManager, start the SDK call, then parse the JSON result with LitJson. A nonzero state pushes
 * a failure or reports a code; a good result continues the flow. A successful login parses the
 * server address, stores host and port, and connects through ReconnectServer. LoginEvent pushes
 * reach LoginEnd through the subscription made in Awake, which hands a bool status to the Lua
 * callback stored by SDKLogin. Shared state includes the server endpoint, stored Lua callbacks
 * where a later function replaces an earlier one, and two index-addressed handle lists for timers
 * and GameObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DisplayResolution;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;
using IxneLix.Common.Config;
using System.IO;
using LuaInterface;

/// <summary>
/// Awake and OnDestroy tie the LoginEvent subscription to this component's lifetime.
/// </summary>
public class NetManagertoLua : Manager {
    /// <summary>
    /// Members that share a value are the same id wherever the number is used, for example in the
    /// int casts passed to RegisterEvent. E_Player_Unlock_Townhall is 4017,
    /// E_Task_Building_Start_Construct is 4004, UI_Quest_StartConversation is 4009 and
    /// E_Permit_Show is 7001.
    /// </summary>
    public enum GameEventID
    {
        /// <summary>
        /// LoginEvent is both the id subscribed in Awake and the channel where SDK steps push
        /// progress strings and failure booleans.
        /// </summary>
        InitEvent = 100000,
        LoginEvent = 100001,
        LogoutEvent = 100002,
        LockCamera = 100003,//lockcamera


        /// <summary>
        /// editor
        /// </summary>
        #region EditorCtype
        /// <summary>
        /// 编辑器：加载完毕
        /// </summary>
        E_Editor_LoadEnd = 1000,
        /// <summary>
        /// 编辑器：修改重力方向
        /// </summary> 
        E_Editor_SetGravitySide = 1001,
        /// <summary>
        /// 编辑器：刷新数据
        /// </summary> 
        E_Editor_RefushData = 1002,
        /// <summary>
        /// 编辑器：清除笔刷的数据
        /// </summary> 
        E_Editor_ClearBrush = 1003,
        /// <summary>
        /// 编辑器：权值赋予结束
        /// </summary> 
        E_Editor_EndWeightSetting = 1004,
        /// <summary>
        /// 编辑器：保存关卡完成
        /// </summary>
        E_Editor_SaveEnd = 1005,
        /// <summary>
        /// 编辑器：初始化下落
        /// </summary>
        E_Editor_InitFalling = 1006,
        /// <summary>
        /// 编辑器：保存警告失败
        /// </summary>
        E_Editor_WarringSave = 1007,
        /// <summary>
        /// 编辑器：保存并运行
        /// </summary>
        E_Editor_SaveAndRun = 1008,
        /// <summary>
        /// 编辑器：保存并上传
        /// </summary>
        E_Editor_SaveAndUpload = 1009,
        /// <summary>
        /// 编辑器：联网上传
        /// </summary>
        E_EditorUpLoad = 1010,
        /// <summary>
        /// 处理新块的出现
        /// </summary>
        E_Editor_DealNewCell = 1011,
        /// <summary>
        /// 更新目标
        /// </summary>
        E_Editor_UpdateTarget = 1012,
        /// <summary>
        /// 编辑器：测试关卡
        /// </summary>
        E_Editor_RunLevel = 1013,
        E_Editor_UpdateTarget_Temp = 1014,

        #endregion

        /// <summary>
        /// /match3
        /// </summary>
        #region Game
        /// <summary>
        /// 游戏可使用步数加1的方向选择
        /// </summary>
        E_Game_AddStep_Select = 3000,
        /// <summary>
        /// 切换背景
        /// </summary>
        E_Game_ChangeBackGround = 3001,
        /// <summary>
        /// 显示隐藏相机
        /// </summary>
        E_Game_ShowCamera = 3002,
        /// <summary>
        /// 文字滚动（打字机效果）
        /// </summary>
        E_Game_TypewriterEffect = 3003,
        E_Game_TypewriterEffect_Finish = 3004,
        /// <summary>
        /// Level events start at 3010, so 3005 to 3009 are free. Any new value must not repeat an
        /// existing one unless an alias is meant, because equal values are the same event.
        /// </summary>
        E_Game_LevelStart = 3010,
        E_Game_LevelFinishCameraPreview = 3011,
        E_Game_LevelUseStep = 3012,
        E_Game_LevelCompleted = 3013,
        E_Game_LevelSettlement = 3014,
        E_Game_LevelSkipEnding = 3015,

        #endregion

        /// <summary>
        /// town
        /// </summary>
        #region Task

        #region 生命周期
        /// <summary>
        /// 任务生命周期：收到新防护信任
        /// </summary>
        E_Task_Get = 4000,
        /// <summary>
        /// 任务生命周期：完成
        /// </summary>
        E_Task_Finish = 4001,
        /// <summary>
        /// 任务生命周期：领取奖励
        /// </summary>
        E_Task_Reward = 4002,
        /// <summary>
        /// 任务生命周期：开始
        /// </summary>
        E_Task_Start = 4003,
        #endregion

        #region 建造
        /// <summary>
        /// 建造任务竣工
        /// </summary>
        E_Task_Building = 4004,
        /// <summary>
        /// 任务建造：开始设计
        /// </summary>
        E_Task_Building_Start_Appearance = 4005,
        /// <summary>
        /// 任务建造：取消设计
        /// </summary>
        E_Task_Building_Cancel_Appearance = 4006,
        /// <summary>
        /// 任务建造：完成设计
        /// </summary>
        E_Task_Building_Finish_Appearance = 4007,
        /// <summary>
        /// 发送建造完成
        /// </summary>
        E_Task_FinishBuilding = 4008,
        #endregion

        #region 对话
        E_Task_StartAction = 4009,
        E_Task_StartConversation = 4010,
        E_Task_FinishConversation = 4011,
        E_Task_Cancel = 4012,
        E_Task_SetConversionBubble = 4013,
        E_Task_FinishAction = 4014,
        #endregion

        /// <summary>
        /// 弹窗：点击领取
        /// </summary>
        E_Task_ConfirmPopup = 4015,
        /// <summary>
        /// 对话：播动画
        /// </summary>
        E_Task_DialogAnim = 4016,

        E_Task_UnlockTownHall = 4017,
        /// <summary>
        /// These four entries are aliases, not new ids: each takes the value of the member named on
        /// its right.
        /// </summary>
        E_Player_Unlock_Townhall = E_Task_UnlockTownHall,
        E_Task_Building_Start_Construct = E_Task_Building,
        UI_Quest_StartConversation = E_Task_StartAction,
        #endregion

        /// <summary>
        /// 地图：加载完成
        /// </summary>
        #region Map
        E_Map_LoadFinished = 4100,
        /// <summary>
        /// 地图：加载进度
        /// </summary>
        E_Map_LoadProgress = 4101,
        /// <summary>
        /// 地图：进入游戏
        /// </summary>
        E_Map_EnterGame = 4103,
        #endregion

        /// <summary>
        /// 任务/里程碑：里程碑事件
        /// </summary>
        #region Milestone
        E_Milestone_Add = 4501,
        E_Milestone_Finish = 4502,
        E_Milestone_Reward = 4503,
        E_Milestone_Next = 4504,
        #endregion

        #region Match3
        /// <summary>
        /// 进入对场
        /// </summary>
        E_Match3_LevelStart = 5000,
        /// <summary>
        /// 对场点击
        /// </summary>
        E_Match3_LevelMove = 5001,
        #endregion

        #region Resident 主界面
        /// <summary>
        /// 播放主界面动画
        /// </summary>
        E_Resident_PlayAnim = 6000,
        /// <summary>
        ///初始杂货商ScrollView
        /// </summary>
        E_Resident_InitScrollView = 6001,
        /// <summary>
        /// 杂货商界面加载完毕
        /// </summary>
        E_Resident_Loaded = 6002,
        E_Resident_Closed = 6003,
        #endregion

        #region Permit 许可证
        /// <summary>
        ///E_Permit_Finish 许可证考试通过
        /// </summary>
        E_Permit_Finish = 7000,
        /// <summary>
        /// 许可证界面
        /// </summary>
        E_Permit_Open = 7001,
        /// <summary>
        /// Alias of E_Permit_Open (7001).
        /// </summary>
        E_Permit_Show = E_Permit_Open,
        #endregion

        #region PublicEdit 公共建筑编辑
        E_PublicEdit_Complete = 8000,
        E_PublicComplete = 8001,
        ShowDecorateFurnitureEditStars = 8002,
        HidenDecorateFurnitureEditStars = 8003,
        HidenDecorateFurnitureEdit = 8004,
        #endregion

        #region Road 道路
        E_Road_Name = 9000,
        E_Road_Complete = 9001,
        #endregion

        E_NetMessage_NewCharacter = 10000,
    }

    /// <summary>
    /// Host and port are set only by ConnectGameServer after a successful SDK login, and
    /// ReconnectServer reuses them. Until then they keep their defaults, null and 0.
    /// </summary>
    private string m_ServerHost;
    private int m_ServerPort;
    /// <summary>
    /// LoginEnd calls this Lua callback. SDKLogin replaces it only when given a non-null function,
    /// so a call without one keeps the earlier callback.
    /// </summary>
    private LuaFunction m_LoginEnd;
    /// <summary>
    /// Pay and share callbacks follow the same rule as m_LoginEnd: each is replaced only by a
    /// non-null function.
    /// </summary>
    private LuaFunction m_PayEnd;
    private LuaFunction m_ShareEnd;
    private LuaFunction m_UMVedioPlayEnd;
    private LuaFunction m_VoiceRecordFinish;
    private LuaFunction m_VoiceUploadFinish;
    private LuaFunction m_VoicePlayStartFinish;
    private LuaFunction m_VoicePlayEndFinish;
    private LuaFunction m_VoiceError;
    /// <summary>
    /// Set from the SDK init result, cleared when logout finishes, and read by GetSDKLoginStatus.
    /// </summary>
    private bool mIsAutoLogin = false;
    /// <summary>
    /// Each entry's index is the timer handle given back to Lua. Cancelled entries are set to null
    /// and never removed, so handles stay stable and the list only grows.
    /// </summary>
    private List<vp_Timer.Callback> m_luaCallback = new List<vp_Timer.Callback>();

    // Use this for initialization
    void Awake() {
        // LoginEnd receives every LoginEvent push, including the ones carrying status strings,
        // which it filters out.
        ClientEventManager.instance.RegisterEvent((int)GameEventID.LoginEvent, LoginEnd);
    }

    void OnDestroy()
    {
        // Removes the handler registered in Awake.
        ClientEventManager.instance.UnRegisterEvent((int)GameEventID.LoginEvent, LoginEnd, true);
    }

    /// <summary>
    /// Connects with the stored endpoint. On failure it pushes LoginEvent with false, and LoginEnd
    /// passes that to Lua as the login status. On success it goes on to SendVerifyMessage.
    /// </summary>
    public void ReconnectServer() {
        bool ret = BelreDex.NetManager.GetInstance().ConnectGameServerGateway(m_ServerHost, m_ServerPort);
        if (ret == false) {
            // 重新连接失败
            ClientEventManager.instance.PushEvent(GameEventID.LoginEvent, true, 0, false);
        }
        else {
            SendVerifyMessage();
        }
    }

    public void DisconnectServer() {
        BelreDex.NetManager.GetInstance().DisconnectServer();
    }

    /// <summary>
    /// Sends a message that carries only its id.
    /// </summary>
    public void SendEmty(int msgId) {
        BelreDex.NetManager.GetInstance().Send(msgId);
    }

    /// <summary>
    /// Sends the raw bytes of the Lua buffer under msgId; Lua is responsible for encoding the
    /// payload.
    /// </summary>
    public void SendFromLua(int msgId, LuaByteBuffer luabyte) {
        byte[] data = luabyte.buffer;
        BelreDex.NetManager.GetInstance().SendBuffer(msgId, data);
    }

    // For lua
    public void Register(int msgId, LuaFunction callback) {
        BelreDex.NetManager.GetInstance().Register(msgId, callback);
    }

    // For lua
    public void RegisterCsToLua(string msgId, LuaFunction callback) {
        BelreDex.NetManager.GetInstance().RegisterCsToLua(msgId, callback);
    }

    /// <summary>
    /// Searches the chips_definition config linearly. It returns grade_resource[0] of the first
    /// chip whose chip_id matches, or an empty string when none does. For example, p_id 7 returns
    /// the first resource name of the chip with chip_id 7.
    /// </summary>
    public string GetChipNameById(int p_id) {
        PBChipDefinition chips = AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipDefinition>("chips_definition");
        foreach (PBChip chip in chips.chips)
        {
            if (chip.chip_id == p_id)
            {
                return chip.grade_resource[0];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Wraps the Lua function in a vp_Timer callback and returns its handle. With two timers
    /// already made, the new handle is 2. A null function still schedules a timer with no callback
    /// and returns -1, which Vp_TimerCalcel ignores.
    /// </summary>
    public int Vp_TimerIn(float timeout, LuaFunction fun) {
        if (fun == null) {
            vp_Timer.In(timeout, null, null);
            return -1;
        }
        else {
            // The index is read before Add, so it equals the position of the entry added next.
            int index = m_luaCallback.Count;
            m_luaCallback.Add(deltaTime => {
                fun.Call(deltaTime);
            });
            // Scheduling the stored delegate instance lets Vp_TimerCalcel cancel the timer later
            // by that same reference.
            vp_Timer.In(timeout, m_luaCallback[index], null);
            return index;
        }
    }
    /// <summary>
    /// Handles outside the list are ignored. Nulling the slot, rather than removing it, keeps every
    /// other handle pointing at its own callback.
    /// </summary>
    public void Vp_TimerCalcel(int index) {
        if (index < 0 || index >= m_luaCallback.Count) {
            return;
        }
        vp_Timer.Cancel(m_luaCallback[index]);
        m_luaCallback[index] = null;
    }
    public bool GetSDKLoginStatus() {
        return mIsAutoLogin;
    }
    #region SDK
    /// <summary>
    /// The init delegate is installed before Init starts, so the completion callback is in place
    /// when the SDK reports.
    /// </summary>
    public void SDKInit() {
        SDKManager.instance.SetInitFinishDelegate(new SDKManager.InitFinished(OnSDKInitFinished));
        SDKManager.instance.Init(LuaFramework.Util.GetSDKLoginAdd());
    }

    /// <summary>
    /// A nonzero state pushes InitEvent with false and reports the state to NetManager as a local
    /// message code. State 0 stores auto_login, and when it is true this GameObject gets a
    /// "ShowOnMsg" message through Unity's SendMessage.
    /// </summary>
    public void OnSDKInitFinished(string result) {
        SDKInitResult data = LitJson.JsonMapper.ToObject<SDKInitResult>(result);
        if (data == null) {
            Debug.LogError("OnInitFinished==The data parse error." + result);
            return;
        }
        if (data.state != 0) {
            ClientEventManager.instance.PushEvent(GameEventID.InitEvent, true, 0, false);
            BelreDex.NetManager.GetInstance().SendLocalMsgCode(data.state);
            return;
        }
        mIsAutoLogin = data.auto_login;
        if (mIsAutoLogin) {
            SendMessage("ShowOnMsg","开启自动登录...");
        }
    }

    /// <summary>
    /// LitJson maps JSON fields to these properties by name, so the SDK's field names must match
    /// them.
    /// </summary>
    private class SDKInitResult {
        public int state { get; set; }
        public string message { get; set; }
        public bool auto_login { get; set; }
    }

    /// <summary>
    /// The "SDKLogin" string pushed on LoginEvent is not a bool, so LoginEnd ignores it. The finish
    /// delegate is set before the SDK login starts.
    /// </summary>
    public void SDKLogin(LuaFunction func = null) {
        if (func != null) {
            m_LoginEnd = func;
        }
        ClientEventManager.instance.PushEvent(GameEventID.LoginEvent, true, 0, "SDKLogin");
        SDKManager.instance.SetLoginFinishDelegate(new SDKManager.LoginFinished(OnSDKLoginFinished));
        SDKManager.instance.SDKLogin();
    }

    /// <summary>
    /// Unlike the other overload, this one does not touch m_LoginEnd, so the result goes to
    /// whichever Lua callback was stored earlier.
    /// </summary>
    public void SDKLogin(string loginType){
		ClientEventManager.instance.PushEvent(GameEventID.LoginEvent, true, 0, "SDKLogin");
		SDKManager.instance.SetLoginFinishDelegate(new SDKManager.LoginFinished(OnSDKLoginFinished));
		SDKManager.instance.SDKLogin(loginType);
	}

    /// <summary>
    /// Pushes a logout-start marker, installs the finish delegate, then asks the SDK to log out.
    /// </summary>
    public void SDKLogout() {

        ClientEventManager.instance.PushEvent(GameEventID.LogoutEvent, true, 0, "SDKLogout");
        SDKManager.instance.SetLogoutDelegate(new SDKManager.LogoutFinished(this.OnSDKLogoutFinish));
        SDKManager.instance.SDKLogout();
    }

    /// <summary>
    /// Removes its own delegate, reports the SDK result string on LogoutEvent, then clears the
    /// auto-login flag.
    /// </summary>
    private void OnSDKLogoutFinish(string result) {
		
        SDKManager.instance.RemoveLogoutDelegate();
        ClientEventManager.instance.PushEvent(GameEventID.LogoutEvent, true, 0, "SDKLogoutFinished: " + result);
        mIsAutoLogin = false;
    }
    public void SDKSwitchAccount() {

    }

    /// <summary>
    /// First the delegate is removed and the raw JSON is pushed on LoginEvent as a string. A parse
    /// failure only logs. A nonzero state pushes false and reports the state. A srv_addr whose
    /// scheme is not "sock" pushes false and reports code -1. Otherwise the host and port from
    /// srv_addr and the numeric AppID start the connection.
    /// </summary>
    private void OnSDKLoginFinished(string jsonStr) {
        SDKManager.instance.RemoveLoginFinishDelegate();
        ClientEventManager.instance.PushEvent(GameEventID.LoginEvent, true, 0, "SDKLoginFinished: " + jsonStr);
        SDKLoginResult data = LitJson.JsonMapper.ToObject<SDKLoginResult>(jsonStr);
        if (data == null) {
            Debug.LogError("The data parse error." + jsonStr);
            return;
        }

        if (data.state != 0) {
            ClientEventManager.instance.PushEvent(GameEventID.LoginEvent, true, 0, false);
            BelreDex.NetManager.GetInstance().SendLocalMsgCode(data.state);
            return;
        }

        // A malformed or null srv_addr makes System.Uri throw here, so no bool LoginEvent result
        // is pushed.
        System.Uri uri = new System.Uri(data.srv_addr);
        if (uri.Scheme != "sock") {
            ClientEventManager.instance.PushEvent(GameEventID.LoginEvent, true, 0, false);
            BelreDex.NetManager.GetInstance().SendLocalMsgCode(-1);
            return;
        }
        ADIDConfg adid_conf = LuaFramework.Util.GetADIDConf();
        // int.Parse throws if the configured AppID is not numeric.
        ConnectGameServer(uri.Host, uri.Port, int.Parse(adid_conf.AppID));
    }

    private class SDKLoginResult {
        public int state { get; set; }
        public string srv_addr { get; set; }
    }

    private class SDKPayResult {
        public int state { get; set; }
        public string message { get; set; }
    }

    private class SDKShareResult {
        public int state { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Stores the endpoint so ReconnectServer can use it now and on later reconnects.
    /// </summary>
    private void ConnectGameServer(string server_ip, int port, int app_id) {
        m_ServerHost = server_ip;
        m_ServerPort = port;
        ReconnectServer();
    }

    private void SendVerifyMessage() {
    }

    /// <summary>
    /// Only a bool in parameter 0 counts as a login result; the string markers pushed by the SDK
    /// steps are skipped. Nothing is called when no Lua callback is stored.
    /// </summary>
    private void LoginEnd(ClientEvent eve) {
        if (m_LoginEnd != null && eve.GetParameter<object>(0) is bool) {
            bool login_status = eve.GetParameter<bool>(0); 
            m_LoginEnd.Call(login_status);
        }
    }

    /// <summary>
    /// Assigns OnPayFinished directly, replacing any earlier delegate, before the SDK pay starts.
    /// </summary>
    public void SDKPay(string payInfo, LuaFunction func = null) {
        if (func != null) {
            m_PayEnd = func;
        }
        SDKManager.instance.OnPayFinished = new SDKManager.PayFinished(this.OnSDKPayFinished);
        SDKManager.instance.SDKPay(payInfo);
    }

    /// <summary>
    /// The state is reported to NetManager as a local message code before the Lua callback gets it.
    /// A parse failure logs only, so neither happens.
    /// </summary>
    private void OnSDKPayFinished(string result) {
        SDKPayResult data = LitJson.JsonMapper.ToObject<SDKPayResult>(result);
        if (data == null) {
            Debug.LogError("OnSDKPayFinished==The data parse error." + result);
            return;
        }

        BelreDex.NetManager.GetInstance().SendLocalMsgCode(data.state);
        if (m_PayEnd != null) {
            m_PayEnd.Call(data.state);
        }
    }

    #region SetUser Direction
    /// <summary>
    /// Turns the user entity toward the main camera's forward direction, passing 0.2f as the second
    /// argument. Nothing happens when there is no user entity.
    /// </summary>
    public void SetUserDirection() {
        var user = SingletonBase<EntityManager>.GetInstance().userEntity;
        if (user == null) {
            return;
        }
        user.SetDirection(Camera.main.transform.forward, 0.2f);
    }
    #endregion
    #region Item Logic
    private UnityEngine.UI.Image m_faceimage;
    /// <summary>
    /// Finds the Lua panel by pid and its image by sub_pid, then starts the download. The coroutine
    /// gets its own image reference, so overlapping calls each fill their own image even though
    /// m_faceimage is overwritten.
    /// </summary>
    public void Modify_Face(string url, int pid, int sub_pid) {
        LuaFramework.LuaBehaviour luatable = PanelCoreManager.GetLuaBehaviourByID(pid);
        m_faceimage = luatable.GetImageById(sub_pid);
        StartCoroutine(GetWWWFACE(url, m_faceimage));
    }

    /// <summary>
    /// The sprite covers the whole texture with a centred pivot. A null texture leaves the current
    /// sprite as it is.
    /// </summary>
    private void SetFaceSprite(Texture2D v, UnityEngine.UI.Image faceimage){
        if (v != null){
            Sprite tempSprite = Sprite.Create(v, new Rect(0, 0, v.width, v.height), new Vector2(0.5f, 0.5f));
            faceimage.sprite = tempSprite;
        }
    }

    /// <summary>
    /// An empty url ends at once. Otherwise the sprite is set only when the request finishes
    /// without error, and the WWW is disposed in both cases.
    /// </summary>
    IEnumerator GetWWWFACE(string url, UnityEngine.UI.Image faceimage){
        if (url == string.Empty) {
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && www.error == null) {
            SetFaceSprite(www.texture, faceimage);
        }

        www.Dispose();
    }
    #endregion
    /// <summary>
    /// Each share method replaces m_ShareEnd only when given a function, and sets OnShareFinished
    /// before starting the share, so the result reaches OnSDKShareFinished.
    /// </summary>
    public void SDKShareWebpage(string platform, string title, string titleUrl
        , string content, string url, string imgPath, string imgUrl
        , string sourceName, string sourceUrl, LuaFunction func = null) {
        if (func != null) {
            m_ShareEnd = func;
        }
        SDKManager.instance.OnShareFinished = new SDKManager.ShareFinished(this.OnSDKShareFinished);
        ShareManager.instance.ShareWebpage(platform, title, titleUrl
        , content, url, imgPath, imgUrl, sourceName, sourceUrl);
    }

    /// <summary>
    /// Shares an image by URL; the callback setup is the same as for SDKShareWebpage.
    /// </summary>
    public void SDKShareImage(string platform, string imgUrl, LuaFunction func = null) {
        if (func != null) {
            m_ShareEnd = func;
        }
        SDKManager.instance.OnShareFinished = new SDKManager.ShareFinished(this.OnSDKShareFinished);
        ShareManager.instance.ShareImage(platform, imgUrl);
    }

    /// <summary>
    /// Shares a screen capture with the given rectangle, QR code URL, scale and direction; the
    /// callback setup is the same.
    /// </summary>
    public void SDKShareScreenShot(string platform, int x, int y 
        , int width, int height, string qrCodeUrl, int scale, int direction, LuaFunction func = null) {
        if (func != null) {
            m_ShareEnd = func;
        }
        SDKManager.instance.OnShareFinished = new SDKManager.ShareFinished(this.OnSDKShareFinished);
        ShareManager.instance.ShareScreenShot(platform, x, y
        , width, height, qrCodeUrl, scale, direction);
    }

    /// <summary>
    /// Mirrors OnSDKPayFinished: the state goes to NetManager as a local message code, then to the
    /// Lua share callback.
    /// </summary>
    private void OnSDKShareFinished(string result) {
        SDKShareResult data = LitJson.JsonMapper.ToObject<SDKShareResult>(result);
        if (data == null) {
            Debug.LogError("OnShareFinished==The data parse error." + result);
            return;
        }

        BelreDex.NetManager.GetInstance().SendLocalMsgCode(data.state);
        if (m_ShareEnd != null) {
            m_ShareEnd.Call(data.state);
        }
    }

    /// <summary>
    /// Asks the SDK for a launch URL and passes it to the Lua UrlSchemeManager.HandleUriScheme. A
    /// null or empty URL is ignored.
    /// </summary>
    public void ParseUrlScheme() {
        string url = SDKManager.instance.SDKUrlScheme();
        if (string.IsNullOrEmpty(url)) {
            return;
        }
        LuaFramework.Util.CallMethod("UrlSchemeManager", "HandleUriScheme", url);
    }
    #endregion
	
	#region IOS native callback
	private void OnApplicationFocus(bool hasFocus) {
	}

	private void OnApplicationPause(bool pauseStatus) {
	}

	private void OnApplicationQuit() {

		// Logs how long the app ran, using Time.time at quit.
		Debug.Log("Application ending after " + Time.time + " seconds");
	}
	#endregion

	#region Match3
	/// <summary>
	/// The entity is created at the origin with angle 0, and the requested position is applied
	/// afterwards through SetPosition.
	/// </summary>
	public void AddItemEntity(int  p_entity_id,int p_template_id,float p_pos_x,float p_pos_y,float p_pos_z)
	{
		EntityData data = new EntityData ();

		data.entity_id = p_entity_id;
		data.angle = 0.0f;
		data.position = Vector3.zero;
		data.entity_type = JALDATIX.EEntityType.ET_Item;
		data.template_id = p_template_id;
		EntityBase entity = SingletonBase<EntityManager> .GetInstance().AddEntity(data);
		entity.SetPosition (new Vector3 (p_pos_x, p_pos_y, p_pos_z));
	}
	/// <summary>
	/// Adds the offset to the current position: an entity at (1,2,3) moved by (0,1,0) ends at
	/// (1,3,3). An unknown id is ignored.
	/// </summary>
	public void SetEntityoffset(int  p_entity_id,float p_pos_x,float p_pos_y,float p_pos_z)
	{
		EntityBase _entity = SingletonBase<EntityManager>.GetInstance ().GetEntity (p_entity_id);
		if (_entity != null) {
			Vector3 pos = _entity.GetPosition ();
			_entity.SetPosition (new Vector3 (pos.x+p_pos_x,pos.y+p_pos_y,pos.z+p_pos_z));
		}
	}
	/// <summary>
	/// Decodes a protobuf PBEntityInfo from the Lua bytes. entity_id and sheet_id are cast to int.
	/// Angle and position come from the arguments, not from the message.
	/// </summary>
	public void AddRoleEntity(LuaByteBuffer luabyte, float p_angle, float p_pos_x, float p_pos_y, float p_pos_z)
	{
		byte[] buffer = luabyte.buffer;
		MemoryStream ms = new MemoryStream (buffer);
		JALDATIX.PBEntityInfo net_data = ProtoBuf.Serializer.Deserialize<JALDATIX.PBEntityInfo> (ms);

        EntityData data = new EntityData();

        data.entity_id = (int)net_data.entity_id;
        data.angle = p_angle;
        data.walk_speed = net_data.speed;
        data.template_id = (int)net_data.sheet_id;
        data.position = new UnityEngine.Vector3(p_pos_x,p_pos_y,p_pos_z);
        data.entity_type = net_data.entity_type;
        data.accessory = net_data.accessory;
        data.feature = net_data.feature;

        SingletonBase<EntityManager> .GetInstance().AddEntity(data);
	}

    /// <summary>
    /// Decodes a protobuf PBLevelSetting and stores it in GlobalProfileData for the level to read.
    /// </summary>
    public void SetPBLevelSettingData(LuaByteBuffer luabyte)
    {
        byte[] buffer = luabyte.buffer;
        MemoryStream ms = new MemoryStream(buffer);
        PBLevelSetting net_data = ProtoBuf.Serializer.Deserialize<PBLevelSetting>(ms);

        SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(net_data);
    }
    #endregion

    #region UI
    /// <summary>
    /// Finds a child of this transform by name or path and shows or hides it; a missing child is
    /// ignored.
    /// </summary>
    public void SetMJCameraShow(string name, bool isshow)
    {
        Transform mj = transform.Find(name);
        if (mj != null)
        {
            mj.gameObject.SetActive(isshow);
        }
    }

    /// <summary>
    /// GameObject handle list: each object's index is the handle given back to Lua.
    /// </summary>
    private List<GameObject> m_gameObjects = new List<GameObject>();
    /// <summary>
    /// A handle outside the list returns null.
    /// </summary>
    public GameObject GetGameObjectById(int id) {
        if (id < 0 || id >= m_gameObjects.Count) {
            return null;
        }
        return m_gameObjects[id];
    }
    /// <summary>
    /// Returns -1 when no child matches objPath.
    /// </summary>
    public int AddGameObjectByName(string objPath) {
        var trans = transform.Find(objPath);
        if (trans != null) {
            return AddGameObject(trans.gameObject);
        }
        return -1;
    }

    /// <summary>
    /// Adding an object twice returns its first handle: A gets 0, B gets 1, and A again gets 0. A
    /// null object returns -1.
    /// </summary>
    public int AddGameObject(GameObject obj) {
        if (obj == null) {
            return -1;
        }
        if (m_gameObjects.Contains(obj) == false) {
            m_gameObjects.Add(obj);
            return m_gameObjects.Count - 1;
        }
        for (int i = 0; i < m_gameObjects.Count; i++ ) {
            if (m_gameObjects[i] == obj) {
                return i;
            }
        }
        return -1;

    }
    /// <summary>
    /// Clearing makes every handle invalid, and the next add starts again at 0.
    /// </summary>
    public void ClearAllGameObject() {
        if (m_gameObjects != null) {
            m_gameObjects.Clear();
        }
    }
    #endregion

    #region ObjectPool
    /// <summary>
    /// Returns the given entity id when AddEntity succeeds, or -1 when it returns null.
    /// </summary>
    public int CreateItemEntity(int m_entity_id, int m_body_id)
    {
        EntityData data = new EntityData();
        data.entity_id = m_entity_id;
        data.angle = 0.0f;
        data.position = Vector3.zero;
        data.entity_type = JALDATIX.EEntityType.ET_Item;
        data.template_id = m_body_id;
        EntityBase entity = SingletonBase<EntityManager>.GetInstance().AddEntity(data);
        if (entity != null)
        {
            return m_entity_id;
        }
        return -1;
    }

    /// <summary>
    /// The arguments are passed to ObjPoolManager.CreatePool in a different order, with the entity
    /// id moved to last.
    /// </summary>
    public void CreatePool(string p_poolname, int m_entity_id, int p_min, int p_max)
    {
        AppFacade.Instance.ObjPoolManager.CreatePool(p_poolname,p_min,p_max, m_entity_id);
    }
    #endregion
    #region Match3 Reset 
    /// <summary>
    /// Reloads the active scene by name.
    /// </summary>
    public void MatchReset()
    {
        //重新加载场景,不需要再次连接网络,只需滑动屏幕,重新发送请求,得到新的关卡数据
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Clears the profile data before loading the named scene.
    /// </summary>
    public void MatchBack(string p_name)
    {
        SingletonBase<GlobalProfileData>.GetInstance().ClearData();
        UnityEngine.SceneManagement.SceneManager.LoadScene(p_name);
    }

    /// <summary>
    /// Returns GlobalProfileData's GameState as its numeric value.
    /// </summary>
    public int GetCurGameState()
    {
        return (int)SingletonBase<GlobalProfileData>.GetInstance().GameState;
    }

    /// <summary>
    /// Pushes the player's add-step choice to the handlers of E_Game_AddStep_Select.
    /// </summary>
    public void CallBackAddStepSelect(bool p_select)
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Game_AddStep_Select, true, 0, p_select);
    }
    #endregion
    #region Match3

    /// <summary>
    /// Clears the board's selected positions before casting the index to eBoosterType and selecting
    /// that booster.
    /// </summary>
    public void MatchSelectedBooster(int booster)
    {
    
        Debug.Log("Selected boosters idx:" + booster);
        var board = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
        board.ClearSelectedPos(true);
        board.SetSelectedBooster((eBoosterType)booster);

    }
    #endregion
    #region Entity
    /// <summary>
    /// Sets an absolute position, unlike SetEntityoffset; an unknown id is ignored.
    /// </summary>
    public void SetEntityPosition(int p_entity_id, float p_pos_x, float p_pos_y, float p_pos_z)
    {
        EntityBase _entity = SingletonBase<EntityManager>.GetInstance().GetEntity(p_entity_id);
        if (_entity != null)
        {
            _entity.SetPosition(new Vector3(p_pos_x, p_pos_y, p_pos_z));
        }
    }

    #endregion
    #region Match3 Launcher GameScene
    /// <summary>
    /// Loads the scene named by GameViewUtils.GameSceneName.
    /// </summary>
    public void LauncherGameScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(GameViewUtils.GameSceneName);
    }
    #endregion

    #region Language
    /// <summary>
    /// Enum.Parse needs an exact SystemLanguage name and throws on any other text. For a valid
    /// language the assistant does not support, the default language is applied and false is
    /// returned.
    /// </summary>
    public bool SetCurrentLanguage(string p_language)
    {
        LocalizationAssistant assistant = MonoBehaviourSingle<LocalizationAssistant>.GetInstance();
        SystemLanguage systemLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), p_language);
        if (assistant.IsHave(systemLanguage))
        {
            assistant.LearnLanguage(systemLanguage);
            return true;
        }
        else
        {
            assistant.LearnLanguage(assistant.m_default_language);
            return false;
        }
    }
    #endregion
    #region Cache
    #region TownMain
    /// <summary>
    /// Pushes E_Game_ShowCamera with the requested visibility.
    /// </summary>
    public void ShowMatch3Camera(bool isshow)//match3不再显示于town中
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Game_ShowCamera, true, 0, isshow);
    }
    #endregion

    #endregion
    #region TaskSystem
    /// <summary>
    /// Both task-completion methods push their event with the task id as the only parameter.
    /// </summary>
    public void FinishBuild(int p_task_id)
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Task_FinishBuilding, false, 0.1f, p_task_id);
    }

    public void FinishConversation(int p_task_id)
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Task_FinishConversation, false, 0.1f, p_task_id);
    }

    /// <summary>
    /// Pushes E_Game_TypewriterEffect with no parameters.
    /// </summary>
    public void ResetTypewriter()
    {
        ClientEventManager.instance.PushEvent(
            GameEventID.E_Game_TypewriterEffect, true, 0);
    }
    #endregion

    /// <summary>
    /// Pushes the requested camera lock state as the only parameter.
    /// </summary>
    public void LockCamera(bool state)
    {
        ClientEventManager.instance.PushEvent(
            GameEventID.LockCamera, false, 0.1f, state);
    }
    /// <summary>
    /// Pushes true on E_Task_ConfirmPopup.
    /// </summary>
    public void EndPopupNode()
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Task_ConfirmPopup, false, 0.1f, true);
    }

    /// <summary>
    /// Pushes the animation name on E_Resident_PlayAnim.
    /// </summary>
    public void PlaySpineAnim(string name)
    {
        //spine改变动画播放方法
        ClientEventManager.instance.PushEvent(GameEventID.E_Resident_PlayAnim, false, 0, name);
    }

    /// <summary>
    /// Pushes the current index and the item count as two parameters.
    /// </summary>
    public void InitScrollView(int current, int count)
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Resident_InitScrollView, false, 0, current, count);
    }

    public void ResidentLoaded()
    {
        // The loaded and closed notices each push a single null parameter.
        ClientEventManager.instance.PushEvent(GameEventID.E_Resident_Loaded, false, 0, null);
    }

    public void ResidentClose()
    {
        ClientEventManager.instance.PushEvent(GameEventID.E_Resident_Closed, false, 0, null);
    }

    /// <summary>
    /// Returns whether the panel is active after its elements are opened, or false when no panel is
    /// found.
    /// </summary>
    public bool OpenPublicEditElement()
    {
        var panel = MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIPublicEdit>("p_publicEditPanel");
        if (panel != null) { 
            panel.OpenElements();
            return panel.gameObject.activeSelf;
        }
        return false;
    }

    /// <summary>
    /// Closes the public edit panel's elements; nothing happens when the panel is not found.
    /// </summary>
    public void ClosePublicEdit()
    {
        var panel = MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIPublicEdit>("p_publicEditPanel");
        if (panel != null) { 
            panel.CloseElements();
        }
    }

    /// <summary>
    /// Type 0 passes true and any other value passes false.
    /// </summary>
    public void CloseGameViewAnim(int type)
    {
        MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(type == 0);
    }

    /// <summary>
    /// Does nothing while MapManager reports public edit mode.
    /// </summary>
    public void GameViewEditAnim(int type)
    {
        if (MapManager.InPublicEdit == false)
        {
            MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayBottomClose(type == 0);
        }
    }

    /// <summary>
    /// Opens the tips popup with the given text.
    /// </summary>
    public void ShowTips(string content)
    {
        MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_popupTipsPanel", content);
    }
}
