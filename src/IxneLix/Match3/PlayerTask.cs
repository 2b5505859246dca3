/*
 * Holds one task's saved record, its config sheet and the sheet of its current step, and moves the
 * task through its states. A task starts as TS_Actived and becomes TS_Began after ActiveFrom has
 * been called active_num times. It then works through sub_steps in order: each step counts
 * matching trigger events up to event_num, may wait for a sub-task and a reward confirmation, then
 * pays its reward and opens the next step. When no step is left, the task becomes TS_Completed and
 * activates every next_task_id. Triggers go out through PlayerTaskLogic.DispatchTriggerEvent and
 * come back into OnTriggerEvent, so one event can set off other steps or tasks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;

namespace IxneLix.Match3
{
    public class PlayerTask
    {
        /// <summary>
        /// The same record object sits in PlayerTaskLogic's saved task lists, so every change made
        /// here is a change to the player data.
        /// </summary>
        private PBTaskRecord m_Data;
        private PBTaskSheet m_TaskSheet;
        /// <summary>
        /// Null while no step is running, either after the last step or when a loaded done_step is
        /// out of range.
        /// </summary>
        private PBTaskStep m_CurrentStepSheet;

        /// <summary>
        /// If the sheet is missing, LoadData returns before setting a step and m_TaskSheet stays
        /// null; NeedAutoRunning and GetTaskType both allow for that.
        /// </summary>
        public PlayerTask(PBTaskRecord pb)
        {
            this.LoadData(pb);
        }

        /// <summary>
        /// Builds a fresh record for a newly created task: TS_Actived, no steps done, and
        /// total_step taken from sub_steps, which must not be null here.
        /// </summary>
        public PlayerTask(PBTaskSheet sheet)
        {
            m_TaskSheet = sheet;
            m_Data = new PBTaskRecord();
            m_Data.done_pre_task = new List<int>();
            m_Data.task_id = sheet.task_id;
            m_Data.done_step = 0;
            m_Data.parent_task_id = sheet.parent_task_id;
            m_Data.task_state = ETaskXState.TS_Actived;
            m_Data.active_count = 0;
            m_Data.total_step = sheet.sub_steps.Count;
            m_Data.current_step = new PBTaskStepRecord();
        }

        private bool LoadData(PBTaskRecord data)
        {
            m_Data = data;
            // 配置表加载检查
            m_TaskSheet = LogicSingleton<TaskManager>.GetInstance().GetTaskSheet(data.task_id);
            if (m_TaskSheet == null)
            {
                return false;
            }

            if (m_TaskSheet.sub_steps == null)
            {
                return false;
            }

            switch (m_Data.task_state)
            {
                case ETaskXState.TS_Completed:
                    // A completed task is pinned to done_step == total_step, so the range check
                    // below finds no current step.
                    m_Data.done_step = m_Data.total_step;
                    break;
                default:
                    break;
            }
            // Example: with 3 sub_steps, done_step 3 falls outside the range, so both the current
            // step record and its sheet are cleared.
            if (m_Data.done_step < 0 || m_Data.done_step >= m_TaskSheet.sub_steps.Count)
            {
                Debug.LogFormat("done steps {0}", JsonMapper.ToJson(m_Data));
                m_Data.current_step = null;
                m_CurrentStepSheet = null;
                return true;
            }
            m_CurrentStepSheet = m_TaskSheet.sub_steps[m_Data.done_step];
            if (m_Data.current_step == null)
            {
                m_Data.current_step = new PBTaskStepRecord();
            }

            //code修正
            var pb = m_Data.current_step;
            // A step saved while waiting for a sub-task gets its spent_money refunded in the
            // step's spend type and goes back to Step_Began. Its event_count is kept. Example:
            // spent_money 50 is refunded as 50, then set to 0.
            switch (pb.step_state)
            {
                case ETaskStepState.Step_WaitSubTask:
                    if (pb.spent_money != 0)
                    {
                        var spent_type = m_TaskSheet.GetStepSpendType(m_Data.done_step);
                        LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(spent_type, pb.spent_money, IxneLix.Common.BI.eBITokenActionSource.BeginQuest);
                        pb.spent_money = 0;
                    }
                    //修正 活动结束后未完成子任务不重置
                    pb.step_state = ETaskStepState.Step_Began;
                    break;
                default:
                    break;
            }


            return true;
        }

        public PBTaskRecord GetData()
        {
            return m_Data;
        }

        public bool NeedAutoRunning()
        {
            return m_TaskSheet != null && m_TaskSheet.auto_run;
        }

        public void TriggerCurrentStep()
        {
            Debug.LogFormat("Triggrt current step {0}-{1}", m_Data.task_id, m_Data.done_step);
            // Sends the step's own event code to this task only, since relate_id is the task id,
            // with the step's current event_count as the amount.
            PushTriggerEvent(m_Data.current_step.event_code, m_Data.task_id, m_Data.current_step.event_count);
        }

        /// <summary>
        /// relate_id 0 makes DispatchTriggerEvent send the trigger to every task; any other value
        /// reaches only the task with that id.
        /// </summary>
        public void PushTriggerEvent(ETriggerEvent ETriggerEventCode, int relateId = 0, int amount = 1)
        {
            PBEventTrigger trigger = new PBEventTrigger();
            trigger.event_code = ETriggerEventCode;
            trigger.relate_id = relateId;
            trigger.amount = amount;
            LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.DispatchTriggerEvent(trigger);
        }

        public bool IsState(ETaskXState taskState)
        {
            return m_Data.task_state == taskState;
        }

        void SetState(ETaskXState taskState)
        {
            m_Data.task_state = taskState;
        }

        public ETaskType GetTaskType()
        {
            // Returns 0 when there is no sheet, which PlayerTaskLogic.AvtiveTask's switch treats
            // as its default case.
            return m_TaskSheet == null ? 0 : m_TaskSheet.task_type;
        }

        /// <summary>
        /// 只有Actived在等被激活的条件达成.
        /// 其他status包括Began状态都不会处理
        /// 所以可以多次调用
        /// </summary>
        /// <param name="taskFrom"> 介绍来自哪个任务的触发.
        ///                         一般是前置任务、前置任务的子任务 </param>
        /// <param name="silent"> 是否触发 auto running </param>
        /// <returns> 是否成功被激活 </returns>
        public bool ActiveFrom(int taskFrom, bool silent = false)
        {
            // Every call made while the task is TS_Actived counts, even one from the same source.
            // Example with active_num 2: the first call makes active_count 1 and returns false;
            // the second makes it 2 and begins the task. After that, calls return false without
            // counting.
            var TaskSheet = LogicSingleton<TaskManager>.GetInstance().GetTaskSheet(m_Data.task_id);
            if (TaskSheet == null)
            {
                return false;
            }

            if (!IsState(ETaskXState.TS_Actived))
            {
                return false;
            }

            m_Data.active_count++;
            m_Data.done_pre_task.Add(taskFrom);
            if (m_Data.active_count < TaskSheet.active_num)
            {
                return false;
            }

            //初始状态
            SetState(ETaskXState.TS_Began);
            // 激活所有开启的任务
            if (m_TaskSheet.open_task_id != null)
            {
                foreach (int taskId in m_TaskSheet.open_task_id)
                {
                    LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.AvtiveTask(taskId, m_Data.task_id, silent);
                }
            }
            TryOpenStep(0, silent);

            return true;
        }

        /// <summary>
        /// 监听Event Trigger事件到达，根据当前步骤，驱动任务
        /// </summary>
        /// <param name="trigger"> Task触发条件的事件 </param>
        public void OnTriggerEvent(PBEventTrigger trigger)
        {
            // Handles a trigger in stages according to the current step's state. A task that is
            // not TS_Began ignores every trigger.
            var TaskSheet = LogicSingleton<TaskManager>.GetInstance().GetTaskSheet(m_Data.task_id);
            if (TaskSheet == null)
            {
                return;
            }

            if (IsState(ETaskXState.TS_Began) == false)
            {
                return;
            }

            // 依次尝试解除阻塞的流程
            var curStepRecord = m_Data.current_step;

            // 1、step开始，正在打条，直接增加进度条
            if (curStepRecord.step_state == ETaskStepState.Step_Began)
            {
                if (trigger.event_code != curStepRecord.event_code)
                {
                    return;
                }

                // Example: event_num 10, event_count 7, amount 5 gives event_count 12 and
                // leftCount 2.
                curStepRecord.event_count += trigger.amount;
                int leftCount = curStepRecord.event_count - m_CurrentStepSheet.event_num;
                //进度没满
                if (leftCount < 0)
                {
                    return;
                }

                // 需执行子任务
                if (m_CurrentStepSheet.sub_task_id != 0)
                {
                    // When a sub-task is needed, any excess stays in event_count and is not pushed
                    // again. The step then waits for Event_SubTaskCompleted.
                    curStepRecord.step_state = ETaskStepState.Step_WaitSubTask;

                    int sub_task_id = m_CurrentStepSheet.sub_task_id;
                    RunSceneBehavior(sub_task_id);
                }
                // 直接完成
                else
                {
                    OnCurrentStepComplete();
                    LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.NoticeQuestList();

                    // 溢出后，需要再次触发
                    if (leftCount > 0)
                    {
                        // OnCurrentStepComplete has already opened the next step, so the 2
                        // leftover in the example go to that step if its event code matches.
                        PushTriggerEvent(trigger.event_code, trigger.relate_id, leftCount);
                        return;
                    }
                }
                return;
            }

            // 2、step等子任务，观察CSTrigger
            if (curStepRecord.step_state == ETaskStepState.Step_WaitSubTask)
            {
                if (trigger.event_code != ETriggerEvent.Event_SubTaskCompleted)
                {
                    return;
                }

                // 代码触发 自动运行
                if (m_TaskSheet.auto_run)
                {
                    // With auto_run the step completes at once. The record has already been reset
                    // to the next step's Step_Began, so the confirm block below does not run.
                    OnCurrentStepComplete();
                }
                // 需点击承认 需点击
                else
                {
                    // Control falls through to the confirm block, which returns because this
                    // trigger is Event_SubTaskCompleted; a later Event_TaskConfirmReward trigger
                    // finishes the step.
                    curStepRecord.step_state = ETaskStepState.Step_ConfirmReward;
                }
            }

            // 3、（手动）step完成，需要trigger confirm reward
            if (curStepRecord.step_state == ETaskStepState.Step_ConfirmReward)
            {
                if (trigger.event_code != ETriggerEvent.Event_TaskConfirmReward)
                {
                    return;
                }
                OnCurrentStepComplete();
                LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.NoticeQuestList();
            }
        }

        PBPackedItem RewardCurrentStep()
        {
            // The item type comes from the step, or from the task when the step's type is 0. A
            // unit_num of 0 falls back to the step's reward_num.
            var result = m_CurrentStepSheet.reward;
            result.item_type = m_CurrentStepSheet.reward_type;
            if (result.item_type == 0)
            {
                result.item_type = m_TaskSheet.reward_type;
            }
            if (result.unit_num == 0)
            {
                result.unit_num = m_CurrentStepSheet.reward_num;
            }

            //log
            Debug.LogFormat("》》》》》》》》》》》 task{0} step{1} reward{2}", this.m_Data.task_id, this.m_Data.done_step, JsonMapper.ToJson(result));

            //increase task_progress only, its not currency type.
            if (result.item_type == EItemType.Item_ParentProgress)
            {
                this.PushTriggerEvent(ETriggerEvent.Event_TaskProgressPoint, this.m_TaskSheet.parent_task_id, result.unit_num);
                this.PushTriggerEvent(ETriggerEvent.Event_TaskConfirmReward, this.m_TaskSheet.parent_task_id, 1);
            }
            else
            {
                LogicSingleton<PlayerLogic>.GetInstance().ItemLogic.AddPackedItem(result);
            }
            return result;
        }

        /// <summary>
        /// 开始一个大步骤
        /// </summary>
        /// <param name="nextStep"> the index which step to start </param>
        /// <returns> if can start step </returns>
        public bool StartStep(int nextStep)
        {
            // Returns false one index past the last step, for example nextStep 3 with 3 sub_steps,
            // and TryOpenStep then completes the task. The same current_step record object is
            // reused and its count is reset. An event code of 0 on the step falls back to the
            // task's code.
            if (nextStep >= m_TaskSheet.sub_steps.Count)
            {
                return false;
            }
            m_Data.done_step = nextStep;
            m_CurrentStepSheet = m_TaskSheet.sub_steps[nextStep];

            m_Data.current_step.step_state = ETaskStepState.Step_Began;
            m_Data.current_step.event_code = m_CurrentStepSheet.event_code == 0 ? m_TaskSheet.event_code : m_CurrentStepSheet.event_code;
            m_Data.current_step.event_count = 0;

            return true;
        }

        void OnCurrentStepComplete()
        {
            var pb = m_Data.current_step;
            pb.step_state = ETaskStepState.Step_Completed;
            pb.spent_money = 0;

            var awards = RewardCurrentStep();

            var noticeData = new PBQuestRewardNotice();
            noticeData.reward = awards;
            noticeData.quest_record = m_Data;

            //通知界面 任务完成
            MonoBehaviourSingleton<GameMessageManager>.GetInstance().SendMessage(EMessageId.MSG_QuestReward_Notice, noticeData);

            m_CurrentStepSheet = null;
            // The pre-increment stores the next index before trying it. If no step is left,
            // done_step ends equal to the step count, which matches what LoadData sets for
            // completed tasks.
            TryOpenStep(++m_Data.done_step);
        }


        void TryOpenStep(int stepIndex, bool silent = false)
        {
            if (false == StartStep(stepIndex))
            {
                // 完成任务
                SetState(ETaskXState.TS_Completed);

                //日志埋点
                IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.BI.BIManager>.instance.LogQuest(m_Data.task_id, 0, 0);
                AppFacade.Instance.GameManager.NeedUploadPlayerData = true;
                Debug.LogFormat("Task {0} Completed", this.m_Data.task_id);
                // 激活所有next_task
                foreach (var taskId in m_TaskSheet.next_task_id)
                {
                    LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.AvtiveTask(taskId, m_Data.task_id);
                }
                return;
            }
            else
            {
                // With silent set, an auto-run step waits until something else triggers it, such
                // as PlayerTaskLogic.CheckAutoRunningTask.
                if (NeedAutoRunning() && silent == false)
                {
                    TriggerCurrentStep();
                }
            }
        }


        /// <summary>
        /// 为当前步骤投入所需货币，调用时务必确保货币足够
        /// 并以投入的数量触发当前步骤的EventTrigger
        /// </summary>
        /// <returns> 是否成功启动 </returns>
        public bool RunCurrentStepSubMisson()
        {
            // Spends the whole event_num at once in the step's spend type and records it in
            // spent_money, so LoadData can refund it if a saved step is still waiting for its
            // sub-task. The trigger then carries event_num, which fills a Step_Began step whose
            // code matches in one go.
            if (m_CurrentStepSheet == null)
            {
                return false;
            }
            var contributeType = m_TaskSheet.GetStepSpendType(m_Data.done_step);
            var contributeEventType = m_CurrentStepSheet.event_code == 0 ? m_TaskSheet.event_code : m_CurrentStepSheet.event_code;
            var contributeNum = m_CurrentStepSheet.event_num;

            var playerBanlance = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic;
            if (!playerBanlance.HasEnoughMoneyFor(contributeType, contributeNum))
            {
                return false;
            }

            // 扣除 资源
            playerBanlance.AddMoney(contributeType, -contributeNum, IxneLix.Common.BI.eBITokenActionSource.BeginQuest);

            // 触发步骤（贡献值）trigger
            var spentCount = contributeNum;
            m_Data.current_step.spent_money += spentCount;
            var trigger = new PBEventTrigger();
            trigger.event_code = contributeEventType;
            trigger.amount = spentCount;
            trigger.relate_id = m_TaskSheet.task_id;
            LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.DispatchTriggerEvent(trigger);

            return true;
        }

        public void RunSceneBehavior(int behaviorTreeId)
        {
            // Starts the scene behaviour with the task id and behaviour tree id. Its completion
            // comes back as E_Task_Finish, which PlayerTaskLogic turns into
            // Event_SubTaskCompleted.
            UIPanelManager.PushClientEvent(NetManagertoLua.GameEventID.E_Task_StartAction, false, m_TaskSheet.task_id, behaviorTreeId);
        }

    }
}
