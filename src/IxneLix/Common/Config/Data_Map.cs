/*
 * Declares the serialized shape of nested map data. PBMap holds a string id, col and row integers,
 * a chunk size, two floats, an id counter and a list of PBMapChunk. Each chunk lists PBMapGrid
 * cells, and each cell lists PBMapGridLayer entries that carry two enums, an asset path, an x/y/z
 * offset and two ordering integers. PBMapStatus pairs grid indexes with PBMapStatusStep entries,
 * which also hold PBMapGrid cells, and PBMapStatusGrid wraps one cell with a flag. All types pair
 * protobuf-net tags with XmlSerializer attributes, and their ToString methods walk the nesting
 * through list2string.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
  [Serializable, ProtoContract(Name = @"PBMap")]
  [XmlType(TypeName = "PBMap")]
  public class PBMap
  {
    /// <summary>
    /// A public parameterless constructor is required by XmlSerializer and used by protobuf-net
    /// when it builds instances during reads.
    /// </summary>
    public PBMap() {}
    
    private string _map_id;
    /// <summary>
    /// Tag 1 is a length-delimited UTF-8 string. A null map_id is not written and reads back as
    /// null, because the backing field starts out null.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = @"map_id", DataFormat = DataFormat.Default)]
    [XmlAttribute("map_id")]
    public string map_id
    {
      get { return _map_id; }
      set { _map_id = value; }
    }
    private int _col;
    /// <summary>
    /// The integers here use TwosComplement, which is plain varint encoding: small non-negative
    /// values take one or two bytes, and any negative value takes ten.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name = @"col", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("col")]
    public int col
    {
      get { return _col; }
      set { _col = value; }
    }
    private int _row;
    [ProtoMember(3, IsRequired = false, Name = @"row", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("row")]
    public int row
    {
      get { return _row; }
      set { _row = value; }
    }
    private int _chunk_size;
    [ProtoMember(4, IsRequired = false, Name = @"chunk_size", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("chunk_size")]
    public int chunk_size
    {
      get { return _chunk_size; }
      set { _chunk_size = value; }
    }
    private float _diagonal;
    /// <summary>
    /// FixedSize writes the float as a 4-byte fixed32 field. Changing this DataFormat alters the
    /// wire layout, so existing data written with it would no longer read correctly.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name = @"diagonal", DataFormat = DataFormat.FixedSize)]
    [XmlAttribute("diagonal")]
    public float diagonal
    {
      get { return _diagonal; }
      set { _diagonal = value; }
    }
    private float _grid_size;
    [ProtoMember(6, IsRequired = false, Name = @"grid_size", DataFormat = DataFormat.FixedSize)]
    [XmlAttribute("grid_size")]
    public float grid_size
    {
      get { return _grid_size; }
      set { _grid_size = value; }
    }
    private int _id_counter;
    /// <summary>
    /// The setter stores whatever value it is given; no range check or increment happens in this
    /// type.
    /// </summary>
    [ProtoMember(7, IsRequired = false, Name = @"id_counter", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("id_counter")]
    public int id_counter
    {
      get { return _id_counter; }
      set { _id_counter = value; }
    }
    private List<PBMapChunk> _chunks = new List<PBMapChunk>();
    /// <summary>
    /// Each chunk is a nested message written as its own length-delimited tag-8 entry.
    /// XmlSerializer emits one chunks element per item with no wrapper element.
    /// </summary>
    [ProtoMember(8, Name = @"chunks", DataFormat = DataFormat.Default)]
    [XmlElement("chunks")]
    public List<PBMapChunk> chunks
    {
      get { return _chunks; }
      set { _chunks = value; }
    }

    public override string ToString()
    {
      // The eight placeholders match the eight arguments in order. chunks expands through each
      // PBMapChunk.ToString, which expands its grids, which expand their layers, so the output
      // grows with the whole map.
      return string.Format("[PBMap]{{map_id:{0}, col:{1}, row:{2}, chunk_size:{3}, diagonal:{4}, grid_size:{5}, id_counter:{6}, chunks:{7}}}",
                           map_id, col, row, chunk_size, diagonal, grid_size, id_counter, list2string(chunks));
    }

    /// <summary>
    /// Same join as elsewhere: elements are formatted with "{0}" and joined with comma and space,
    /// and an empty list gives [].
    /// </summary>
    private string list2string(IList list)
    {
      var count = list.Count;
      var strs = new string[count];
      for (var i = 0; i < count; i++)
      {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }
  
  [Serializable, ProtoContract(Name = @"PBMapStatus")]
  [XmlType(TypeName = "PBMapStatus")]
  public class PBMapStatus
  {
    public PBMapStatus() {}
    
    private string _status_id;
    [ProtoMember(1, IsRequired = false, Name = @"status_id", DataFormat = DataFormat.Default)]
    [XmlAttribute("status_id")]
    public string status_id
    {
      get { return _status_id; }
      set { _status_id = value; }
    }
    private List<int> _grid_idxes = new List<int>();
    /// <summary>
    /// Indexes go out as repeated tag-2 varints in list order. Duplicates and order are kept
    /// exactly as stored.
    /// </summary>
    [ProtoMember(2, Name = @"grid_idxes", DataFormat = DataFormat.TwosComplement)]
    [XmlElement("grid_idxes")]
    public List<int> grid_idxes
    {
      get { return _grid_idxes; }
      set { _grid_idxes = value; }
    }
    private List<PBMapStatusStep> _steps = new List<PBMapStatusStep>();
    /// <summary>
    /// Steps are nested messages on tag 3, read back in the order they were written.
    /// </summary>
    [ProtoMember(3, Name = @"steps", DataFormat = DataFormat.Default)]
    [XmlElement("steps")]
    public List<PBMapStatusStep> steps
    {
      get { return _steps; }
      set { _steps = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBMapStatus]{{status_id:{0}, grid_idxes:{1}, steps:{2}}}",
                           status_id, list2string(grid_idxes), list2string(steps));
    }

    private string list2string(IList list)
    {
      var count = list.Count;
      var strs = new string[count];
      for (var i = 0; i < count; i++)
      {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }
  
  [Serializable, ProtoContract(Name = @"PBMapStatusStep")]
  [XmlType(TypeName = "PBMapStatusStep")]
  public class PBMapStatusStep
  {
    public PBMapStatusStep() {}
    
    /// <summary>
    /// step_idx is only a stored integer; list position in steps and this value are not tied
    /// together by this code.
    /// </summary>
    private int _step_idx;
    [ProtoMember(1, IsRequired = false, Name = @"step_idx", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("step_idx")]
    public int step_idx
    {
      get { return _step_idx; }
      set { _step_idx = value; }
    }
    private List<PBMapGrid> _grids = new List<PBMapGrid>();
    /// <summary>
    /// Holds PBMapGrid messages on tag 2, so each step carries full cells including their layer
    /// lists.
    /// </summary>
    [ProtoMember(2, Name = @"grids", DataFormat = DataFormat.Default)]
    [XmlElement("grids")]
    public List<PBMapGrid> grids
    {
      get { return _grids; }
      set { _grids = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBMapStatusStep]{{step_idx:{0}, grids:{1}}}",
                           step_idx, list2string(grids));
    }

    private string list2string(IList list)
    {
      var count = list.Count;
      var strs = new string[count];
      for (var i = 0; i < count; i++)
      {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }
  
  [Serializable, ProtoContract(Name = @"PBMapStatusGrid")]
  [XmlType(TypeName = "PBMapStatusGrid")]
  public class PBMapStatusGrid
  {
    public PBMapStatusGrid() {}
    
    private PBMapGrid _grid;
    /// <summary>
    /// A single nested message. When grid is null it is not written, and ToString shows an empty
    /// slot because string.Format renders null as an empty string.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = @"grid", DataFormat = DataFormat.Default)]
    [XmlElement("grid")]
    public PBMapGrid grid
    {
      get { return _grid; }
      set { _grid = value; }
    }
    private bool _justNave;
    /// <summary>
    /// A bool with DataFormat.Default is sent as a 0 or 1 varint. XML writes it as true or false.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name = @"justNave", DataFormat = DataFormat.Default)]
    [XmlAttribute("justNave")]
    public bool justNave
    {
      get { return _justNave; }
      set { _justNave = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBMapStatusGrid]{{grid:{0}, justNave:{1}}}",
                           grid, justNave);
    }
  }
  
  [Serializable, ProtoContract(Name = @"PBMapChunk")]
  [XmlType(TypeName = "PBMapChunk")]
  public class PBMapChunk
  {
    public PBMapChunk() {}
    
    private int _chunk_idx;
    /// <summary>
    /// chunk_idx, start_col and start_row are independent integers on tags 1 to 3. Nothing in this
    /// type derives one from another.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = @"chunk_idx", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("chunk_idx")]
    public int chunk_idx
    {
      get { return _chunk_idx; }
      set { _chunk_idx = value; }
    }
    private int _start_col;
    [ProtoMember(2, IsRequired = false, Name = @"start_col", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("start_col")]
    public int start_col
    {
      get { return _start_col; }
      set { _start_col = value; }
    }
    private int _start_row;
    [ProtoMember(3, IsRequired = false, Name = @"start_row", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("start_row")]
    public int start_row
    {
      get { return _start_row; }
      set { _start_row = value; }
    }
    private List<PBMapGrid> _grids = new List<PBMapGrid>();
    /// <summary>
    /// Grids are nested messages on tag 4. Each one recursively carries its layers, so a chunk's
    /// encoded size grows with its grid and layer counts.
    /// </summary>
    [ProtoMember(4, Name = @"grids", DataFormat = DataFormat.Default)]
    [XmlElement("grids")]
    public List<PBMapGrid> grids
    {
      get { return _grids; }
      set { _grids = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBMapChunk]{{chunk_idx:{0}, start_col:{1}, start_row:{2}, grids:{3}}}",
                           chunk_idx, start_col, start_row, list2string(grids));
    }

    private string list2string(IList list)
    {
      var count = list.Count;
      var strs = new string[count];
      for (var i = 0; i < count; i++)
      {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }
  
  [Serializable, ProtoContract(Name = @"PBMapGrid")]
  [XmlType(TypeName = "PBMapGrid")]
  public class PBMapGrid
  {
    public PBMapGrid() {}
    
    private int _grid_idx;
    /// <summary>
    /// grid_idx is a stored integer; the code does not check it against its position in the
    /// containing list.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = @"grid_idx", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("grid_idx")]
    public int grid_idx
    {
      get { return _grid_idx; }
      set { _grid_idx = value; }
    }
    private bool _available;
    /// <summary>
    /// available and justAvailableFlag are separate bools on tags 2 and 3, each written as a 0 or 1
    /// varint.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name = @"available", DataFormat = DataFormat.Default)]
    [XmlAttribute("available")]
    public bool available
    {
      get { return _available; }
      set { _available = value; }
    }
    private bool _justAvailableFlag;
    [ProtoMember(3, IsRequired = false, Name = @"justAvailableFlag", DataFormat = DataFormat.Default)]
    [XmlAttribute("justAvailableFlag")]
    public bool justAvailableFlag
    {
      get { return _justAvailableFlag; }
      set { _justAvailableFlag = value; }
    }
    private List<PBMapGridLayer> _layers = new List<PBMapGridLayer>();
    /// <summary>
    /// Layers are nested messages on tag 4, kept in list order on read.
    /// </summary>
    [ProtoMember(4, Name = @"layers", DataFormat = DataFormat.Default)]
    [XmlElement("layers")]
    public List<PBMapGridLayer> layers
    {
      get { return _layers; }
      set { _layers = value; }
    }

    public override string ToString()
    {
      return string.Format("[PBMapGrid]{{grid_idx:{0}, available:{1}, justAvailableFlag:{2}, layers:{3}}}",
                           grid_idx, available, justAvailableFlag, list2string(layers));
    }

    private string list2string(IList list)
    {
      var count = list.Count;
      var strs = new string[count];
      for (var i = 0; i < count; i++)
      {
        strs[i] = string.Format("{0}", list[i]);
      }
      return "[" + string.Join(", ", strs) + "]";
    }
  }
  
  [Serializable, ProtoContract(Name = @"PBMapGridLayer")]
  [XmlType(TypeName = "PBMapGridLayer")]
  public class PBMapGridLayer
  {
    public PBMapGridLayer() {}
    
    private int _id;
    [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("id")]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private EMapGridLayer _layer;
    /// <summary>
    /// protobuf-net writes the enum as its integer value on tag 2, while XmlSerializer writes the
    /// member name. Renaming a member therefore changes XML output, but renumbering it changes
    /// protobuf data.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name = @"layer", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("layer")]
    public EMapGridLayer layer
    {
      get { return _layer; }
      set { _layer = value; }
    }
    private EMapGridLayerBindType _type;
    /// <summary>
    /// Encoded the same way as layer, but on tag 3.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("type")]
    public EMapGridLayerBindType type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _asset_path;
    [ProtoMember(4, IsRequired = false, Name = @"asset_path", DataFormat = DataFormat.Default)]
    [XmlAttribute("asset_path")]
    public string asset_path
    {
      get { return _asset_path; }
      set { _asset_path = value; }
    }
    private float _offset_x;
    /// <summary>
    /// The three offsets are fixed32 floats on tags 5 to 7, so each takes 4 bytes when written.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name = @"offset_x", DataFormat = DataFormat.FixedSize)]
    [XmlAttribute("offset_x")]
    public float offset_x
    {
      get { return _offset_x; }
      set { _offset_x = value; }
    }
    private float _offset_y;
    [ProtoMember(6, IsRequired = false, Name = @"offset_y", DataFormat = DataFormat.FixedSize)]
    [XmlAttribute("offset_y")]
    public float offset_y
    {
      get { return _offset_y; }
      set { _offset_y = value; }
    }
    private float _offset_z;
    [ProtoMember(7, IsRequired = false, Name = @"offset_z", DataFormat = DataFormat.FixedSize)]
    [XmlAttribute("offset_z")]
    public float offset_z
    {
      get { return _offset_z; }
      set { _offset_z = value; }
    }
    private int _sorting_layer;
    /// <summary>
    /// sorting_layer and group_index are plain varint integers on tags 8 and 9.
    /// </summary>
    [ProtoMember(8, IsRequired = false, Name = @"sorting_layer", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("sorting_layer")]
    public int sorting_layer
    {
      get { return _sorting_layer; }
      set { _sorting_layer = value; }
    }
    private int _group_index;
    [ProtoMember(9, IsRequired = false, Name = @"group_index", DataFormat = DataFormat.TwosComplement)]
    [XmlAttribute("group_index")]
    public int group_index
    {
      get { return _group_index; }
      set { _group_index = value; }
    }

    public override string ToString()
    {
      // Enums print by member name and floats use the current culture, so the decimal separator in
      // this text can differ between machines.
      return string.Format("[PBMapGridLayer]{{id:{0}, layer:{1}, type:{2}, asset_path:{3}, offset_x:{4}, offset_y:{5}, offset_z:{6}, sorting_layer:{7}, group_index:{8}}}",
                           id, layer, type, asset_path, offset_x, offset_y, offset_z, sorting_layer, group_index);
    }
  }
}
