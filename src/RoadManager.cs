/*
 * Loads a RoadManifest once from Start and indexes its district roads and map roads by roadId in
 * two dictionaries. GetRoad reads from whichever dictionary matches the requested type.
 */
using System.Collections;
using System.Collections.Generic;
using LuaFramework;
using LuaInterface;
using UnityEngine;

public class RoadManager : MonoBehaviour
{
    public enum RoadType
    {
        DistrictRoad,
        MapRoad
    }

    private RoadManifest roadManifest;
    private Dictionary<int, MapRoad> districtRoadDic = new Dictionary<int, MapRoad>();
    private Dictionary<int, MapRoad> mapRoadDic = new Dictionary<int, MapRoad>();

    private void Start()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        string filePath = "jar:file://" + Application.dataPath + "!/assets/QuestData/BunnyDistrict";
        WWW www = new WWW(filePath);
        // The coroutine waits here for WWW to finish, and until the dictionaries are filled
        // GetRoad returns null for every id.
        yield return www;
        BinarySerialize serialize = new BinarySerialize();
        roadManifest = serialize.DeserializeFromMemory<RoadManifest>(www.bytes);
        www.Dispose();
        foreach (var road in roadManifest.districtRoads)
        {
            // Dictionary.Add throws on a roadId repeated within one list, which ends the coroutine
            // and leaves the later roads unindexed.
            districtRoadDic.Add(road.roadId,road);
        }
        foreach (var road in roadManifest.mapRoads)
        {
            mapRoadDic.Add(road.roadId,road);
        }
    }

    /// <summary>
    /// Unknown ids and unlisted types return null.
    /// </summary>
    public MapRoad GetRoad(int id, RoadType type)
    {
        switch (type)
        {
            case RoadType.DistrictRoad:
                if (districtRoadDic.TryGetValue(id, out var road))
                {
                    return road;
                }
                return null;
            case RoadType.MapRoad:
                if (mapRoadDic.TryGetValue(id, out var road1))
                {
                    return road1;
                }
                return null;
        }

        return null;
    }
}
