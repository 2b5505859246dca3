/*
 * Protobuf-net record of 52 tagged settings whose names cover cull and clip distances, quality
 * levels, entity counts and display toggles. It holds ten floats, twenty-five ints and seventeen
 * bools, with tags 1 through 52 in declaration order and no gaps. Each property is a plain field
 * with no validation, so related values such as a current count, its maximum and its limit are
 * stored independently, and nothing keeps one within another. Fields absent from the data keep
 * their initializers of 0 or false, and ToString prints every field in tag order.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public class ConfQualityInfo
  {
    public ConfQualityInfo() {}
    
    /// <summary>
    /// Tags 1 to 7 are floats named as per-layer clip or cull distances. The class attaches no unit
    /// and accepts zero or negative values as given.
    /// </summary>
    private float _StaticObjectLayerClipDistance = default(float);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="StaticObjectLayerClipDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float StaticObjectLayerClipDistance
    {
      get { return _StaticObjectLayerClipDistance; }
      set { _StaticObjectLayerClipDistance = value; }
    }
    /// <summary>
    /// "Clip" and "Cull" in these names are stored identically. Nothing in the class treats the two
    /// kinds differently.
    /// </summary>
    private float _StaticEffectLayerCullDistance = default(float);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="StaticEffectLayerCullDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float StaticEffectLayerCullDistance
    {
      get { return _StaticEffectLayerCullDistance; }
      set { _StaticEffectLayerCullDistance = value; }
    }
    /// <summary>
    /// Tag 3 is a float like its neighbours. Its default of 0 is also what a reader sees when the
    /// tag is missing.
    /// </summary>
    private float _VegetationLayerCullDistance = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="VegetationLayerCullDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float VegetationLayerCullDistance
    {
      get { return _VegetationLayerCullDistance; }
      set { _VegetationLayerCullDistance = value; }
    }
    /// <summary>
    /// DynamicObjectLayerClipDistance at tag 4 is a separate value from
    /// StaticObjectLayerClipDistance at tag 1; setting one leaves the other unchanged.
    /// </summary>
    private float _DynamicObjectLayerClipDistance = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="DynamicObjectLayerClipDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float DynamicObjectLayerClipDistance
    {
      get { return _DynamicObjectLayerClipDistance; }
      set { _DynamicObjectLayerClipDistance = value; }
    }
    /// <summary>
    /// The Player, Monster and NPC distances at tags 5 to 7 are separate floats.
    /// PetLayerCullDistance joins this group only at tag 50, so code that walks these distances by
    /// tag must not assume they are consecutive.
    /// </summary>
    private float _PlayerLayerCullDistance = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="PlayerLayerCullDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float PlayerLayerCullDistance
    {
      get { return _PlayerLayerCullDistance; }
      set { _PlayerLayerCullDistance = value; }
    }
    private float _MonsterLayerCullDistance = default(float);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="MonsterLayerCullDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float MonsterLayerCullDistance
    {
      get { return _MonsterLayerCullDistance; }
      set { _MonsterLayerCullDistance = value; }
    }
    private float _NPCLayerCullDistance = default(float);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="NPCLayerCullDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float NPCLayerCullDistance
    {
      get { return _NPCLayerCullDistance; }
      set { _NPCLayerCullDistance = value; }
    }
    /// <summary>
    /// QualitySettingsLevel is a raw int, and no range is enforced. A level of -1 or 99 serializes
    /// and reads back unchanged.
    /// </summary>
    private int _QualitySettingsLevel = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="QualitySettingsLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int QualitySettingsLevel
    {
      get { return _QualitySettingsLevel; }
      set { _QualitySettingsLevel = value; }
    }
    /// <summary>
    /// CombineVertexCount is an int, so values above int.MaxValue cannot be held, and a negative
    /// value is stored as given.
    /// </summary>
    private int _CombineVertexCount = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name="CombineVertexCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CombineVertexCount
    {
      get { return _CombineVertexCount; }
      set { _CombineVertexCount = value; }
    }
    /// <summary>
    /// ShaderLod at tag 10 is an int like QualitySettingsLevel. The two are independent fields, and
    /// neither is derived from the other.
    /// </summary>
    private int _ShaderLod = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name="ShaderLod", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ShaderLod
    {
      get { return _ShaderLod; }
      set { _ShaderLod = value; }
    }
    /// <summary>
    /// ScreenScale is tag 11 but prints at placeholder {10}, because format placeholders start at 0
    /// while tags start at 1. That off-by-one holds for every field in this class.
    /// </summary>
    private float _ScreenScale = default(float);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name="ScreenScale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float ScreenScale
    {
      get { return _ScreenScale; }
      set { _ScreenScale = value; }
    }
    /// <summary>
    /// Tags 12 to 15 are bools. False is both the initializer and the protobuf default, so a false
    /// toggle reads back false whether or not it was written.
    /// </summary>
    private bool _ScreenBloom = default(bool);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name="ScreenBloom", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool ScreenBloom
    {
      get { return _ScreenBloom; }
      set { _ScreenBloom = value; }
    }
    /// <summary>
    /// DepthOfField at tag 13 stands alone; nothing here sets it from QualitySettingsLevel or any
    /// other field.
    /// </summary>
    private bool _DepthOfField = default(bool);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name="DepthOfField", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool DepthOfField
    {
      get { return _DepthOfField; }
      set { _DepthOfField = value; }
    }
    private bool _FootEffect = default(bool);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name="FootEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool FootEffect
    {
      get { return _FootEffect; }
      set { _FootEffect = value; }
    }
    private bool _DistortEffect = default(bool);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name="DistortEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool DistortEffect
    {
      get { return _DistortEffect; }
      set { _DistortEffect = value; }
    }
    /// <summary>
    /// ShadowQuality, WeatherQuality and AntiAliasing at tags 16 to 18 are int levels with no enum
    /// behind them, so any integer is accepted.
    /// </summary>
    private int _ShadowQuality = default(int);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name="ShadowQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ShadowQuality
    {
      get { return _ShadowQuality; }
      set { _ShadowQuality = value; }
    }
    private int _WeatherQuality = default(int);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name="WeatherQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int WeatherQuality
    {
      get { return _WeatherQuality; }
      set { _WeatherQuality = value; }
    }
    private int _AntiAliasing = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name="AntiAliasing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int AntiAliasing
    {
      get { return _AntiAliasing; }
      set { _AntiAliasing = value; }
    }
    /// <summary>
    /// ClipPlaneDistance is an int, unlike the float layer distances at tags 1 to 7, so a
    /// fractional distance such as 150.5 cannot be stored here.
    /// </summary>
    private int _ClipPlaneDistance = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name="ClipPlaneDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ClipPlaneDistance
    {
      get { return _ClipPlaneDistance; }
      set { _ClipPlaneDistance = value; }
    }
    /// <summary>
    /// ParticleBalanceCount, BubbleChatCount and HeadBarCount at tags 20 to 22 are plain counts.
    /// Zero is both their initializer and what a reader sees when the tag is absent.
    /// </summary>
    private int _ParticleBalanceCount = default(int);
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name="ParticleBalanceCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ParticleBalanceCount
    {
      get { return _ParticleBalanceCount; }
      set { _ParticleBalanceCount = value; }
    }
    private int _BubbleChatCount = default(int);
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name="BubbleChatCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int BubbleChatCount
    {
      get { return _BubbleChatCount; }
      set { _BubbleChatCount = value; }
    }
    private int _HeadBarCount = default(int);
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name="HeadBarCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int HeadBarCount
    {
      get { return _HeadBarCount; }
      set { _HeadBarCount = value; }
    }
    /// <summary>
    /// MaxPlayerCount, CurPlayerCount and PlayerCountLimit at tags 23 to 25 have three independent
    /// setters. For example, with Max 50, Cur 80 and Limit 30, all three are stored and printed as
    /// given, because nothing here compares them.
    /// </summary>
    private int _MaxPlayerCount = default(int);
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name="MaxPlayerCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaxPlayerCount
    {
      get { return _MaxPlayerCount; }
      set { _MaxPlayerCount = value; }
    }
    private int _CurPlayerCount = default(int);
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name="CurPlayerCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurPlayerCount
    {
      get { return _CurPlayerCount; }
      set { _CurPlayerCount = value; }
    }
    private int _PlayerCountLimit = default(int);
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name="PlayerCountLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PlayerCountLimit
    {
      get { return _PlayerCountLimit; }
      set { _PlayerCountLimit = value; }
    }
    /// <summary>
    /// VisibleEntityChangeRate at tag 26 is an int with no stated unit or range, and it is not tied
    /// to the player counts above it.
    /// </summary>
    private int _VisibleEntityChangeRate = default(int);
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name="VisibleEntityChangeRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int VisibleEntityChangeRate
    {
      get { return _VisibleEntityChangeRate; }
      set { _VisibleEntityChangeRate = value; }
    }
    /// <summary>
    /// The Ogre fields at tags 27 to 29 follow the same Max, Cur and Limit pattern as the player
    /// fields, again with no check between the three.
    /// </summary>
    private int _MaxOgreCount = default(int);
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name="MaxOgreCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaxOgreCount
    {
      get { return _MaxOgreCount; }
      set { _MaxOgreCount = value; }
    }
    private int _CurOgreCount = default(int);
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name="CurOgreCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurOgreCount
    {
      get { return _CurOgreCount; }
      set { _CurOgreCount = value; }
    }
    private int _OgreCountLimit = default(int);
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name="OgreCountLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OgreCountLimit
    {
      get { return _OgreCountLimit; }
      set { _OgreCountLimit = value; }
    }
    /// <summary>
    /// The pet fields at tags 30 to 32 repeat that pattern. VisiblePetChangeRate at tag 33 mirrors
    /// VisibleEntityChangeRate at tag 26 but is stored separately from it.
    /// </summary>
    private int _MaxPetCount = default(int);
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name="MaxPetCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaxPetCount
    {
      get { return _MaxPetCount; }
      set { _MaxPetCount = value; }
    }
    private int _CurPetCount = default(int);
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name="CurPetCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurPetCount
    {
      get { return _CurPetCount; }
      set { _CurPetCount = value; }
    }
    private int _PetCountLimit = default(int);
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name="PetCountLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PetCountLimit
    {
      get { return _PetCountLimit; }
      set { _PetCountLimit = value; }
    }
    private int _VisiblePetChangeRate = default(int);
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name="VisiblePetChangeRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int VisiblePetChangeRate
    {
      get { return _VisiblePetChangeRate; }
      set { _VisiblePetChangeRate = value; }
    }
    /// <summary>
    /// MaxWingCount is a single int with no Cur or Limit partner. IsShowWing at tag 44 is a
    /// separate bool, and the class does not link the two.
    /// </summary>
    private int _MaxWingCount = default(int);
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name="MaxWingCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaxWingCount
    {
      get { return _MaxWingCount; }
      set { _MaxWingCount = value; }
    }
    /// <summary>
    /// MaxCinemaWeight at tag 35 and IsCinema at tag 36 are independent; a weight can be set while
    /// IsCinema is false.
    /// </summary>
    private int _MaxCinemaWeight = default(int);
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name="MaxCinemaWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaxCinemaWeight
    {
      get { return _MaxCinemaWeight; }
      set { _MaxCinemaWeight = value; }
    }
    private bool _IsCinema = default(bool);
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name="IsCinema", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsCinema
    {
      get { return _IsCinema; }
      set { _IsCinema = value; }
    }
    /// <summary>
    /// ParticleLevel at tag 37 is an int distinct from ParticleBalanceCount at tag 20; setting one
    /// leaves the other unchanged.
    /// </summary>
    private int _ParticleLevel = default(int);
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name="ParticleLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ParticleLevel
    {
      get { return _ParticleLevel; }
      set { _ParticleLevel = value; }
    }
    /// <summary>
    /// Tags 38 to 41 are bool toggles. Each reads back false when absent from the data.
    /// </summary>
    private bool _IsFxShow = default(bool);
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name="IsFxShow", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsFxShow
    {
      get { return _IsFxShow; }
      set { _IsFxShow = value; }
    }
    private bool _IsFashion = default(bool);
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name="IsFashion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsFashion
    {
      get { return _IsFashion; }
      set { _IsFashion = value; }
    }
    private bool _PlayOtherFx = default(bool);
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name="PlayOtherFx", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool PlayOtherFx
    {
      get { return _PlayOtherFx; }
      set { _PlayOtherFx = value; }
    }
    private bool _IsFlyFx = default(bool);
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name="IsFlyFx", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsFlyFx
    {
      get { return _IsFlyFx; }
      set { _IsFlyFx = value; }
    }
    /// <summary>
    /// MaxEventInvokePF sits among bool toggles but is an int, so its tag 42 carries a varint
    /// number rather than a true/false flag.
    /// </summary>
    private int _MaxEventInvokePF = default(int);
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name="MaxEventInvokePF", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaxEventInvokePF
    {
      get { return _MaxEventInvokePF; }
      set { _MaxEventInvokePF = value; }
    }
    private bool _PlayBuffFx = default(bool);
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name="PlayBuffFx", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool PlayBuffFx
    {
      get { return _PlayBuffFx; }
      set { _PlayBuffFx = value; }
    }
    private bool _IsShowWing = default(bool);
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name="IsShowWing", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsShowWing
    {
      get { return _IsShowWing; }
      set { _IsShowWing = value; }
    }
    /// <summary>
    /// The wire data uses only tag numbers, so renaming a property such as IsShowDaynNight or
    /// IsShowScenceDetails does not break stored data. The Name string, however, controls the field
    /// name protobuf-net reports.
    /// </summary>
    private bool _IsShowDaynNight = default(bool);
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name="IsShowDaynNight", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsShowDaynNight
    {
      get { return _IsShowDaynNight; }
      set { _IsShowDaynNight = value; }
    }
    private bool _IsShowScenceDetails = default(bool);
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name="IsShowScenceDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsShowScenceDetails
    {
      get { return _IsShowScenceDetails; }
      set { _IsShowScenceDetails = value; }
    }
    /// <summary>
    /// IsShowUserName, IsShowWaterReflection and IsShowBarrage at tags 47 to 49 are independent
    /// bools, with no shared switch over them.
    /// </summary>
    private bool _IsShowUserName = default(bool);
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name="IsShowUserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsShowUserName
    {
      get { return _IsShowUserName; }
      set { _IsShowUserName = value; }
    }
    private bool _IsShowWaterReflection = default(bool);
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name="IsShowWaterReflection", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsShowWaterReflection
    {
      get { return _IsShowWaterReflection; }
      set { _IsShowWaterReflection = value; }
    }
    private bool _IsShowBarrage = default(bool);
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name="IsShowBarrage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsShowBarrage
    {
      get { return _IsShowBarrage; }
      set { _IsShowBarrage = value; }
    }
    /// <summary>
    /// PetLayerCullDistance is a float at tag 50 and prints at placeholder {49}. It is set apart
    /// from the other layer distances at tags 1 to 7.
    /// </summary>
    private float _PetLayerCullDistance = default(float);
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name="PetLayerCullDistance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float PetLayerCullDistance
    {
      get { return _PetLayerCullDistance; }
      set { _PetLayerCullDistance = value; }
    }
    /// <summary>
    /// HasHightScreenResolution at tag 51 and ScreenResolution at tag 52 are separate.
    /// ScreenResolution keeps whatever float it was given even when the bool is false.
    /// </summary>
    private bool _HasHightScreenResolution = default(bool);
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name="HasHightScreenResolution", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool HasHightScreenResolution
    {
      get { return _HasHightScreenResolution; }
      set { _HasHightScreenResolution = value; }
    }
    private float _ScreenResolution = default(float);
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name="ScreenResolution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public float ScreenResolution
    {
      get { return _ScreenResolution; }
      set { _ScreenResolution = value; }
    }
    /// <summary>
    /// The format string has 52 placeholders, {0} to {51}, and the arguments follow tag order. A
    /// new field needs tag 53, a placeholder {52} and an argument appended at the end. A
    /// placeholder index without a matching argument throws FormatException at run time.
    /// </summary>
    public override string ToString() {
      return string.Format("[ConfQualityInfo]{{StaticObjectLayerClipDistance:{0}, StaticEffectLayerCullDistance:{1}, VegetationLayerCullDistance:{2}, DynamicObjectLayerClipDistance:{3}, PlayerLayerCullDistance:{4}, MonsterLayerCullDistance:{5}, NPCLayerCullDistance:{6}, QualitySettingsLevel:{7}, CombineVertexCount:{8}, ShaderLod:{9}, ScreenScale:{10}, ScreenBloom:{11}, DepthOfField:{12}, FootEffect:{13}, DistortEffect:{14}, ShadowQuality:{15}, WeatherQuality:{16}, AntiAliasing:{17}, ClipPlaneDistance:{18}, ParticleBalanceCount:{19}, BubbleChatCount:{20}, HeadBarCount:{21}, MaxPlayerCount:{22}, CurPlayerCount:{23}, PlayerCountLimit:{24}, VisibleEntityChangeRate:{25}, MaxOgreCount:{26}, CurOgreCount:{27}, OgreCountLimit:{28}, MaxPetCount:{29}, CurPetCount:{30}, PetCountLimit:{31}, VisiblePetChangeRate:{32}, MaxWingCount:{33}, MaxCinemaWeight:{34}, IsCinema:{35}, ParticleLevel:{36}, IsFxShow:{37}, IsFashion:{38}, PlayOtherFx:{39}, IsFlyFx:{40}, MaxEventInvokePF:{41}, PlayBuffFx:{42}, IsShowWing:{43}, IsShowDaynNight:{44}, IsShowScenceDetails:{45}, IsShowUserName:{46}, IsShowWaterReflection:{47}, IsShowBarrage:{48}, PetLayerCullDistance:{49}, HasHightScreenResolution:{50}, ScreenResolution:{51}}}", StaticObjectLayerClipDistance, StaticEffectLayerCullDistance, VegetationLayerCullDistance, DynamicObjectLayerClipDistance, PlayerLayerCullDistance, MonsterLayerCullDistance, NPCLayerCullDistance, QualitySettingsLevel, CombineVertexCount, ShaderLod, ScreenScale, ScreenBloom, DepthOfField, FootEffect, DistortEffect, ShadowQuality, WeatherQuality, AntiAliasing, ClipPlaneDistance, ParticleBalanceCount, BubbleChatCount, HeadBarCount, MaxPlayerCount, CurPlayerCount, PlayerCountLimit, VisibleEntityChangeRate, MaxOgreCount, CurOgreCount, OgreCountLimit, MaxPetCount, CurPetCount, PetCountLimit, VisiblePetChangeRate, MaxWingCount, MaxCinemaWeight, IsCinema, ParticleLevel, IsFxShow, IsFashion, PlayOtherFx, IsFlyFx, MaxEventInvokePF, PlayBuffFx, IsShowWing, IsShowDaynNight, IsShowScenceDetails, IsShowUserName, IsShowWaterReflection, IsShowBarrage, PetLayerCullDistance, HasHightScreenResolution, ScreenResolution);
			}
	}
}
