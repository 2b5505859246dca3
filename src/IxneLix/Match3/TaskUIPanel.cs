/*
 * Quest panel with a task tab and a permit tab. Awake caches the mask and Panel tweens, registers
 * handlers for the quest list response and the reward notice, and wires the tab toggles. Each
 * OnEnable requests the quest list, fills 16 permit seats and pushes the HUD and camera-lock
 * events. A response stores the milestone and quest records and maps each one to its sheet through
 * TaskManager. It then redraws the milestone progress and a pooled list of quest rows, and a
 * reward notice simply requests the list again. Closing reverses the tweens, closes the blueprint
 * panel and deactivates the object after 0.4 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LuaFramework;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;

namespace IxneLix.Match3
{
public class TaskUIPanel : UIPanelBase
{
	public Toggle tog_Task;
	public Toggle tog_Permit;
	public GameObject panel_Task;
	public GameObject panel_Permit;

	DOTweenAnimation[] animations;

	CanvasGroup canvasGroup;
	// task title
	public Text m_MilestoneTitle;
	public Slider m_MilestonePercentSlider;
	public Text m_MilestonePercentText;
	public bool m_AutoFinish;
	/// <summary>
	/// Element 0 is the clone source for extra rows and is also used as the first row.
	/// </summary>
	public List<GameObject> m_QuestElements;
	public GameObject m_ComingSoon;

	/*record*/
	// milestone information
	[SerializeField]
	PBTaskSheet m_MstSheet;
	[SerializeField]
	PBTaskRecord m_MstRecord;
	// quest information
	[SerializeField]
	List<PBTaskSheet> m_QuestSheets;
	[SerializeField]
	List<PBTaskRecord> m_QuestRecords;
	
	/*permit*/
	public GameObject permitSeat;
	public Transform seatContent;
	/// <summary>
	/// A fixed number of seats is shown, however many permits exist.
	/// </summary>
	private int SeatCount = 16;
	private List<GameObject> seatPool;

	protected override void Awake()
	{
		base.Awake();

		canvasGroup = GetComponentInChildren<CanvasGroup>();
		// PlayAnimation and Close drive both entries together.
		animations = new DOTweenAnimation[2];
		animations[0] = transform.Find("mask").GetComponent<DOTweenAnimation>();
		animations[1] = transform.Find("Panel").GetComponent<DOTweenAnimation>();

		GameMessageManager.GetInstance().RegisterHandler<PBQuestListResponse>(
			EMessageId.MSG_QuestList_Response, OnListResponse);
			
		GameMessageManager.GetInstance().RegisterHandler<PBQuestRewardNotice>(
			EMessageId.MSG_QuestReward_Notice, OnRewardNotice);

		m_QuestSheets = new List<PBTaskSheet>();

		tog_Task.onValueChanged.AddListener((a) =>
		{
			panel_Task.SetActive(a);
			LuaFramework.Util.PlayEffSound("button_click");
		});
		
		tog_Permit.onValueChanged.AddListener((a) =>
		{
			panel_Permit.SetActive(a);
			LuaFramework.Util.PlayEffSound("button_click");
		});

		// Starting a conversation closes the panel through Close, which skips the HUD and camera
		// events that ClosePanel pushes.
		IxneLix.Common.Utility.MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.UI_Quest_StartConversation, OnStartBehaviorTree);
	}

	protected override void OnEnable()
	{  
		base.OnEnable();
		RequestQuestList();
		InitPermit();

		// Both tabs depend on the same check, so they are shown or hidden together.
		tog_Task.gameObject.SetActive(LogicSingleton<PlayerLogic>.GetInstance().MapLogic.HasPermitData());
		tog_Permit.gameObject.SetActive(LogicSingleton<PlayerLogic>.GetInstance().MapLogic.HasPermitData());

		LuaFramework.Util.PlayEffSound("panel_open");
		
		MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnimExStar(true);
		MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayCloseSetting(true);
		IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Task_FinishConversation, true, 0f);
		// Pushed with true after 0.1 seconds, while Start and ClosePanel push the same event with
		// false.
		IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.LockCamera,false,0.1f, true);
	}

	public void OnShowAnimDone()
	{
		// Auto-finishes every visible quest row.
		RewardFinishedTask();
	}

	private void OnStartBehaviorTree(ClientEvent eve)
	{
		MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayTopRightCloseFromTask();
		Close();
	}

	protected override void Start()
	{   
		base.Start();
		IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.LockCamera,false,0f, false);
	}

	public void PlayAnimation(bool forward = true)
	{
		if (forward)
		{
			foreach (var a in animations)
			{
				a.DOPlayForward();
			}
		}
		else
		{
			foreach (var a in animations)
			{
				a.DOPlayBackwards();
			}
		}
	}

	void Close()
	{
		foreach (var a in animations)
		{
			a.DOPlayBackwards();
		}

		MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_bluePrintPanel");
		LuaFramework.Util.PlayEffSound("panel_close");        
		// Deactivation waits 0.4 seconds so the reversed tweens can play first.
		StartCoroutine(CloseCoroutine());
	}

	public override void ClosePanel()
	{
		MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayAllCloseAnimExStar(false);
		MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIGameView>("GameView").PlayCloseSetting(false);
		IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.LockCamera,false,0.1f, false);
		Close();
	}

	IEnumerator CloseCoroutine()

	{
		yield return new WaitForSeconds(0.4f);
		gameObject.SetActive(false);
	}

	// request quest list
	public void RequestQuestList()
	{
		// The request has no body, and the reply arrives in OnListResponse.
		GameMessageManager.GetInstance().SendMessage<PBQuestListRequest>(EMessageId.MSG_QuestList_Request, null, EMessageCode.CODE_Success);
	}

	// receive quest list message
	public void OnListResponse(PBQuestListResponse response, EMessageCode code)
	{
		// Logs the whole response before the result code is checked.
		Debug.Log("Task list:   " + LitJson.JsonMapper.ToJson(response));
		if (code != EMessageCode.CODE_Success)
		{
			return;
		}
		m_MstRecord = response.milstone;
		// The sheet is null when the response has no milestone, and RefreshMilestoneInfo then
		// returns early.
		m_MstSheet = m_MstRecord != null ? TaskManager.GetInstance().GetTaskSheet(m_MstRecord.task_id) : null;

		// current quest list
		m_QuestRecords = response.active_quests;
		m_QuestSheets.Clear();
		// m_QuestSheets is rebuilt as a list parallel to m_QuestRecords, so index i of each
		// describes the same quest.
		for (int i = 0; i < m_QuestRecords.Count; i++)
		{
			m_QuestSheets.Add(TaskManager.GetInstance().GetTaskSheet(m_QuestRecords[i].task_id));
		}

		RefreshMilestoneInfo();
		ReloadQuestList();
	}

	// refresh milestone information
	private void RefreshMilestoneInfo()
	{
		if (m_MstSheet == null)
		{
			return;
		}
		m_MilestoneTitle.text = m_MstSheet.GetTaskTitle();
		if (m_MstRecord == null)
		{
			return;
		}

		// Example: for sub steps with event_num 3, 5 and 2, done_step 1 and current event_count 2,
		// i=0 gives a total of 3 and a progress of 3, i=1 gives a total of 8 and a progress of
		// 3+2=5, and i=2 gives a total of 10. The result is 5 of 10.
		int maximun = 0;
		int Progress = 0;
		for (int i = 0; i < m_MstSheet.sub_steps.Count; ++i)
		{
			maximun += m_MstSheet.sub_steps[i].event_num;

			if (i < m_MstRecord.done_step)
			{
				// Steps before done_step are complete, so progress equals the running total so
				// far.
				Progress = maximun;
			}
			else if (i == m_MstRecord.done_step)
			{
				Progress += m_MstRecord.current_step.event_count;
			}
		}

		// Integer division truncates, so 1 of 3 shows 33%; a total of zero raises
		// DivideByZeroException.
		int percent = Progress * 100 / maximun;
		m_MilestonePercentText.text = string.Format("{0}%", percent);
		m_MilestonePercentSlider.maxValue = maximun;
		m_MilestonePercentSlider.value = Progress;
	}

	// reload quest list
	private void ReloadQuestList()
	{
		if (m_QuestElements.Count < 1)
		{
			return;
		}

		// template element
		m_QuestElements[0].SetActive(false);

		if (m_QuestRecords == null)
		{
			return;
		}

		// dispaly or hide COMMING SOON tips
		if (m_QuestRecords.Count <= 0)
		{
			m_ComingSoon.SetActive(true);
		}
		else
		{
			m_ComingSoon.SetActive(false);
		}
		for (int i = 0; i < m_QuestRecords.Count; i++)
		{
			// The pool grows by cloning element 0 into the same parent, and rows are never
			// destroyed.
			if (m_QuestElements.Count <= i)
			{
				var obj = Instantiate(m_QuestElements[0], m_QuestElements[0].transform.parent);
				m_QuestElements.Add(obj);
			}
			var el = m_QuestElements[i];
			el.SetActive(true);
			TaskScrollElement comp = el.GetComponent<TaskScrollElement>();
			// Uses the sheet at the same index, which TaskManager may have returned as null.
			comp.UpdateContent(m_QuestRecords[i], m_QuestSheets[i]);
		}

		// Hides rows left over from an earlier, longer list.
		for (int i = m_QuestRecords.Count; i < m_QuestElements.Count; i++)
		{
			m_QuestElements[i].SetActive(false);
		}   
	}

	// receive quest reward notice
	public void OnRewardNotice(PBQuestRewardNotice notice, EMessageCode code)
	{
		// The notice's contents are ignored, and a fresh list request refreshes everything.
		RequestQuestList();
	}
	
	// reward all quest that has been fully completed
	private void RewardFinishedTask()
	{
		Debug.Log("RewardFinishedTask");
		foreach (var el in m_QuestElements)
		{
			// ignore inaction element
			if (!el.active)
			{
				continue;
			}
			TaskScrollElement comp = el.GetComponent<TaskScrollElement>();
			if (null == comp)
			{
				continue;
			}
			comp.TriggerAutoFinish();
		}    
	}

	private void InitPermit()
	{
		if (seatPool == null)
		{
			// Created on the first enable and reused afterwards, so seats are instantiated only
			// once.
			seatPool = new List<GameObject>();
		}
		var permitList = LogicSingleton<PlayerLogic>.GetInstance().MapLogic.GetPermitDatas();
		for (int i = 0; i < SeatCount; i++)
		{
			GameObject item;
			if (i >= seatPool.Count)
			{
				item = GameObject.Instantiate(permitSeat, seatContent);
				seatPool.Add(item);
			}
			else
			{
				item = seatPool[i];
			}
			// Seats beyond the permit count are shown without a new Init, so they keep their
			// earlier content or the prefab's defaults.
			if (i < permitList.Count)
			{
				item.GetComponent<PermitSeatElement>().Init(permitList[i]);
			}
			item.SetActive(true);
		}
	}
}
}
