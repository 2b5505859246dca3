using ProtoBuf;

namespace JALDATIX
{
    /// <summary>
    /// 生成号:GENERATED_CS_CODE
    /// 枚举代码生成器
    /// </summary>
    [ProtoContract(Name = "EModuleTypeIndex")]
    public enum EModuleTypeIndex
    {
        //////////////////////模块逻辑索引类型定义(0x00000000 0x00000000 0x00000000 0xNNNN0000)//////////////////////
        /// <summary>
        /// 登录管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_Login", Value = 0)]
        MOD_Login = 0,

        /// <summary>
        /// 角色管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_CharManager", Value = 1)]
        MOD_CharManager = 1,

        /// <summary>
        /// 场景管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_SceneManager", Value = 2)]
        MOD_SceneManager = 2,

        /// <summary>
        /// 商店管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_ShopManager", Value = 3)]
        MOD_ShopManager = 3,

        /// <summary>
        /// 物品管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_ItemManager", Value = 4)]
        MOD_ItemManager = 4,

        /// <summary>
        /// 公会管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_ClubManager", Value = 5)]
        MOD_ClubManager = 5,

        /// <summary>
        /// 房间管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_RoomManager", Value = 6)]
        MOD_RoomManager = 6,

        /// <summary>
        /// 邮件管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_MailManager", Value = 7)]
        MOD_MailManager = 7,

        /// <summary>
        /// 聊天模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_ChatManager", Value = 8)]
        MOD_ChatManager = 8,

        /// <summary>
        /// 游戏-麻将
        /// </summary>
        [ProtoEnum(Name = @"MOD_GameMahjong", Value = 9)]
        MOD_GameMahjong = 9,

        /// <summary>
        /// 排行榜管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_RankManager", Value = 10)]
        MOD_RankManager = 10,

        /// <summary>
        /// 游戏-扎金花
        /// </summary>
        [ProtoEnum(Name = @"MOD_GamePoker", Value = 11)]
        MOD_GamePoker = 11,

        /// <summary>
        /// 预留2
        /// </summary>
        [ProtoEnum(Name = @"MOD_XReserved2", Value = 12)]
        MOD_XReserved2 = 12,

        /// <summary>
        /// 预留3
        /// </summary>
        [ProtoEnum(Name = @"MOD_XReserved3", Value = 13)]
        MOD_XReserved3 = 13,

        /// <summary>
        /// 预留4
        /// </summary>
        [ProtoEnum(Name = @"MOD_XReserved4", Value = 14)]
        MOD_XReserved4 = 14,

        /// <summary>
        /// 位置管理模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_PositionManager", Value = 16)]
        MOD_PositionManager = 16,

        /// <summary>
        /// 不明确模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_Common", Value = 17)]
        MOD_Common = 17,

        /// <summary>
        /// 服务器模块标识掩码
        /// </summary>
        [ProtoEnum(Name = @"MOD_ServerModule_Mask", Value = 4096)]
        MOD_ServerModule_Mask = 4096,

        /// <summary>
        /// 服务器模块逻辑标识掩码
        /// </summary>
        [ProtoEnum(Name = @"MOD_LogicIndex_Mask", Value = 255)]
        MOD_LogicIndex_Mask = 255,

        /// <summary>
        /// 网关服务模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_GatewayModule", Value = 4097)]
        MOD_GatewayModule = 4097,

        /// <summary>
        /// 场景服务模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_SceneModule", Value = 4098)]
        MOD_SceneModule = 4098,

        /// <summary>
        /// 数据中心服务模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_DataCenterModule", Value = 4099)]
        MOD_DataCenterModule = 4099,

        /// <summary>
        /// 数据管理模块(提供给客户端使用) 
        /// </summary>
        [ProtoEnum(Name = @"MOD_DataClientModule", Value = 4100)]
        MOD_DataClientModule = 4100,

        /// <summary>
        /// 排行榜服务模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_RankModule", Value = 4101)]
        MOD_RankModule = 4101,

        /// <summary>
        /// 比赛服务模块
        /// </summary>
        [ProtoEnum(Name = @"MOD_MatchModule", Value = 4102)]
        MOD_MatchModule = 4102,
    }
}
