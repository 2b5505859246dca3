/*
 * Appearance bundle as a protobuf-net message: nested hair (PBHair, tag 1), face (PBFace, tag 2)
 * and fashions (PBFashion, tag 3), plus a uint pad (tag 4). PBCharBaseInfo and PBEntityInfo both
 * carry it under tag 8. Each nested part is optional and is null when absent.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBCharFeature")]
    public class PBCharFeature : IExtensible
    {
        private PBHair _hair;
        private PBFace _face;
        /// <summary>
        /// Holds a single PBFashion message rather than a list.
        /// </summary>
        private PBFashion _fashions;
        private uint _pad;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Unknown-field storage for protobuf-net, allocated lazily when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="hair", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBHair hair
        {
            get
            {
                return this._hair;
            }
            set
            {
                this._hair = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(2, IsRequired=false, Name="face", DataFormat=DataFormat.Default)]
        public PBFace face
        {
            get
            {
                return this._face;
            }
            set
            {
                this._face = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="fashions", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBFashion fashions
        {
            get
            {
                return this._fashions;
            }
            set
            {
                this._fashions = value;
            }
        }

        /// <summary>
        /// pad is a varint; 0 equals its DefaultValue and is omitted.
        /// </summary>
        [DefaultValue((long) 0L), ProtoMember(4, IsRequired=false, Name="pad", DataFormat=DataFormat.TwosComplement)]
        public uint pad
        {
            get
            {
                return this._pad;
            }
            set
            {
                this._pad = value;
            }
        }
    }
}
