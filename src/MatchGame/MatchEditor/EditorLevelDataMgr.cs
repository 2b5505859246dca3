/*
 * Holds the level being edited on a match-three board and applies editing actions to it, raising
 * events after each change so the view can redraw. Placement and removal calls find cells by
 * coordinate and change their layers, birth points, walls, portals or path groups. Path tools
 * (gnomes, conveyor belts, red paths) keep a current group from a head call through the following
 * calls, and an End or Update call finishes that group. Loading replays stored cells through
 * LoadPlace into the loaded_* group maps, and the *Data methods rebuild the group lists from those
 * maps. Saving writes XML into a folder that holds a ".id" file and syncs the level to a remote
 * service, while the Check methods validate the level before it runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DisplayResolution;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using ProtoBuf;
using UnityEngine;
using ESide = IxneLix.Common.Config.ESide;
using Object = UnityEngine.Object;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// The rest of the program reaches this class through
    /// SingletonBase&lt;EditorLevelDataMgr&gt;.GetInstance(). The rendering helpers near the end
    /// also go through that instance rather than this, so they read the same level either way.
    /// </summary>
    public class EditorLevelDataMgr : SingletonBase<EditorLevelDataMgr>
    {
        /// <summary>
        /// The level under edit. Most methods read m_currentlevel.level_chessboard without a null
        /// check, so a level must be created, loaded or set through CurrentLevel before any editing
        /// call.
        /// </summary>
        private LevelData                        m_currentlevel;
        /// <summary>
        /// Its sync_tag backs setDirty and isDirty, and SaveLocal serializes it. Init replaces it
        /// with a fresh instance.
        /// </summary>
        public IxneLix.Common.Config.PBLevelSummary m_LevelSummary;
        /// <summary>
        /// Image bytes sent as the level thumbnail by SyncCurrenLevel, exactly as they are at the
        /// moment of the call.
        /// </summary>
        public byte[]                            thumbnail;
        /// <summary>
        /// Stored by CreateLevelRemote. SyncCurrenLevel sends the id read from the level folder's
        /// ".id" file instead of this value.
        /// </summary>
        private  string                          m_ParentId;
        /// <summary>
        /// Result of the latest placement, shared by Place and PlaceCase. Both overwrite it, so it
        /// has no meaning between calls.
        /// </summary>
        private  bool                            placed;
        /// <summary>
        /// Collection total for the 2x2 case chip. It is refreshed from CurrentLevel whenever a 2x2
        /// case is loaded, placed or removed, and ClearLoadedData sets it back to 0.
        /// </summary>
        public   int                             m_case2x2_number;

        /// <summary>
        /// Set by CopyCell to the live board cell, not a copy of it, so changes made to that cell
        /// before pasting show up in PasteCell.
        /// </summary>
        private Cell m_TempCell;

        /// <summary>
        /// Delegate types behind the events declared below. Edit methods raise each event after the
        /// level data has already been changed, so subscribers can redraw from the updated state.
        /// </summary>
        public delegate void PlaceChipDelegate(int x, int y, PBChip addchip, int level, int index, bool last_sprite = false);

        public delegate void RemoveChipDelegate(int x, int y, PBChip addchip);

        public delegate void ShowGravityDelegate(bool show);

        public delegate void ChanegeGravityDelegate(int x, int y, ESide side);

        public delegate void SetPortalDelegate(PBCellPos startpos, PBCellPos endpos, bool is_replace);

        public delegate void RemovePortalDelegate(PBCellPos portal_in, PBCellPos portal_out);

        public delegate void ResetLevelDelegate();

        public delegate void PlaceWallDelegate(PBCellPos cell_pos, ECellwallDir wall_dir, int p_level);

        public delegate void RemoveWallDelegate(PBCellPos cell_pos, ECellwallDir p_dir);

        public delegate void ReflectTargetDelegate();

        public delegate void DeleteBrithPointGroup(EChipType brithpoint_Type, int index);

        public delegate void DeleteRandomChipGroup(EChipType group_Type, int index);

        public delegate void PlaceBrithPattern(Cell cell);

        public delegate void RemoveBrithPoint(Cell cell);

        public delegate void UpDateConveyorBelt(List<Cell> p_cells, int index, PBChip chip);

        public delegate void PlacedLink(int startX, int startY, int endX, int endY, PBChip chip);

        public delegate void RemovedLink(int x, int y, PBChip chip);

        /// <summary>
        /// Gnome path being drawn between a head call of PlaceGnomes and EndPlaceGnomes. It becomes
        /// null when a path is discarded because a non-adjacent cell was clicked.
        /// </summary>
        private PathGrop       m_gnomesgroup;
        private int            m_gnomescount;
        /// <summary>
        /// Belt being drawn by PlaceConveyorBelt. m_beltgcount is the index given to the last cell
        /// added, starting at 0 for the head.
        /// </summary>
        private PathGrop       m_beltgroup;
        private int            m_beltgcount;
        /// <summary>
        /// Red path being drawn by PlaceRedPath and closed by UpdateRedPath. m_redpathcount is the
        /// index of the last cell added to it.
        /// </summary>
        private PathGrop       m_redpathgroup;
        private int            m_redpathcount;
        public  ESide          DefaultGravityDir     = ESide.Side_Bottom;
                
        /// <summary>
        /// Last cell that SetGravity clicked for a custom direction. The 9999 start value lies
        /// outside any board cell, so the first click after a reset never counts as a repeat.
        /// </summary>
        private int            m_x                   = 9999;
        private int            m_y                   = 9999;
        /// <summary>
        /// Gravity given to a newly clicked cell. Rotation clicks, p_side overrides and the bulk
        /// gravity methods all update it.
        /// </summary>
        private ESide          GlobleGravity         = ESide.Side_Bottom;
        /// <summary>
        /// Level reported by OnPlaceChip. A non-drag placement stores the level PlaceChip chose,
        /// and a positive p_level overrides it. A drag placement reuses the stored value, so every
        /// cell of a stroke gets the level of the preceding click.
        /// </summary>
        private int            m_blockLevel          = -1;
        /// <summary>
        /// Copied into each mailbox layer that Place creates, and passed to OnPlaceChip as its last
        /// argument.
        /// </summary>
        public  bool           m_havedoor            = false;
        /// <summary>
        /// Finished and in-progress gnome paths. EndPlaceGnomes renumbers each path's group to its
        /// position in this list.
        /// </summary>
        private List<PathGrop> gnomesGroups          = new List<PathGrop>();
        /// <summary>
        /// Gnome paths gathered by LoadPlace, keyed by the group index read from each cell.
        /// GnomesData turns them into gnomesGroups.
        /// </summary>
        private Dictionary<int, PathGrop> loaded_gnomes = new Dictionary<int, PathGrop>();
        private List<PathGrop> beltGroups            = new List<PathGrop>();
        /// <summary>
        /// Belt paths gathered by LoadPlace by group index. ConveyorBeltData copies them into
        /// beltGroups.
        /// </summary>
        private Dictionary<int, PathGrop> loaded_belt = new Dictionary<int, PathGrop>();

        private List<PathGrop> redpathGroups            = new List<PathGrop>();
        /// <summary>
        /// Red paths gathered by LoadPlace by group index. RedPathData builds a sorted list from
        /// them on demand.
        /// </summary>
        private Dictionary<int, PathGrop> loaded_redpath = new Dictionary<int, PathGrop>();
        
        public EditorLevelDataMgr()
        {
        }

        /// <summary>
        /// Assigning through this setter skips the view reset, counter reset and refresh events
        /// that CreatNewLevel and LoadFileFromLocal perform.
        /// </summary>
        public LevelData CurrentLevel
        {
            get { return m_currentlevel; }
            set { m_currentlevel = value; }
        }
        
        /// <summary>
        /// These events are raised with Invoke and no null check, apart from OnResetLevel inside
        /// LoadFileFromLocal. The view must therefore subscribe before the matching edit methods
        /// run, or Invoke throws a NullReferenceException.
        /// </summary>
        public event PlaceChipDelegate          OnPlaceChip;
        public event RemoveChipDelegate         OnRemoveChip;
        public event ShowGravityDelegate        OnShowGravity;
        public event ChanegeGravityDelegate     OnGravityChaneged;
        public event SetPortalDelegate          OnPortalSet;
        public event RemovePortalDelegate       OnPortalRemove;
        public event ResetLevelDelegate         OnResetLevel;
        public event PlaceWallDelegate          OnPlaceWall;
        public event RemoveWallDelegate         OnRemoveWall;
        public event ReflectTargetDelegate      OnReflectionTarget;
        public event DeleteBrithPointGroup      OnDeleteBrithPointGroup;
        public event DeleteRandomChipGroup      OnDeleteRandomChipGroup;
        public event PlaceBrithPattern          OnBrithPointPlace;
        public event RemoveBrithPoint           BrithPointRemove;
        public event UpDateConveyorBelt         OnConveyorBeltSort;
        public event PlacedLink           OnLinkPlaced;

        public event RemovedLink         OnLinkRemoved;
        public void Init()
        {
            // Each Init call replaces the summary, so any earlier sync state is dropped.
            m_LevelSummary = new PBLevelSummary();
            
            // A missing level is created and a refresh is pushed. An existing level is kept as it
            // is, and no refresh event is sent.
            if (m_currentlevel == null)
            {
                m_currentlevel = new LevelData();
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_RefushData);
            }

            
            
            // Pairs with Clear. Every Init call subscribes the three handlers again, so calling
            // Init twice without Clear runs each handler twice per event.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int) NetManagertoLua.GameEventID.E_Editor_DealNewCell, DealWallForNewCell);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight += OnRemoveBrithPoint;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip += OnRemoveRandomChip;
        }

        public void Clear()
        {
            // Detaches exactly the handlers that Init attached and leaves the level data
            // untouched.
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int) NetManagertoLua.GameEventID.E_Editor_DealNewCell, DealWallForNewCell);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight -= OnRemoveBrithPoint;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip -= OnRemoveRandomChip;
        }

        /// <summary>
        /// Call this before replaying a saved level through LoadPlace. Otherwise cells of the new
        /// level with a matching group index are appended to groups left over from the previous
        /// level.
        /// </summary>
        public void ClearLoadedData()
        {
            m_case2x2_number = 0;
            loaded_belt.Clear();
            loaded_gnomes.Clear();
            loaded_redpath.Clear();
        }

        /// <summary>
        /// Places one chip at (x, y) and returns whether the data changed. A missing cell can only
        /// be created by a background chip. With p_check on an existing cell, only JustCheckLayer
        /// is asked and nothing changes. A p_level above 0 overrides the level, pattern id or group
        /// the chip would otherwise get; PasteCell and UpdateRedPath rely on this. With isdrag the
        /// chip is placed and the cell level is then forced to m_blockLevel.
        /// </summary>
        public bool Place(int x, int y, PBChip chip, bool p_check = false, int p_level = -1,bool isdrag = false)
        {
            int   level          = 0;
            int   brithpointIndex = 0;
            // Reset on each call because the field is shared with PlaceCase.
            placed = false;
            if (m_currentlevel == null) return placed;
            var cell = GetBoardCell(x, y);
            if (cell == null)
            {
                // Any other chip aimed at a missing cell falls through with placed false, and no
                // event is raised.
                if (chip.chip_type == EChipType.CT_Background)
                {
                    cell = new Cell();
                    cell.cell_pos   = new PBCellPos();
                    cell.cell_pos.x = x;
                    cell.cell_pos.y = y;
                    placed          = cell.PlaceChip(chip, out level);
                    // A p_level of 0 or below keeps the level that PlaceChip picked.
                    if (p_level > 0)
                    {
                        cell.SetLevel(chip, p_level);
                        level = p_level;
                    }


                    // The cell joins the board before the event is pushed, so the wall handler can
                    // find it through GetBoardCell.
                    m_currentlevel.level_chessboard.level_cells.Add(cell);
                    
                    // Handled by DealWallForNewCell, registered in Init, which moves walls already
                    // drawn along this cell's upper and right borders onto the new cell.
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_DealNewCell, false, 0.5f,
                                                                               cell);
                }
            }
            else
            {
                if (p_check)
                {
                    return cell.JustCheckLayer(chip);
                }

                // CheckLayers decides whether the chip may go on this cell. If it refuses, nothing
                // changes and Place returns false.
                if (cell.CheckLayers(chip))
                {
                    // Birth points live in cell.birth_point, not in the layer list, so a new
                    // pattern replaces any earlier one on the cell.
                    if (chip.chip_type == EChipType.CT_BirthPoint ||
                        chip.chip_type == EChipType.CT_BirthPointWeight ||
                        chip.chip_type == EChipType.CT_BirthPointLoop)
                    {
                        var birthpatern = new PBBirthPattern();
                        // The pattern id starts as the selection in EditorBrithPointMgr, and a
                        // positive p_level replaces it. For example, pasting a cell whose pattern
                        // id was 3 passes p_level 3 and keeps id 3. A stored id of 0 is not above
                        // 0, so it falls back to the current selection.
                        birthpatern.pattern_id   = (uint) SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                        birthpatern.pattern_type = chip.chip_type;
                        cell.birth_point         = birthpatern;
                        placed                   = true;
                        if (p_level > 0)
                        {
                            birthpatern.pattern_id = (uint) p_level;
                            brithpointIndex = p_level;
                        }
                        else
                        {
                            brithpointIndex = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                        }
                    }
                    else if (chip.chip_type == EChipType.CT_InitRandom ||
                             chip.chip_type == EChipType.CT_InitGroup)
                    {
                        // Initial random and group chips bypass PlaceChip: a new layer is added,
                        // tagged with the selected random-chip group. brithpointIndex then carries
                        // that group index to the view.
                        var layer = new PBCellLayer();
                        layer.chip_id          = chip.chip_id;
                        layer.birth_pattern_id = (uint) SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                        cell.cell_layers.Add(layer);
                        placed = true;
                        if (p_level > 0)
                        {
                            brithpointIndex = p_level;
                        }
                        else
                        {
                            brithpointIndex = SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                        }
                    }
                    else if (chip.chip_type == EChipType.CT_CollectionEntry)
                    {
                        // The collection entry is only a flag on the cell. Placing it again leaves
                        // the flag set and still raises the event.
                        cell.collection_point   = true;
                        placed                  = true;
                    }
                    else if (chip.chip_type == EChipType.CT_RedCarpet)
                    {
                        // The carpet's group comes from p_level and is written into the matching
                        // layer's group_info. UpdateRedPath passes the path's group number here.
                        // placed stays false if no layer with this chip id exists after PlaceChip.
                        cell.PlaceChip(chip, out level);
                        foreach (var cellLayer in cell.cell_layers)
                        {
                            if (cellLayer.chip_id == chip.chip_id)
                            {
                                if (cellLayer.group_info == null)
                                {
                                    cellLayer.group_info = new PBGroupInfo();
                                }
                                    
                                cellLayer.group_info.group = p_level;
                                m_blockLevel               = p_level;
                                placed                     = true;
                                break;
                            }
                        }
                            
                    }
                    else if (chip.chip_type == EChipType.CT_Mailbox)
                    {
                        // The mailbox layer takes the current m_havedoor. The final assignment
                        // reports success whenever CheckLayers accepted the chip, whatever
                        // PlaceChip returned.
                        placed = cell.PlaceChip(chip, out level);
                        m_blockLevel = level;
                        foreach (var cellLayer in cell.cell_layers)
                        {
                            if (cellLayer.chip_id == chip.chip_id)
                            {
                                cellLayer.havedoor = m_havedoor;
                            }
                        }

                        placed = true;
                    }
                    else
                    {
                        // A non-drag placement records PlaceChip's level in m_blockLevel. A drag
                        // keeps the earlier m_blockLevel and applies it through SetLevel below, so
                        // a dragged stroke repeats one level.
                        if (!isdrag)
                        {
                            placed = cell.PlaceChip(chip, out level);
                            m_blockLevel = level;
                        }

                        // A positive p_level wins over both the recorded and the kept level.
                        if (p_level > 0)
                        {
                            m_blockLevel = p_level;
                        }

                        if (isdrag) {
                            placed = cell.PlaceChip(chip, out level);
                            cell.SetLevel(chip,m_blockLevel);
                        }
                            
                        // A henhouse reports the current birth-point selection as its index, so
                        // the view can show which pattern it uses.
                        if(chip.chip_type == EChipType.CT_Henhouse) {
                            brithpointIndex =  SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                        }
                    }
                }
            }

            // For birth points, OnBrithPointPlace fires before OnPlaceChip. The level passed is
            // m_blockLevel, not the local level, so branches that do not touch m_blockLevel report
            // the value left by an earlier placement.
            if (placed && !p_check)
            {
                if (chip.chip_type == EChipType.CT_BirthPoint ||
                    chip.chip_type == EChipType.CT_BirthPointWeight ||
                    chip.chip_type == EChipType.CT_BirthPointLoop)
                {
                    OnBrithPointPlace.Invoke(cell);
                }
                OnPlaceChip.Invoke(x, y, chip, m_blockLevel,brithpointIndex,m_havedoor);
            }

            return placed;
        }

        /// <summary>
        /// Handles the new-cell event pushed by Place. Only the upper (y+1) and right (x+1)
        /// neighbours are checked, because PlaceWall stores an edge on a cell's top or right side
        /// whenever the neighbour exists. When the neighbour was missing, the edge was kept on the
        /// other cell's bottom or left side instead, which is what needs moving now.
        /// </summary>
        private void DealWallForNewCell(ClientEvent p_eve)
        {
            var t_newCell = p_eve.GetParameter<Cell>(0);
            var t_topCell  = GetBoardCell(t_newCell.cell_pos.x, t_newCell.cell_pos.y + 1);
            var t_rightCell = GetBoardCell(t_newCell.cell_pos.x + 1, t_newCell.cell_pos.y);

            if (t_topCell != null)
            {
                SetWallForNewCell(t_newCell, t_topCell, ECellwallDir.bottom, ECellwallDir.top);
            }

            if (t_rightCell != null)
            {
                SetWallForNewCell(t_newCell, t_rightCell, ECellwallDir.left, ECellwallDir.right);
            }

            return;
        }

        /// <summary>
        /// For each wall layer on the neighbour whose p_other_dir side is drawn, the wall is placed
        /// again from the new cell's p_dir side. PlaceWall with top or right also clears the same
        /// edge on the neighbour, so the wall moves rather than doubles. The moved side starts at
        /// grade 0, not at the neighbour's grade.
        /// </summary>
        private void SetWallForNewCell(Cell p_cell, Cell p_other_cell, ECellwallDir p_other_dir, ECellwallDir p_dir)
        {
            var t_layers = p_other_cell.cell_layers;

            if (t_layers == null)
            {
                return;
            }

            var t_wall_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Wall);

            foreach (var t_cell in t_layers)
            {
                if (t_cell.chip_id == t_wall_chip.chip_id)
                {
                    //然后再检查是否增加
                    if (t_cell.sides != null && t_cell.sides.Count > 0)
                    {
                        // sides is indexed by the ECellwallDir value and holds four entries when
                        // PlaceWall creates it. A grade of -1 marks an undrawn side.
                        if (t_cell.sides[(int) p_other_dir].grade != -1)
                        {
                            PlaceWall(t_wall_chip, p_cell.cell_pos.x, p_cell.cell_pos.y, (int) p_dir);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replays a chip already stored in loaded cell data to the view during a level load. It
        /// never creates cells, and p_cell is not read. Most branches call LoadPlaceChip, which
        /// takes the level from the stored layer instead of choosing a new one.
        /// </summary>
        public bool LoadPlace(int x, int y, PBChip chip, Cell p_cell)
        {
            int  level          = 0;
            int  groupIndex     = 0;
            int  brithpointIndex = 0;
            placed = false;
            bool havedoor = false;
            var cell = GetBoardCell(x, y);
            
            if (cell == null)
            {
                // A background for a missing cell still notifies the view, with level 0.
                if (chip.chip_type == EChipType.CT_Background)
                {
                    placed = true;
                }
            }
            else
            {
                // The loaded cell already holds its birth point, so only the view events fire. The
                // current selection is passed as the index.
                if (chip.chip_type == EChipType.CT_BirthPoint ||
                    chip.chip_type == EChipType.CT_BirthPointWeight ||
                    chip.chip_type == EChipType.CT_BirthPointLoop)
                {
                    placed                   = true;
                    brithpointIndex            = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                    OnBrithPointPlace.Invoke(cell);
                }
                else if (chip.chip_type == EChipType.CT_InitRandom ||
                         chip.chip_type == EChipType.CT_InitGroup)
                {
                    // The layer built here is not added to the cell, because the loaded data
                    // already contains it. Only the selected group index reaches the view.
                    var layer = new PBCellLayer();
                    layer.chip_id          = chip.chip_id;
                    layer.birth_pattern_id = (uint) SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                    placed          = true;
                    brithpointIndex   = SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                }
                else
                {
                    if (chip.chip_type == EChipType.CT_CollectionEntry)
                    {
                        cell.collection_point   = true;
                        placed                  = true;
                    }
                    else if (chip.chip_type == EChipType.CT_ConveyorBelt)
                    {
                        // Path chips are grouped by the group index LoadPlaceChip reads from the
                        // layer, with cells appended in load order. For example, belt cells a and
                        // b with group 1 and c with group 0 give loaded_belt {1: [a, b], 0: [c]}.
                        // UpdateConveyorBelt later sorts and renumbers them.
                        placed = cell.LoadPlaceChip(chip, out groupIndex);
                        if (loaded_belt.ContainsKey(groupIndex))
                        {
                            loaded_belt[groupIndex].cells.Add(cell);
                        }
                        else
                        {
                            // Belt groups made here keep PathGrop's default group number until
                            // ConveyorBeltData renumbers them by list position.
                            var group = new PathGrop();
                            group.cells.Add(cell);
                            loaded_belt.Add(groupIndex,group);
                        }
                        placed = true;
                    }
                    else if (chip.chip_type == EChipType.CT_Gnomes)
                    {
                        placed = cell.LoadPlaceChip(chip, out groupIndex);
                        if (loaded_gnomes.ContainsKey(groupIndex))
                        {
                            loaded_gnomes[groupIndex].cells.Add(cell);
                        }
                        else
                        {
                            var group = new PathGrop();
                            group.cells.Add(cell);
                            group.group = groupIndex;
                            loaded_gnomes.Add(groupIndex, group);
                        }

                        placed = true;
                    }
                    else if (chip.chip_type == EChipType.CT_RedCarpetPath)
                    {
                        placed = cell.LoadPlaceChip(chip, out groupIndex);
                        if (loaded_redpath.ContainsKey(groupIndex))
                        {
                            loaded_redpath[groupIndex].cells.Add(cell);
                        }
                        else
                        {
                            var group = new PathGrop();
                            group.cells.Add(cell);
                            group.group = groupIndex;
                            loaded_redpath.Add(groupIndex, group);
                        }

                        // For red paths, the group index is reported to the view in place of the
                        // level.
                        level = groupIndex;
                        placed = true;
                    }
                    else if (chip.chip_type == EChipType.CT_Case2x2 || chip.chip_type == EChipType.CT_Case2x1 ||
                             chip.chip_type == EChipType.CT_Case1x2)
                    {
                        // A case covers width × height cells starting at (x, y). 2x2 covers four
                        // cells, 2x1 covers (x, y) and (x+1, y), and 1x2 covers (x, y) and (x,
                        // y+1).
                        int width  = 0;
                        int height = 0;
                        switch (chip.chip_type)
                        {
                            case EChipType.CT_Case2x2:
                                width  = 2;
                                height = 2;
                                break;
                            case EChipType.CT_Case2x1:
                                width  = 2;
                                height = 1;
                                break;
                            case EChipType.CT_Case1x2:
                                width  = 1;
                                height = 2;
                                break;
                            default:
                                break;
                        }

                        if (width > 0 && width > 0)
                        {
                            // When IsMutex returns false, LoadCase marks every covered cell and
                            // raises the event itself, so returning here avoids a second event.
                            // Otherwise placed is set and the event below fires for this cell
                            // alone.
                            var ismutex = SingletonBase<UtilLayer>.GetInstance().IsMutex(chip.group_index, chip.group_index);
                            if (!ismutex)
                            {
                                LoadCase(x, y, width, height, chip);
                                return true;
                            }
                        }

                        placed = true;
                    }
                    else if (chip.chip_type == EChipType.CT_Mailbox)
                    {
                        // The door state is read back from the first matching layer, so the view
                        // shows the stored value rather than m_havedoor.
                        placed = cell.LoadPlaceChip(chip, out level);
                        foreach (var cellLayer in cell.cell_layers)
                        {
                            if (cellLayer.chip_id == chip.chip_id)
                            {
                                havedoor = cellLayer.havedoor;
                                break;
                            }
                        }
                    }
                    else
                    {
                        placed = cell.LoadPlaceChip(chip, out level);
                    }
                }
            }

            if (placed)
            {
                OnPlaceChip.Invoke(x, y, chip, level, brithpointIndex, havedoor);
            }

            return placed;
        }

        /// <summary>
        /// Removes one chip at (x, y) and raises OnRemoveChip when the cell reports a removal.
        /// Removing the background deletes the whole cell. Before that it tears down what is
        /// attached: cases, portals, the birth point, walls and the remaining layers. The birth
        /// point and the remaining layers are removed by calling Remove recursively.
        /// </summary>
        public void Remove(int x, int y, PBChip chip)
        {
            PBCellPos temp = new PBCellPos();
            temp.x = x;
            temp.y = y;
            var cell = GetBoardCell(x, y);
            bool isremove = false;
            if (cell == null)
                return;
            if (chip.chip_type == EChipType.CT_Background)
            {
                // 1x2 and 2x1 cases covering this cell are removed over their whole footprint
                // through RemoveCase. That also clears the mastercell links on the other covered
                // cells.
                var case1x2 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Case1x2);
                if (case1x2 != null && cell.filled_layers_id.Contains((int)case1x2.group_index))
                {
                    RemoveCase(x, y, 1, 2, case1x2);
                }

                var case2x1 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Case2x1);
                if (case2x1 != null && cell.filled_layers_id.Contains((int)case2x1.group_index))
                {
                    RemoveCase(x, y, 2, 1, case2x1);
                }

                
                // Any portal pair that touches this cell goes first, while RemovePortal can still
                // find the cell on the board.
                RemovePortal(temp);
                // 先移除birthpoint, 因为birthpoint底层需求有格子存在
                if (cell.birth_point != null)
                {
                    var chipbirth = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(cell.birth_point.pattern_type);
                    if (chipbirth != null) 
                    {
                        Remove(x, y, chipbirth);
                    }
                }


                // Chips are collected into a separate list first, because each Remove call takes
                // layers out of cell.cell_layers and would shift the indices of the loop walking
                // it.
                List<PBChip> removeLayers = new List<PBChip>();

                if (cell.cell_layers != null && cell.cell_layers.Count > 0)
                {
                    for (int i = 0; i < cell.cell_layers.Count; i++)
                    {
                        if (cell.cell_layers[i] != null)
                        {
                            var chip2 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(cell.cell_layers[i].chip_id);
                            if (chip2 != null)
                            {
                                
                                // Walls are cleared one direction at a time through RemoveWall,
                                // which also reaches the copy stored on a neighbour. The wall
                                // layer itself is not passed to Remove.
                                if (chip2.chip_type == EChipType.CT_Wall)
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        RemoveWall(chip2, cell.cell_pos.x, cell.cell_pos.y, j);
                                    }
                                }
                                else
                                {
                                    removeLayers.Add(chip2);
                                }
                            }
                        }
                    }

                    for (int i = 0; i < removeLayers.Count; i++)
                    {
                        Remove(x, y, removeLayers[i]);
                    }
                }
                    
                    
                    
                // isremove is true only if the cell was still in the board list.
                isremove = m_currentlevel.level_chessboard.level_cells.Remove(cell);
            }
            else if (chip.chip_type == EChipType.CT_Color || chip.chip_type == EChipType.CT_Bonus)
            {
                // Color and bonus chips are removed through RemoveGroupChip, which handles them as
                // a group.
                isremove = cell.RemoveGroupChip(chip);
            }
            else if (chip.chip_type == EChipType.CT_BirthPoint ||
                     chip.chip_type == EChipType.CT_BirthPointLoop ||
                     chip.chip_type == EChipType.CT_BirthPointWeight)
            {
                // BrithPointRemove fires only when the cell actually held a matching birth point.
                isremove         = cell.RemoveBirthPoint(chip);
                if (isremove)
                {
                    BrithPointRemove.Invoke(cell);
                }
            }
            else if (chip.chip_type == EChipType.CT_InitRandom || chip.chip_type == EChipType.CT_InitGroup)
            {
                isremove = cell.RemoveChip(chip);
            }
            else if (chip.chip_type == EChipType.CT_CollectionEntry)
            {
                isremove = cell.RemoveCollectionEntry(chip,cell);
            }
            else
            {
                isremove = cell.RemoveChip(chip);
            }

            if (isremove)
            {
                OnRemoveChip.Invoke(x, y, chip);
            }
        }

        /// <summary>
        /// Marks a loaded case's footprint. Each covered cell records the chip's group index in
        /// filled_layers_id, and every cell other than (x, y) gets mastercell pointing at the
        /// origin. For example, a 2x1 at (4,2) makes (4,2) the master and links (5,2) to it. Each
        /// covered cell must exist; a null from GetBoardCell throws here.
        /// </summary>
        public void LoadCase(int x, int y, int width, int height, PBChip chip)
        {
            int level = 0;
            Cell masterCell = null;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var cell = GetBoardCell(x + i, y + j);
                    cell.filled_layers_id.Add((int) chip.group_index);
                    
                    // With i and j starting at 0, the origin is the first cell visited, so
                    // masterCell is set before any other cell is linked to it. Only the origin
                    // raises OnPlaceChip.
                    if (i == 0 && j == 0)
                    {
                        masterCell = cell;
                        level      = cell.GetBlockLayer(chip.chip_id);
                        if (chip.chip_type == EChipType.CT_Case2x2)
                        {
                            m_case2x2_number = (int) CurrentLevel.GetCollectionCount(chip.collapsed_chip_id);
                        }

                        OnPlaceChip.Invoke(x + i, y + j, chip, level, 0);
                    }
                    else
                    {
                        cell.mastercell = masterCell;
                    }
                }
            }
        }

        /// <summary>
        /// Places a case over width × height cells in two passes. The first pass checks that each
        /// covered cell exists and accepts the chip, and returns with nothing changed if any fails.
        /// The second pass marks the footprint as LoadCase does and places the chip on the origin
        /// cell only.
        /// </summary>
        public void PlaceCase(int x, int y, int width, int height, PBChip chip)
        {
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var temp = GetBoardCell(x + i, y + j);
                    if (temp == null || !temp.JustCheckLayer(chip))
                    {
                        return;
                    }
                }
            }

            int  level      = 0;
            int  group      = 0;
            Cell masterCell = null;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var cell = GetBoardCell(x + i, y + j);
                    cell.filled_layers_id.Add((int) chip.group_index);
                    if (i == 0 && j == 0)
                    {
                        masterCell = cell;
                        // group is the block layer before placement and level the one after, so
                        // number is how much the 2x2 collection grows. For example, 1 before and 3
                        // after adds 2. When both are 0, 1 is added instead.
                        group      = cell.GetBlockLayer(chip.chip_id);
                        placed     = cell.PlaceChip(chip, out level);

                        if (placed)
                        {
                            if (chip.chip_type == EChipType.CT_Case2x2)
                            {
                                int number = level - group;
                                if (level == 0 && group == 0)
                                {
                                    number = 1;
                                }

                                // AddCollection returns the new total for the collapsed chip id,
                                // and it is stored here for the view.
                                m_case2x2_number = (int) CurrentLevel.AddCollection(chip.collapsed_chip_id, (uint) number);
                            }

                            OnPlaceChip.Invoke(x + i, y + j, chip, level, 0);
                        }
                    }
                    else
                    {
                        cell.mastercell = masterCell;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a case starting from any covered cell. mastercell leads back to the origin, the
        /// chip comes off the origin, and the footprint measured from the origin is cleared. (x, y)
        /// must be a board cell. Nothing happens when it does not carry the chip's group index.
        /// </summary>
        public void RemoveCase(int x, int y, int width, int height, PBChip chip)
        {
            var filledCell = GetBoardCell(x, y);
            if (!filledCell.filled_layers_id.Contains((int)chip.group_index))
            {
                return;
            }
            var maincell = filledCell.mastercell != null ? filledCell.mastercell : filledCell;
            var pos = maincell.cell_pos;
            if (chip.chip_type == EChipType.CT_Case2x2)
            {
                uint collapse_id = chip.collapsed_chip_id;
                foreach (var c_layer in maincell.cell_layers)
                {
                    if (c_layer.chip_id == chip.chip_id)
                    {
                        
                        // A 2x2 layer with block_grade g takes g + 1 off the collection. For
                        // example, grade 2 removes 3.
                        m_case2x2_number = (int) CurrentLevel.RemoveCollection(collapse_id, (uint) c_layer.block_grade + 1);
                    }
                }
            }

            maincell.RemoveChip(chip);
            OnRemoveChip.Invoke(pos.x, pos.y, chip);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var cell = GetBoardCell(pos.x + i, pos.y + j);
                    cell.filled_layers_id.Remove((int) chip.group_index);
                    cell.mastercell = null;
                }
            }
        }
        
        /// <summary>
        /// Returns the goal number of the first collection entry whose chip id is 47, or 0 when
        /// none matches. level_goal and its collections must be non-null.
        /// </summary>
        public int CheckAppleCollect()
        {
            foreach (var t_level_collection in CurrentLevel.level_goal.collections)
            {
                if (t_level_collection.chip_id == 47)
                    return (int) t_level_collection.number;
            }

            return 0;
        }

        /// <summary>
        /// Sets one cell's gravity. With useGloble the cell takes GlobleGravity and the repeat
        /// tracker is reset. Otherwise the first click on a cell gives it GlobleGravity, and a
        /// second consecutive click on the same cell turns it one step (Bottom, Right, Top, Left,
        /// then Bottom) and makes that the new GlobleGravity. For example, with global Bottom:
        /// clicking (3,4) gives Bottom, clicking (3,4) again gives Right, then clicking (5,4) gives
        /// Right.
        /// </summary>
        public void SetGravity(int x, int y, bool useGloble, ESide p_side = ESide.Side_None)
        {
            var cell = GetBoardCell(x, y);
            if (cell == null)
                return;
            if (useGloble)
            {
                cell.gravity_side = GlobleGravity;
                m_x               = 9999;
                m_y               = 9999;
            }
            else
            {
                var flag = false;
                if (m_x == x && m_y == y)
                {
                    flag = true;
                }
                else
                {
                    m_x = x;
                    m_y = y;
                }

                if (flag)
                {
                    switch (cell.gravity_side)
                    {
                        case ESide.Side_Bottom:
                            cell.gravity_side = ESide.Side_Right;
                            break;
                        case ESide.Side_Right:
                            cell.gravity_side = ESide.Side_Top;
                            break;
                        case ESide.Side_Top:
                            cell.gravity_side = ESide.Side_Left;
                            break;
                        case ESide.Side_Left:
                            cell.gravity_side = ESide.Side_Bottom;
                            break;
                            
                    }

                    GlobleGravity = cell.gravity_side;
                }
                else
                {
                    cell.gravity_side = GlobleGravity;
                }
            }

            // A p_side other than None overrides both the cell and the global value. PasteCell
            // uses this to copy a cell's gravity.
            if (p_side != ESide.Side_None)
            {
                GlobleGravity = p_side;
                cell.gravity_side = p_side;
            }
            
            // Each branch leaves the cell's side equal to GlobleGravity at this point, so the
            // event carries the cell's own gravity.
            OnGravityChaneged.Invoke(x, y, GlobleGravity);
        }

        /// <summary>
        /// Turns each cell's gravity one step on its own and skips null entries. Cells with
        /// different sides stay different. GlobleGravity ends as the last cell's new side.
        /// </summary>
        public void SetAllGravity()
        {
            foreach (var t_cell in m_currentlevel.level_chessboard.level_cells)
            {
                if (t_cell == null) continue;

                switch (t_cell.gravity_side)
                {
                    case ESide.Side_Bottom:
                        t_cell.gravity_side = ESide.Side_Right;
                        break;
                    case ESide.Side_Right:
                        t_cell.gravity_side = ESide.Side_Top;
                        break;
                    case ESide.Side_Top:
                        t_cell.gravity_side = ESide.Side_Left;
                        break;
                    case ESide.Side_Left:
                        t_cell.gravity_side = ESide.Side_Bottom;
                        break;
                }

                GlobleGravity = t_cell.gravity_side;

                OnGravityChaneged.Invoke(t_cell.cell_pos.x, t_cell.cell_pos.y, GlobleGravity);
            }
        }

        /// <summary>
        /// Sets every cell to Side_Bottom. GlobleGravity becomes Side_Bottom as soon as one cell
        /// exists, and each cell is reported to the view.
        /// </summary>
        public void SetGravityDefault()
        {
            foreach (var t_cell in m_currentlevel.level_chessboard.level_cells)
            {
               

                t_cell.gravity_side = ESide.Side_Bottom;

                GlobleGravity = t_cell.gravity_side;

                OnGravityChaneged.Invoke(t_cell.cell_pos.x, t_cell.cell_pos.y, GlobleGravity);
            }
        }
        
        
        public void ShowGravity(bool show)
        {
            Debug.Log("123");
            OnShowGravity.Invoke(show);
        }

        /// <summary>
        /// Links startpos as an entrance to endpos as an exit. The link is rejected when both
        /// positions match, when either cell is missing, when the start already is an entrance, or
        /// when the end already is an exit. A cell can still be the exit of one pair and the
        /// entrance of another. The entrance's teleporter holds the exit position.
        /// </summary>
        public void SetPortal(PBCellPos startpos, PBCellPos endpos)
        {
            var cell1 = GetBoardCell(startpos.x, startpos.y);
            var cell2 = GetBoardCell(endpos.x, endpos.y);
            if (startpos.x == endpos.x && startpos.y == endpos.y)
                return;

            if (cell1 == null || cell2 == null)
                return;

            if (m_currentlevel.level_portaldata.ContainsKey(cell1))
            {
                return;
            }

            if (m_currentlevel.level_portaldata.ContainsValue(cell2))
            {
                return;
            }

            m_currentlevel.level_portaldata.Add(cell1, cell2);
            cell1.teleporter = cell2.cell_pos;
            OnPortalSet.Invoke(cell1.cell_pos, cell2.cell_pos, false);
        }

        /// <summary>
        /// Removes the first pair in which the cell is either the entrance or the exit. The
        /// portal-in layers come off the entrance and the portal-out layers off the exit, and the
        /// entrance's teleporter is cleared.
        /// </summary>
        public void RemovePortal(PBCellPos p_pos)
        {
            var cell = GetBoardCell(p_pos.x, p_pos.y);
            if (cell == null)
                return;

            foreach (var t_kvp in m_currentlevel.level_portaldata)
            {
                if (t_kvp.Key == cell || t_kvp.Value == cell)
                {
                    var cellpair = GetBoardCell(t_kvp.Key.cell_pos.x, t_kvp.Key.cell_pos.y);
                    var chip     = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                    cellpair.RemoveLayersByID((int) chip.group_index);

                    cellpair = GetBoardCell(t_kvp.Value.cell_pos.x, t_kvp.Value.cell_pos.y);
                    chip     = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalOut);
                    cellpair.RemoveLayersByID((int) chip.group_index);

                    OnPortalRemove.Invoke(t_kvp.Key.cell_pos, t_kvp.Value.cell_pos);
                    t_kvp.Key.teleporter = null;
                    // Returning right after Dictionary.Remove ends the enumeration, which cannot
                    // continue once the dictionary has changed.
                    m_currentlevel.level_portaldata.Remove(t_kvp.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Draws a gnome path cell by cell. ishead starts a new group with this cell at index 0.
        /// Each later cell must be orthogonally next to the last one added, meaning the x and y
        /// differences add up to at most 1. For example, after (2,3) the cell (3,3) is accepted,
        /// while (3,4) gives 2, which removes the whole path's chips and drops the group.
        /// </summary>
        public void PlaceGnomes(int x, int y, PBChip chip, bool ishead)
        {
            Cell cell = GetBoardCell(x, y);
            bool isplace = false;
            if (cell == null) return;
            if (ishead)
            {
                m_gnomesgroup = new PathGrop();
                isplace        = Place(x, y, chip);
                if (isplace)
                {
                    // Only provisional. EndPlaceGnomes overwrites the group number with the
                    // group's list position.
                    m_gnomesgroup.group = gnomesGroups.Count - 1;
                    m_gnomesgroup.cells.Add(cell);
                    gnomesGroups.Add(m_gnomesgroup);
                    // The index counter is the same one PlaceConveyorBelt uses. It restarts at 0
                    // with each head.
                    m_beltgcount = 0;
                    foreach (var t_cellLayer in cell.cell_layers)
                    {
                        if (t_cellLayer.chip_id == chip.chip_id)
                        {
                            t_cellLayer.group_info = new PBGroupInfo();
                            t_cellLayer.group_info.index = m_beltgcount;
                        }
                    }
                }
            }
            else
            {
                if (m_gnomesgroup == null)
                    return;
                // A distance of 0, the same cell clicked again, also passes this test. Place then
                // decides whether the chip fits on that cell.
                int sort = Mathf.Abs(m_gnomesgroup.cells[m_gnomesgroup.cells.Count - 1].cell_pos.x - cell.cell_pos.x) +
                                     Mathf.Abs(m_gnomesgroup.cells[m_gnomesgroup.cells.Count - 1].cell_pos.y - cell.cell_pos.y);
                if (sort <= 1)
                {
                    isplace = Place(x, y, chip);
                    if (isplace)
                    {   
                        m_gnomesgroup.cells.Add(cell);
                        m_beltgcount ++;
                        foreach (var t_cellLayer in cell.cell_layers)
                        {
                            if (t_cellLayer.chip_id == chip.chip_id)
                            {
                                t_cellLayer.group_info = new PBGroupInfo();
                                t_cellLayer.group_info.index = m_beltgcount;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var t_item in m_gnomesgroup.cells)
                    {
                        Remove(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                    }
                    gnomesGroups.Remove(m_gnomesgroup);
                    m_gnomesgroup = null;
                }
            }
        }

        /// <summary>
        /// Removes the whole gnome path that contains the cell, one chip per cell, and drops its
        /// group. A cell outside every path changes nothing. The break leaves only the inner loop,
        /// so if several groups hold the cell, the last one found is removed.
        /// </summary>
        public void RemoveGnomes(int x, int y, PBChip chip)
        {
            Cell cell = GetBoardCell(x, y);
            if (cell == null)
                return;
            PathGrop groupremove = null;
            foreach (var _group in gnomesGroups)
            {
                foreach (var _cell in _group.cells)
                {
                    if (_cell == cell)
                    {
                        groupremove = _group;
                        break;
                    }
                }
            }
            if (groupremove != null)
            {
                foreach (var t_item in groupremove.cells)
                {
                    Remove(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                }
                gnomesGroups.Remove(groupremove);
            }
        }

        /// <summary>
        /// Finishes drawing. A current path shorter than 2 cells is removed first. Then the gnome
        /// groups are renumbered 0..n-1, each number is written into the group_info of the matching
        /// layers, the cells of each group are sorted by SortCell, and OnConveyorBeltSort fires for
        /// each group. m_gnomesgroup is not cleared here.
        /// </summary>
        public void EndPlaceGnomes(PBChip chip)
        {
            if (m_gnomesgroup != null)
            {
                if (m_gnomesgroup.cells.Count < 2)
                {
                    foreach (var t_item in m_gnomesgroup.cells)
                    {
                        Remove(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                    }
                    gnomesGroups.Remove(m_gnomesgroup);
                }
            }

            if (gnomesGroups == null || gnomesGroups.Count < 1)
                return;
            for (int i = 0; i < gnomesGroups.Count; i++)
            {
                gnomesGroups[i].group = i;
                for (int j = 0; j < gnomesGroups[i].cells.Count; j++)
                {
                    foreach (var t_cellLayer in gnomesGroups[i].cells[j].cell_layers)
                    {
                        if (t_cellLayer.chip_id == chip.chip_id)
                        {
                            t_cellLayer.group_info.group = i;
                        }
                    }
                }
            }
            foreach (PathGrop _group in gnomesGroups)
            {
                _group.SortCell(chip);
                OnConveyorBeltSort.Invoke(_group.cells,_group.group,chip);
            }
        }

        /// <summary>
        /// Rebuilds gnomesGroups from the loaded map after a level load, sorts it by PathGrop's own
        /// ordering, and then applies the same renumbering that ends a drawing.
        /// </summary>
        public void GnomesData()
        {
            gnomesGroups.Clear();
            foreach (var item in loaded_gnomes)
            {
                if (item.Value != null)
                {
                    gnomesGroups.Add(item.Value);
                }
            }
            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Gnomes);
            gnomesGroups.Sort();
            EndPlaceGnomes(chip);
        }

        public int GetGnomesGroupCount()
        {
            return gnomesGroups.Count;
        }

        /// <summary>
        /// Same drawing rules as PlaceGnomes, applied to belts: a head starts a group, each later
        /// cell must be orthogonally next to the last one, and a jump discards the belt.
        /// Renumbering happens later, in UpdateConveyorBelt.
        /// </summary>
        public void PlaceConveyorBelt(int x, int y, PBChip chip, bool is_head = false)
        {
            Cell cell = GetBoardCell(x, y);
            bool isplace = false;
            if (cell == null)
                return;
            if (is_head)
            {
                m_beltgroup = new PathGrop();
                isplace = Place(x, y, chip);
                if (isplace)
                {
                    m_beltgroup.group = beltGroups.Count - 1;
                    m_beltgroup.cells.Add(cell);
                    beltGroups.Add(m_beltgroup);
                    m_beltgcount = 0;
                    foreach (var t_cellLayer in cell.cell_layers)
                    {
                        if (t_cellLayer.chip_id == chip.chip_id)
                        {
                            t_cellLayer.group_info = new PBGroupInfo();
                            t_cellLayer.group_info.index = m_beltgcount;
                        }
                    }
                }
            }
            else
            {
                if (m_beltgroup == null)
                    return;
                int sort = Mathf.Abs(m_beltgroup.cells[m_beltgroup.cells.Count - 1].cell_pos.x - cell.cell_pos.x) +
                                     Mathf.Abs(m_beltgroup.cells[m_beltgroup.cells.Count - 1].cell_pos.y - cell.cell_pos.y);
                if (sort <= 1)
                {
                    isplace = Place(x, y, chip);
                    if (isplace)
                    {
                        m_beltgroup.cells.Add(cell);
                        m_beltgcount ++;
                        foreach (var t_cellLayer in cell.cell_layers)
                        {
                            if (t_cellLayer.chip_id == chip.chip_id)
                            {
                                t_cellLayer.group_info = new PBGroupInfo();
                                t_cellLayer.group_info.index = m_beltgcount;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var t_item in m_beltgroup.cells)
                    {
                        Remove(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                    }
                    beltGroups.Remove(m_beltgroup);
                    m_beltgroup = null;
                }
            }
        }

        /// <summary>
        /// In a belt of two or more cells, clicking the first or last cell trims only that end and
        /// its link. Any other cell, or a one-cell belt, removes the whole belt and every link on
        /// it. For example, in belt A-B-C, clicking A leaves B-C, while clicking B removes all
        /// three.
        /// </summary>
        public void RemoveConveyorBelt(int x, int y, PBChip chip)
        {
            Cell cell = GetBoardCell(x, y);
            if (cell == null)
                return;
            PathGrop groupremove = null;
            foreach (var _group in beltGroups)
            {
                foreach (var _cell in _group.cells)
                {
                    if (_cell == cell)
                    {
                        groupremove = _group;
                        break;
                    }
                }
            }
            if (groupremove != null)
            {
                // Trimming an end leaves the belt's group number and the remaining cells' indices
                // unchanged until UpdateConveyorBelt runs.
                if (groupremove.cells.Count > 1)
                {
                    if (groupremove.cells[0] == cell)
                    {
                        groupremove.RemoveFirst(chip);
                        Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                        RemoveLink(cell.cell_pos.x, cell.cell_pos.y, chip);
                        return;
                    }
                    if (groupremove.cells[groupremove.cells.Count - 1] == cell)
                    {
                        groupremove.RemoveLast(chip);
                        Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                        RemoveLink(cell.cell_pos.x, cell.cell_pos.y, chip);
                        return;
                    }

                }
                foreach (var t_item in groupremove.cells)
                {
                    Remove(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                    RemoveLink(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                }
                beltGroups.Remove(groupremove);
            }
        }

        /// <summary>
        /// Renumbers belts 0..n-1 by list position and writes each number into the belt layers'
        /// group_info. It then sorts each belt's cells and notifies the view. PlaceLink uses these
        /// numbers to tell belts apart.
        /// </summary>
        public void UpdateConveyorBelt(PBChip chip)
        {
            if (beltGroups == null || beltGroups.Count < 1)
                return;
			if(beltGroups != null || beltGroups.Count > 0)
            {
                for (int i = 0; i < beltGroups.Count; i++)
                {
                    beltGroups[i].group = i;
                    for (int j = 0; j < beltGroups[i].cells.Count; j++)
                    {
                        foreach (var t_cellLayer in beltGroups[i].cells[j].cell_layers)
                        {
                            if (t_cellLayer.chip_id == chip.chip_id)
                            {
                                t_cellLayer.group_info.group = i;
                            }
                        }
                    }
                }
                foreach (PathGrop _group in beltGroups)
                {
                    _group.SortCell(chip);
                    OnConveyorBeltSort.Invoke(_group.cells,_group.group,chip);
                }
            }
        }

        /// <summary>
        /// Rebuilds beltGroups from the loaded map in the map's enumeration order, without sorting,
        /// and then renumbers them.
        /// </summary>
        public void ConveyorBeltData()
        {
            beltGroups.Clear();
            foreach (var item in loaded_belt)
            {
                if (item.Value != null)
                {
                    beltGroups.Add(item.Value);
                }
            }
            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_ConveyorBelt);
            UpdateConveyorBelt(chip);
        }

        /// <summary>
        /// Links one belt to another. Both cells need a conveyor-belt layer, and their group
        /// numbers must differ: groups 0 and 1 link, while 0 and 0 are ignored. The start cell's
        /// BeltTranslatePos stores the end cell's position, replacing any earlier link. group_info
        /// must already be set on both belt layers.
        /// </summary>
        public void PlaceLink(PBCellPos StartPos, PBCellPos EndPos, PBChip chip)
        {
            Cell cell1 = GetBoardCell(StartPos.x,StartPos.y);
            Cell cell2 = GetBoardCell(EndPos.x,EndPos.y);
            int index1 = -1;
            int index2 = -1;

            if (cell1 == null || cell2 == null)
            {
                return;
            }

            foreach (var t_cellLayer in cell1.cell_layers)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_cellLayer.chip_id);
                if (t_chip.chip_type == EChipType.CT_ConveyorBelt)
                {
                    index1 = t_cellLayer.group_info.group;
                }
            }

            foreach (var t_cellLayer in cell2.cell_layers)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_cellLayer.chip_id);
                if (t_chip.chip_type == EChipType.CT_ConveyorBelt)
                {
                    index2 = t_cellLayer.group_info.group;
                }
            }

            // A cell without a belt layer leaves its index at -1, so the link is refused.
            if (index1 < 0 || index2 < 0 || index1 == index2)
            {
                return;
            }
            
            cell1.BeltTranslatePos = new PBCellPos();
            cell1.BeltTranslatePos.x = cell2.cell_pos.x;
            cell1.BeltTranslatePos.y = cell2.cell_pos.y;
            OnLinkPlaced.Invoke(cell1.cell_pos.x,cell1.cell_pos.y,cell2.cell_pos.x,cell2.cell_pos.y,chip);

        }


        /// <summary>
        /// If (px, py) is a link source, its link is cleared. Otherwise each belt cell linking to
        /// (px, py) loses its link. The event carries the source position, which in the second case
        /// is the last match found.
        /// </summary>
        public void RemoveLink(int px, int py, PBChip chip)
        {
            int index1 = -1;
            int index2 = -1;
            bool isremoved = false;
            var cell = GetBoardCell(px, py);
            if (cell == null)
                return;

            if (cell.BeltTranslatePos != null)
            {
                cell.BeltTranslatePos = null;

                index1 = px;
                index2 = py;

                isremoved = true;
            }
            else
            {
                foreach (var _group in beltGroups)
                {
                    foreach (var _cell in _group.cells)
                    {
                        if (_cell.BeltTranslatePos == null)
                            continue;
                        if (_cell.BeltTranslatePos.x == px && _cell.BeltTranslatePos.y == py)
                        {

                            index1 = _cell.cell_pos.x;
                            index2 = _cell.cell_pos.y;
                            _cell.BeltTranslatePos = null;
                            isremoved = true;
                        }
                    }
                }
            }

            if (isremoved == true)
                OnLinkRemoved.Invoke(index1,index2,chip);

        }

        /// <summary>
        /// Draws a red path with the same adjacency rule as PlaceGnomes. Here the head's group is
        /// created only after Place succeeds, and the method returns true only when the new cell
        /// receives its path index. A jump of more than one cell discards the path and returns
        /// false.
        /// </summary>
        public bool PlaceRedPath(int x, int y, PBChip chip, bool is_head = false)
        {
            Cell cell = GetBoardCell(x, y);
            bool isplace = false;
            if (cell == null)
                return false;
            if (is_head)
            {
                isplace = Place(x, y, chip);
                if (isplace)
                {
                    m_redpathgroup = new PathGrop();
                    m_redpathgroup.group = redpathGroups.Count - 1;
                    m_redpathgroup.cells.Add(cell);
                    redpathGroups.Add(m_redpathgroup);
                    m_redpathcount = 0;
                    foreach (var t_cellLayer in cell.cell_layers)
                    {
                        if (t_cellLayer.chip_id == chip.chip_id)
                        {
                            t_cellLayer.group_info = new PBGroupInfo();
                            t_cellLayer.group_info.index = m_redpathcount;
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (m_redpathgroup == null)
                    return false;
                int sort = Mathf.Abs(m_redpathgroup.cells[m_redpathgroup.cells.Count - 1].cell_pos.x - cell.cell_pos.x) +
                                     Mathf.Abs(m_redpathgroup.cells[m_redpathgroup.cells.Count - 1].cell_pos.y - cell.cell_pos.y);
                if (sort <= 1)
                {
                    isplace = Place(x, y, chip);
                    if (isplace)
                    {
                        m_redpathgroup.cells.Add(cell);
                        m_redpathcount ++;
                        foreach (var t_cellLayer in cell.cell_layers)
                        {
                            if (t_cellLayer.chip_id == chip.chip_id)
                            {
                                t_cellLayer.group_info = new PBGroupInfo();
                                t_cellLayer.group_info.index = m_redpathcount;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var t_item in m_redpathgroup.cells)
                    {
                        Remove(t_item.cell_pos.x, t_item.cell_pos.y, chip);
                    }
                    redpathGroups.Remove(m_redpathgroup);
                    m_redpathgroup = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the red path containing the cell, together with the carpet and carpet-end chips
        /// on its cells, and drops the group. A cell in no path changes nothing.
        /// </summary>
        public void RemoveRedPath(int x, int y, PBChip chip)
        {
            Cell cell = GetBoardCell(x, y);
            if(cell == null)return;
            // When no groups are in memory, for instance right after a load, they are rebuilt from
            // the loaded map first.
            if (redpathGroups == null || redpathGroups.Count == 0)
            {
                redpathGroups = RedPathData();
            }
            PathGrop groupremove = null;
            foreach (var _group in redpathGroups)
            {
                foreach (var _cell in _group.cells)
                {
                    if (_cell == cell)
                    {
                        groupremove = _group;
                        break;
                    }
                }
            }
            if (groupremove != null)
            {
                var t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpet);
                var t_chipend = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetEnd);
                foreach (var t_item in groupremove.cells)
                {
                    Remove(t_item.cell_pos.x,t_item.cell_pos.y,chip);
                    Remove(t_item.cell_pos.x,t_item.cell_pos.y,t_chip);
                    Remove(t_item.cell_pos.x,t_item.cell_pos.y,t_chipend);
                }
                redpathGroups.Remove(groupremove);
            }
            
        }

        /// <summary>
        /// Closes the newest red path. A current path of fewer than 2 cells is removed. Otherwise
        /// the last group in the list gets a number one above the group before it, or 0 if it is
        /// alone; for example, a previous group 4 gives 5. Each path layer records that number and
        /// the path length, and the carpet and carpet end go on the first and last sorted cells
        /// with the number as p_level.
        /// </summary>
        public void UpdateRedPath(PBChip chip)
        {
            if (m_redpathgroup != null)
            {
                if (m_redpathgroup.cells.Count < 2)
                {
                    foreach (var t_item in m_redpathgroup.cells)
                    {
                        Remove(t_item.cell_pos.x, t_item.cell_pos.y, chip);
                    }
                    redpathGroups.Remove(m_redpathgroup);
                    return;
                }
            }
            if (redpathGroups == null || redpathGroups.Count < 1)
                return;
            // Only the newest group is numbered here. Earlier groups keep the numbers they already
            // have.
            var t_item1 = redpathGroups[redpathGroups.Count - 1];
            if (redpathGroups.Count == 1)
            {
                t_item1.group = 0;
            }

            if (redpathGroups.Count > 1)
            {

                t_item1.group = redpathGroups[redpathGroups.Count - 2].group + 1;
            }
            
            t_item1.SortCell(chip);
            for (int j = 0; j < t_item1.cells.Count; j++)
            {
                foreach (var t_cellLayer in t_item1.cells[j].cell_layers)
                {
                    if (t_cellLayer.chip_id == chip.chip_id)
                    {
                        t_cellLayer.group_info.group = t_item1.group;
                        t_cellLayer.group_info.count = t_item1.cells.Count;
                    }
                }
            }

            // Sorted again right before the first and last cells are picked for the two end
            // pieces.
            t_item1.SortCell(chip);
            if (t_item1.cells != null && t_item1.cells.Count > 0)
            {
                var t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpet);
                var t_chipend = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetEnd);
                //在地毯格子上放置一个地毯
                if (!Place(t_item1.cells[0].cell_pos.x, t_item1.cells[0].cell_pos.y, t_chip,false,t_item1.group) ||
                    !Place(t_item1.cells[t_item1.cells.Count - 1].cell_pos.x, t_item1.cells[t_item1.cells.Count - 1].cell_pos.y, t_chipend,false,t_item1.group))
                {
                    // If either end piece fails to place, the path chips and both end pieces come
                    // off again. This undo runs only while m_redpathgroup is set.
                    if (m_redpathgroup != null)
                    {
                        foreach (var t_item in m_redpathgroup.cells)
                        {
                            Remove(t_item.cell_pos.x, t_item.cell_pos.y, chip);
                        }
                        redpathGroups.Remove(m_redpathgroup);
                        Remove(t_item1.cells[0].cell_pos.x,t_item1.cells[0].cell_pos.y,t_chip);
                        Remove(t_item1.cells[t_item1.cells.Count -1].cell_pos.x,t_item1.cells[t_item1.cells.Count-1].cell_pos.y,t_chipend);
                    }
                }
            }

            // The view is told about the group even when the undo above has run.
            OnConveyorBeltSort.Invoke(t_item1.cells, t_item1.group, chip);
           
        }
        
        /// <summary>
        /// Returns a new list sorted by PathGrop's ordering. The local list shadows the field, so
        /// the instance's redpathGroups changes only when a caller assigns the result, as
        /// RemoveRedPath does.
        /// </summary>
        public List<PathGrop> RedPathData()
        {
            Debug.Log("RedPathData");
            var redpathGroups = new List<PathGrop>();
            foreach (var item in loaded_redpath)
            {
                if (item.Value != null)
                {
                    redpathGroups.Add(item.Value);
                }
            }
            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetPath);
            redpathGroups.Sort();
            return redpathGroups;
        }
        
        /// <summary>
        /// Only redraws a wall taken from loaded data. The cell's sides are not changed.
        /// </summary>
        public void LoadWall(int x, int y, int p_dir, int p_level)
        {
            
            var t_cell = GetBoardCell(x, y);
            if(t_cell == null)
            {
                return;
            }

            OnPlaceWall.Invoke(t_cell.cell_pos, (ECellwallDir) p_dir, p_level);
        }

        /// <summary>
        /// Places or restyles one wall edge. Each edge is stored once: a bottom or left wall goes
        /// to the neighbour's top or right when that neighbour exists, and a top or right wall
        /// clears any copy on the neighbour's bottom or left. On the stored side, a drawn side
        /// cycles through the chip's grade_resource entries; for example, with 3 entries grade 2
        /// wraps to 0. With a single entry the side stays at 0.
        /// </summary>
        public void PlaceWall(PBChip p_chip, int x, int y, int p_dir)
        {
            
            //先检查是否有这层
            var t_gridplace = false;

            int p_level = -1;
            //不管通过哪个点放置，必定会影响两个gridcell，所以我们只要保证一个点放置正确，一个边就放置正确了
            Cell t_cell = null;
            Cell t_celltuu = null;
            //判断是否已经存在左右或者上下的墙格子，有的话删掉
            switch ((ECellwallDir) p_dir)
            {
                case ECellwallDir.top:
                    t_cell = GetBoardCell(x, y);
                    t_celltuu = GetBoardCell(x, y + 1);
                    {
                        if (t_celltuu != null)
                        {
                            DealRemoveWall(p_chip, t_celltuu, (int) ECellwallDir.bottom);
                        }
                    }
                    break;
                case ECellwallDir.right:
                    t_cell = GetBoardCell(x, y);
                    t_celltuu = GetBoardCell(x + 1, y);
                    {
                        if (t_celltuu != null)
                        {
                            DealRemoveWall(p_chip, t_celltuu, (int) ECellwallDir.left);
                        }
                    }
                    break;
                // The lower neighbour stores this edge as its top. Without that neighbour, the
                // edge stays on this cell's bottom side.
                case ECellwallDir.bottom:
                    t_cell = GetBoardCell(x, y - 1);
                    if (t_cell != null)
                    {
                        p_dir = (int) ECellwallDir.top;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
                case ECellwallDir.left:
                    t_cell = GetBoardCell(x - 1, y);
                    if (t_cell != null)
                    {
                        p_dir = (int) ECellwallDir.right;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
            }

            if (t_cell == null)
            {
                return;
            }
            if (t_cell.cell_layers != null)
            {
                //判断格子中是否有wall
                foreach (var t_kvp in t_cell.cell_layers)
                {
                    if (t_kvp.chip_id == p_chip.chip_id)
                    {
                        t_gridplace = true;
                        //检查该面是否绘制
                        if (t_kvp.sides != null)
                        {
                            if (t_kvp.sides[p_dir] != null)
                            {
                                //墙如果有多种样式，那么就切换点击，否则，如果本身存在就移除，如果不存在就添加
                                if (p_chip.grade_resource.Count > 1)
                                {
                                    // An undrawn side has grade -1, so adding 1 draws it at grade
                                    // 0. The same step restyles a drawn side, and p_level carries
                                    // the resulting grade to the view.
                                    t_kvp.sides[p_dir].grade += 1;
                                    p_level=t_kvp.sides[p_dir].grade;
                                    if (t_kvp.sides[p_dir].grade > p_chip.grade_resource.Count - 1)
                                    {
                                        t_kvp.sides[p_dir].grade = 0;
                                        p_level = 0;
                                    }
                                }
                                else
                                {
                                    t_kvp.sides[p_dir].grade = 0;
                                    p_level              = 0;
                                }
                            }
                        }
                        else
                        {
                            // A wall layer without sides gets four undrawn entries, indexed by
                            // ECellwallDir, before the clicked side is drawn.
                            t_kvp.sides = new List<PBLayerSide>();
                            for (int i = 0; i < 4; i++)
                            {
                                var t_side = new PBLayerSide();
                                t_side.grade = -1;
                                t_kvp.sides.Add(t_side);
                            }

                            p_level = 0;
                            t_kvp.sides[p_dir].grade = 0;
                        }
                    }
                }
            }
            else
            {
                //逻辑数据不存在，直接创建放置
                t_cell.cell_layers = new List<PBCellLayer>();
                var t_layer = new PBCellLayer();
                t_layer.chip_id = p_chip.chip_id;
                t_layer.sides   = new List<PBLayerSide>();
                for (int i = 0; i < 4; i++)
                {
                    var t_side = new PBLayerSide();
                    t_side.grade = -1;
                    t_layer.sides.Add(t_side);
                }

                p_level = 0;
                t_layer.sides[p_dir].grade = 0;

                t_cell.cell_layers.Add(t_layer);
            }

            // No wall layer was found among the cell's layers, so a new one is added with only the
            // clicked side drawn.
            if (!t_gridplace)
            {
                //没有进行放置，说明之前格子里无此物，那么将设置层和所有side添加进去
                var t_layer = new PBCellLayer();
                t_layer.chip_id = p_chip.chip_id;
                t_layer.sides   = new List<PBLayerSide>();
                for (int i = 0; i < 4; i++)
                {
                    var t_side = new PBLayerSide();
                    t_side.grade = -1;
                    t_layer.sides.Add(t_side);
                }

                p_level = 0;
                t_layer.sides[p_dir].grade = 0;
                t_cell.cell_layers.Add(t_layer);
            }

            // p_level stays -1 when a wall layer exists but its entry for this side is null. In
            // that case the view is not told.
            if (p_level == -1)
            {
                return;
            }

            OnPlaceWall.Invoke(t_cell.cell_pos, (ECellwallDir) p_dir, p_level);
        }

        /// <summary>
        /// Clears one wall edge. For bottom and left, when the neighbour exists, this cell's own
        /// bottom or left copy is cleared first. The neighbour's side at index 0 (for bottom) or 1
        /// (for left) is then cleared. Without the neighbour, this cell's own side is cleared.
        /// </summary>
        public void RemoveWall(PBChip p_chip, int x, int y, int p_dir)
        {
            Cell t_cell = null;
            switch ((ECellwallDir) p_dir)
            {
                case ECellwallDir.top:
                    t_cell = GetBoardCell(x, y);
                    break;
                case ECellwallDir.right:
                    t_cell = GetBoardCell(x, y);
                    break;
                case ECellwallDir.bottom:
                    t_cell = GetBoardCell(x, y-1);
                    if (t_cell != null)
                    {
                        var _t_cell = GetBoardCell(x, y);
                        if (_t_cell != null)
                        {
                            DealRemoveWall(p_chip, _t_cell,  p_dir);
                        }
                        p_dir = 0;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
                case ECellwallDir.left:
                    t_cell = GetBoardCell(x-1, y);
                    if (t_cell != null)
                    {
                        var _t_cell = GetBoardCell(x, y);
                        if (_t_cell != null)
                        {
                            DealRemoveWall(p_chip, _t_cell,  p_dir);
                        }
                        p_dir = 1;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
            }

            if (t_cell == null)
            {
                return;
            }

            if (t_cell.cell_layers == null)
            {
                return;
            }

            DealRemoveWall(p_chip,t_cell,p_dir);
        }

        /// <summary>
        /// Looks only at the first wall layer in the cell. The side is reset to -1, and
        /// OnRemoveWall fires, only if that side was drawn. When sides is not null it must contain
        /// an entry at p_dir.
        /// </summary>
        private void DealRemoveWall(PBChip p_chip, Cell t_cell, int p_dir)
        {
            foreach (var t_layer in t_cell.cell_layers)
            {
                if (t_layer.chip_id == p_chip.chip_id)
                {
                    //检查这个面是否绘制，如果是，则移除这个面
                    if (t_layer.sides != null && t_layer.sides[p_dir] != null && t_layer.sides[p_dir].grade != -1)
                    {
                        t_layer.sides[p_dir].grade = -1;
                        //删除墙壁
                        OnRemoveWall.Invoke(t_cell.cell_pos, (ECellwallDir) p_dir);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Runs when random-chip group index is deleted. Layers of that type using the deleted
        /// group are removed, and higher indices shift down by one so they keep pointing at the
        /// same groups: deleting 1 from groups 0..3 turns 2 into 1 and 3 into 2. The type's pattern
        /// list is then renumbered by position.
        /// </summary>
        private void OnRemoveRandomChip(int index, EChipType p_type)
        {
            if (m_currentlevel == null)
            {
                return;
            }

            for (int i = 0; i < m_currentlevel.level_chessboard.level_cells.Count; i++)
            {
                var layers = m_currentlevel.level_chessboard.level_cells[i].cell_layers;
                if (layers == null || layers.Count <= 0)
                {
                    continue;
                }

                foreach (var t_layer in layers)
                {
                    var t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_layer.chip_id);
                    if (t_chip.chip_type == p_type)
                    {
                        if (t_layer.birth_pattern_id == index)
                        {
                            m_currentlevel.level_chessboard.level_cells[i].RemoveRandomChip(t_chip);
                            // The loop over this cell's layers stops after the removal, since
                            // RemoveRandomChip may have changed the list.
                            break;
                        }
                        else if (t_layer.birth_pattern_id > index)
                        {
                            t_layer.birth_pattern_id -= 1;
                        }
                    }
                }
            }

            var t_list = GetChipTypyList(p_type);
            for (int i = 0; i < t_list.Count; i++)
            {
                t_list[i].pattern_id = (uint) i;
            }

            OnDeleteRandomChipGroup.Invoke(p_type,index);
        }

        /// <summary>
        /// Stores a reference to the board cell, or nothing if (x, y) is empty. Nothing is copied
        /// until PasteCell.
        /// </summary>
        public void CopyCell(int x, int y)
        {
            var t_target = GetBoardCell(x, y);
            if (t_target == null)
            {
                return;
            }

            m_TempCell = t_target;
        }

        /// <summary>
        /// Rebuilds the copied cell at (x, y). Any cell already there is removed whole, and a
        /// background creates a fresh one. Copyable layers are then placed with their block_grade,
        /// followed by the birth point with its pattern id, the collection entry and finally the
        /// gravity side.
        /// </summary>
        public void PasteCell(int x, int y)
        {
            if (m_TempCell == null)
            {
                return;
            }

            Debug.Log(x+","+y);
            
                //添加base 是否存在
                var t_baseCho = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Background);
                //再判断格子中是否存在层背景
                var t_exitCell = GetBoardCell(x, y);
                if (t_exitCell != null)
                {
                    //如果存在当前层，执行一次删掉
                    Remove(x, y, t_baseCho);
                }

                Place(x, y, t_baseCho);

            //循环遍历 s_temp 的层
            if (m_TempCell.cell_layers != null && m_TempCell.cell_layers.Count>0)
            {
                foreach (var t_layer in m_TempCell.cell_layers)
                {

                    //剔除墙壁,设置为不可复制
                    if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsCopyable(t_layer.chip_id))
                    {
                        Debug.Log("1111111111111111111111");
                        Place(x, y, SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_layer.chip_id),false,  t_layer.block_grade);
                        // Most Place branches use p_level only for the level they report, so
                        // SetLevel writes the copied grade into the cell itself.
                        GetBoardCell(x, y).SetLevel(SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_layer.chip_id), t_layer.block_grade);
                    }
                }
            }

            if (m_TempCell.birth_point != null)
            {
                var t_birthChip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(m_TempCell.birth_point.pattern_type);
                // A pattern id of 0 is not above 0, so in that case Place falls back to the
                // current birth-point selection.
                Place(x, y, t_birthChip, false, (int) m_TempCell.birth_point.pattern_id);
            }

             if(m_TempCell.collection_point)
                {
                    var collppoint = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_CollectionEntry);
                    Place(x, y, collppoint,false);
                }


             SetGravity(x, y, false, m_TempCell.gravity_side);
        }

        /// <summary>
        /// Applies to birth points the same shift as OnRemoveRandomChip: deleting pattern 2 removes
        /// birth points using 2 and turns 3 into 2. Only weighted birth points also have the
        /// level's pattern list renumbered by position.
        /// </summary>
        private void OnRemoveBrithPoint(int index, EChipType p_type)
        {
            if (m_currentlevel == null)
            {
                return;
            }

            for (int i = 0; i < m_currentlevel.level_chessboard.level_cells.Count; i++)
            {
                var t_bp = m_currentlevel.level_chessboard.level_cells[i].birth_point;
                if (t_bp == null)
                {
                    continue;
                }

                if (t_bp.pattern_type == p_type)
                {
                    if (t_bp.pattern_id == index)
                    {
                        var bpChip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetBrithPointChipByType(p_type);
                        m_currentlevel.level_chessboard.level_cells[i].RemoveBirthPoint(bpChip);
                    }
                    else if (t_bp.pattern_id > index)
                    {
                        t_bp.pattern_id -= 1;
                    }
                }
            }

            if (p_type == EChipType.CT_BirthPointWeight)
            {
                for (int i = 0; i < m_currentlevel.level_weight_bp.Count; i++)
                {
                    m_currentlevel.level_weight_bp[i].pattern_id = (uint) i;
                }
            }

            OnDeleteBrithPointGroup.Invoke(p_type, index);
        }

        #region 数据文件管理

        /// <summary>
        /// Resets the view and clears the old level, then starts a new level from the default
        /// template. Event counts are reset before the template loads, and listeners are refreshed.
        /// </summary>
        public LevelData CreatNewLevel()
        {
            if (m_currentlevel != null)
            {
                OnResetLevel.Invoke();
                m_currentlevel.Clear();
            }

            m_currentlevel = new LevelData();
            SingletonBase<EventCount>.GetInstance().Reset();
            LoadLevelDefault();

            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_RefushData);
            OnReflectionTarget.Invoke();
            return m_currentlevel;
        }

        /// <summary>
        ///  create level in remote
        /// </summary>
        public void CreateLevelRemote(string parentId)
        {
            // Asks the server for a new level id, and OnLevelIdCreate handles the reply. The
            // request carries no level data.
            m_ParentId = parentId;
            var request3 = new PBM3LevelIdCreateRequest();

            HttpMessageClient messageClient = MonoBehaviourSingleton<HttpMessageClient>.GetInstance();

            messageClient.RequestForCalling<PBM3LevelIdCreateRequest, PBM3LevelIdCreateResponse>(OnLevelIdCreate, EMessageId.MSG_M3LevelIdCreate_Request, request3);  
        }

        /// <summary>
        /// Stores the id from the reply and names an unnamed level after it, so id 7 gives "7 need
        /// a name". It then saves locally and remotely through SyncCurrenLevel.
        /// </summary>
        public void OnLevelIdCreate(PBHttpMessage header, PBM3LevelIdCreateResponse response)
        {
            m_currentlevel.LevelId = response.level_info.level_id;

            if (string.IsNullOrEmpty(m_currentlevel.level_name))
            {
                m_currentlevel.level_name = string.Format("{0} need a name", m_currentlevel.LevelId);
            }

            SyncCurrenLevel();
        }

        /// <summary>
        /// Returns the file name without extension of the first ".id" file that Directory.GetFiles
        /// returns for the folder, or an empty string when there is none. A missing folder makes
        /// Directory.GetFiles throw.
        /// </summary>
        private string GetParentIdOfFolder(string folderPath)
        {
            string[] _files = Directory.GetFiles(folderPath);
            string parentId = string.Empty;
            for (int i=0;i<_files.Length;++i)
            {
                if (( _files[i].EndsWith(".id")))
                {
                    parentId = Path.GetFileNameWithoutExtension(_files[i]);
                    return parentId;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Saves the level locally first, then sends it with the parent id of its folder. When the
        /// response names an old parent, the folder under the level library root with that ".id" is
        /// searched, and the same-named level file there is deleted. Finally the summary is marked
        /// as synced and a tip is shown.
        /// </summary>
        public void SyncCurrenLevel()
        {
            var request   = new PBM3LevelSaveRequest();
            var level_pb  = m_currentlevel.SaveToPB();
            request.level_data = level_pb;
            request.level_info = new PBLevelSummary();
            request.level_info.level_id = level_pb.level_id;


            request.level_info.thumbnail = thumbnail;
            request.level_info.alias_name = level_pb.level_name;
            string parentId = GetParentIdOfFolder(m_currentlevel.Folder);
            request.parent_id = parentId;

            var messageClient = MonoBehaviourSingleton<HttpMessageClient>.GetInstance();

            SaveFileToLocal(m_currentlevel.Folder, m_currentlevel.level_name);
            // Built like SaveFileToLocal's name without the folder, so it matches the file in the
            // old parent folder. For example, name "Forest" with id "12" gives "Forest_12.xml".
            string levelFileName = string.Format("{0}_{1}.xml", level_pb.level_name, level_pb.level_id);

            messageClient.RequestForCalling<PBM3LevelSaveRequest, PBM3LevelSaveResponse>(EMessageId.MSG_M3LevelSave_Request, request, delegate(PBHttpMessage header, PBM3LevelSaveResponse response)
            {
                if (!string.IsNullOrEmpty(response.old_parent_id))
                {
                    //remove the repeat file
                    string filePath = string.Empty;
                    // Only direct subfolders of this root are searched, and the first one whose
                    // ".id" matches is used.
                    string root = ResourcesPath.AppContentPath + "Levels/M3 Level Lib/";
                    if (Directory.Exists(root))
                    {
                        var folders = Directory.GetDirectories(root);
                        for (int i = 0; i < folders.Length; ++i)
                        {
                            string folderParentId = GetParentIdOfFolder(folders[i]);
                            if (response.old_parent_id.Equals(folderParentId))
                            {
                                filePath = folders[i] + "/" + levelFileName;
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }

                setDirty(false);
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip(string.Format("level {0} saved done!", response.level_id));
            });
        }

        
        public void ShowWaiting()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowTip("Remote processing. Please wait!");
        }

        public void SaveCurrentToLocal()
        {
            SaveFileToLocal(m_currentlevel.Folder, m_currentlevel.level_name);
        }

        /// <summary>
        /// Writes the level as XML to dir + name + "_" + id + ".xml", so dir must end with a
        /// separator. For example, "Levels/A/", "Forest" and "12" give "Levels/A/Forest_12.xml".
        /// The path goes into PlayerPrefs before writing so LoadLastEditorLevel can reopen it.
        /// </summary>
        public void SaveFileToLocal(string dir, string levelName)
        {
            m_currentlevel.Folder     = dir;
            m_currentlevel.level_name = levelName;
            var setting = m_currentlevel.SaveToPB();
            var fileName = string.Format("{0}{1}_{2}.xml",
                                         dir,
                                         levelName,
                                         m_currentlevel.LevelId);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            m_currentlevel.FullPath = fileName;
            PlayerPrefs.SetString("LastLevelFile", fileName);
            PlayerPrefs.Save();

            //先进行备份,名称为xml.bak
            if (File.Exists(fileName))
            {
                var backUpName = string.Format("{0}.bak", fileName);
                if (File.Exists(backUpName))
                {
                    File.Delete(backUpName);
                }

                File.Move(fileName, backUpName);
            }

            XmlSerializer   xml    = new XmlSerializer(setting.GetType());
            FileStream      stream = new FileStream(fileName, FileMode.Create);
            StreamWriter    xmlDoc = new StreamWriter(stream, Encoding.UTF8);
            // Mapping the empty prefix to an empty namespace keeps XmlSerializer from adding its
            // xsi and xsd declarations to the root element.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            xml.Serialize(xmlDoc, setting, ns);
            xmlDoc.Close();
            stream.Close();

            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_RefushData);
        }

        /// <summary>
        /// Replaces the current level with the one in the XML file. Any failure, including a file
        /// name without '_', is caught and shown as a tip, after the old level has already been
        /// cleared. A missing file returns before anything changes.
        /// </summary>
        public void LoadFileFromLocal(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return;
            }

            try
            {
//创建当前数据实例
                if (m_currentlevel != null)
                {
                    if (OnResetLevel != null) 
                    {
                        OnResetLevel.Invoke();
                    }

                    m_currentlevel.Clear();
                }

                m_currentlevel = new LevelData();
                SingletonBase<EventCount>.GetInstance().Reset();

                //得到数据
                PBLevelSetting setting = null;
                XmlSerializer  xml     = new XmlSerializer(typeof(PBLevelSetting));
                using (FileStream stream = new FileStream(filePath, FileMode.Open))
                {
                    using (StreamReader xmlDoc = new StreamReader(stream, Encoding.UTF8))
                    {
                        var readerSettings = new XmlReaderSettings();
                        // DTD processing is prohibited and no resolver is set, so the reader loads
                        // no external entities or documents.
                        readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                        readerSettings.XmlResolver   = null;
                        using (XmlReader xmlReader = XmlReader.Create(xmlDoc, readerSettings))
                        {
                            setting = xml.Deserialize(xmlReader) as PBLevelSetting;
                        }
                    }
                }

                // The folder is everything up to the last '/', and the file name splits at its
                // last '_'. For example, "Levels/A/Forest_12.xml" gives the folder "Levels/A/",
                // the name "Forest" and the id "12". Paths written with '\' yield an empty folder.
                var folder    = filePath.LastIndexOf('/');
                var folderStr = filePath.Substring(0, folder + 1);
                var name      = Path.GetFileNameWithoutExtension(filePath);
                var cut       = name.LastIndexOf('_');
                m_currentlevel.Folder     = folderStr;
                m_currentlevel.FullPath   = filePath;
                m_currentlevel.level_name = name.Substring(0, cut).Trim();
                m_currentlevel.LevelId    = name.Substring(cut + 1).Trim();

                m_currentlevel.LoadFromPb(setting);

                OnReflectionTarget.Invoke();
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_RefushData);
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_InitFalling);

            }
            catch (Exception ex)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip(string.Format("load {0} failed! {1}", Path.GetFileName(filePath), ex.Message));
            }
        }

        
        /// <summary>
        /// Serializes the summary with protobuf and stores it in PlayerPrefs as base64 under
        /// "level". It does nothing when no summary exists.
        /// </summary>
        public void SaveLocal()
        {
            if (m_LevelSummary == null) return;

            var newMemStream1 = new MemoryStream();
            Serializer.Serialize<PBLevelSummary>(newMemStream1, m_LevelSummary);
            PlayerPrefs.SetString("level", Convert.ToBase64String(newMemStream1.ToArray()));
        }

        /// <summary>
        /// Reload last level file
        /// </summary>
        public void LoadLastEditorLevel()
        {
            // Reopens the path that SaveFileToLocal saved. Nothing happens when no path was stored
            // or the file no longer exists.
            var path = PlayerPrefs.GetString("LastLevelFile");
            if (!string.IsNullOrEmpty(path))
            {
                LoadFileFromLocal(path);
            }
        }
        #endregion

        /// <summary>
        /// sync_tag true means synced, so setDirty() marks the level unsaved and setDirty(false)
        /// marks it saved. m_LevelSummary must exist, which Init ensures.
        /// </summary>
        public void setDirty(bool dirty = true)
        {
            m_LevelSummary.sync_tag = !dirty;
        }

        /// <summary>
        /// Reports false when no summary exists.
        /// </summary>
        public bool isDirty()
        {
            return m_LevelSummary != null && !m_LevelSummary.sync_tag;
        }

        #region 其他接口
        /// <summary>
        /// Clears UtilLayer's global level path and name, then loads the template named by
        /// GameViewUtils.DefaultName from streaming assets.
        /// </summary>
        private void LoadLevelDefault()
        {
            string path =
                string.Format("{0}/{1}.xml", Application.streamingAssetsPath, GameViewUtils.DefaultName);
            UtilLayer.g_level_path = String.Empty;
            UtilLayer.g_level_name = String.Empty;
            m_currentlevel.Load(path);
            OnReflectionTarget.Invoke();
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Editor_InitFalling);
        }

        public void LoadPreLevel()
        {
        }

        public void LoadNextLevel()
        {
        }

        /// <summary>
        /// Without a board, the getter reports false and the setter ignores the value.
        /// </summary>
        public bool InitFallintState
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
                {
                    return false;
                }

                return m_currentlevel.level_chessboard.falling_init;
            }

            set
            {
                if (m_currentlevel != null && m_currentlevel.level_chessboard != null)
                {
                    m_currentlevel.level_chessboard.falling_init = value;
                }
            }
        }

        public int CollectionsCount
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return 0;
                }

                if (m_currentlevel.level_goal.collections == null)
                {
                    return 0;
                }

                return m_currentlevel.level_goal.collections.Count;
            }
        }

        /// <summary>
        /// Returns the live list, so edits through it change the level's goal directly.
        /// </summary>
        public List<PBCollection> ListCollections
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return null;
                }

                return m_currentlevel.level_goal.collections;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_goal != null)
                {
                    m_currentlevel.level_goal.collections = value;
                }
            }
        }

        public int ScoresCount
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return 0;
                }

                if (m_currentlevel.level_goal.star_scores == null)
                {
                    return 0;
                }

                return m_currentlevel.level_goal.star_scores.Count;
            }
        }

        public List<uint> ListScores
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return null;
                }

                return m_currentlevel.level_goal.star_scores;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_goal != null)
                {
                    m_currentlevel.level_goal.star_scores = value;
                }
            }
        }

        /// <summary>
        /// Move limit, reported as 0 when no goal exists. CheckLevelDataRunable rejects a limit of
        /// 0.
        /// </summary>
        public uint GoalSetp
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return 0;
                }

                return m_currentlevel.level_goal.limit_steps;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_goal != null)
                {
                    m_currentlevel.level_goal.limit_steps = value;
                }
            }
        }

        public int CellsCount
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
                {
                    return 0;
                }

                if (m_currentlevel.level_chessboard.level_cells == null)
                {
                    return 0;
                }

                return m_currentlevel.level_chessboard.level_cells.Count;
            }
        }

        public List<Cell> ListCells
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
                {
                    return null;
                }

                if (m_currentlevel.level_chessboard.level_cells == null)
                {
                    return null;
                }

                return m_currentlevel.level_chessboard.level_cells;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_chessboard != null)
                {
                    m_currentlevel.level_chessboard.level_cells = value;
                }
            }
        }

        public PBBirthPattern DefaultBirthPattern
        {
            get { return m_currentlevel.level_bp; }
        }

        /// <summary>
        /// Returns the live pattern list for a chip type, creating an empty group for that type
        /// when none exists so callers can add to it. It returns null only when there is no level
        /// or pattern_group is null.
        /// </summary>
        public List<PBBirthPattern> GetChipTypyList(EChipType p_type)
        {
            if (m_currentlevel != null && m_currentlevel.pattern_group != null)
            {
                for (int i = 0; i < m_currentlevel.pattern_group.Count; i++)
                {
                    if (p_type == m_currentlevel.pattern_group[i].birth_type)
                    {
                        if (m_currentlevel.pattern_group[i].birth_pattern == null)
                        {
                            m_currentlevel.pattern_group[i].birth_pattern = new List<PBBirthPattern>();
                        }

                        return m_currentlevel.pattern_group[i].birth_pattern;
                    }
                }

                //走到这里肯定没找的
                PBBirthPatternGroup t_group = new PBBirthPatternGroup();
                t_group.birth_type    = p_type;
                t_group.birth_pattern = new List<PBBirthPattern>();

                m_currentlevel.pattern_group.Add(t_group);
                return m_currentlevel.pattern_group[m_currentlevel.pattern_group.Count - 1].birth_pattern;
            }

            return null;
        }

        /// <summary>
        /// Replaces the level's camera list with one rectangle per editor camera, using the start
        /// as min and the end as max. With no cameras the list ends up empty.
        /// </summary>
        public void SetCameraData()
        {
            //编辑器上边的相机 以及对应的位置
            EditorCamera[] t_cams = SingletonBase<EditorCameraManager>.GetInstance().Cameras;
            m_currentlevel.level_cameraData = new List<PBCameraInfo>();

            if (t_cams.Length > 0)
            {
                foreach (var t_cam in t_cams)
                {
                    PBCameraInfo t_camInfo = new PBCameraInfo();
                    t_camInfo.pos_max = new PBCellPos();
                    t_camInfo.pos_min = new PBCellPos();

                    t_camInfo.pos_max.x = t_cam.EndX;
                    t_camInfo.pos_max.y = t_cam.EndY;
                    t_camInfo.pos_min.x = t_cam.StartX;
                    t_camInfo.pos_min.y = t_cam.StartY;
                    m_currentlevel.level_cameraData.Add(t_camInfo);
                }
            }
        }

        /// <summary>
        /// Each cell must lie inside at least one camera rectangle. The inner loop stops at the
        /// first camera containing the cell and fails only when the last camera also misses. With
        /// no camera data the inner loop never runs and the check passes.
        /// </summary>
        public bool CheckCameraData()
        {
            //所有格子要存在camera中
            for (int i = 0; i < m_currentlevel.level_chessboard.level_cells.Count; i++)
            {
                for (int j = 0; j < m_currentlevel.level_cameraData.Count; j++)
                {
                    if (!IsInclude(m_currentlevel.level_chessboard.level_cells[i].cell_pos, m_currentlevel.level_cameraData[j]))
                    {
                        if (j == m_currentlevel.level_cameraData.Count - 1)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// check goal
        /// </summary>
        /// <returns></returns>
        public bool Checkgoal()
        {
            // Passes only when the goal lists at least one collection.
            if (m_currentlevel.level_goal == null)
            {
                return false;
            }

            // 至少有一个目标
            if (m_currentlevel.level_goal.collections != null && m_currentlevel.level_goal.collections.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 3种基础颜色必须有
        /// </summary>
        /// <returns></returns>
        public bool CheckDefaultBirthPoint()
        {
            // Counts default birth-pattern chips with a positive weight, and three or more pass.
            // For example, weights 5, 0, 3 and 2 count 3.
            int t_count = 0;
            for (int i = 0; i < m_currentlevel.level_bp.chips.Count; i++)
            {
                if (m_currentlevel.level_bp.chips[i].weight > 0)
                {
                    t_count++;
                }
            }

            if (t_count >= 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes only when each cell has a non-empty drop_point list. A missing cell list fails.
        /// </summary>
        public bool CheckCellReachable()
        {
            var t_cells = ListCells;
            if (t_cells != null)
            {
                for (int i = 0; i < t_cells.Count; i++)
                {
                    if (t_cells[i].drop_point != null)
                    {
                        if (t_cells[i].drop_point.Count == 0)
                        {
                            return false;
                        }
                        
                        
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public int GetBirthPointCount()
        {
            //要至少有1个birthpoint
            int t_num = 0;
            t_num = GetAllBithPointCells().Count;

            return t_num;
        }

        private List<Cell> GetAllBithPointCells()
        {
            var t_list = new List<Cell>();
            var t_bps  = ListCells;
            if (t_bps != null)
            {
                for (int i = 0; i < t_bps.Count; i++)
                {
                    if (t_bps[i].birth_point != null)
                    {
                        t_list.Add(t_bps[i]);
                    }
                }
            }

            return t_list;
        }

        /// <summary>
        /// Returns true when there are no birth-point cells or each one reports IsBlock. Cells
        /// covered by a case are judged by their master cell. It returns false at the first birth
        /// point that does not block.
        /// </summary>
        public bool CheckAllBirthPointHaveBlock()
        {
            var t_list = GetAllBithPointCells();
            if (t_list != null && t_list.Count > 0)
            {
                for (int i = 0; i < t_list.Count; i++)
                {
                    if (t_list[i].mastercell != null )
                    {
                        if(!t_list[i].mastercell.IsBlock())
                            return false;
                    }
                    else
                    {
                        if(!t_list[i].IsBlock())
                            return false;
                    }
                }
            }


            return true;
        }


        /// <summary>
        /// 检查是否所有的目标数量都大于0
        /// 只检查收集目标，因为生成一定是通过收集目标的类型来算的
        /// </summary>
        /// <returns></returns>
        public int CheckTargetInLevel()
        {
            // Returns 1 when each collection target that is not a color, bonus or target-only chip
            // is counted at least its goal number in EventCount. It returns -1 when there are no
            // targets or a target counts 0, and 0 when one counts fewer than its goal. Either
            // shortfall returns 2 instead when a birth pattern of that chip type has link above 0.
            // The first short target decides: goal 10 with 6 counted and no linked pattern returns
            // 0.
            var t_target = ListCollections;
            if (t_target != null && t_target.Count > 0)
            {
                for (int i = 0; i < t_target.Count; i++)
                {
                    var t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_target[i].chip_id);
                    if (t_chip != null)
                    {
                        if (t_chip.chip_type == EChipType.CT_Color || t_chip.chip_type == EChipType.CT_Bonus || t_chip.chip_type == EChipType.CT_TargetOnly )
                        {
                            continue;
                        }


                        var t_count = SingletonBase<EventCount>.GetInstance().GetCollectCount(t_target[i].chip_id);

                        if (t_count == 0)
                        {
                            foreach (var t_cha in m_currentlevel.pattern_group)
                            {
                                if (t_chip.chip_type == t_cha.birth_type)
                                {
                                    foreach (var t_birth in t_cha.birth_pattern)
                                    {
                                        if (t_birth.link > 0)
                                        {
                                            return 2;
                                        }
                                    }
                                }
                            }
                            return -1;
                        }

                        if (t_count < t_target[i].number)
                        {
                            foreach (var t_cha in m_currentlevel.pattern_group)
                            {
                                if (t_chip.chip_type == t_cha.birth_type)
                                {
                                    foreach (var t_birth in t_cha.birth_pattern)
                                    {
                                        if (t_birth.link > 0)
                                        {
                                            return 2;
                                        }
                                    }
                                }
                            }
                            return 0;
                        }
                    }
                }
            }
            else
            {
                return -1;
            }
                

            return 1;
        }

        /// <summary>
        /// With camera data the size is not limited here. Without it, the board's width and height
        /// must fit GameViewUtils' display columns and rows.
        /// </summary>
        public bool CheckCellRange()
        {
            if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
            {
                return false;
            }

            if (m_currentlevel.level_cameraData != null && m_currentlevel.level_cameraData.Count > 0)
            {
                return true;
            }
            else
            {
                if (m_currentlevel.level_chessboard.width > GameViewUtils.DisplayColumn ||
                    m_currentlevel.level_chessboard.height > GameViewUtils.DisplayRow)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 根据数据 和 Pannel获取格子
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Cell GetBoardCell(int x, int y)
        {

            PBCellPos pos = new PBCellPos();
            pos.x = x;
            pos.y = y;

            // A linear scan over the board list, so each lookup walks the cells until the first
            // one at (x, y) is found. It returns null when none matches.
            foreach (var t_cell in m_currentlevel.level_chessboard.level_cells)
            {
                if (t_cell.cell_pos.x == x && t_cell.cell_pos.y == y)
                {
                    return t_cell;
                }
            }

            return null;
        }

        /// <summary>
        /// Bounds are inclusive. For example, min (0,0) and max (8,8) include (8,0).
        /// </summary>
        private bool IsInclude(PBCellPos p_pos, PBCameraInfo p_cam)
        {
            if (p_pos.x >= p_cam.pos_min.x && p_pos.y >= p_cam.pos_min.y && p_pos.x <= p_cam.pos_max.x &&
                p_pos.y <= p_cam.pos_max.y)
            {
                return true;
            }

            return false;
        }

        public void AutoCaculatRange()
        {
            if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
            {
                return;
            }

            m_currentlevel.level_chessboard.AutoCaculatio();
        }

        /// <summary>
        /// Depth-first search: a direct child with the name wins, and otherwise each child's
        /// subtree is searched in order.
        /// </summary>
        GameObject FindChild(Transform transform, string childName)
        {
            Transform target = transform.Find(childName);

            if (target)
            {
                return target.gameObject;
            }

            GameObject childGo = null;
            for (int i = 0; i < transform.childCount; i++)
            {
                target = transform.GetChild(i);
                childGo = FindChild(target, childName);

                if (childGo)
                {
                    return childGo;
                }
            }

            return null;
        }

        public void SetEdges(RectTransform _rectTransform)
        {
            if (m_currentlevel.level_chessboard.level_cells.Count <= 0)
            {
                return;
            }

            //判断是否拥有, 相应的对象在场景中只能拥有一个
            GameObject edgesRoot = FindChild(_rectTransform.transform, "Edges");
            // An existing "Edges" object anywhere under the panel is reused, so repeated calls
            // attach pieces to the same root.
            if (edgesRoot == null)
            {
                edgesRoot = new GameObject("Edges");
            }
            edgesRoot.transform.SetParent(_rectTransform.transform);
            edgesRoot.transform.localScale = new Vector3(EditorUIConfig.Inst.GridSize, EditorUIConfig.Inst.GridSize, 1);
            
            // AutoCaculatio refreshes the width, height and offsets before they are read.
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.AutoCaculatio();
            var levelWidth = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.width;
            var levelHeight = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.height;
            var levelOffsetX = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.offset_x;
            var levelOffsetY = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.offset_y;

            var chipPanel = _rectTransform.GetComponent<EditorGridChipPanel>();
            Vector3 chipPanelLocalPostion = chipPanel.Grid.ChipPosition(levelOffsetX, levelOffsetY);

            edgesRoot.transform.localPosition = new Vector3(chipPanelLocalPostion.x + 5f,
                chipPanelLocalPostion.y + 5f, 1);

            //只有相交处才需要边缘效果
            for (int i = 0; i < levelWidth + 1; i++)
            {
                for (int j = 0; j < levelHeight + 1; j++)
                {
                    int t_edgeindex = 0;

                    //01号格子
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX - 1, j + levelOffsetY) != null)
                    {
                        t_edgeindex |= 1;
                    }

                    //02号格子
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX, j + levelOffsetY) != null)
                    {
                        t_edgeindex |= 0x2;
                    }

                    //03号格子
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX, j + levelOffsetY - 1) != null)
                    {
                        t_edgeindex |= 0x4;
                    }

                    //04号格子
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX - 1, j + levelOffsetY - 1) != null)
                    {
                        t_edgeindex |= 0x8;
                    }

                    // 0 means no surrounding cells and 15 means the corner is inside the board, so
                    // neither gets an outline piece.
                    if (0 < t_edgeindex && t_edgeindex < 15)
                    {
                        string setFullName = string.Format("cell_{0}", t_edgeindex);

                        SpineInstance spineInstence = MonoBehaviourSingle<SpineManager>.GetInstance()
                            .GetSpineInstance(setFullName, ESpineType.Edge, LayerMask.NameToLayer("ChessBoard"));

                        spineInstence.SetParent(edgesRoot.transform);
                        spineInstence.SetScale(Vector3.one * 0.895f);
                        // Averaging (i, j) and (i-1, j-1) gives (i-0.5, j-0.5, 1), the corner
                        // shared by the four cells in the root's cell units.
                        spineInstence.SetLocalPostion((new Vector3(i, j, 1) + new Vector3(i - 1, j - 1, 1))  / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same corner masks as SetEdges, but a cell counts only if it holds a layer with
        /// chipId. Mask 15 is drawn too, names are chipSetPrefix plus the mask, and each piece's
        /// renderers get sortingOrder once the spine has loaded. Existing cells must have non-null
        /// cell_layers.
        /// </summary>
        public void SetChipSets(RectTransform _rectTransform, uint chipId, string chipSetPrefix, ESpineType spineType, int order)
        {
            if (m_currentlevel.level_chessboard.level_cells.Count <= 0)
            {
                return;
            }

            //判断是否拥有, 相应的对象在场景中只能拥有一个
            GameObject edgesRoot = FindChild(_rectTransform.transform, "Set_" + chipId);
            if (edgesRoot == null)
            {
                edgesRoot = new GameObject("Set_" + chipId);
            }
            edgesRoot.transform.SetParent(_rectTransform.transform);
            edgesRoot.transform.localScale = new Vector3(EditorUIConfig.Inst.GridSize, EditorUIConfig.Inst.GridSize, 1);

            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.AutoCaculatio();
            var levelWidth = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.width;
            var levelHeight = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.height;
            var levelOffsetX = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.offset_x;
            var levelOffsetY = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_chessboard.offset_y;

            var chipPanel = _rectTransform.GetComponent<EditorGridChipPanel>();
            Vector3 chipPanelLocalPostion = chipPanel.Grid.ChipPosition(levelOffsetX, levelOffsetY);

            edgesRoot.transform.localPosition = new Vector3(chipPanelLocalPostion.x, chipPanelLocalPostion.y, 1);

            //只有相交处才需要边缘效果
            for (int i = 0; i < levelWidth + 1; i++)
            {
                for (int j = 0; j < levelHeight + 1; j++)
                {
                    int t_edgeindex = 0;

                    var cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX - 1, j + levelOffsetY);
                    //01号格子
                    if (cell != null && cell.cell_layers.Find((c) => { return c.chip_id == chipId; }) != null)
                    {
                        t_edgeindex |= 1;
                    }

                    //02号格子
                    cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX, j + levelOffsetY);
                    if (cell != null && cell.cell_layers.Find((c) => { return c.chip_id == chipId; }) != null)
                    {
                        t_edgeindex |= 0x2;
                    }

                    //03号格子
                    cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX, j + levelOffsetY - 1);
                    if (cell != null && cell.cell_layers.Find((c) => { return c.chip_id == chipId; }) != null)
                    {
                        t_edgeindex |= 0x4;
                    }

                    //04号格子
                    cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(i + levelOffsetX - 1, j + levelOffsetY - 1);
                    if (cell != null && cell.cell_layers.Find((c) => { return c.chip_id == chipId; }) != null)
                    {
                        t_edgeindex |= 0x8;
                    }

                    // Unlike SetEdges, a fully surrounded corner (15) also gets a piece, so the
                    // chip's area is filled inside as well as along its border.
                    if (0 < t_edgeindex && t_edgeindex <= 15)
                    {
                        string setFullName = chipSetPrefix + t_edgeindex;

                        SpineInstance spineInstence = MonoBehaviourSingle<SpineManager>.GetInstance()
                            .GetSpineInstance(setFullName, spineType, LayerMask.NameToLayer("ChessBoard"));

                        spineInstence.SetParent(edgesRoot.transform);
                        spineInstence.SetScale(Vector3.one);
                        spineInstence.SetLocalPostion((new Vector3(i, j, 1) + new Vector3(i - 1, j - 1, 1)) / 2);
                        spineInstence.AddLoadedCallBack(delegate (SpineInstance sp) {
                            var renderers = sp.GetComponentsInChildren<Renderer>();
                            if (renderers != null && renderers.Length > 0)
                            {
                                foreach (var renderer in renderers)
                                {
                                    renderer.sortingOrder = order;
                                }
                            }
                        });
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills the grid square at (x, y) with GetColor's tint and skips indices the panel
        /// rejects.
        /// </summary>
        public void DrawRect(int x, int y, EditorGridPanel gridDrawer, PBChip p_chip)
        {
            if (gridDrawer.IsIndexValid(x, y))
            {
                var rect  = gridDrawer.GetGridRect(x, y);
                var color = SingletonBase<EditorLevelDataMgr>.GetInstance().GetColor(x, y, p_chip);

                EditorDrawUtils.DrawFilledQuadInView(gridDrawer.ViewRect, rect, color);
            }
        }

        /// <summary>
        /// Green when the chip may go on the cell. Red when the cell is missing or JustCheckLayer
        /// refuses the chip. Alpha is 0.3 in both cases.
        /// </summary>
        public Color GetColor(int p_x, int p_y, PBChip p_chip)
        {
            //计算格子是否为空
            Cell t_cell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(p_x, p_y);
            Color t_color = Color.green;
            if (t_cell == null)
            {
                t_color = Color.red;
            }
            else if (!t_cell.JustCheckLayer(p_chip))
            {
                t_color = Color.red;
            }

            t_color.a = 0.3f;

            return t_color;
        }

        /// <summary>
        /// Picks the wall side nearest the mouse. The position inside the cell is measured in
        /// hundredths from the cell origin p_x * 100 and p_y * 100, and the nearer vertical or
        /// horizontal edge wins. For example, (80, 30) gives distances 20 and 30, so right; (40,
        /// 90) gives 40 and 10, so top.
        /// </summary>
        public int GetDir(EditorGridPanel gridDrawer, Vector2 mousePosition, int p_x, int p_y, int offset= 0)
        {
            int i_x;
            int i_y;
            gridDrawer.GetGridPos(mousePosition, out i_x, out i_y);

            i_x -= p_x * 100;
            i_y -= p_y * 100;

            int temp_x = i_x;
            int temp_y = i_y;
            int t_dir  = -1;
            if (i_x > 50)
            {
                temp_x = 100 - i_x;
            }

            if (i_y > 50)
            {
                temp_y = 100 - i_y;
            }

            // A tie goes to left or right. For example, (20, 20) gives left.
            if (temp_x > temp_y)
            {
                if (i_y > 50)
                {
                    t_dir = (int) ECellwallDir.top;
                }
                else
                {
                    t_dir = (int) ECellwallDir.bottom;
                }
            }
            else
            {
                if (i_x > 50)
                {
                    t_dir = (int) ECellwallDir.right;
                }
                else
                {
                    t_dir = (int) ECellwallDir.left;
                }
            }

            //偏移量
            if (i_x < offset && i_y < offset)
            {
                // When both coordinates are below offset, no side is chosen, which leaves a dead
                // zone in the cell's low corner.
                t_dir = -1;
            }

            return t_dir;
        }

        /// <summary>
        /// 检查关卡数据是否正确
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="runable"></param>
        /// <returns></returns>
        public bool CheckLevelDataRunable(out string errMsg, out bool runable)
        { 
            // Runs the checks in order and stops at the first failure, returning its message.
            // runable is set true for the first seven failures. It stays false for the cell-range,
            // birth-point and reachability failures and on success. For example, a level with
            // goals but a move limit of 0 fails at the move check even if later checks would also
            // fail.
            errMsg  = string.Empty;
            runable = false;

            if (!CheckDefaultBirthPoint())
            {
                runable = true;
                errMsg  = $"Can not use less than 3 colors of chips！！！！";
                return false;
            }

            if (GetBirthPointCount() < 1)
            {
                runable = true;
                errMsg  = $"have one birthpoint at least！！！！";
                return false;
            }

            // Fails when EventCount's tally for chip id 0 is below 10.
            if (SingletonBase<EventCount>.GetInstance().GetCountByChipID(0) < 10)
            {
                runable = true;
                errMsg  = $"cell is very less！！！！";
                return false;
            }

            if (!Checkgoal())
            {
                runable = true;
                errMsg  = $"No goals！！！！";
                return false;
            }

            if (GoalSetp <= 0)
            {
                runable = true;
                errMsg  = $"Minimum amount of moves should be - 1！！！！";
                return false;
            }

            // CheckTargetInLevel's 2 (shortfall covered by a linked pattern) passes here, while 0
            // and -1 fail.
            if (CheckTargetInLevel() <= 0)
            {
                runable = true;
                errMsg  = $"Set goals are not available at the level！！！！";
                return false;
            }

            if (!CheckCameraData())
            {
                runable = true;
                errMsg  = $"Your camera can not cover all the cell！！！！";
                return false;
            }

            if (!CheckCellRange())
            {
                errMsg = $"Your Cells width/height is Over！！！！";
                return false;
            }

            if (CheckAllBirthPointHaveBlock())
            {
                errMsg = $"Missing free birth points！！！！";
                return false;
            }

            if(!CheckCellReachable())
            {
                errMsg = $"There are cells that will not be filled！！！！";
                return false;
            }

            return true;
        }
    }
}
