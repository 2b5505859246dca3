// Stand-in for the level server the editor calls (HttpMessageClient): the form field "head" holds a PBHttpMessage whose
// body is the request; the reply is a PBHttpMessage with id = request id + 4096. It creates level ids, keeps the
// levels saved (each under the folder id the client gives) and lists them as one tree.
using System;
using System.Collections.Generic;
using System.IO;
using IxneLix.Common.Config;
using ProtoBuf;

namespace GameServer
{
    public class LevelService
    {
        public const string RootName = "M3 Level Lib";
        const int UnknownMessage = 1;

        /// <summary>The levels kept, by id: the folder id they were saved under and their summary with the level's data.</summary>
        public readonly Dictionary<string, KeyValuePair<string, PBLevelSummary>> Levels = new Dictionary<string, KeyValuePair<string, PBLevelSummary>>();
        int m_NextLevel = 1;

        public byte[] Handle(byte[] head)
        {
            var request = Serializer.Deserialize<PBHttpMessage>(new MemoryStream(head));
            var reply = new PBHttpMessage { msg_id = request.msg_id + 4096, session_id = request.session_id, user_id = request.user_id };
            var body = new MemoryStream(request.body ?? new byte[0]);
            lock (this)
            {
                switch ((EMessageId)request.msg_id)
                {
                    case EMessageId.MSG_M3LevelIdCreate_Request:
                        reply.body = LoginService.ToBytes(Create());
                        break;
                    case EMessageId.MSG_M3LevelSave_Request:
                        reply.body = LoginService.ToBytes(Save(Serializer.Deserialize<PBM3LevelSaveRequest>(body)));
                        break;
                    case EMessageId.MSG_M3LevelList_Request:
                        reply.body = LoginService.ToBytes(List(Serializer.Deserialize<PBM3LevelListRequest>(body)));
                        break;
                    default:
                        reply.ret_code = UnknownMessage;
                        break;
                }
            }
            return LoginService.ToBytes(reply);
        }

        static uint Now => (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        PBM3LevelIdCreateResponse Create()
        {
            var summary = new PBLevelSummary { level_id = (m_NextLevel++).ToString(), create_time = Now };
            Levels[summary.level_id] = new KeyValuePair<string, PBLevelSummary>(string.Empty, summary);
            return new PBM3LevelIdCreateResponse { level_info = summary };
        }

        PBM3LevelSaveResponse Save(PBM3LevelSaveRequest save)
        {
            string id = save.level_info.level_id;
            var response = new PBM3LevelSaveResponse { level_id = id };
            var summary = save.level_info;
            if (Levels.TryGetValue(id, out var old))
            {
                summary.create_time = old.Value.create_time;
                if (old.Key != save.parent_id) response.old_parent_id = old.Key;
            }
            summary.modify_time = Now;
            summary.levelSetting = LoginService.ToBytes(save.level_data);
            Levels[id] = new KeyValuePair<string, PBLevelSummary>(save.parent_id ?? string.Empty, summary);
            return response;
        }

        PBM3LevelListResponse List(PBM3LevelListRequest request)
        {
            var root = new PBLevelListDetail { alias_name = RootName };
            var folders = new SortedDictionary<string, PBLevelListDetail>(StringComparer.Ordinal);
            foreach (var level in Levels.Values)
            {
                if (level.Value.modify_time == 0) continue; // an id created but never saved
                var summary = Serializer.DeepClone(level.Value);
                if (!request.isCompleted) summary.levelSetting = null;
                var folder = root;
                if (level.Key != string.Empty && !folders.TryGetValue(level.Key, out folder))
                    folders[level.Key] = folder = new PBLevelListDetail { list_id = level.Key, alias_name = level.Key };
                folder.levels.Add(summary);
            }
            root.sub_lists.AddRange(folders.Values);
            return new PBM3LevelListResponse { list_tree = root };
        }
    }
}
