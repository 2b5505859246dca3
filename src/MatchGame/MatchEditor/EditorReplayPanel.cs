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

        private void OnEnable()
        {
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
