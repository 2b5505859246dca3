/*
 * Pet record as a protobuf-net message: pet_id (tag 1), skin_id (tag 2), name (tag 3) and item_id
 * (tag 4); PBCharAccessory carries it as pet. The uints are varints and the name is a
 * length-prefixed UTF-8 string, and each is omitted when it equals its default of 0 or empty.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBPet")]
    public class PBPet : IExtensible
    {
        /// <summary>
        /// pet_id shares tag 1 and varint encoding with PBEntityPetRequest.pet_id.
        /// </summary>
        private uint _pet_id;
        private uint _skin_id;
        /// <summary>
        /// Initialised to string.Empty so a pet read without tag 3 has an empty name, not null,
        /// matching DefaultValue("").
        /// </summary>
        private string _name = string.Empty;
        private uint _item_id;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Unknown-field store, made on demand.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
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

        [ProtoMember(1, IsRequired=false, Name="pet_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint pet_id
        {
            get
            {
                return this._pet_id;
            }
            set
            {
                this._pet_id = value;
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

        [ProtoMember(2, IsRequired=false, Name="skin_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint skin_id
        {
            get
            {
                return this._skin_id;
            }
            set
            {
                this._skin_id = value;
            }
        }
    }
}
