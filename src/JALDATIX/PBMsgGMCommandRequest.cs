/*
 * Protobuf-net request whose only field is a string, command, at tag 1 as length-prefixed UTF-8.
 * It starts as string.Empty, matching DefaultValue(""), so an empty command is not written and a
 * missing one reads back as empty.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name="PBMsgGMCommandRequest"), Serializable]
    public class PBMsgGMCommandRequest : IExtensible
    {
        private string _command = string.Empty;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(""), ProtoMember(1, IsRequired=false, Name="command", DataFormat=DataFormat.Default)]
        public string command
        {
            get
            {
                return this._command;
            }
            set
            {
                this._command = value;
            }
        }
    }
}
