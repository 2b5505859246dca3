/*
 * Protobuf-net request holding a single uint pet_id at tag 1, varint encoded, with the same name,
 * tag and encoding as PBPet.pet_id. Zero equals the default, so it is left out on write and a
 * missing field reads back as 0.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBEntityPetRequest")]
    public class PBEntityPetRequest : IExtensible
    {
        private uint _pet_id;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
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
    }
}
