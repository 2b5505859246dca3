/*
 * Defines protobuf-net messages and enums, each also marked for XML serialization. PBHttpMessage
 * wraps a request or response whose serialized bytes sit in body, next to msg_id, session_id,
 * user_id and ret_code. The PBM3 request/response pairs carry a level list, a created level's
 * summary, and a save with its parent folder. The ProtoMember and ProtoEnum numbers are the wire
 * identity: renaming a field is harmless, but changing its number or DataFormat breaks exchange
 * with the other side.
 */
#pragma warning disable 1591, 0612

using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    //Envelope of an HTTP message: body is the serialized request or response, ret_code 0 is success.
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBHttpMessage")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBHttpMessage")]
    public class PBHttpMessage
    {
        /// <summary>
        /// protobuf-net and XmlSerializer both need a parameterless constructor to create instances
        /// while reading.
        /// </summary>
        public PBHttpMessage() {}
        
        /// <summary>
        /// TwosComplement writes an int as a plain varint, so a negative msg_id takes ten bytes on
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"msg_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("msg_id")]
        public int msg_id;
        
        /// <summary>
        /// With DefaultValue(0) and not required, a field holding 0 is left out of the stream and
        /// reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"session_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("session_id")]
        public int session_id;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("user_id")]
        public int user_id;
        
        /// <summary>
        /// By that default rule a success reply carries no ret_code field at all, and a missing
        /// field reads as success.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ret_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [global::System.Xml.Serialization.XmlAttribute("ret_code")]
        public int ret_code;
        
        /// <summary>
        /// Written as length-prefixed bytes; the envelope does not record which message type they
        /// hold, so the reader must know it from elsewhere.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"body", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlAttribute("body")]
        public byte[] body;
        
    }
    
    /// <summary>
    /// Has no fields, so it serializes to zero bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBMessageEmpty")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBMessageEmpty")]
    public class PBMessageEmpty
    {
        public PBMessageEmpty() {}
        
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBM3LevelListRequest")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBM3LevelListRequest")]
    public class PBM3LevelListRequest
    {
        public PBM3LevelListRequest() {}
        
        /// <summary>
        /// False is the default and is omitted, so a request with false serializes to an empty
        /// message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isCompleted", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        [global::System.Xml.Serialization.XmlAttribute("isCompleted")]
        public bool isCompleted;
        
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBM3LevelListResponse")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBM3LevelListResponse")]
    public class PBM3LevelListResponse
    {
        public PBM3LevelListResponse() {}
        
        /// <summary>
        /// Nested messages are XML elements with an Order, while scalars are attributes; a null
        /// list_tree is not written and reads back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"list_tree", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("list_tree", Order = 1)]
        public PBLevelListDetail list_tree;
        
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBM3LevelIdCreateRequest")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBM3LevelIdCreateRequest")]
    public class PBM3LevelIdCreateRequest
    {
        /// <summary>
        /// Carries no fields, so like PBMessageEmpty it serializes to zero bytes.
        /// </summary>
        public PBM3LevelIdCreateRequest() {}
        
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBM3LevelIdCreateResponse")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBM3LevelIdCreateResponse")]
    public class PBM3LevelIdCreateResponse
    {
        public PBM3LevelIdCreateResponse() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("level_info", Order = 1)]
        public PBLevelSummary level_info;
        
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBM3LevelSaveRequest")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBM3LevelSaveRequest")]
    public class PBM3LevelSaveRequest
    {
        public PBM3LevelSaveRequest() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("level_data", Order = 1)]
        public PBLevelSetting level_data;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("level_info", Order = 2)]
        public PBLevelSummary level_info;
        
        /// <summary>
        /// A null parent_id is left out of the stream and reads back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"parent_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlAttribute("parent_id")]
        public string parent_id;
        
    }
    
    //old_parent_id: folder the level was in before, when it moved.
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBM3LevelSaveResponse")]
    [global::System.Xml.Serialization.XmlType(TypeName = "PBM3LevelSaveResponse")]
    public class PBM3LevelSaveResponse
    {
        public PBM3LevelSaveResponse() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlAttribute("level_id")]
        public string level_id;
        
        /// <summary>
        /// Null when nothing moved, in which case it is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"old_parent_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlAttribute("old_parent_id")]
        public string old_parent_id;
        
    }
    
    /// <summary>
    /// Client request ids of the login/save server (CSMsgRequest.msgid); the numbers are those of EMessageType.
    /// </summary>
    [ProtoContract(Name = "EMsgCID")]
    [XmlType(TypeName = "EMsgCID")]
    public enum EMsgCID
    {
        /// <summary>
        /// Value sets the number written on the wire and equals the member's own value, so casting
        /// EMsgCID to int gives the id the server reads.
        /// </summary>
        [ProtoEnum(Name = "CS_LOGIN_CHECK_ACCOUNT", Value = 1)]
        [XmlEnum("CS_LOGIN_CHECK_ACCOUNT")]
        CS_LOGIN_CHECK_ACCOUNT = 1,
        /// <summary>
        /// Ids need not be contiguous; 1004 follows 1 with nothing between.
        /// </summary>
        [ProtoEnum(Name = "CS_SAVE_PLAYER_DATA", Value = 1004)]
        [XmlEnum("CS_SAVE_PLAYER_DATA")]
        CS_SAVE_PLAYER_DATA = 1004
    }

    /// <summary>
    /// Server result codes (SCMsgResponse.error); OK is 0, any other value is a failure.
    /// </summary>
    [ProtoContract(Name = "EMsgSID")]
    [XmlType(TypeName = "EMsgSID")]
    public enum EMsgSID
    {
        /// <summary>
        /// OK is also the enum's zero, so an unset EMsgSID reads as success.
        /// </summary>
        [ProtoEnum(Name = "OK", Value = 0)]
        [XmlEnum("OK")]
        OK = 0
    }

    /// <summary>
    /// CSLoginCheckAccount.loginType.
    /// </summary>
    [ProtoContract(Name = "eLoginType")]
    [XmlType(TypeName = "eLoginType")]
    public enum eLoginType
    {
        /// <summary>
        /// DEVICE_TOKEN is the zero value, so an unset loginType means this login type.
        /// </summary>
        [ProtoEnum(Name = "DEVICE_TOKEN", Value = 0)]
        [XmlEnum("DEVICE_TOKEN")]
        DEVICE_TOKEN = 0
    }
}
