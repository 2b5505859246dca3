/*
 * Protobuf-net request with one uint, mounts_id, at tag 1 as a varint, matching PBMounts.mounts_id
 * in name, tag and encoding. A zero id equals the default and is not written, so such a request
 * holds no known fields on the wire.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBEntityMountsRequest")]
    public class PBEntityMountsRequest : IExtensible
    {
        private uint _mounts_id;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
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
