using ProtoBuf;

namespace JALDATIX
{
    /// <summary>
    /// 生成号:GENERATED_CS_CODE
    /// 枚举代码生成器
    /// </summary>
    [ProtoContract(Name = "ECookyMessageCode")]
    public enum ECookyMessageCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        [ProtoEnum(Name = @"CODE_Success", Value = 0)]
        CODE_Success = 0,

        /// <summary>
        /// 参数缺少
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrParamMiss", Value = -821)]
        CODE_ErrParamMiss = -821,

        /// <summary>
        /// Token无效
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrTokenInvalid", Value = -822)]
        CODE_ErrTokenInvalid = -822,

        /// <summary>
        /// Token过期
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrTokenTimeout", Value = -823)]
        CODE_ErrTokenTimeout = -823,

        /// <summary>
        /// APPID不匹配
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrAppIdMismatch", Value = -824)]
        CODE_ErrAppIdMismatch = -824,

        /// <summary>
        /// 角色id不存在
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrCharIdNotExist", Value = -871)]
        CODE_ErrCharIdNotExist = -871,

        /// <summary>
        /// 角色已下线
        /// </summary>
        [ProtoEnum(Name = @"CODE_UserAlreadyOffline", Value = -870)]
        CODE_UserAlreadyOffline = -870,

        /// <summary>
        /// 角色从其他设备登录
        /// </summary>
        [ProtoEnum(Name = @"CODE_UserLoginFromOtherDevice", Value = -872)]
        CODE_UserLoginFromOtherDevice = -872,

        /// <summary>
        /// 房间id不存在
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrRoomIdNotExist", Value = -1101)]
        CODE_ErrRoomIdNotExist = -1101,

        /// <summary>
        /// 房间卡不足
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrRoomCardNotEnough", Value = -1102)]
        CODE_ErrRoomCardNotEnough = -1102,

        /// <summary>
        /// 房间已满
        /// </summary>
        [ProtoEnum(Name = @"CODE_RoomAlreadyFull", Value = -1103)]
        CODE_RoomAlreadyFull = -1103,

        /// <summary>
        /// 不是房间成员
        /// </summary>
        [ProtoEnum(Name = @"CODE_IsNotRoomMember", Value = -1104)]
        CODE_IsNotRoomMember = -1104,

        /// <summary>
        /// 已经是房间成员
        /// </summary>
        [ProtoEnum(Name = @"CODE_AlreadyRoomMember", Value = -1105)]
        CODE_AlreadyRoomMember = -1105,

        /// <summary>
        /// 房卡已解散
        /// </summary>
        [ProtoEnum(Name = @"CODE_OwnerCloseRoom", Value = -1106)]
        CODE_OwnerCloseRoom = -1106,

        /// <summary>
        /// 解散房间探讨
        /// </summary>
        [ProtoEnum(Name = @"CODE_RoomDisbanded", Value = -1107)]
        CODE_RoomDisbanded = -1107,

        /// <summary>
        /// 房间人数不足
        /// </summary>
        [ProtoEnum(Name = @"CODE_RoomMembersNotEnough", Value = -1108)]
        CODE_RoomMembersNotEnough = -1108,

        /// <summary>
        /// 房间超过预设人数
        /// </summary>
        [ProtoEnum(Name = @"CODE_RoomExceedMaxNumber", Value = -1109)]
        CODE_RoomExceedMaxNumber = -1109,

        /// <summary>
        /// 商品id不存在
        /// </summary>
        [ProtoEnum(Name = @"CODE_GoodsIdNotExist", Value = -1201)]
        CODE_GoodsIdNotExist = -1201,

        /// <summary>
        /// 金币不足
        /// </summary>
        [ProtoEnum(Name = @"CODE_MoneyNotEnough", Value = -1202)]
        CODE_MoneyNotEnough = -1202,

        /// <summary>
        /// 钻石不足
        /// </summary>
        [ProtoEnum(Name = @"CODE_DiamondNotEnough", Value = -1203)]
        CODE_DiamondNotEnough = -1203,

        /// <summary>
        /// 金豆不足
        /// </summary>
        [ProtoEnum(Name = @"CODE_GoldBeanNotEnough", Value = -1204)]
        CODE_GoldBeanNotEnough = -1204,

        /// <summary>
        /// 房卡不足
        /// </summary>
        [ProtoEnum(Name = @"CODE_RoomCardNotEnough", Value = -1205)]
        CODE_RoomCardNotEnough = -1205,

        /// <summary>
        /// 邮件id不存在
        /// </summary>
        [ProtoEnum(Name = @"CODE_MailIdNotExist", Value = -1301)]
        CODE_MailIdNotExist = -1301,

        /// <summary>
        /// 邮件状态不匹配
        /// </summary>
        [ProtoEnum(Name = @"CODE_MailStateMIsmatch", Value = -1302)]
        CODE_MailStateMIsmatch = -1302,

        /// <summary>
        /// 炸金花本局下注未完
        /// </summary>
        [ProtoEnum(Name = @"CODE_PokeBetUnfinished", Value = -1401)]
        CODE_PokeBetUnfinished = -1401,

        /// <summary>
        /// 内部逻辑错误
        /// </summary>
        [ProtoEnum(Name = @"CODE_ErrInnerLogic", Value = -200)]
        CODE_ErrInnerLogic = -200,
    }
}
