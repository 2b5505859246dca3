/*
 * Draws one chip placed in the editor, along with two number labels. Start positions multi-cell
 * case chips and raises the sorting order of the chip and its child renderers by the chip's order
 * layer. It then creates a grade label and an index label above them, and adds a forbidden icon
 * over blocks that do not auto-fill. SetLevel and SetIndex can run before Start, so they write the
 * labels from coroutines that wait for Start to create them. ConveyorBelt picks a belt frame and
 * rotation on demand, and EditorGridCell reads brithpoint_indx when renumbering birth points.
 */
using IxneLix.Common.Config;
using UnityEngine;
using System.Collections;
using IxneLix.Common;

namespace MatchGame.MatchEditor {
    public class EditorGridChip : MonoBehaviour
    {
        /// <summary>
        /// Chip data that Start, SetLevel and ConveyorBelt branch on; it must be set before Start
        /// runs.
        /// </summary>
        public PBChip chip;
        SpriteRenderer render;
        TextMesh m_gradeText;
        TextMesh m_indexText;
        Sprite[] sprites;
        /// <summary>
        /// Birth-point number. SetIndex sets it, as does SetLevel for the four types listed there,
        /// and EditorGridCell's removal methods compare against it.
        /// </summary>
        public int brithpoint_indx = 0;

        /// <summary>
        /// Case chips span several cells, so they are shifted half a cell toward +x and/or +y to
        /// center over the area they cover; e.g. CT_Case2x2 moves to (0.5, 0.5, 0).
        /// </summary>
        void Start()
        {
            if (chip.chip_type == EChipType.CT_Case1x2)
            {
                transform.localPosition = Vector3.zero+new Vector3(0,0.5f,0);
            }
            else if (chip.chip_type == EChipType.CT_Case2x1)
            {
                transform.localPosition = Vector3.zero + new Vector3(0.5f, 0, 0);
            }
            else if (chip.chip_type == EChipType.CT_Case2x2)
            {
                transform.localPosition = Vector3.zero + new Vector3(0.5f, 0.5f, 0);
            }
            else
            {
                transform.localPosition = Vector3.zero;
            }
            
            var t_order_layer = EditorChipResourceMgr.GetInstance().GetOrderLayer(chip.chip_id);
            render = gameObject.GetComponent<SpriteRenderer>();
            // Child renderers keep their own relative order, offset by the chip's layer; the
            // chip's own renderer is skipped here and set to the layer itself below.
            SpriteRenderer[] spTemp = gameObject.GetComponentsInChildren<SpriteRenderer>();
            if (spTemp != null)
            {
                for (int i = 0; i < spTemp.Length; i++)
                {
                    if(render != spTemp[i])
                        spTemp[i].sortingOrder += t_order_layer;
                }
            }
            var myRenderer = gameObject.GetComponent<Renderer>();
            if (myRenderer != null)
            {
                myRenderer.sortingOrder = t_order_layer;
            }

            // Both labels sort 10 above the chip and start empty. The grade label is blue at upper
            // left and the index label white at lower center, so both can show at once.
            m_gradeText = new GameObject("gradeText", typeof(TextMesh)).GetComponent<TextMesh>();
            var t_text_render = m_gradeText.GetComponent<MeshRenderer>();
            t_text_render.sortingOrder = t_order_layer + 10;
            m_gradeText.transform.SetParent(transform);
            m_gradeText.transform.localPosition = Vector3.zero;
            m_gradeText.transform.localEulerAngles = Vector3.zero;
            m_gradeText.offsetZ = -10;
            m_gradeText.text = string.Empty;
            m_gradeText.characterSize = 0.1f;
            m_gradeText.fontSize = 50;
            m_gradeText.color = Color.blue;
            m_gradeText.anchor = TextAnchor.UpperLeft;

            m_indexText = new GameObject("numText", typeof(TextMesh)).GetComponent<TextMesh>();
            t_text_render = m_indexText.GetComponent<MeshRenderer>();
            t_text_render.sortingOrder = t_order_layer + 10;
            m_indexText.transform.SetParent(transform);
            m_indexText.transform.localPosition = Vector3.zero;
            m_indexText.transform.localEulerAngles = Vector3.zero;
            m_indexText.offsetZ = -10;
            m_indexText.text = string.Empty;
            m_indexText.characterSize = 0.1f;
            m_indexText.fontSize = 50;
            m_indexText.color = Color.white;
            m_indexText.anchor = TextAnchor.LowerCenter;

            var t_chipPro = EditorChipResourceMgr.GetInstance().GetChipPropertiesById(chip.chip_id);
            // Blocks that do not auto-fill get an icon at 0.8 scale, sorted 20 above the chip's
            // renderer.
            if(t_chipPro != null && t_chipPro.auto_filling == false && t_chipPro.chip_type == EChipType.CT_Block)
            {
                var obj = new GameObject("sp");
                var t_sprite = obj.AddComponent<SpriteRenderer>();
                t_sprite.transform.parent = transform;
                t_sprite.transform.localPosition = Vector3.zero;
                t_sprite.transform.localScale = Vector3.one * 0.8f;
                t_sprite.sortingOrder = myRenderer.sortingOrder + 20;
                t_sprite.gameObject.layer = gameObject.layer;
                t_sprite.sprite = EditorChipResourceMgr.GetInstance().GetEditorChipMenuIcon("forbiden");
            }
        }

