/*
 * Checks the map editor against copies of the test map in a temporary folder. The first test
 * points both save directories at that folder, copies the map and its quest files there, opens the
 * editor, marks one more grid and saves twice. It then compares the saved map with an untouched
 * copy and reads the saved area status files. The second test runs the editor's command line in a
 * new program over a copy of the data, then reads back the painted grid, its area, the navigation
 * points and the road.
 */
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
        [Fact]
        public void EditorSavesTheMapItLoadedAndItsAreas()
        {
            EngineHost.Reset();
            // Both directories are static settings read by other tests, so they are kept here and
            // put back in the finally block, even when an assertion fails.
            string mapDir = GameDefines.DIRECTORY_SAVEDATA_MAP, questDir = GameDefines.DIRECTORY_SAVEDATA_QUEST;
            // A new folder named by a GUID for each run, so files from one run never mix with
            // another's.
            string dir = Path.Combine(Path.GetTempPath(), "town-tests", Guid.NewGuid().ToString("N"));
            try
            {
                GameDefines.DIRECTORY_SAVEDATA_MAP = Path.Combine(dir, "MapData");
                GameDefines.DIRECTORY_SAVEDATA_QUEST = Path.Combine(dir, "QuestData");
                Directory.CreateDirectory(Path.Combine(GameDefines.DIRECTORY_SAVEDATA_QUEST, "MapTest"));
                // The untouched copy lies outside MapData, where the editor's save cannot
                // overwrite it; it is the baseline read back further down.
                File.Copy(Path.Combine(mapDir, "MapTest.map"), Path.Combine(dir, "MapTest.map.orig"));
                Directory.CreateDirectory(GameDefines.DIRECTORY_SAVEDATA_MAP);
                File.Copy(Path.Combine(mapDir, "MapTest.map"), Path.Combine(GameDefines.DIRECTORY_SAVEDATA_MAP, "MapTest.map"));
                // Every file of the map's quest folder is copied, so the editor opens with all of
                // its areas.
                foreach (var f in Directory.GetFiles(Path.Combine(questDir, "MapTest")))
                    File.Copy(f, Path.Combine(GameDefines.DIRECTORY_SAVEDATA_QUEST, "MapTest", Path.GetFileName(f)));
                // A map id with no quest files deserializes to null, not to an empty object.
                Assert.Null(MapUtility.DeserializeMapStatusData("NoQuestsYet"));

                var editor = TownMapEditor.Open("MapTest");
                Assert.Equal(5, editor.mapDataWithQuest.Count);
                // Removing an area the map does not have must not throw.
                editor.mapDataWithQuest.RemoveQuestArea("NoSuchArea");
                // the editor marks grid 10 of area A1's step as not walkable
                var weeds = editor.mapDataWithQuest.questAreaList[editor.mapDataWithQuest.questIDList.IndexOf("A1")];
                // Checked after the save: in A1's status file grid 10 becomes not available, while
                // grid 9 stays available.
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
                // Only the total grid count is compared, so the chunks may split the grids
                // differently.
                Assert.Equal(original.chunks.Sum(c => c.grids.Count), saved.chunks.Sum(c => c.grids.Count));
                // One string per layer, with offsets cut to three decimals by "0.###" (0.12345
                // gives "0.123") so float noise from the round trip is ignored. Sorting makes
                // chunk, grid and layer order irrelevant.
                string Layers(PBMap m) => string.Join(";", m.chunks.SelectMany(c => c.grids).SelectMany(g => g.layers.Select(l =>
                    $"{g.grid_idx}:{l.layer}:{l.type}:{l.id}:{l.asset_path}:{l.offset_x:0.###}:{l.offset_y:0.###}")).OrderBy(s => s));
                Assert.Equal(Layers(original), Layers(saved));

                var areas = MapUtility.DeserializeMapStatusData("MapTest");
                // A3 was not edited, so its data must come through both saves from the copied
                // quest files.
                var house = areas.questAreaList[areas.questIDList.IndexOf("A3")];
                Assert.Contains(17, house.steps[0].changeAvailableGridIdx);
                // Status files are named "<map>.<area>.status" inside the map's quest folder; A3's
                // first grid is blocked and carries 501000001, the house that quest 1003 builds.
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

        [Fact]
        public void ExampleSavesThePaintedGridItsAreaTheNavigationPointsAndTheRoad() => Start.ProgramTests.InNewProgram(() =>
        {
            // Works on a copy of the data, so the example's writes never reach the shared files.
            string data = Start.ProgramTests.CopyOfTheData("StreamingAssets");

            // Zero means the run succeeded; the arguments paint grid 15 with Map/road and put it
            // in area A5.
            Assert.Equal(0, TownMapEditor.Main(new[] { "--data", data, "--grid", "15", "--asset", "Map/road", "--area", "A5" }));

            // Single also proves grid 15 appears in just one chunk.
            var grid = MapUtility.DeserializeMapData("MapTest").chunks.SelectMany(c => c.grids).Single(g => g.grid_idx == 15);
            Assert.Equal("Map/road", grid.layers.Single(l => l.layer == EMapGridLayer.ML_SecondTile).asset_path);
            var area = MapUtility.DeserializeMapStatusData("MapTest").questAreaList.Single(a => a.questID == "A5");
            Assert.Equal(new[] { 15 }, area.gridsIndex);
            // Each gridDataList entry is indexed by the layer's enum value.
            Assert.Equal("Map/road", area.steps[0].gridDataList.Single()[(int)EMapGridLayer.ML_SecondTile].assetsPath);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, MapUtility.DserializeNavPointData().OrderBy(id => id));
            // The painted grid becomes a road of its own, with grid 15 as its only grid.
            Assert.Equal(new[] { 15 }, MapUtility.DeserializeRoadData().mapRoads.Single().gridIndex);
        });
    }
}
