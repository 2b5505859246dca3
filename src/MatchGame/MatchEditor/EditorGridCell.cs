/*
 * Keeps the editor state of one board cell and draws its markers as child objects: a gravity
 * arrow, portals, walls, and the chip objects stored in grid_chips. Awake builds the hidden
 * gravity arrow from the gravity chip's resources and applies the level's default direction, so
 * the resource and level data managers must be ready before a cell is created. Portals are kept in
 * a dictionary keyed by type and walls in one keyed by direction, so a cell holds at most one of
 * each. The two birth-point removal methods renumber the remaining same-type marker after one is
 * deleted.
 */
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    //格子信息
    public class EditorGridCell : MonoBehaviour
    {
        //地图上的棋子数据
        public Dictionary<uint, EditorGridChip> grid_chips = new Dictionary<uint, EditorGridChip>();

        //格子上的棋子列表
        public List<PBChip> chips;

        //格子内重力信息
        public ESide gravity_side;

        //重力图标渲染
        SpriteRenderer gravity_render;

        //重力图标
        Sprite[] gravity_sprites;

        //传送门
        public Dictionary<EPortalType, GameObject> portal_obj = new Dictionary<EPortalType, GameObject>();

        //墙
        public Dictionary<ECellwallDir, wallstruct> m_wall_dic = new Dictionary<ECellwallDir, wallstruct>();

        /// <summary>
        /// Makes a child GameObject for the gravity arrow, sorts it with the gravity chip's order
        /// layer, centers it on the cell and hides it, then applies the level's default direction
        /// through SetGravity.
        /// </summary>
        void Awake()
        {
            var gravitySp = new GameObject("gravity", typeof(SpriteRenderer));
            chips = new List<PBChip>();
            gravity_render = gravitySp.GetComponent<SpriteRenderer>();
            if (gravity_render == null)gravitySp.AddComponent<SpriteRenderer>();
            if (gravity_render != null)
            {
                var chip = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Gravity);
                gravity_render.sortingOrder = EditorChipResourceMgr.GetInstance().GetOrderLayer(chip.chip_id);
            }
            // Only the first sprite of this set is used; SetGravity shows the direction by
            // rotating and tinting that one sprite.
            gravity_sprites = EditorChipResourceMgr.GetInstance().GetSpritesRes(EChipType.CT_Gravity);
            gravity_render.transform.SetParent(transform);
            gravity_render.transform.localPosition = Vector3.zero;
            gravitySp.transform.localScale = Vector3.one;
            gravity_render.enabled = false;
            SetGravity(EditorLevelDataMgr.GetInstance().DefaultGravityDir);
        }

        void Start()
        {

        }

        /// <summary>
        /// Shows or hides only the gravity arrow; portals, walls and chips are not affected.
        /// </summary>
        public void SetActive(bool show)
        {
            gravity_render.enabled = show;
        }

        //设置重力方向
        public void SetGravity(ESide side)
        {
            // Returns early when the side is unchanged, so repeated calls do not reassign the
            // sprite, color or rotation.
            if (gravity_side == side)
                return;
            gravity_side = side;
            var angle = Utils.GetAngleBySide(gravity_side);
            gravity_render.sprite = gravity_sprites[0];
            gravity_render.color = Utils.GetColorBySide(gravity_side);
            // Rotation is about z only; both the angle and the tint come from Utils for the given
            // side.
            gravity_render.transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        /// <summary>
        /// Turns the given object to match this cell's current gravity direction; a null object is
        /// ignored.
        /// </summary>
        public void SetBirthPointGravity(GameObject obj) //temporary
        {
            if (obj != null)
            {
                float angle = Utils.GetAngleBySide(gravity_side);
                obj.transform.localEulerAngles = new Vector3(0, 0, angle);
            }
        }

        /// <summary>
        /// The first call for a portal type loads a new object from the resource manager, parents
        /// it at the cell center with the cell's world scale, and stores it. Later calls for that
        /// type only re-rotate the stored object to p_side. Either way the portal ends active.
        /// </summary>
        public void SetPortal(EPortalType type, ESide p_side)
        {
            float angle = Utils.GetAngleBySide(p_side);
            if (!portal_obj.ContainsKey(type))
            {
                var obj = EditorChipResourceMgr.GetInstance().GetPortalGameObjectRes(type);
                obj.transform.SetParent(transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = transform.lossyScale;
                obj.transform.localEulerAngles = new Vector3(0, 0, angle);
                obj.SetActive(true);
                portal_obj.Add(type, obj);
            }
            else
            {
                GameObject obj;
                portal_obj.TryGetValue(type, out obj);
                obj.transform.localEulerAngles = new Vector3(0, 0, angle);
            }
            portal_obj[type].SetActive(true);
        }

        /// <summary>
        /// Hides the portal and drops it from the dictionary without destroying it, so a later
        /// SetPortal for the same type loads a fresh object.
        /// </summary>
        public void RemovePortal(EPortalType type)
        {
            if (!portal_obj.ContainsKey(type) || portal_obj[type] == null)
                return;
            portal_obj[type].SetActive(false);
            portal_obj.Remove(type);
        }

        /// <summary>
        /// Keeps one wall per direction. Asking for the level already there logs an error and keeps
        /// the old wall. Any other level clears the old Spine instance before the new one is
        /// created.
        /// </summary>
        public void SetWall(ECellwallDir p_dir, int p_level)
        {
            if (m_wall_dic != null && m_wall_dic.ContainsKey(p_dir))
            {
                wallstruct t_wall_delete;
                m_wall_dic.TryGetValue(p_dir, out t_wall_delete);
                if (t_wall_delete.m_level == p_level)
                {
                    Debug.LogError("Same level");
                    return;
                }
                t_wall_delete.m_obj.Clear(true);
                m_wall_dic.Remove(p_dir);
            }
            // The Spine asset name carries the level, e.g. level 2 gives wall_2.
            string t_patch = string.Format("wall_{0}", p_level);
            var t_instance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(t_patch, ESpineType.Wall, LayerMask.NameToLayer("ChessBoard"), null);
            t_instance.SetParent(transform);
            t_instance.SetScale(Vector3.one);
            var t_pos = Vector3.zero;
            // Walls sit half a unit from the cell center on their edge, at z 1; left and right
            // walls are also turned -90 degrees about z. For right this gives (0.5, 0, 1).
            switch (p_dir)
            {
                case ECellwallDir.top:
                    t_pos = new Vector3(0f, 0.5f, 1f);
                    break;
                case ECellwallDir.right:
                    t_instance.SetRotation(Quaternion.Euler(0f, 0f, -90f));
                    t_pos = new Vector3(0.5f, 0f, 1f);
                    break;
                case ECellwallDir.bottom:
                    t_pos = new Vector3(0f, -0.5f, 1f);
                    break;

                case ECellwallDir.left:
                    t_instance.SetRotation(Quaternion.Euler(0f, 0f, -90f));
                    t_pos = new Vector3(-0.5f, 0f, 1f);
                    break;
            }
            t_instance.SetLocalPostion(t_pos);
            m_wall_dic.Add(p_dir, new wallstruct(t_instance, p_level));
        }

        /// <summary>
        /// Clears the Spine instance and forgets the wall; does nothing when no wall exists for
        /// that direction.
        /// </summary>
        public void RemoveWall(ECellwallDir p_dir)
        {
            if (m_wall_dic.ContainsKey(p_dir))
            {
                wallstruct t_wall_delete;
                if (m_wall_dic.TryGetValue(p_dir, out t_wall_delete))
                {
                    t_wall_delete.m_obj.Clear(true);
                    m_wall_dic.Remove(p_dir);
                }
            }
        }

        //移除生成点
        public void RemoveRandomChip(EChipType group_Type, int index)
        {
            // If several chips of this type are on the cell, only the one the loop visits last is
            // checked.
            EditorGridChip editor = null;
            uint key = 0;
            foreach (var item in grid_chips)
            {
                if (item.Value.chip.chip_type == group_Type)
                {
                    editor = item.Value;
                    key = item.Key;
                }
            }
            if (editor == null)
                return;

            // On a matching index, the chip is announced through ClientEventManager with its id,
            // destroyed in the same frame and removed from grid_chips. A higher stored index
            // shifts down by one (3 with 1 removed becomes 2), and a lower one is left alone.
            if (editor.brithpoint_indx == index)
            {
                var t_chip = EditorChipResourceMgr.GetInstance().GetChipByType(group_Type);
                if (t_chip != null)
                {
                    object[] parameter = new object[] { t_chip.chip_id, false };
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(t_chip.chip_id, true, 0f, parameter);
                    DestroyImmediate(editor.gameObject);
                    grid_chips.Remove(key);
                }
            }
            else if (editor.brithpoint_indx > index)
            {
                editor.SetLevel(editor.brithpoint_indx - 1, false);
            }
        }
        /// <summary>
        /// 减少生成点
        /// </summary>
        public void RemoveBrithPoint(EChipType brithpoint_Type, int index)
        {
            EditorGridChip editor = null;
            uint key = 0;
            foreach (var item in grid_chips)
            {
                if (item.Value.chip.chip_type == brithpoint_Type)
                {
                    editor = item.Value;
                    key = item.Key;
                }
            }

            if (editor == null)
                return;

            // Uses the same search and renumbering as RemoveRandomChip, but writes the shifted
            // index through SetIndex, which sets brithpoint_indx and its label directly.
            if (editor.brithpoint_indx == index)
            {
                var t_chip = EditorChipResourceMgr.GetInstance().GetChipByType(brithpoint_Type);
                if (t_chip != null)
                {
                    object[] parameter = new object[] { t_chip.chip_id, false };
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent4ChipId(t_chip.chip_id, true, 0f, parameter);
                    DestroyImmediate(editor.gameObject);
                    grid_chips.Remove(key);
                }
            }
            else if (editor.brithpoint_indx > index)
            {
                editor.SetIndex(editor.brithpoint_indx - 1);
            }
        }
    }
}
