/*
 * Declares the enums exchanged through protobuf-net and XmlSerializer. Each member states its wire
 * number in ProtoEnum Value and its wire name in ProtoEnum Name, and the first six enums also give
 * XmlEnum names, so the serialized form follows the attributes rather than the C# identifiers.
 * Protobuf writes an enum as its integer, so renumbering a member makes data already stored or
 * sent decode to a different member. An enum field that was never written decodes as the member
 * whose value is 0. The last four enums carry only protobuf attributes.
 */
namespace IxneLix.Common.Config
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_GAME_STATE")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "E_GAME_STATE")]
    public enum E_GAME_STATE
    {
        /// <summary>
        /// Value 0 is also what an unwritten game-state field decodes to, so on the wire an absent
        /// field and this result look the same.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"OK", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"OK")]
        OK = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"INVALID", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"INVALID")]
        INVALID = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"VERSION_OK", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"VERSION_OK")]
        VERSION_OK = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"VERSION_FAILED", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"VERSION_FAILED")]
        VERSION_FAILED = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"ACCOUNT_OK_INGAME", Value = 4)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"ACCOUNT_OK_INGAME")]
        ACCOUNT_OK_INGAME = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"ACCOUNT_FAILED", Value = 5)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"ACCOUNT_FAILED")]
        ACCOUNT_FAILED = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"ACCOUNT_OK_INCHARACTER", Value = 6)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"ACCOUNT_OK_INCHARACTER")]
        ACCOUNT_OK_INCHARACTER = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"ACCOUNT_FAILED_PLAYER", Value = 7)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"ACCOUNT_FAILED_PLAYER")]
        ACCOUNT_FAILED_PLAYER = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"CHARACTER_OK_INGAME", Value = 8)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"CHARACTER_OK_INGAME")]
        CHARACTER_OK_INGAME = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"CHARACTER_NAME_EXIST", Value = 9)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"CHARACTER_NAME_EXIST")]
        CHARACTER_NAME_EXIST = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"CHARACTER_NAME_ERROR", Value = 10)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"CHARACTER_NAME_ERROR")]
        CHARACTER_NAME_ERROR = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"SERVER_FULL", Value = 11)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"SERVER_FULL")]
        SERVER_FULL = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"ACCOUNT_ERROR", Value = 12)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"ACCOUNT_ERROR")]
        ACCOUNT_ERROR = 12,
        /// <summary>
        /// Numbers 0 to 13 run without gaps; the next member jumps to 101, which leaves 14 to 100
        /// unassigned.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"LOGIN_VERIFY_SIGN_FAILED", Value = 13)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"LOGIN_VERIFY_SIGN_FAILED")]
        LOGIN_VERIFY_SIGN_FAILED = 13,
        [global::ProtoBuf.ProtoEnum(Name = @"SYS_ERROR", Value = 101)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"SYS_ERROR")]
        SYS_ERROR = 101,
    }

    /// <summary>
    /// 登录请求回应
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_LOGIN_RESPONSE")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "E_LOGIN_RESPONSE")]
    public enum E_LOGIN_RESPONSE
    {
        /// <summary>
        /// FAILED holds 0, so a response whose field was not written decodes as a failure rather
        /// than as either success case.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"FAILED", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"FAILED")]
        FAILED = 0,
        /// <summary>
        /// The two nonzero members, 1 and 2, are distinct on the wire, so code that compares
        /// against only one of them misses the other.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"SUCCESSED_NEW", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"SUCCESSED_NEW")]
        SUCCESSED_NEW = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"SUCCESSED_EXIST", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"SUCCESSED_EXIST")]
        SUCCESSED_EXIST = 2,
    }

    /// <summary>
    /// GM命令
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_PLAYER_OPERATOR_TYPE")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "E_PLAYER_OPERATOR_TYPE")]
    public enum E_PLAYER_OPERATOR_TYPE
    {
        /// <summary>
        /// CLEARRECORD sits at 0, so an operator-type field that was never written decodes as
        /// CLEARRECORD, not ADDMAIL.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CLEARRECORD", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"CLEARRECORD")]
        CLEARRECORD = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"ADDMAIL", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"ADDMAIL")]
        ADDMAIL = 1,
    }

    /// <summary>
    /// 签到类型
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_SIGN_TYPE")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "E_SIGN_TYPE")]
    public enum E_SIGN_TYPE
    {
        /// <summary>
        /// SIGN is 0, so a sign-type field left unwritten decodes as SIGN rather than REPAIR.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"SIGN", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"SIGN")]
        SIGN = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"REPAIR", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"REPAIR")]
        REPAIR = 1,
    }

    /// <summary>
    /// 禁言状态
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_USER_DENIAL_TYPE")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "E_USER_DENIAL_TYPE")]
    public enum E_USER_DENIAL_TYPE
    {
        /// <summary>
        /// COMMON is 0, so a missing denial-type field decodes as COMMON; only LOCKED, at 1,
        /// differs from that unwritten default.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"COMMON", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"COMMON")]
        COMMON = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"LOCKED", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"LOCKED")]
        LOCKED = 1,
    }

    /// <summary>
    /// 玩家类型（平台登录默认为 生产服正式用户）
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_USER_TYPE")]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "E_USER_TYPE")]
    public enum E_USER_TYPE
    {
        /// <summary>
        /// NORMAL is 0, so it is also the decoded value when the user-type field is absent; GUEST
        /// and the member at 2 take effect only if their numbers are actually sent.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"NORMAL", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"NORMAL")]
        NORMAL = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"GUEST", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"GUEST")]
        GUEST = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"GM", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum(Name = @"GM")]
        GM = 2,
    }

    /// <summary>
    /// This enum and the three after it give no contract Name and no Xml attributes, so
    /// protobuf-net names the contract after the C# type, and XmlSerializer would write the C#
    /// member names as they stand.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum EbuyType
    {

        /// <summary>
        /// Each of the last four enums starts with a _None member at 0, which is what an unwritten
        /// field of that type decodes to.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"e_Buy_None", Value = 0)]
        e_Buy_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Hot", Value = 1)]
        e_Hot = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"e_New", Value = 2)]
        e_New = 2
    }

    [global::ProtoBuf.ProtoContract]
    public enum EequipType
    {

        /// <summary>
        /// Values 1 to 9 follow e_Equip_None without gaps, so casting a value to int gives an index
        /// into a 10-entry table with slot 0 left for none.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"e_Equip_None", Value = 0)]
        e_Equip_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Cloth", Value = 1)]
        e_Cloth = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Hair", Value = 2)]
        e_Hair = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Face", Value = 3)]
        e_Face = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Mount", Value = 4)]
        e_Mount = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Wing", Value = 5)]
        e_Wing = 5,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Pet", Value = 6)]
        e_Pet = 6,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Card", Value = 7)]
        e_Card = 7,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Diam", Value = 8)]
        e_Diam = 8,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Gold", Value = 9)]
        e_Gold = 9
    }

    [global::ProtoBuf.ProtoContract]
    public enum EgenderType
    {

        /// <summary>
        /// Only 1 and 2 name real members here; any other integer held in this type has no named
        /// member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"e_Gender_None", Value = 0)]
        e_Gender_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Boy", Value = 1)]
        e_Boy = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"e_Girl", Value = 2)]
        e_Girl = 2
    }

    [global::ProtoBuf.ProtoContract]
    public enum EqualityType
    {

        /// <summary>
        /// Values 1 to 4 follow declaration order from e_S to e_C, so a numeric comparison ranks
        /// e_S lowest and e_C highest.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"e_Quality_None", Value = 0)]
        e_Quality_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"e_S", Value = 1)]
        e_S = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"e_A", Value = 2)]
        e_A = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"e_B", Value = 3)]
        e_B = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"e_C", Value = 4)]
        e_C = 4
    }
}
