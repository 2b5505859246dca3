/*
 * Defines five protobuf-net message contracts, and every one implements IExtensible through a
 * private extensionObject so that fields unknown to this build survive a read-and-write cycle.
 * Members use explicit field numbers, wire formats and DefaultValue attributes, and protobuf-net
 * leaves out a member whose value equals its DefaultValue when writing. The string backing fields
 * start as string.Empty, so a reader that finds a field missing keeps the same value the writer
 * skipped, while PBMsgEmpty carries no fields at all.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace JALDATIX
{
	/// <summary>
	/// Serializes to no bytes beyond any unknown fields kept in its extension object.
	/// </summary>
	[Serializable, ProtoContract(Name="PBMsgEmpty")]
	public class PBMsgEmpty : IExtensible
	{
		private IExtension extensionObject;
		
		/// <summary>
		/// Extensible.GetExtensionObject creates the extension store only when createIfMissing is
		/// true and keeps it in extensionObject through the ref; the classes below repeat this same
		/// body.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
	
	[Serializable, ProtoContract(Name="PBTriggerEventNotice")]
	public class PBTriggerEventNotice : IExtensible
	{
		private ETriggerEventCode _event_code;
		private IExtension extensionObject;
		
		/// <summary>
		/// TwosComplement writes the enum's integer as a plain varint; an event_code equal to
		/// Event_None is not written, and a reader missing the field keeps _event_code's initial
		/// value, the enum's zero value.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="event_code", DataFormat=DataFormat.TwosComplement), DefaultValue(ETriggerEventCode.Event_None)]
		public ETriggerEventCode event_code
		{
			get
			{
				return this._event_code;
			}
			set
			{
				this._event_code = value;
			}
		}
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
	
	[Serializable, ProtoContract(Name="PBPosition")]
	public class PBPosition : IExtensible
	{
		private float _x;
		private float _y;
		private float _z;
		private IExtension extensionObject;
		
		/// <summary>
		/// FixedSize stores each float as four bytes whatever its value; for x = 1.5, y = 0 and z =
		/// 0 only x is written, as one tag byte plus four data bytes, five in all, since the zero
		/// members match their DefaultValue.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="x", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
		public float x
		{
			get
			{
				return this._x;
			}
			set
			{
				this._x = value;
			}
		}
		
		[ProtoMember(2, IsRequired=false, Name="y", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
		public float y
		{
			get
			{
				return this._y;
			}
			set
			{
				this._y = value;
			}
		}
		
		[ProtoMember(3, IsRequired=false, Name="z", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
		public float z
		{
			get
			{
				return this._z;
			}
			set
			{
				this._z = value;
			}
		}
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
	
	[Serializable, ProtoContract(Name="PBUserTinyInfo")]
	public class PBUserTinyInfo : IExtensible
	{
		private uint _user_id;
		/// <summary>
		/// Initialized to string.Empty to match DefaultValue(""): an empty name is skipped on write
		/// and the reader keeps this same initial value, so both ends agree.
		/// </summary>
		private string _nick_name = string.Empty;
		private string _head_icon = string.Empty;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="user_id", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
		public uint user_id
		{
			get
			{
				return this._user_id;
			}
			set
			{
				this._user_id = value;
			}
		}
		
		[ProtoMember(2, IsRequired=false, Name="nick_name", DataFormat=DataFormat.Default), DefaultValue("")]
		public string nick_name
		{
			get
			{
				return this._nick_name;
			}
			set
			{
				this._nick_name = value;
			}
		}
		
		[ProtoMember(3, IsRequired=false, Name="head_icon", DataFormat=DataFormat.Default), DefaultValue("")]
		public string head_icon
		{
			get
			{
				return this._head_icon;
			}
			set
			{
				this._head_icon = value;
			}
		}
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
	
	[Serializable, ProtoContract(Name="PBUserBalance")]
	public class PBUserBalance : IExtensible
	{
		private int _diamonds;
		private int _gold_beans;
		private int _room_cards;
		private string _check_sum = string.Empty;
		private IExtension extensionObject;
		
		/// <summary>
		/// TwosComplement encodes ints as varints: 100 takes one byte, while any negative value
		/// such as -1 is written as ten bytes.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="diamonds", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int diamonds
		{
			get
			{
				return this._diamonds;
			}
			set
			{
				this._diamonds = value;
			}
		}
		
		[ProtoMember(2, IsRequired=false, Name="gold_beans", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int gold_beans
		{
			get
			{
				return this._gold_beans;
			}
			set
			{
				this._gold_beans = value;
			}
		}
		
		[ProtoMember(3, IsRequired=false, Name="room_cards", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int room_cards
		{
			get
			{
				return this._room_cards;
			}
			set
			{
				this._room_cards = value;
			}
		}
		
		/// <summary>
		/// Field numbers jump from 3 to 6; 4 and 5 are not used here, and data carrying them goes
		/// into the extension object when read.
		/// </summary>
		[ProtoMember(6, IsRequired=false, Name="check_sum", DataFormat=DataFormat.Default), DefaultValue("")]
		public string check_sum
		{
			get
			{
				return this._check_sum;
			}
			set
			{
				this._check_sum = value;
			}
		}
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
