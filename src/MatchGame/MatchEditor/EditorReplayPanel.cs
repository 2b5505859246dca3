/*
 * Shows the replay files found in ReplayWriter.Folder on the panel's buttons each time the panel
 * is enabled, and starts a replay coroutine when one is clicked.
 */
using System.IO;
using System.Linq;
using IxneLix;
using ProtoBuf;
using IxneLix.Common;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorReplayPanel : UIBase
    {
        public GameObject[] RecordBtns = null;
        public Text[] RecordNames = null;

        // the newest replays of the test plays, one a button; a click plays its level back
        private void OnEnable()
        {
            string folder = IxneLix.Common.Game.ReplayWriter.Folder;
            // Files are ordered by newest write time first. A missing folder gives an empty list,
            // which hides every button.
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.replay").OrderByDescending(File.GetLastWriteTimeUtc).ToArray() : new string[0];
            for (int i = 0; i < RecordBtns.Length; i++)
            {
                // RecordNames needs at least as many entries as RecordBtns for every visible
                // button to get a label.
                RecordBtns[i].SetActive(i < files.Length);
                if (i >= files.Length)
                {
                    continue;
                }
                string file = files[i];
                RecordNames[i].text = Path.GetFileNameWithoutExtension(file);
                Button btn = RecordBtns[i].GetComponent<Button>();
                // Old listeners are cleared first because OnEnable runs each time the panel is
                // shown; otherwise one click would start several replays.
                btn.onClick.RemoveAllListeners();
                // file is a fresh local on each iteration, so each lambda plays its own path. The
                // coroutine runs on EditorMainWindow.Inst rather than on this panel.
                btn.onClick.AddListener(() => EditorMainWindow.Inst.StartCoroutine(SingletonBase<EditorReplayMonitor>.GetInstance().BeginReplay(file)));
            }
        }

        private void OnDisable()
        {
        }

        public void OnClickClose()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIReplayPanel",
                                                            false,
                                                            false);
        }
    }
}
