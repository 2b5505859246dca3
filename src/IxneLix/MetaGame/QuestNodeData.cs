/*
 * Saves and restores a quest tree's persistent node states as a protobuf PBTaskEventRecord, one
 * file per action id under the persistentDataPath task folder.
 */
namespace IxneLix.MetaGame
{
    using System.IO;
    using ProtoBuf;
    using IxneLix.Common.Config;
    using IxneLix.Common.Utility;
    using UnityEngine;
    using System.Collections;
    using Match3;

    public static class QuestNodeData
    {
        public static void Save(int actionId, BehaviorDesigner.Runtime.Tasks.IPersistentNode node)
        {
            PBTaskEventRecord record = new PBTaskEventRecord();
            node.Serialize(record);
            if (!Directory.Exists(Application.persistentDataPath + "/task"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/task");
            }

            // Example: action id 42 is written to <persistentDataPath>/task/42, and File.Create
            // replaces any earlier file.
            string path = string.Format("{0}/task/{1}",
                Application.persistentDataPath, actionId);

            using (var file = File.Create(path))
            {
                Serializer.Serialize(file, record);
            }
            
        }

        /// <summary>
        /// This is an iterator: its body runs only when the caller iterates it, for example with
        /// StartCoroutine.
        /// </summary>
        public static IEnumerator Load(int actionId, BehaviorDesigner.Runtime.Tasks.IPersistentNode node)
        {
            string path = string.Format("{0}/task/{1}",
                        Application.persistentDataPath, actionId);

            if (File.Exists(path))
            {
                using (Stream stream = File.OpenRead(path))
                {
                    PBTaskEventRecord record = Serializer.Deserialize<PBTaskEventRecord>(stream);
                    if (record == null)
                    {
                        yield break;
                    }
                    // States are consumed in order, so the tree must have the same shape it had
                    // when saved.
                    node.DeSerialize(record);
                }
            }
        }
    }
}
