/*
 * Protobuf-net movement request: pos (PBPosition, tag 1), angle (tag 2), speed (tag 3) and state
 * (tag 7), with tags 4 to 6 unused. It carries the same kinds of data as the position, angle,
 * speed and state of PBEntityInfo, but under different tags, so bytes of one cannot be read as the
 * other.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name="PBEntityMovingRequest"), Serializable]
    public class PBEntityMovingRequest : IExtensible
    {
        /// <summary>
        /// Null when absent; if tag 1 is missing on read, protobuf-net leaves it null.
        /// </summary>
        private PBPosition _pos;
        /// <summary>
        /// angle and speed are four-byte fixed floats; 0f matches DefaultValue and is omitted, so a
        /// request with both at 0 sends neither.
        /// </summary>
        private float _angle;
        private float _speed;
        private EBehaviorState _state;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(2, IsRequired=false, Name="angle", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f)]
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

        [DefaultValue((string) null), ProtoMember(1, IsRequired=false, Name="pos", DataFormat=DataFormat.Default)]
        public PBPosition pos
        {
            get
            {
                return this._pos;
            }
            set
            {
                this._pos = value;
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

        [ProtoMember(3, IsRequired=false, Name="speed", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f)]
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
