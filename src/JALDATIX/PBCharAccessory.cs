/*
 * Protocol-buffer message, mapped by protobuf-net, that groups three optional nested messages:
 * wings (tag 1), pet (tag 2) and mounts (tag 3). A null property means the field is absent: it is
 * left out when writing and stays null after reading a message that lacks it.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBCharAccessory")]
    public class PBCharAccessory : IExtensible
    {
        private PBWings _wings;
        private PBPet _pet;
        private PBMounts _mounts;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Lets protobuf-net keep fields with unknown tags in extensionObject, which is created on
        /// first use only when createIfMissing is true, so those fields survive a read-then-write
        /// round trip.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue((string) null), ProtoMember(1, IsRequired=false, Name="wings", DataFormat=DataFormat.Default)]
        public PBWings wings
        {
            get
            {
                return this._wings;
            }
            set
            {
                this._wings = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(2, IsRequired=false, Name="pet", DataFormat=DataFormat.Default)]
        public PBPet pet
        {
            get
            {
                return this._pet;
            }
            set
            {
                this._pet = value;
            }
        }

        [DefaultValue((string) null), ProtoMember(3, IsRequired=false, Name="mounts", DataFormat=DataFormat.Default)]
        public PBMounts mounts
        {
            get
            {
                return this._mounts;
            }
            set
            {
                this._mounts = value;
            }
        }
    }
}
