/*
 * Loads the task config once from the Resources asset xml/tasks/all_task, parses it into
 * PBTaskSheetLib and indexes its milestones, quests and stories by task_id. All three lists share
 * one dictionary, so a repeated id makes Dictionary.Add throw during InitLogic. GetTaskSheet logs
 * a warning and returns null for an unknown id, and GetNewTask returns null rather than building a
 * PlayerTask.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;

namespace IxneLix.Match3
{
    public class TaskManager : LogicSingleton<TaskManager>
    {
        private PBTaskSheetLib m_TaskSheetLib;
        private Dictionary<int, PBTaskSheet> m_TaskSheetsMap;

        public override void InitLogic()
        {
            string strData = UnityEngine.Resources.Load("xml/tasks/all_task").ToString();
            m_TaskSheetLib = ProtoBufUtility.LoadPbFromXmlString<PBTaskSheetLib>(strData);
            this.m_TaskSheetsMap = new Dictionary<int, PBTaskSheet>();
            foreach(var data in m_TaskSheetLib.milestones)
            {
                this.m_TaskSheetsMap.Add(data.task_id, data);
            }
            foreach(var data in m_TaskSheetLib.quests)
            {
                this.m_TaskSheetsMap.Add(data.task_id, data);
            }
            foreach(var data in m_TaskSheetLib.stories)
            {
                this.m_TaskSheetsMap.Add(data.task_id, data);
            }
        }

        public PBTaskSheet GetTaskSheet(int taskId)
        {
            PBTaskSheet sheet;
            if (!this.m_TaskSheetsMap.TryGetValue(taskId, out sheet))
            {
                UnityEngine.Debug.LogWarningFormat("Task sheet not exit. Id {0}.", taskId);
            }
            return sheet;
        }
        public PlayerTask GetNewTask(int taskId)
        {
            PBTaskSheet sheet;
            if (!this.m_TaskSheetsMap.TryGetValue(taskId, out sheet))
            {
                return null;
            }
            return new PlayerTask(sheet);
        }
    }
}
