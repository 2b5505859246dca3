/*
 * Defines records for task event state, pivotal entries, permits, blueprint areas and items, and a
 * tile map. Each record can be serialized by protobuf-net through numbered ProtoMember tags and by
 * XmlSerializer through element and attribute names. The types nest: PBGameData holds a
 * PBMapManifest, whose gridDatas list holds PBGridElementData entries. Each entry has an available
 * flag and seven PBMapElementData slots: four tiles, one building and two decorations. Every class
 * has a public parameterless constructor, plain get/set properties over private fields, and a
 * ToString that prints all members in a bracketed debug form.
 */
namespace IxneLix.Common.Config
{
    // PBTaskEventRecord
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBTaskEventRecord")]
    public class PBTaskEventRecord {

        /// <summary>
        /// The list starts empty, so a new record can be filled and printed straight away. The
        /// setter swaps in whatever list it is given, and ToString needs that list to be non-null.
        /// </summary>
        private System.Collections.Generic.List<int> _evt_node_state = new System.Collections.Generic.List<int>();

        /// <summary>
        /// A public parameterless constructor lets XmlSerializer and protobuf-net create the
        /// instance before they assign its members.
        /// </summary>
        public PBTaskEventRecord()
        {
        }

        /// <summary>
        /// Tag 1 is the protobuf field number and must not change while data written with it
        /// exists. XmlElement on a list writes each value as its own evt_node_state element, with
        /// no wrapping element.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlElementAttribute("evt_node_state")]
        public System.Collections.Generic.List<int> evt_node_state
        {
            get { return _evt_node_state; }
            set { _evt_node_state = value; }
        }

        public override string ToString()
        {
            // Doubled braces are literal braces in string.Format. A record holding 1 and 2 prints
            // as [PBTaskEventRecord]{evt_node_state:[1, 2]}, and an empty one as
            // [PBTaskEventRecord]{evt_node_state:[]}.
            return string.Format("[PBTaskEventRecord]" + "{{evt_node_state:{0}" + "}}", list2string(evt_node_state));
        }

