/*
 * Defines the enumerations shared by config data and messages: server result codes, map grid
 * layers and their bound behaviours, highlight areas, level states, match-3 record kinds, item and
 * currency kinds, dialog and portrait positions, tip states, lobby entries and kite level targets.
 * Each ProtoEnum attribute states its Value by hand, and most types also carry XmlSerializer
 * attributes, so one value can travel in protobuf messages and in XML. Renaming or renumbering a
 * member therefore means editing its attributes in step. No type holds state or logic.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
	#region 消息
	/// <summary>
	/// 消息定义
	/// </summary>
    [ProtoContract(Name = "EMessageCode")]
    [XmlTypeAttribute(TypeName = "EMessageCode")]
    public enum EMessageCode
    {
       	/// <summary>
       	/// Zero is the only success value. Every other code here is nonzero, and all are negative
       	/// except the 701–703 group, so success is tested by comparing against 0.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_Success", Value = 0)]
        [XmlEnumAttribute("CODE_Success")]
        CODE_Success = 0,
       	/// <summary>
       	/// Codes are grouped by numeric band, not by declaration order. -821 to -824 cover request
       	/// parameters and tokens, -870 to -872 session state, -900 character creation and -1001 to
       	/// -1004 user data. Protobuf carries the number on the wire, so a value must never be
       	/// reused for a different meaning.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_ErrParamMiss", Value = -821)]
        [XmlEnumAttribute("CODE_ErrParamMiss")]
        CODE_ErrParamMiss = -821,
       	[ProtoEnum(Name = "CODE_ErrTokenInvalid", Value = -822)]
        [XmlEnumAttribute("CODE_ErrTokenInvalid")]
        CODE_ErrTokenInvalid = -822,
       	[ProtoEnum(Name = "CODE_ErrTokenTimeout", Value = -823)]
        [XmlEnumAttribute("CODE_ErrTokenTimeout")]
        CODE_ErrTokenTimeout = -823,
       	[ProtoEnum(Name = "CODE_ErrAppIdMismatch", Value = -824)]
        [XmlEnumAttribute("CODE_ErrAppIdMismatch")]
        CODE_ErrAppIdMismatch = -824,
       	/// <summary>
       	/// -871 is declared before -870. The order has no effect because each value is assigned
       	/// explicitly.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_ErrCharIdNotExist", Value = -871)]
        [XmlEnumAttribute("CODE_ErrCharIdNotExist")]
        CODE_ErrCharIdNotExist = -871,
       	[ProtoEnum(Name = "CODE_UserAlreadyOffline", Value = -870)]
        [XmlEnumAttribute("CODE_UserAlreadyOffline")]
        CODE_UserAlreadyOffline = -870,
       	[ProtoEnum(Name = "CODE_UserLoginFromOtherDevice", Value = -872)]
        [XmlEnumAttribute("CODE_UserLoginFromOtherDevice")]
        CODE_UserLoginFromOtherDevice = -872,
       	[ProtoEnum(Name = "CODE_CharAlreadyCreated", Value = -900)]
        [XmlEnumAttribute("CODE_CharAlreadyCreated")]
        CODE_CharAlreadyCreated = -900,
       	[ProtoEnum(Name = "CODE_UserDataMiss", Value = -1001)]
        [XmlEnumAttribute("CODE_UserDataMiss")]
        CODE_UserDataMiss = -1001,
       	[ProtoEnum(Name = "CODE_UserDataLoadFailed", Value = -1002)]
        [XmlEnumAttribute("CODE_UserDataLoadFailed")]
        CODE_UserDataLoadFailed = -1002,
       	[ProtoEnum(Name = "CODE_UserDataSaveFailed", Value = -1003)]
        [XmlEnumAttribute("CODE_UserDataSaveFailed")]
        CODE_UserDataSaveFailed = -1003,
       	[ProtoEnum(Name = "CODE_UserIdNotExist", Value = -1004)]
        [XmlEnumAttribute("CODE_UserIdNotExist")]
        CODE_UserIdNotExist = -1004,
       	/// <summary>
       	/// 701 to 703 are the only positive codes, so a test such as code &lt; 0 for failure would
       	/// let them through as non-failures.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_GooglePermissionsError", Value = 701)]
        [XmlEnumAttribute("CODE_GooglePermissionsError")]
        CODE_GooglePermissionsError = 701,
       	[ProtoEnum(Name = "CODE_AuthError", Value = 702)]
        [XmlEnumAttribute("CODE_AuthError")]
        CODE_AuthError = 702,
       	[ProtoEnum(Name = "CODE_UserIdUnequalError", Value = 703)]
        [XmlEnumAttribute("CODE_UserIdUnequalError")]
        CODE_UserIdUnequalError = 703,
       	/// <summary>
       	/// -1201 to -1210 cover goods, balances of each money kind and orders. -1301 and -1302
       	/// cover mail, and -1501 and -1502 cover friends.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_GoodsIdNotExist", Value = -1201)]
        [XmlEnumAttribute("CODE_GoodsIdNotExist")]
        CODE_GoodsIdNotExist = -1201,
       	[ProtoEnum(Name = "CODE_ScoreNotEnough", Value = -1202)]
        [XmlEnumAttribute("CODE_ScoreNotEnough")]
        CODE_ScoreNotEnough = -1202,
       	[ProtoEnum(Name = "CODE_DiamondNotEnough", Value = -1203)]
        [XmlEnumAttribute("CODE_DiamondNotEnough")]
        CODE_DiamondNotEnough = -1203,
       	[ProtoEnum(Name = "CODE_GoldBeanNotEnough", Value = -1204)]
        [XmlEnumAttribute("CODE_GoldBeanNotEnough")]
        CODE_GoldBeanNotEnough = -1204,
       	[ProtoEnum(Name = "CODE_RoomCardNotEnough", Value = -1205)]
        [XmlEnumAttribute("CODE_RoomCardNotEnough")]
        CODE_RoomCardNotEnough = -1205,
       	[ProtoEnum(Name = "CODE_CashNotEnough", Value = -1206)]
        [XmlEnumAttribute("CODE_CashNotEnough")]
        CODE_CashNotEnough = -1206,
       	[ProtoEnum(Name = "CODE_MoneyTypeMismatch", Value = -1207)]
        [XmlEnumAttribute("CODE_MoneyTypeMismatch")]
        CODE_MoneyTypeMismatch = -1207,
       	[ProtoEnum(Name = "CODE_OrderIdRepeated", Value = -1208)]
        [XmlEnumAttribute("CODE_OrderIdRepeated")]
        CODE_OrderIdRepeated = -1208,
       	[ProtoEnum(Name = "CODE_OrderStateError", Value = -1209)]
        [XmlEnumAttribute("CODE_OrderStateError")]
        CODE_OrderStateError = -1209,
       	[ProtoEnum(Name = "CODE_InvalidMoneyNumber", Value = -1210)]
        [XmlEnumAttribute("CODE_InvalidMoneyNumber")]
        CODE_InvalidMoneyNumber = -1210,
       	[ProtoEnum(Name = "CODE_MailIdNotExist", Value = -1301)]
        [XmlEnumAttribute("CODE_MailIdNotExist")]
        CODE_MailIdNotExist = -1301,
       	[ProtoEnum(Name = "CODE_MailStateMismatch", Value = -1302)]
        [XmlEnumAttribute("CODE_MailStateMismatch")]
        CODE_MailStateMismatch = -1302,
       	[ProtoEnum(Name = "CODE_AlreadyFriend", Value = -1501)]
        [XmlEnumAttribute("CODE_AlreadyFriend")]
        CODE_AlreadyFriend = -1501,
       	[ProtoEnum(Name = "CODE_IsNotMyFriend", Value = -1502)]
        [XmlEnumAttribute("CODE_IsNotMyFriend")]
        CODE_IsNotMyFriend = -1502,
       	/// <summary>
       	/// -2001 to -2006 cover activities, including invite binding. -2101 and -2102 cover tasks.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_ActvNotOpenToUser", Value = -2001)]
        [XmlEnumAttribute("CODE_ActvNotOpenToUser")]
        CODE_ActvNotOpenToUser = -2001,
       	[ProtoEnum(Name = "CODE_ActvIdNotExist", Value = -2002)]
        [XmlEnumAttribute("CODE_ActvIdNotExist")]
        CODE_ActvIdNotExist = -2002,
       	[ProtoEnum(Name = "CODE_ActvExceedTimes", Value = -2003)]
        [XmlEnumAttribute("CODE_ActvExceedTimes")]
        CODE_ActvExceedTimes = -2003,
       	[ProtoEnum(Name = "CODE_ActvHasBindInviter", Value = -2004)]
        [XmlEnumAttribute("CODE_ActvHasBindInviter")]
        CODE_ActvHasBindInviter = -2004,
       	[ProtoEnum(Name = "CODE_ActvInvalidInviteCode", Value = -2005)]
        [XmlEnumAttribute("CODE_ActvInvalidInviteCode")]
        CODE_ActvInvalidInviteCode = -2005,
       	[ProtoEnum(Name = "CODE_ActvForbidBindInvitee", Value = -2006)]
        [XmlEnumAttribute("CODE_ActvForbidBindInvitee")]
        CODE_ActvForbidBindInvitee = -2006,
       	[ProtoEnum(Name = "CODE_TaskIdNotExist", Value = -2101)]
        [XmlEnumAttribute("CODE_TaskIdNotExist")]
        CODE_TaskIdNotExist = -2101,
       	[ProtoEnum(Name = "CODE_TaskRewardMiss", Value = -2102)]
        [XmlEnumAttribute("CODE_TaskRewardMiss")]
        CODE_TaskRewardMiss = -2102,
       	/// <summary>
       	/// -200 sits outside every band above. Its value, not its last place in the list, is what
       	/// gets serialized.
       	/// </summary>
       	[ProtoEnum(Name = "CODE_ErrInnerLogic", Value = -200)]
        [XmlEnumAttribute("CODE_ErrInnerLogic")]
        CODE_ErrInnerLogic = -200,
    }
	#endregion

	/// <summary>
	/// 地图格子层定义
	/// </summary>
	[Serializable]
    [ProtoContract]
	[XmlTypeAttribute("EMapGridLayer")]
    public enum EMapGridLayer
    {
		//第一层 地面区域块
		[ProtoEnum(Name = "ML_FirstTile", Value = 0)]
		[XmlEnumAttribute("ML_FirstTile")]
		ML_FirstTile,

		//第二层 地面区域块2
		[ProtoEnum(Name = "ML_SecondTile", Value = 1)]
		[XmlEnumAttribute("ML_SecondTile")]
		ML_SecondTile,

		//第三层 地面区域块3
		[ProtoEnum(Name = "ML_ThirdTile", Value = 2)]
		[XmlEnumAttribute("ML_ThirdTile")]
		ML_ThirdTile,

		//第四层 地面区域块4
		[ProtoEnum(Name = "ML_FourthTile", Value = 3)]
		[XmlEnumAttribute("ML_FourthTile")]
		ML_FourthTile,

		//第五层 建筑层
		[ProtoEnum(Name = "ML_Building", Value = 4)]
		[XmlEnumAttribute("ML_Building")]
		ML_Building,

		//第六层 装饰层1
		[ProtoEnum(Name = "ML_FirstDecorate", Value = 5)]
		[XmlEnumAttribute("ML_FirstDecorate")]
		ML_FirstDecorate,

		//第七层 装饰层2
		[ProtoEnum(Name = "ML_SecondDecorate", Value = 6)]
		[XmlEnumAttribute("ML_SecondDecorate")]
		ML_SecondDecorate,

		/// <summary>
		/// ML_Count takes 7, the number of layers declared before it, so it works as a count rather
		/// than a layer. The other members get their C# numbers from position while ProtoEnum
		/// states them again. Inserting a layer therefore means updating every later Value,
		/// including this one, or the protobuf numbers drift from the C# ones.
		/// </summary>
		[ProtoEnum(Name = "ML_Count", Value = 7)]
		[XmlEnumAttribute("ML_Count")]
		ML_Count,
    }

	/// <summary>
	/// 地图格子层绑定行为定义
	/// </summary>
	[Serializable]
    [ProtoContract]
	[XmlTypeAttribute("EMapGridLayerBindType")]
    public enum EMapGridLayerBindType
    {
		//普通
		[ProtoEnum(Name = "MBT_Normal", Value = 0)]
		[XmlEnumAttribute("MBT_Normal")]
		MBT_Normal,

		//寻路触发
		[ProtoEnum(Name = "MBT_Navgation", Value = 1)]
		[XmlEnumAttribute("MBT_Navgation")]
		MBT_Navgation,

		//草丛
		[ProtoEnum(Name = "MBT_Weed", Value = 2)]
		[XmlEnumAttribute("MBT_Weed")]
		MBT_Weed,

		//公共触发器
		[ProtoEnum(Name = "MBT_PublicTrigger", Value = 3)]
		[XmlEnumAttribute("MBT_PublicTrigger")]
		MBT_PublicTrigger,

		//蓝图
		[ProtoEnum(Name = "MBT_BluePrint", Value = 4)]
		[XmlEnumAttribute("MBT_BluePrint")]
		MBT_BluePrint,

		//道路触发器
		[ProtoEnum(Name = "MBT_RoadTrigger", Value = 5)]
		[XmlEnumAttribute("MBT_RoadTrigger")]
		MBT_RoadTrigger
	}

    /// <summary>
    /// 选择区域
    /// </summary>
    [ProtoContract(Name = "EHighlightArea")]
    [XmlTypeAttribute(TypeName = "EHighlightArea")]
    public enum EHighlightArea
    {
        /// <summary>
        /// Area_None at 0 is the default, so a field never assigned reads as Area_None.
        /// </summary>
        [ProtoEnum(Name = "Area_None", Value = 0)]
        [XmlEnumAttribute("Area_None")]
        Area_None = 0,
		/// <summary>
		/// Goal areas are consecutive, 1 to 3, so Area_Goal1 + 1 gives Area_Goal2.
		/// </summary>
		[ProtoEnum(Name = "Area_Goal1", Value = 1)]
		[XmlEnumAttribute("Area_Goal1")]
		Area_Goal1 = 1,
		[ProtoEnum(Name = "Area_Goal2", Value = 2)]
		[XmlEnumAttribute("Area_Goal2")]
        Area_Goal2 = 2,
		[ProtoEnum(Name = "Area_Goal3", Value = 3)]
		[XmlEnumAttribute("Area_Goal3")]
		Area_Goal3 = 3,
		[ProtoEnum(Name = "Area_Moves", Value = 4)]
        [XmlEnumAttribute("Area_Moves")]
        Area_Moves = 4,
        /// <summary>
        /// The two booster areas are also consecutive, 5 and 6.
        /// </summary>
        [ProtoEnum(Name = "Area_Booster1", Value = 5)]
        [XmlEnumAttribute("Area_Booster1")]
        Area_Booster1 = 5,
        [ProtoEnum(Name = "Area_Booster2", Value = 6)]
        [XmlEnumAttribute("Area_Booster2")]
		Area_Booster2 = 6,
		[ProtoEnum(Name = "Area_Hero", Value = 7)]
		[XmlEnumAttribute("Area_Hero")]
		Area_Hero = 7
	}
	/// <summary>
	/// 游戏状态
	/// </summary>
	[ProtoContract(Name = "ELevelState")]
    [XmlTypeAttribute(TypeName = "ELevelState")]
    public enum ELevelState
    {
		/// <summary>
		/// Level_None at 0 is what an unset ELevelState field holds. The remaining states take 1 to
		/// 5.
		/// </summary>
		[ProtoEnum(Name = "Level_None", Value = 0)]
		[XmlEnumAttribute("Level_None")]
        Level_None = 0,
        [ProtoEnum(Name = "Level_SelectHero", Value = 1)]
        [XmlEnumAttribute("Level_SelectHero")]
        Level_SelectHero = 1,
        [ProtoEnum(Name = "Level_Tutorial", Value = 2)]
        [XmlEnumAttribute("Level_Tutorial")]
        Level_Tutorial = 2,
        [ProtoEnum(Name = "Level_Play", Value = 3)]
        [XmlEnumAttribute("Level_Play")]
        Level_Play = 3,
        [ProtoEnum(Name = "Level_Pass", Value = 4)]
        [XmlEnumAttribute("Level_Pass")]
        Level_Pass = 4,
        [ProtoEnum(Name = "Level_Failed", Value = 5)]
        [XmlEnumAttribute("Level_Failed")]
        Level_Failed = 5,
    }
	/// <summary>
	/// match3 boom type, used in checker
	/// </summary>
	[ProtoContract(Name = "EMatch3RecordType")]
    [XmlTypeAttribute(TypeName = "EMatch3RecordType")]
    public enum EMatch3RecordType
    {
        /// <summary>
        /// MR_Swap at 0 is also the default value, so a record whose type was never set reads as a
        /// swap.
        /// </summary>
        [ProtoEnum(Name = "MR_Swap", Value = 0)]
        [XmlEnumAttribute("MR_Swap")]
        MR_Swap = 0,
        [ProtoEnum(Name = "MR_Clear", Value = 1)]
        [XmlEnumAttribute("MR_Clear")]
        MR_Clear = 1,
        [ProtoEnum(Name = "MR_Replace", Value = 2)]
        [XmlEnumAttribute("MR_Replace")]
        MR_Replace = 2,
    }

    /// <summary>
    /// 物品类型
    /// </summary>
    [ProtoContract(Name = "EItemType")]
    [XmlTypeAttribute(TypeName = "EItemType")]
    public enum EItemType
    {
        /// <summary>
        /// Item_None's value 0 is shared with Item_Unknown below.
        /// </summary>
        [ProtoEnum(Name = "Item_None", Value = 0)]
        [XmlEnumAttribute("Item_None")]
        Item_None = 0,
        [ProtoEnum(Name = "Item_ParentProgress", Value = 1)]
        [XmlEnumAttribute("Item_ParentProgress")]
        Item_ParentProgress = 1,
        /// <summary>
        /// Item_Coin is 2 and Item_Star is 3, while ECurrencyXType numbers Star as 1 and Coin as 2.
        /// Casting between the two enums by number would map Item_Star (3) to Currency_Heart (3),
        /// not to Currency_Star.
        /// </summary>
        [ProtoEnum(Name = "Item_Coin", Value = 2)]
        [XmlEnumAttribute("Item_Coin")]
        Item_Coin = 2,
        [ProtoEnum(Name = "Item_Star", Value = 3)]
        [XmlEnumAttribute("Item_Star")]
		Item_Star = 3,
		/// <summary>
		/// Item_Unknown below carries no ProtoEnum or XmlEnum attribute and equals Item_None. Both
		/// names therefore stand for 0, a value read back cannot tell which was meant, and
		/// Enum.ToString may return either name.
		/// </summary>
		[ProtoEnum(Name = "Item_Dye", Value = 4)]
		[XmlEnumAttribute("Item_Dye")]
		Item_Dye = 4,
		// a pack of no known item type
		Item_Unknown = Item_None,
	}

	/// <summary>
	/// 推荐的代币类型
	/// </summary>
	[ProtoContract(Name = "ECurrencyXType")]
	[XmlTypeAttribute(TypeName = "ECurrencyXType")]
	public enum ECurrencyXType
	{
		/// <summary>
		/// Currency_None at 0 is the unset default. Star, Coin, Heart and Dye then run 1 to 4.
		/// </summary>
		[ProtoEnum(Name = "Currency_None", Value = 0)]
		[XmlEnumAttribute("Currency_None")]
		Currency_None = 0,
		[ProtoEnum(Name = "Currency_Star", Value = 1)]
		[XmlEnumAttribute("Currency_Star")]
		Currency_Star = 1,
		[ProtoEnum(Name = "Currency_Coin", Value = 2)]
		[XmlEnumAttribute("Currency_Coin")]
		Currency_Coin = 2,
		/// <summary>
		/// Currency_Heart has no counterpart in EItemType, and Item_ParentProgress has none here,
		/// so the two enums cannot be mapped one to one.
		/// </summary>
		[ProtoEnum(Name = "Currency_Heart", Value = 3)]
		[XmlEnumAttribute("Currency_Heart")]
		Currency_Heart = 3,
		[ProtoEnum(Name = "Currency_Dye", Value = 4)]
		[XmlEnumAttribute("Currency_Dye")]
		Currency_Dye = 4
	}

	/// <summary>
	/// 对话框方位定义
	/// </summary>
	[ProtoContract(Name = "EDialogLocation")]
    [XmlTypeAttribute(TypeName = "EDialogLocation")]
    public enum EDialogLocation
    {
        /// <summary>
        /// Loc_None at 0 is the unset default, and the other two members take 1 and 2.
        /// </summary>
        [ProtoEnum(Name = "Loc_None", Value = 0)]
        [XmlEnumAttribute("Loc_None")]
        Loc_None = 0,
        [ProtoEnum(Name = "Loc_Bubble", Value = 1)]
        [XmlEnumAttribute("Loc_Bubble")]
        Loc_Bubble = 1,
        [ProtoEnum(Name = "Loc_Front", Value = 2)]
        [XmlEnumAttribute("Loc_Front")]
        Loc_Front = 2,
    }
	/// <summary>
	/// 礼物类型
	/// </summary>
	[ProtoContract]
	public enum EGiftType
    {
        /// <summary>
        /// EGiftType, EHeadPos and every enum after them carry no XmlType or XmlEnum attributes, so
        /// only their protobuf names are set explicitly. XmlSerializer falls back to the member
        /// names.
        /// </summary>
        [ProtoEnum(Name = "e_Gift_None", Value = 0)]
        e_Gift_None = 0,
        [ProtoEnum(Name = "e_Gift_Good", Value = 1)]
        e_Gift_Good = 1,
        [ProtoEnum(Name = "e_Gift_Bad", Value = 2)]
        e_Gift_Bad = 2,
    }
	/// <summary>
	/// 头像方位
	/// </summary>
	[ProtoContract]
	public enum EHeadPos
    {
        /// <summary>
        /// EPos_None at 0 is the unset default. The left positions take 1 and 2, and the right
        /// positions take 3 and 4.
        /// </summary>
        [ProtoEnum(Name = "EPos_None", Value = 0)]
        EPos_None = 0,
        [ProtoEnum(Name = "EPos_Left_One", Value = 1)]
        EPos_Left_One = 1,
        [ProtoEnum(Name = "EPos_Left_Two", Value = 2)]
        EPos_Left_Two = 2,
        [ProtoEnum(Name = "EPos_Right_One", Value = 3)]
        EPos_Right_One = 3,
        [ProtoEnum(Name = "EPos_Right_Two", Value = 4)]
        EPos_Right_Two = 4,
    }
	/// <summary>
	/// Values 0 to 13 are explicit and contiguous. Members from 7 onward name shop, pack and
	/// currency panels rather than room events, yet they share one number space, so a new member
	/// needs an unused number such as 14.
	/// </summary>
	[ProtoContract]
	public enum EGameTipState
    {
        [ProtoEnum(Name = "E_Tip_None", Value = 0)]
        E_Tip_None = 0,
        [ProtoEnum(Name = "E_Tip_ChangeAcc", Value = 1)]
        E_Tip_ChangeAcc = 1,
        [ProtoEnum(Name = "E_Tip_EnterRoom", Value = 2)]
        E_Tip_EnterRoom = 2,
        [ProtoEnum(Name = "E_Tip_LeaveRoom", Value = 3)]
        E_Tip_LeaveRoom = 3,
        [ProtoEnum(Name = "E_Tip_DisbandRoom", Value = 4)]
        E_Tip_DisbandRoom = 4,
        [ProtoEnum(Name = "E_Tip_CloseRoom", Value = 5)]
        E_Tip_CloseRoom = 5,
        [ProtoEnum(Name = "E_Tip_DisConnect", Value = 6)]
        E_Tip_DisConnect = 6,
        [ProtoEnum(Name = "E_ShopPanelToMainPanel", Value = 7)]
        E_ShopPanelToMainPanel = 7,
        [ProtoEnum(Name = "E_ShopPanelToBackPackPanel", Value = 8)]
        E_ShopPanelToBackPackPanel = 8,
        [ProtoEnum(Name = "E_ShopPanelOpenSingle", Value = 9)]
        E_ShopPanelOpenSingle = 9,
        [ProtoEnum(Name = "E_PackPanelOpenSingle", Value = 10)]
        E_PackPanelOpenSingle = 10,
        [ProtoEnum(Name = "E_Show_Diamond_Panel", Value = 11)]
        E_Show_Diamond_Panel = 11,
        [ProtoEnum(Name = "E_Show_GoldBean_Panel", Value = 12)]
        E_Show_GoldBean_Panel = 12,
        [ProtoEnum(Name = "E_Show_RoomCard_Panel", Value = 13)]
        E_Show_RoomCard_Panel = 13,
    }


    /// <summary>
    /// There are six entries, 0 to 5, and each ProtoEnum Value matches its C# value.
    /// </summary>
    [ProtoContract]
    public enum ELobbyCfg
    {
        //房间
        [ProtoEnum(Name = "e_CaiNiao", Value = 0)]
        e_CaiNiao = 0,
        [ProtoEnum(Name = "e_PingMin", Value = 1)]
        e_PingMin = 1,
        [ProtoEnum(Name = "e_FuShang", Value = 2)]
        e_FuShang = 2,
        [ProtoEnum(Name = "e_TuHao", Value = 3)]
        e_TuHao = 3,
        [ProtoEnum(Name = "e_ZunJue", Value = 4)]
        e_ZunJue = 4,
        [ProtoEnum(Name = "e_DiWang", Value = 5)]
        e_DiWang = 5
    }

    /// <summary>
    /// 风筝过关条件
    /// </summary>
    [ProtoContract]
    public enum EKiteTargetType
    {
        //无
        [ProtoEnum(Name = "KT_None", Value = 0)]
        KT_None = 0,

        //收集星星数量
        [ProtoEnum(Name = "KT_Chips", Value = 1)]
        KT_Chips,

        //收集收集物-杯子等
        [ProtoEnum(Name = "KT_Collection", Value = 2)]
        KT_Collection,

        //走过路程距离
        [ProtoEnum(Name = "KT_Distance", Value = 3)]
        KT_Distance,

        //目标-糖果等
        [ProtoEnum(Name = "KT_Goal", Value = 4)]
        KT_Goal
    };

    /// <summary>
    /// Numbering starts at 1, unlike the other enums here. A field of this type left unset holds 0,
    /// which names no member, so a switch over it meets that value in the default branch. The later
    /// members take 2 to 5 from position, matching their ProtoEnum values.
    /// </summary>
    [ProtoContract]
    public enum EKiteTargetRelation
    {
        //与关系
        [ProtoEnum(Name = "KR_AND", Value = 1)]
        KR_AND = 1,

        //或关系
        [ProtoEnum(Name = "KR_OR", Value = 2)]
        KR_OR,

        //大于关系
        [ProtoEnum(Name = "KR_Greater", Value = 3)]
        KR_Greater,

        //等于关系
        [ProtoEnum(Name = "KR_Equal", Value = 4)]
        KR_Equal,

        //英雄技能
        [ProtoEnum(Name = "KR_HeroPower", Value = 5)]
        KR_HeroPower
    };
   
    /// <summary>
    /// 当前过关放置的格子类型
    /// </summary>
    [ProtoContract]
    public enum EKiteTargetCellType
    {
        //无
        [ProtoEnum(Name = "KC_Normal", Value = 0)]
        KC_Normal = 0,

        //收集
        [ProtoEnum(Name = "KC_Collect", Value = 1)]
        KC_Collect
    }
}
