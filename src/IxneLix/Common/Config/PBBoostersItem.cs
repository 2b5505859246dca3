/*
 * Defines one booster item with a uint id, an EBoostersType, an int chip_id and an icon string,
 * written the same way for protobuf-net and XmlSerializer.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"PBBoostersItem")]
    [global::System.Serializable, global::System.Xml.Serialization.XmlType(TypeName = @"PBBoostersItem")]
    public class PBBoostersItem
    {
        public PBBoostersItem() { }

        /// <summary>
        /// Each member here is optional and has a DefaultValue equal to its initializer. Both
        /// serializers can therefore leave out a member that still holds that value, and reading it
        /// back restores the value from the initializer.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::System.Xml.Serialization.XmlAttribute("id")]
        public uint id = default(uint);

        /// <summary>
        /// An absent type reads back as EBoostersType.None.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EBoostersType.None)]
        [global::System.Xml.Serialization.XmlAttribute("type")]
        public EBoostersType type = EBoostersType.None;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"chip_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::System.Xml.Serialization.XmlAttribute("chip_id")]
        public int chip_id = default(int);

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.Xml.Serialization.XmlAttribute("icon")]
        public string icon = "";
    }

}
