/*
 * Holds the game's shared enums and one callback delegate: actor, asset and instance kinds,
 * particle and skeleton effect categories, analytics event codes, and level and economy settings.
 * The Config enums carry protobuf-net attributes and, in most cases, XmlSerializer attributes too,
 * each repeating the member's own name and number. Those numbers and names are what serialized
 * data stores, so renumbering or renaming a member changes how existing data reads back. Enums
 * without explicit values are numbered from zero in declaration order, so inserting or reordering
 * members shifts every value after the change.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common
{
    /// <summary>
    /// Any method taking a single string and returning void can be attached; the key identifies
    /// which actor finished.
    /// </summary>
    public delegate void ActorComplete(string key);

    /// <summary>
    /// Type_Count is implicitly 2, matching the number of members before it; adding a type before
    /// it keeps the count right, while adding one after it does not.
    /// </summary>
    public enum EActorType
    {
        Item_Type,
        Character_Type,
        Type_Count
    }

    /// <summary>
    /// Asset_Num is implicitly 4, the count of asset kinds, so new kinds go before it.
    /// </summary>
    public enum EAssetType
    {
        Asset_Bone,
        Asset_Material,
        Asset_Mesh,
        Asset_Anim,
        Asset_Num
    }

    /// <summary>
    /// Numbering starts at 1, so default(EInstanceType) is 0, a value that names no member.
    /// </summary>
    public enum EInstanceType
    {
        Player = 1,
        NPC = 2,
        ObjectsWithBones = 3,
        ObjectsWithoutBones = 4,
        Wing = 5,
        Pet = 6,
        Mount = 7,
        Title = 8
    }

    /// <summary>
    /// Unknown is 0 and is therefore what an unset field holds; the other members follow in order,
    /// for example RocketEffect is 17.
    /// </summary>
    public enum EParticleType
    {
        Unknown,
        BombEffect,
        KiteTrailEffect,
        KiteEffect,
        KiteFlyingPrefab,
        DestroyChipEffect,
        HitChipEffect,
        HRocketEffect,
        VRocketEffect,
        RainbowEffect,
        RainbowLightningEffect,
        RainbowLightPathEffect,
        RainbowEndEffect,
        Static,
        UI,
        Other,
        ChipDestroy,
        RocketEffect,
        ChipIdleEffect,
        ChipBirthEffect
    }

    /// <summary>
    /// Unknown is 0 and is the default, as in EParticleType.
    /// </summary>
    public enum ESpineType
    {
        Unknown,
        Color,
        Bonus,
        Block,
        Cell,
        Edge,
        Wall,
        Arrow,
        FoamSet,
        Jelly,
        JellySet,
        Mail,
        Other
    }
}

namespace IxneLix.Common.BI
{
    public enum eBIEventType
    {
        PlayerRegister,
        PlayerLogin,
        PlayerOut,
        Tutorials,
        LevelBegin,
        LevelFinish,
        Lives,
        Revenue,
        Token,
        Quest,
        Building,
        Dialogue,
        Selection
    }

    /// <summary>
    /// Values have gaps: 4, 7 to 9, 12 to 14 and 17 to 19 name nothing, and neither does the
    /// default 0. Casting such an int yields an unnamed value that Enum.IsDefined rejects.
    /// </summary>
    public enum eBITokenActionSource
    {
        StartLevel = 1,
        PassLevel = 2,
        CancelLevel = 3,
        BeginQuest = 5,
        AddStep = 6,
        Auto = 10,
        Award = 11,
        BuyBoosters = 15,
        BuyLives = 16,
        Other = 20
    }

    /// <summary>
    /// Starts at 1, so an unset value (0) is neither Add nor Cost.
    /// </summary>
    public enum eBITokenOpt
    {
        Add = 1,
        Cost = 2
    }

    public enum eDialogueClick
    {
        None,
        Skip,
        Next
    }

    /// <summary>
    /// Cancel is 0, so an unset level state reads as Cancel.
    /// </summary>
    public enum eLevelState
    {
        Cancel,
        Failed,
        Succeed
    }

    /// <summary>
    /// How free lives were gained (the actionDetail of a lives record).
    /// </summary>
    public enum eBILiveFreeGetType
    {
        Time = 1
    }
}

namespace IxneLix.Common.Config
{
    /// <summary>
    /// ProtoEnum repeats each member's name and number; when editing, keep them equal to the
    /// declared member.
    /// </summary>
    [ProtoContract]
    public enum EActionType
    {
        [ProtoEnum(Name = "Action_None", Value = 0)]
        Action_None = 0,
        [ProtoEnum(Name = "Action_Move", Value = 1)]
        Action_Move = 1,
        [ProtoEnum(Name = "Action_Idle", Value = 2)]
        Action_Idle = 2,
        [ProtoEnum(Name = "Action_Talking", Value = 3)]
        Action_Talking = 3,
        [ProtoEnum(Name = "Action_Dialog", Value = 4)]
        Action_Dialog = 4
    }

    [ProtoContract]
    public enum EActorElementType
    {
        [ProtoEnum(Name = "Actor_None", Value = 0)]
        Actor_None = 0,
        [ProtoEnum(Name = "Actor_Body", Value = 1)]
        Actor_Body = 1,
        [ProtoEnum(Name = "Actor_Hair", Value = 2)]
        Actor_Hair = 2,
        [ProtoEnum(Name = "Actor_Face", Value = 3)]
        Actor_Face = 3,
        /// <summary>
        /// Actor_Count is set explicitly to 4, one past the last element kind.
        /// </summary>
        [ProtoEnum(Name = "Actor_Count", Value = 4)]
        Actor_Count = 4
    }

    [ProtoContract]
    public enum EBgPos
    {
        [ProtoEnum(Name = "EBg_None", Value = 0)]
        EBg_None = 0,
        [ProtoEnum(Name = "EBg_All", Value = 1)]
        EBg_All = 1,
        [ProtoEnum(Name = "EBg_Left_Half", Value = 2)]
        EBg_Left_Half = 2,
        [ProtoEnum(Name = "EBg_Right_Half", Value = 3)]
        EBg_Right_Half = 3
    }

    /// <summary>
    /// XmlType and XmlEnum make XmlSerializer write the member text, such as BT_Block, instead of
    /// the number, so the XmlEnum string has to match what stored XML holds.
    /// </summary>
    [ProtoContract(Name = "EBlockType")]
    [XmlType(TypeName = "EBlockType")]
    public enum EBlockType
    {
        [ProtoEnum(Name = "BT_None", Value = 0)]
        [XmlEnum("BT_None")]
        BT_None = 0,
        [ProtoEnum(Name = "BT_Block", Value = 1)]
        [XmlEnum("BT_Block")]
        BT_Block = 1,
        [ProtoEnum(Name = "BT_Branch", Value = 2)]
        [XmlEnum("BT_Branch")]
        BT_Branch = 2,
        [ProtoEnum(Name = "BT_Weed", Value = 3)]
        [XmlEnum("BT_Weed")]
        BT_Weed = 3,
        [ProtoEnum(Name = "BT_BrushWood", Value = 4)]
        [XmlEnum("BT_BrushWood")]
        BT_BrushWood = 4,
        [ProtoEnum(Name = "BT_Carton", Value = 5)]
        [XmlEnum("BT_Carton")]
        BT_Carton = 5
    }

    [ProtoContract(Name = "EBonusType")]
    [XmlType(TypeName = "EBonusType")]
    public enum EBonusType
    {
        [ProtoEnum(Name = "Bonus_None", Value = 0)]
        [XmlEnum("Bonus_None")]
        Bonus_None = 0,
        [ProtoEnum(Name = "Bonus_Kite", Value = 1)]
        [XmlEnum("Bonus_Kite")]
        Bonus_Kite = 1,
        [ProtoEnum(Name = "Bonus_Bomb", Value = 2)]
        [XmlEnum("Bonus_Bomb")]
        Bonus_Bomb = 2,
        [ProtoEnum(Name = "Bonus_VRocket", Value = 3)]
        [XmlEnum("Bonus_VRocket")]
        Bonus_VRocket = 3,
        [ProtoEnum(Name = "Bonus_HRocket", Value = 4)]
        [XmlEnum("Bonus_HRocket")]
        Bonus_HRocket = 4,
        [ProtoEnum(Name = "Bonus_Rainbow", Value = 5)]
        [XmlEnum("Bonus_Rainbow")]
        Bonus_Rainbow = 5,
        /// <summary>
        /// This is a value of its own, not a bit combination: 3 | 4 would be 7, and the enum is not
        /// marked as flags.
        /// </summary>
        [ProtoEnum(Name = "Bonus_HRocket_Or_VRocket", Value = 6)]
        [XmlEnum("Bonus_HRocket_Or_VRocket")]
        Bonus_HRocket_Or_VRocket = 6
    }

    /// <summary>
    /// Unlike the other config enums, these members have no prefix, so None and Bonus are the
    /// serialized names exactly as written.
    /// </summary>
    [ProtoContract(Name = "EBoostersType")]
    [XmlType(TypeName = "EBoostersType")]
    public enum EBoostersType
    {
        [ProtoEnum(Name = "None", Value = 0)]
        [XmlEnum("None")]
        None = 0,
        [ProtoEnum(Name = "Bonus", Value = 1)]
        [XmlEnum("Bonus")]
        Bonus = 1,
        [ProtoEnum(Name = "AddStep", Value = 2)]
        [XmlEnum("AddStep")]
        AddStep = 2,
        [ProtoEnum(Name = "Destroy_Element", Value = 3)]
        [XmlEnum("Destroy_Element")]
        Destroy_Element = 3,
        [ProtoEnum(Name = "Enhance_bonus_effect", Value = 4)]
        [XmlEnum("Enhance_bonus_effect")]
        Enhance_bonus_effect = 4,
        [ProtoEnum(Name = "Shuffle", Value = 5)]
        [XmlEnum("Shuffle")]
        Shuffle = 5,
        [ProtoEnum(Name = "Swap", Value = 6)]
        [XmlEnum("Swap")]
        Swap = 6,
        [ProtoEnum(Name = "Create_bonus_effect", Value = 7)]
        [XmlEnum("Create_bonus_effect")]
        Create_bonus_effect = 7
    }

    /// <summary>
    /// Only protobuf attributes here; XmlSerializer would fall back to the member names BC_Default
    /// and BC_Scalable.
    /// </summary>
    [ProtoContract]
    public enum EBuildingClickType
    {
        [ProtoEnum(Name = "BC_Default", Value = 0)]
        BC_Default = 0,
        [ProtoEnum(Name = "BC_Scalable", Value = 1)]
        BC_Scalable = 1
    }

    /// <summary>
    /// BS_New is 0, so a building with no stored state starts as new.
    /// </summary>
    [ProtoContract(Name = "EBuildingState")]
    [XmlType(TypeName = "EBuildingState")]
    public enum EBuildingState
    {
        [ProtoEnum(Name = "BS_New", Value = 0)]
        [XmlEnum("BS_New")]
        BS_New = 0,
        [ProtoEnum(Name = "BS_Building", Value = 1)]
        [XmlEnum("BS_Building")]
        BS_Building = 1,
        [ProtoEnum(Name = "BS_Done", Value = 2)]
        [XmlEnum("BS_Done")]
        BS_Done = 2
    }

    /// <summary>
    /// Cell_None is 0 and is therefore the state of a default cell value.
    /// </summary>
    [ProtoContract(Name = "ECellState")]
    [XmlType(TypeName = "ECellState")]
    public enum ECellState
    {
        [ProtoEnum(Name = "Cell_None", Value = 0)]
        [XmlEnum("Cell_None")]
        Cell_None = 0,
        [ProtoEnum(Name = "Cell_Blocked", Value = 1)]
        [XmlEnum("Cell_Blocked")]
        Cell_Blocked = 1,
        [ProtoEnum(Name = "Cell_FallStart", Value = 2)]
        [XmlEnum("Cell_FallStart")]
        Cell_FallStart = 2,
        [ProtoEnum(Name = "Cell_FallMove", Value = 3)]
        [XmlEnum("Cell_FallMove")]
        Cell_FallMove = 3,
        [ProtoEnum(Name = "Cell_StableFilled", Value = 4)]
        [XmlEnum("Cell_StableFilled")]
        Cell_StableFilled = 4
    }

    /// <summary>
    /// CS_Busy is 0, so an unset character state reads as busy, not free.
    /// </summary>
    [ProtoContract(Name = "ECharacterState")]
    [XmlType(TypeName = "ECharacterState")]
    public enum ECharacterState
    {
        [ProtoEnum(Name = "CS_Busy", Value = 0)]
        [XmlEnum("CS_Busy")]
        CS_Busy = 0,
        [ProtoEnum(Name = "CS_Free", Value = 1)]
        [XmlEnum("CS_Free")]
        CS_Free = 1
    }

    [ProtoContract(Name = "EChipAction")]
    [XmlType(TypeName = "EChipAction")]
    public enum EChipAction
    {
        [ProtoEnum(Name = "Chip_None", Value = 0)]
        [XmlEnum("Chip_None")]
        Chip_None = 0,
        [ProtoEnum(Name = "Chip_Moved", Value = 1)]
        [XmlEnum("Chip_Moved")]
        Chip_Moved = 1,
        [ProtoEnum(Name = "Chip_Clicked", Value = 2)]
        [XmlEnum("Chip_Clicked")]
        Chip_Clicked = 2
    }

    /// <summary>
    /// Collect_Fly is 0 and is used whenever no display type is stored.
    /// </summary>
    [ProtoContract(Name = "ECollectDisplayType")]
    [XmlType(TypeName = "ECollectDisplayType")]
    public enum ECollectDisplayType
    {
        [ProtoEnum(Name = "Collect_Fly", Value = 0)]
        [XmlEnum("Collect_Fly")]
        Collect_Fly = 0,
        [ProtoEnum(Name = "Collect_NoAnim", Value = 1)]
        [XmlEnum("Collect_NoAnim")]
        Collect_NoAnim = 1,
        [ProtoEnum(Name = "Collect_AnimThenFly", Value = 2)]
        [XmlEnum("Collect_AnimThenFly")]
        Collect_AnimThenFly = 2,
        [ProtoEnum(Name = "Collect_Custom", Value = 3)]
        [XmlEnum("Collect_Custom")]
        Collect_Custom = 3,
        // what a chip without a PBChipCollect entry gets: the plain fly
        Collect_ImmediateFly = Collect_Fly
    }

    /// <summary>
    /// Currency_None is 0; stars and coins are 1 and 2 in serialized data.
    /// </summary>
    [ProtoContract]
    public enum ECurrencyType
    {
        [ProtoEnum(Name = "Currency_None", Value = 0)]
        Currency_None = 0,
        [ProtoEnum(Name = "Currency_Star", Value = 1)]
        Currency_Star = 1,
        [ProtoEnum(Name = "Currency_Coin", Value = 2)]
        Currency_Coin = 2
    }
}
