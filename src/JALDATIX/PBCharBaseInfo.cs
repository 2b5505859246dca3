/*
 * Summary of one character as a protobuf-net message: char_id, level, name, gender and head_icon
 * as scalars, plus nested feature (PBCharFeature) and balance (PBUserBalance) messages. Tags run
 * 1, 2, 3, 4, 6, 8, 9, leaving 5 and 7 unused here, and the tag, not the order of the properties
 * in the class, identifies each field on the wire. Every property is optional and is skipped on
 * write when it equals its DefaultValue, so 0, "", GT_None and null are not sent.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBCharBaseInfo")]
    public class PBCharBaseInfo : IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        private uint _char_id;
        private int _level;
        /// <summary>
        /// Starts as string.Empty, matching DefaultValue(""), so a message read without tag 3
        /// yields an empty name rather than null.
        /// </summary>
        private string _name = string.Empty;
        private EGenderType _gender;
        private string _head_icon = string.Empty;
        private PBCharFeature _feature;
        private PBUserBalance _balance;
        /// <summary>
        /// Hook for protobuf-net's unknown-field storage; extensionObject is allocated only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="char_id", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
        public uint char_id
        {
            get
            {
                return this._char_id;
            }
            set
            {
                this._char_id = value;
            }
        }

        [DefaultValue(EGenderType.GT_None), ProtoMember(4, IsRequired=false, Name="gender", DataFormat=DataFormat.TwosComplement)]
        public EGenderType gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                this._gender = value;
            }
        }

        [ProtoMember(8, IsRequired=false, Name="feature", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBCharFeature feature
        {
            get
            {
                return this._feature;
            }
            set
            {
                this._feature = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(9, IsRequired=false, Name="balance", DataFormat=DataFormat.Default)]
        public PBUserBalance balance
        {
            get
            {
                return this._balance;
            }
            set
            {
                this._balance = value;
            }
        }

        [DefaultValue(""), ProtoMember(6, IsRequired=false, Name="head_icon", DataFormat=DataFormat.Default)]
        public string head_icon
        {
            get
            {
                return this._head_icon;
            }
            set
            {
                this._head_icon = value;
            }
        }

        /// <summary>
        /// Signed int written as a plain varint, not zigzag: a level of -1 takes ten bytes, while 0
        /// is omitted entirely.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="level", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int level
        {
            get
            {
                return this._level;
            }
            set
            {
                this._level = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
    }
}
