/*
 * Keeps an editable set of quest map areas, one per quest ID, in two parallel lists: index i of
 * questIDList names the area at index i of questAreaList. A third list holds ID prefixes. Adding
 * creates an area with one starting step and refreshes the prefixes, and removing deletes the same
 * index from both lists.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class MapDataWithQuest
{
    public List<String> questIDTag;
    public List<String> questIDList;
    public List<QuestMapArea> questAreaList;

    public MapDataWithQuest()
    {
        RecreateMapArea();
    }
    public void RecreateMapArea()
    {
        questIDTag = new List<string>();
        questIDList = new List<string>();
        questAreaList = new List<QuestMapArea>();
    }

    public void AddNewQuestArea(string questID)
    {
        // Duplicate IDs are ignored, which keeps the two lists one-to-one.
        if (questIDList.Contains(questID))
            return;
        QuestMapArea area = new QuestMapArea(questID);
        area.AddQuestStep();
        // The tag is the text before the first underscore, so "A_2" gives "A", and an ID with no
        // underscore becomes its own tag.
        string tag = questID.Split('_')[0];
        if (!questIDTag.Contains(tag))
            questIDTag.Add(tag);
        questIDList.Add(questID);
        questAreaList.Add(area);

        // Removal leaves tags in place, so tags no longer matched by any ID are cleared here on
        // the next add. Matching is by prefix, so tag "A" also survives through an ID "AB_1".
        for (int i = questIDTag.Count - 1; i >= 0; i--)
        {
            string currentTag = questIDTag[i];
            string id = questIDList.Find((a) => { return a.StartsWith(currentTag); });
            if (id == null)
                questIDTag.RemoveAt(i);
        }
    }
    public bool ContainsKey(string key)
    {
        string value = questIDList.Find((a) => { return a == key; });
        // Find yields null when nothing matches, and an empty-string key is also reported absent.
        return !String.IsNullOrEmpty(value);
    }
    public void RemoveQuestArea(string questID)
    {
        int index = questIDList.IndexOf(questID);
        if (index < 0)
            return;
        questIDList.RemoveAt(index);
        questAreaList.RemoveAt(index);
    }
    public int Count
    {
        get
        {
            return questAreaList.Count;
        }
    }
}
[Serializable]
public class MapDistrictManifest
{
    public List<MapDistrict> districts = new List<MapDistrict>();
}
[Serializable]
public class MapDistrict
{
    public int districtId;
    public string districtName;
    public int roadWithDistrict;
    public int roadWithMap;
    public List<int> gridIndex = new List<int>();
    public List<DistrictInDistrict> districts = new List<DistrictInDistrict>();
    public MapDistrict(int id)
    {
        districtId = id;
    }
}
[Serializable]
public class DistrictInDistrict
{
    public int districtId;
    public string districeName;
    public List<int> gridIndex = new List<int>();
}
