/*
 * State of one entity as a protobuf-net message: identity (entity_id, entity_type, sheet_id),
 * placement and motion (position, angle, speed, state), looks (feature, accessory) and pad, under
 * tags 1 to 10 with none skipped. PBCharDetailInfo nests it as entity. Properties are declared out
 * of tag order, and the tag attribute alone fixes each field's identity on the wire. Values equal
 * to their DefaultValue (0, 0f, ET_None, State_None, null) are not written.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBEntityInfo")]
    public class PBEntityInfo : IExtensible
    {
        private uint _entity_id;
        private EEntityType _entity_type;
        private uint _sheet_id;
        private PBPosition _position;
        /// <summary>
        /// angle and speed are floats written FixedSize, so each takes four bytes after its tag
        /// whatever its value, except 0f, which equals the default and is skipped.
        /// </summary>
        private float _angle;
        private float _speed;
        /// <summary>
        /// Varint enum at tag 7, the same tag state uses in PBEntityMovingRequest, while angle (5
        /// here, 2 there) and speed (6 here, 3 there) differ, so the two messages do not share a
        /// layout.
        /// </summary>
        private EBehaviorState _state;
        /// <summary>
        /// feature and accessory are nested messages; null means absent, so an entity without them
        /// sends neither tag 8 nor tag 9.
        /// </summary>
        private PBCharFeature _feature;
        private PBCharAccessory _accessory;
        private uint _pad;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Returns protobuf-net's store for fields with tags outside 1–10, creating it only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(5, IsRequired=false, Name="angle", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f)]
        public float angle
        {
            get
            {
                return this._angle;
            }
            set
            {
                this._angle = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(9, IsRequired=false, Name="accessory", DataFormat=DataFormat.Default)]
        public PBCharAccessory accessory
        {
            get
            {
                return this._accessory;
            }
            set
            {
                this._accessory = value;
            }
        }

        [ProtoMember(1, IsRequired=false, Name="entity_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint entity_id
        {
            get
            {
                return this._entity_id;
            }
            set
            {
                this._entity_id = value;
            }
        }

        [ProtoMember(2, IsRequired=false, Name="entity_type", DataFormat=DataFormat.TwosComplement), DefaultValue(EEntityType.ET_None)]
        public EEntityType entity_type
        {
            get
            {
                return this._entity_type;
            }
            set
            {
                this._entity_type = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(8, IsRequired=false, Name="feature", DataFormat=DataFormat.Default)]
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

        [DefaultValue((long) 0L), ProtoMember(10, IsRequired=false, Name="pad", DataFormat=DataFormat.TwosComplement)]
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

        /// <summary>
        /// Nested PBPosition at tag 4; a null reference is omitted, so readers must check it before
        /// use.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="position", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBPosition position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }

        [DefaultValue(EBehaviorState.State_None), ProtoMember(7, IsRequired=false, Name="state", DataFormat=DataFormat.TwosComplement)]
        public EBehaviorState state
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }

        /// <summary>
        /// Unsigned varint: ids up to 127 take one byte, 128 takes two, and 0 is omitted.
        /// </summary>
        [DefaultValue((long) 0L), ProtoMember(3, IsRequired=false, Name="sheet_id", DataFormat=DataFormat.TwosComplement)]
        public uint sheet_id
        {
            get
            {
                return this._sheet_id;
            }
            set
            {
                this._sheet_id = value;
            }
        }

        [ProtoMember(6, IsRequired=false, Name="speed", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f)]
        public float speed
        {
            get
            {
                return this._speed;
            }
            set
            {
                this._speed = value;
            }
        }
    }
}
