/*
 * Builds a PBLevelSetting with its nested goals, seed, birth pattern groups, backgrounds and a
 * two-cell chess board, then checks that it survives a round trip through the XML config writer
 * and reader and through protobuf-net. AssertSame walks public instance fields recursively, so a
 * field lost by either format fails with a path such as
 * "pb.chess_board.cells[1].cell_layer[1].sides[0].grade".
 */
using System.Collections;
using System.IO;
using System.Reflection;
using IxneLix.Common.Config;
using ProtoBuf;
using Xunit;

namespace Game.Tests
{
    public class LevelDataTests
    {
        static PBLevelSetting MakeLevel()
        {
            var level = new PBLevelSetting { level_id = "L7", level_num = 7, level_name = "normal_007" };
            level.level_goal = new PBLevelGoal { limit_steps = 20 };
            level.level_goal.collections.Add(new PBCollection { chip_id = 1, number = 15, weight = 2 });
            level.level_goal.star_scores.AddRange(new uint[] { 1000, 2000, 3000 });
            level.seed_info = new PBSeedInfo { fixed_seed = 42 };
            level.pattern_group.Add(new PBBirthPatternGroup { birth_type = EChipType.CT_BirthPointWeight });
            level.pattern_group[0].birth_pattern.Add(new PBBirthPattern { pattern_id = 3, pattern_type = EChipType.CT_BirthPointWeight });
            level.pattern_group[0].birth_pattern[0].chips.Add(new PBChipInfo { chip_id = 1, grade = 1, weight = 50 });
            level.background.Add("bg_garden");
            level.chess_board = new PBChessBoard { width = 2, height = 1, offset_x = 1, default_gravity = ESide.Side_Left, falling_init = false };
            for (int x = 0; x < 2; x++)
            {
                // The fields depend on x (right_wall only on cell 0, init chip ids 1 and 2, block
                // grades 0 and 1, group indexes 0 and 1 of count 2), so cells swapped or merged in
                // a round trip show up.
                var cell = new PBCell { is_active = true, pos = new PBCellPos { x = x, y = 0 }, init_chip_id = 1 + (uint)x, right_wall = x == 0 };
                cell.cell_layer.Add(new PBCellLayer { chip_id = 1, block_grade = x });
                cell.cell_layer.Add(new PBCellLayer { chip_id = 12, group_info = new PBGroupInfo { group = 1, index = x, count = 2 } });
                cell.cell_layer[1].sides.Add(new PBLayerSide { grade = 2 });
                level.chess_board.cells.Add(cell);
            }
            // The cell's birth point uses a different pattern type from the group's pattern with
            // the same id 3, so the two cannot be confused.
            level.chess_board.cells[0].birth_point = new PBBirthPattern { pattern_id = 3, pattern_type = EChipType.CT_BirthPoint };
            return level;
        }

        [Fact]
        public void LevelSurvivesXmlAndProtobufRoundTrips()
        {
            var level = MakeLevel();

            string xml = XmlConfigManager.WriteToXmlString(level);
            // This checks that the enum is written to XML by its name.
            Assert.Contains("CT_BirthPointWeight", xml);
            AssertSame(level, XmlConfigManager.GetXmlByStringText<PBLevelSetting>(xml), "xml");

            var stream = new MemoryStream();
            Serializer.Serialize(stream, level);
            // The stream is rewound, or Deserialize would start reading at the end.
            stream.Position = 0;
            AssertSame(level, Serializer.Deserialize<PBLevelSetting>(stream), "pb");
        }

        // compares public fields recursively (lists item by item)
        static void AssertSame(object expected, object actual, string path)
        {
            // Two nulls pass because they are reference-equal; a null on one side only fails with
            // the field path.
            if (expected == null || actual == null)
            {
                Assert.True(expected == actual, path + ": one side is null");
                return;
            }
            var type = expected.GetType();
            if (type.IsPrimitive || type.IsEnum || expected is string)
            {
                // Primitives, enums and strings are compared by value through Equals on the boxed
                // objects.
                Assert.True(expected.Equals(actual), string.Format("{0}: {1} != {2}", path, expected, actual));
                return;
            }
            if (expected is IList list)
            {
                var other = (IList)actual;
                // Counts are checked first, so items are only compared at indexes both lists have.
                Assert.True(list.Count == other.Count, path + ": count " + list.Count + " != " + other.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    AssertSame(list[i], other[i], path + "[" + i + "]");
                }
                return;
            }
            // Only public instance fields are visited; properties are not compared.
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                AssertSame(field.GetValue(expected), field.GetValue(actual), path + "." + field.Name);
            }
        }
    }
}
