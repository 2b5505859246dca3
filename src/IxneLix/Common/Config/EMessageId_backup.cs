/*
 * Defines integer message identifiers that protobuf-net and XmlSerializer write under the names
 * given in their attributes. Each value packs several bit fields, and the mask members mark them
 * out: bits 0–8 are the index, 9–11 the step code, bit 12 is S2C, bit 13 is code response, bit 15
 * is S2S, bits 16–23 are the module logic index, 24–27 are client internal and bit 28 is singleton
 * module. ANDing a value with a mask isolates that field. Most request/response pairs differ only
 * in bit 12 (0x1000), so one can be turned into the other by setting or clearing it. No mask here
 * covers bit 14.
 */
namespace IxneLix.Common.Config
{
	/// <summary>
	/// Both attributes fix the serialized type name, so renaming the C# enum does not change the
	/// name protobuf-net or XmlSerializer write. The underlying type is int, and bit 28 is the
	/// highest bit any member sets, so every value is positive.
	/// </summary>
	[ProtoBuf.ProtoContract(Name = @"EMessageId_backup")]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "EMessageId_backup")]
	public enum EMessageId_backup
	{

		/// <summary>
		/// Zero, so every masked field reads zero. It is also what default(EMessageId_backup) and
		/// an unset field of this type hold.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_All", Value = 0)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_All")]
		MSG_All = 0,

		/// <summary>
		/// Bit 12 (0x1000). Most responses and notices below set it, for example
		/// VerifyAccount_Request 1 becomes VerifyAccount_Response 4097 = 0x1001.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_S2C_Mask", Value = 4096)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_S2C_Mask")]
		MSG_S2C_Mask = 4096,

		/// <summary>
		/// Bit 13 (0x2000). No member other than this mask sets it.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_CodeResponse_Mask", Value = 8192)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_CodeResponse_Mask")]
		MSG_CodeResponse_Mask = 8192,

		/// <summary>
		/// Bit 15 (0x8000). Besides this mask, only ForwardToClient and ForwardToScene set it.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_S2S_Mask", Value = 32768)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_S2S_Mask")]
		MSG_S2S_Mask = 32768,

		/// <summary>
		/// Low nine bits (0x1FF), giving an index from 0 to 511. Bit 8 belongs here, not to the
		/// step code, so 0x1111 has index 0x111 = 273.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_Index_Mask", Value = 511)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Index_Mask")]
		MSG_Index_Mask = 511,

		/// <summary>
		/// Bits 9–11 (0xE00), a 0–7 field after masking and shifting right by 9. No member below
		/// sets any of these bits.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_StepCode_Mask", Value = 3584)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_StepCode_Mask")]
		MSG_StepCode_Mask = 3584,

		/// <summary>
		/// Bit 28 (0x10000000). Members with it can share all lower bits with members without it,
		/// e.g. MailList_Request 0x10070001 and MailExtract_Notice 0x70001, so any comparison must
		/// keep this bit.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_SingletonModule_Mask", Value = 268435456)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_SingletonModule_Mask")]
		MSG_SingletonModule_Mask = 268435456,

		/// <summary>
		/// Bits 16–23 (0xFF0000). Masking and shifting right by 16 gives the module number:
		/// ShopInfo_Request 196609 = 0x30001 yields module 3 with index 1.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_ModLogicIndex_Mask", Value = 16711680)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ModLogicIndex_Mask")]
		MSG_ModLogicIndex_Mask = 16711680,

		/// <summary>
		/// Bits 24–27 (0x0F000000). This mask overlaps no other mask, and the two network notices
		/// below are this value plus a small index.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_ClientInternal_Mask", Value = 251658240)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ClientInternal_Mask")]
		MSG_ClientInternal_Mask = 251658240,

		/// <summary>
		/// 0x0F000001: all four client-internal bits plus index 1, with the module and S2C bits
		/// clear.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_NetConnectFail_Notice", Value = 251658241)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_NetConnectFail_Notice")]
		MSG_NetConnectFail_Notice = 251658241,

		/// <summary>
		/// 0x0F000002: the same client-internal bits with index 2.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_NetDisconnected_Notice", Value = 251658242)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_NetDisconnected_Notice")]
		MSG_NetDisconnected_Notice = 251658242,

		/// <summary>
		/// 0x1111: the S2C bit with index 0x111 = 273 and module 0.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_UserBalanceUpdate_Notice", Value = 4369)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_UserBalanceUpdate_Notice")]
		MSG_UserBalanceUpdate_Notice = 4369,

		/// <summary>
		/// Module 0, index 1. ORing MSG_S2C_Mask into it gives the response value 4097.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_VerifyAccount_Request", Value = 1)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_VerifyAccount_Request")]
		MSG_VerifyAccount_Request = 1,

		[ProtoBuf.ProtoEnum(Name = @"MSG_VerifyAccount_Response", Value = 4097)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_VerifyAccount_Response")]
		MSG_VerifyAccount_Response = 4097,

		/// <summary>
		/// 4113 = 0x1011: the S2C bit, module 0, index 17. The next four members run on to index 21
		/// (0x1015).
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_MessageCode_Notice", Value = 4113)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MessageCode_Notice")]
		MSG_MessageCode_Notice = 4113,

		[ProtoBuf.ProtoEnum(Name = @"MSG_QuitGame_Notice", Value = 4114)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_QuitGame_Notice")]
		MSG_QuitGame_Notice = 4114,

		/// <summary>
		/// 4115 = 0x1013: index 19 with the S2C bit set, like the notices around it.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_GMCommand_Request", Value = 4115)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_GMCommand_Request")]
		MSG_GMCommand_Request = 4115,

		[ProtoBuf.ProtoEnum(Name = @"MSG_TiggerEvent_Notice", Value = 4116)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_TiggerEvent_Notice")]
		MSG_TiggerEvent_Notice = 4116,

		[ProtoBuf.ProtoEnum(Name = @"MSG_BroadcastCode_Notice", Value = 4117)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_BroadcastCode_Notice")]
		MSG_BroadcastCode_Notice = 4117,

		/// <summary>
		/// Module 1 group. The requests take 0x10001–0x10004, and the responses and notice take the
		/// same indices with 0x1000 added.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_CreateChar_Request", Value = 65537)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_CreateChar_Request")]
		MSG_CreateChar_Request = 65537,

		[ProtoBuf.ProtoEnum(Name = @"MSG_CreateChar_Response", Value = 69633)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_CreateChar_Response")]
		MSG_CreateChar_Response = 69633,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RemoveChar_Request", Value = 65538)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RemoveChar_Request")]
		MSG_RemoveChar_Request = 65538,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RemoveChar_Response", Value = 69634)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RemoveChar_Response")]
		MSG_RemoveChar_Response = 69634,

		[ProtoBuf.ProtoEnum(Name = @"MSG_JoinGame_Request", Value = 65539)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_JoinGame_Request")]
		MSG_JoinGame_Request = 65539,

		[ProtoBuf.ProtoEnum(Name = @"MSG_JoinGame_Response", Value = 69635)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_JoinGame_Response")]
		MSG_JoinGame_Response = 69635,

		/// <summary>
		/// 69636 = 0x11004 shares index 4 with UpdatePrivilege_Request 0x10004 and differs from it
		/// only in the S2C bit.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_CharDetail_Notice", Value = 69636)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_CharDetail_Notice")]
		MSG_CharDetail_Notice = 69636,

		[ProtoBuf.ProtoEnum(Name = @"MSG_UpdatePrivilege_Request", Value = 65540)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_UpdatePrivilege_Request")]
		MSG_UpdatePrivilege_Request = 65540,

		/// <summary>
		/// Module 3: 196609 = 0x30001, and its response is 0x31001.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopInfo_Request", Value = 196609)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopInfo_Request")]
		MSG_ShopInfo_Request = 196609,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopInfo_Response", Value = 200705)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopInfo_Response")]
		MSG_ShopInfo_Response = 200705,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopBuy_Request", Value = 196610)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopBuy_Request")]
		MSG_ShopBuy_Request = 196610,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopBuy_Response", Value = 200706)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopBuy_Response")]
		MSG_ShopBuy_Response = 200706,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopRefreash_Request", Value = 196611)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopRefreash_Request")]
		MSG_ShopRefreash_Request = 196611,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopRefreash_Response", Value = 200707)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopRefreash_Response")]
		MSG_ShopRefreash_Response = 200707,

		/// <summary>
		/// 200709 = 0x31005 and the next member 0x31006 use indices 5 and 6, with S2C set and no
		/// request members of their own.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_ShopSold_Notice", Value = 200709)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ShopSold_Notice")]
		MSG_ShopSold_Notice = 200709,

		[ProtoBuf.ProtoEnum(Name = @"MSG_GiftGiving_Notice", Value = 200710)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_GiftGiving_Notice")]
		MSG_GiftGiving_Notice = 200710,

		/// <summary>
		/// Module 4: 262145 = 0x40001, and the responses add 0x1000.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_BagInfo_Request", Value = 262145)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_BagInfo_Request")]
		MSG_BagInfo_Request = 262145,

		[ProtoBuf.ProtoEnum(Name = @"MSG_BagInfo_Response", Value = 266241)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_BagInfo_Response")]
		MSG_BagInfo_Response = 266241,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ItemEquip_Request", Value = 262146)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ItemEquip_Request")]
		MSG_ItemEquip_Request = 262146,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ItemEquip_Response", Value = 266242)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ItemEquip_Response")]
		MSG_ItemEquip_Response = 266242,

		/// <summary>
		/// 32769 = 0x8001: the S2S bit plus index 1 in module 0. ForwardToScene takes index 2.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_ForwardToClient", Value = 32769)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ForwardToClient")]
		MSG_ForwardToClient = 32769,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ForwardToScene", Value = 32770)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ForwardToScene")]
		MSG_ForwardToScene = 32770,

		/// <summary>
		/// 268500992 = 0x10010000: the singleton bit with module 1 and index 0.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_CharSummary", Value = 268500992)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_CharSummary")]
		MSG_CharSummary = 268500992,

		/// <summary>
		/// 0x10020000: singleton module 2, index 0. ReleaseGameUser, Ping_Request and
		/// LoadRobot_Request take indices 1, 2 and 3.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_LoadGameUser", Value = 268566528)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LoadGameUser")]
		MSG_LoadGameUser = 268566528,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ReleaseGameUser", Value = 268566529)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ReleaseGameUser")]
		MSG_ReleaseGameUser = 268566529,

		[ProtoBuf.ProtoEnum(Name = @"MSG_Ping_Request", Value = 268566530)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Ping_Request")]
		MSG_Ping_Request = 268566530,

		/// <summary>
		/// 268570626 = 0x10021002, which is Ping_Request ORed with 0x1000.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_Ping_Response", Value = 268570626)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Ping_Response")]
		MSG_Ping_Response = 268570626,

		[ProtoBuf.ProtoEnum(Name = @"MSG_LoadRobot_Request", Value = 268566531)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LoadRobot_Request")]
		MSG_LoadRobot_Request = 268566531,

		/// <summary>
		/// 268632065 = 0x10030001 is singleton module 3, index 1. Its response 268701697 =
		/// 0x10041001 carries module 4 plus S2C, so the module bits also differ between the two,
		/// and SaveData follows the same pattern.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_LoadData_Request", Value = 268632065)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LoadData_Request")]
		MSG_LoadData_Request = 268632065,

		[ProtoBuf.ProtoEnum(Name = @"MSG_LoadData_Response", Value = 268701697)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LoadData_Response")]
		MSG_LoadData_Response = 268701697,

		[ProtoBuf.ProtoEnum(Name = @"MSG_SaveData_Request", Value = 268632066)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_SaveData_Request")]
		MSG_SaveData_Request = 268632066,

		[ProtoBuf.ProtoEnum(Name = @"MSG_SaveData_Response", Value = 268701698)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_SaveData_Response")]
		MSG_SaveData_Response = 268701698,

		/// <summary>
		/// 268763137 = 0x10050001 is singleton module 5. Without bit 28 it equals UIState_Request
		/// 327681 = 0x50001.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_RankList_Request", Value = 268763137)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RankList_Request")]
		MSG_RankList_Request = 268763137,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RankList_Response", Value = 268767233)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RankList_Response")]
		MSG_RankList_Response = 268767233,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RankValueUpdate_Request", Value = 268763138)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RankValueUpdate_Request")]
		MSG_RankValueUpdate_Request = 268763138,

		/// <summary>
		/// Module 5 without the singleton bit: the request is 0x50001 and the notice is 0x51001.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_UIState_Request", Value = 327681)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_UIState_Request")]
		MSG_UIState_Request = 327681,

		[ProtoBuf.ProtoEnum(Name = @"MSG_UIState_Notice", Value = 331777)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_UIState_Notice")]
		MSG_UIState_Notice = 331777,

		/// <summary>
		/// 458753 = 0x70001 and the next member 0x70002 are module 7 with neither the S2C nor the
		/// singleton bit.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_MailExtract_Notice", Value = 458753)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailExtract_Notice")]
		MSG_MailExtract_Notice = 458753,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailSend_Response", Value = 458754)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailSend_Response")]
		MSG_MailSend_Response = 458754,

		/// <summary>
		/// Singleton mail requests take 0x10070001 to 0x10070007. MailList and MailItemReceive
		/// responses add 0x1000 to their requests.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_MailList_Request", Value = 268894209)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailList_Request")]
		MSG_MailList_Request = 268894209,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailList_Response", Value = 268898305)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailList_Response")]
		MSG_MailList_Response = 268898305,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailItemReceive_Request", Value = 268894210)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailItemReceive_Request")]
		MSG_MailItemReceive_Request = 268894210,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailItemReceive_Response", Value = 268898306)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailItemReceive_Response")]
		MSG_MailItemReceive_Response = 268898306,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailSend_Request", Value = 268894211)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailSend_Request")]
		MSG_MailSend_Request = 268894211,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailExtract_Request", Value = 268894212)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailExtract_Request")]
		MSG_MailExtract_Request = 268894212,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailAccountCreate_Request", Value = 268894213)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailAccountCreate_Request")]
		MSG_MailAccountCreate_Request = 268894213,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailUserInfo_Request", Value = 268894215)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailUserInfo_Request")]
		MSG_MailUserInfo_Request = 268894215,

		/// <summary>
		/// 462851 = 0x71003: module 7, index 3, with the S2C bit and no singleton bit.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_MailNewContent_Notice", Value = 462851)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailNewContent_Notice")]
		MSG_MailNewContent_Notice = 462851,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MailCheck_Request", Value = 268894214)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailCheck_Request")]
		MSG_MailCheck_Request = 268894214,

		/// <summary>
		/// 458755 = 0x70003: index 3 with no singleton or S2C bit, while MailCheck_Request
		/// 268894214 = 0x10070006 uses index 6.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_MailCheck_Response", Value = 458755)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MailCheck_Response")]
		MSG_MailCheck_Response = 458755,

		/// <summary>
		/// Module 8 without the singleton bit: 524289 = 0x80001, and the notice is 0x81001.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_Chat_Request", Value = 524289)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Chat_Request")]
		MSG_Chat_Request = 524289,

		[ProtoBuf.ProtoEnum(Name = @"MSG_Chat_Notice", Value = 528385)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Chat_Notice")]
		MSG_Chat_Notice = 528385,

		/// <summary>
		/// Module 13: 851970 = 0xD0002, and the response is 0xD1002.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_TaskReward_Request", Value = 851970)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_TaskReward_Request")]
		MSG_TaskReward_Request = 851970,

		[ProtoBuf.ProtoEnum(Name = @"MSG_TaskReward_Response", Value = 856066)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_TaskReward_Response")]
		MSG_TaskReward_Response = 856066,

		/// <summary>
		/// 851985 = 0xD0011: module 13, index 17, and the response adds 0x1000.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_RedPackOpen_Request", Value = 851985)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RedPackOpen_Request")]
		MSG_RedPackOpen_Request = 851985,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RedPackOpen_Response", Value = 856081)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RedPackOpen_Response")]
		MSG_RedPackOpen_Response = 856081,

		/// <summary>
		/// Module 14 (0xE0000) uses indices 1 to 7 for requests, and each response adds 0x1000.
		/// EventSubmit_Request 0xE0002 is the only one in this group with no response member.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_MyInviter_Request", Value = 917509)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MyInviter_Request")]
		MSG_MyInviter_Request = 917509,

		[ProtoBuf.ProtoEnum(Name = @"MSG_MyInviter_Response", Value = 921605)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_MyInviter_Response")]
		MSG_MyInviter_Response = 921605,

		[ProtoBuf.ProtoEnum(Name = @"MSG_BindInviter_Request", Value = 917510)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_BindInviter_Request")]
		MSG_BindInviter_Request = 917510,

		[ProtoBuf.ProtoEnum(Name = @"MSG_BindInviter_Response", Value = 921606)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_BindInviter_Response")]
		MSG_BindInviter_Response = 921606,

		[ProtoBuf.ProtoEnum(Name = @"MSG_Invitees_Request", Value = 917511)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Invitees_Request")]
		MSG_Invitees_Request = 917511,

		[ProtoBuf.ProtoEnum(Name = @"MSG_Invitees_Response", Value = 921607)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Invitees_Response")]
		MSG_Invitees_Response = 921607,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ReceiveReward_Request", Value = 917505)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ReceiveReward_Request")]
		MSG_ReceiveReward_Request = 917505,

		[ProtoBuf.ProtoEnum(Name = @"MSG_ReceiveReward_Response", Value = 921601)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_ReceiveReward_Response")]
		MSG_ReceiveReward_Response = 921601,

		[ProtoBuf.ProtoEnum(Name = @"MSG_EventSubmit_Request", Value = 917506)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_EventSubmit_Request")]
		MSG_EventSubmit_Request = 917506,

		[ProtoBuf.ProtoEnum(Name = @"MSG_LuckyWheel_Request", Value = 917507)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LuckyWheel_Request")]
		MSG_LuckyWheel_Request = 917507,

		[ProtoBuf.ProtoEnum(Name = @"MSG_LuckyWheel_Response", Value = 921603)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LuckyWheel_Response")]
		MSG_LuckyWheel_Response = 921603,

		[ProtoBuf.ProtoEnum(Name = @"MSG_TurnWheel_Request", Value = 917508)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_TurnWheel_Request")]
		MSG_TurnWheel_Request = 917508,

		[ProtoBuf.ProtoEnum(Name = @"MSG_TurnWheel_Response", Value = 921604)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_TurnWheel_Response")]
		MSG_TurnWheel_Response = 921604,

		/// <summary>
		/// Module 18: 1179649 = 0x120001. The four requests use indices 1–4, and the responses add
		/// 0x1000.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_FriendAdd_Request", Value = 1179649)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_FriendAdd_Request")]
		MSG_FriendAdd_Request = 1179649,

		[ProtoBuf.ProtoEnum(Name = @"MSG_FriendAdd_Response", Value = 1183745)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_FriendAdd_Response")]
		MSG_FriendAdd_Response = 1183745,

		[ProtoBuf.ProtoEnum(Name = @"MSG_FriendRemove_Request", Value = 1179650)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_FriendRemove_Request")]
		MSG_FriendRemove_Request = 1179650,

		[ProtoBuf.ProtoEnum(Name = @"MSG_FriendRemove_Response", Value = 1183746)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_FriendRemove_Response")]
		MSG_FriendRemove_Response = 1183746,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RoomOnlineFriend_Request", Value = 1179651)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RoomOnlineFriend_Request")]
		MSG_RoomOnlineFriend_Request = 1179651,

		[ProtoBuf.ProtoEnum(Name = @"MSG_RoomOnlineFriend_Response", Value = 1183747)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_RoomOnlineFriend_Response")]
		MSG_RoomOnlineFriend_Response = 1183747,

		[ProtoBuf.ProtoEnum(Name = @"MSG_PlayerInfo_Request", Value = 1179652)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_PlayerInfo_Request")]
		MSG_PlayerInfo_Request = 1179652,

		[ProtoBuf.ProtoEnum(Name = @"MSG_PlayerInfo_Response", Value = 1183748)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_PlayerInfo_Response")]
		MSG_PlayerInfo_Response = 1183748,

		/// <summary>
		/// 268959746 = 0x10080002 is singleton module 8, index 2. The response 196626 = 0x30012
		/// decodes as module 3, index 18, with no S2C or singleton bit.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_PurchaseOrder_Request", Value = 268959746)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_PurchaseOrder_Request")]
		MSG_PurchaseOrder_Request = 268959746,

		[ProtoBuf.ProtoEnum(Name = @"MSG_PurchaseOrder_Response", Value = 196626)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_PurchaseOrder_Response")]
		MSG_PurchaseOrder_Response = 196626,

		/// <summary>
		/// 0x10080008 and 0x10080009 give the request and response consecutive indices 8 and 9.
		/// Both have the singleton bit and neither has S2C.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_Charge_Request", Value = 268959752)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Charge_Request")]
		MSG_Charge_Request = 268959752,

		[ProtoBuf.ProtoEnum(Name = @"MSG_Charge_Response", Value = 268959753)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_Charge_Response")]
		MSG_Charge_Response = 268959753,

		/// <summary>
		/// 269025281 = 0x10090001: singleton module 9, index 1.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_GeneralCommand_Request", Value = 269025281)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_GeneralCommand_Request")]
		MSG_GeneralCommand_Request = 269025281,

		/// <summary>
		/// 268959747 = 0x10080003: singleton module 8, index 3, in the same module as PurchaseOrder
		/// and Charge.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_BankAccountCreate_Request", Value = 268959747)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_BankAccountCreate_Request")]
		MSG_BankAccountCreate_Request = 268959747,

		/// <summary>
		/// 269090817 = 0x100A0001: singleton module 10, index 1.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_LogEvent_Request", Value = 269090817)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_LogEvent_Request")]
		MSG_LogEvent_Request = 269090817,

		/// <summary>
		/// 0x100B0001, and the next member 0x100B0002, are singleton module 11. 269156354 is the
		/// largest value here and stays below int.MaxValue.
		/// </summary>
		[ProtoBuf.ProtoEnum(Name = @"MSG_PlayerEnterGame_Request", Value = 269156353)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_PlayerEnterGame_Request")]
		MSG_PlayerEnterGame_Request = 269156353,

		[ProtoBuf.ProtoEnum(Name = @"MSG_PlayerLeaveGame_Request", Value = 269156354)]
		[System.Xml.Serialization.XmlEnumAttribute("MSG_PlayerLeaveGame_Request")]
		MSG_PlayerLeaveGame_Request = 269156354,
	}
}
