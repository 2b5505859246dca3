using IxneLix.Common.Config;
using IxneLix.Match3;
using UnityEngine;
using Xunit;

namespace Game.Tests.Town
{
    public class MapTests
    {
        static MapElement Tile(int gridIdx, EMapGridLayer layer = EMapGridLayer.ML_FirstTile)
        {
            return MapManager.gridContainer[gridIdx][layer, MapElementPlanes.Real];
        }

        [Fact]
        public void MapStreamsAroundTheCameraAndAStatusStepChangesItsGrids()
        {
            Town.Start();
            var map = Town.LoadMap();

            // seven columns around the camera (over column 0) are in, the eighth is not
            Assert.Equal("Map/ground", Tile(6).assetsPath);
            Assert.Null(Tile(7));
            Camera.main.transform.position = Town.GridPos(7, 1) + Vector3.back * 10f;
            EngineHost.RunFrames(5);
            Assert.NotNull(Tile(7));
            Assert.Null(Tile(0));

            // area A1 takes its first step: the weeds of grids 9 and 10 give way to ground
            Assert.NotNull(Tile(9, EMapGridLayer.ML_FirstDecorate));
            map.ChangeMapStatusStep("A1", 0);
            Assert.True(EngineHost.RunUntil(() => !MapManager.ChangeFlag.keepWaiting, 300));
            Assert.Null(Tile(9, EMapGridLayer.ML_FirstDecorate));
            Assert.Equal("Map/ground", Tile(10).assetsPath);
            Assert.Equal("A1", LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetMapStatusData(9).status_id);

            // a step the area does not have changes nothing, and the change is over at once
            map.ChangeMapStatusStep("A1", 5);
            Assert.True(EngineHost.RunUntil(() => !MapManager.ChangeFlag.keepWaiting, 30));
        }

        [Fact]
        public void MapWithADecorationWhoseArtIsMissingStillLoads()
        {
            Town.Start();
            string data = Start.ProgramTests.CopyOfTheData();
            string file = System.IO.Path.Combine(data, "StreamingAssets/MapData/MapTest.map");
            System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("<grids grid_idx=\"11\" available=\"true\" />",
                "<grids grid_idx=\"11\" available=\"true\"><layers id=\"0\" layer=\"ML_FirstDecorate\" type=\"MBT_Normal\" asset_path=\"Map/lost\" /></grids>"));
            EngineHost.DataPath = data;
            Town.LoadMap();
        }
    }
}
