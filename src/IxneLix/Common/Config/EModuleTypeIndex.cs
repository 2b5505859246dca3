/*
 * Declares the numeric codes that the rest of the program serializes: message type ids, module
 * ids, payment kinds, player flags and player event kinds. Each is an enum whose members carry
 * protobuf-net ProtoEnum attributes, and most also carry XmlEnum attributes, so a fixed number and
 * name are used on the wire and in XML. EMessageType groups ids by range: client-server commands
 * from 1 to 1130, data structures from 2000, and server-to-server traffic from 3000 up to the 4000
 * bound, with two GM ids above that bound. EModuleTypeIndex separates logic modules 0 to 18 from
 * server modules whose values set the 0x1000 bit. There is no logic here, and changing any Value
 * changes what peers and stored data decode.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

	
namespace IxneLix.Common.Config
{
	#region Enum
	/// <summary>
	/// 消息类型定义
	/// </summary>

	[ProtoContract(Name=@"EMessageType")]
	[XmlType(TypeName="EMessageType")]
	public enum EMessageType
	{
		
		/// <summary>
		/// 消息类型定义起始(==命令字进程最小号)
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_MIN_VALUE", Value=0)]
		[XmlEnum("MSGTYPE_MIN_VALUE")]
		MSGTYPE_MIN_VALUE = 0,
		
		/// <summary>
		/// 客户端登录账号校验请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CSLOGIN_CHECKACCOUNT", Value=1)]
		[XmlEnum("MSGTYPE_CSLOGIN_CHECKACCOUNT")]
		MSGTYPE_CSLOGIN_CHECKACCOUNT = 1,
		
		/// <summary>
		/// CS、GS、LS服务ConfigServer通道
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SYNC_BENCHMARK", Value=1000)]
		[XmlEnum("MSGTYPE_SYNC_BENCHMARK")]
		MSGTYPE_SYNC_BENCHMARK = 1000,
		
		/// <summary>
		/// 服务器告诉客户端自己支持的模块
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SCGAME_STATE", Value=1003)]
		[XmlEnum("MSGTYPE_SCGAME_STATE")]
		MSGTYPE_SCGAME_STATE = 1003,
		
		/// <summary>
		/// 客户端请求保存玩家数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_SAVEPALYER", Value=1004)]
		[XmlEnum("MSGTYPE_CS_SAVEPALYER")]
		MSGTYPE_CS_SAVEPALYER = 1004,
		
		/// <summary>
		/// 服务器返回保存结果
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_SAVEPLAYER", Value=1005)]
		[XmlEnum("MSGTYPE_SC_SAVEPLAYER")]
		MSGTYPE_SC_SAVEPLAYER = 1005,
		
		/// <summary>
		/// 好友请求操作
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_FRIENDAPPLY_OPERATOR", Value=1006)]
		[XmlEnum("MSGTYPE_CS_FRIENDAPPLY_OPERATOR")]
		MSGTYPE_CS_FRIENDAPPLY_OPERATOR = 1006,
		
		/// <summary>
		/// 好友操作
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_FRIEND_OPERATOR", Value=1007)]
		[XmlEnum("MSGTYPE_CS_FRIEND_OPERATOR")]
		MSGTYPE_CS_FRIEND_OPERATOR = 1007,
		
		/// <summary>
		/// 好友数据（好友数据，推荐好友，好友请求数据）
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_FRIENDS_DATA", Value=1008)]
		[XmlEnum("MSGTYPE_SC_FRIENDS_DATA")]
		MSGTYPE_SC_FRIENDS_DATA = 1008,
		
		/// <summary>
		/// 好友推荐
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_FRIENDS_RECOMMOND_DATA", Value=1009)]
		[XmlEnum("MSGTYPE_SC_FRIENDS_RECOMMOND_DATA")]
		MSGTYPE_SC_FRIENDS_RECOMMOND_DATA = 1009,
		
		/// <summary>
		/// 好友搜索
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_FRIENDS_SEARCH_DATA", Value=1010)]
		[XmlEnum("MSGTYPE_SC_FRIENDS_SEARCH_DATA")]
		MSGTYPE_SC_FRIENDS_SEARCH_DATA = 1010,
		
		/// <summary>
		/// 兑换码操作	
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_REDEEM_CODE_OPERATOR", Value=1011)]
		[XmlEnum("MSGTYPE_CS_REDEEM_CODE_OPERATOR")]
		MSGTYPE_CS_REDEEM_CODE_OPERATOR = 1011,
		
		/// <summary>
		/// 签到命令请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_SIGN_OPERATOR", Value=1012)]
		[XmlEnum("MSGTYPE_CS_SIGN_OPERATOR")]
		MSGTYPE_CS_SIGN_OPERATOR = 1012,
		
		/// <summary>
		/// 个性签名命令请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_AUTOGRAPH_OPERATOR", Value=1013)]
		[XmlEnum("MSGTYPE_CS_AUTOGRAPH_OPERATOR")]
		MSGTYPE_CS_AUTOGRAPH_OPERATOR = 1013,
		
		/// <summary>
		/// 充值命令请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_RECHARGE_OPERATOR", Value=1014)]
		[XmlEnum("MSGTYPE_CS_RECHARGE_OPERATOR")]
		MSGTYPE_CS_RECHARGE_OPERATOR = 1014,
		
		/// <summary>
		/// 公告命令请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_NOTICE_OPERATOR", Value=1015)]
		[XmlEnum("MSGTYPE_CS_NOTICE_OPERATOR")]
		MSGTYPE_CS_NOTICE_OPERATOR = 1015,
		
		/// <summary>
		/// 清除数据命令回复
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_CLEAR_ALL_DATA_OPERATOR", Value=1016)]
		[XmlEnum("MSGTYPE_CS_CLEAR_ALL_DATA_OPERATOR")]
		MSGTYPE_CS_CLEAR_ALL_DATA_OPERATOR = 1016,
		
		/// <summary>
		/// 购买命令请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_ITEM_BUY_OPERATOR", Value=1017)]
		[XmlEnum("MSGTYPE_CS_ITEM_BUY_OPERATOR")]
		MSGTYPE_CS_ITEM_BUY_OPERATOR = 1017,
		
		/// <summary>
		/// 客户端向LoginServer发送的获取最新版本号的请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_GET_SERVER_VERSION_OPERATOR", Value=1018)]
		[XmlEnum("MSGTYPE_CS_GET_SERVER_VERSION_OPERATOR")]
		MSGTYPE_CS_GET_SERVER_VERSION_OPERATOR = 1018,
		
		/// <summary>
		/// 系统邮件操作
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_MAIL_OPERATOR", Value=1020)]
		[XmlEnum("MSGTYPE_CS_MAIL_OPERATOR")]
		MSGTYPE_CS_MAIL_OPERATOR = 1020,
		
		/// <summary>
		/// 邮件数据（系统邮件）
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_MAIL_DATA", Value=1021)]
		[XmlEnum("MSGTYPE_SC_MAIL_DATA")]
		MSGTYPE_SC_MAIL_DATA = 1021,
		
		/// <summary>
		/// 未读邮件数（系统邮件）
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_MAIL_COUNT", Value=1022)]
		[XmlEnum("MSGTYPE_SC_MAIL_COUNT")]
		MSGTYPE_SC_MAIL_COUNT = 1022,
		
		/// <summary>
		/// 领取奖品结果
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_MAIL_RECEIVE_RESULT", Value=1023)]
		[XmlEnum("MSGTYPE_SC_MAIL_RECEIVE_RESULT")]
		MSGTYPE_SC_MAIL_RECEIVE_RESULT = 1023,
		
		/// <summary>
		/// 排行榜请求操作
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_RANK_OPERATOR", Value=1030)]
		[XmlEnum("MSGTYPE_CS_RANK_OPERATOR")]
		MSGTYPE_CS_RANK_OPERATOR = 1030,
		
		/// <summary>
		/// 排行榜数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_RANK_DATA", Value=1031)]
		[XmlEnum("MSGTYPE_SC_RANK_DATA")]
		MSGTYPE_SC_RANK_DATA = 1031,
		
		/// <summary>
		/// 其他玩家信息请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_PLAYER_OPERATOR", Value=1040)]
		[XmlEnum("MSGTYPE_CS_PLAYER_OPERATOR")]
		MSGTYPE_CS_PLAYER_OPERATOR = 1040,
		
		/// <summary>
		/// 其他玩家信息数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_PLAYER_OPERATOR", Value=1041)]
		[XmlEnum("MSGTYPE_SC_PLAYER_OPERATOR")]
		MSGTYPE_SC_PLAYER_OPERATOR = 1041,
		
		/// <summary>
		/// 周赛相关命令请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_WEEKGAME_OPERATOR", Value=1050)]
		[XmlEnum("MSGTYPE_CS_WEEKGAME_OPERATOR")]
		MSGTYPE_CS_WEEKGAME_OPERATOR = 1050,
		
		/// <summary>
		/// 周赛相关数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_WEEKGAME_OPERATOR", Value=1051)]
		[XmlEnum("MSGTYPE_SC_WEEKGAME_OPERATOR")]
		MSGTYPE_SC_WEEKGAME_OPERATOR = 1051,
		
		/// <summary>
		/// Bind-account request, answered by MSGTYPE_SC_BIND_ACCOUNT below. As the existing
		/// comments show for the save-player pair, CS names are requests from the client and SC
		/// names are server replies.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_BIND_ACCOUNT", Value=1060)]
		[XmlEnum("MSGTYPE_CS_BIND_ACCOUNT")]
		MSGTYPE_CS_BIND_ACCOUNT = 1060,
		/// <summary>
		/// Reply to MSGTYPE_CS_BIND_ACCOUNT. Decoders match the Value 1070 and XML carries the
		/// XmlEnum text, so renaming only the C# member changes neither the wire form nor the XML
		/// form.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_BIND_ACCOUNT", Value=1070)]
		[XmlEnum("MSGTYPE_SC_BIND_ACCOUNT")]
		MSGTYPE_SC_BIND_ACCOUNT = 1070,
		
		/// <summary>
		/// 程序开发相关协议
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_EXCHANGE_CODE", Value=1080)]
		[XmlEnum("MSGTYPE_CS_EXCHANGE_CODE")]
		MSGTYPE_CS_EXCHANGE_CODE = 1080,
		
		/// <summary>
		/// Server reply matching MSGTYPE_CS_EXCHANGE_CODE. This request and reply take consecutive
		/// values (1080 and 1081), while the bind pair above is 10 apart, so a reply id cannot be
		/// derived from a request id by a fixed offset.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_EXCHANGE_CODE", Value=1081)]
		[XmlEnum("MSGTYPE_SC_EXCHANGE_CODE")]
		MSGTYPE_SC_EXCHANGE_CODE = 1081,
		
		/// <summary>
		/// C2GS请求充值记录
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_RECHARGE_RECORD", Value=1090)]
		[XmlEnum("MSGTYPE_CS_RECHARGE_RECORD")]
		MSGTYPE_CS_RECHARGE_RECORD = 1090,
		/// <summary>
		/// GS2C 用户封号结构
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_USER_DENIAL", Value=1095)]
		[XmlEnum("MSGTYPE_SC_USER_DENIAL")]
		MSGTYPE_SC_USER_DENIAL = 1095,
		
		/// <summary>
		/// 客户端请求提交建议
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_SUBMIT_SUGGEST", Value=1096)]
		[XmlEnum("MSGTYPE_CS_SUBMIT_SUGGEST")]
		MSGTYPE_CS_SUBMIT_SUGGEST = 1096,
		
		
		
		// 背包解锁
		[ProtoEnum(Name=@"MSGTYPE_CS_REQ_UNLOCK_OPERATOR", Value=1100)]
		[XmlEnum("MSGTYPE_CS_REQ_UNLOCK_OPERATOR")]
		MSGTYPE_CS_REQ_UNLOCK_OPERATOR = 1100,
		
		/// <summary>
		/// GS == S2C. 玩家当天请求解锁次数已用完
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_REQ_UNLOCK_ALREADY", Value=1101)]
		[XmlEnum("MSGTYPE_SC_REQ_UNLOCK_ALREADY")]
		MSGTYPE_SC_REQ_UNLOCK_ALREADY = 1101,
		
		/// <summary>
		/// GS == S2C. 玩家背包的解锁列表
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_LEVEL_DATA", Value=1102)]
		[XmlEnum("MSGTYPE_SC_LEVEL_DATA")]
		MSGTYPE_SC_LEVEL_DATA = 1102,
		
		/// <summary>
		/// Start of a pet block at 1110 to 1112. This CS request about another player's pets is
		/// followed by two SC data messages: one for the pet like ranking and one for the other
		/// player's pet data.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_OTHER_PLAYER_PET_OPERATOR", Value=1110)]
		[XmlEnum("MSGTYPE_CS_OTHER_PLAYER_PET_OPERATOR")]
		MSGTYPE_CS_OTHER_PLAYER_PET_OPERATOR = 1110,
		
		/// <summary>
		/// Pet like ranking data sent by the server. Its value sits directly after the pet request
		/// at 1110.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_PET_LIKE_RANK_DATA", Value=1111)]
		[XmlEnum("MSGTYPE_SC_PET_LIKE_RANK_DATA")]
		MSGTYPE_SC_PET_LIKE_RANK_DATA = 1111,
		
		/// <summary>
		/// Last pet id. Values 1113 to 1119 are not assigned in this enum, so the binding request
		/// at 1120 stays clear of this block.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SC_OTHER_PLAYER_PET_DATA", Value=1112)]
		[XmlEnum("MSGTYPE_SC_OTHER_PLAYER_PET_DATA")]
		MSGTYPE_SC_OTHER_PLAYER_PET_DATA = 1112,

		/// <summary>
		/// 绑定账户请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_CS_BINDING_DATA_OPERATOR", Value=1120)]
		[XmlEnum("MSGTYPE_CS_BINDING_DATA_OPERATOR")]
		MSGTYPE_CS_BINDING_DATA_OPERATOR = 1120,

		 /// <summary>
		 /// 绑定游戏账户数据
		 /// </summary>
		 [ProtoEnum(Name = @"MSGTYPE_SC_BINDING_DATA", Value = 1130)]
		 [XmlEnum("MSGTYPE_SC_BINDING_DATA")]
		 MSGTYPE_SC_BINDING_DATA = 1130,
		/// <summary>
		/// 玩家数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_PLAYERDATA", Value=2000)]
		[XmlEnum("MSGTYPE_PLAYERDATA")]
		MSGTYPE_PLAYERDATA = 2000,
		
		/// <summary>
		/// 其他玩家数据 ==MSGTYPE_CS_PLAYER_OPERATOR
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_ORTHERPLAYER_DB_DATA", Value=2001)]
		[XmlEnum("MSGTYPE_ORTHERPLAYER_DB_DATA")]
		MSGTYPE_ORTHERPLAYER_DB_DATA = 2001,
		
		/// <summary>
		/// 好友申请结构
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_FRIEND_APPLY_DATA", Value=2002)]
		[XmlEnum("MSGTYPE_FRIEND_APPLY_DATA")]
		MSGTYPE_FRIEND_APPLY_DATA = 2002,
		
		/// <summary>
		/// 邮件数据结构
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_MAIL_DATA", Value=2003)]
		[XmlEnum("MSGTYPE_MAIL_DATA")]
		MSGTYPE_MAIL_DATA = 2003,
		
		/// <summary>
		/// 周赛相关数据结构
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_WEEKGAME_DATA", Value=2004)]
		[XmlEnum("MSGTYPE_WEEKGAME_DATA")]
		MSGTYPE_WEEKGAME_DATA = 2004,
		/// <summary>
		/// 充值记录数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_RECHARGE_RECORD_DATA", Value=2005)]
		[XmlEnum("MSGTYPE_RECHARGE_RECORD_DATA")]
		MSGTYPE_RECHARGE_RECORD_DATA = 2005,
		
		/// <summary>
		/// 建议记录结构
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SUGGEST_RECORD_DATA", Value=2006)]
		[XmlEnum("MSGTYPE_SUGGEST_RECORD_DATA")]
		MSGTYPE_SUGGEST_RECORD_DATA = 2006,
		
		/// <summary>
		/// 邮件ID数据结构
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_MAIL_ID_DATA", Value=2007)]
		[XmlEnum("MSGTYPE_MAIL_ID_DATA")]
		MSGTYPE_MAIL_ID_DATA = 2007,
		
		/// <summary>
		/// Id in the 2000 block, which names payload records such as player, mail, week game,
		/// recharge and suggestion data, rather than request or reply commands.
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_TODAY_LIKED_USER_DATA", Value=2008)]
		[XmlEnum("MSGTYPE_TODAY_LIKED_USER_DATA")]
		MSGTYPE_TODAY_LIKED_USER_DATA = 2008,
		
		/// <summary>
		/// 机器人相关数据
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_ROBOT_DATA", Value=2009)]
		[XmlEnum("MSGTYPE_ROBOT_DATA")]
		MSGTYPE_ROBOT_DATA = 2009,

		/// <summary>
		/// Last id of the 2000 block. MSGTYPE_SS_REGISTER at 3000 opens the server-to-server range,
		/// so new data-structure ids fit between 2011 and 2999.
		/// </summary>
		[ProtoEnum(Name = @"MSGTYPE_BINDING_DATA", Value = 2010)]
		[XmlEnum("MSGTYPE_BINDING_DATA")]
		MSGTYPE_BINDING_DATA = 2010,

		/// <summary>
		/// 服务器注册请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SS_REGISTER", Value=3000)]
		[XmlEnum("MSGTYPE_SS_REGISTER")]
		MSGTYPE_SS_REGISTER = 3000,
		
		/// <summary>
		/// 服务器回复服务注册请求
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SS_REGISTER_BACK", Value=3001)]
		[XmlEnum("MSGTYPE_SS_REGISTER_BACK")]
		MSGTYPE_SS_REGISTER_BACK = 3001,
		
		/// <summary>
		/// FS召唤服务向CS交换数据，内容不限。
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SS_EXCHANGE", Value=3010)]
		[XmlEnum("MSGTYPE_SS_EXCHANGE")]
		MSGTYPE_SS_EXCHANGE = 3010,
		
		/// <summary>
		/// CS回复召唤服务交换数据，内容不限。
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SS_EXCHANGE_BACK", Value=3011)]
		[XmlEnum("MSGTYPE_SS_EXCHANGE_BACK")]
		MSGTYPE_SS_EXCHANGE_BACK = 3011,
		
		/// <summary>
		/// 其它服务通知系统推送请求（活动、公告等）
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SS_PUSH", Value=3015)]
		[XmlEnum("MSGTYPE_SS_PUSH")]
		MSGTYPE_SS_PUSH = 3015,
		
		/// <summary>
		/// 服务的应答
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SS_PUSH_BACK", Value=3016)]
		[XmlEnum("MSGTYPE_SS_PUSH_BACK")]
		MSGTYPE_SS_PUSH_BACK = 3016,
		
		/// <summary>
		/// 服务间通讯发生错误
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_AS_ERROR", Value=3999)]
		[XmlEnum("MSGTYPE_AS_ERROR")]
		MSGTYPE_AS_ERROR = 3999,
		
		/// <summary>
		/// 消息进程结束
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_MAX_VALUE", Value=4000)]
		[XmlEnum("MSGTYPE_MAX_VALUE")]
		MSGTYPE_MAX_VALUE = 4000,
		
		/// <summary>
		/// GS=>GM 玩家数据查询
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_GS_GMOPERATOR", Value=10240)]
		[XmlEnum("MSGTYPE_GS_GMOPERATOR")]
		MSGTYPE_GS_GMOPERATOR = 10240,
		
		/// <summary>
		/// GM=>GS 玩家数据查询返回
		/// </summary>
		[ProtoEnum(Name=@"MSGTYPE_SG_GMOPERATOR_BACK", Value=10241)]
		[XmlEnum("MSGTYPE_SG_GMOPERATOR_BACK")]
		MSGTYPE_SG_GMOPERATOR_BACK = 10241,
		
	}

	
	/// <summary>
	/// Module identifiers in two groups. Logic modules take plain indexes from 0 to 18. Server
	/// modules run from 0x1001 to 0x100b; each sets the 0x1000 bit and has a low byte from 1 to 11.
	/// The two mask members are bit patterns, not modules. Applied with &amp;, they split the
	/// groups: 0x1005 &amp; 0x1000 = 0x1000 and 0x1005 &amp; 0xff = 5, while 10 &amp; 0x1000 = 0.
	/// </summary>
	[ProtoContract(Name=@"EModuleTypeIndex")]
	[XmlType(TypeName="EModuleTypeIndex")]
	public enum EModuleTypeIndex
	{
			
		/// <summary>
		/// Zero value, so an EModuleTypeIndex field that has never been assigned reads as
		/// MOD_Login.
		/// </summary>
		[ProtoEnum(Name=@"MOD_Login", Value=0)]
		[XmlEnum("MOD_Login")]
		MOD_Login = 0,
			
		[ProtoEnum(Name=@"MOD_CharManager", Value=1)]
		[XmlEnum("MOD_CharManager")]
		MOD_CharManager = 1,
			
		[ProtoEnum(Name=@"MOD_SceneManager", Value=2)]
		[XmlEnum("MOD_SceneManager")]
		MOD_SceneManager = 2,
			
		[ProtoEnum(Name=@"MOD_ShopManager", Value=3)]
		[XmlEnum("MOD_ShopManager")]
		MOD_ShopManager = 3,
			
		[ProtoEnum(Name=@"MOD_ItemManager", Value=4)]
		[XmlEnum("MOD_ItemManager")]
		MOD_ItemManager = 4,
			
		[ProtoEnum(Name=@"MOD_UIManager", Value=5)]
		[XmlEnum("MOD_UIManager")]
		MOD_UIManager = 5,
			
		[ProtoEnum(Name=@"MOD_RoomManager", Value=6)]
		[XmlEnum("MOD_RoomManager")]
		MOD_RoomManager = 6,
			
		[ProtoEnum(Name=@"MOD_MailManager", Value=7)]
		[XmlEnum("MOD_MailManager")]
		MOD_MailManager = 7,
			
		[ProtoEnum(Name=@"MOD_ChatManager", Value=8)]
		[XmlEnum("MOD_ChatManager")]
		MOD_ChatManager = 8,
			
		/// <summary>
		/// Game modules (mahjong here, poker at 11) share one index sequence with the manager
		/// modules. These values are indexes, not bits, so combining them with | merges them: 9 | 2
		/// = 11, which reads as MOD_GamePoker.
		/// </summary>
		[ProtoEnum(Name=@"MOD_GameMahjong", Value=9)]
		[XmlEnum("MOD_GameMahjong")]
		MOD_GameMahjong = 9,
			
		[ProtoEnum(Name=@"MOD_RankManager", Value=10)]
		[XmlEnum("MOD_RankManager")]
		MOD_RankManager = 10,
			
		[ProtoEnum(Name=@"MOD_GamePoker", Value=11)]
		[XmlEnum("MOD_GamePoker")]
		MOD_GamePoker = 11,
			
		[ProtoEnum(Name=@"MOD_ClubManager", Value=12)]
		[XmlEnum("MOD_ClubManager")]
		MOD_ClubManager = 12,
			
		[ProtoEnum(Name=@"MOD_TaskManager", Value=13)]
		[XmlEnum("MOD_TaskManager")]
		MOD_TaskManager = 13,
			
		[ProtoEnum(Name=@"MOD_Activity", Value=14)]
		[XmlEnum("MOD_Activity")]
		MOD_Activity = 14,
			
		[ProtoEnum(Name=@"MOD_Wallet", Value=15)]
		[XmlEnum("MOD_Wallet")]
		MOD_Wallet = 15,
			
		[ProtoEnum(Name=@"MOD_PositionManager", Value=16)]
		[XmlEnum("MOD_PositionManager")]
		MOD_PositionManager = 16,
			
		/// <summary>
		/// Shared index 17, which sits between the position manager at 16 and the friend manager at
		/// 18.
		/// </summary>
		[ProtoEnum(Name=@"MOD_Common", Value=17)]
		[XmlEnum("MOD_Common")]
		MOD_Common = 17,
			
		/// <summary>
		/// Highest logic index, 18. Any index added after it that stays at 0xff or below passes
		/// through the low-byte mask unchanged and does not set the 0x1000 bit.
		/// </summary>
		[ProtoEnum(Name=@"MOD_FriendManager", Value=18)]
		[XmlEnum("MOD_FriendManager")]
		MOD_FriendManager = 18,
			
		/// <summary>
		/// Not a module. This is the bit carried by every server module value below, from 0x1001
		/// through 0x100b, and by no logic index from 0 to 18.
		/// </summary>
		[ProtoEnum(Name=@"MOD_ServerModule_Mask", Value=0x1000)]
		[XmlEnum("MOD_ServerModule_Mask")]
		MOD_ServerModule_Mask = 0x1000,
			
		/// <summary>
		/// Not a module. It selects the low eight bits. For a server module this gives its number
		/// within the group: MOD_LogModule 0x100a &amp; 0xff = 10. For logic modules 0 to 18 it
		/// returns the value itself.
		/// </summary>
		[ProtoEnum(Name=@"MOD_LogicIndex_Mask", Value=0xff)]
		[XmlEnum("MOD_LogicIndex_Mask")]
		MOD_LogicIndex_Mask = 0xff,
		
		/// <summary>
		/// 网关模块(GM)，cs负责与客户端的通讯。
		/// </summary>
		[ProtoEnum(Name=@"MOD_GatewayModule", Value=0x1001)]
		[XmlEnum("MOD_GatewayModule")]
		MOD_GatewayModule = 0x1001,
		
		/// <summary>
		/// 场景逻辑模块(SM)，ds用于游戏高频回传服务处理，玩家角色通讯协作服务。
		/// </summary>
		[ProtoEnum(Name=@"MOD_SceneModule", Value=0x1002)]
		[XmlEnum("MOD_SceneModule")]
		MOD_SceneModule = 0x1002,
		
		/// <summary>
		/// 玩家数据存储模块(DS)，负责玩家数据分类存储管理，向玩家发送邮件与后台活动等。
		/// </summary>
		[ProtoEnum(Name=@"MOD_DataCenterModule", Value=0x1003)]
		[XmlEnum("MOD_DataCenterModule")]
		MOD_DataCenterModule = 0x1003,
		
		/// <summary>
		/// 玩家数据管理模块（DC）
		/// </summary>
		[ProtoEnum(Name=@"MOD_DataClientModule", Value=0x1004)]
		[XmlEnum("MOD_DataClientModule")]
		MOD_DataClientModule = 0x1004,
		
		/// <summary>
		/// 排行榜系处理(RS)
		/// </summary>
		[ProtoEnum(Name=@"MOD_RankModule", Value=0x1005)]
		[XmlEnum("MOD_RankModule")]
		MOD_RankModule = 0x1005,
		/// <summary>
		/// 报名匹配服务器
		/// </summary>
		[ProtoEnum(Name=@"MOD_MatchModule", Value=0x1006)]
		[XmlEnum("MOD_MatchModule")]
		MOD_MatchModule = 0x1006,
		/// <summary>
		/// 邮件服务器（MS）
		/// </summary>
		[ProtoEnum(Name=@"MOD_MailModule", Value=0x1007)]
		[XmlEnum("MOD_MailModule")]
		MOD_MailModule = 0x1007,
		
		/// <summary>
		/// 充值服务器（CS）
		/// </summary>
		[ProtoEnum(Name=@"MOD_ChargeModule", Value=0x1008)]
		[XmlEnum("MOD_ChargeModule")]
		MOD_ChargeModule = 0x1008,
		
		/// <summary>
		/// GM消息处理服务器（GS）
		/// </summary>
		[ProtoEnum(Name=@"MOD_GMModule", Value=0x1009)]
		[XmlEnum("MOD_GMModule")]
		MOD_GMModule = 0x1009,
		
		/// <summary>
		/// 定期生成并转储当前游戏玩家数据（LS）
		/// </summary>
		[ProtoEnum(Name=@"MOD_LogModule", Value=0x100a)]
		[XmlEnum("MOD_LogModule")]
		MOD_LogModule = 0x100a,
		
		/// <summary>
		/// GS中存在的全局用服务器(FS)
		/// </summary>
		[ProtoEnum(Name=@"MOD_GlobalModule", Value=0x100b)]
		[XmlEnum("MOD_GlobalModule")]
		MOD_GlobalModule = 0x100b,
	}
		
	/// <summary>
	/// Payment or currency kinds. Unlike the enums around it, the contract has no explicit name and
	/// the members have no XmlEnum. protobuf-net therefore uses the type name, and XmlSerializer
	/// writes the C# member names, so renaming a member changes XML output.
	/// </summary>
	[ProtoContract]
    public enum EPayType
    {
        /// <summary>
        /// Zero value, so an EPayType field that has never been set reads as EP_None.
        /// </summary>
        [ProtoEnum(Name = "EP_None", Value = 0)]
        EP_None = 0,

        [ProtoEnum(Name = "EP_Gold", Value = 1)]
        EP_Gold = 1,

        [ProtoEnum(Name = "EP_Card", Value = 2)]
        EP_Card = 2,

        [ProtoEnum(Name = "EP_Diam", Value = 3)]
        EP_Diam = 3,

        [ProtoEnum(Name = "EP_Score", Value = 4)]
        EP_Score = 4,
		
        /// <summary>
        /// Highest kind. Values 1 to 5 run without gaps, so a check of greater than EP_None and at
        /// most EP_Rmb covers exactly the five named kinds.
        /// </summary>
        [ProtoEnum(Name = "EP_Rmb", Value = 5)]
        EP_Rmb = 5,
	}


	/// <summary>
	/// Player flag values. Apart from PF_None, each value is one distinct bit (1, 2, 4). A combined
	/// value such as 1 | 4 = 5 can therefore be tested bit by bit with &amp; for PF_InfiniteLives
	/// and PF_ActiveNewbiesQuest.
	/// </summary>
	[ProtoContract(Name=@"EPlayerFlag")]
	[XmlType(TypeName="EPlayerFlag")]
	public enum EPlayerFlag
	{
		/// <summary>
		/// No bits set. This is also the value of an EPlayerFlag that has never been assigned.
		/// </summary>
		[ProtoEnum(Name=@"PF_None", Value=0)]
		[XmlEnum("PF_None")]
		PF_None = 0,
		
		/// <summary>
		/// Bit 1. Testing (flags &amp; PF_InfiniteLives) != 0 finds it even when other bits are
		/// set, e.g. 3 &amp; 1 = 1.
		/// </summary>
		[ProtoEnum(Name=@"PF_InfiniteLives", Value=1)]
		[XmlEnum("PF_InfiniteLives")]
		PF_InfiniteLives = 1,
		
		/// <summary>
		/// Bit 2, separate from the bits on either side, so setting it leaves PF_InfiniteLives and
		/// PF_ActiveNewbiesQuest untouched.
		/// </summary>
		[ProtoEnum(Name=@"PF_UnderConstruction", Value=2)]
		[XmlEnum("PF_UnderConstruction")]
		PF_UnderConstruction = 2,
		
		/// <summary>
		/// Bit 4, the highest in use. The next free single bit is 8, and a value such as 3 or 6
		/// would overlap existing flags.
		/// </summary>
		[ProtoEnum(Name=@"PF_ActiveNewbiesQuest", Value=4)]
		[XmlEnum("PF_ActiveNewbiesQuest")]
		PF_ActiveNewbiesQuest = 4,

		/// <summary>
		/// Alias for PF_ActiveNewbiesQuest. It has the same value, 4, and no attributes of its own.
		/// The two names compare equal, so a check against either matches the same stored bit, but
		/// ToString on 4 may return either name.
		/// </summary>
		Flag_NewPlayerTaskActived = PF_ActiveNewbiesQuest,
	}

	
	/// <summary>
	/// Kinds of player event, numbered 0 to 5 in one sequence. Unlike EPlayerFlag, these are plain
	/// indexes, so each value names exactly one event.
	/// </summary>
	[ProtoContract(Name=@"EPlayerEventType")]
	[XmlType(TypeName="EPlayerEventType")]
	public enum EPlayerEventType
	{
		
		/// <summary>
		/// Zero value, so an EPlayerEventType that has never been assigned reads as PE_NewBuilding.
		/// There is no separate member meaning no event.
		/// </summary>
		[ProtoEnum(Name=@"PE_NewBuilding", Value=0)]
		[XmlEnum("PE_NewBuilding")]
		PE_NewBuilding = 0,
		
		[ProtoEnum(Name=@"PE_NewCharacter", Value=1)]
		[XmlEnum("PE_NewCharacter")]
		PE_NewCharacter = 1,
		
		[ProtoEnum(Name=@"PE_NewTownhall", Value=2)]
		[XmlEnum("PE_NewTownhall")]
		PE_NewTownhall = 2,
		
		/// <summary>
		/// Value 3 sits between the townhall and public-area events. Reordering these members would
		/// change the numbers that protobuf-net and XML carry.
		/// </summary>
		[ProtoEnum(Name=@"PE_NewCharacterPivotal", Value=3)]
		[XmlEnum("PE_NewCharacterPivotal")]
		PE_NewCharacterPivotal = 3,
		
		[ProtoEnum(Name=@"PE_NewPublicArea", Value=4)]
		[XmlEnum("PE_NewPublicArea")]
		PE_NewPublicArea = 4,
		
		/// <summary>
		/// Last event kind. A new kind added after it would take 6.
		/// </summary>
		[ProtoEnum(Name=@"PE_NewBluePrint", Value=5)]
		[XmlEnum("PE_NewBluePrint")]
		PE_NewBluePrint = 5,
	}

	#endregion
}
