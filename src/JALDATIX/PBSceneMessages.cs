/*
 * Defines protobuf-net message contracts for scene state, teleport, entity vision and sync, and
 * line switching, plus MsgId, which names the entity request ids. Each class serializes only its
 * ProtoMember-tagged properties. Through IExtensible it keeps fields it does not declare in
 * extensionObject, so unknown fields read from the wire are written out again. The tag numbers,
 * not the property names, identify fields on the wire.
 */
namespace JALDATIX
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="PBSceneStateNotice")]
    public class PBSceneStateNotice : IExtensible
    {
        private uint _scene_id;
        private float _angle;
        private PBPosition _pos;
        private IExtension extensionObject;

        /// <summary>
        /// Creates the storage for unknown fields lazily, only when createIfMissing is true;
        /// protobuf-net calls it while reading and writing.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// TwosComplement on a uint is a plain varint. With DefaultValue 0, protobuf-net leaves the
        /// field out when it is 0, and a missing field reads as 0. For example, scene_id 300 is
        /// written as tag byte 0x08, then 0xAC 0x02.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="scene_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint scene_id
        {
            get
            {
                return this._scene_id;
            }
            set
            {
                this._scene_id = value;
            }
        }

        /// <summary>
        /// FixedSize writes the float as four bytes after tag byte 0x15, whatever its value; 0 is
        /// left out because of the default.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="angle", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f)]
        public float angle
        {
            get
            {
                return this._angle;
            }
            set
            {
                this._angle = value;
            }
        }

        /// <summary>
        /// A nested message: null is not written, and a missing field reads back as null, so pos
        /// can be null after reading.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="pos", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBPosition pos
        {
            get
            {
                return this._pos;
            }
            set
            {
                this._pos = value;
            }
        }
    }

    /// <summary>
    /// No fields, so it serializes to an empty body; any fields that arrive with it are kept in the
    /// extension object.
    /// </summary>
    [Serializable, ProtoContract(Name="PBTeleportRequest")]
    public class PBTeleportRequest : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name="PBTeleportResponse")]
    public class PBTeleportResponse : IExtensible
    {
        private int _ret_code;
        private uint _scene_id;
        private float _angle;
        private PBPosition _pos;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Signed: TwosComplement writes a negative value as a ten-byte varint, for example -1 as
        /// nine 0xFF bytes then 0x01, while 0 is left out.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="ret_code", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int ret_code
        {
            get
            {
                return this._ret_code;
            }
            set
            {
                this._ret_code = value;
            }
        }

        /// <summary>
        /// The same three fields as PBSceneStateNotice, but at tags one higher to make room for
        /// ret_code, so reading one type's bytes as the other would put values in the wrong fields.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="scene_id", DataFormat=DataFormat.TwosComplement), DefaultValue((long) 0L)]
        public uint scene_id
        {
            get
            {
                return this._scene_id;
            }
            set
            {
                this._scene_id = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="angle", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f)]
        public float angle
        {
            get
            {
                return this._angle;
            }
            set
            {
                this._angle = value;
            }
        }

        [ProtoMember(4, IsRequired=false, Name="pos", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBPosition pos
        {
            get
            {
                return this._pos;
            }
            set
            {
                this._pos = value;
            }
        }
    }

    [Serializable, ProtoContract(Name="PBPlayerAdjustNotice")]
    public class PBPlayerAdjustNotice : IExtensible
    {
        private PBPosition _pos;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="pos", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public PBPosition pos
        {
            get
            {
                return this._pos;
            }
            set
            {
                this._pos = value;
            }
        }
    }

    [Serializable, ProtoContract(Name="PBVisionInNotice")]
    public class PBVisionInNotice : IExtensible
    {
        /// <summary>
        /// A repeated field with no setter: protobuf-net adds decoded entities to this list, so
        /// merging into an existing instance keeps its earlier entries.
        /// </summary>
        private readonly List<PBEntityInfo> _entities = new List<PBEntityInfo>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name="entities", DataFormat=DataFormat.Default)]
        public List<PBEntityInfo> entities
        {
            get
            {
                return this._entities;
            }
        }
    }

    [Serializable, ProtoContract(Name="PBVisionOutNotice")]
    public class PBVisionOutNotice : IExtensible
    {
        /// <summary>
        /// IsPacked is not set, so each id is written as its own tag-1 entry: ids 5 and 7 become
        /// 0x08 0x05 0x08 0x07.
        /// </summary>
        private readonly List<uint> _entity_id = new List<uint>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name="entity_id", DataFormat=DataFormat.TwosComplement)]
        public List<uint> entity_id
        {
            get
            {
                return this._entity_id;
            }
        }
    }

    [Serializable, ProtoContract(Name="PBEntityDeltaSyncNotice")]
    public class PBEntityDeltaSyncNotice : IExtensible
    {
        /// <summary>
        /// Same layout as PBVisionInNotice, one repeated entity list at tag 1, so the bytes alone
        /// do not tell the two messages apart.
        /// </summary>
        private readonly List<PBEntityInfo> _entities = new List<PBEntityInfo>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name="entities", DataFormat=DataFormat.Default)]
        public List<PBEntityInfo> entities
        {
            get
            {
                return this._entities;
            }
        }
    }

    [Serializable, ProtoContract(Name="PBSwitchLineRequest")]
    public class PBSwitchLineRequest : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name="PBSwitchLineResponse")]
    public class PBSwitchLineResponse : IExtensible
    {
        private int _ret_code;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Encoded like PBTeleportResponse's ret_code: negative values take ten bytes, and 0 is
        /// left out.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="ret_code", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int ret_code
        {
            get
            {
                return this._ret_code;
            }
            set
            {
                this._ret_code = value;
            }
        }
    }

    [Serializable, ProtoContract(Name="PBLineStateNotice")]
    public class PBLineStateNotice : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Ids of the entity requests sent to the scene server: the MSG_*_Request numbers of EMessageId.
    /// </summary>
    public enum MsgId
    {
        /// <summary>
        /// Each member takes EMessageId's number, so casting between MsgId and EMessageId keeps the
        /// id; for example, (EMessageId)MsgId.EntityTeleport is MSG_TP_Request.
        /// </summary>
        EntityMove = (int)EMessageId.MSG_EntityMoving_Request,
        EntityAction = (int)EMessageId.MSG_EntityAction_Request,
        EntityDress = (int)EMessageId.MSG_EntityDressing_Request,
        EntityWing = (int)EMessageId.MSG_EntityWings_Request,
        EntityPet = (int)EMessageId.MSG_EntityPet_Request,
        EntityMount = (int)EMessageId.MSG_EntityMounts_Request,
        EntityTeleport = (int)EMessageId.MSG_TP_Request,
        EntitySwitchLine = (int)EMessageId.MSG_SwitchLine_Request,
    }
}
