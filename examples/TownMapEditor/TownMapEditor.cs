// Example: plays the engine editor's inspector, which is not in this repository, for the town-map editor (src/MapEditor.cs):
// opens a map in a MapEditor, paints a layer of one grid, adds a quest area over that grid, lays a road on it, and saves the
// map, the areas, the navigation points and the roads through MapUtility into StreamingAssets of the Assets folder given.
//   mono TownMapEditor.exe [--data <Assets folder>] [--map MapTest] [--grid 15] [--layer ML_SecondTile] [--asset Map/road] [--area A5]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxneLix.Common.Config;
using UnityEngine;

public static class TownMapEditor
{
    /// <summary>A layer's element as the editor shows it: an object named after its asset, with a blank sprite.</summary>
    static MapElement NewElement(string assetPath)
    {
        var obj = new GameObject(Path.GetFileName(assetPath));
        var element = obj.AddComponent<MapElement>();
        element.renderer = obj.AddComponent<SpriteRenderer>();
        return element;
    }

    /// <summary>Opens the map in the editor scene: its grids, an element for each of their layers, the areas' steps, the
    /// navigation points' ids and the roads saved before.</summary>
    public static MapEditor Open(string mapId)
    {
        var editor = new GameObject("MapEditor").AddComponent<MapEditor>();
        PBMap map = MapUtility.DeserializeMapData(mapId);
        editor.gridContainer = new GridContainer(map);
        editor.gridContainer.CreateGrid(null, map, null);
        editor.navPointIndexs = new List<int>();
        foreach (var grid in map.chunks.SelectMany(c => c.grids))
        {
            var gridElement = editor.gridContainer[grid.grid_idx];
            gridElement.available = grid.available;
            foreach (var layer in grid.layers)
            {
                var element = NewElement(layer.asset_path);
                MapUtility.DeserializeMapGridLayer(element, layer, false);
                element.transform.position = gridElement.pivot + new Vector3(layer.offset_x, layer.offset_y, layer.offset_z);
                gridElement[layer.layer, MapElementPlanes.Real] = element;
                if (layer.type == EMapGridLayerBindType.MBT_Navgation)
                    editor.navPointIndexs.Add(layer.id);
            }
        }
        editor.mapDataWithQuest = MapUtility.DeserializeMapStatusData(mapId) ?? new MapDataWithQuest();
        bool roads = File.Exists(GameDefines.DIRECTORY_SAVEDATA_ROAD + "/" + MapUtility.DeserializeRoadName);
        editor.roadManifest = roads ? MapUtility.DeserializeRoadData() : new RoadManifest();
        return editor;
    }

    /// <summary>Paints the layer of the grid with the asset (what was on that layer goes).</summary>
    public static MapElement Paint(MapEditor editor, int gridIdx, EMapGridLayer layer, string assetPath)
    {
        var grid = editor.gridContainer[gridIdx];
        var old = grid[layer, MapElementPlanes.Real];
        if (old != null)
            UnityEngine.Object.DestroyImmediate(old.gameObject);
        var element = NewElement(assetPath);
        element.layer = layer;
        element.assetsPath = assetPath;
        element.transform.position = grid.pivot;
        grid[layer, MapElementPlanes.Real] = element;
        return element;
    }

    /// <summary>Adds a quest area over the grid, whose first step holds what the grid shows now.</summary>
    public static QuestMapArea AddQuestArea(MapEditor editor, string areaId, int gridIdx)
    {
        editor.mode = MapEditor.EditorMode.Quest;
        editor.mapDataWithQuest.AddNewQuestArea(areaId);
        editor.currentQuestArea = editor.mapDataWithQuest.questAreaList[editor.mapDataWithQuest.questIDList.IndexOf(areaId)];
        editor.currentQuestArea.AddGrids(gridIdx);
        editor.currentQuestStep = editor.currentQuestArea[0];
        editor.currentQuestStep.AddGridData(editor.gridContainer[gridIdx]);
        return editor.currentQuestArea;
    }

    /// <summary>Lays a new road of the map over the grid.</summary>
    public static MapRoad AddRoad(MapEditor editor, int gridIdx)
    {
        editor.mode = MapEditor.EditorMode.Road;
        editor.currentMapRoad = new MapRoad(editor.roadManifest.mapRoads.Count + 1);
        editor.currentMapRoad.gridIndex.Add(gridIdx);
        editor.roadManifest.mapRoads.Add(editor.currentMapRoad);
        return editor.currentMapRoad;
    }

    /// <summary>The inspector's save buttons: the map (grids and navigation layers), the areas, the navigation points, the roads.</summary>
    public static void Save(MapEditor editor)
    {
        string mapId = editor.gridContainer.mapId;
        MapUtility.SerializeInEditor(mapId, MapUtility.ExportType.Both);
        MapUtility.SerializeQuestInEditor(mapId);
        Directory.CreateDirectory(Application.streamingAssetsPath + "/NavPointData");
        MapUtility.SerializeNavPointData();
        MapUtility.SerializeRoadInEditor();
    }

    public static int Main(string[] args)
    {
        var options = new Dictionary<string, string> { { "--map", "MapTest" }, { "--grid", "15" }, { "--layer", "ML_SecondTile" }, { "--asset", "Map/road" }, { "--area", "A5" } };
        for (int i = 0; i + 1 < args.Length; i += 2)
            options[args[i]] = args[i + 1];
        if (options.ContainsKey("--data"))
            EngineHost.DataPath = Path.GetFullPath(options["--data"]);
        int grid = int.Parse(options["--grid"]);

        MapEditor editor = Open(options["--map"]);
        Paint(editor, grid, (EMapGridLayer)Enum.Parse(typeof(EMapGridLayer), options["--layer"]), options["--asset"]);
        AddQuestArea(editor, options["--area"], grid);
        AddRoad(editor, grid);
        Save(editor);
        Debug.Log(string.Format("Map {0} saved in {1}: grid {2} painted with {3}, area {4}, {5} navigation points, {6} roads",
            editor.gridContainer.mapId, Application.streamingAssetsPath, grid, options["--asset"], options["--area"],
            editor.navPointIndexs.Count, editor.roadManifest.mapRoads.Count));
        return 0;
    }
}
