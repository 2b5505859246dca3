/*
 * Wings record as a protobuf-net message with optional varint uints wings_id (tag 1) and item_id
 * (tag 2); PBCharAccessory carries it as wings. It has the same two-field shape as PBMounts, so an
 * id of 0 is likewise omitted on write.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name="PBWings"), Serializable]
    public class PBWings : IExtensible
    {
        /// <summary>
        /// Same tag and encoding as PBEntityWingsRequest.wings_id; 200 encodes as two bytes, 100 as
        /// one.
        /// </summary>
        private uint _wings_id;
        private uint _item_id;
        private ProtoBuf.IExtension extensionObject;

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
