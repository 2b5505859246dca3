using System;
using System.IO;
using System.Linq;
using IxneLix.Common.Config;
using UnityEngine;
using Xunit;

namespace Game.Tests.Town
{
    public class MapEditorTests
    {
        /// <summary>
        /// Opens the map in the editor scene as its inspector does: the grids, a MapElement for each of their layers,
        /// and the areas' steps.
        /// </summary>
        static MapEditor Open(string mapId)
        {
            var editor = new GameObject("MapEditor").AddComponent<MapEditor>();
            PBMap map = MapUtility.DeserializeMapData(mapId);
            editor.gridContainer = new GridContainer(map);
            editor.gridContainer.CreateGrid(null, map, null);
            foreach (var grid in map.chunks.SelectMany(c => c.grids))
            {
                var gridElement = editor.gridContainer[grid.grid_idx];
                gridElement.available = grid.available;
                foreach (var layer in grid.layers)
                {
                    var obj = new GameObject(Path.GetFileName(layer.asset_path));
                    var element = obj.AddComponent<MapElement>();
                    element.renderer = obj.AddComponent<SpriteRenderer>();
                    MapUtility.DeserializeMapGridLayer(element, layer, false);
                    obj.transform.position = gridElement.pivot + new Vector3(layer.offset_x, layer.offset_y, layer.offset_z);
                    gridElement[layer.layer, MapElementPlanes.Real] = element;
                }
            }
            editor.mapDataWithQuest = MapUtility.DeserializeMapStatusData(mapId);
            return editor;
        }

        [Fact]
        public void EditorSavesTheMapItLoadedAndItsAreas()
        {
            EngineHost.Reset();
            string mapDir = GameDefines.DIRECTORY_SAVEDATA_MAP, questDir = GameDefines.DIRECTORY_SAVEDATA_QUEST;
            string dir = Path.Combine(Path.GetTempPath(), "town-tests", Guid.NewGuid().ToString("N"));
            try
            {
                GameDefines.DIRECTORY_SAVEDATA_MAP = Path.Combine(dir, "MapData");
                GameDefines.DIRECTORY_SAVEDATA_QUEST = Path.Combine(dir, "QuestData");
                Directory.CreateDirectory(Path.Combine(GameDefines.DIRECTORY_SAVEDATA_QUEST, "MapTest"));
                File.Copy(Path.Combine(mapDir, "MapTest.map"), Path.Combine(dir, "MapTest.map.orig"));
                Directory.CreateDirectory(GameDefines.DIRECTORY_SAVEDATA_MAP);
                File.Copy(Path.Combine(mapDir, "MapTest.map"), Path.Combine(GameDefines.DIRECTORY_SAVEDATA_MAP, "MapTest.map"));
                foreach (var f in Directory.GetFiles(Path.Combine(questDir, "MapTest")))
                    File.Copy(f, Path.Combine(GameDefines.DIRECTORY_SAVEDATA_QUEST, "MapTest", Path.GetFileName(f)));
                Assert.Null(MapUtility.DeserializeMapStatusData("NoQuestsYet"));

                var editor = Open("MapTest");
                Assert.Equal(4, editor.mapDataWithQuest.Count);
                editor.mapDataWithQuest.RemoveQuestArea("NoSuchArea");
                // the editor marks grid 10 of area A1's step as not walkable
                var weeds = editor.mapDataWithQuest.questAreaList[editor.mapDataWithQuest.questIDList.IndexOf("A1")];
                weeds.steps[0].changeAvailableGridIdx.Add(10);
                // saved twice: the second save must not lose what the first wrote
                for (int i = 0; i < 2; i++)
                {
                    MapUtility.SerializeInEditor("MapTest", MapUtility.ExportType.Both);
                    MapUtility.SerializeQuestInEditor("MapTest");
                }

                var original = MapUtility.LoadPBFromFile<PBMap>(Path.Combine(dir, "MapTest.map.orig"));
                var saved = MapUtility.DeserializeMapData("MapTest");
                Assert.Equal(original.col, saved.col);
                Assert.Equal(original.chunks.Sum(c => c.grids.Count), saved.chunks.Sum(c => c.grids.Count));
                string Layers(PBMap m) => string.Join(";", m.chunks.SelectMany(c => c.grids).SelectMany(g => g.layers.Select(l =>
                    $"{g.grid_idx}:{l.layer}:{l.type}:{l.id}:{l.asset_path}:{l.offset_x:0.###}:{l.offset_y:0.###}")).OrderBy(s => s));
                Assert.Equal(Layers(original), Layers(saved));

                var areas = MapUtility.DeserializeMapStatusData("MapTest");
                var house = areas.questAreaList[areas.questIDList.IndexOf("A3")];
                Assert.Contains(17, house.steps[0].changeAvailableGridIdx);
                var status = MapUtility.LoadPBFromFile<PBMapStatus>(Path.Combine(GameDefines.DIRECTORY_SAVEDATA_QUEST, "MapTest", "MapTest.A3.status"));
                Assert.False(status.steps[0].grids[0].available);
                Assert.Equal(501000001, status.steps[0].grids[0].layers[0].id);
                status = MapUtility.LoadPBFromFile<PBMapStatus>(Path.Combine(GameDefines.DIRECTORY_SAVEDATA_QUEST, "MapTest", "MapTest.A1.status"));
                Assert.False(status.steps[0].grids.Single(g => g.grid_idx == 10).available);
                Assert.True(status.steps[0].grids.Single(g => g.grid_idx == 9).available);
            }
            finally
            {
                GameDefines.DIRECTORY_SAVEDATA_MAP = mapDir;
                GameDefines.DIRECTORY_SAVEDATA_QUEST = questDir;
            }
        }
    }
}
