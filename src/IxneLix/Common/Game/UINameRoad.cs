/*
 * Panel for naming a road. GetCurrentId must run before confirming, since it stores the road id
 * and fills the input with the config's default name. Confirming checks the typed name with map
 * logic. Only an accepted name records the road and pushes the road-complete event. The panel
 * closes in every case, even on empty or rejected input. Showing slides the background to local y
 * -265 and closing slides it to -800, each over one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
using IxneLix.Match3;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

public class UINameRoad : UIBase
{
	public Transform bg;
	public InputField input;
	public Button confirm;

	public int currentId;

	public void ConfirmRoadName ()
	{
		string name = input.text;
		if (!string.IsNullOrEmpty(name))
		{
			bool available = LogicSingleton<PlayerLogic>.GetInstance().MapLogic.JudgeAvailableName(name);
			if (available)
			{	
				// currentId is whatever the last GetCurrentId call set, or 0 if it was never
				// called.
				LogicSingleton<PlayerLogic>.GetInstance().MapLogic.AddNewRoadData(currentId, name);
				Utility.MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Road_Complete, false, 0f, null);
			}
		}
		MonoBehaviourSingle<UIManager>.instance.CloseUI("p_nameRoadPanel");
	}

	public void GetCurrentId (PBRoadConfig config)
	{
		currentId = config.roadId;
		input.text = config.defaultName;
	}

  public override void OnInit()
  {
    confirm.onClick.AddListener(ConfirmRoadName);
  }

  public override void OnShow(params object[] param)
  {
    bg.DOLocalMoveY(-265, 1f);
  }


  public override void OnShowAnimFinished()
  {
  }


  public override void OnClose()
  {
    bg.DOLocalMoveY(-800, 1f);
  }

}
}
