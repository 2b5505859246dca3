/*
 * Face appearance as a protobuf-net message: face_id (tag 1), a repeated RGB_color list (tag 2),
 * item_id (tag 3) and default_id (tag 4). PBCharFeature carries it as face. Its tags mirror PBHair
 * exactly, while PBFashion moves RGB_color, item_id and default_id up by one to make room for
 * dressed.
 */
namespace JALDATIX
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBFace")]
    public class PBFace : IExtensible
    {
        private uint _face_id;
        /// <summary>
        /// Readonly and exposed only through a getter, so protobuf-net fills this instance on read
        /// and appends to any items already present; callers change its contents, never the
        /// reference.
        /// </summary>
        private readonly List<int> _RGB_color = new List<int>();
        private uint _item_id;
        private uint _default_id;
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue((long) 0L), ProtoMember(4, IsRequired=false, Name="default_id", DataFormat=DataFormat.TwosComplement)]
        public uint default_id
        {
            get
            {
                return this._default_id;
            }
            set
            {
                this._default_id = value;
            }
        }

        [ProtoMember(1, IsRequired=false, Name="face_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint face_id
        {
            get
            {
                return this._face_id;
            }
            set
            {
                this._face_id = value;
            }
        }

        [DefaultValue((long) 0L), ProtoMember(3, IsRequired=false, Name="item_id", DataFormat=DataFormat.TwosComplement)]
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

        /// <summary>
        /// No DefaultValue or IsRequired: each element is written as its own tag-2 varint, since
        /// IsPacked is not set, and an empty list writes nothing.
        /// </summary>
        [ProtoMember(2, Name="RGB_color", DataFormat=DataFormat.TwosComplement)]
        public List<int> RGB_color
        {
            get
            {
                return this._RGB_color;
            }
        }
    }
}
