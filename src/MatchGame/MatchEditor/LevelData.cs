/*
 * Holds the match-level editor's working copy of a level: its goal, seeds, birth patterns,
 * cameras, heroes and a board of cells. SaveToPB flattens this state into a PBLevelSetting, and
 * SaveToLocalFile writes that setting as UTF-8 XML under Application.streamingAssetsPath. Load
 * reads such a file, and LoadFromPb spreads the setting back into the fields, rebuilds the cells
 * and registers cameras with EditorCameraManager. LevelChessBoard owns the cells and works out
 * their bounding box. Cell holds one square's chip layers and the place and remove operations,
 * with occupied layer groups checked through UtilLayer. Editor events go out through
 * ClientEventManager when collection targets change and when a save or load ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using static NetManagertoLua;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// Mutable level state for the editor. The constructor fills in defaults so that a new level
    /// can be saved straight away. Save and load share list objects with the PBLevelSetting by
    /// reference instead of copying them.
    /// </summary>
    public class LevelData
    {
        public string          Folder;
        public string          FullPath;
        /// <summary>
        /// Doubles as the file name in SaveToLocalFile, and SaveToPB overwrites it whenever it is
        /// given a non-null id.
        /// </summary>
        string                 m_LevelId;
        /// <summary>
        /// Starts at -1 until a level is loaded or set. SaveToPB casts it to uint, so an unset
        /// value is saved as 4294967295.
        /// </summary>
        int m_level_num;
        string                              m_level_name;
        /// <summary>
        /// Edited in place by SetLevelGoalData, SetCollectionData and SetScoresData, but replaced
        /// as a whole by GetLevelGoalData during a load.
        /// </summary>
        IxneLix.Common.Config.PBLevelGoal   m_level_goal;
        List<string>                        m_level_background;

        public List<PBCameraInfo>           level_cameraData;       // 相机的位置
        public List<PBSeed>                     level_seeds;           // 种子编号
        /// <summary>
        /// The base pattern. SaveToPB always writes it as drop_table[0], and LoadFromPb reads it
        /// back from that index.
        /// </summary>
        public PBBirthPattern               level_bp;               // 初始化芯片的
        /// <summary>
        /// Filled on load from drop_table entries of type CT_BirthPointWeight, and written back on
        /// save straight after level_bp.
        /// </summary>
        public List<PBBirthPattern>         level_weight_bp;        // 权重选择的生产芯片的 
        /// <summary>
        /// Filled on load from CT_BirthPointLoop entries, and written on save after all the weight
        /// patterns.
        /// </summary>
        public List<PBBirthPattern>         level_order_bp;         // 顺序选择的生产芯片的 
        /// <summary>
        /// Also holds the henhouse group, which GetHenhouseBirthPatternList creates on first use.
        /// </summary>
        public List<PBBirthPatternGroup>    pattern_group;          // 生产芯片规则
        public LevelChessBoard              level_chessboard;       // 棋盘
        public List<PBHero>                 level_heros;            // 主角的信息    
        /// <summary>
        /// LoadFromPb sets this to the raw drop_table it loaded. SaveToPB does not read it, and
        /// instead rebuilds the table from level_bp and the two lists.
        /// </summary>
        public List<PBBirthPattern>         level_droptable;        // 产生chip的pattern ops
        public Dictionary<Cell,Cell>        level_portaldata;       // 传送带关系表 
        public ECellwallDir wall_dir;
        public PBLevelBoosters boosters;
        /// <summary>
        /// New-level defaults: a 30-step limit, a goal of ten of chip 1, star scores of
        /// 100/300/500, a single seed of 0, and a base pattern offering chips 1 to 6.
        /// </summary>
        public LevelData()
        {
            Folder      =   string.Empty;
            FullPath    =   string.Empty;
            m_LevelId   =   string.Empty;
            m_level_num  =   -1;
            m_level_name    =   string.Empty;
            m_level_background  =   new List<string>();
            m_level_goal        =   new PBLevelGoal ();

            // ELevelLimit.none takes the steps branch, and a count of 0 becomes the default, so
            // this sets limit_steps to 30 and leaves limit_seconds alone.
            SetLevelGoalData (ELevelLimit.none, 0);
            // Passing null selects the default goal of ten of chip 1, and null below selects the
            // default star thresholds.
            SetCollectionData (null);
            SetScoresData(null);


            // cameraData  
            level_cameraData         =   new List<PBCameraInfo>();

            // seeds
            level_seeds             =   new List<PBSeed>();
            // A level keeps at least one seed so that SaveToPB writes seed_info, with fixed_seed
            // taken from this first entry.
            PBSeed _seed = new PBSeed ();
            _seed.seed      =   0;
            _seed.seed_name =   "defaule";
            level_seeds.Add (_seed);        // 至少有一个种子

            // base birth point 
            level_bp                =   new PBBirthPattern();
            // The base pattern is pattern 0 of type CT_BirthPoint. The six chips added below, ids
            // 1 to 6, all carry the same weight of 100.
            level_bp.pattern_id     =   0;
            level_bp.pattern_type   =   EChipType.CT_BirthPoint;
            PBChipInfo _chip_00     =   new PBChipInfo();
            _chip_00.chip_id        =   1;
            _chip_00.weight         =   100;
            level_bp.chips.Add (_chip_00);
            _chip_00                =   new PBChipInfo();
            _chip_00.chip_id        =   2;
            _chip_00.weight         =   100;
            level_bp.chips.Add (_chip_00);
            _chip_00                =   new PBChipInfo();
            _chip_00.chip_id        =   3;
            _chip_00.weight         =   100;
            level_bp.chips.Add (_chip_00);
            _chip_00                =   new PBChipInfo();
            _chip_00.chip_id        =   4;
            _chip_00.weight         =   100;
            level_bp.chips.Add (_chip_00);
            _chip_00                =   new PBChipInfo();
            _chip_00.chip_id        =   5;
            _chip_00.weight         =   100;
            level_bp.chips.Add (_chip_00);
            _chip_00                =   new PBChipInfo();
            _chip_00.chip_id        =   6;
            _chip_00.weight         =   100;
            level_bp.chips.Add (_chip_00);
            // weight birth point
            level_weight_bp         =   new List<PBBirthPattern>();
            // order birth point 
            level_order_bp          =   new List<PBBirthPattern>();
            // birth point group 
            pattern_group           =   new List<PBBirthPatternGroup>();


            //chessboard
            level_chessboard        =   new LevelChessBoard();
            // The board comes from the LevelChessBoard constructor, so falling_init starts as
            // false.
            level_heros             =   new List<PBHero>();
            // droptable
            level_droptable         =   new List<PBBirthPattern>();
            //  传送带关系表
            level_portaldata        =   new Dictionary<Cell, Cell>();
        }

        // Level id
        public string LevelId
        {
            get { return m_LevelId;     }
            set { m_LevelId = value;    }
        }
        // Level num
        public int level_num
        {
            get { return m_level_num; }
            set { m_level_num = value; }
        }
        // Level name
        public string level_name
        {
            get { return m_level_name;    }
            set { m_level_name = value;    }
        }
        public PBLevelGoal level_goal
        {
            get { return m_level_goal; }
            set { m_level_goal = value; }
        }
        public List<string> level_background
        {
            get { return m_level_background; }
            set { m_level_background = value; } 
        }
        /// <summary>
        /// Returns the birth_pattern list of the first CT_Henhouse group by reference, so callers
        /// edit the stored list directly. If no such group exists, an empty one is appended and
        /// returned. Later calls then find that group, so a second henhouse group is never added.
        /// </summary>
        public List<PBBirthPattern> GetHenhouseBirthPatternList()
        {
            for (int i = 0; i < pattern_group.Count; ++i)
            {
                if (pattern_group[i].birth_type == EChipType.CT_Henhouse)
                {
                    return pattern_group[i].birth_pattern;
                }
            }
            PBBirthPatternGroup _group_det_henhouse = new PBBirthPatternGroup();
            _group_det_henhouse.birth_type = EChipType.CT_Henhouse;
            _group_det_henhouse.birth_pattern = new List<PBBirthPattern>();
            pattern_group.Add(_group_det_henhouse);
            return _group_det_henhouse.birth_pattern;
        }
        /// <summary>
        /// Empties the lists in place instead of replacing them. Any PBLevelSetting that still
        /// shares these lists through SaveToPB or LoadFromPb sees them emptied as well. Board cells
        /// are reset but stay in the list. The background, goal, drop table and portal data are not
        /// touched.
        /// </summary>
        public void Clear()
        {
            if (level_cameraData != null)
            {
                level_cameraData.Clear();
            }
            if (level_seeds != null)
            {
                level_seeds.Clear();
            }
            if (level_weight_bp != null)
            {
                level_weight_bp.Clear();
            }
            if (level_order_bp != null)
            {
                level_order_bp.Clear();
            }
            if (pattern_group != null)
            {
                pattern_group.Clear();
            }
            // The base pattern is dropped rather than emptied. LoadFromPb assigns a new one from
            // drop_table[0].
            level_bp = null;
            if (level_chessboard != null)
            {
                level_chessboard.Clear();
            }
            if (level_heros != null)
            {
                level_heros.Clear();
            }
            // The camera manager is reset too, so that the cameras LoadFromPb registers next are
            // not added on top of the old ones.
            SingletonBase<EditorCameraManager>.GetInstance().Clear();
        }

        /// <summary>
        /// Only limit_seconds selects the seconds limit; every other value, including none, sets
        /// the step limit, and the limit not chosen keeps its value. A count of 0 means the default
        /// of 30. For example, (limit_seconds, 0) gives 30 seconds and (limit_steps, 25) gives 25
        /// steps. A negative count wraps when cast to uint, so -1 becomes 4294967295.
        /// </summary>
        public void SetLevelGoalData(ELevelLimit p_type, int p_num)
        {
            if (p_type == ELevelLimit.limit_seconds)
            {
                if (p_num == 0)
                {
                    m_level_goal.limit_seconds = 30;
                }
                else
                {
                    m_level_goal.limit_seconds = (uint)p_num;
                }
            }
            else
            {
                if (p_num == 0)
                {
                    m_level_goal.limit_steps = 30;
                }
                else
                {
                    m_level_goal.limit_steps = (uint)p_num;
                }
            }
        }
        /// <summary>
        /// Stores the caller's list by reference, so later edits to that list change the goal. A
        /// null or empty list is replaced by one target of ten of chip 1.
        /// </summary>
        public void SetCollectionData(List<PBCollection> p_collections)
        {
            if (p_collections != null && p_collections.Count > 0)
            {
                m_level_goal.collections = p_collections;
            }
            else
            {
                List<PBCollection> _coll_list = new List<PBCollection>();
                PBCollection _coll = new PBCollection();
                _coll.chip_id = 1;
                _coll.number = 10;
                _coll_list.Add(_coll);
                m_level_goal.collections = _coll_list;
            }
        }
        
        //设置星级分数
        public void SetScoresData(List<uint> p_scores)
        {
            if (p_scores != null && p_scores.Count > 0)
            {
                m_level_goal.star_scores = p_scores;
            }
            else
            {
                List<uint> _scores_list = new List<uint>(); 

                _scores_list.Add(100 );
                _scores_list.Add(300);
                _scores_list.Add(500);
                m_level_goal.star_scores = _scores_list;
            }
        }
        /// <summary>
        /// Stores the goal rather than returning it. A null goal gets a new PBLevelGoal with the
        /// same step, collection and score defaults the constructor sets. Any other goal is adopted
        /// by reference.
        /// </summary>
        void GetLevelGoalData(PBLevelGoal p_goal)
        {
            if (p_goal == null)
            {
                m_level_goal = new PBLevelGoal();
                // The level_goal property already points at the new m_level_goal here, so these
                // writes land on the new object.
                level_goal.limit_steps = 30;
                List<PBCollection> _coll_list = new List<PBCollection>();
                PBCollection _coll = new PBCollection();
                _coll.chip_id = 1;
                _coll.number = 10;
                _coll_list.Add(_coll);
                level_goal.collections = _coll_list;

                List<uint> _scores_list = new List<uint>();
                _scores_list.Add(100);
                _scores_list.Add(300);
                _scores_list.Add(500);
                level_goal.star_scores = _scores_list; 
                
            }
            else
            {
                m_level_goal = p_goal;
            }
            
        }
        /// <summary>
        /// Returns the number of the first collection entry with this chip id, or 0 when there is
        /// none. A match also pushes E_Editor_UpdateTarget_Temp with {false, entry}, so even a
        /// lookup refreshes the target display.
        /// </summary>
        public uint GetCollectionCount(uint id)
        {
            foreach (var item in level_goal.collections)
            {
                if (item.chip_id == id)
                {
                    object[] arrayobj = new object[] { false, item };
                    MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget_Temp, true, 0f, arrayobj);
                    return item.number;
                }
            }
            return 0;
        }
        /// <summary>
        /// Adds to an existing target. For example, chip 3 at 5 plus 2 becomes 7 and returns 7. An
        /// unknown chip gets a new entry whose number is count, and the event's first element is
        /// true only in that case. The sum is uint, so it wraps past 4294967295.
        /// </summary>
        public uint AddCollection(uint id,uint count)
        {
            bool _is_find = false;
            foreach(var item in  level_goal.collections)
            {
                if (item.chip_id == id)
                {
                    item.number += count;
                    _is_find = true;
                    object[] arrayobj = new object[] { false, item };
                    MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget_Temp, true, 0f, arrayobj);
                    return item.number;
                }
            }
            if (!_is_find)
            {
                PBCollection _coll = new PBCollection() { chip_id = id, number = count };

                level_goal.collections.Add(_coll);
                object[] arrayobj = new object[] { true, _coll };
                MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget_Temp, true, 0f, arrayobj);
                return count;
            }
            return 0;
        }
        /// <summary>
        /// Subtracts and clamps at 0 instead of letting the uint wrap. For example, 5 minus 2
        /// leaves 3 and returns 3, while 5 minus 8 gives 0, removes the entry and returns 0. An
        /// unknown chip returns 0 with no event.
        /// </summary>
        public uint RemoveCollection(uint id,uint count)
        {
            foreach (var item in level_goal.collections)
            {
                if (item.chip_id == id)
                {
                    item.number = item.number > count ? item.number - count : 0;
                    if (item.number <= 0)
                    {
                        level_goal.collections.Remove(item);
                        object[] arrayobj = new object[] { false, item };
                        MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget_Temp, true, 0f, arrayobj);
                        // The entry was just removed from the list being enumerated. Breaking here
                        // keeps the foreach from advancing its enumerator again.
                        break;
                    }
                    object[] arrayobj2 = new object[] { false, item };
                    MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget_Temp, true, 0f, arrayobj2);
                    return item.number;
                }
            }
            return 0;
        }
        /// <summary>
        /// Builds a new PBLevelSetting that references the editor's goal, lists and cell layers
        /// instead of copying them. drop_table is always rebuilt as [level_bp, weight patterns...,
        /// order patterns...]. With 2 weight and 1 order pattern it has 4 entries, and LoadFromPb
        /// depends on level_bp being at index 0. A null levelId keeps the current id.
        /// </summary>
        public PBLevelSetting SaveToPB(string levelId = null)
        {
            if (levelId != null)
            {
                m_LevelId = levelId;
            }
            PBLevelSetting _ret = new PBLevelSetting();
            _ret.level_id = m_LevelId;
            _ret.level_num = (uint)level_num;
            _ret.level_name = level_name;
            _ret.level_goal = m_level_goal;
            _ret.background = m_level_background;
            // Creates a hero container if the new setting lacks one, then points it at the
            // editor's hero list.
            if (_ret.hero == null)
            {
                _ret.hero = new PBLevelHero();
            }
            _ret.hero.heroes = level_heros;
            // seed_info is written only when there is at least one seed. The first seed becomes
            // fixed_seed, and the whole list is stored as the alternatives.
            if (level_seeds != null && level_seeds.Count > 0)
            {
                _ret.seed_info = new PBSeedInfo();
                _ret.seed_info.fixed_seed = level_seeds[0].seed;
                _ret.seed_info.alternative_seed = level_seeds;
            }
            _ret.cameras = level_cameraData;
            _ret.drop_table = new List<PBBirthPattern>();
            _ret.drop_table.Add(level_bp);
            for (int i = 0; i < level_weight_bp.Count; i++)
            {
                _ret.drop_table.Add(level_weight_bp[i]);
            }
            for (int i = 0; i < level_order_bp.Count; i++)
            {
                _ret.drop_table.Add(level_order_bp[i]);
            }
            _ret.pattern_group = pattern_group;

            _ret.chess_board = new PBChessBoard();
            _ret.chess_board.width = level_chessboard.width;
            _ret.chess_board.height = level_chessboard.height;
            _ret.chess_board.offset_x = level_chessboard.offset_x;
            _ret.chess_board.offset_y = level_chessboard.offset_y;
            _ret.chess_board.falling_init = level_chessboard.falling_init;

            // 设置 birthcell level 
            SingletonBase<UtilLayer>.GetInstance().SetCellsFromBirthPoint(level_chessboard.level_cells, level_bp, false);

            // Each Cell is mapped to a new PBCell. mastercell, drop_pos, is_active and
            // filled_layers_id are not written, so they exist only in the editor.
            _ret.chess_board.cells = new List<PBCell>();
            foreach (var p_cell in level_chessboard.level_cells)
            {
                PBCell _cell = new PBCell();

                _cell.init_chip_id = p_cell.init_chip_id;
                _cell.cell_layer = p_cell.cell_layers;
                _cell.gravity_side = p_cell.gravity_side;
                _cell.pos = p_cell.cell_pos;
                _cell.birth_point = p_cell.birth_point;
                _cell.collection_point = p_cell.collection_point;
                _cell.teleporter = p_cell.teleporter;
                _cell.drop_point = p_cell.drop_point;
                _cell.right_wall = p_cell.right_wall;
                _cell.bottom_wall = p_cell.bottom_wall;
                _cell.BeltTranslatePos = p_cell.BeltTranslatePos;
                _ret.chess_board.cells.Add(_cell);
            }
            return _ret;
        }

        /// <summary>
        /// p_path is joined to streamingAssetsPath and level_id by plain concatenation, so it has
        /// to carry its own separators. For example, "/Levels/" and "L001" give streamingAssetsPath
        /// + "/Levels/L001". Events go out in this order: E_Editor_RefushData after the setting is
        /// built, then E_Editor_SaveEnd and E_EditorUpLoad after the streams are closed.
        /// </summary>
        public void SaveToLocalFile(string p_path, string level_id)
        {

            PBLevelSetting _setting;
            _setting = SaveToPB(level_id);

            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Editor_RefushData, true, 0f, new object[0]);

            string path = Application.streamingAssetsPath + p_path;

            // Creates the target folder, with any missing parents, before the file stream is
            // opened in it.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string path1 = Application.streamingAssetsPath + p_path + level_id;
            // Records the last saved folder and level name in UtilLayer's static fields.
            UtilLayer.g_level_path = p_path;
            UtilLayer.g_level_name = level_id;
            XmlSerializer Xser = new XmlSerializer(_setting.GetType());
            // FileMode.Create overwrites an existing level file with the same id.
            FileStream fs = new FileStream(path1, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);

            //去掉默认的命名空间，否则反序列化时会出错
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);

            Xser.Serialize(sw, _setting, namespaces);

            fs.Close();
            sw.Close();
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Editor_SaveEnd, true, 0f, new object[0]);

            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_EditorUpLoad, true, 0f, new object[0]);

        }

        // 加载pb 
        public void LoadFromPb(PBLevelSetting pb)
        {
            // base info 
            LevelId = pb.level_id;
            // A stored value above int.MaxValue wraps to a negative level number in this cast.
            level_num = (int)pb.level_num;
            level_name = pb.level_name;
            // The background list is shared with pb. When it is empty, the default name is added
            // to that shared list as well.
            level_background = pb.background;
            if (level_background.Count == 0)
            {
                level_background.Add("game_bg_default");
            }
            // goal 
            GetLevelGoalData(pb.level_goal);
            // droptable
            level_droptable = pb.drop_table;
            // camera
            level_cameraData = pb.cameras;
            // hero level hero
            if (pb.hero != null)
            {
                level_heros = pb.hero.heroes;
            }
            // PBSeedInfo 
            if (pb.seed_info != null && pb.seed_info.alternative_seed != null)
            {
                level_seeds = pb.seed_info.alternative_seed;
            }
            
            // pattern 
            level_bp = pb.drop_table[0];
            if (pb.drop_table != null && pb.drop_table.Count > 1)
            {
                for (int i = 1; i < pb.drop_table.Count ;i++ )
                {
                    if (pb.drop_table[i].pattern_type == EChipType.CT_BirthPointWeight)
                    {
                        this.level_weight_bp.Add(pb.drop_table[i]);
                    }
                    else if (pb.drop_table[i].pattern_type == EChipType.CT_BirthPointLoop)
                    {
                        this.level_order_bp.Add(pb.drop_table[i]);
                    }
                }
            }
            // Group list taken by reference, including any henhouse group.
            pattern_group = pb.pattern_group;
            // chess board
            GetChessBoard(pb.chess_board);
            // 加载相机数据
            if(level_cameraData != null && level_cameraData.Count > 0)
            {
                for (int i =0;i < level_cameraData.Count; i++)
                {
                    // Each saved camera rectangle is registered with the camera manager by its min
                    // and max x and y.
                    SingletonBase<EditorCameraManager>.GetInstance().AddCamera(level_cameraData[i].pos_min.x, level_cameraData[i].pos_min.y, level_cameraData[i].pos_max.x, level_cameraData[i].pos_max.y);
                }
            }
        }
        
        /// <summary>
        /// Copies the board size and offset, then converts every PBCell. A second pass runs once
        /// all cells exist, because a partner cell may come later in the list. For a CT_Case1x2 at
        /// (3,4), the cell at (3,5) gets mastercell set to (3,4). A CT_Case2x1 links the cell at
        /// x+1 instead. Ends by pushing E_Editor_LoadEnd with the board.
        /// </summary>
        void GetChessBoard(PBChessBoard pb)
        {
            level_chessboard.width          =   pb.width;
            level_chessboard.height         =   pb.height;
            level_chessboard.offset_x       =   pb.offset_x;
            level_chessboard.offset_y       =   pb.offset_y;
            level_chessboard.falling_init   =   pb.falling_init;
            for(int i = 0; i < pb.cells.Count; i++)
            {
                var p_cell = pb.cells[i];
                Cell cell = GetPBCell(p_cell);
                level_chessboard.level_cells.Add(cell);
            }
            for (int c = 0; c < level_chessboard.level_cells.Count; c++)
            {
                Cell cell = level_chessboard.level_cells[c];
                foreach (var item in cell.cell_layers)
                {
                    PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(item.chip_id);
                    // Only the first case chip found in a cell's layers is linked, because of the
                    // break.
                    if (chip.chip_type == EChipType.CT_Case1x2)
                    {
                        PBCellPos bottom = new PBCellPos() { x = cell.cell_pos.x, y = cell.cell_pos.y + 1 };
                        Cell bottomcell = Utils.GetCell(level_chessboard.level_cells, bottom);
                        bottomcell.mastercell = cell;
                        break;
                    }
                    else if (chip.chip_type == EChipType.CT_Case2x1)
                    {
                        PBCellPos rishgt = new PBCellPos() { x = cell.cell_pos.x + 1, y = cell.cell_pos.y };
                        Cell righrcell = Utils.GetCell(level_chessboard.level_cells, rishgt);
                        righrcell.mastercell = cell;
                        break;
                    }
                }
            }
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(GameEventID.E_Editor_LoadEnd, true, 0f, new object[] 
            {
                level_chessboard
            });
        }

        /// <summary>
        /// Builds an editor Cell from a saved one and shares its layer list. Occupied layer groups
        /// start empty. Fields not set here, such as drop_point and drop_pos, keep their defaults.
        /// </summary>
        Cell GetPBCell(PBCell p_cell)
        {
            return new Cell()
            {
                filled_layers_id = new List<int>(),
                cell_pos = p_cell.pos,
                gravity_side = p_cell.gravity_side,
                init_chip_id = p_cell.init_chip_id,
                birth_point = p_cell.birth_point,
                teleporter = p_cell.teleporter,
                collection_point = p_cell.collection_point,
                right_wall = p_cell.right_wall,
                bottom_wall = p_cell.bottom_wall,
                cell_layers = p_cell.cell_layer,
                BeltTranslatePos = p_cell.BeltTranslatePos,
            };
        }

        /// <summary>
        /// Opens an existing file, deserializes it as PBLevelSetting and passes it to LoadFromPb.
        /// Any exception, from a missing file to bad XML or a failure inside LoadFromPb, is logged
        /// and swallowed, so the caller gets no signal and a load that fails partway leaves partial
        /// state. The finally block closes the reader and then the stream.
        /// </summary>
        public void Load(string loadfilepath)
        {
            FileStream fs = null;
            StreamReader sw = null;
            try
            {
                fs = new FileStream(loadfilepath, FileMode.Open);
                sw = new StreamReader(fs, Encoding.UTF8);
                XmlSerializer xs = new XmlSerializer(typeof(PBLevelSetting));
                // PBChessBoard
                PBLevelSetting pb = xs.Deserialize(sw) as PBLevelSetting;
                LoadFromPb(pb);
            }
            catch (System.Exception e)
            {
                Debug.LogError("Load Error");
                Debug.Log(e.ToString());
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
    }

    /// <summary>
    /// Holds the board's cells plus a bounding box: width and height in cells, and offset as the
    /// minimum corner. The min and max fields are working values filled by HandleCellList.
    /// </summary>
    public class LevelChessBoard
    {
        public int width;
        public int height;
        public int offset_x;
        public int offset_y;

        public int max_x;
        public int max_y;
        public int min_x;
        public int min_y;
        public ESide level_defaultgravityside = ESide.Side_Bottom;

        /// <summary>
        /// The initializer says true, but the constructor resets this to false, so new boards start
        /// with false.
        /// </summary>
        public bool falling_init = true;

        public List<Cell> level_cells = new List<Cell>();

        public LevelChessBoard()
        {
            falling_init = false;
            level_cells = new List<Cell>();
        }

        /// <summary>
        /// Derives the bounding box from the cell positions. Cells spanning x 2..5 and y -1..3 give
        /// width 4, height 5 and offset (2,-1). HandleCellList reads level_cells[0], so this throws
        /// on an empty board.
        /// </summary>
        public void AutoCaculatio()
        {
            HandleCellList();
            width = max_x - min_x + 1;
            height = max_y - min_y + 1;
            offset_x = min_x;
            offset_y = min_y;
        }

        void HandleCellList()
        {
            // Seeding both bounds from the first cell means the box is always built from real cell
            // positions, not from default zeros.
            min_x = max_x = level_cells[0].cell_pos.x;
            min_y = max_y = level_cells[0].cell_pos.y;
            for (int i = 0; i < level_cells.Count; i++)
            {
                if (min_x > level_cells[i].cell_pos.x)
                {
                    min_x = level_cells[i].cell_pos.x;
                }
                if (max_x < level_cells[i].cell_pos.x)
                {
                    max_x = level_cells[i].cell_pos.x;
                }
                if (min_y > level_cells[i].cell_pos.y)
                {
                    min_y = level_cells[i].cell_pos.y;
                }
                if (max_y < level_cells[i].cell_pos.y)
                {
                    max_y = level_cells[i].cell_pos.y;
                }
            }
        }
        /// <summary>
        /// Logs each cell's position relative to the board offset. With offset_x 2, a cell at x 5
        /// prints x:3. Debug.LogError is used, so the line shows as an error in the console.
        /// </summary>
        void PrintCell()
        {
            string _chess_cell_pos = string.Empty;
            for (int i = 0; i < level_cells.Count; i++)
            {
                _chess_cell_pos += string.Format("cell{0} x:{1}, y:{2}", i, level_cells[i].cell_pos.x - offset_x, level_cells[i].cell_pos.y - offset_y);
                _chess_cell_pos += "    ";
            }
            Debug.LogError(_chess_cell_pos);
        }
        /// <summary>
        /// Resets every cell but keeps them in the list, so the cell count does not change.
        /// </summary>
        public void Clear()
        {
            for (int c = 0; c < level_cells.Count; c++)
            {
                level_cells[c].Clear();
            }
        }
    }
    /// <summary>
    /// One board square in the editor: its chip layers, flags and links. filled_layers_id tracks
    /// which layer groups are taken, and UtilLayer.IsFill checks it before a new chip is accepted.
    /// </summary>
    public class Cell
    {
        public bool                     is_active;
        public uint                     init_chip_id;
        public List<PBCellLayer>        cell_layers;
        public PBCellPos                cell_pos;
        public ESide                    gravity_side;       // 重力方向
        public PBBirthPattern           birth_point;        // 产生点
        public PBCellPos                teleporter;         // 传送带，芯片出口
        public bool                     collection_point;   // 收集点
        public bool                     right_wall;         // 右墙
        public bool                     bottom_wall;        // 下墙
        public List<PBBirthPattern>     drop_point;         // 穿越点
        public List<PBCellPos>          drop_pos;          // 穿越点
        /// <summary>
        /// Set by LevelData.GetChessBoard on the second cell covered by a 1x2 or 2x1 case, and
        /// points back to the cell holding the case.
        /// </summary>
        public Cell                     mastercell;
        public PBCellPos                BeltTranslatePos;		// 转移传送带坐标（新加字段）
        public List<int>                        filled_layers_id;   // 临时记录填充状况  
        public Cell()
        {
            cell_layers = new List<PBCellLayer>();
            gravity_side = ESide.Side_Bottom;
            filled_layers_id = new List<int>();
        }
        /// <summary>
        /// Nulls the position, teleporter and birth point and empties the layers and occupied
        /// groups. drop_point, drop_pos, mastercell, BeltTranslatePos and init_chip_id are left as
        /// they are. After this, cell_pos is null.
        /// </summary>
        public void Clear()
        {
            gravity_side        =   ESide.Side_Bottom;
            if (teleporter != null)
            {
                teleporter = null;
            }
            if (birth_point != null)
            {
                birth_point = null;
            }
            if (cell_pos != null)
            {
                cell_pos = null;
            }
            if (cell_layers != null)
            {
                cell_layers.Clear();
            }
            if (filled_layers_id != null)
            {
                filled_layers_id.Clear();
            }
            collection_point = false;
            right_wall = false;
            bottom_wall = false;
        }
        /// <summary>
        /// True when any layer's chip id matches any id in the resource manager's block list. Every
        /// layer is compared against every block id. A null or empty layer list returns false.
        /// </summary>
        public bool IsBlock()
        {
            List<uint> _block_ids = SingletonBase<EditorChipResourceMgr>.GetInstance().GetBlockChipIds();
            if (cell_layers != null && cell_layers.Count > 0)
            {
                for (int i = 0; i < cell_layers.Count; i++)
                {
                    for (int j = 0; j < _block_ids.Count;j++ )
                    {
                        if (cell_layers[i].chip_id == _block_ids[j])
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        // 检查layer 
        public bool CheckLayers(PBChip chip)
        {
            if (filled_layers_id.Count > 0)
            {
                if (!SingletonBase<UtilLayer>.GetInstance().IsFill(filled_layers_id, (int)chip.group_index))
                {
                    return false;
                }
            }
            if (!filled_layers_id.Contains((int)chip.group_index))
            {
                filled_layers_id.Add((int)chip.group_index);
            }
            return true;
        }
        /// <summary>
        /// Runs the same test as CheckLayers but records nothing, so callers can check a placement
        /// without taking the group.
        /// </summary>
        public bool JustCheckLayer(PBChip chip)
        {
            if (filled_layers_id.Count > 0)
            {
                if (!SingletonBase<UtilLayer>.GetInstance().IsFill(filled_layers_id, (int)chip.group_index))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Removes one occurrence of the chip's group. CheckLayers adds each group only once, so
        /// this fully releases it.
        /// </summary>
        public void RemoveLayers(PBChip chip)
        {
            filled_layers_id.Remove((int)(chip.group_index));
        }

        public void RemoveLayersByID(int p_layer_id)
        {

            filled_layers_id.Remove(p_layer_id);
        }

        public PBCellPos GetCellPos()
        {
            return cell_pos;
        }

        /// <summary>
        /// Returns the grade of the first layer with this chip id. An absent chip also returns 0,
        /// the same as grade 0.
        /// </summary>
        public int GetBlockLayer(uint id)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == id)
                {
                    return item.block_grade;
                }
            }
            return 0;
        }
        // 放置物体
        public bool PlaceChip(PBChip chip, out int p_level)
        {
            p_level = 0;
            if (chip.chip_type == EChipType.CT_Background)
            {
                return true;
            }
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    if (chip.grade_resource.Count > 1)
                    {
                        item.block_grade++;
                        if (chip.chip_type == EChipType.CT_Mailbox)
                        {
                            // Mailboxes wrap one grade earlier. With 3 grade resources a mailbox
                            // goes 0→1→0, while other chips go 0→1→2→0.
                            if (item.block_grade > chip.grade_resource.Count - 2)
                            {
                                item.block_grade = 0;
                            }
                        }
                        else
                        {
                            if (item.block_grade > chip.grade_resource.Count - 1)
                            {
                                item.block_grade = 0;
                            }
                        }
                        
                        p_level = item.block_grade;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            PBCellLayer new_layer = new PBCellLayer();
            new_layer.chip_id = chip.chip_id;

            if (chip.chip_type == EChipType.CT_Color)
            {
                cell_layers.Add(new_layer);
            }
            else if (chip.chip_type == EChipType.CT_Block)
            {
                new_layer.block_grade = 0;
                p_level = new_layer.block_grade;
                cell_layers.Add(new_layer);
            }
            else if (chip.chip_type == EChipType.CT_Henhouse)
            {
                // A henhouse layer links to the birth pattern currently selected in
                // EditorBrithPointMgr.
                new_layer.birth_pattern_id = (uint)SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                cell_layers.Add(new_layer);
            }
            else
            {
                cell_layers.Add(new_layer);
            }
            return true;
        }
        /// <summary>
        /// Sets the grade on every layer with this chip id, not only the first.
        /// </summary>
        public void SetLevel(PBChip chip, int p_level)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    item.block_grade = p_level;
                }
            }
        }
        //加载显示关卡使用
        public bool LoadPlaceChip(PBChip chip, out int p_level)
        {
            p_level = 0;
            if (chip.chip_type == EChipType.CT_Background)
            {
                return true;
            }
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    if (chip.chip_type == EChipType.CT_Gnomes || chip.chip_type == EChipType.CT_ConveyorBelt || chip.chip_type == EChipType.CT_RedCarpetPath)
                    {
                        p_level = item.group_info.group;
                        return true;
                    }
                    else
                    {
                        p_level = item.block_grade;
                        return true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the birth point only when its pattern_type equals the chip's type. It also
        /// releases that chip's layer group.
        /// </summary>
        public bool RemoveBirthPoint(PBChip p_chip)
        {
            if (birth_point == null)
            {
                return false;
            }
            if (birth_point.pattern_type == p_chip.chip_type)
            {
                RemoveLayers(p_chip);
                birth_point = null;
                return true;
            }
            else
            {
                return false;
            }
        }

        // 删除随机物体
        public bool RemoveRandomChip(PBChip p_chip)
        {
            if (cell_layers == null || cell_layers.Count <= 0)
            {
                return false;
            }
            foreach (var item in cell_layers)
            {
                if (item.chip_id == p_chip.chip_id)
                {
                    RemoveLayers(p_chip);
                    cell_layers.Remove(item);
                    return true;
                }
            }
            return false;
        }
        // 删除物体
        public bool RemoveChip(PBChip chip)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    RemoveLayers(chip);
                    cell_layers.Remove(item);
                    return true;
                }
            }
            return false;
        }
        // 删除收集点 
        public bool RemoveCollectionEntry(PBChip chip, Cell p_cell)
        {
            if (p_cell.collection_point == true)
            {
                RemoveLayers(chip);
                p_cell.collection_point = false;
                return true;
            }
            return false;
        }
        // 删除组合物体
        public bool RemoveGroupChip(PBChip chip)
        {
            foreach (var item in cell_layers)
            {
                PBChip _chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(item.chip_id);
                if (_chip.chip_type == chip.chip_type)
                {
                    RemoveLayers(chip);
                    cell_layers.Remove(item);
                    return true;
                }
            }
            return false;
        }
        // 判断该位置有物体吗？
        public bool IsHaveCell()
        {
            if (cell_layers == null || cell_layers.Count == 0)
            {
                return false;
            }
            foreach (PBCellLayer item in cell_layers)
            {
                if (GetChipType(item.chip_id) == EChipType.CT_Background)
                {
                    return true;
                }
            }
            return false;
        }
        public EChipType GetChipType(uint id)
        {
            EChipType _type = EChipType.CT_None;
            var data = SingletonBase<EditorChipResourceMgr>.GetInstance().chip_data_Editor.Keys;
            foreach (PBChip item in data)
            {
                if (id == item.chip_id)
                {
                    _type = item.chip_type;
                }
            }
            return _type;
        }
    }
}
