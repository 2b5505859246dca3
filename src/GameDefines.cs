/*
 * Holds shared constants and static paths for save files, map, quest and road data, resource
 * folders, hold time, distances and map chunk loading.
 */
using UnityEngine;

public class GameDefines
{
    public const string SAVE_FILENAME = "SaveData.ani";
    /// <summary>
    /// This is static rather than const because Application.persistentDataPath is only known at
    /// runtime. Static initializers run in textual order, so the full path below can be built from
    /// this one.
    /// </summary>
    public static string DIRECTORY_SAVEDATA_PATH = Application.persistentDataPath + "/Save";
    public static string DIRECTORY_SAVEDATA_FULLPATH = DIRECTORY_SAVEDATA_PATH + "/" + SAVE_FILENAME;

    public const string MAP_NAME = "BunnyDistrict";
    public const string QUEST_MAP_NAME = "BunnyQuestData";
    public const string ROAD_NAME = "RoadData";
    /// <summary>
    /// These three folders are resolved under Application.streamingAssetsPath, not under the
    /// persistent folder used for saves.
    /// </summary>
    public static string DIRECTORY_SAVEDATA_MAP = Application.streamingAssetsPath + "/MapData";
    public static string DIRECTORY_SAVEDATA_QUEST = Application.streamingAssetsPath + "/QuestData";
    public static string DIRECTORY_SAVEDATA_ROAD = Application.streamingAssetsPath + "/RoadData";
    public const string DIRECTORY_PREFAB = "Assets/MetaGame/Resources/MetaGame";
    public const string DIRECTORY_SPRITE = "TestAppearance/";
    public const string DIRECTORY_APPEARANCE = "Appearance/";
    public const string DIRECTORY_EFFECT = "Effect/";

    public const float TIME_BUILDING_HOLD = 1f;

    public const float DISTANCE_CHARACTER_TALL = 2;
    public const float DISTANCE_LAYER = 20;

    public const float BT_REMOVE_DURATION = 5;
    public const float BT_REMOVE_DISTANCE = 5;

    public const int MAP_CHUNK_SIZE = 5;
    public const int MAP_LOAD_CHUNK_RADIUS = 6;

    public static bool MAP_XML_FILE = true;
    public static string DEFAULT_MAP_ID = "townhall";
}
