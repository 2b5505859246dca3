/*
 * Aggregates a whole player's saved state: account, booster bag, task data and balance as nested
 * messages, plus lists of buildings, characters, events, completed actions, map status, permits,
 * public areas, blueprints and roads. Nested objects default to null and are left out of the
 * output. Lists start empty and receive repeated entries when read. Protobuf tag numbers, not
 * declaration order, identify each field, and the same number serves as the XML element order.
 */
namespace IxneLix.Common.Config
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Xml.Serialization;
  
  [Serializable, ProtoContract(Name="PBPlayerProfile")]
  [XmlType(TypeName="PBPlayerProfile")]
  public class PBPlayerProfile
  {
    
    /// <summary>
    /// Null unless set. Code reading a loaded profile must check for null before using the account.
    /// </summary>
    [XmlElement("account", Order=1), DefaultValue((string) null)]
    [ProtoMember(1, IsRequired=false, Name="account", DataFormat=DataFormat.Default)]
    public PBUserAccount account = null;
    [XmlAttribute("flag"), DefaultValue(0)]
    [ProtoMember(2, IsRequired=false, Name="flag", DataFormat=DataFormat.TwosComplement)]
    public int flag = 0;
    [XmlAttribute("current_level_no"), DefaultValue(0)]
    [ProtoMember(3, IsRequired=false, Name="current_level_no", DataFormat=DataFormat.TwosComplement)]
    public int current_level_no = 0;
    /// <summary>
    /// The booster bag, task data and balance are each null by default. A profile built from a
    /// fresh constructor has none of them until they are assigned.
    /// </summary>
    [XmlElement("booster_bag", Order=4), DefaultValue((string) null)]
    [ProtoMember(4, IsRequired=false, Name="booster_bag", DataFormat=DataFormat.Default)]
    public PBBoosterBag booster_bag = null;
    [XmlElement("task_data", Order=5), DefaultValue((string) null)]
    [ProtoMember(5, IsRequired=false, Name="task_data", DataFormat=DataFormat.Default)]
    public PBPlayerTaskData task_data = null;
    [XmlElement("balance", Order=6), DefaultValue((string) null)]
    [ProtoMember(6, IsRequired=false, Name="balance", DataFormat=DataFormat.Default)]
    public PBPlayerBalance balance = null;
    [XmlAttribute("cur_map_id"), DefaultValue("")]
    [ProtoMember(7, IsRequired=false, Name="cur_map_id", DataFormat=DataFormat.Default)]
    public string cur_map_id = string.Empty;
    /// <summary>
    /// Tags jump from 8 to 10 here. Existing numbers cannot change without breaking data already
    /// stored in the old layout.
    /// </summary>
    [XmlElement("building_datas", Order=8)]
    [ProtoMember(8, Name="building_datas", DataFormat=DataFormat.Default)]
    public List<PBBuildingData> building_datas = new List<PBBuildingData>();
    [XmlElement("character_datas", Order=10)]
    [ProtoMember(10, Name="character_datas", DataFormat=DataFormat.Default)]
    public List<PBCharacterData> character_datas = new List<PBCharacterData>();
    [XmlElement("evt_datas", Order=11)]
    [ProtoMember(11, Name="evt_datas", DataFormat=DataFormat.Default)]
    public List<PBPlayerEventData> evt_datas = new List<PBPlayerEventData>();
    /// <summary>
    /// A list of plain ints stored unpacked. Nothing here stops the same action id from appearing
    /// twice.
    /// </summary>
    [XmlElement("completed_actions", Order=12)]
    [ProtoMember(12, Name="completed_actions", DataFormat=DataFormat.TwosComplement)]
    public List<int> completed_actions = new List<int>();
    [XmlElement("map_status", Order=13)]
    [ProtoMember(13, Name="map_status", DataFormat=DataFormat.Default)]
    public List<PBMapGridStatusData> map_status = new List<PBMapGridStatusData>();
    [XmlElement("permit_datas", Order=14)]
    [ProtoMember(14, Name="permit_datas", DataFormat=DataFormat.Default)]
    public List<PBPermitData> permit_datas = new List<PBPermitData>();
    [XmlElement("public_datas", Order=15)]
    [ProtoMember(15, Name="public_datas", DataFormat=DataFormat.Default)]
    public List<PBPublicAreaData> public_datas = new List<PBPublicAreaData>();
    [XmlElement("bluePrint_datas", Order=16)]
    [ProtoMember(16, Name="bluePrint_datas", DataFormat=DataFormat.Default)]
    public List<PBBluePrintData> bluePrint_datas = new List<PBBluePrintData>();
    [XmlElement("road_datas", Order=17)]
    [ProtoMember(17, Name="road_datas", DataFormat=DataFormat.Default)]
    public List<PBRoadData> road_datas = new List<PBRoadData>();
    /// <summary>
    /// An empty version string equals the default, so it is not written, and a reader that finds no
    /// field gets string.Empty, not null.
    /// </summary>
    [XmlAttribute("cur_ver_id"), DefaultValue("")]
    [ProtoMember(18, IsRequired=false, Name="cur_ver_id", DataFormat=DataFormat.Default)]
    public string cur_ver_id = string.Empty;
  }
}
