/*
 * Mount record as a protobuf-net message with two optional varint uints, mounts_id (tag 1) and
 * item_id (tag 2); PBCharAccessory carries it as mounts. Properties are declared in reverse tag
 * order, which has no effect on the encoding. A value of 0 is not written.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBMounts")]
    public class PBMounts : IExtensible
    {
        private uint _mounts_id;
        private uint _item_id;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Unknown tags go to extensionObject, which is created only on demand.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue((long) 0L), ProtoMember(2, IsRequired=false, Name="item_id", DataFormat=DataFormat.TwosComplement)]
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

        [ProtoMember(1, IsRequired=false, Name="mounts_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint mounts_id
        {
            get
            {
                return this._mounts_id;
            }
            set
            {
                this._mounts_id = value;
            }
        }
    }
}
