using ProtoBuf;

namespace JALDATIX
{
    /// <summary>
    /// 生成号:GENERATED_CS_CODE
    /// 枚举代码生成器
    /// </summary>
    [ProtoContract(Name = "EMessageId")]
    public enum EMessageId
    {
        //// 通用消息
        /// <summary>
        /// 配合掩码,用于匹配所有消息
        /// </summary>
        [ProtoEnum(Name = @"MSG_All", Value = 0)]
        MSG_All = 0,

        /// <summary>
        /// 掩码，用于判断消息是否是Server发给client的消息
        /// </summary>
        [ProtoEnum(Name = @"MSG_S2C_Mask", Value = 4096)]
        MSG_S2C_Mask = 4096,

        /// <summary>
        /// 掩码，用于判断消息是否是消息的响应结果 
        /// </summary>
        [ProtoEnum(Name = @"MSG_CodeResponse_Mask", Value = 8192)]
        MSG_CodeResponse_Mask = 8192,

        /// <summary>
        /// 掩码，用于判断消息是否是系统内部消息,所有客户端收到的S2S消息都要转换成非S2S的消息
        /// </summary>
        [ProtoEnum(Name = @"MSG_S2S_Mask", Value = 32768)]
        MSG_S2S_Mask = 32768,

        /// <summary>
        /// 掩码，用于判断消息索引
        /// </summary>
        [ProtoEnum(Name = @"MSG_Index_Mask", Value = 511)]
        MSG_Index_Mask = 511,

        /// <summary>
        /// 掩码，用于判断消息Step
        /// </summary>
        [ProtoEnum(Name = @"MSG_StepCode_Mask", Value = 3584)]
        MSG_StepCode_Mask = 3584,

        /// <summary>
        /// 掩码，用于判断模块是否是单件
        /// </summary>
        [ProtoEnum(Name = @"MSG_SingletonModule_Mask", Value = 268435456)]
        MSG_SingletonModule_Mask = 268435456,

        /// <summary>
        /// 掩码，用于判断模块逻辑消息索引
        /// </summary>
        [ProtoEnum(Name = @"MSG_ModLogicIndex_Mask", Value = 16711680)]
        MSG_ModLogicIndex_Mask = 16711680,

        /// <summary>
        /// 客户端内部消息掩码
        /// </summary>
        [ProtoEnum(Name = @"MSG_ClientInternal_Mask", Value = 251658240)]
        MSG_ClientInternal_Mask = 251658240,

        /// <summary>
        /// 系统链接连接失败通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_NetConnectFail_Notice", Value = 251658241)]
        MSG_NetConnectFail_Notice = 251658241,

        /// <summary>
        /// 系统链接断开通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_NetDisconnected_Notice", Value = 251658242)]
        MSG_NetDisconnected_Notice = 251658242,

        /// <summary>
        /// 角色账户通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_UserBalanceUpdate_Notice", Value = 4369)]
        MSG_UserBalanceUpdate_Notice = 4369,

        //// 用户消息
        /// <summary>
        /// 登录验证请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_VerifyAccount_Request", Value = 1)]
        MSG_VerifyAccount_Request = 1,

        /// <summary>
        /// 登录验证响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_VerifyAccount_Response", Value = 4097)]
        MSG_VerifyAccount_Response = 4097,

        /// <summary>
        /// 全局消息通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MessageCode_Notice", Value = 4113)]
        MSG_MessageCode_Notice = 4113,

        /// <summary>
        /// 角色退出 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_QuitGame_Notice", Value = 4114)]
        MSG_QuitGame_Notice = 4114,

        /// <summary>
        /// GM指令 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_GMCommand_Request", Value = 4115)]
        MSG_GMCommand_Request = 4115,

        /// <summary>
        /// 事件触发通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_TiggerEvent_Notice", Value = 4116)]
        MSG_TiggerEvent_Notice = 4116,

        //// 角色模块消息
        /// <summary>
        /// 角色创建/绑定请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_CreateChar_Request", Value = 65537)]
        MSG_CreateChar_Request = 65537,

        /// <summary>
        /// 角色创建/绑定响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_CreateChar_Response", Value = 69633)]
        MSG_CreateChar_Response = 69633,

        /// <summary>
        /// 角色移除请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_RemoveChar_Request", Value = 65538)]
        MSG_RemoveChar_Request = 65538,

