/*
 * Protobuf-net request message with a single optional field, action (tag 1), an EBehaviorState
 * sent as its varint value. Because State_None is the declared default, a request carrying
 * State_None is written with no fields at all and reads back as State_None.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBEntityActionRequest")]
    public class PBEntityActionRequest : IExtensible
    {
        private EBehaviorState _action;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(EBehaviorState.State_None), ProtoMember(1, IsRequired=false, Name="action", DataFormat=DataFormat.TwosComplement)]
        public EBehaviorState action
        {
            get
            {
                return this._action;
            }
            set
            {
                this._action = value;
            }
        }
    }
}
