/*
 * Panel that holds references to a selection sub-panel, a progress sub-panel, item info texts and
 * item objects. All of its UIBase overrides are empty, so showing, initializing or closing it runs
 * no code of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using IxneLix.Common.Utility;
using IxneLix.Match3;

namespace IxneLix.Common.Game
{
    public class UISelectAppearance : UIBase
    {

        public GameObject panel_Select;		//形象选择界面
        public GameObject panel_Progress;	//获取进度界面

        public Slider progress;					//进度条

        public GameObject select_Info;				//道具信息
        public Text info_Name;
        public Text info_Money;
        public Text info_Have;

        public Button currentBtn;
        public List<GameObject> items = new List<GameObject>();
        public override void OnClose()
        {
        }

        public override void OnInit()
        {
        }

        public override void OnShow(params object[] param)
        {
        }

        public override void OnShowAnimFinished()
        {

        }
    }
}