        /// <summary>
        /// 角色移除响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_RemoveChar_Response", Value = 69634)]
        MSG_RemoveChar_Response = 69634,

        /// <summary>
        /// 角色进入游戏请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_JoinGame_Request", Value = 65539)]
        MSG_JoinGame_Request = 65539,

        /// <summary>
        /// 角色进入游戏响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_JoinGame_Response", Value = 69635)]
        MSG_JoinGame_Response = 69635,

        /// <summary>
        /// 角色简要信息通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_CharDetail_Notice", Value = 69636)]
        MSG_CharDetail_Notice = 69636,

        //// 场景模块
        /// <summary>
        /// 实体移动请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityMoving_Request", Value = 131073)]
        MSG_EntityMoving_Request = 131073,

        /// <summary>
        /// 实体动作请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityAction_Request", Value = 131074)]
        MSG_EntityAction_Request = 131074,

        /// <summary>
        /// 实体衣着请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityDressing_Request", Value = 131075)]
        MSG_EntityDressing_Request = 131075,

        /// <summary>
        /// 实体翅膀请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityWings_Request", Value = 131076)]
        MSG_EntityWings_Request = 131076,

        /// <summary>
        /// 实体宠物请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityPet_Request", Value = 131077)]
        MSG_EntityPet_Request = 131077,

        /// <summary>
        /// 实体坐骑请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityMounts_Request", Value = 131078)]
        MSG_EntityMounts_Request = 131078,

        /// <summary>
        /// 实体属性调整通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityAdjust_Notice", Value = 135175)]
        MSG_EntityAdjust_Notice = 135175,

        /// <summary>
        /// 实体退出出现区域 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_VisionOut_Notice", Value = 135184)]
        MSG_VisionOut_Notice = 135184,

        /// <summary>
        /// 实体进入出现区域 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_VisionIn_Notice", Value = 135185)]
        MSG_VisionIn_Notice = 135185,

        /// <summary>
        /// 角色 实体数据批量更新通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_EntityDeltaSync_Notice", Value = 135186)]
        MSG_EntityDeltaSync_Notice = 135186,

        /// <summary>
        /// 传送请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_TP_Request", Value = 131092)]
        MSG_TP_Request = 131092,

        /// <summary>
        /// 传送完成 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_TP_Response", Value = 135188)]
        MSG_TP_Response = 135188,

        /// <summary>
        /// 场景信息 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_SceneState_Notice", Value = 135189)]
        MSG_SceneState_Notice = 135189,

        /// <summary>
        /// 切换线路 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_SwitchLine_Request", Value = 131094)]
        MSG_SwitchLine_Request = 131094,

        /// <summary>
        /// 切换线路响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_SwitchLine_Response", Value = 135190)]
        MSG_SwitchLine_Response = 135190,

        /// <summary>
        /// 线路状态 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_LineState_Notice", Value = 135191)]
        MSG_LineState_Notice = 135191,

        /// <summary>
        /// 商店信息请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopInfo_Request", Value = 196609)]
        MSG_ShopInfo_Request = 196609,

        /// <summary>
        /// 商店信息响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopInfo_Response", Value = 200705)]
        MSG_ShopInfo_Response = 200705,

        /// <summary>
        /// 商店购买请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopBuy_Request", Value = 196610)]
        MSG_ShopBuy_Request = 196610,

        /// <summary>
        /// 商店购买响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopBuy_Response", Value = 200706)]
        MSG_ShopBuy_Response = 200706,

        /// <summary>
        /// 商店刷新请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopRefreash_Request", Value = 196611)]
        MSG_ShopRefreash_Request = 196611,

        /// <summary>
        /// 商店刷新响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopRefreash_Response", Value = 200707)]
        MSG_ShopRefreash_Response = 200707,

        /// <summary>
        /// 商店售罄通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_ShopSold_Notice", Value = 200709)]
        MSG_ShopSold_Notice = 200709,

        /// <summary>
        /// 背包信息请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_BagInfo_Request", Value = 262145)]
        MSG_BagInfo_Request = 262145,

        /// <summary>
        /// 背包信息响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_BagInfo_Response", Value = 266241)]
        MSG_BagInfo_Response = 266241,

        /// <summary>
        /// 物品装备请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_ItemEquip_Request", Value = 262146)]
        MSG_ItemEquip_Request = 262146,

