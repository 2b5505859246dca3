/*
 * Records the player's board operations of the running level, with the logic frame each happened in, into a
 * replay that ReplayExecute can play back on the same level (the replay keeps the level's random seed). A level
 * played from the editor leaves its replay, with the level's file, in the editor's replay folder when it ends.
 */
using System;
using System.IO;
using IxneLix.Common.Config;
using ProtoBuf;

namespace IxneLix.Common.Game
{
    public class ReplayWriter : SingletonDestroyOnLoad<ReplayWriter>
    {
        /// <summary>The replay files of the editor's test plays (EditorReplayPanel lists them).</summary>
        public static string Folder
        {
            get { return ResourcesPath.AppContentPath + "Replays/"; }
        }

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

        public override void OnDestroy()
        {
            var profile = SingletonBase<GlobalProfileData>.GetInstance();
            if (Replay == null || profile.GameState != GlobalProfileData.PlayState.E_Editor || profile.ReplayData != null || profile.LevelData == null)
            {
                return;
            }
            Replay.level_folder = profile.LevelData.FullPath.Substring((ResourcesPath.AppContentPath + "Levels/").Length);
            Replay.level_name = profile.LevelData.level_name;
            Directory.CreateDirectory(Folder);
            using (FileStream file = File.Create(string.Format("{0}{1}_{2:yyyyMMdd_HHmmss}.replay", Folder, Replay.level_name, DateTime.Now)))
            {
                Serializer.Serialize(file, Replay);
            }
        }
    }
}
