/*
 * Editor-side quest map data, kept as one QuestMapArea per quest id. Each area holds its grid
 * indices and an ordered list of QuestMapStep. Each step holds snapshots of grid contents and a
 * set of grid ids whose availability changes. Both classes are serializable, and MapUtility
 * converts them to and from status files. AddQuestStep and RemoveQuestStep keep each step's
 * stepIndex equal to its list position plus one.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuestMapArea
{
    public List<int> gridsIndex;
    public List<QuestMapStep> steps;
    public string questID;

    public QuestMapArea (string questId)
    {
        questID = questId;
        gridsIndex = new List<int>();
        steps = new List<QuestMapStep>();
    }

    /// <summary>
    /// Zero-based over steps, while stepIndex is one-based, so this[0] is the step with stepIndex
    /// 1.
    /// </summary>
    public QuestMapStep this[int index]
    {
        get
        {
            return steps[index];
        }
    }

    public void AddGrids(int index)
    {
        if(!gridsIndex.Contains(index))
            gridsIndex.Add(index);
    }

    public void RemoveGrids(int index)
    {
        gridsIndex.Remove(index);
    }

    public void AddQuestStep()
    {
        QuestMapStep step = new QuestMapStep(steps.Count+1);
        steps.Add(step);
    }

    public void RemoveQuestStep(QuestMapStep step)
    {
        // Finds the step by its stepIndex rather than by searching, so it relies on stepIndex
        // matching position plus one; removing step 2 of 4 renumbers the former steps 3 and 4 to 2
        // and 3.
        int index = step.stepIndex -1;
        steps.RemoveAt(index);
        for (int i = index; i < steps.Count; i++)
        {
            steps[i].stepIndex --;
        }
    }

    public void ChangeQuestID()
    {
    }
}

[System.Serializable]
public class QuestMapStep
{
    public int stepIndex;
    public List<int> gridIndexList;
    public List<GridElementData> gridDataList;
    public List<int> changeAvailableGridIdx;

    public QuestMapStep(int index)
    {
        stepIndex = index;
        gridIndexList = new List<int>();
        gridDataList = new List<GridElementData>();
        changeAvailableGridIdx = new List<int>();
    }

    public void AddGridData(GridElement data)
    {
        // Id and snapshot are appended as parallel entries with no duplicate check.
        gridIndexList.Add(data.elementID);
        gridDataList.Add(MapUtility.SerializeMapGrid(data));
    }

    public void AddChangeGridAvailable(int id)
    {
        if(!changeAvailableGridIdx.Contains(id))
            changeAvailableGridIdx.Add(id);
    }

    public void RemoveChangeGridAvailable(int id)
    {
        if(changeAvailableGridIdx.Contains(id))
            changeAvailableGridIdx.Remove(id);
    }
}
