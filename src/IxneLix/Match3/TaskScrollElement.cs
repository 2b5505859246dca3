/*
 * Task UI pieces. TaskScrollElement shows one task: it caches the record and sheet, fills in the
 * title and icon, shows the next step's event_num, builds one toggle per step and picks which
 * button to show from the current step's state. When that state awaits reward confirmation,
 * TriggerAutoFinish shows the finish button and restarts its animation; the animation's end and a
 * click on the button both push the same confirm-reward trigger. TaskTipElement shows a single tip
 * and returns itself to its parent's pool whenever it is disabled. TaskTipUIPanel registers itself
 * with ConversationManager, keeps a stack of idle tip elements, and clones the first template when
 * the stack is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using IxneLix.Match3;
using DG.Tweening;
using ClientEvents = IxneLix.Common.ClientEvents;

namespace IxneLix.Match3
{
    public class TaskScrollElement : MonoBehaviour
    {
        public Image m_TaskIcon;
        public Text m_Description;
        public GameObject m_LeftTime;
        public GameObject m_StartButton;
        public GameObject m_PayButton;
        public GameObject m_FinishButton;

        public Text m_PayCoins;
        public Text m_PayStarts;

        PBTaskSheet m_TaskSheet;
        PBTaskRecord m_TaskRecord;

        public GameObject m_StepRoot;
        public List<GameObject> m_StepToggles;

        //该任务完成所有子任务后的动画打开
        public DOTweenAnimation m_FinishAnimation;

        public void UpdateContent(PBTaskRecord record, PBTaskSheet sheet)
        {
            // A null record or sheet leaves the element showing its previous content.
            if (record == null || sheet == null)
            {
                return;
            }
            m_TaskSheet = sheet;
            m_TaskRecord = record;

            m_Description.text = sheet.GetTaskTitle();
            m_LeftTime.SetActive(false);

            MonoBehaviourSingle<UIResMgr>.GetInstance().LoadImage(m_TaskIcon.mainTexture.name, m_TaskSheet.task_icon, (Sprite s) =>
            {
                // A null sprite keeps the previous icon.
                if (null == s) return;
                m_TaskIcon.sprite = s;
            });

            // With no sub-steps, the toggles, buttons and count are left as they were, and the
            // scale is not reset.
            if (sheet.sub_steps.Count == 0) return;

            // done_step is used as an index, so the count shows the step after those already done;
            // e.g. done_step 2 shows sub_steps[2].event_num.
            int stepIndex = record.done_step;
            PBTaskStep stepSheet = sheet.sub_steps[stepIndex];
            m_PayStarts.text = stepSheet.event_num.ToString();

            UpdateStepToggle(record);
            UpdateBottonShow(record.current_step);

            transform.localScale = Vector3.one;
        }

        private void UpdateStepToggle(PBTaskRecord task)
        {
            // The toggle at done_step is lit only while that step awaits reward confirmation.
            bool bState = task.current_step.step_state == ETaskStepState.Step_ConfirmReward;
            // Single-step tasks show no step row at all.
            if (task.total_step <= 1)
            {
                m_StepRoot.SetActive(false);
                return;
            }
            m_StepRoot.SetActive(true);
            // Example: total_step 4 and done_step 2 turn toggles 0 and 1 on and toggles 2 and 3
            // off; in the confirm-reward state, toggle 2 is on as well.
            for (int i = 0; i < task.total_step; ++i)
            {
                // Missing toggles are cloned from the first one under the same parent, so
                // m_StepToggles must hold at least one entry.
                if (m_StepToggles.Count <= i)
                {
                    GameObject temp = GameObject.Instantiate(m_StepToggles[0], m_StepToggles[0].transform.parent);
                    m_StepToggles.Add(temp);
                }

                GameObject oneStep = m_StepToggles[i];
                oneStep.SetActive(true);
                Toggle tog = oneStep.GetComponent<Toggle>();
                if (null == tog) continue;
                if (i == task.done_step)
                {
                    tog.isOn = bState;
                }
                else
                {
                    tog.isOn = i < task.done_step;
                }
            }
            // Toggles left over from a task with more steps are hidden.
            for (int i = task.total_step; i < m_StepToggles.Count; ++i)
            {
                m_StepToggles[i].SetActive(false);
            }
        }

        private void UpdateBottonShow(PBTaskStepRecord stepRecord)
        {
            // Only these two states change anything; any other state leaves the button objects as
            // they were.
            switch (stepRecord.step_state)
            {
                case ETaskStepState.Step_Began:
                    {
                        m_LeftTime.SetActive(false);
                        m_StartButton.SetActive(true);
                        m_PayButton.SetActive(false);
						m_FinishButton.SetActive(false);
                    }
                    break;
                case ETaskStepState.Step_ConfirmReward:
                {
                        // The finish button stays hidden here until TriggerAutoFinish shows it.
                        m_LeftTime.SetActive(false);
                        m_StartButton.SetActive(false);
                        m_PayButton.SetActive(false);
                        m_FinishButton.SetActive(false);
                }
                    break;
            }
		}

        public void TriggerAutoFinish()
        {
            // Acts only after UpdateContent has cached a record whose current step awaits reward
            // confirmation.
            if (m_TaskRecord == null) return;
            PBTaskStepRecord stepRe = m_TaskRecord.current_step;
            if (stepRe == null) return;
            if (stepRe.step_state != ETaskStepState.Step_ConfirmReward) return;

            m_FinishButton.SetActive(true);

            if (null != m_FinishAnimation)
            {
                m_FinishAnimation.DORestart(false);
            }
        }

        public void OnAnimFinishDone()
        {
            // The animation end and the finish click (OnClickFinishBuild below) confirm the reward
            // the same way.
            OnConfirmReward();
        }

        public void OnClickFinishBuild()
        {
            OnConfirmReward();
        }

		/// <summary>
		/// Relies on m_TaskRecord having been set by UpdateContent.
		/// </summary>
		public void OnConfirmReward()
		{
            //告诉Logic层，完成子任务
            LogicSingleton<UIPanelManager>.GetInstance().PushTriggerEvent(ETriggerEvent.Event_TaskConfirmReward, m_TaskRecord.task_id, 1);
        }

        public void OnClickStartSceneBehavior()
        {
            if (m_TaskSheet == null) return;

            // If task logic opens a sub-mission, p_bluePrintPanel closes and nothing else happens.
            // Otherwise a start-action event is pushed, and the loading and preview UIs open.
            if (LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.OpenTaskSubMission(m_TaskSheet.task_id))
            {
                MonoBehaviourSingle<UIManager>.GetInstance().CloseUI("p_bluePrintPanel");
                return;
            }

            MonoBehaviourSingle<ClientEvents.ClientEventManager>.GetInstance().PushEvent(NetManagertoLua.GameEventID.E_Task_StartAction);
            MonoBehaviourSingle<UIManager>.instance.OpenUI("LevelLoading", "LevelLoading_prepare");
            MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("LevelPreview");
        }

        public void OnClickPayForBuild()
        {
        }
    }
}

public class TaskTipElement : MonoBehaviour
{
    public TaskTipUIPanel m_ParentPanel;
    public Text m_TaskDesc;
    public Image m_TaskIcon;

    //可以外部自定义飞行事件...
    public UnityEvent m_TipAnimEvent;

    public void SetContent(TaskLogic.TaskNode taskNode)
    {
        // If either field is unassigned, the call does nothing.
        if (null == m_TaskDesc || null == m_TaskIcon)
            return;

        m_TaskIcon.sprite = taskNode.m_TaskIcon;
        m_TaskDesc.text = taskNode.m_Data.task_title;
    }

    public void BeginShowTip()
    {
        gameObject.SetActive(true);
        if (null != m_TipAnimEvent)
        {
            m_TipAnimEvent.Invoke();
        }
    }

    private void OnDisable()
    {
        // Every disable returns the element to the pool, so a hidden tip is reused by the next
        // PushTaskTip; m_ParentPanel must be assigned.
        m_ParentPanel.PushEmptyTipElement(this);
    }
}

public class TaskTipUIPanel : UIPanelBase
{
    public List<GameObject> m_TipElementObj;

    /// <summary>
    /// Idle tip elements: PushTaskTip pops them, and each tip's OnDisable pushes it back.
    /// </summary>
    Stack<TaskTipElement> m_TipPool = new Stack<TaskTipElement>();

    protected override void Awake()
    {
        base.Awake();
        // Registered with ConversationManager here and cleared again in OnDestroy.
        LogicSingleton<ConversationManager>.GetInstance().SetTaskTipPanel(this);

        if (m_TipElementObj == null) return;
        foreach (var a in m_TipElementObj)
        {
            a.SetActive(false);
            PushEmptyTipElement(a.GetComponent<TaskTipElement>());
        }
    }

    public void PushTaskTip(TaskLogic.TaskNode node)
    {
        // An empty template list means no tip can be shown or cloned.
        if (m_TipElementObj.Count < 1) return;

        TaskTipElement tipElement = PopEmptyTipElement();
        tipElement.SetContent(node);
        tipElement.BeginShowTip();
    }

    private TaskTipElement PopEmptyTipElement()
    {
        if (m_TipPool.Count() != 0)
        {
            return m_TipPool.Pop();
        }

        // The pool is empty, so the first template is cloned under the same parent and added to
        // the list, which lets OnDestroy destroy the clone too.
        GameObject cloneElement = GameObject.Instantiate(m_TipElementObj[0], m_TipElementObj[0].transform.parent);
        m_TipElementObj.Add(cloneElement);
        return cloneElement.GetComponent<TaskTipElement>();
    }

    public void PushEmptyTipElement(TaskTipElement element)
    {
        m_TipPool.Push(element);
    }

    private void OnDestroy()
    {
        LogicSingleton<ConversationManager>.GetInstance().SetTaskTipPanel(null);

        // Destroys the templates and their clones alike.
        foreach(var a in m_TipElementObj)
        {
            Destroy(a);
        }
    }
}
