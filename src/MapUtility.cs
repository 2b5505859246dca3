/*
 * Converts map editor data into protobuf contract objects, writes them to disk and reads them
 * back. The grid is cut into square chunks, and each grid cell into up to 7 layers, filtered by
 * ExportType. Maps, road manifests and per-quest status files all go through SavePBToFile and
 * LoadPBFromFile, which write XML or protobuf binary depending on GameDefines.MAP_XML_FILE, so
 * files must be read with the same setting they were written with. The InEditor entry points find
 * the scene's MapEditor and pass its data on. Nav point indices use BinarySerialize under the
 * streaming assets path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

using IxneLix.Common.Config;
using ProtoBuf;


/// <summary>
/// Editor form of the road data, kept as two separate lists; PBRoadManifest mirrors it one-to-one
/// when saved.
/// </summary>
[System.Serializable]
public class RoadManifest{
    public List<MapRoad> districtRoads;
    public List<MapRoad> mapRoads;

    public RoadManifest()
    {
        districtRoads = new List<MapRoad>();
        mapRoads = new List<MapRoad>();
    }
}

[System.Serializable]
public class MapRoad{
    public int roadId;
    public List<int> gridIndex;

    public MapRoad(int id)
    {
        roadId = id;
        gridIndex = new List<int>();
    }
}

public class MapUtility{
    public static string SerializeDataName = "MapData";
    public static string DeserializeDataName = "MapData";

    public static string SerializeQuestName = "QuestData";
    public static string DeserializeQuestName = "QuestData";

    public static string SerializeDistrictName = "DistrictData";
    public static string DeserializeDistrictName = "DistrictData";

    /// <summary>
    /// The road name is the file name of the road manifest inside its folder, for both saving and
    /// loading.
    /// </summary>
    public static string SerializeRoadName = "RoadData";
    public static string DeserializeRoadName = "RoadData";

    public enum DeserializeType{
        Game,
        Editor
    }

    /// <summary>
    /// Navgation keeps only navigation, public trigger and blueprint layers, Map drops exactly
    /// those three, and Both keeps every layer.
    /// </summary>
    public enum ExportType{
        Navgation,
        Map,
        Both
    }

    public delegate void OnInstantiate(MapElement element);

    public static void SerializeInEditor(string mapId, ExportType type)
    {
        string path = GameDefines.DIRECTORY_SAVEDATA_MAP;
        // Needs a MapEditor in the loaded scene; with none, FindObjectOfType returns null and the
        // member access throws.
        MapEditor mapEditor = GameObject.FindObjectOfType<MapEditor>();
        SerializeMapData(mapEditor.gridContainer, path, mapId, type);
    }

    public static void SerializeQuestInEditor(string mapId)
    {
        MapEditor mapEditor = GameObject.FindObjectOfType<MapEditor>();
        SerializeMapStatusData(mapEditor.mapDataWithQuest, mapId);
    }

    public static void SerializeRoadInEditor()
    {
        string path = GameDefines.DIRECTORY_SAVEDATA_ROAD;
        MapEditor mapEditor = GameObject.FindObjectOfType<MapEditor>();
        SerializeRoadData(mapEditor.roadManifest, path);
    }

    public static void SerializeNavPointData()
    {
        BinarySerialize serialize = new BinarySerialize();
        MapEditor mapEditor = GameObject.FindObjectOfType<MapEditor>();
        serialize.SerializeToFile(Application.streamingAssetsPath + "/NavPointData/Data.nav", mapEditor.navPointIndexs);
    }

    public static List<int> DserializeNavPointData()
    {
        BinarySerialize serialize = new BinarySerialize();
        MapEditor mapEditor = GameObject.FindObjectOfType<MapEditor>();
        return serialize.DeserializeFromFile<List<int>>(Application.streamingAssetsPath + "/NavPointData/Data.nav");
    }
    
    public static void SerializeRoadData(RoadManifest manifest, string path)
    {
        // FileMode.Create makes the file but not missing folders, so the folder is created first.
        DirectoryInfo di = new DirectoryInfo(path);
        if(!di.Exists)
            di.Create();
        PBRoadManifest pbManifest = new PBRoadManifest();
        // District and map roads are copied the same way into separate lists, so each road's list
        // membership and order survive the round trip.
        foreach(var r in manifest.districtRoads){
            PBMapRoad pbR = new PBMapRoad();
            pbR.roadId = r.roadId;
            pbR.gridIndex.AddRange(r.gridIndex);
            pbManifest.districtRoads.Add(pbR);
        }
        foreach(var r in manifest.mapRoads){
            PBMapRoad pbR = new PBMapRoad();
            pbR.roadId = r.roadId;
            pbR.gridIndex.AddRange(r.gridIndex);
            pbManifest.mapRoads.Add(pbR);
        }
        SavePBToFile(pbManifest, path + "/" + SerializeRoadName);
    }

    public static RoadManifest DeserializeRoadData()
    {
        RoadManifest manifest = new RoadManifest();
        manifest.districtRoads = new List<MapRoad>();
        manifest.mapRoads = new List<MapRoad>();
        // Always reads from DIRECTORY_SAVEDATA_ROAD, the folder SerializeRoadInEditor writes to.
        PBRoadManifest pbManifest = LoadPBFromFile<PBRoadManifest>(GameDefines.DIRECTORY_SAVEDATA_ROAD + "/" + DeserializeRoadName);

        foreach(var r in pbManifest.districtRoads){
            MapRoad road = new MapRoad(r.roadId);
            // Assigns the protobuf object's list itself, so the MapRoad shares that list instance
            // rather than a copy.
            road.gridIndex = r.gridIndex;
            manifest.districtRoads.Add(road);
        }
        foreach(var r in pbManifest.mapRoads){
            MapRoad road = new MapRoad(r.roadId);
            road.gridIndex = r.gridIndex;
            manifest.mapRoads.Add(road);
        }
        return manifest;
    }

    #region SerializeMap
    /// <summary>
    /// Chunk counts round up. With col 12, row 7 and chunk size 5, that gives 3 by 2 chunks,
    /// indexed row-major as h * widthCount + w, so the chunk at h 1, w 2 gets index 5 and starts at
    /// row 5, column 10.
    /// </summary>
    public static PBMap SerializeMap(GridContainer container,  string mapId, ExportType type)
    {
        int chunkSize = 5;
        PBMap map = new PBMap();
        map.map_id = mapId;
        map.col = container.col;
        map.row = container.row;
        map.chunk_size = chunkSize;
        map.diagonal = container.diagonal;
        map.grid_size = container.side;
        map.id_counter = container.navPointIndex;

        int widthCount = container.col / chunkSize;
        int heightCount = container.row / chunkSize;
        if(container.col % chunkSize != 0)
            widthCount++;
        if(container.row % chunkSize != 0)
            heightCount++;

        for (int h= 0; h < heightCount; h++)
            for (int w = 0; w < widthCount; w++)
            {
                int row = h * chunkSize;
                int col = w * chunkSize;
                PBMapChunk chunk = SerializeMapChunk(container, row, col, chunkSize, type);
                if(chunk == null)
                    continue;
                chunk.chunk_idx = (h * widthCount + w);
                map.chunks.Add(chunk);
            }
        return map;
    }
    public static PBMapChunk SerializeMapChunk(GridContainer container, int offsetRow, int offsetCol, int chunkSize, ExportType type)
    {
        PBMapChunk chunk = new PBMapChunk();
        chunk.start_col = offsetCol;
        chunk.start_row = offsetRow;

        // The bounds checks clip edge chunks. With col 12, the chunk starting at column 10 covers
        // only columns 10 and 11, and the cell at row 5, column 10 gets id 5 * 12 + 10 = 70.
        for (int h = offsetRow; h < offsetRow + chunkSize && h < container.row; h++)
            for (int w = offsetCol; w < offsetCol + chunkSize && w < container.col; w++)
            {
                int id = h * container.col + w;
                GridElement grid = container[id];
                // Every cell in range is added, including cells whose layers were all filtered
                // out, so their availability is still written.
                PBMapGrid mapGrid = TransGridToPB(SerializeMapGrid(grid), type);
                if(mapGrid == null) continue;
                // The row-major position id replaces the elementID that SerializeMapGrid copied
                // in.
                mapGrid.grid_idx = id;
                chunk.grids.Add(mapGrid);
            }
        return chunk;
    }
    public static GridElementData SerializeMapGrid(GridElement gridElement)
    {
        GridElementData gridElementData = new GridElementData();
        gridElementData.available = gridElement.available;
        gridElementData.index = gridElement.elementID;

        // Reads layers 0 to 6 of the Real plane only; a layer with no element or an empty
        // assetsPath leaves its slot unset.
        for (int i = 0; i < 7; i++)
        {
            MapElement mapElement = gridElement[(EMapGridLayer)i , MapElementPlanes.Real];
            if(mapElement != null && !string.IsNullOrEmpty(mapElement.assetsPath))
            {
                MapElementData mapElementData = new MapElementData();
                mapElementData.id = mapElement.id;
                mapElementData.layer = mapElement.layer;
                mapElementData.assetsPath = mapElement.assetsPath;
                // The renderer's sortingOrder is stored as sortingLayer.
                mapElementData.sortingLayer = mapElement.renderer.sortingOrder;
                // Offsets are taken from the grid pivot, so loading can rebuild positions from any
                // pivot.
                mapElementData.offset_x = mapElement.transform.position.x - gridElement.pivot.x;
                mapElementData.offset_y = mapElement.transform.position.y - gridElement.pivot.y;
                mapElementData.offset_z = mapElement.transform.position.z - gridElement.pivot.z;
                mapElementData.groupIndex = mapElement.groupIndex;
                mapElementData.type = mapElement.type;
                gridElementData[i] = mapElementData;
            }
        }
        return gridElementData;
    }
    public static PBMapGrid TransGridToPB(GridElementData data, ExportType type)
    {
        PBMapGrid grid = new PBMapGrid();
        grid.available = data.available;
        grid.grid_idx = data.index;

        for (int i = 0; i < 7; i++)
        {
            // Empty slots and layers without an asset path are never exported.
            if(data[i] == null || string.IsNullOrEmpty(data[i].assetsPath)) continue;

            // The empty else statement pairs with the inner if, so the following else if belongs
            // to the outer Navgation test. A Navgation export keeps a layer only if its type is
            // one of the three listed, Map skips those three, and Both falls through for every
            // layer.
            if(type == ExportType.Navgation)
                if( data[i].type != EMapGridLayerBindType.MBT_Navgation && data[i].type != EMapGridLayerBindType.MBT_PublicTrigger
                    && data[i].type != EMapGridLayerBindType.MBT_BluePrint) 
                    continue;
                else;
            else if(type == ExportType.Map && (data[i].type == EMapGridLayerBindType.MBT_Navgation || data[i].type == EMapGridLayerBindType.MBT_PublicTrigger
                    || data[i].type == EMapGridLayerBindType.MBT_BluePrint) ) continue;
         
            PBMapGridLayer gridLayer = new PBMapGridLayer();
            gridLayer.id            = data[i].id;
            gridLayer.group_index   = data[i].groupIndex;
            gridLayer.layer         = data[i].layer;
            gridLayer.type          = data[i].type;
            gridLayer.offset_x      = data[i].offset_x;
            gridLayer.offset_y      = data[i].offset_y;
            gridLayer.offset_z      = data[i].offset_z;
            gridLayer.sorting_layer = data[i].sortingLayer;
            // Replace rewrites every occurrence of the substring anywhere in the path, not just a
            // folder segment.
            gridLayer.asset_path    = data[i].assetsPath.Replace("bunnyhouse_image2", "bunnyhouse_image4");

            // Blueprint layers also have both trigger substrings mapped to the same replacement;
            // other types keep those substrings.
            if(gridLayer.type == EMapGridLayerBindType.MBT_BluePrint){
                gridLayer.asset_path = gridLayer.asset_path.Replace("publicTrigger", "bluePrint").Replace("buildingTrigger", "bluePrint");
            }
            grid.layers.Add(gridLayer);
        }
        return grid;
    }
    #endregion

    #region DeserializeMap
    /// <summary>
    /// Inverse of TransGridToPB. The slot comes from the layer enum value, so if two layers share a
    /// layer value the later one wins, and paths stay as exported with no reverse replacement.
    /// </summary>
    public static GridElementData TransPBToGird(PBMapGrid data)
    {
        GridElementData grid = new GridElementData();
        grid.available = data.available;
        grid.index = data.grid_idx;

        foreach (var item in data.layers)
        {
            MapElementData layer = new MapElementData();
            layer.assetsPath    = item.asset_path;
            layer.type          = item.type;
            layer.layer         = item.layer;
            layer.offset_x      = item.offset_x;
            layer.offset_y      = item.offset_y;
            layer.offset_z      = item.offset_z;
            layer.sortingLayer  = item.sorting_layer;
            layer.id            = item.id;
            layer.groupIndex    = item.group_index;

            grid[(int)item.layer] = layer;
        }
        return grid;
    }
    #endregion
    public static void SerializeMapData(GridContainer layer, string path, string mapId, ExportType type)
    {
        DirectoryInfo di = new DirectoryInfo(path);
        if(!di.Exists)
            di.Create();
        PBMap map = SerializeMap(layer, mapId, type);
        // The file is named after map_id, which is the mapId passed in, e.g. path/12.map.
        string fileName = string.Format("{0}/{1}.map", path, map.map_id);
        SavePBToFile(map, fileName);
    }

    public static void SavePBToFile<T>(T pb, string path)
    {
        // This flag picks the format for writing; LoadPBFromFile checks the same flag to pick the
        // reader.
        if(GameDefines.MAP_XML_FILE)
        {
            XmlSerializer ser = new XmlSerializer(pb.GetType());
            // FileMode.Create truncates an existing file of the same name.
            using(FileStream fs = new FileStream(path, FileMode.Create))
            {
                using(StreamWriter stream = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    // An empty prefix and namespace pair stops XmlSerializer from adding the
                    // default xsi and xsd namespace declarations to the root element.
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);
                    ser.Serialize(stream, pb, ns);
                }
            }
        }
        else
        {
            using (FileStream fs = new FileStream(path, FileMode.Create)) 
            {
                Serializer.Serialize(fs, pb);
            }
        }
    }

    public static T LoadPBFromFile<T>(string path) where T : class
    {
        if(GameDefines.MAP_XML_FILE)
        {
            XmlSerializer ser = new XmlSerializer (typeof(T));
            using(FileStream fs = new FileStream(path, FileMode.Open))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so the reader processes no DTD and
                // fetches no external resource.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using(XmlReader reader = XmlReader.Create(fs, settings))
                {
                    T map = ser.Deserialize(reader) as T;
                    return map;
                }
            }
        }
        else
        {
            using(FileStream fs = new FileStream(path, FileMode.Open))
            {
                T map = Serializer.Deserialize<T>(fs);
                return map;
            }
        }
    }
        
    public static void SerializeMapStatusData(MapDataWithQuest mapData, string mapId)
    {
        // With no editor, no grid container or an empty container map id, nothing is saved and no
        // error is raised; the file paths use the mapId argument, not the container's id.
        MapEditor currentEditor = GameObject.FindObjectOfType<MapEditor>();
        if(currentEditor == null) 
            return;
        if(currentEditor.gridContainer == null) 
            return;
        if(string.IsNullOrEmpty(currentEditor.gridContainer.mapId))
            return;

        if(!Directory.Exists(GameDefines.DIRECTORY_SAVEDATA_QUEST + "/" + mapId))
            Directory.CreateDirectory(GameDefines.DIRECTORY_SAVEDATA_QUEST + "/" + mapId);

        //Serialize
        //for each Quest
        for (int i = 0; i < mapData.Count; i++)
        {
            QuestMapArea data = mapData.questAreaList[i];
            PBMapStatus status = new PBMapStatus();

            string StatusId = mapData.questIDList[i];

            status.status_id = StatusId;

            status.grid_idxes.AddRange(data.gridsIndex);

            for (int j = 0; j < data.steps.Count; j++)
            {
                QuestMapStep step = data.steps[j];
                // Works on a copy so that matched ids can be struck off without changing the
                // step's own set.
                List<int> unavailable = new List<int>(step.changeAvailableGridIdx);
                PBMapStatusStep pbStep = new PBMapStatusStep();
                pbStep.step_idx = step.stepIndex;
                foreach (var grid in step.gridDataList)
                {
                    // Map export drops navigation, trigger and blueprint layers from step
                    // snapshots.
                    PBMapGrid pbGrid = TransGridToPB(grid, ExportType.Map);
                    // A snapshot whose id is in the change set is written as unavailable and
                    // struck off. For example, with change set {4, 9} and snapshots 4 and 7, grid
                    // 4 is written unavailable with its layers, grid 7 is written as it is, and 9
                    // is written below.
                    if(unavailable.Contains(pbGrid.grid_idx))
                    {
                        pbGrid.available = false;
                        unavailable.Remove(pbGrid.grid_idx);
                    }
                    pbStep.grids.Add(pbGrid);
                }
                foreach (var id in unavailable)
                {
                    // Ids in the change set with no snapshot become bare entries with no layers,
                    // marked unavailable and flagged so that loading can tell them apart.
                    PBMapGrid pbGrid = new PBMapGrid();
                    pbGrid.grid_idx = id;
                    pbGrid.available = false;
                    pbGrid.justAvailableFlag = true;
                    pbStep.grids.Add(pbGrid);
                }
                status.steps.Add(pbStep);
            }
            // For map "12" and status "7_1" this gives QUEST/12/12.7_1.status, which
            // DeserializeMapStatusData's filter matches.
            string fileName = string.Format("{0}/{1}/{2}.{3}.status", GameDefines.DIRECTORY_SAVEDATA_QUEST, mapId, mapId, StatusId);
            SavePBToFile(status, fileName);
        }
    }

    public static PBMap DeserializeMapData(string mapId)
    {
        string fileName = GameDefines.DIRECTORY_SAVEDATA_MAP + "/" + mapId + ".map";
        PBMap data = LoadPBFromFile<PBMap>(fileName);
        return data;
    }

    public static MapDataWithQuest DeserializeMapStatusData(string mapId)
    {
        if(!Directory.Exists(GameDefines.DIRECTORY_SAVEDATA_QUEST + "/" + mapId)) 
            return null;

        MapDataWithQuest mapData = new MapDataWithQuest();
        string fileFilter = string.Format("{0}.*.status", mapId);
        // Directory.GetFiles guarantees no order, so quests may load in a different order than
        // they were saved.
        string[] mapStatuses = Directory.GetFiles(GameDefines.DIRECTORY_SAVEDATA_QUEST + "/" + mapId, fileFilter);
        for (int i = 0; i < mapStatuses.Length; ++i)
        {
            PBMapStatus data = LoadPBFromFile<PBMapStatus>(mapStatuses[i]);
            string StatusId = data.status_id;

            mapData.questIDList.Add(StatusId);
            // The tag is the text before the first underscore, so "7_1" gives "7"; each tag is
            // stored once.
            string tag = StatusId.Split ('_')[0];
            if (!mapData.questIDTag.Contains(tag))
            {
                mapData.questIDTag.Add(tag);
            }
            QuestMapArea area = new QuestMapArea(StatusId);
            mapData.questAreaList.Add(area);
            area.gridsIndex.AddRange(data.grid_idxes);
            area.questID = data.status_id;

            for (int j = 0; j < data.steps.Count; j++)
            {
                PBMapStatusStep pbStatus = data.steps[j];
                QuestMapStep step = new QuestMapStep(pbStatus.step_idx);
                step.gridIndexList.AddRange(data.grid_idxes);
                foreach (var item in pbStatus.grids)
                {
                    // This reverses the save. A bare flagged grid goes only into the change set,
                    // while any other unavailable grid goes into the change set and also keeps its
                    // snapshot.
                    if(item.layers.Count == 0 && item.justAvailableFlag)
                    {
                        step.changeAvailableGridIdx.Add(item.grid_idx);
                        continue;
                    }
                    else
                    {
                        if(!item.available)
                            step.changeAvailableGridIdx.Add(item.grid_idx);
                        step.gridDataList.Add(TransPBToGird(item));
                    }
                }
                area.steps.Add(step);
            }
        }
        return mapData;
    }

    public static void DeserializeMapGridLayer(MapElement mapElement, PBMapGridLayer layer, bool inGame)
    {
        mapElement.id = layer.id;
        mapElement.assetsPath = layer.asset_path;
        // Sorting order is applied only outside the game; in game the renderer's order is left as
        // it is.
        if(!inGame) 
            mapElement.renderer.sortingOrder = layer.sorting_layer;
        mapElement.groupIndex = layer.group_index;
        mapElement.layer = layer.layer;
        mapElement.type = layer.type;
    }

    public static PBMapGridLayer GetGridLayer(PBMapGrid grid, EMapGridLayer layer)
    {
        // Linear scan that returns the first layer with a matching value, or null if none matches.
        for (int i = 0; i < grid.layers.Count; i++)
        {
            if(grid.layers[i].layer == layer)
                return grid.layers[i];
        }
        return null;
    }

    /// <summary>
    /// Maps a sorting order to a z value, scaling positive orders 20 times as much: order 3 gives
    /// -0.06, order -3 gives 0.003 and 0 gives 0.
    /// </summary>
    static public float CalculateZWithOrder(int order)
    {
        if(order > 0)
            return -order * 0.001f * 20;
        else
            return -order * 0.001f;
    }
}
