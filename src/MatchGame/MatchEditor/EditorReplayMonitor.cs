/*
 * Plays a saved replay file back in the editor as a coroutine. BeginReplay reads a protobuf
 * PBMatch3Replay from the file and loads the level folder it names under the app content Levels
 * directory. It then waits ten frames, hides the replay panel and pushes ECE_RunEditorLevel with
 * the replay data attached. It must be run through StartCoroutine, as EditorReplayPanel does; a
 * plain call only creates the iterator.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using IxneLix;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using ProtoBuf;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorReplayMonitor : SingletonBase<EditorReplayMonitor>
    {
        public IEnumerator BeginReplay(string filePath)
        {
            using (FileStream fs = new FileStream(filePath,
                                                  FileMode.Open))
            {
                PBMatch3Replay data = Serializer.Deserialize<PBMatch3Replay>(fs);

                // If deserializing yields null, the coroutine ends before any level is loaded.
                if (data == null)
                {
                    yield break;
                }
                string filename = string.Format("{0}Levels/{1}",
                                                ResourcesPath.AppContentPath,
                                                data.level_folder);
                SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(filename);
                // Ten frames pass between loading and running the level. The file stays open
                // across them because the using block spans the yields.
                for (int i = 0; i < 10; i++)
                {
                    yield return null;
                }

                SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIReplayPanel",
                                                                false,
                                                                false);
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(EClientEvent.ECE_RunEditorLevel,
                                                                           true,
                                                                           0f,
                                                                           data);
            }
        }

        public void StopPlay()
        {

        }
    }
}
