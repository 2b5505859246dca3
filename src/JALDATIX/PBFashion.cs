/*
 * One clothing piece as a protobuf-net message: fashion_id (tag 1), a dressed flag (tag 2), a
 * repeated RGB_color list (tag 3), item_id (tag 4) and default_id (tag 5). It appears as
 * PBCharFeature.fashions and as PBEntityDressingRequest.fashion, so both use this one layout.
 */
namespace JALDATIX
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBFashion")]
    public class PBFashion : IExtensible
    {
        private uint _fashion_id;
        /// <summary>
        /// A bool is sent as a one-byte varint; false equals DefaultValue(false) and is omitted, so
        /// only dressed = true appears on the wire.
        /// </summary>
        private bool _dressed;
        /// <summary>
        /// Readonly list with getter-only access: protobuf-net appends decoded elements to it, so
        /// reusing an instance for a second read keeps the earlier items too.
        /// </summary>
        private readonly List<int> _RGB_color = new List<int>();
        private uint _item_id;
        private uint _default_id;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(2, IsRequired=false, Name="dressed", DataFormat=DataFormat.Default), DefaultValue(false)]
        public bool dressed
        {
            get
            {
                return this._dressed;
            }
            set
            {
                this._dressed = value;
            }
        }

        [ProtoMember(1, IsRequired=false, Name="fashion_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint fashion_id
        {
            get
            {
                return this._fashion_id;
            }
            set
            {
                this._fashion_id = value;
            }
        }

        [ProtoMember(5, IsRequired=false, Name="default_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint default_id
        {
            get
            {
                return this._default_id;
            }
            set
            {
                this._default_id = value;
            }
        }

        [DefaultValue((long) 0L), ProtoMember(4, IsRequired=false, Name="item_id", DataFormat=DataFormat.TwosComplement)]
        public uint item_id
        {
            get
            {
                return this._item_id;
            }
            set
            {
                this._item_id = value;
            }
        }

        /// <summary>
        /// Unpacked repeated int: three colors give three separate tag-3 entries, and a negative
        /// value costs ten bytes as a plain varint.
        /// </summary>
        [ProtoMember(3, Name="RGB_color", DataFormat=DataFormat.TwosComplement)]
        public List<int> RGB_color
        {
            get
            {
                return this._RGB_color;
            }
        }
    }
}
