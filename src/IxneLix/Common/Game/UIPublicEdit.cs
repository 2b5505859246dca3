/*
 * Edit panel for the public areas that map logic reports as not ready. OnInit gathers every child
 * tween and builds one PublicAreaElement per area. It selects the first element, which moves the
 * camera to its focus, and registers a camera move callback. While the camera moves,
 * JudgeCurrentArea hands the highlight to another active area whose focus lies near the camera.
 * Edit-star events toggle enterSelect, which ClosePanel uses to leave Lua edit mode before
 * reversing the tweens and closing after 0.2 seconds. OnClose clears the InPublicEdit flag and the
 * trigger state and unregisters the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LuaFramework;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;

namespace IxneLix.Common.Game
{
public class UIPublicEdit : UIBase {

	public Button btn_close;
  public Transform trans_close;
	public Transform trans_dye;
	public Transform trans_select;
	public GameObject itemPrefab;
	public Transform itemContent;
	public Button btn_Left;
	public Button btn_right;
	public Text text_Dye;
	/// <summary>
	/// Keyed by each element's focus transform, so two elements sharing one focus would make Add
	/// throw.
	/// </summary>
	Dictionary<Transform, PublicAreaElement> areaDic = new Dictionary<Transform, PublicAreaElement>();
	List<PublicAreaElement> areaList = new List<PublicAreaElement>();
	public DOTweenAnimation[] animations;
	/// <summary>
	/// Stays null when there are no unready areas, and JudgeCurrentArea then does nothing.
	/// </summary>
	PublicAreaElement currentArea;

	public bool enterSelect;
	/// <summary>
	/// Compared through Vector2.Distance, so the focus position's z is dropped.
	/// </summary>
	float judgeDistance = 5f;

  public void Start()
  {
    btn_close.onClick.AddListener(ClosePanel);
	// The show event sets enterSelect, and either hide event clears it and refreshes the dye
	// count.
	MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.ShowDecorateFurnitureEditStars, StartSelect);
	MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.HidenDecorateFurnitureEditStars, EndSelect);
	MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.HidenDecorateFurnitureEdit, EndSelect);
  }

	public void InitElement()
	{
		var list = LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetUnreadyPublicAreas();
		foreach (var item in list)
		{
			// There is no guard against repeats, so each call adds a fresh set of elements; OnInit
			// is the only caller here.
			var comp = Instantiate(itemPrefab, itemContent).GetComponent<PublicAreaElement>();
			comp.Init(item, SelectArea);
			areaDic.Add(comp.focus, comp);
			areaList.Add(comp);
		}
		if (areaList.Count > 0)
		{
			SelectArea(areaList[0]);
		}
		// 监听移动事件，如果指向另一个区域则获取
		CameraController.RegisterMoveCallback(JudgeCurrentArea);
		UpdateDye();
	}

	public void UpdateDye()
	{
		text_Dye.text = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(IxneLix.Common.Config.ECurrencyXType.Currency_Dye).ToString();
	}

	public void StartSelect(ClientEvent evt)
	{
		enterSelect = true;
	}

	public void EndSelect(ClientEvent evt)
	{
		enterSelect = false;
		UpdateDye();
	}

	public void SelectArea(PublicAreaElement element)
	{
		if (currentArea != null)
		{
			currentArea.SelectPublicArea(false);
		}
		currentArea = element;
		currentArea.SelectPublicArea(true);
		CameraController.instance.MoveToPos(currentArea.focus.position, true);
	}

	// 判断镜头指向的位置是否接近其中一个区域
	public void JudgeCurrentArea()
	{
		if (currentArea == null)
		{
			return;
		}
		foreach (var item in areaDic)
		{
			// The highlighted area and hidden elements are skipped, so only another visible area
			// can take over.
			if (item.Value == currentArea || item.Value.gameObject.activeSelf == false)
			{
				continue;
			}
			// The first match in dictionary order wins. For example, with the camera at (0,0) and
			// foci at (3,0) and (4,0), both lie within 5, and whichever was enumerated first is
			// chosen.
			if (Vector2.Distance(CameraController.instance.Position, item.Key.position) < judgeDistance)
			{
				currentArea.SelectPublicArea(false);
				currentArea = item.Value;
				currentArea.SelectPublicArea(true);
				break;
			}
		}
	}

  public void CloseElements()
  {
    // Indices follow the order GetComponentsInChildren returned in OnInit, so at least five tweens
    // must exist.
    animations[3].DOPlayBackwards();
    animations[4].DOPlayBackwards();
  }

  public void OpenElements()
  {
    animations[3].DOPlayForward();
    animations[4].DOPlayForward();
  }

  public void PlayAnimationForward()
  {
   UpdateDye();
    foreach (var anim in animations)
    {
      anim.DOPlayForward();
    }
  }

  public void PlayAnimationBackward()
  {
    foreach (var anim in animations)
    {
      anim.DOPlayBackwards();
    }
  }

  public override void OnInit()
  {
    // Overwrites any array assigned in the inspector, and must run before any Play call uses it.
    animations = GetComponentsInChildren<DOTweenAnimation>();
    InitElement();
  }

  public override void OnShow(params object[] param)
  {
    LuaFramework.Util.PlayEffSound("panel_open");

    MapManager.instance.ChangePublicTriggerState(true);
    PlayAnimationForward();
    MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(true);
    MapManager.InPublicEdit = true;
  }
  

  public override void OnShowAnimFinished()
  {
  }

  public void ClosePanel()
  {
    LuaFramework.Util.PlayEffSound("button_click");
    // Only while star selection is active does the Lua side get asked to end edit mode.
    if(enterSelect)
    {
      SingletonBase<CsToLuaManager>.GetInstance().CloseEditMode();
    }
    PlayAnimationBackward();
    // The 0.2 second wait in Close gives the reversed tweens time to run before the UI manager
    // closes the panel.
    StartCoroutine(Close());
  }
  public IEnumerator Close()
  {
    LuaFramework.Util.PlayEffSound("panel_close");
    yield return new WaitForSeconds(.2f);
    IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.GetInstance().CloseUI("p_publicEditPanel");
  }

  public override void OnClose()
  {
    MapManager.InPublicEdit = false;
    CameraController.UnregisterMoveCallback(JudgeCurrentArea);
    MapManager.instance.ChangePublicTriggerState(false);
    MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnim(false);
  }
}
}
