/*
 * Loads the chip definition, editor and hero configs and prepares the editor's visuals for each
 * chip. Init must run first: it attaches each chip's properties and builds chip_data_Editor, which
 * maps every chip except walls to one spine instance per grade resource. Most lookups then search
 * either that dictionary or the config lists linearly. These lookups return the first match, or
 * null, -1 or false when nothing matches. The GameObject, sprite and icon getters either return
 * the stored objects or clone them, depending on the method.
 */
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Config;
using System.Collections.Generic;
using System;


namespace MatchGame.MatchEditor
{
    public  class EditorChipResourceMgr:SingletonBase<EditorChipResourceMgr>
    {

        public PBChipDefinition m_chipdefinition;
        public PBEditorConfig m_chip_editordefin; 
        public PBHeroPowerConfig m_hero_define;
        /// <summary>
        /// Keyed by the PBChip objects from m_chipdefinition.chips; the value at index n is the
        /// instance for grade n of that chip.
        /// </summary>
        public Dictionary<PBChip, List<SpineInstance>> chip_data_Editor;

        public EditorChipResourceMgr()
        {

        }
        /// <summary>
        /// 初始化 chips 相关配置表
        /// </summary>
        public void Init()
        {
            

            // Making a new dictionary drops the instances from any earlier Init, which keeps the
            // Add calls below from failing on chips already present.
            chip_data_Editor = new Dictionary<PBChip, List<SpineInstance>>();
            chip_data_Editor.Clear();

            m_chipdefinition = AppFacade.Instance.gameConfigManager.GetXmlByName<PBChipDefinition>("chips_definition");
            m_chip_editordefin = AppFacade.Instance.gameConfigManager.GetXmlByName<PBEditorConfig>("editor_config");
            m_hero_define = AppFacade.Instance.gameConfigManager.GetXmlByName<PBHeroPowerConfig>("hero_config");

            // Each chip gets the property entry whose chip_id matches; if several match, the last
            // one in the list wins.
            foreach (var chip in m_chipdefinition.chips)
            {
                foreach (var properties in m_chipdefinition.properties)
                {
                    if (chip.chip_id == properties.chip_id)
                    {
                        chip.properties = properties;
                    }
                }
            }


            // Each grade resource becomes a spine instance on the ChessBoard layer, in
            // grade_resource order, so list index equals grade.
            foreach (var chip in m_chipdefinition.chips)
            {
                List<SpineInstance> spineList = new List<SpineInstance>();

                if (chip.chip_type == EChipType.CT_Wall)
                {//在棋盘编辑器中CT_Wall显示为背景图，其他方式创建并不显示
                    continue;
                }
                foreach (string grade_reso in chip.grade_resource)
                {
                    SpineInstance spineInstance = IxneLix.Common.Utility.MonoBehaviourSingle<SpineManager>.GetInstance().
                      GetSpineInstance(grade_reso,ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));

                    spineList.Add(spineInstance);
                }

                chip_data_Editor.Add(chip, spineList);
            }
        }
        /// <summary>
        /// 根据chip id 获取可以实例化的 chip GameObject[]
         /// </summary>
        public List<GameObject> GetChipResource(int id)
        {
            List<GameObject> chipRes = new List<GameObject>();
            // Wall chips are not keys, so their id returns null. A chip with no grade resources
            // returns an empty list, not null.
            foreach (var chip in chip_data_Editor.Keys)
            {
                if ((int)chip.chip_id == id)
                {
                    List<SpineInstance> spineInstances = chip_data_Editor[chip];
                    for (int i = 0; i < spineInstances.Count; i++)
                    {
                        // Adds the stored objects themselves, so changing them changes the shared
                        // instances.
                        chipRes.Add(spineInstances[i].SpineObj);
                    }
                    return chipRes;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据chip 获取可以实例化的 chip GameObject[]
        /// </summary>
        public List<GameObject> GetChipResource(PBChip chip)
        {
            List<GameObject> chipRes = new List<GameObject>();
            foreach (var chips in chip_data_Editor.Keys)
            {
                // Matches with == against the dictionary key, so the argument should be a chip
                // taken from the loaded definition.
                if (chips == chip)
                {
                    List<SpineInstance> spineInstances = chip_data_Editor[chips];
                    for (int i = 0; i < spineInstances.Count; i++)
                    {
                        chipRes.Add(spineInstances[i].SpineObj);
                    }
                    return chipRes;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据chip 和 级数 实例化GameObject
        /// </summary>
        public GameObject GetGameObject(PBChip chip,int block_grade=0)
        {
            foreach (var chip_spine in chip_data_Editor.Keys)
            {
                if (chip_spine  == chip)
                {
                    // An out-of-range grade falls back to 0, e.g. with 3 grades a block_grade of 5
                    // or -1 yields grade 0.
                    if (block_grade >= chip_data_Editor[chip_spine].Count || block_grade < 0)
                    {//级数默认值修正
                        block_grade = 0;
                    }
                    // Returns a new clone of the stored object, so callers own what they get.
                    GameObject spineInstances = GameObject.Instantiate(chip_data_Editor[chip_spine][block_grade].SpineObj);
                    return spineInstances;
                }
            }

            return null;
        }

        /// <summary> 根据id 获取 chips 配置表中的块体 </summary>
         public PBChipProperties GetChipPropertiesById(uint p_chip_id )
        {
            // Searches the properties list directly, so it also finds wall chips, which are
            // missing from chip_data_Editor.
            foreach (var info in m_chipdefinition.properties)
            {
                if (info.chip_id == p_chip_id)
                {
                    return info ;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取所有可以移动的块体ID
        /// </summary>
        public List<uint> GetBlockChipIds()
        {
            List<uint> chipIds      = new List<uint>();
            foreach (var chip in m_chipdefinition.properties)
            {
                // Keeps config order and lists each id only once, even when several property
                // entries share it.
                if (chip.block_move && !chipIds.Contains(chip.chip_id))
                {
                    chipIds.Add(chip.chip_id);
                }
            }
            return chipIds;
        }
        /// <summary>
        /// 根据类型返回chipids
        /// </summary>
        public uint[] GetChipIdByType(EChipType type)
        {
            List<uint> chipIds = new List<uint>();

            // Only dictionary keys are searched, so asking for CT_Wall always returns null.
            foreach (var chip in chip_data_Editor.Keys)
            {
                if (chip.chip_type == type)
                {
                    chipIds.Add(chip.chip_id);
                }
            }
            // Returns null instead of an empty array when no chip has the type.
            if (chipIds.Count > 0)
            {
                return chipIds.ToArray();
            }
            return null;
        }
        /// <summary>
        /// 根据Chip类型返回chip sprites[]
        /// </summary>
        public Sprite[] GetSpritesRes(EChipType type)
        {
            List<Sprite> chipResSprites =  new List<Sprite>();
            chipResSprites.Clear();
            PBChip chip = null;
            // Only the first chip of the type, in the dictionary's enumeration order, is used.
            foreach (var chips in chip_data_Editor.Keys)
            {
                if (chips.chip_type == type)
                {
                    chip = chips;
                    break;
                }
            }
            if (chip != null && chip.grade_resource.Count>0)
            {
                foreach (var reqsource in chip_data_Editor[chip])
                {
                    Sprite chipSprite = reqsource.SpineObj.GetComponent<SpriteRenderer>().sprite;
                    // Null sprites are skipped here, unlike the PBChip overload below, which keeps
                    // them, so the result can be shorter than the grade count.
                    if (chipSprite != null)
                    {
                        chipResSprites.Add(chipSprite);
                    }
                }
                return chipResSprites.ToArray();
            }
            return null;
        }
        /// <summary>
        /// 根据Chip 返回chip sprites[]
        /// </summary>
        public Sprite[] GetSpritesRes(PBChip p_chip)
        {
            List<SpineInstance> chipResSpines = new List<SpineInstance>();
            chipResSpines.Clear();
            // TryGetValue replaces the list made above, which is only a placeholder.
            if (chip_data_Editor.TryGetValue(p_chip, out chipResSpines))
            {
                List<Sprite> sprites = new List<Sprite>();
                foreach (var spine in chipResSpines)
                {
                    Sprite chipSprite = spine.SpineObj.GetComponent<SpriteRenderer>().sprite;
                    sprites.Add(chipSprite);
                }
                return sprites.ToArray();
            }
            return null;
        }
        /// <summary>
        /// 获取Portal 输入 或 输出口 的GameObject 
        /// </summary>
        public GameObject GetPortalGameObjectRes(EPortalType type)
        {
            GameObject resgo = null; PBChip pbchip = null;
            foreach (var chip in chip_data_Editor.Keys)
            {
                // Uses the first portal chip found; grade 0 is the entrance and grade 1 the exit.
                if (chip.chip_type == EChipType.CT_Portal)
                {
                    if (type == EPortalType.In)
                    {
                        resgo = chip_data_Editor[chip][0].SpineObj;
                        pbchip = chip; break;
                    }
                    else if (type == EPortalType.Out)
                    {
                        resgo = chip_data_Editor[chip][1].SpineObj;
                        pbchip = chip; break;
                    }
                }
              
            }

            // The returned object is a clone; its sorting order comes from the editor config and
            // is -1 when that config has no entry for the chip.
            GameObject returngo = GameObject.Instantiate(resgo);
            SpriteRenderer spr = returngo.GetComponent<SpriteRenderer>();
            if (spr != null)
            {
                spr.sortingOrder = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(pbchip.chip_id);
            }

            return returngo;
        }
        /// <summary>
        /// 根据出生块类型获取chip
        /// </summary>
        public PBChip GetBrithPointChipByType(EChipType type) {
            // Only the weighted and looping birth point types are looked up; any other type
            // returns null.
            if (type == EChipType.CT_BirthPointWeight || type == EChipType.CT_BirthPointLoop)
            {
                foreach (var chips in chip_data_Editor.Keys)
                {
                    if (chips.chip_type == type)
                    {
                        return chips;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 根据ID 获取 layer
        /// </summary>
        public int GetLayerByID(uint p_id)
        {
            // Searches the full definition, walls included, and returns the chip's group_index, or
            // -1 when the id is unknown.
            foreach (var chip in SingletonBase<EditorChipResourceMgr>.GetInstance().m_chipdefinition.chips)
            {
                if (chip.chip_id == p_id)
                {
                    return (int)chip.group_index;
                }
            }
            return -1;
        }
        /// <summary>
        /// 根据ID 获取chip
        /// </summary>
        public PBChip GetChipByID(uint p_id)
        {
            // Returns the first definition chip with the id, whether or not it has spine
            // instances.
            foreach (var chip in SingletonBase<EditorChipResourceMgr>.GetInstance().m_chipdefinition.chips)
            {
                if (chip.chip_id == p_id)
                {
                    return chip;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据类型获取chip
        /// </summary>
        public PBChip GetChipByType(EChipType p_type)
        {
            // Returns the first chip of the type in definition order; later chips of the same type
            // are never returned.
            foreach (var chip in SingletonBase<EditorChipResourceMgr>.GetInstance().m_chipdefinition.chips)
            {
                if (chip.chip_type == p_type)
                {
                    return chip;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据chip_id返回对应的Icon
        /// </summary>
        public Sprite GetEditorChipMenuIcon(uint chip_id )
        {
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    // Loads the sprite at icon/<icon name> from Resources and returns a clone of
                    // it.
                    Sprite icon = Sprite.Instantiate(Resources.Load<Sprite>(string.Format("{0}/{1}", "icon", chips.icon)));
                    return icon;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据图片名称返回对应Icon
        /// </summary>
        public Sprite GetEditorChipMenuIcon(string name)
        {
            // Returns the icon for name on the first iteration without looking at the entry, so it
            // returns null only when the editor config lists no chips.
            foreach (var chip in m_chip_editordefin.chips)
            {
                Sprite icon = Sprite.Instantiate(Resources.Load<Sprite>(string.Format("{0}/{1}", "icon", name)));
                return icon;
            }
            return null;
        }

        /// <summary>
        /// 根据type类型返回对应Icon
        /// </summary>
        public Sprite GetEditorChipMenuIcon(EChipType type)
        {
            // Resolves the type to its first chip, then uses that chip's id to find the icon entry
            // in the editor config.
            PBChip chip = GetChipByType(type);
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip.chip_id == chips.chip_id)
                {
                    Sprite icon = Sprite.Instantiate(Resources.Load<Sprite>(string.Format("{0}/{1}", "icon", chips.icon)));
                    return icon;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据id 返回 其信息tip
        /// </summary>
        public  string GetEditorTipName(uint chip_id)
        {
            // Returns the tip text of the first editor config entry with this id, or null.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    return chips.tip_info;
                }
            }
            return null;
        } 
        /// <summary>
        /// 根据id 返回 编辑器submenu UI
        /// </summary>
        public  string GetEditorMenuUI(uint chip_id)
        {
            // Returns the name of the submenu UI, or null when the id has no editor entry.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    return chips.sub_ui;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据id 返回 显示层级
        /// </summary>
        public int GetOrderLayer(uint chip_id)
        {
            // show_layer is used as a SpriteRenderer sorting order, as in GetPortalGameObjectRes;
            // -1 means the id was not found.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    return chips.show_layer;
                }
            }
            return -1;
        }
        /// <summary>
        /// 根据id 判断chip是否可出生
        /// </summary>
        public bool IsBirthable(uint chip_id)
        {
            // A chip with no editor config entry counts as not birthable.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    return chips.birthable;
                }
            }
            return false;
        }
        /// <summary>
        /// 根据id 判断chip是否目标
        /// </summary>
        public bool IsTargetable(uint chip_id)
        {
            // A chip with no editor config entry counts as not targetable.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    return chips.targetable;
                }
            }
            return false;
        }
        /// <summary>
        /// 根据id 判断chip是否自动搜索目标
        /// </summary>
        public bool IsAutoTarget(uint chip_id)
        {
            // Reads the target flag of the entry; a missing entry gives false.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if (chip_id == chips.chip_id)
                {
                    return chips.target;
                }
            }
            return false;
        }
        /// <summary>
        /// 根据英雄编ID返回boss icon
        /// </summary>
        public Sprite GetEditorHeroIcon(PBHero p_hero)
        {
            // Matches on hero_id and loads icon/<hero_icon> from Resources as a clone.
            foreach (var heroData in m_hero_define.heroes)
            {
                if (heroData.hero_id == p_hero.hero_id)
                {
                    Sprite icon = Sprite.Instantiate(Resources.Load<Sprite>(string.Format("{0}/{1}", "icon", heroData.hero_icon)));
                    return icon;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据id 返回 pbChip是否有copy按钮
        /// </summary>
        public bool IsCopyable(uint chipID)
        {
            // A chip with no editor config entry has no copy button.
            foreach (var chips in m_chip_editordefin.chips)
            {
                if( chips.chip_id  == chipID)
                {
                    return chips.copyable;
                }
            }
            return false;
        }
    }

   
}
