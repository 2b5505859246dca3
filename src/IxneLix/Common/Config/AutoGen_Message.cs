/*
 * Declares data records that protobuf-net and XmlSerializer can both read and write. Most members
 * carry a ProtoMember tag for the binary form and an XmlAttribute or XmlElement name for the XML
 * form, so one object graph can go through either format. Tutorial steps nest text, arrow and cell
 * parts, and each of these parts points at a PBCellPos. A localisation record holds a list of
 * language entries, and the remaining CS- and SC-prefixed types are flat records, two of which
 * carry further data as opaque byte arrays. No type here has logic or shared state, so wire
 * compatibility rests on tags, data formats and defaults staying fixed.
 */
namespace IxneLix.Common.Config
{
    using global::System;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Tag numbers identify members on the wire, and declaration order does not. For example,
    /// step_name is declared last but has tag 2, so protobuf-net writes it between move_no (1) and
    /// finish_action (3). Renumbering or reusing a tag breaks the reading of data saved earlier.
    /// </summary>
    [Serializable, ProtoContract(Name="PBTutorialStep"), XmlType(TypeName="PBTutorialStep")]
    public class PBTutorialStep
    {
        /// <summary>
        /// IsRequired is false and a DefaultValue of 0 is given, so protobuf-net skips move_no when
        /// it is 0. A reader that finds no tag 1 leaves the field at its C# default, which is also
        /// 0, so zero round-trips at no wire cost.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="move_no", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlAttribute("move_no")]
        public int move_no;
        /// <summary>
        /// The enum travels as a varint of its underlying number, and a step whose action equals
        /// Chip_None is not written at all. Renumbering EChipAction therefore changes what saved
        /// steps mean.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="finish_action", DataFormat=DataFormat.TwosComplement), DefaultValue(EChipAction.Chip_None), XmlAttribute("finish_action")]
        public EChipAction finish_action;
        /// <summary>
        /// Nested message members start as null and are written only when set; a DefaultValue of
        /// null just marks null as the value to omit. Readers must allow text, arrow and chip_cell
        /// to be null on any step.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="text", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("text", Order=4)]
        public PBTutorialText text;
        [ProtoMember(5, IsRequired=false, Name="arrow", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("arrow", Order=5)]
        public PBTutorialArrow arrow;
        [ProtoMember(6, IsRequired=false, Name="chip_cell", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("chip_cell", Order=6)]
        public PBTutorialCell chip_cell;
        /// <summary>
        /// The initializer matches the DefaultValue of "", so a step_name that was omitted reads
        /// back as an empty string rather than null. If the two disagreed, a saved value and its
        /// reloaded value could differ.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="step_name", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("step_name")]
        public string step_name = string.Empty;
    }

    /// <summary>
    /// Pairs a text key with a position. The key can be an XML attribute, but pos is a nested type
    /// and XmlSerializer can only write that as an element.
    /// </summary>
    [Serializable, ProtoContract(Name="PBTutorialText"), XmlType(TypeName="PBTutorialText")]
    public class PBTutorialText
    {
        [ProtoMember(2, IsRequired=false, Name="pos", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("pos", Order=2)]
        public PBCellPos pos;
        [ProtoMember(1, IsRequired=false, Name="text_id", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("text_id")]
        public string text_id = string.Empty;
    }

    [Serializable, ProtoContract(Name="PBTutorialArrow"), XmlType(TypeName="PBTutorialArrow")]
    public class PBTutorialArrow
    {
        [ProtoMember(1, IsRequired=false, Name="pos", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("pos", Order=1)]
        public PBCellPos pos;
        /// <summary>
        /// The initializer and DefaultValue are both Side_None, so an arrow with no side set writes
        /// only its pos.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="angle", DataFormat=DataFormat.TwosComplement), DefaultValue(ESide.Side_None), XmlAttribute("angle")]
        public ESide angle = ESide.Side_None;
    }

    [Serializable, ProtoContract(Name="PBTutorialCell"), XmlType(TypeName="PBTutorialCell")]
    public class PBTutorialCell
    {
        [ProtoMember(1, IsRequired=false, Name="pos", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("pos", Order=1)]
        public PBCellPos pos;
        /// <summary>
        /// locked starts true and true is its DefaultValue, so protobuf-net writes tag 2 only when
        /// a cell is unlocked (false). Data lacking the tag reads back as locked. Changing this
        /// default would flip every cell that was saved without the tag.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="locked", DataFormat=DataFormat.Default), DefaultValue(true), XmlAttribute("locked")]
        public bool locked = true;
        /// <summary>
        /// Like angle on the arrow, hint_side is omitted while it stays Side_None.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="hint_side", DataFormat=DataFormat.TwosComplement), DefaultValue(ESide.Side_None), XmlAttribute("hint_side")]
        public ESide hint_side = ESide.Side_None;
    }

    [Serializable, ProtoContract(Name="PBLocalisedLanguage"), XmlType(TypeName="PBLocalisedLanguage")]
    public class PBLocalisedLanguage
    {
        /// <summary>
        /// This is a repeated member with no DefaultValue. Each entry is written as its own tag-2
        /// record, and an empty list writes nothing. The initializer gives both serializers an
        /// existing list to add entries to.
        /// </summary>
        [ProtoMember(2, Name="lanCon", DataFormat=DataFormat.Default), XmlElement("lanCon", Order=2)]
        public List<PBLanguageContent> lanCon = new List<PBLanguageContent>();
        /// <summary>
        /// type labels the whole record, while each PBLanguageContent pairs one lan_id with its
        /// content. Nothing here rejects two entries with the same lan_id, so any lookup built from
        /// lanCon decides which duplicate wins.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("type")]
        public string type = string.Empty;
    }

    [Serializable, ProtoContract(Name="PBLanguageContent"), XmlType(TypeName="PBLanguageContent")]
    public class PBLanguageContent
    {
        [ProtoMember(1, IsRequired=false, Name="lan_id", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("lan_id")]
        public string lan_id = string.Empty;
        [ProtoMember(2, IsRequired=false, Name="content", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("content")]
        public string content = string.Empty;
    }

    [Serializable, ProtoContract(Name="SCErrorMsg"), XmlType(TypeName="SCErrorMsg")]
    public class SCErrorMsg
    {
        /// <summary>
        /// ZigZag keeps small negative numbers short: -1 is written as the single byte 1, where a
        /// two's-complement varint of -1 takes ten bytes. Writer and reader must use the same
        /// format, so switching it breaks existing data.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="param1", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("param1")]
        public int param1;
        [ProtoMember(2, IsRequired=false, Name="param2", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("param2")]
        public int param2;
    }

    [Serializable, ProtoContract(Name="DeviceInfo"), XmlType(TypeName="DeviceInfo")]
    public class DeviceInfo
    {
        /// <summary>
        /// Required members have no DefaultValue, so protobuf-net writes them on every serialize
        /// whatever their value. Each property only forwards to the public backing field declared
        /// below, so setting the property or the field has the same effect.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="uniqID", DataFormat=DataFormat.Default), XmlAttribute("uniqID")]
        public string uniqID {get{return _uniqID;}set{_uniqID = value;}}
        [ProtoMember(2, IsRequired=true, Name="deviceName", DataFormat=DataFormat.Default), XmlAttribute("deviceName")]
        public string deviceName {get{return _deviceName;}set{_deviceName = value;}}
        [ProtoMember(3, IsRequired=true, Name="operatingSystem", DataFormat=DataFormat.Default), XmlAttribute("operatingSystem")]
        public string operatingSystem {get{return _operatingSystem;}set{_operatingSystem = value;}}
        [ProtoMember(4, IsRequired=true, Name="osType", DataFormat=DataFormat.Default), XmlAttribute("osType")]
        public string osType {get{return _osType;}set{_osType = value;}}
        public string _uniqID;
        public string _deviceName;
        public string _operatingSystem;
        public string _osType;
    }

    [Serializable, ProtoContract(Name="CSMsgRequest"), XmlType(TypeName="CSMsgRequest")]
    public class CSMsgRequest
    {
        /// <summary>
        /// accountId and msgid travel as plain varints. msg and verifyMsg are raw byte arrays, so
        /// their contents are encoded and decoded outside this class. A null array is not written.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="accountId", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlAttribute("accountId")]
        public int accountId;
        [ProtoMember(3, IsRequired=false, Name="msgid", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlAttribute("msgid")]
        public int msgid;
        [ProtoMember(4, IsRequired=false, Name="verifyMsg", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlAttribute("verifyMsg")]
        public byte[] verifyMsg;
        [ProtoMember(5, IsRequired=false, Name="msg", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlAttribute("msg")]
        public byte[] msg;
    }

    [Serializable, ProtoContract(Name="CSLoginCheckAccount"), XmlType(TypeName="CSLoginCheckAccount")]
    public class CSLoginCheckAccount
    {
        [ProtoMember(2, IsRequired=false, Name="accountName", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("accountName")]
        public string accountName = string.Empty;
        /// <summary>
        /// accountId is a string here, while CSMsgRequest holds an int accountId, so moving a value
        /// between the two needs an explicit conversion.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="accountId", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("accountId")]
        public string accountId = string.Empty;
        [ProtoMember(6, IsRequired=false, Name="sessionKey", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("sessionKey")]
        public string sessionKey = string.Empty;
        /// <summary>
        /// version, deviceInfo, channel and loginType are required, so they are written every time.
        /// deviceInfo nests a whole DeviceInfo record made of four more required strings.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="version", DataFormat=DataFormat.Default), XmlAttribute("version")]
        public string version {get{return _version;}set{_version = value;}}
        [ProtoMember(4, IsRequired=true, Name="deviceInfo", DataFormat=DataFormat.Default), XmlElement("deviceInfo", Order=4)]
        public DeviceInfo deviceInfo {get{return _deviceInfo;}set{_deviceInfo = value;}}
        [ProtoMember(5, IsRequired=true, Name="channel", DataFormat=DataFormat.Default), XmlAttribute("channel")]
        public string channel {get{return _channel;}set{_channel = value;}}
        [ProtoMember(7, IsRequired=true, Name="loginType", DataFormat=DataFormat.TwosComplement), XmlAttribute("loginType")]
        public int loginType {get{return _loginType;}set{_loginType = value;}}
        public string _version;
        public DeviceInfo _deviceInfo;
        public string _channel;
        public int _loginType;
    }

    [Serializable, ProtoContract(Name="SCMsgResponse"), XmlType(TypeName="SCMsgResponse")]
    public class SCMsgResponse
    {
        [ProtoMember(1, IsRequired=false, Name="error", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlAttribute("error")]
        public int error;
        /// <summary>
        /// verifyMsg here is an unsigned 64-bit number, unlike the byte array of the same name in
        /// CSMsgRequest. Code comparing the two must convert between the types.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="verifyMsg", DataFormat=DataFormat.TwosComplement), DefaultValue(0f), XmlAttribute("verifyMsg")]
        public ulong verifyMsg;
        [ProtoMember(3, IsRequired=false, Name="msg", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlAttribute("msg")]
        public byte[] msg;
    }

    [Serializable, ProtoContract(Name="SCPlayerData"), XmlType(TypeName="SCPlayerData")]
    public class SCPlayerData
    {
        /// <summary>
        /// playerData nests a full PBPlayerProfile and stays null when the sender leaves tag 1 out.
        /// serverTime is a ulong, so it cannot carry negative values.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="playerData", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("playerData", Order=1)]
        public PBPlayerProfile playerData;
        [ProtoMember(2, IsRequired=false, Name="serverTime", DataFormat=DataFormat.TwosComplement), DefaultValue(0f), XmlAttribute("serverTime")]
        public ulong serverTime;
        /// <summary>
        /// bNewPlayer and forceUseServer are written only when true; a missing tag reads back as
        /// false.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="bNewPlayer", DataFormat=DataFormat.Default), DefaultValue(false), XmlAttribute("bNewPlayer")]
        public bool bNewPlayer;
        [ProtoMember(5, IsRequired=false, Name="forceUseServer", DataFormat=DataFormat.Default), DefaultValue(false), XmlAttribute("forceUseServer")]
        public bool forceUseServer;
        [ProtoMember(6, IsRequired=false, Name="localVersion", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("localVersion")]
        public string localVersion = string.Empty;
        [ProtoMember(7, IsRequired=false, Name="userMd5Code", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("userMd5Code")]
        public string userMd5Code = string.Empty;
    }

    [Serializable, ProtoContract(Name="CSPlayerOperator"), XmlType(TypeName="CSPlayerOperator")]
    public class CSPlayerOperator
    {
        /// <summary>
        /// When type equals CLEARRECORD it is not written. param0 uses ZigZag, so a negative
        /// argument takes one or two bytes instead of ten.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(E_PLAYER_OPERATOR_TYPE.CLEARRECORD), XmlAttribute("type")]
        public E_PLAYER_OPERATOR_TYPE type;
        [ProtoMember(2, IsRequired=false, Name="param0", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("param0")]
        public int param0;
    }

    [Serializable, ProtoContract(Name="SCPlayerOperator"), XmlType(TypeName="SCPlayerOperator")]
    public class SCPlayerOperator
    {
        [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(E_PLAYER_OPERATOR_TYPE.CLEARRECORD), XmlAttribute("type")]
        public E_PLAYER_OPERATOR_TYPE type;
    }

    [Serializable, ProtoContract(Name="CSSavePlayerData"), XmlType(TypeName="CSSavePlayerData")]
    public class CSSavePlayerData
    {
        /// <summary>
        /// Carries the same PBPlayerProfile type as SCPlayerData, together with a version string, a
        /// bForce flag and an unsigned 64-bit localTime. Each of these is omitted while it holds
        /// its default.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="playerData", DataFormat=DataFormat.Default), DefaultValue((string) null), XmlElement("playerData", Order=1)]
        public PBPlayerProfile playerData;
        [ProtoMember(2, IsRequired=false, Name="version", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("version")]
        public string version = string.Empty;
        [ProtoMember(3, IsRequired=false, Name="bForce", DataFormat=DataFormat.Default), DefaultValue(false), XmlAttribute("bForce")]
        public bool bForce;
        [ProtoMember(4, IsRequired=false, Name="localTime", DataFormat=DataFormat.TwosComplement), DefaultValue(0f), XmlAttribute("localTime")]
        public ulong localTime;
    }

    [Serializable, ProtoContract(Name="SCSavePlayerData"), XmlType(TypeName="SCSavePlayerData")]
    public class SCSavePlayerData
    {
        /// <summary>
        /// type is left off the wire when it equals COMMON. saveVersion reads back as "" when tag 2
        /// is absent.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(E_USER_DENIAL_TYPE.COMMON), XmlAttribute("type")]
        public E_USER_DENIAL_TYPE type;
        [ProtoMember(2, IsRequired=false, Name="saveVersion", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("saveVersion")]
        public string saveVersion = string.Empty;
    }

    [Serializable, ProtoContract(Name="CSGetServerDataVersion"), XmlType(TypeName="CSGetServerDataVersion")]
    public class CSGetServerDataVersion
    {
        /// <summary>
        /// Here version is required and is always written, even when empty.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="version", DataFormat=DataFormat.Default), XmlAttribute("version")]
        public string version {get{return _version;}set{_version = value;}}
        public string _version;
    }

    [Serializable, ProtoContract(Name="SCGetServerDataVersion"), XmlType(TypeName="SCGetServerDataVersion")]
    public class SCGetServerDataVersion
    {
        /// <summary>
        /// In this record version is optional with an empty default, so a version of "" and a
        /// missing tag 1 read back the same.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="version", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("version")]
        public string version = string.Empty;
    }

    [Serializable, ProtoContract(Name="CSSignOperator"), XmlType(TypeName="CSSignOperator")]
    public class CSSignOperator
    {
        [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(E_SIGN_TYPE.SIGN), XmlAttribute("type")]
        public E_SIGN_TYPE type;
    }

    [Serializable, ProtoContract(Name="SCSignData"), XmlType(TypeName="SCSignData")]
    public class SCSignData
    {
        /// <summary>
        /// signCount uses ZigZag like the other signed counters. lastSignTime is a uint, which
        /// limits it to the range 0 to 4294967295.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="signCount", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("signCount")]
        public int signCount;
        [ProtoMember(2, IsRequired=false, Name="lastSignTime", DataFormat=DataFormat.TwosComplement), DefaultValue(0L), XmlAttribute("lastSignTime")]
        public uint lastSignTime;
    }

    [Serializable, ProtoContract(Name="CSAutographOperator"), XmlType(TypeName="CSAutographOperator")]
    public class CSAutographOperator
    {
        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlAttribute("id")]
        public int id;
        [ProtoMember(2, IsRequired=false, Name="content", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("content")]
        public string content = string.Empty;
    }

    [Serializable, ProtoContract(Name="CSNoticeRewardOperator"), XmlType(TypeName="CSNoticeRewardOperator")]
    public class CSNoticeRewardOperator
    {
        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("id")]
        public string id = string.Empty;
    }

    [Serializable, ProtoContract(Name="CSRechargeOperator"), XmlType(TypeName="CSRechargeOperator")]
    public class CSRechargeOperator
    {
        /// <summary>
        /// plat has tag 1 and is written first, followed by rmb (2), type (3), id (4) and tid (5).
        /// rmb is a double, so fractional amounts are held as binary floating point, not as exact
        /// decimals.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="rmb", DataFormat=DataFormat.TwosComplement), DefaultValue(0.0), XmlAttribute("rmb")]
        public double rmb;
        [ProtoMember(3, IsRequired=false, Name="type", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("type")]
        public int type;
        [ProtoMember(4, IsRequired=false, Name="id", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("id")]
        public int id;
        [ProtoMember(1, IsRequired=false, Name="plat", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("plat")]
        public string plat = string.Empty;
        [ProtoMember(5, IsRequired=false, Name="tid", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("tid")]
        public string tid = string.Empty;
    }

    [Serializable, ProtoContract(Name="SCRechargeData"), XmlType(TypeName="SCRechargeData")]
    public class SCRechargeData
    {
        /// <summary>
        /// silver is unsigned and omitted when 0. orderId is tag 1 and reads back as "" when
        /// absent.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="silver", DataFormat=DataFormat.TwosComplement), DefaultValue(0L), XmlAttribute("silver")]
        public uint silver;
        [ProtoMember(1, IsRequired=false, Name="orderId", DataFormat=DataFormat.Default), DefaultValue(""), XmlAttribute("orderId")]
        public string orderId = string.Empty;
    }

    [Serializable, ProtoContract(Name="CSBuyItemOperator"), XmlType(TypeName="CSBuyItemOperator")]
    public class CSBuyItemOperator
    {
        /// <summary>
        /// All three counts are uint varints. Each is skipped when it is 0, so a buy that sets only
        /// one of them sends just that tag.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(0L), XmlAttribute("type")]
        public uint type;
        [ProtoMember(2, IsRequired=false, Name="energy", DataFormat=DataFormat.TwosComplement), DefaultValue(0L), XmlAttribute("energy")]
        public uint energy;
        [ProtoMember(3, IsRequired=false, Name="coin", DataFormat=DataFormat.TwosComplement), DefaultValue(0L), XmlAttribute("coin")]
        public uint coin;
    }

    [Serializable, ProtoContract(Name="CSClearAllData"), XmlType(TypeName="CSClearAllData")]
    public class CSClearAllData
    {
        /// <summary>
        /// isClearAll is an int rather than a bool, so any nonzero value is carried as it is; 0 is
        /// not written.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="isClearAll", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("isClearAll")]
        public int isClearAll;
    }

    [Serializable, ProtoContract(Name="SCGameState"), XmlType(TypeName="SCGameState")]
    public class SCGameState
    {
        /// <summary>
        /// status is required and is written on every serialize through the public _status field
        /// below. param1 and param2 are optional ZigZag ints that are omitted when 0.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="status", DataFormat=DataFormat.TwosComplement), XmlAttribute("status")]
        public E_GAME_STATE status {get{return _status;}set{_status = value;}}
        [ProtoMember(2, IsRequired=false, Name="param1", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("param1")]
        public int param1;
        [ProtoMember(3, IsRequired=false, Name="param2", DataFormat=DataFormat.ZigZag), DefaultValue(0), XmlAttribute("param2")]
        public int param2;
        public E_GAME_STATE _status;
    }
}