        /// <summary>
        /// 物品装备响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_ItemEquip_Response", Value = 266242)]
        MSG_ItemEquip_Response = 266242,

        /// <summary>
        /// 系统逻辑消息,转发给客户端
        /// </summary>
        [ProtoEnum(Name = @"MSG_ForwardToClient", Value = 32769)]
        MSG_ForwardToClient = 32769,

        /// <summary>
        /// 系统逻辑消息,转发给场景
        /// </summary>
        [ProtoEnum(Name = @"MSG_ForwardToScene", Value = 32770)]
        MSG_ForwardToScene = 32770,

        /// <summary>
        /// 角色概要信息
        /// </summary>
        [ProtoEnum(Name = @"MSG_CharSummary", Value = 268500992)]
        MSG_CharSummary = 268500992,

        /// <summary>
        /// 加载GameUser请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_LoadGameUser", Value = 268566528)]
        MSG_LoadGameUser = 268566528,

        /// <summary>
        /// 释放GameUser请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_ReleaseGameUser", Value = 268566529)]
        MSG_ReleaseGameUser = 268566529,

        /// <summary>
        /// ping请求
        /// </summary>
        [ProtoEnum(Name = @"MSG_Ping_Request", Value = 268566530)]
        MSG_Ping_Request = 268566530,

        /// <summary>
        /// ping响应
        /// </summary>
        [ProtoEnum(Name = @"MSG_Ping_Response", Value = 268570626)]
        MSG_Ping_Response = 268570626,

        /// <summary>
        /// 加载数据请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_LoadData_Request", Value = 268632065)]
        MSG_LoadData_Request = 268632065,

        /// <summary>
        /// 加载数据响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_LoadData_Response", Value = 268701697)]
        MSG_LoadData_Response = 268701697,

        /// <summary>
        /// 保存数据请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_SaveData_Request", Value = 268632066)]
        MSG_SaveData_Request = 268632066,

        /// <summary>
        /// 保存数据响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_SaveData_Response", Value = 268701698)]
        MSG_SaveData_Response = 268701698,

        /// <summary>
        /// 排行榜请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_RankList_Request", Value = 268763137)]
        MSG_RankList_Request = 268763137,

        /// <summary>
        /// 排行榜响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_RankList_Response", Value = 268767233)]
        MSG_RankList_Response = 268767233,

        /// <summary>
        /// 排行榜值更新請求 s2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_RankValueUpdate_Request", Value = 268763138)]
        MSG_RankValueUpdate_Request = 268763138,

        /// <summary>
        /// 玩家匹配请求
        /// </summary>
        [ProtoEnum(Name = @"MSG_RoomMatch_Request", Value = 268828673)]
        MSG_RoomMatch_Request = 268828673,

        /// <summary>
        /// 创建房间请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_CreateRoom_Request", Value = 393217)]
        MSG_CreateRoom_Request = 393217,

        /// <summary>
        /// 创建房间响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_CreateRoom_Response", Value = 397313)]
        MSG_CreateRoom_Response = 397313,

        /// <summary>
        /// 进入房间请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_EnterRoom_Request", Value = 393218)]
        MSG_EnterRoom_Request = 393218,

        /// <summary>
        /// 进入房间响应 
        /// </summary>
        [ProtoEnum(Name = @"MSG_EnterRoom_Response", Value = 397314)]
        MSG_EnterRoom_Response = 397314,

        /// <summary>
        /// 离开房间请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_LeaveRoom_Request", Value = 393219)]
        MSG_LeaveRoom_Request = 393219,

        /// <summary>
        /// 离开房间响应 
        /// </summary>
        [ProtoEnum(Name = @"MSG_LeaveRoom_Response", Value = 397315)]
        MSG_LeaveRoom_Response = 397315,

        /// <summary>
        /// 房间信息请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_RoomInfo_Request", Value = 393220)]
        MSG_RoomInfo_Request = 393220,

        /// <summary>
        /// 房间信息响应 
        /// </summary>
        [ProtoEnum(Name = @"MSG_RoomInfo_Response", Value = 397316)]
        MSG_RoomInfo_Response = 397316,

        /// <summary>
        /// 开始游戏请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_ReadyPlay_Request", Value = 393221)]
        MSG_ReadyPlay_Request = 393221,

