/*
 * Keeps a running count for each chip id listed in the editor chip config and reports it to the
 * UI. Init registers one client-event handler per distinct id, using the id itself as the event
 * id; each event carries the id and an add/remove flag. For chips marked as targets, every change
 * pushes an E_Editor_UpdateTarget event holding a display id and a count, and ShowAllCount
 * rebuilds the CountInfor text and pushes that event for all targets. Birth-point cells reported
 * by the level data manager are tracked so that ContainsCollect can search their spawn patterns.
 * Init must run first, because it is what fills m_chips.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using DisplayResolution;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using static NetManagertoLua;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityObject = UnityEngine.Object;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// 统计关卡需求数量，可以热更优化数量统计显示
    /// </summary>
    public class EventCount : SingletonBase<EventCount>
    {
        /// <summary>
        /// Assigned only in Init; Clear, Reset, ShowAllCount and HandleChipsCount all walk it, so
        /// they need Init to have run.
        /// </summary>
        List<PBEditorChip> m_chips;//编辑器需要统计的芯片组
        
        /// <summary>
        /// Holds a key only for ids present in the config, and HandleChipsCount keeps every value
        /// at zero or above.
        /// </summary>
        Dictionary<uint, int> m_chips_count = new Dictionary<uint, int>();//芯片数量
        /// <summary>
        /// Each cell appears at most once, because BrithPointChange ignores cells already in the
        /// list.
        /// </summary>
        List<Cell> m_placedCell = new List<Cell>();//已放置的关卡出生点
        private string m_str;
        /// <summary>
        /// 统计需求信息，由lua读取这个信息显示
        /// </summary>
        public string CountInfor
        {
            get
            {
                return m_str;
            }
            set
            {
                m_str = value;
            }
        }
        /// <summary>
        /// Configs that repeat a chip_id get one counter and one handler for it, so one event is
        /// never counted twice.
        /// </summary>
        public void Init()
        {           
            PBEditorConfig p_editorconfig = EditorChipResourceMgr.GetInstance().m_chip_editordefin;
            m_chips = p_editorconfig.chips;
            for (int i = 0; i < m_chips.Count; i++)
            {
                if (!m_chips_count.ContainsKey(m_chips[i].chip_id))
                {
                    m_chips_count.Add(m_chips[i].chip_id, 0);
                    // The event id is the chip id cast to int, so placing or removing a chip is
                    // reported on a channel named by its own id.
                    ClientEventManager.instance.RegisterEvent((int)m_chips[i].chip_id, HandleChipsCount);
                }
            }
            //处理关卡出生点相关
            EditorLevelDataMgr.GetInstance().OnBrithPointPlace += BrithPointChange;
            EditorLevelDataMgr.GetInstance().BrithPointRemove += BrithPointRemove ;
        }
        /// <summary>
        /// Removes every counter and unregisters the handler for each configured id, including
        /// repeated ids, which Init registered only once.
        /// </summary>
        public void Clear()
        {
            m_chips_count.Clear();
            for (int i = 0; i < m_chips.Count; i++)
            {
                ClientEventManager.instance.UnRegisterEvent((int)m_chips[i].chip_id, HandleChipsCount, true);
            }        
        }
        /// <summary>
        /// 用于lua重载时的热更处理，将统计数量重置为0
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < m_chips.Count; i++)
            {
                m_chips_count[m_chips[i].chip_id] = 0;
            }
        }
        /// <summary>
        /// 监听处理统计数量
        /// </summary>
        /// <param name="p_event"></param>
        private void HandleChipsCount(ClientEvent p_event)
        {
            // Parameter 0 is the chip id and parameter 1 says whether a chip was added (true) or
            // removed (false).
            uint chip_id = p_event.GetParameter<uint>(0);
            bool operat = p_event.GetParameter<bool>(1);//true表示+，否则-
            // Events for ids missing from the config are ignored entirely.
            if (m_chips_count.ContainsKey(chip_id))
            {
                if(operat) m_chips_count[chip_id] ++;
                else
                {
                    // A removal at zero leaves the count at 0, so removing more chips than were
                    // placed cannot push it negative.
                    if(m_chips_count[chip_id] <= 0) m_chips_count[chip_id] = 0;
                    else m_chips_count[chip_id] --;
                }

                // UpdateCount runs once for each target entry with this id, so a config that
                // repeats a target id pushes the UI event more than once.
                foreach (PBEditorChip chip in m_chips)
                {
                    if (chip.chip_id == chip_id && chip.target)//放置需求芯片
                    {
                        UpdateCount(chip_id);
                    }
                }
            }
        }
        /// <summary>
        /// 获取芯片的数量，靠Get获得
        /// </summary>
        /// <param name="p_chip_id"></param>
        /// <returns></returns>
        public int GetCountByChipID(uint p_chip_id)
        {
            int count; 
            if (m_chips_count.TryGetValue(p_chip_id, out count))
            {
                return count;
            }

            return 0;
        }
        /// <summary>
        /// Adds up the counts of every tracked chip whose collect id matches; if chips 10 and 11
        /// both fold into 50 with counts 2 and 3, the result is 5, plus the count of chip 50 itself
        /// when it has no fold id.
        /// </summary>
        public int GetCollectCount(uint p_chip_id)
        {
            int count = 0;
            var chips = m_chips_count;
            foreach (var keyValuePair in chips)
            {
                PBChip chip_data = EditorChipResourceMgr.GetInstance().GetChipByID(keyValuePair.Key);
                if (chip_data.chip_id == 45)
                {
                    UnityEngine.Debug.Log("ctmor");
                }
                uint collect_id = GetCollectChipId(chip_data);
                if (p_chip_id == collect_id)
                {
                    count += keyValuePair.Value;
                }
            }
            return count;
        }

        /// <summary>
        /// A collapsed_chip_id above zero wins; otherwise the chip stands for itself.
        /// </summary>
        private uint GetCollectChipId(PBChip chip)
        {
            if (chip.collapsed_chip_id > 0)//统一将需求芯芯折叠芯片id返回
            {
                return chip.collapsed_chip_id;
            }
            return chip.chip_id;
        }
        /// <summary>
        /// 统计完成后，显示所有需求数量信息
        /// </summary>
        public void ShowAllCount()
        {
            CountInfor = string.Empty;
            for (int i = 0; i < m_chips.Count; i++)
            {
                int count = GetCountByChipID(m_chips[i].chip_id);
                if (count > 0)
                {
                    string _info = string.Format("ChipID:{0}  Count:{1}", m_chips[i].tip_info, count);
                    //总的需求信息字符串
                    CountInfor += _info;
                    CountInfor += "   ";
                }

                if (m_chips[i].target)//是放置的需求芯片才放入消息队列中
                {
                    object[] _parms = new object[2];
                    var chip_data = EditorChipResourceMgr.GetInstance().GetChipByID(m_chips[i].chip_id);
                    if (chip_data.chip_type == EChipType.CT_Case2x2)
                    {//目标需求为夹子2*2的时候
                        _parms[0] = chip_data.collapsed_chip_id;//将linkid给ui
                        _parms[1] = EditorLevelDataMgr.GetInstance().m_case2x2_number;//将数量给ui
                    }
                    else if (chip_data.chip_type == EChipType.CT_Case2x1 || chip_data.chip_type == EChipType.CT_Case1x2)
                    {
                        PBChip chip_2x1 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case2x1);
                        PBChip chip_1x2 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case1x2);
                        int Case2X1Count = GetCountByChipID(chip_2x1.chip_id) + GetCountByChipID(chip_1x2.chip_id);
                        _parms[0] = chip_data.collapsed_chip_id;
                        _parms[1] = Case2X1Count;
                    }
                    else if (chip_data.chip_type == EChipType.CT_Gnomes)
                    {
                        _parms[0] = chip_data.chip_id;
                        if (count <= 0)
                        {
                            _parms[1] = 0;
                        }
                        else
                        {
                            _parms[1] = EditorLevelDataMgr.GetInstance().GetGnomesGroupCount();
                        }
                    }
                    else if (chip_data.chip_type == EChipType.CT_Mailbox)
                    {
                        _parms[0] = chip_data.collapsed_chip_id;
                        _parms[1] = count;
                    }
                    else
                    {
                        _parms[0] = m_chips[i].chip_id;//将linkid给ui刷新需求数量芯片信息
                        _parms[1] = count;//将数量给ui
                    }
                    //放入队列中,刷新ui目标物
                    ClientEventManager.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget, true, 0, _parms);
                    
                }

            }
        }
        /// <summary>
        /// 实际的统计数量值，发送消息UI放置时调用，实时显示当前芯片框数量
        /// </summary>
        /// <param name="chip_id"></param>
        public void UpdateCount(uint chip_id)
        {
            int count = GetCountByChipID(chip_id);
            object[] _parms = new object[2];
            var chip_data = EditorChipResourceMgr.GetInstance().GetChipByID(chip_id);
            if (chip_data.chip_type == EChipType.CT_Case2x2)
            {//目标需求为夹子2*2的时候
                _parms[0] = chip_data.collapsed_chip_id;//将linkid给ui
                _parms[1] = EditorLevelDataMgr.GetInstance().m_case2x2_number;//将数量给ui
            }
            else if (chip_data.chip_type == EChipType.CT_Case2x1 || chip_data.chip_type == EChipType.CT_Case1x2)
            {
                PBChip chip_2x1 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case2x1);
                PBChip chip_1x2 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case1x2);
                int Case2X1Count = GetCountByChipID(chip_2x1.chip_id) + GetCountByChipID(chip_1x2.chip_id);
                _parms[0] = chip_data.collapsed_chip_id;
                _parms[1] = Case2X1Count;
            }
            else if (chip_data.chip_type == EChipType.CT_Gnomes)
            {
                _parms[0] = chip_data.chip_id;
                if (count <= 0)
                {
                    _parms[1] = 0;
                }
                else
                {
                    _parms[1] = EditorLevelDataMgr.GetInstance().GetGnomesGroupCount();
                }
            }
            else if(chip_data.chip_type == EChipType.CT_Mailbox)
            {
                _parms[0] = chip_data.collapsed_chip_id;//将linkid给ui刷新需求数量芯片信息
                _parms[1] = count;//将数量给ui
            }
            else
            {
                _parms[0] = chip_id;//将linkid给ui刷新需求数量芯片信息
                _parms[1] = count;//将数量给ui
            }
            //放入队列中,刷新ui目标物
            ClientEventManager.GetInstance().PushEvent(GameEventID.E_Editor_UpdateTarget, true, 0, _parms);
        }
        /// <summary>
        /// 放置多个随机关卡出生点
        /// </summary>
        /// <param name="pcell"></param>
        private void BrithPointChange(Cell pcell)
        {
            if(m_placedCell == null)
            {
                m_placedCell = new List<Cell>();
            }
            if(m_placedCell.Contains(pcell))//重复覆盖的格子会替换原先包含的关卡种子，覆盖的格子不会重新刷新种子，所有不算重复
            {
                return;
            }
            m_placedCell.Add(pcell); 
        }
        /// <summary>
        /// Refreshes the displayed totals only when the cell was actually tracked; removing an
        /// unknown cell does nothing.
        /// </summary>
        private void BrithPointRemove(Cell pcell)
        {
            if (m_placedCell.Contains(pcell))
            {
                m_placedCell.Remove(pcell);
                //移除后需要重新显示芯片统计信息,随机生成的芯片会从进度条中减去枚举数量后在加上之前可能随机少了的部分
                ShowAllCount();
            }
        }
        /// <summary>
        /// 检测是否包含需求芯片，会影响是否显示保存按钮loss写法
        /// </summary>
        /// <param name="chip_id"></param>
        public bool ContainsCollect(uint chip_id)
        {
            foreach(Cell cell in m_placedCell)
            {
                if (cell.birth_point == null)
                    continue;
                // In the loop and weight branches this empty list is replaced by the level's own
                // list; only the last branch adds to it.
                List<PBBirthPattern> bps = new List<PBBirthPattern>();
                bps.Clear();
                //根据当前的bp出生点创建关卡种子
                if (cell.birth_point.pattern_type == EChipType.CT_BirthPointLoop)
                {
                    bps = EditorLevelDataMgr.GetInstance().CurrentLevel.level_order_bp;
                }
                else if (cell.birth_point.pattern_type == EChipType.CT_BirthPointWeight)
                {
                    bps = EditorLevelDataMgr.GetInstance().CurrentLevel.level_weight_bp;
                }
                else
                {
                    bps.Add(EditorLevelDataMgr.GetInstance().CurrentLevel.level_bp);
                }



                foreach (PBBirthPattern bp in bps)
                {
                    foreach (PBChipInfo seedchip in bp.chips)
                    {
                        if (seedchip.chip_id == chip_id)
                        {
                            return true;
                        }
                    }
                }

                // The pattern groups belong to the level rather than to the cell, so they are
                // searched again for each placed cell with a birth point, and not at all when
                // there is none.
                var bpg_list = EditorLevelDataMgr.GetInstance().CurrentLevel.pattern_group;
                foreach (var bpg in bpg_list)
                {
                    foreach (var bp in bpg.birth_pattern)
                    {
                        foreach (var chipInfo in bp.chips)
                        {
                            if (chipInfo.chip_id == chip_id)
                            {
                                return true;
                            }
                        }
                    }
                }

            }
            return false;
        }
    }
}
