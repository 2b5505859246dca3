/*
 * Edits the level's random and group birth patterns, which are lists of chips a cell may spawn.
 * Two lists and two selected indices are kept, and the current brush type decides which pair
 * m_selectgroup and _select_index read and write. Init subscribes to brush changes. Switching to
 * either pattern brush reloads that list from EditorLevelDataMgr and clears the selected pattern.
 * The create, delete, select, add and remove methods change the list or the selected pattern, then
 * raise the matching event. Events are raised without null checks, so listeners must be attached
 * before these methods run.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
public class EditorRandomChipManager: SingletonBase<EditorRandomChipManager>
{
    public delegate void SelectChanegeDelegate(int p_index);
    public event SelectChanegeDelegate OnSelectChanege;
    public delegate void CreatRandomChipDelegate( PBBirthPattern point,bool iscreate);
    public event CreatRandomChipDelegate OnCreatRandomChip;
    public delegate void DeleteRandomChipDelegate(int index,EChipType type);
    public event DeleteRandomChipDelegate OnDeleteRandomChip;
    public delegate void AddChipDelegate(int index, uint chip_id);
    public event AddChipDelegate OnAddChip;
    public delegate void RemovechipDelegate(int index, uint chip_id);
    public event RemovechipDelegate OnRemoveChip;


    List<PBBirthPattern> m_Random_select;
    List<PBBirthPattern> m_Group_select;
    /// <summary>
    /// Returns null for any other brush type, and a set under another brush type is ignored.
    /// </summary>
    public List<PBBirthPattern> m_selectgroup
    {
        get
        {
            if (_currentBrushType == EChipType.CT_InitRandom)
            {
                return m_Random_select;
            }
            else if (_currentBrushType == EChipType.CT_InitGroup)
            {
                return m_Group_select;
            }
            else return null;
        }
        set
        {
            if (_currentBrushType == EChipType.CT_InitRandom)
            {
                m_Random_select=value;
            }
            else if (_currentBrushType == EChipType.CT_InitGroup)
            {
                m_Group_select= value;
            }
        }
    }
   /// <summary>
   /// The selected pattern in the active list; while it is null, AddRandomChip and RemoveRandomChip
   /// return without doing anything.
   /// </summary>
   PBBirthPattern current_selectgroup;
    private int m_Random_index;
    private int m_Group_index;
    /// <summary>
    /// Reads 0 under any other brush type, and writes are dropped then.
    /// </summary>
    public int _select_index
    {
        get
        {
            if (_currentBrushType == EChipType.CT_InitRandom)
            {
                return m_Random_index;
            }
            else if (_currentBrushType == EChipType.CT_InitGroup)
            {
                return m_Group_index;
            }
            return 0;
        }
        set {
            if (_currentBrushType == EChipType.CT_InitRandom)
            {
                m_Random_index = value;
            }
            else if (_currentBrushType == EChipType.CT_InitGroup)
            {
                m_Group_index=value;
            }
        }
    }
    

    public EChipType _currentBrushType;
   
    public void Init()
    {
       
        EditorBrush.OnBrushChange += OnBrushChange;
    }
   
    

    void Update()
    {
        
    }

    private void OnBrushChange(EditorBrush oldbrush,EditorBrush newbrush)
    {
        if (newbrush == null)
        {
            return;
        }
       
        if (newbrush.BrushType == EChipType.CT_InitRandom|| newbrush.BrushType == EChipType.CT_InitGroup)
        {
           
            _currentBrushType = newbrush.BrushType;
            // The list is taken from the level data rather than copied, so later adds and removes
            // change the level. The stored index is left as it was.
            m_selectgroup = EditorLevelDataMgr.GetInstance().GetChipTypyList(_currentBrushType);
            current_selectgroup = null;
        }
    }
    public void CreatRandomChip()
    {
        PBBirthPattern birth = new PBBirthPattern();
        // The id is the count before the add, e.g. with three patterns the new one gets id 3.
        birth.pattern_id = (uint)m_selectgroup.Count;
        birth.pattern_type = _currentBrushType;
        m_selectgroup.Add(birth);
       
        OnCreatRandomChip(birth,true);
    }
   
    /// <summary>
    /// Deleting the selected pattern clears the selection. Deleting one before it shifts the index
    /// down so it still points at the same pattern, e.g. selected 3, delete 1, index becomes 2.
    /// </summary>
    public void DeleteRandomChip(int index)
    {
        PBBirthPattern removed = m_selectgroup[index];
        m_selectgroup.Remove(removed);
        if (removed == current_selectgroup)
        {
            current_selectgroup = null;
        }
        else if (index < _select_index)
        {
            _select_index--;
        }
        OnDeleteRandomChip(index,_currentBrushType);
    }
    public void SelectRandomChip(int p_index)
    {
        _select_index = p_index;
        current_selectgroup = m_selectgroup[p_index];
        OnSelectChanege(p_index);
    }
    public void  AddRandomChip(uint chip_id)
    {
        if (current_selectgroup == null)
        {
            return;
        }
        // New chips start with weight 1.
        PBChipInfo chipinto = new PBChipInfo();
        chipinto.chip_id = chip_id;
        chipinto.weight = 1;
        current_selectgroup.chips.Add(chipinto);
        OnAddChip(_select_index, chip_id);
    }
    public void RemoveRandomChip(int index,uint chip_id)
    {
        if (current_selectgroup == null)
        {
            return;
        }
        // Removes every entry with this chip id; the i-- makes the loop re-check the slot an
        // element has just shifted into. E.g. ids [5,5,7], removing 5 leaves [7].
        for (int i = 0; i < current_selectgroup.chips.Count; i++)
        {
            if (current_selectgroup.chips[i].chip_id == chip_id)
            {
                current_selectgroup.chips.Remove(current_selectgroup.chips[i]);
                i--;
            }
        }
        // index is only forwarded to listeners; the removal itself uses the selected pattern.
        OnRemoveChip(index,chip_id);

    }
    /// <summary>
    /// Same as SelectRandomChip but raises no event.
    /// </summary>
    public void SetSelectedIndex(int index)
    {
        _select_index = index;
        current_selectgroup = m_selectgroup[index];
    }
}
}