        /// <summary>
        /// 房间信息通知 
        /// </summary>
        [ProtoEnum(Name = @"MSG_RoomInfo_Notice", Value = 397318)]
        MSG_RoomInfo_Notice = 397318,

        /// <summary>
        /// 房间关闭通知 
        /// </summary>
        [ProtoEnum(Name = @"MSG_RoomClose_Notice", Value = 397319)]
        MSG_RoomClose_Notice = 397319,

        /// <summary>
        /// 解散房间请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_DisbandRoom_Request", Value = 393224)]
        MSG_DisbandRoom_Request = 393224,

        /// <summary>
        /// 解散房间响应 
        /// </summary>
        [ProtoEnum(Name = @"MSG_DisbandRoom_Response", Value = 397320)]
        MSG_DisbandRoom_Response = 397320,

        /// <summary>
        /// 解散房间投票请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_DisbandRoomChoice_Request", Value = 393225)]
        MSG_DisbandRoomChoice_Request = 393225,

        /// <summary>
        /// 解散房间投票状态通知 
        /// </summary>
        [ProtoEnum(Name = @"MSG_DisbandRoomState_Notice", Value = 397322)]
        MSG_DisbandRoomState_Notice = 397322,

        /// <summary>
        /// 房间事件通知 
        /// </summary>
        [ProtoEnum(Name = @"MSG_RoomEvent_Notice", Value = 397323)]
        MSG_RoomEvent_Notice = 397323,

        /// <summary>
        /// 大厅进入房间请求 
        /// </summary>
        [ProtoEnum(Name = @"MSG_LobbyRoomEnter_Request", Value = 393228)]
        MSG_LobbyRoomEnter_Request = 393228,

        /// <summary>
        /// 大厅进入房间响应 
        /// </summary>
        [ProtoEnum(Name = @"MSG_LobbyRoomEnter_Response", Value = 397324)]
        MSG_LobbyRoomEnter_Response = 397324,

        /// <summary>
        /// 邮件列表请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MailList_Request", Value = 458753)]
        MSG_MailList_Request = 458753,

        /// <summary>
        /// 邮件列表响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MailList_Response", Value = 462849)]
        MSG_MailList_Response = 462849,

        /// <summary>
        /// 邮件附件领取请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MailItemReceive_Request", Value = 458754)]
        MSG_MailItemReceive_Request = 458754,

        /// <summary>
        /// 邮件附件领取响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MailItemReceive_Response", Value = 462850)]
        MSG_MailItemReceive_Response = 462850,

        /// <summary>
        /// 新邮件内容通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MailNewContent_Notice", Value = 462851)]
        MSG_MailNewContent_Notice = 462851,

        /// <summary>
        /// 发送邮件请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MailSend_Request", Value = 458768)]
        MSG_MailSend_Request = 458768,

        /// <summary>
        /// 聊天请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_Chat_Request", Value = 524289)]
        MSG_Chat_Request = 524289,

        /// <summary>
        /// 聊天通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_Chat_Notice", Value = 528385)]
        MSG_Chat_Notice = 528385,

        /// <summary>
        /// 麻将状态请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjTableState_Request", Value = 589825)]
        MSG_MjTableState_Request = 589825,

        /// <summary>
        /// 麻将状态响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjTableState_Response", Value = 593921)]
        MSG_MjTableState_Response = 593921,

        /// <summary>
        /// 麻将状态通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjTableState_Notice", Value = 593922)]
        MSG_MjTableState_Notice = 593922,

        /// <summary>
        /// 麻将开始通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjStart_Notice", Value = 593923)]
        MSG_MjStart_Notice = 593923,

        /// <summary>
        /// 麻将关闭游戏动画请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjDispatchDone_Request", Value = 589827)]
        MSG_MjDispatchDone_Request = 589827,

        /// <summary>
        /// 麻将抓牌通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjDrawCard_Notice", Value = 593924)]
        MSG_MjDrawCard_Notice = 593924,

        /// <summary>
        /// 麻将出牌请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjDiscard_Request", Value = 589829)]
        MSG_MjDiscard_Request = 589829,

        /// <summary>
        /// 麻将出牌通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjDiscard_Notice", Value = 593925)]
        MSG_MjDiscard_Notice = 593925,

        /// <summary>
        /// 麻将吃碰杠提示 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjMeldTips_Notice", Value = 593926)]
        MSG_MjMeldTips_Notice = 593926,