        /// <summary>
        /// Negative levels are ignored. Red carpet, gnome, conveyor belt and 2x2 case chips treat
        /// the value as their birth-point index and show it in the index label; every other type
        /// shows it in the grade label.
        /// </summary>
        public void SetLevel(int p_level, bool is_lastSprite = false)
        {
            if (p_level < 0)
                return;
            if (chip.chip_type != EChipType.CT_RedCarpetPath && chip.chip_type != EChipType.CT_Gnomes && chip.chip_type != EChipType.CT_ConveyorBelt
                && chip.chip_type != EChipType.CT_Case2x2)
            {
                StartCoroutine(SetSprite(p_level, is_lastSprite));
            }
            else
            {
                brithpoint_indx = p_level;
                StartCoroutine(SetIndexText(p_level));
            }
        }

        public void SetIndex(int index)
        {
            brithpoint_indx = index;
            StartCoroutine(SetIndexText(index));
        }

        IEnumerator SetSprite(int level,bool is_lastSprite)
        {
            yield return StartCoroutine(SetGradeText(level));
        }

        //设置文字
        IEnumerator SetGradeText(int level)
        {
            // Waits one frame at a time until Start has built the label, so a call made right
            // after the chip is created still takes effect.
            while (m_gradeText == null)
            {
                yield return 0;
            }
            m_gradeText.text = level.ToString();
        }

        //设置文字
        IEnumerator SetIndexText(int level)
        {
            while (m_indexText == null)
            {
                yield return 0;
            }
            m_indexText.text = level.ToString();
        }

        /// <summary>
        /// Sprites and the renderer are loaded on the first call. An index past the last sprite
        /// logs an error and leaves the sprite as is. A negative index picks the last sprite, e.g.
        /// -1 with four sprites shows sprites[3]. Side_None resets rotation to 0, Side_Bottom sets
        /// -90 and Side_Left 180 degrees, as world angles.
        /// </summary>
        public void ConveyorBelt(int index, ESide side = ESide.Side_None)
        {
            if (sprites == null)
            {
                sprites = EditorChipResourceMgr.GetInstance().GetSpritesRes(chip);
                render = gameObject.GetComponent<SpriteRenderer>();
            }
            if (index > sprites.Length - 1)
            {
                Debug.LogError("The ConveyorBelt spriteImage index is out range");
            }
            else
            {
                if (index < 0)
                    index = sprites.Length - 1;
                render.sprite = sprites[index];
            }
            if (side == ESide.Side_None)
                transform.eulerAngles = new Vector3(0, 0, 0);
            if (side == 0)
                transform.eulerAngles = new Vector3(0, 0, 90);
            if (side == ESide.Side_Bottom)
                transform.eulerAngles = new Vector3(0, 0, -90);
            if (side == ESide.Side_Left)
                transform.eulerAngles = new Vector3(0, 0, 180);
        }

    }
}
