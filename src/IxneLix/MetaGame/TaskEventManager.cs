/*
 * Starts a behaviour tree for each quest action on request and reports the quest task finished
 * once that tree succeeds. Client event 4009, registered in Init and removed in Clear, carries a
 * task id and an action id; TriggerTaskEvent loads the tree, restores any saved node state,
 * enables it on a copy of the prefab and keeps it in _behaviors keyed by action id. OnUpdate polls those
 * trees, pushes the finish event with the task id for each success and drops that tree, and OnApplicationQuit saves
 * the state of trees still tracked.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace IxneLix.MetaGame
{
    public class TaskEventManager : MonoBehaviourSingle<TaskEventManager>
    {
        const bool _saved = true;
        /// <summary>
        /// Running trees keyed by action id; an entry lives from the start of its tree until
        /// OnUpdate sees it succeed.
        /// </summary>
        Dictionary<int, BehaviorTree> _behaviors = new Dictionary<int, BehaviorTree>();

        public void Init()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Task_StartAction, StartAction);
        }

        public override void OnUpdate(float deltaTime)
        {
            // Copies the trees to an array first, since removing from the dictionary while
            // enumerating it would throw.
            var behaviors = _behaviors.Values.ToArray();
            for (int i = 0; i < behaviors.Length; i++)
            {
                if (behaviors[i].ExecutionStatus == TaskStatus.Success)
                {
                    var iTaskId = (SharedInt)behaviors[i].GetVariable("taskId");
                    var iActionId = (SharedInt)behaviors[i].GetVariable("actionId");

                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Task_Finish, true, 0f, iTaskId.Value);
                    // Removed by the actionId variable set when the tree was started, which
                    // matches its dictionary key.
                    _behaviors.Remove(iActionId.Value);
                    Destroy(behaviors[i].gameObject);
                }
            }
        }

        public override void Clear()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Task_StartAction, StartAction, true);
        }

        private void OnApplicationQuit()
        {
            foreach (var entry in _behaviors)
            {
                var rootTask = entry.Value.GetBehaviorSource().RootTask;
                var pnode = rootTask as IPersistentNode;
                if (pnode != null)
                {
                    QuestNodeData.Save(entry.Key, pnode);
                }
            }
        }

        private IEnumerator TriggerTaskEvent(int taskId, int actionId, Behavior.BehaviorHandler start = null, Behavior.BehaviorHandler end = null)
        {
            Debug.Log("................................................" + taskId + " " + actionId);

            var behaviorName = string.Format("TaskEvents/{0}", actionId);
            var prefab = UnityEngine.Resources.Load(behaviorName) as GameObject;
            // With no resource under TaskEvents/actionId, or no BehaviorTree on it, nothing is
            // started or tracked.
            if (prefab == null)
                yield break;
            // An action whose tree still runs is not started twice; an ended one is replaced.
            BehaviorTree old;
            if (_behaviors.TryGetValue(actionId, out old))
            {
                if (old != null && old.ExecutionStatus == TaskStatus.Running)
                    yield break;
                _behaviors.Remove(actionId);
                if (old != null)
                    Destroy(old.gameObject);
            }
            // The tree runs on its own copy of the prefab (a loaded asset is shared and gets no Update).
            var obj = Instantiate(prefab, transform);
            var bt = obj.GetComponent<BehaviorTree>();
            if (bt == null)
                yield break;

            // Keeps the tree from starting on its own, so the ids and saved state are in place
            // before EnableBehavior runs.
            bt.StartWhenEnabled = false;
            bt.SetVariable("taskId", new SharedInt { Value = taskId });
            bt.SetVariable("actionId", new SharedInt { Value = actionId });

            var rootTask = bt.GetBehaviorSource().RootTask;
            var pnode = rootTask as IPersistentNode;
            if (pnode != null)
            {
                yield return QuestNodeData.Load(actionId, pnode);
            }

            bt.EnableBehavior();
            if (start != null)
                bt.OnBehaviorStart += start;
            if (end != null)
                bt.OnBehaviorEnd += end;

            _behaviors.Add(actionId, bt);
        }

        void OnBehaviorStart(Behavior behavior)
        {
        }

        void OnBehaviorEnd(Behavior behavior)
        {
        }

        private void StartAction(ClientEvent evt)
        {
            var taskId = evt.GetParameter<int>(0);
            var actionId = evt.GetParameter<int>(1);

            StartAction(taskId, actionId, OnBehaviorStart, OnBehaviorEnd);
        }

        public void StartAction(int taskId, int actionId, Behavior.BehaviorHandler start = null, Behavior.BehaviorHandler end = null)
        {
            StartCoroutine(TriggerTaskEvent(taskId, actionId, start, end));
        }
    }
}
