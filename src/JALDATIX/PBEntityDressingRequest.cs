/*
 * Protobuf-net request wrapping one PBFashion under tag 1, the same message type PBCharFeature
 * carries as fashions. When fashion is null nothing is written for it, and the receiver then sees
 * fashion as null.
 */
namespace JALDATIX
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name="PBEntityDressingRequest"), Serializable]
    public class PBEntityDressingRequest : IExtensible
    {
        private PBFashion _fashion;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="fashion", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBFashion fashion
        {
            get
            {
                return this._fashion;
            }
            set
            {
                this._fashion = value;
            }
        }
    }
}