        /// <summary>
        /// Turns any IList into bracketed, comma-separated text by formatting each entry with {0}.
        /// An empty list gives [], and a null list fails at list.Count.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            var count = list.Count;
            var sa = new string[count];
            for (int n = 0; n < count; ++n)
            {
                // string.Format writes a null entry as empty text rather than failing.
                sa[n] = string.Format("{0}", list[n]);
            }
            return "[" + string.Join(", ", sa) + "]";
        }
    }

    // PBPivotal
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBPivotal")]
    public class PBPivotal {

        /// <summary>
        /// id defaults to 0 and the strings to null. A record keeps those defaults for any value
        /// that is missing from the source data.
        /// </summary>
        private int _id;
        private string _name;
        private string _icon;
        private string _photo;
        private string _description;

        public PBPivotal()
        {
        }

        /// <summary>
        /// Tags 1 to 5 follow declaration order. XmlAttribute stores each scalar as an attribute of
        /// the PBPivotal element, named after the property, rather than as a child element.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("icon")]
        public string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlAttributeAttribute("photo")]
        public string photo
        {
            get { return _photo; }
            set { _photo = value; }
        }

        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlAttributeAttribute("description")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        public override string ToString()
        {
            // Null strings show as empty, so a new record prints as [PBPivotal]{id:0, name:,
            // icon:, photo:, description:}.
            return string.Format("[PBPivotal]" + "{{id:{0}, name:{1}, icon:{2}, photo:{3}, description:{4}" + "}}", id, name, icon, photo, description);
        }
    }

    // PBPermit
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBPermit")]
    public class PBPermit {

        /// <summary>
        /// Holds an int id and five strings: areaName, firstTex, secondTex, intro and deedTex.
        /// </summary>
        private int _id;
        private string _areaName;
        private string _firstTex;
        private string _secondTex;
        private string _intro;
        private string _deedTex;

        public PBPermit()
        {
        }

        /// <summary>
        /// Tags 1 to 6 follow declaration order. Changing a number would stop data written under
        /// the old tag from reaching that member.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("areaName")]
        public string areaName
        {
            get { return _areaName; }
            set { _areaName = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("firstTex")]
        public string firstTex
        {
            get { return _firstTex; }
            set { _firstTex = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlAttributeAttribute("secondTex")]
        public string secondTex
        {
            get { return _secondTex; }
            set { _secondTex = value; }
        }

        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlAttributeAttribute("intro")]
        public string intro
        {
            get { return _intro; }
            set { _intro = value; }
        }

        [ProtoBuf.ProtoMember(6)]
        [System.Xml.Serialization.XmlAttributeAttribute("deedTex")]
        public string deedTex
        {
            get { return _deedTex; }
            set { _deedTex = value; }
        }

        public override string ToString()
        {
            return string.Format("[PBPermit]" + "{{id:{0}, areaName:{1}, firstTex:{2}, secondTex:{3}, intro:{4}, deedTex:{5}" + "}}", id, areaName, firstTex, secondTex, intro, deedTex);
        }
    }

    // PBBluePrintAreaConfig
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBBluePrintAreaConfig")]
    public class PBBluePrintAreaConfig {

        /// <summary>
        /// Pairs id, areaName and texName with a focusId and an itemIds list. Nothing in this class
        /// checks those ids against any other record.
        /// </summary>
        private int _id;
        private string _areaName;
        private string _texName;
        private int _focusId;
        private System.Collections.Generic.List<int> _itemIds = new System.Collections.Generic.List<int>();

        public PBBluePrintAreaConfig()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("areaName")]
        public string areaName
        {
            get { return _areaName; }
            set { _areaName = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("texName")]
        public string texName
        {
            get { return _texName; }
            set { _texName = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlAttributeAttribute("focusId")]
        public int focusId
        {
            get { return _focusId; }
            set { _focusId = value; }
        }

        /// <summary>
        /// In XML each id is written as a separate itemIds element. In protobuf the whole list is
        /// tag 5.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlElementAttribute("itemIds")]
        public System.Collections.Generic.List<int> itemIds
        {
            get { return _itemIds; }
            set { _itemIds = value; }
        }

        public override string ToString()
        {
            // For id 2, areaName A, texName T, focusId 7 and items 4 and 5, this prints
            // [PBBluePrintAreaConfig]{id:2, areaName:A, texName:T, focusId:7, itemIds:[4, 5]}.
            return string.Format("[PBBluePrintAreaConfig]" + "{{id:{0}, areaName:{1}, texName:{2}, focusId:{3}, itemIds:{4}" + "}}", id, areaName, texName, focusId, list2string(itemIds));
        }

        /// <summary>
        /// This is the same formatting helper as in PBTaskEventRecord; each class keeps its own
        /// private copy.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            var count = list.Count;
            var sa = new string[count];
            for (int n = 0; n < count; ++n)
            {
                sa[n] = string.Format("{0}", list[n]);
            }
            return "[" + string.Join(", ", sa) + "]";
        }
    }

    // PBBluePrintItemConfig
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBBluePrintItemConfig")]
    public class PBBluePrintItemConfig {

        /// <summary>
        /// Holds an id with iconName, areaName and areaDescription strings, all stored as XML
        /// attributes.
        /// </summary>
        private int _id;
        private string _iconName;
        private string _areaName;
        private string _areaDescription;

        public PBBluePrintItemConfig()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("iconName")]
        public string iconName
        {
            get { return _iconName; }
            set { _iconName = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("areaName")]
        public string areaName
        {
            get { return _areaName; }
            set { _areaName = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlAttributeAttribute("areaDescription")]
        public string areaDescription
        {
            get { return _areaDescription; }
            set { _areaDescription = value; }
        }

        public override string ToString()
        {
            // Prints the members in tag order, 1 to 4.
            return string.Format("[PBBluePrintItemConfig]" + "{{id:{0}, iconName:{1}, areaName:{2}, areaDescription:{3}" + "}}", id, iconName, areaName, areaDescription);
        }
    }

    // PBMapElementData
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBMapElementData")]
    public class PBMapElementData {

        /// <summary>
        /// Describes one map element: element_id, assetsPath, three float offsets (offset_x,
        /// offset_y, offset_z), an int sortingLayer and a selectTag string. Each member is its own
        /// XML attribute and wire tag.
        /// </summary>
        private int _element_id;
        private string _assetsPath;
        private float _offset_x;
        private float _offset_y;
        private float _offset_z;
        private int _sortingLayer;
        private string _selectTag;

        public PBMapElementData()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("element_id")]
        public int element_id
        {
            get { return _element_id; }
            set { _element_id = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("assetsPath")]
        public string assetsPath
        {
            get { return _assetsPath; }
            set { _assetsPath = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("offset_x")]
        public float offset_x
        {
            get { return _offset_x; }
            set { _offset_x = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlAttributeAttribute("offset_y")]
        public float offset_y
        {
            get { return _offset_y; }
            set { _offset_y = value; }
        }

        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlAttributeAttribute("offset_z")]
        public float offset_z
        {
            get { return _offset_z; }
            set { _offset_z = value; }
        }

        [ProtoBuf.ProtoMember(6)]
        [System.Xml.Serialization.XmlAttributeAttribute("sortingLayer")]
        public int sortingLayer
        {
            get { return _sortingLayer; }
            set { _sortingLayer = value; }
        }

        [ProtoBuf.ProtoMember(7)]
        [System.Xml.Serialization.XmlAttributeAttribute("selectTag")]
        public string selectTag
        {
            get { return _selectTag; }
            set { _selectTag = value; }
        }

        public override string ToString()
        {
            // A new element prints zeros and empty strings, as in {element_id:0, assetsPath:,
            // offset_x:0, offset_y:0, offset_z:0, sortingLayer:0, selectTag:}. Floats are
            // formatted with the current culture because no format provider is passed.
            return string.Format("[PBMapElementData]" + "{{element_id:{0}, assetsPath:{1}, offset_x:{2}, offset_y:{3}, offset_z:{4}, sortingLayer:{5}, selectTag:{6}" + "}}", element_id, assetsPath, offset_x, offset_y, offset_z, sortingLayer, selectTag);
        }
    }

    // PBGridElementData
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBGridElementData")]
    public class PBGridElementData {

        /// <summary>
        /// available defaults to false. A cell read from data that leaves it out therefore counts
        /// as not available.
        /// </summary>
        private bool _available;
        /// <summary>
        /// These are seven optional slots, each a nested PBMapElementData that stays null when
        /// absent. XML writes each as a child element, and protobuf writes each as a nested message
        /// under tags 2 to 8.
        /// </summary>
        private PBMapElementData _firstTileData;
        private PBMapElementData _secondTileData;
        private PBMapElementData _thirdTileData;
        private PBMapElementData _fourthTileData;
        private PBMapElementData _buildingData;
        private PBMapElementData _firstDecorateData;
        private PBMapElementData _secondDecorateData;

        public PBGridElementData()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("available")]
        public bool available
        {
            get { return _available; }
            set { _available = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlElementAttribute("firstTileData")]
        public PBMapElementData firstTileData
        {
            get { return _firstTileData; }
            set { _firstTileData = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlElementAttribute("secondTileData")]
        public PBMapElementData secondTileData
        {
            get { return _secondTileData; }
            set { _secondTileData = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlElementAttribute("thirdTileData")]
        public PBMapElementData thirdTileData
        {
            get { return _thirdTileData; }
            set { _thirdTileData = value; }
        }

        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlElementAttribute("fourthTileData")]
        public PBMapElementData fourthTileData
        {
            get { return _fourthTileData; }
            set { _fourthTileData = value; }
        }

        [ProtoBuf.ProtoMember(6)]
        [System.Xml.Serialization.XmlElementAttribute("buildingData")]
        public PBMapElementData buildingData
        {
            get { return _buildingData; }
            set { _buildingData = value; }
        }

        [ProtoBuf.ProtoMember(7)]
        [System.Xml.Serialization.XmlElementAttribute("firstDecorateData")]
        public PBMapElementData firstDecorateData
        {
            get { return _firstDecorateData; }
            set { _firstDecorateData = value; }
        }

        [ProtoBuf.ProtoMember(8)]
        [System.Xml.Serialization.XmlElementAttribute("secondDecorateData")]
        public PBMapElementData secondDecorateData
        {
            get { return _secondDecorateData; }
            set { _secondDecorateData = value; }
        }

        public override string ToString()
        {
            // Nested records print through their own ToString, and null slots print as empty text.
            // The output looks like {available:True, firstTileData:[PBMapElementData]{...},
            // secondTileData:, ...}.
            return string.Format("[PBGridElementData]" + "{{available:{0}, firstTileData:{1}, secondTileData:{2}, thirdTileData:{3}, fourthTileData:{4}, buildingData:{5}, firstDecorateData:{6}, secondDecorateData:{7}" + "}}", available, firstTileData, secondTileData, thirdTileData, fourthTileData, buildingData, firstDecorateData, secondDecorateData);
        }
    }

    // PBMapManifest
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBMapManifest")]
    public class PBMapManifest {

        /// <summary>
        /// These values are kept exactly as stored. This class never compares gridCol times gridRow
        /// with the number of gridDatas entries, so that is left to whatever code fills the
        /// manifest.
        /// </summary>
        private int _gridCol;
        private int _gridRow;
        private float _gridDiagonal;
        private float _gridSide;
        /// <summary>
        /// All cells sit in one flat list. It is created empty so that a new manifest can be filled
        /// directly.
        /// </summary>
        private System.Collections.Generic.List<PBGridElementData> _gridDatas = new System.Collections.Generic.List<PBGridElementData>();

        public PBMapManifest()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        [System.Xml.Serialization.XmlAttributeAttribute("gridCol")]
        public int gridCol
        {
            get { return _gridCol; }
            set { _gridCol = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlAttributeAttribute("gridRow")]
        public int gridRow
        {
            get { return _gridRow; }
            set { _gridRow = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        [System.Xml.Serialization.XmlAttributeAttribute("gridDiagonal")]
        public float gridDiagonal
        {
            get { return _gridDiagonal; }
            set { _gridDiagonal = value; }
        }

        [ProtoBuf.ProtoMember(4)]
        [System.Xml.Serialization.XmlAttributeAttribute("gridSide")]
        public float gridSide
        {
            get { return _gridSide; }
            set { _gridSide = value; }
        }

        /// <summary>
        /// Each cell is written as its own gridDatas element, and the list is protobuf tag 5.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        [System.Xml.Serialization.XmlElementAttribute("gridDatas")]
        public System.Collections.Generic.List<PBGridElementData> gridDatas
        {
            get { return _gridDatas; }
            set { _gridDatas = value; }
        }

        public override string ToString()
        {
            // Expands every cell and every nested element into one string, so the output grows
            // with gridDatas.Count and with how many slots each cell fills.
            return string.Format("[PBMapManifest]" + "{{gridCol:{0}, gridRow:{1}, gridDiagonal:{2}, gridSide:{3}, gridDatas:{4}" + "}}", gridCol, gridRow, gridDiagonal, gridSide, list2string(gridDatas));
        }

        private string list2string(System.Collections.IList list)
        {
            var count = list.Count;
            var sa = new string[count];
            for (int n = 0; n < count; ++n)
            {
                sa[n] = string.Format("{0}", list[n]);
            }
            return "[" + string.Join(", ", sa) + "]";
        }
    }

    // PBGameData
    [ProtoBuf.ProtoContract()]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("PBGameData")]
    public class PBGameData {

        /// <summary>
        /// This is the only member. It is null until assigned or deserialized, and in that case
        /// ToString prints mapData: with nothing after it.
        /// </summary>
        private PBMapManifest _mapData;

        public PBGameData()
        {
        }

        /// <summary>
        /// Uses protobuf tag 2, and this class declares no tag 1. Keep the number at 2 so data
        /// already written under it still reaches mapData.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        [System.Xml.Serialization.XmlElementAttribute("mapData")]
        public PBMapManifest mapData
        {
            get { return _mapData; }
            set { _mapData = value; }
        }

        public override string ToString()
        {
            return string.Format("[PBGameData]" + "{{mapData:{0}" + "}}", mapData);
        }
    }
}
