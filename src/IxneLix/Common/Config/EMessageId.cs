/*
 * Defines the numeric message identifiers, each with names fixed for both protobuf-net and
 * XmlSerializer. Every member states its number explicitly, so reordering members does not change
 * any value. Values fall into blocks that are multiples of 65536. Each request here pairs with a
 * response or notice whose value is the request's plus 4096; for example, 131072 pairs with
 * 135168.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// The contract and XML type names are fixed strings, so renaming the C# type leaves serialized
	/// output unchanged.
	/// </summary>
	[ProtoContract(Name = "EMessageId")]
	[XmlType(TypeName = "EMessageId")]
	public enum EMessageId
	{
		/// <summary>
		/// Each ProtoEnum Value must equal the member's own value. Each Name is what serialized
		/// data carries, so it must stay as written. For example, 65536 is 0x10000 and its response
		/// 69632 is 0x11000.
		/// </summary>
		[ProtoEnum(Name = "MSG_EditorLogin_Request", Value = 65536)]
		[XmlEnum(Name = "MSG_EditorLogin_Request")]
		MSG_EditorLogin_Request = 65536,
		[ProtoEnum(Name = "MSG_EditorLogin_Response", Value = 69632)]
		[XmlEnum(Name = "MSG_EditorLogin_Response")]
		MSG_EditorLogin_Response = 69632,

		[ProtoEnum(Name = "MSG_M3LevelList_Request", Value = 131072)]
		[XmlEnum(Name = "MSG_M3LevelList_Request")]
		MSG_M3LevelList_Request = 131072,
		[ProtoEnum(Name = "MSG_M3LevelList_Response", Value = 135168)]
		[XmlEnum(Name = "MSG_M3LevelList_Response")]
		MSG_M3LevelList_Response = 135168,

		/// <summary>
		/// Within a block, request numbers step by one from the block base: 131073 is 131072 plus
		/// 1, and its response 135169 adds 4096.
		/// </summary>
		[ProtoEnum(Name = "MSG_M3LevelIdCreate_Request", Value = 131073)]
		[XmlEnum(Name = "MSG_M3LevelIdCreate_Request")]
		MSG_M3LevelIdCreate_Request = 131073,
		[ProtoEnum(Name = "MSG_M3LevelIdCreate_Response", Value = 135169)]
		[XmlEnum(Name = "MSG_M3LevelIdCreate_Response")]
		MSG_M3LevelIdCreate_Response = 135169,

		[ProtoEnum(Name = "MSG_M3LevelSave_Request", Value = 131074)]
		[XmlEnum(Name = "MSG_M3LevelSave_Request")]
		MSG_M3LevelSave_Request = 131074,
		[ProtoEnum(Name = "MSG_M3LevelSave_Response", Value = 135170)]
		[XmlEnum(Name = "MSG_M3LevelSave_Response")]
		MSG_M3LevelSave_Response = 135170,

		[ProtoEnum(Name = "MSG_M3LevelLoad_Request", Value = 131075)]
		[XmlEnum(Name = "MSG_M3LevelLoad_Request")]
		MSG_M3LevelLoad_Request = 131075,
		[ProtoEnum(Name = "MSG_M3LevelLoad_Response", Value = 135171)]
		[XmlEnum(Name = "MSG_M3LevelLoad_Response")]
		MSG_M3LevelLoad_Response = 135171,

		[ProtoEnum(Name = "MSG_GUIDCreate_Request", Value = 131076)]
		[XmlEnum(Name = "MSG_GUIDCreate_Request")]
		MSG_GUIDCreate_Request = 131076,
		[ProtoEnum(Name = "MSG_GUIDCreate_Response", Value = 135172)]
		[XmlEnum(Name = "MSG_GUIDCreate_Response")]
		MSG_GUIDCreate_Response = 135172,
		
		[ProtoEnum(Name = "MSG_QuestList_Request", Value = 196609)]
		[XmlEnum(Name = "MSG_QuestList_Request")]
		MSG_QuestList_Request = 196609,
		[ProtoEnum(Name = "MSG_QuestList_Response", Value = 200705)]
		[XmlEnum(Name = "MSG_QuestList_Response")]
		MSG_QuestList_Response = 200705,

		[ProtoEnum(Name = "MSG_QuestRun_Request", Value = 196610)]
		[XmlEnum(Name = "MSG_QuestRun_Request")]
		MSG_QuestRun_Request = 196610,
		[ProtoEnum(Name = "MSG_QuestRun_Response", Value = 200706)]
		[XmlEnum(Name = "MSG_QuestRun_Response")]
		MSG_QuestRun_Response = 200706,
		/// <summary>
		/// This notice, 200707, has no matching request value; 196611 does not appear in this enum.
		/// </summary>
		[ProtoEnum(Name = "MSG_NewTask_Notice", Value = 200707)]
		[XmlEnum(Name = "MSG_NewTask_Notice")]
		MSG_NewTask_Notice = 200707,

		/// <summary>
		/// The reward request 196612 is answered by a notice, 200708, rather than a response, still
		/// at the request plus 4096.
		/// </summary>
		[ProtoEnum(Name = "MSG_QuestReward_Request", Value = 196612)]
		[XmlEnum(Name = "MSG_QuestReward_Request")]
		MSG_QuestReward_Request = 196612,
		[ProtoEnum(Name = "MSG_QuestReward_Notice", Value = 200708)]
		[XmlEnum(Name = "MSG_QuestReward_Notice")]
		MSG_QuestReward_Notice = 200708,

		[ProtoEnum(Name = "MSG_M3UploadLanguage_Request", Value = 262145)]
		[XmlEnum(Name = "MSG_M3UploadLanguage_Request")]
		MSG_M3UploadLanguage_Request = 262145,
		[ProtoEnum(Name = "MSG_M3UploadLanguage_Response", Value = 266241)]
		[XmlEnum(Name = "MSG_M3UploadLanguage_Response")]
		MSG_M3UploadLanguage_Response = 266241,

		[ProtoEnum(Name = "MSG_LVDelete_Request", Value = 262146)]
		[XmlEnum(Name = "MSG_LVDelete_Request")]
		MSG_LVDelete_Request = 262146,
		[ProtoEnum(Name = "MSG_LVDelete_Response", Value = 266242)]
		[XmlEnum(Name = "MSG_LVDelete_Response")]
		MSG_LVDelete_Response = 266242,

		/// <summary>
		/// The last block starts at 327681, which is five times 65536 plus one; its notice is
		/// 331777.
		/// </summary>
		[ProtoEnum(Name = "MSG_Balance_Request", Value = 327681)]
		[XmlEnum(Name = "MSG_Balance_Request")]
		MSG_Balance_Request = 327681,
		[ProtoEnum(Name = "MSG_Balance_Notice", Value = 331777)]
		[XmlEnum(Name = "MSG_Balance_Notice")]
		MSG_Balance_Notice = 331777,
	}
}