        /// <summary>
        ///  麻将吃碰杠操作请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjOperate_Request", Value = 589831)]
        MSG_MjOperate_Request = 589831,

        /// <summary>
        ///  麻将吃碰杠操作通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjOperate_Notice", Value = 593927)]
        MSG_MjOperate_Notice = 593927,

        /// <summary>
        ///  麻将本局结算通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjRoundScore_Notice", Value = 593928)]
        MSG_MjRoundScore_Notice = 593928,

        /// <summary>
        ///  麻将局数结算通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjEnd_Notice", Value = 593929)]
        MSG_MjEnd_Notice = 593929,

        /// <summary>
        ///  麻将托管请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjAutoPlay_Request", Value = 589834)]
        MSG_MjAutoPlay_Request = 589834,

        /// <summary>
        ///  麻将玩家状态通知 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjPlayerState_Notice", Value = 593931)]
        MSG_MjPlayerState_Notice = 593931,

        /// <summary>
        ///  麻将下一局请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjNextRound_Request", Value = 589836)]
        MSG_MjNextRound_Request = 589836,

        /// <summary>
        ///  麻将听牌时提示的消息 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjTingTip_Notice", Value = 593933)]
        MSG_MjTingTip_Notice = 593933,

        /// <summary>
        ///  麻将亮牌时广播各家手牌
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjShowCard_Notice", Value = 593934)]
        MSG_MjShowCard_Notice = 593934,

        /// <summary>
        ///  麻将玩家信息请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjPlayerInfo_Request", Value = 589840)]
        MSG_MjPlayerInfo_Request = 589840,

        /// <summary>
        ///  麻将玩家信息响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjPlayerInfo_Response", Value = 593936)]
        MSG_MjPlayerInfo_Response = 593936,

        /// <summary>
        ///  麻将房间记录请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjFriendRoomRecords_Request", Value = 589841)]
        MSG_MjFriendRoomRecords_Request = 589841,

        /// <summary>
        ///  麻将房间记录响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjFriendRoomRecords_Response", Value = 593937)]
        MSG_MjFriendRoomRecords_Response = 593937,

        /// <summary>
        ///  麻将房间记录详情请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjRoomRecordDetail_Request", Value = 589842)]
        MSG_MjRoomRecordDetail_Request = 589842,

        /// <summary>
        ///  麻将房间记录详情响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjRoomRecordDetail_Response", Value = 593938)]
        MSG_MjRoomRecordDetail_Response = 593938,

        /// <summary>
        ///  麻将好友列表请求 c2s
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjOnlineRoomFriend_Request", Value = 589843)]
        MSG_MjOnlineRoomFriend_Request = 589843,

        /// <summary>
        ///  麻将好友列表响应 s2c
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjOnlineRoomFriend_Response", Value = 593939)]
        MSG_MjOnlineRoomFriend_Response = 593939,

        /// <summary>
        ///  加速房间互动请求
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjFriendRoomInvite_Request", Value = 589844)]
        MSG_MjFriendRoomInvite_Request = 589844,

        /// <summary>
        ///  加速房间互动通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_MjFriendRoomInvite_Notice", Value = 593940)]
        MSG_MjFriendRoomInvite_Notice = 593940,

        /// <summary>
        /// 扎金花开始通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerStart_Notice", Value = 724993)]
        MSG_PokerStart_Notice = 724993,

        /// <summary>
        /// 扎金花下注请求
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerBet_Request", Value = 720898)]
        MSG_PokerBet_Request = 720898,

        /// <summary>
        /// 扎金花下注通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerBet_Notice", Value = 724994)]
        MSG_PokerBet_Notice = 724994,

        /// <summary>
        /// 扎金花发牌通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerDistribute_Notice", Value = 724995)]
        MSG_PokerDistribute_Notice = 724995,

        /// <summary>
        /// 扎金花结束通知
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerEnd_Notice", Value = 724996)]
        MSG_PokerEnd_Notice = 724996,

        /// <summary>
        /// 扎金花状态请求
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerTableState_Request", Value = 720901)]
        MSG_PokerTableState_Request = 720901,

        /// <summary>
        /// 扎金花状态响应
        /// </summary>
        [ProtoEnum(Name = @"MSG_PokerTableState_Response", Value = 724997)]
        MSG_PokerTableState_Response = 724997,
    }
}
