using ProtoBuf;

namespace JALDATIX
{
    /// <summary>
    /// 生成号:GENERATED_CS_CODE
    /// 枚举代码生成器
    /// </summary>
    [ProtoContract(Name = "ETriggerEventCode")]
    public enum ETriggerEventCode
    {
        /// <summary>
        /// 无事件
        /// </summary>
        [ProtoEnum(Name = @"Event_None", Value = 0)]
        Event_None = 0,

        /// <summary>
        /// 麻将福建无字开局-空
        /// </summary>
        [ProtoEnum(Name = @"Event_MjFcWindlessStart", Value = 1301)]
        Event_MjFcWindlessStart = 1301,

        /// <summary>
        /// 麻将福建罚庄
        /// </summary>
        [ProtoEnum(Name = @"Event_MjFcPunishBanker", Value = 1302)]
        Event_MjFcPunishBanker = 1302,
    }
}
