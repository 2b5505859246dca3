/*
 * Fuller character record as a protobuf-net message: the scalar fields of PBCharBaseInfo plus
 * balance, an entity (PBEntityInfo) snapshot, club_id, club_name, room_id and pad. Tags 1–4 and
 * 7–13 are used and 5 and 6 are not. Several fields share names but not tags with PBCharBaseInfo
 * (level is 3 here and 2 there, gender 8 versus 4, balance 12 versus 9), so bytes of one type
 * would not line up if read as the other. Optional fields equal to their DefaultValue are omitted
 * on write.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name="PBCharDetailInfo"), Serializable]
    public class PBCharDetailInfo : IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        private uint _char_id;
        /// <summary>
        /// Nested PBEntityInfo under tag 2; it is null when the sender left it out, so check it
        /// before reading entity.position or entity.feature.
        /// </summary>
        private PBEntityInfo _entity;
        private int _level;
        /// <summary>
        /// name, head_icon and club_name start as string.Empty to agree with their
        /// DefaultValue(""); an absent field therefore reads back as empty rather than null.
        /// </summary>
        private string _name = string.Empty;
        private string _head_icon = string.Empty;
        private EGenderType _gender;
        /// <summary>
        /// Unsigned id sent as a varint; 0 matches DefaultValue and is not written, so a zero
        /// club_id and a missing one read back the same.
        /// </summary>
        private uint _club_id;
        private string _club_name = string.Empty;
        /// <summary>
        /// Same encoding and zero rule as club_id, under tag 11.
        /// </summary>
        private uint _room_id;
        private PBUserBalance _balance;
        private uint _pad;
        /// <summary>
        /// Returns the unknown-field store protobuf-net uses, creating it only on request; fields
        /// with tags this class does not declare, such as 5 or 6, end up here.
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

        [ProtoMember(2, IsRequired=false, Name="entity", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBEntityInfo entity
        {
            get
            {
                return this._entity;
            }
            set
            {
                this._entity = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="level", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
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

        [ProtoMember(8, IsRequired=false, Name="gender", DataFormat=DataFormat.TwosComplement), DefaultValue(EGenderType.GT_None)]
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

        [DefaultValue((long) 0L), ProtoMember(9, IsRequired=false, Name="club_id", DataFormat=DataFormat.TwosComplement)]
        public uint club_id
        {
            get
            {
                return this._club_id;
            }
            set
            {
                this._club_id = value;
            }
        }

        [DefaultValue(""), ProtoMember(10, IsRequired=false, Name="club_name", DataFormat=DataFormat.Default)]
        public string club_name
        {
            get
            {
                return this._club_name;
            }
            set
            {
                this._club_name = value;
            }
        }

        [DefaultValue((long) 0L), ProtoMember(11, IsRequired=false, Name="room_id", DataFormat=DataFormat.TwosComplement)]
        public uint room_id
        {
            get
            {
                return this._room_id;
            }
            set
            {
                this._room_id = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(12, IsRequired=false, Name="balance", DataFormat=DataFormat.Default)]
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

        [DefaultValue(""), ProtoMember(7, IsRequired=false, Name="head_icon", DataFormat=DataFormat.Default)]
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
        /// Tag 13 varint; like the other uint fields here, 0 is skipped on write.
        /// </summary>
        [ProtoMember(13, IsRequired=false, Name="pad", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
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

        [DefaultValue(""), ProtoMember(4, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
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
