/*
 * Groups editor profile data for protobuf-net and XmlSerializer: a PBUserAccount and two
 * PBLevelListDetail members, recent_levels and my_levels.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"PBEditorProfile")]
    [global::System.Serializable, global::System.Xml.Serialization.XmlType(TypeName = @"PBEditorProfile")]
    public class PBEditorProfile
    {
        public PBEditorProfile() { }

        /// <summary>
        /// The three members use field numbers 1, 3 and 4, with matching XML Order values. Each has
        /// no initializer and a null DefaultValue, so it stays null until it is set or decoded, and
        /// a null member is left out of the output.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"account", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("account", Order = 1)]
        public PBUserAccount account;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"recent_levels", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("recent_levels", Order = 3)]
        public PBLevelListDetail recent_levels;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"my_levels", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Xml.Serialization.XmlElement("my_levels", Order = 4)]
        public PBLevelListDetail my_levels;
    }
}
