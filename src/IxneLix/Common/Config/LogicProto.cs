/*
 * Defines the fixed option lists that protobuf-net messages and XML settings share: swap hints and
 * bonus kinds, task kinds and states, timers, trigger events, sides, tutorial animations, dialogue
 * moods, quest actions, account linking states and server reply codes. There are no methods or
 * state; each member only pairs a C# name with the integer Value that protobuf writes on the wire
 * and, where XmlEnum is present, with the exact text XmlSerializer reads and writes. Client,
 * server and data files must agree on those pairings. Changing a Value breaks stored or peer
 * messages, and changing an XmlEnum string breaks existing XML files.
 */
namespace IxneLix.Common.Config
{

    /// <summary>
    /// Numbered from 1 with no member at 0, so a zero value matches no named member. That includes
    /// default(ESwapBonusType) and the value of an unset field, and a switch over this type sends
    /// it to the default branch.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum ESwapBonusType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"SwapType_BonusComb", Value = 1)]
        SwapType_BonusComb = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"SwapType_BonusGoalChip", Value = 2)]
        SwapType_BonusGoalChip = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"SwapType_BonusNormalChip", Value = 3)]
        SwapType_BonusNormalChip = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"SwapType_BonusSingle", Value = 4)]
        SwapType_BonusSingle = 4,
    }

    /// <summary>
    /// The three list kinds take 0, 1 and 2, and SwapList_Count is 3, which equals their number.
    /// Inserting a kind before it leaves Count at 3 unless its Value is changed too, and changing
    /// that Value alters what already-stored data means.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum ESwapTipListType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"SwapList_Form", Value = 0)]
        SwapList_Form = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"SwapList_Match", Value = 1)]
        SwapList_Match = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"SwapList_Bonus", Value = 2)]
        SwapList_Bonus = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"SwapList_Count", Value = 3)]
        SwapList_Count = 3,
    }

    /// <summary>
    /// The protobuf contract name and the XmlType name both repeat the C# name, so renaming the
    /// enum in code leaves schema and XML names unchanged. TT_None at 0 is also what an unset timer
    /// type reads as.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ETimerType")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ETimerType")]
    public enum ETimerType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"TT_None", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("TT_None")]
        TT_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"TT_Normal", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("TT_Normal")]
        TT_Normal = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"TT_AutoRestart", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("TT_AutoRestart")]
        TT_AutoRestart = 2,
    }

    /// <summary>
    /// Task kinds from 0 to 5 with no gaps, and Task_None at 0 serves as the default. A new kind
    /// needs a fresh number, since reusing one would make existing data read as the new kind.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ETaskType")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ETaskType")]
    public enum ETaskType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"Task_None", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("Task_None")]
        Task_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"Task_Milestone", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("Task_Milestone")]
        Task_Milestone = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"Task_Quest", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("Task_Quest")]
        Task_Quest = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"Task_SceneBehavior", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum("Task_SceneBehavior")]
        Task_SceneBehavior = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"Task_Dialog", Value = 4)]
        [global::System.Xml.Serialization.XmlEnum("Task_Dialog")]
        Task_Dialog = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"Task_Achievement", Value = 5)]
        [global::System.Xml.Serialization.XmlEnum("Task_Achievement")]
        Task_Achievement = 5,
    }

    /// <summary>
    /// Shares the member names TS_None (0) and TS_Began (2) with ETaskState below, but the two are
    /// separate types, so each use must be qualified. Casting one to the other keeps the number,
    /// not the name. For example, TS_Actived (1) casts to TS_Show (1), and TS_Completed (3) casts
    /// to TS_Finish (3).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ETaskXState")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ETaskXState")]
    public enum ETaskXState
    {

        [global::ProtoBuf.ProtoEnum(Name = @"TS_None", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("TS_None")]
        TS_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Actived", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("TS_Actived")]
        TS_Actived = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Began", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("TS_Began")]
        TS_Began = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Completed", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum("TS_Completed")]
        TS_Completed = 3,
    }

    /// <summary>
    /// Carries protobuf attributes only, with no XmlType or XmlEnum, so its names take no part in
    /// the XML mapping that the attributed enums here define. ET_None at 0 is the default.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum ETriggerType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"ET_None", Value = 0)]
        ET_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"ET_Click", Value = 1)]
        ET_Click = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"ET_Time", Value = 2)]
        ET_Time = 2,
    }

    /// <summary>
    /// Values are sparse and written out explicitly: 0, 10, 100, 101, 111, then 800 to 808. Numbers
    /// in the gaps map to no member, and nothing is derived from a member's position. Moving a
    /// member in the list is therefore harmless, but editing its Value is not.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ETriggerEvent")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ETriggerEvent")]
    public enum ETriggerEvent
    {

        [global::ProtoBuf.ProtoEnum(Name = @"Event_None", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("Event_None")]
        Event_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_ReportOnlinePlayers", Value = 10)]
        [global::System.Xml.Serialization.XmlEnum("Event_ReportOnlinePlayers")]
        Event_ReportOnlinePlayers = 10,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_GameShareDone", Value = 100)]
        [global::System.Xml.Serialization.XmlEnum("Event_GameShareDone")]
        Event_GameShareDone = 100,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_PlayAdVideoDone", Value = 101)]
        [global::System.Xml.Serialization.XmlEnum("Event_PlayAdVideoDone")]
        Event_PlayAdVideoDone = 101,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_ContinueLogin", Value = 111)]
        [global::System.Xml.Serialization.XmlEnum("Event_ContinueLogin")]
        Event_ContinueLogin = 111,

        /// <summary>
        /// From here the members run without gaps up to Event_TaskConfirmReward at 808. A new
        /// member in this run must take an unused number such as 809, because reusing 800–808 would
        /// make earlier data read as the new member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Event_SpendStar", Value = 800)]
        [global::System.Xml.Serialization.XmlEnum("Event_SpendStar")]
        Event_SpendStar = 800,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_TaskCompleted", Value = 801)]
        [global::System.Xml.Serialization.XmlEnum("Event_TaskCompleted")]
        Event_TaskCompleted = 801,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_ActiveTask", Value = 802)]
        [global::System.Xml.Serialization.XmlEnum("Event_ActiveTask")]
        Event_ActiveTask = 802,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_TaskSubStepCompleted", Value = 803)]
        [global::System.Xml.Serialization.XmlEnum("Event_TaskSubStepCompleted")]
        Event_TaskSubStepCompleted = 803,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_SubTaskCompleted", Value = 804)]
        [global::System.Xml.Serialization.XmlEnum("Event_SubTaskCompleted")]
        Event_SubTaskCompleted = 804,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_TaskProgressPoint", Value = 805)]
        [global::System.Xml.Serialization.XmlEnum("Event_TaskProgressPoint")]
        Event_TaskProgressPoint = 805,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_DialogStart", Value = 806)]
        [global::System.Xml.Serialization.XmlEnum("Event_DialogStart")]
        Event_DialogStart = 806,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_BehaviorFinished", Value = 807)]
        [global::System.Xml.Serialization.XmlEnum("Event_BehaviorFinished")]
        Event_BehaviorFinished = 807,

        [global::ProtoBuf.ProtoEnum(Name = @"Event_TaskConfirmReward", Value = 808)]
        [global::System.Xml.Serialization.XmlEnum("Event_TaskConfirmReward")]
        Event_TaskConfirmReward = 808,
    }

    /// <summary>
    /// Protobuf-only counterpart to ETaskXState, with five members from 0 to 4. TS_Close (4) has no
    /// member of the same number in ETaskXState, which stops at 3, so casting it across yields an
    /// unnamed value.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum ETaskState
    {

        [global::ProtoBuf.ProtoEnum(Name = @"TS_None", Value = 0)]
        TS_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Show", Value = 1)]
        TS_Show = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Began", Value = 2)]
        TS_Began = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Finish", Value = 3)]
        TS_Finish = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Close", Value = 4)]
        TS_Close = 4,
    }

    /// <summary>
    /// Step states numbered 0 to 5 in the listed order. A comparison such as &gt;= Step_WaitTimer
    /// follows that numbering, so inserting a state between existing ones would need every later
    /// Value shifted, which changes stored data.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ETaskStepState")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ETaskStepState")]
    public enum ETaskStepState
    {

        [global::ProtoBuf.ProtoEnum(Name = @"Step_None", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("Step_None")]
        Step_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"Step_Began", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("Step_Began")]
        Step_Began = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"Step_WaitSubTask", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("Step_WaitSubTask")]
        Step_WaitSubTask = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"Step_WaitTimer", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum("Step_WaitTimer")]
        Step_WaitTimer = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"Step_ConfirmReward", Value = 4)]
        [global::System.Xml.Serialization.XmlEnum("Step_ConfirmReward")]
        Step_ConfirmReward = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"Step_Completed", Value = 5)]
        [global::System.Xml.Serialization.XmlEnum("Step_Completed")]
        Step_Completed = 5,
    }

    /// <summary>
    /// The eight directions take 0 to 7 going round clockwise from Side_Top, and Side_None sits
    /// outside that range at 8. As a result, default(ESide) and an unset field read as Side_Top,
    /// not Side_None.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ESide")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ESide")]
    public enum ESide
    {

        /// <summary>
        /// Listed first but valued 8, so arithmetic on directions must test for it before using the
        /// value. Opposite sides are 4 apart: for Side_Right, (2 + 4) % 8 = 6 gives Side_Left. The
        /// same formula on Side_None gives (8 + 4) % 8 = 4, which is Side_Bottom, a wrong but
        /// valid-looking result.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Side_None", Value = 8)]
        [global::System.Xml.Serialization.XmlEnum("Side_None")]
        Side_None = 8,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_Top", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("Side_Top")]
        Side_Top = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_TopRight", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("Side_TopRight")]
        Side_TopRight = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_Right", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("Side_Right")]
        Side_Right = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_BottomRight", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum("Side_BottomRight")]
        Side_BottomRight = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_Bottom", Value = 4)]
        [global::System.Xml.Serialization.XmlEnum("Side_Bottom")]
        Side_Bottom = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_BottomLeft", Value = 5)]
        [global::System.Xml.Serialization.XmlEnum("Side_BottomLeft")]
        Side_BottomLeft = 5,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_Left", Value = 6)]
        [global::System.Xml.Serialization.XmlEnum("Side_Left")]
        Side_Left = 6,

        [global::ProtoBuf.ProtoEnum(Name = @"Side_TopLeft", Value = 7)]
        [global::System.Xml.Serialization.XmlEnum("Side_TopLeft")]
        Side_TopLeft = 7,
    }

    /// <summary>
    /// Six animation kinds from 0 to 5, with TA_Static at 0 as the default. Protobuf attributes
    /// only, with no XML mapping attributes.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum ETutorialAnimType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"TA_Static", Value = 0)]
        TA_Static = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"TA_Left", Value = 1)]
        TA_Left = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"TA_Right", Value = 2)]
        TA_Right = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"TA_Up", Value = 3)]
        TA_Up = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"TA_Down", Value = 4)]
        TA_Down = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"TA_Rot", Value = 5)]
        TA_Rot = 5,
    }

    /// <summary>
    /// TS_Move and TS_Click reuse the TS_ prefix of the task state enums but belong only to this
    /// type. TS_Move at 0 is what an unset finish type reads as.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum ETutorialStepFinishType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Move", Value = 0)]
        TS_Move = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_Click", Value = 1)]
        TS_Click = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"TS_EnoughSteps", Value = 2)]
        TS_EnoughSteps = 2,
    }

    /// <summary>
    /// Seventeen moods with no gaps, from Anim_None at 0 to Anim_Shy at 16. In XML each value must
    /// be written exactly as its XmlEnum string, and XmlSerializer rejects text that matches none
    /// of them.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ETalkAnim")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ETalkAnim")]
    public enum ETalkAnim
    {

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_None", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("Anim_None")]
        Anim_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Neutral", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Neutral")]
        Anim_Neutral = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Happy", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Happy")]
        Anim_Happy = 2,

        /// <summary>
        /// The XmlEnum text is identical to the member name, so XML files must use this exact
        /// spelling. Renaming only the C# member keeps both XML and wire data readable, because
        /// neither depends on the code name.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Surpirsed", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Surpirsed")]
        Anim_Surpirsed = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Worried", Value = 4)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Worried")]
        Anim_Worried = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Sad", Value = 5)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Sad")]
        Anim_Sad = 5,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Angry", Value = 6)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Angry")]
        Anim_Angry = 6,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Tired", Value = 7)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Tired")]
        Anim_Tired = 7,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Annoyed", Value = 8)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Annoyed")]
        Anim_Annoyed = 8,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Smug", Value = 9)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Smug")]
        Anim_Smug = 9,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Frantic", Value = 10)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Frantic")]
        Anim_Frantic = 10,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Bored", Value = 11)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Bored")]
        Anim_Bored = 11,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Confused", Value = 12)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Confused")]
        Anim_Confused = 12,

        /// <summary>
        /// As above, the spelling shown is the one XML data must contain, and the wire carries only
        /// 13.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Detemined", Value = 13)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Detemined")]
        Anim_Detemined = 13,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Thoughtful", Value = 14)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Thoughtful")]
        Anim_Thoughtful = 14,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Geeky", Value = 15)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Geeky")]
        Anim_Geeky = 15,

        [global::ProtoBuf.ProtoEnum(Name = @"Anim_Shy", Value = 16)]
        [global::System.Xml.Serialization.XmlEnum("Anim_Shy")]
        Anim_Shy = 16,
    }

    /// <summary>
    /// Quest action kinds. Qaction_Dialogue_End takes 5, after QAction_Build at 4, so the numbers
    /// do not keep the dialogue members together. A range test such as 1 to 2 would miss
    /// Dialogue_End.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public enum EQuestActionType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"QAction_None", Value = 0)]
        QAction_None = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"QAction_Dialogue_Init", Value = 1)]
        QAction_Dialogue_Init = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"QAction_Dialogue", Value = 2)]
        QAction_Dialogue = 2,

        [global::ProtoBuf.ProtoEnum(Name = @"QAction_Behavior", Value = 3)]
        QAction_Behavior = 3,

        [global::ProtoBuf.ProtoEnum(Name = @"QAction_Build", Value = 4)]
        QAction_Build = 4,

        [global::ProtoBuf.ProtoEnum(Name = @"QAction_Dialogue_End", Value = 5)]
        QAction_Dialogue_End = 5,
    }

    /// <summary>
    /// Account linking states from 0 to 3, with ASK_BIND at 0 as the default. The protobuf contract
    /// name, the XmlType name and every XmlEnum string repeat the C# names exactly, so XML data
    /// must spell them as shown.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"E_BIND_ACCOUNT_TYPE")]
    [global::System.Xml.Serialization.XmlType(TypeName = "E_BIND_ACCOUNT_TYPE")]
    public enum E_BIND_ACCOUNT_TYPE
    {

        [global::ProtoBuf.ProtoEnum(Name = @"ASK_BIND", Value = 0)]
        [global::System.Xml.Serialization.XmlEnum("ASK_BIND")]
        ASK_BIND = 0,

        [global::ProtoBuf.ProtoEnum(Name = @"COMFIRE_DEL", Value = 1)]
        [global::System.Xml.Serialization.XmlEnum("COMFIRE_DEL")]
        COMFIRE_DEL = 1,

        [global::ProtoBuf.ProtoEnum(Name = @"REQUIRED_COMFIRE_ASK", Value = 2)]
        [global::System.Xml.Serialization.XmlEnum("REQUIRED_COMFIRE_ASK")]
        REQUIRED_COMFIRE_ASK = 2,

        /// <summary>
        /// The highest linking state. A new state needs 4 or above, because any existing number
        /// would change the meaning of stored or peer data.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"SUCESSED", Value = 3)]
        [global::System.Xml.Serialization.XmlEnum("SUCESSED")]
        SUCESSED = 3,
    }

    /// <summary>
    /// Reply codes with SUCCESS listed first at 2000 and the error codes at 1001–1015. No member is
    /// 0, so default(ES2CBackCode) or an unset field is neither success nor a named error. A
    /// success test must compare against SUCCESS itself, not against zero.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ES2CBackCode")]
    [global::System.Xml.Serialization.XmlType(TypeName = "ES2CBackCode")]
    public enum ES2CBackCode
    {

        /// <summary>
        /// Success is a single code, so comparing a reply to SUCCESS (2000) separates it from every
        /// error code in this type, which all lie between 1001 and 1015.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 2000)]
        [global::System.Xml.Serialization.XmlEnum("SUCCESS")]
        SUCCESS = 2000,

        /// <summary>
        /// The error codes run from 1001 to 1015 without a gap, each written out explicitly, so
        /// moving a member in the list does not change what the server's numbers mean.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ENCRYPT_CODE_ERROR", Value = 1001)]
        [global::System.Xml.Serialization.XmlEnum("ENCRYPT_CODE_ERROR")]
        ENCRYPT_CODE_ERROR = 1001,

        [global::ProtoBuf.ProtoEnum(Name = @"PLAYER_HAS_LOCKED", Value = 1002)]
        [global::System.Xml.Serialization.XmlEnum("PLAYER_HAS_LOCKED")]
        PLAYER_HAS_LOCKED = 1002,

        [global::ProtoBuf.ProtoEnum(Name = @"NAME_HAS_REPEATED", Value = 1003)]
        [global::System.Xml.Serialization.XmlEnum("NAME_HAS_REPEATED")]
        NAME_HAS_REPEATED = 1003,

        [global::ProtoBuf.ProtoEnum(Name = @"REDEEM_INVALID", Value = 1004)]
        [global::System.Xml.Serialization.XmlEnum("REDEEM_INVALID")]
        REDEEM_INVALID = 1004,

        [global::ProtoBuf.ProtoEnum(Name = @"FRIEND_HAS_FULL", Value = 1005)]
        [global::System.Xml.Serialization.XmlEnum("FRIEND_HAS_FULL")]
        FRIEND_HAS_FULL = 1005,

        [global::ProtoBuf.ProtoEnum(Name = @"TODAY_HAS_SIGNED", Value = 1006)]
        [global::System.Xml.Serialization.XmlEnum("TODAY_HAS_SIGNED")]
        TODAY_HAS_SIGNED = 1006,

        [global::ProtoBuf.ProtoEnum(Name = @"RECHARGE_FAILED", Value = 1007)]
        [global::System.Xml.Serialization.XmlEnum("RECHARGE_FAILED")]
        RECHARGE_FAILED = 1007,

        [global::ProtoBuf.ProtoEnum(Name = @"NO_RECHARGE_ID", Value = 1008)]
        [global::System.Xml.Serialization.XmlEnum("NO_RECHARGE_ID")]
        NO_RECHARGE_ID = 1008,

        [global::ProtoBuf.ProtoEnum(Name = @"RECHARGE_HAS_DONE", Value = 1009)]
        [global::System.Xml.Serialization.XmlEnum("RECHARGE_HAS_DONE")]
        RECHARGE_HAS_DONE = 1009,

        [global::ProtoBuf.ProtoEnum(Name = @"LOGIN_CHECK_ERROR", Value = 1010)]
        [global::System.Xml.Serialization.XmlEnum("LOGIN_CHECK_ERROR")]
        LOGIN_CHECK_ERROR = 1010,

        [global::ProtoBuf.ProtoEnum(Name = @"SAVE_SILVER_CHECK_ERROR", Value = 1011)]
        [global::System.Xml.Serialization.XmlEnum("SAVE_SILVER_CHECK_ERROR")]
        SAVE_SILVER_CHECK_ERROR = 1011,

        [global::ProtoBuf.ProtoEnum(Name = @"SAVE_ENERGY_CHECK_ERROR", Value = 1012)]
        [global::System.Xml.Serialization.XmlEnum("SAVE_ENERGY_CHECK_ERROR")]
        SAVE_ENERGY_CHECK_ERROR = 1012,

        [global::ProtoBuf.ProtoEnum(Name = @"NOTICE_NO_REWARD", Value = 1013)]
        [global::System.Xml.Serialization.XmlEnum("NOTICE_NO_REWARD")]
        NOTICE_NO_REWARD = 1013,

        [global::ProtoBuf.ProtoEnum(Name = @"NOTICE_REWARD_RECEIVED", Value = 1014)]
        [global::System.Xml.Serialization.XmlEnum("NOTICE_REWARD_RECEIVED")]
        NOTICE_REWARD_RECEIVED = 1014,

        /// <summary>
        /// The last error code at 1015. A new error needs an unused number such as 1016, and the
        /// client must know it before it can map the server's reply to a name.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"NO_NOTICE", Value = 1015)]
        [global::System.Xml.Serialization.XmlEnum("NO_NOTICE")]
        NO_NOTICE = 1015,
    }

}
