/*
 * Keeps the player's PlayerTask objects keyed by task id, built on load from the saved milestone
 * and quest records. It routes trigger events to tasks and activates tasks, creating and saving
 * new ones. It also answers quest-list requests and links client events to tasks: a finished
 * sub-task becomes an Event_SubTaskCompleted trigger, and entering the map resumes an auto-running
 * task. The records in task_data are the objects returned by PlayerTask.GetData, so task progress
 * changes the saved data directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

namespace IxneLix.Match3
{
    public class PlayerTaskLogic : PlayerLogicBase
    {
        PBPlayerTaskData m_TaskData;
        Dictionary<int, PlayerTask> m_TaskMap;

        protected override void OnLoadData()
        {
            // Missing task data is replaced with an empty set that is attached to the player data,
            // so later saves include it.
            this.m_TaskData = this.m_PlayerData.task_data;
            if (this.m_TaskData == null)
            {
                this.m_TaskData = new PBPlayerTaskData();
                this.m_PlayerData.task_data = this.m_TaskData;
            }
            this.m_TaskMap = new Dictionary<int, PlayerTask>();

            // Milestones and quests share one dictionary, so an id that appears twice makes
            // Dictionary.Add throw.
            foreach (var task in this.m_TaskData.milestones)
            {
                this.m_TaskMap.Add(task.task_id, new PlayerTask(task));
            }
            foreach (var task in this.m_TaskData.quests)
            {
                this.m_TaskMap.Add(task.task_id, new PlayerTask(task));
            }
        }

        public PBTaskRecord GetTaskRecord(int taskId)
        {
            var task = this.GetPlayerTask(taskId);
            if (task == null)
            {
                Debug.LogWarning("null task");
                return null;
            }

            return task.GetData();
        }

        public PlayerTask GetPlayerTask(int taskId)
        {
            // Returns null both before OnLoadData has run and for ids that have never been
            // activated.
            if (this.m_TaskMap == null)
            {
                return null;
            }
            if (!this.m_TaskMap.ContainsKey(taskId))
            {
                return null;
            }
            return m_TaskMap[taskId];
        }

        protected override void RegisterMessages()
        {
            MsgRegister<PBQuestListRequest>(EMessageId.MSG_QuestList_Request, OnQuestListRequest);
            // The finished task id is read from parameter 0 of E_Task_Finish.
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Task_Finish, SubTaskCompleted);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_EnterGame, this.CheckAutoRunningTask);
        }
        public void SubTaskCompleted(ClientEvent eve)
        {
            int taskId = eve.GetParameter<int>(0);
            PBEventTrigger trigger = new PBEventTrigger();
            trigger.relate_id = taskId;
            trigger.amount = 1;
            trigger.event_code = ETriggerEvent.Event_SubTaskCompleted;
            this.DispatchTriggerEvent(trigger);
        }

        /// <summary>
        /// Only the first begun auto-run task, in dictionary order, is triggered; the loop stops
        /// there.
        /// </summary>
        public void CheckAutoRunningTask(ClientEvent eve)
        {
            foreach (var kv in this.m_TaskMap)
            {
                var task = kv.Value;

                if (task.IsState(ETaskXState.TS_Began) == false)
                {
                    continue;
                }
                if (task.NeedAutoRunning())
                {
                    task.TriggerCurrentStep();
                    break;
                }
            }
        }

        //登录后 进入主界面时，获取当前的任务列表
        //数据范围：milstone，当前最后一个任务+可领取的里程碑
        public void OnQuestListRequest(PBQuestListRequest request, EMessageCode code)
        {
            this.NoticeQuestList();
        }

        /// <summary>
        /// A later begun milestone in list order replaces an earlier one. If none has begun, the
        /// last milestone is sent instead, or null when the list is empty. Only begun quests are
        /// listed.
        /// </summary>
        public void NoticeQuestList()
        {
            var response = new PBQuestListResponse();
            var milestones = this.m_PlayerData.task_data.milestones;
            foreach (var record in milestones)
            {
                if (record.task_state == ETaskXState.TS_Began)
                {
                    response.milstone = record;
                }
            }

            if (response.milstone == null)
            {
                response.milstone = milestones.LastOrDefault();
            }

            for (int i = 0; i < this.m_PlayerData.task_data.quests.Count; i++)
            {
                var record = this.m_PlayerData.task_data.quests[i];
                if (record.task_state != ETaskXState.TS_Began)
                {
                    continue;
                }
                response.active_quests.Add(record);
            }

            this.DoSendMessage(EMessageId.MSG_QuestList_Response, response);
        }


        protected override void OnSaveData()
        {
        }

        /// <summary>
        /// Ids that match no loaded task drop the trigger without doing anything.
        /// </summary>
        public void DispatchTriggerEvent(PBEventTrigger trigger)
        {
            // 为0 直接通知所有获取
            if (trigger.relate_id == 0)
            {
                foreach (var kv in this.m_TaskMap)
                {
                    kv.Value.OnTriggerEvent(trigger);
                }
                return;
            }
            PlayerTask task;
            if (m_TaskMap.TryGetValue(trigger.relate_id, out task))
            {
                task.OnTriggerEvent(trigger);
            }
        }

        /// <summary>
        /// An unknown id gets a new task from its sheet, which is stored in the map and in the
        /// saved list for its type. Every call then goes to ActiveFrom, which counts only while the
        /// task is TS_Actived.
        /// </summary>
        public void AvtiveTask(int taskId, int taskFrom, bool silent = false)
        {
            PlayerTask task;
            if (!m_TaskMap.TryGetValue(taskId, out task))
            {
                task = LogicSingleton<TaskManager>.GetInstance().GetNewTask(taskId);
                this.m_TaskMap[taskId] = task;
                switch (task.GetTaskType())
                {
                    case ETaskType.Task_Quest:
                        this.m_TaskData.quests.Add(task.GetData());
                        break;
                    case ETaskType.Task_Milestone:
                        this.m_TaskData.milestones.Add(task.GetData());
                        break;
                    case ETaskType.Task_Achievement:
                        this.m_TaskData.achievements.Add(task.GetData());
                        break;
                    default:
                        break;
                }
            }
            task.ActiveFrom(taskFrom, silent);
        }

        /// <summary>
        /// Returns false for an unknown task; otherwise returns whether the current step's spend
        /// and trigger went through.
        /// </summary>
        public bool OpenTaskSubMission(int taskId)
        {
            var task = this.GetPlayerTask(taskId);
            if (task == null)
            {
                return false;
            }

            return task.RunCurrentStepSubMisson();
        }
    }
}
