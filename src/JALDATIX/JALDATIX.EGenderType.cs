using ProtoBuf;

namespace JALDATIX
{
    /// <summary>
    /// 生成号:GENERATED_CS_CODE
    /// 枚举代码生成器
    /// </summary>
    [ProtoContract(Name = "EGenderType")]
    public enum EGenderType
    {
        /// <summary>
        /// 未知
        /// </summary>
        [ProtoEnum(Name = @"GT_None", Value = 0)]
        GT_None = 0,

        /// <summary>
        /// 男
        /// </summary>
        [ProtoEnum(Name = @"GT_Male", Value = 1)]
        GT_Male = 1,

        /// <summary>
        /// 女
        /// </summary>
        [ProtoEnum(Name = @"GT_Female", Value = 2)]
        GT_Female = 2,
    }
}
