using ProtoBuf;

namespace JALDATIX
{
    /// <summary>
    /// 生成号:GENERATED_CS_CODE
    /// 枚举代码生成器
    /// </summary>
    [ProtoContract(Name = "EEntityType")]
    public enum EEntityType
    {
        /// <summary>
        /// 未知
        /// </summary>
        [ProtoEnum(Name = @"ET_None", Value = 0)]
        ET_None = 0,

        /// <summary>
        /// 玩家
        /// </summary>
        [ProtoEnum(Name = @"ET_Player", Value = 1)]
        ET_Player = 1,

        /// <summary>
        /// NPC
        /// </summary>
        [ProtoEnum(Name = @"ET_NPC", Value = 2)]
        ET_NPC = 2,

        /// <summary>
        /// 宠物
        /// </summary>
        [ProtoEnum(Name = @"ET_Pet", Value = 3)]
        ET_Pet = 3,

        /// <summary>
        /// 翅膀
        /// </summary>
        [ProtoEnum(Name = @"ET_Wing", Value = 4)]
        ET_Wing = 4,

        /// <summary>
        /// 坐骑
        /// </summary>
        [ProtoEnum(Name = @"ET_Mount", Value = 5)]
        ET_Mount = 5,

        /// <summary>
        /// 物品
        /// </summary>
        [ProtoEnum(Name = @"ET_Item", Value = 6)]
        ET_Item = 6,

        /// <summary>
        /// 角色信息(非实体)
        /// </summary>
        [ProtoEnum(Name = @"ET_User", Value = 7)]
        ET_User = 7,
    }
}
