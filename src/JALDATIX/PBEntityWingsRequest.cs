/*
 * Protobuf-net request with one uint, wings_id, at tag 1 as a varint, the same tag and encoding as
 * PBWings.wings_id. An id of 0 is the declared default: it is skipped when writing, and a message
 * without tag 1 reads as 0.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name="PBEntityWingsRequest"), Serializable]
    public class PBEntityWingsRequest : IExtensible
    {
        private uint _wings_id;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="wings_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint wings_id
        {
            get
            {
                return this._wings_id;
            }
            set
            {
                this._wings_id = value;
            }
        }
    }
}
