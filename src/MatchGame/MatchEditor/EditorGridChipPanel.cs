/*
 * Mirrors level-editor data changes into scene objects under this panel. Start subscribes handlers
 * to EditorLevelDataMgr events and one ClientEventManager event, and OnDestroy removes the same
 * handlers. levelcells maps each grid position to the cell object that a background chip created
 * there. Every other chip, wall, gravity marker and portal marker is attached to an existing cell,
 * so a background must be placed at a position before anything else goes there. Portal and
 * conveyor-link arrows are spine instances keyed by their start cell. Each add or remove pushes a
 * chip-id event, with true for an add and false for a remove.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using IxneLix.Common.ClientEvents;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorGridChipPanel : MonoBehaviour
    {

        public const string DEFAULT_PREFAB_PATH = "";

        public EditorGridPanel Grid;
        [System.NonSerialized]
        public Vector3 PositionOffset;

        /// <summary>
        /// Holds the portal arrow drawn from each portal's start cell, so that resetting a portal
        /// reuses the arrow instead of creating a second one.
        /// </summary>
        private Dictionary<EditorGridCell, SpineInstance> protal_arrows = new Dictionary<EditorGridCell, SpineInstance>();
        /// <summary>
        /// Holds the conveyor-belt link arrow for each link's start cell; PlaceLink reuses the
        /// arrow and RemoveLink destroys it.
        /// </summary>
        private Dictionary<EditorGridCell, SpineInstance> belt_link = new Dictionary<EditorGridCell, SpineInstance>();
        /// <summary>
        /// Maps grid position to the cell object that a background chip created. Handlers index
        /// this with [] for portals and links, which throws KeyNotFoundException if no cell exists
        /// at that position.
        /// </summary>
        private Dictionary<Pos, EditorGridCell> levelcells = new Dictionary<Pos, EditorGridCell>();
        /// <summary>
        /// Maps each portal entry cell to its exit cell. Replacing a portal needs the previous exit
        /// here, so that its Out marker can be cleared.
        /// </summary>
        private Dictionary<EditorGridCell, EditorGridCell> placed_protal = new Dictionary<EditorGridCell, EditorGridCell>();

        private RectTransform _rectTransform;
        private float _gridSize;
        /// <summary>
        /// Returns the live dictionary and not a copy, so any change a caller makes alters this
        /// panel's cell map.
        /// </summary>
        public Dictionary<Pos, EditorGridCell> ECells
        {
            get
            {
                return levelcells;
            }
        }

        /// <summary>
        /// Subscriptions start here and not in Awake, so data events raised before this object's
        /// first frame do not reach it.
        /// </summary>
        void Start()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_SetGravitySide, SetGravitySide);
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPlaceChip += AddChipObject;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnRemoveChip += RemoveChipObject;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnShowGravity += ShowGravity;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnGravityChaneged += ChanegeGravity;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPortalSet += OnPortalSeted;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPortalRemove += OnProtalRemoved;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnResetLevel += OnResetLevel;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPlaceWall += OnPlaceWall;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnRemoveWall += OnRemoveWall;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnDeleteBrithPointGroup += OnDeleteBrithPointGroup;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnDeleteRandomChipGroup += OnDeleteRandomChipGroup;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnConveyorBeltSort += UpdateConveyourBelt;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnLinkPlaced += PlaceLink;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnLinkRemoved += RemoveLink;

            _rectTransform = GetComponent<RectTransform>();
            // Cached here because GetWorldPosition reads it; a call before Start would use 0 and
            // put every cell at the same point.
            _gridSize = EditorUIConfig.Inst.GridSize;
        }

        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_SetGravitySide, SetGravitySide, true);
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPlaceChip -= AddChipObject;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnRemoveChip -= RemoveChipObject;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnShowGravity -= ShowGravity;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnGravityChaneged -= ChanegeGravity;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPortalSet -= OnPortalSeted;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPortalRemove -= OnProtalRemoved;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnResetLevel -= OnResetLevel;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnPlaceWall -= OnPlaceWall;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnRemoveWall -= OnRemoveWall;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnDeleteBrithPointGroup -= OnDeleteBrithPointGroup;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnDeleteRandomChipGroup -= OnDeleteRandomChipGroup;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnConveyorBeltSort -= UpdateConveyourBelt;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnLinkPlaced -= PlaceLink;
            SingletonBase<EditorLevelDataMgr>.GetInstance().OnLinkRemoved -= RemoveLink;
        }

        /// <summary>
        /// 找到x,y对应的世界坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private Vector2 GetWorldPosition(int x, int y)
        {
            // Uses the centre of the cell. For example, x = 2 with a grid size of 100 gives a
            // screen x of (2 + 0.5) * 100 = 250.
            float screenX = (x + 0.5f) * _gridSize;
            float screenY = (y + 0.5f) * _gridSize;

            Vector2 result;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, new Vector2(screenX, screenY), EditorUIConfig.Inst.Camera, out result))
            {
                return _rectTransform.TransformPoint(result);
            }

            // Vector2.zero is returned when the screen point cannot be mapped onto the panel's
            // rectangle through the editor camera.
            return Vector2.zero;
        }

        /// <summary>
        /// Reads parameter 0 as x, 1 as y and 2 as the side, then applies them exactly as a
        /// data-manager gravity change would.
        /// </summary>
        public void SetGravitySide(ClientEvent eve)
        {
            int x = eve.GetParameter<int>(0);
            int y = eve.GetParameter<int>(1);
            ESide side = eve.GetParameter<ESide>(2);
            ChanegeGravity(x, y, side);

        }

        /// <summary>
        /// Creates the scene object for a chip placed at (x, y). A background chip creates the cell
        /// itself and registers it in levelcells. Every other chip becomes a child of that cell and
        /// is stored in its grid_chips under the chip id. p_level and p_index pick the sprite grade
        /// and group number, depending on the chip type.
        /// </summary>
        private void AddChipObject(int x, int y, PBChip chip,int p_level,int p_index,bool last_sprite)
        {
            Pos cell_pos = new Pos(x, y);
            // When the same chip id is already in the cell, the old object is destroyed and
            // dropped, so that placing it again replaces it instead of stacking a duplicate.
            if (levelcells.ContainsKey(cell_pos))
            {
                if (levelcells[cell_pos].grid_chips.ContainsKey(chip.chip_id))
                {
                    levelcells[cell_pos].grid_chips[chip.chip_id].SetLevel(p_level,last_sprite);
                    Object.Destroy(levelcells[cell_pos].grid_chips[chip.chip_id].gameObject);
                    levelcells[cell_pos].grid_chips.Remove(chip.chip_id);
                }

                // A background placed where a cell already exists stops here, so each position
                // keeps the cell it first got.
                if (chip.chip_type == EChipType.CT_Background)
                {
                    return;
                }
            }

            // Fetches the object before branching on type; both branches below set its parent,
            // scale and position.
            GameObject chipObj = SingletonBase<EditorChipResourceMgr>.GetInstance().GetGameObject(chip,p_level);
            chipObj.SetActive(true);
            chipObj.transform.localScale = Vector2.one;
            if (chip.chip_type == EChipType.CT_Background)
            {

                // A background becomes a direct child of this panel and is named after its
                // coordinates, for example "3,5". Its scale is GridSize times ChipScale in x and
                // y.
                chipObj.transform.SetParent(_rectTransform);

                chipObj.GetComponent<SpriteRenderer>().sortingOrder = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(chip.chip_id);

                Vector2 containerScale = Grid.ContentRTF.localScale;
                Vector2 gridSize = new Vector2(EditorUIConfig.Inst.GridSize, EditorUIConfig.Inst.GridSize);
                chipObj.transform.localScale = gridSize * EditorUIConfig.Inst.ChipScale;
                Vector3 pos = Grid.ChipPosition(x, y);
                chipObj.name = string.Format("{0},{1}", x, y);
                chipObj.transform.localPosition = pos;

                EditorGridCell cell = chipObj.GetComponent<EditorGridCell>();
                if (cell == null)
                {
                    cell = chipObj.AddComponent<EditorGridCell>();
                }
                // Only a newly added cell raises the placed event, so the background count rises
                // once per position.
                if (!levelcells.ContainsKey(cell_pos))
                {
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(chip.chip_id, true, 0, chip.chip_id, true);
                    levelcells.Add(cell_pos, cell);
                }
            }
            else
            {
                // The path below indexes levelcells directly, so a non-background chip needs a
                // cell at (x, y) first; without one, the lookup throws.
                if (levelcells[cell_pos].grid_chips.ContainsKey(chip.chip_id))
                {
                    return;
                }
                chipObj.transform.SetParent(levelcells[cell_pos].transform);
                chipObj.transform.localScale = Vector3.one;
                chipObj.transform.localPosition = Vector3.zero;

                // Runs before the new chip is added to grid_chips, so the block check sees only
                // the chips already in the cell.
                ADDSetChipScale(levelcells[cell_pos].grid_chips, chip, chipObj);
                EditorGridChip chip_obj = chipObj.GetComponent<EditorGridChip>();
                if (chip_obj == null)
                {
                    chip_obj = chipObj.AddComponent<EditorGridChip>();
                }
                chip_obj.chip = chip;
                // Each chip type reads different inputs. Birth points and init groups show their
                // group index. Case2x2 and red carpet show a level, and mailbox also passes
                // last_sprite. Any other chip with more than one grade resource shows a level when
                // p_level is zero or more, and a henhouse also shows its index.
                if (chip.chip_type == EChipType.CT_BirthPointLoop || chip.chip_type == EChipType.CT_BirthPointWeight)
                {
                    chip_obj.SetIndex(p_index);
                }
                else if (chip.chip_type == EChipType.CT_InitRandom || chip.chip_type== EChipType.CT_InitGroup)
                {
                    chip_obj.SetIndex(p_index);
                }
                else if (chip.chip_type == EChipType.CT_Case2x2)
                {
                    chip_obj.SetLevel(p_level, false);
                }
                else if (chip.chip_type == EChipType.CT_Mailbox)
                {
                    chip_obj.SetLevel(p_level,last_sprite);
                }
                else if (chip.chip_type == EChipType.CT_RedCarpet)
                {
                    chip_obj.SetLevel(p_level, false);
                }
                else if (chip.grade_resource.Count > 1 && p_level >= 0)
                {

                    chip_obj.SetLevel(p_level, false);

                    if (chip.chip_type == EChipType.CT_Henhouse)
                    {
                        chip_obj.SetIndex(p_index);
                    }

                }
                // Turns each birth-point kind to match the cell's current gravity as soon as it is
                // placed; ChanegeGravity repeats this when the gravity changes.
                if (chip.chip_type == EChipType.CT_BirthPoint || chip.chip_type == EChipType.CT_BirthPointLoop || chip.chip_type == EChipType.CT_BirthPointWeight)
                {
                    EditorGridCell cell = null;
                    if (levelcells.TryGetValue(cell_pos, out cell))
                    {
                        cell.SetBirthPointGravity(chipObj);
                    }
                }
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(chip.chip_id, true, 0, chip.chip_id, true);
                chip_obj.chip = chip;
                levelcells[cell_pos].grid_chips.Add(chip.chip_id, chip_obj);
            }
        }
        /// <summary>
        /// Shrinks color, bonus and init-group chips to 0.7 when the cell already holds a CT_Block
        /// chip, and to 0.9 otherwise. Placing a block in turn shrinks one existing chip of those
        /// types to 0.7. For example, adding a block over a 0.9 color chip leaves that chip at 0.7.
        /// </summary>
        private void ADDSetChipScale(Dictionary<uint, EditorGridChip> p_grid_chips, PBChip p_chip, GameObject p_obj)
        {
            if (p_chip.chip_type == EChipType.CT_Color ||
                p_chip.chip_type == EChipType.CT_Bonus ||
                p_chip.chip_type == EChipType.CT_InitGroup ||
                p_chip.chip_type == EChipType.CT_InitRandom)
            {
                if (HaveBox(p_grid_chips))
                {
                    p_obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    p_obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
            }
            else if (p_chip.chip_type == EChipType.CT_Block)
            {
                GameObject chip_obj = GetChipObj(p_grid_chips);
                if (chip_obj != null)
                {
                    chip_obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }
        }
        /// <summary>
        /// Reverses the block case of ADDSetChipScale: after a block is removed, one remaining
        /// color, bonus or init chip goes back to 0.9.
        /// </summary>
        private void RemoveSetChipScale(Dictionary<uint, EditorGridChip> p_grid_chips, PBChip p_chip)
        {
            if (p_chip.chip_type == EChipType.CT_Block)
            {
                GameObject chip_obj = GetChipObj(p_grid_chips);
                if (chip_obj != null)
                {
                    chip_obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
            }



        }

        /// <summary>
        /// Returns the first color, bonus or init-group chip found in the dictionary's enumeration
        /// order, or null when none is there. Ids that the resource manager does not know are
        /// skipped.
        /// </summary>
        private GameObject GetChipObj(Dictionary<uint, EditorGridChip> p_grid_chips)
        {
            PBChip chip = null;
            foreach (var chip_id in p_grid_chips.Keys)
            {
                chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(chip_id);
                if (chip != null)
                {
                    if (chip.chip_type == EChipType.CT_Color ||
                        chip.chip_type == EChipType.CT_Bonus ||
                        chip.chip_type == EChipType.CT_InitGroup ||
                        chip.chip_type == EChipType.CT_InitRandom)
                    {
                        EditorGridChip chip_obj = null;
                        p_grid_chips.TryGetValue(chip.chip_id, out chip_obj);
                        return chip_obj.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reports whether any chip in the cell is of type CT_Block; unknown ids are ignored.
        /// </summary>
        private bool HaveBox(Dictionary<uint, EditorGridChip> p_grid_chips)
        {
            PBChip chip = null;
            foreach (var chip_id in p_grid_chips.Keys)
            {
                chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(chip_id);
                if (chip != null)
                {
                    if (chip.chip_type == EChipType.CT_Block)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a placed chip's scene object and raises the removed event. Nothing happens when
        /// no cell exists at (x, y).
        /// </summary>
        private void RemoveChipObject(int x, int y, PBChip chip)
        {
            Pos p = new Pos(x, y);
            EditorGridCell cell = null;
            if (levelcells.TryGetValue(p, out cell))
            {
                // Removing the background destroys the whole cell, together with every chip object
                // under it, and drops the position from levelcells.
                if (chip.chip_type == EChipType.CT_Background)
                {
                    Object.DestroyImmediate(cell.gameObject);
                    levelcells.Remove(p);
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(chip.chip_id, true, 0, chip.chip_id, false);
                    return;
                }
                else if (chip.chip_type == EChipType.CT_Bonus || chip.chip_type == EChipType.CT_Color)
                {
                    EditorGridChip gridChip = null;
                    PBChip temp_chip = null;
                    foreach (var chip_id in cell.grid_chips.Keys)
                    {
                        temp_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(chip_id);
                        if (temp_chip.chip_type == chip.chip_type)
                        {
                            cell.grid_chips.TryGetValue(temp_chip.chip_id, out gridChip);
                            break;
                        }
                    }


                    if (gridChip == null)
                    {
                        return;
                    }
                    cell.grid_chips.Remove(gridChip.chip.chip_id);
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(gridChip.chip.chip_id, true, 0, gridChip.chip.chip_id, false);
                    Object.DestroyImmediate(gridChip.gameObject);
                }
                else
                {
                    // Other chips are matched by exact id, and the call returns quietly if that id
                    // is not in the cell. After removal the remaining chips are rescaled in case a
                    // block was taken out.
                    EditorGridChip gridChip = null;
                    if (!cell.grid_chips.TryGetValue(chip.chip_id, out gridChip))
                    {
                        return;
                    }
                    Object.DestroyImmediate(gridChip.gameObject);
                    cell.grid_chips.Remove(chip.chip_id);
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(chip.chip_id, true, 0, chip.chip_id, false);
                    RemoveSetChipScale(cell.grid_chips, chip);
                }


            }
        }

        /// <summary>
        /// Passes the flag to every cell, including cells that have no gravity set.
        /// </summary>
        private void ShowGravity(bool show)
        {
            foreach (KeyValuePair<Pos, EditorGridCell> keys in levelcells)
            {
                keys.Value.SetActive(show);
            }
        }

        /// <summary>
        /// Refreshes the visuals of a conveyor belt or a similar grouped chip along p_cells. The
        /// loop stops at the first position that has no cell or no chip objects, so the later
        /// positions in the list are left unchanged.
        /// </summary>
        private void UpdateConveyourBelt(List<Cell> p_cells, int group, PBChip p_chip)
        {
            for (int i = 0; i < p_cells.Count; i++)
            {
                Pos pos = new Pos(p_cells[i].cell_pos.x, p_cells[i].cell_pos.y);
                if (!levelcells.ContainsKey(pos))
                {
                    break;
                }
                EditorGridChip[] obj = levelcells[pos].GetComponentsInChildren<EditorGridChip>();
                if(obj == null || obj.Length<1)
                {
                    break;
                }
                

                ESide dir = GetConveyourBeltDir(p_cells, i);

                // Defaults to 1 when no layer of the cell holds p_chip; when several layers match,
                // the last one's group index wins.
                int cur_index = 1;
                for (int j = 0; j < p_cells[i].cell_layers.Count; j++)
                {
                    if (p_cells[i].cell_layers[j].chip_id == p_chip.chip_id)
                    {
                        cur_index = p_cells[i].cell_layers[j].group_info.index;
                    }
                }
                if (p_chip.chip_type == EChipType.CT_ConveyorBelt)
                {
                    foreach (EditorGridChip chip_obj in obj)
                    {
                        if (chip_obj.chip == p_chip)
                        {
                            // The index picks the segment shape. For a path of 4 cells, index 0 is
                            // the start piece and index 3 (Count - 1) is the end piece. Indices 1
                            // and 2 are middle pieces that point toward the next cell in the list.
                            if (cur_index == 0)
                            {
                                chip_obj.ConveyorBelt(0, ESide.Side_None);
                            }
                            else if (cur_index == p_cells.Count - 1)
                            {
                                chip_obj.ConveyorBelt(-1, ESide.Side_None);
                            }
                            else
                            {
                                chip_obj.ConveyorBelt(1, dir);
                            }
                            chip_obj.SetLevel(group, false);
                            chip_obj.SetIndex(cur_index);
                        }
                    }
                }
                else
                {
                    // Chips that are not belts only take the group number as their level.
                    foreach (EditorGridChip chip_obj in obj)
                    {
                        if (chip_obj.chip == p_chip)
                        {
                            chip_obj.SetLevel(group, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the direction from p_cells[cur_index] to the next cell, and Side_None for the last
        /// cell. The checks run in the order left, top, bottom, and a later one overrides an
        /// earlier one. A step of (-1, +1) therefore returns Side_Top, and a step to the right (+1,
        /// 0) returns Side_None because no case sets a right side.
        /// </summary>
        private ESide GetConveyourBeltDir(List<Cell> p_cells, int cur_index)
        {
            Cell next_cell, cur_cell;
            ESide dir = ESide.Side_None;
            if (cur_index + 1 > p_cells.Count - 1)
            {
                return dir;
            }
            cur_cell = p_cells[cur_index];
            next_cell = p_cells[cur_index + 1];
            if (next_cell.cell_pos.x - cur_cell.cell_pos.x < 0)
            {
                dir = ESide.Side_Left;
            }
            if ((next_cell.cell_pos.y - cur_cell.cell_pos.y) > 0)
            {
                dir = ESide.Side_Top;
            }
            if ((next_cell.cell_pos.y - cur_cell.cell_pos.y) < 0)
            {
                dir = ESide.Side_Bottom;
            }
            return dir;
        }

        /// <summary>
        /// Draws or updates the arrow from a portal's entry cell to its exit cell and marks both
        /// cells. Both positions must already be in levelcells.
        /// </summary>
        private void OnPortalSeted(PBCellPos startpos, PBCellPos endpos, bool is_replace)
        {
            Pos s_pos = new Pos(startpos.x,startpos.y);
            Pos e_pos = new Pos(endpos.x,endpos.y);

            EditorGridCell start_cell = levelcells[s_pos];
            EditorGridCell end_cell = levelcells[e_pos];

            SpineInstance link;
            if (protal_arrows.ContainsKey(start_cell))
            {
                link = protal_arrows[start_cell];
            }
            else
            {
                link = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("portal_arrow", ESpineType.Arrow, start_cell.transform.position, 0);
            }
            //连线坐标围绕start center点
            Vector3 dir = (end_cell.transform.position - start_cell.transform.position).normalized;
            // Rotates the right-pointing arrow toward the exit. For example, an exit straight
            // above the entry gives a z rotation of 90.
            Vector3 f_direction = Quaternion.FromToRotation(Vector3.right, dir).eulerAngles;
            //  让连线指向终点
            float t_distance = Vector3.Distance(start_cell.transform.position, end_cell.transform.position);

            // The world rotation is set before SetParent, which keeps world values by default, so
            // the arrow keeps this angle under the cell.
            link.transform.eulerAngles = f_direction;
            link.transform.SetParent(start_cell.transform);
            // The sprite size can only be set once the spine has loaded, so it is deferred. The
            // width equals the distance between the cells, for example 2 for two cells that are 2
            // units apart, and the height is fixed at 0.35.
            link.AddLoadedCallBack((SpineInstance p_spine) =>
            {
                p_spine.GetComponentInChildren<SpriteRenderer>().size =
                new Vector2(t_distance, 0.35f);
            });
            protal_arrows[start_cell] = link;

            // The markers use each cell's current gravity side; ChanegeGravity reapplies them when
            // the gravity changes.
            start_cell.SetPortal(EPortalType.In, start_cell.gravity_side);
            end_cell.SetPortal(EPortalType.Out, end_cell.gravity_side);


            // A replacement needs an existing entry for start_cell. The old exit loses its Out
            // marker, and no placed event is raised, so the portal count stays the same. A new
            // portal uses Add, which throws if start_cell already has an entry.
            if (is_replace)
            {

                placed_protal[start_cell].RemovePortal(EPortalType.Out);
                placed_protal[start_cell] = end_cell;
            }
            else
            {
                PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Portal);
                placed_protal.Add(start_cell, end_cell);
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(chip.chip_id, true, 0, chip.chip_id, true);
            }
        }

        /// <summary>
        /// Clears the markers only when this entry cell is recorded, and clears the arrow only when
        /// one exists. The removed event is raised in every case. Both positions must be in
        /// levelcells.
        /// </summary>
        private void OnProtalRemoved(PBCellPos portal_in, PBCellPos portal_out)
        {
            Pos in_pos = new Pos(portal_in.x,portal_in.y);
            Pos out_pos = new Pos(portal_out.x,portal_out.y);

            EditorGridCell start_cell = levelcells[in_pos];
            EditorGridCell end_cell = levelcells[out_pos];
            if (placed_protal.ContainsKey(start_cell))
            {
                start_cell.RemovePortal(EPortalType.In);
                end_cell.RemovePortal(EPortalType.Out);
                placed_protal.Remove(start_cell);
            }
            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Portal);
            SpineInstance sp_link;
            if (protal_arrows.TryGetValue(start_cell, out sp_link))
            {
                sp_link.Clear(true);
                protal_arrows.Remove(start_cell);
            }
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(chip.chip_id, true, 0, chip.chip_id, false);
        }

        /// <summary>
        /// Draws or reuses the conveyor link arrow from the start cell toward the end cell. The
        /// parent, centring and rotation are applied together inside the load callback, along with
        /// the distance-based width. Both positions must be in levelcells.
        /// </summary>
        private void PlaceLink(int startX, int startY, int endX, int endY, PBChip chip)
        {
            var s_pos = new Pos(startX,startY);
            var e_pos = new Pos(endX,endY);
            
            EditorGridCell start_cell = levelcells[s_pos];
            EditorGridCell end_cell = levelcells[e_pos];

            SpineInstance sp_link;
            if (belt_link.ContainsKey(start_cell))
            {
                sp_link = belt_link[start_cell];
            }
            else
            {
                sp_link = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("ConveyorBeltDir", ESpineType.Arrow, start_cell.transform.position,0);
            }
            //连线坐标围绕start center点
            Vector3 dir = (end_cell.transform.position - start_cell.transform.position).normalized;
            Vector3 f_dir = Quaternion.FromToRotation(Vector3.right, dir).eulerAngles;
            //让连线指向终点
            float t_distance = Vector3.Distance(start_cell.transform.position, end_cell.transform.position);
            sp_link.AddLoadedCallBack((SpineInstance p_spine) =>
            {
                sp_link.GetComponentInChildren<SpriteRenderer>().size =
                    new Vector2(t_distance, 0.35f);
                sp_link.transform.SetParent(start_cell.transform);
                sp_link.transform.localPosition = Vector3.zero;
                sp_link.transform.eulerAngles = f_dir;
            });
            belt_link[start_cell] = sp_link;
        }
        /// <summary>
        /// Destroys the link arrow owned by the cell at (x, y), if there is one; the cell itself
        /// must exist.
        /// </summary>
        private void RemoveLink(int x, int y, PBChip chip)
        {
            Pos cell_pos = new Pos(x, y);
            EditorGridCell cell_obj= levelcells[cell_pos];
            if (belt_link.ContainsKey(cell_obj))
            {
                Object.DestroyImmediate(belt_link[cell_obj].gameObject);
                belt_link.Remove(cell_obj);
            }
        }
        /// <summary>
        /// Applies a new gravity side to a cell, then redraws each portal marker it holds and
        /// re-orients its birth-point chips, so they all follow the new side. Positions without a
        /// cell are ignored.
        /// </summary>
        private void ChanegeGravity(int x, int y, ESide side)
        {
            Pos pos = new Pos(x, y);
            EditorGridCell cell;
            if (levelcells.TryGetValue(pos, out cell))
            {
                cell.SetGravity(side);
                if (cell.portal_obj.Count > 0)
                {
                    foreach (var p_dir in cell.portal_obj.Keys)
                    {
                        cell.SetPortal(p_dir, side);
                    }
                }
                foreach (var chip_obj in cell.grid_chips.Values)
                {
                    if (chip_obj.chip.chip_type == EChipType.CT_BirthPoint || chip_obj.chip.chip_type == EChipType.CT_BirthPointLoop || chip_obj.chip.chip_type == EChipType.CT_BirthPointWeight)
                    {
                        cell.SetBirthPointGravity(chip_obj.gameObject);
                    }
                }
            }
        }
        /// <summary>
        /// Passes the deletion to every cell, so each one drops its birth points of that type and
        /// group index.
        /// </summary>
        private void OnDeleteBrithPointGroup(EChipType brithpoint_Type, int index)
        {
            foreach (var item in levelcells)
            {
                item.Value.RemoveBrithPoint(brithpoint_Type, index);
            }
        }

        /// <summary>
        /// Passes the deletion to every cell, so each one drops its random or init-group chips of
        /// that type and group index.
        /// </summary>
        private void OnDeleteRandomChipGroup(EChipType group_Type, int index)
        {
            foreach (var item in levelcells)
            {
                item.Value.RemoveRandomChip(group_Type, index);
            }
        }

        /// <summary>
        /// Walls exist only on cells; a wall set for a position without a cell is ignored, and the
        /// same holds for OnRemoveWall.
        /// </summary>
        private void OnPlaceWall(PBCellPos cell_pos, ECellwallDir wall_dir,int p_level)
        {
            Pos chip_pos = new Pos(cell_pos.x, cell_pos.y);
            if (levelcells.ContainsKey(chip_pos))
            {
                EditorGridCell chip_obj = levelcells[chip_pos];
                chip_obj.SetWall(wall_dir,p_level);
            }
        }
        private void OnRemoveWall(PBCellPos cell_pos, ECellwallDir p_dir)
        {
            Pos chip_pos = new Pos(cell_pos.x, cell_pos.y);
            if (levelcells.ContainsKey(chip_pos))
            {
                EditorGridCell chip_obj = levelcells[chip_pos];
                chip_obj.RemoveWall(p_dir);
            }
        }

        /// <summary>
        /// Collects every cell and destroys it along with the chips beneath it, then empties
        /// levelcells. The null check skips cells that Unity already reports as destroyed.
        /// </summary>
        private void OnResetLevel()
        {
            List<EditorGridCell> list_removes = new List<EditorGridCell>();
            list_removes.Clear();
            foreach (var chip_obj in levelcells)
            {
                list_removes.Add(chip_obj.Value);
            }
            foreach (var remve_pos in list_removes)
            {
                if (remve_pos != null)
                {
                    Object.DestroyImmediate(remve_pos.gameObject);
                }
            }
            levelcells.Clear();
        }
    }
}
