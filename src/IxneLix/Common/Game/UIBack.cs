/*
 * Panel whose init, show, close and show-finished hooks are all empty, so it uses only the
 * behaviour inherited from UIBase.
 */
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public class UIBack : UIBase
    {
        public override void OnInit()
        {

        }

        public override void OnShow(params object[] param)
        {
            
        }

        public override void OnClose()
        {
            
        }

        public override void OnShowAnimFinished()
        {
            
        }
    }
}
