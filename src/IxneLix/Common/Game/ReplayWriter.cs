/*
 * Records the player's board operations of the running level, with the logic frame each happened in, into a
 * replay that ReplayExecute can play back on the same level (the replay keeps the level's random seed).
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ReplayWriter : SingletonDestroyOnLoad<ReplayWriter>
    {
        public PBMatch3Replay Replay { get; private set; }

        public void AddRecord(int frame, EMatch3RecordType type, uint x0 = 0, uint y0 = 0, uint x1 = 0, uint y1 = 0, uint chipId = 0)
        {
            if (Replay == null)
            {
                LevelController controller = LevelController.Inst;
                Replay = new PBMatch3Replay { seed = controller.Random.Seed, level_id = controller.Level.Data.level_id };
            }
            Replay.records.Add(new PBMatch3Record { frame_count = (uint)frame, record_type = type, x0 = x0, y0 = y0, x1 = x1, y1 = y1, chip_id = chipId });
        }
    }
}
