// Stand-in for the Behavior Designer runtime: behaviours and their trees. A Behavior (a component) runs the tree of its
// BehaviorSource - its own, or its ExternalBehavior's (shared by every behaviour that uses that asset) - one tick a frame
// from its Update, once EnableBehavior has started it (Start does so when StartWhenEnabled is set). When the root task
// ends, ExecutionStatus takes its result and OnBehaviorEnd is raised; the tree then stays stopped until EnableBehavior.
//
// Trees as data (see stubs/UnityEngine/Views.cs for the value syntax): an ExternalBehavior is an asset file
// "<name>.asset" under Assets/Resources, its tasks listed by type with their field values and children:
//   <ExternalBehavior>
//     <field name="mBehaviorSource">
//       <field name="Variables"><item type="SharedInt" Name="taskId"/><item type="SharedInt" Name="actionId"/></field>
//       <field name="RootTask" type="PersistentEntry">
//         <field name="children">
//           <item type="PersistentSequence"><field name="children">
//             <item type="Delay" _time="0.5"/>                               (a Shared* field set to a value)
//             <item type="JudgeTaskComplete"><field name="taskId" Name="taskId"/></item>   (bound to a tree variable)
//             <item type="Conversation" m_ConversationData="res:Dialog Graph#DialogNode.1"/>  (a node of a graph asset)
//           </field></item>
//         </field>
//       </field>
//     </field>
//   </ExternalBehavior>
// and a prefab puts it on a behaviour: <GameObject name="1001"><Component type="PersistentBehaviorTree"
// externalBehavior="res:BehaviorTrees/1001"/></GameObject>. A Shared* field left out gets a fresh variable. A tree can
// also be given inline in the component (<field name="mBehaviorSource">...); Instantiate does not copy an inline tree.
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorSource
    {
        public Task RootTask;
        public List<SharedVariable> Variables = new List<SharedVariable>();
        internal bool mLoaded;

        public SharedVariable GetVariable(string name)
        {
            if (Variables != null)
                foreach (var v in Variables)
                    if (v != null && v.Name == name) return v;
            return null;
        }

        /// <summary>Gives the named variable the item's value, or adds the item under that name.</summary>
        public void SetVariable(string name, SharedVariable item)
        {
            var v = GetVariable(name);
            if (v != null) { v.SetValue(item.GetValue()); return; }
            item.Name = name;
            (Variables ?? (Variables = new List<SharedVariable>())).Add(item);
        }
    }

    public class ExternalBehavior : ScriptableObject
    {
        [SerializeField] BehaviorSource mBehaviorSource = new BehaviorSource();

        public BehaviorSource GetBehaviorSource() => mBehaviorSource;
    }

    public abstract class Behavior : MonoBehaviour
    {
        public delegate void BehaviorHandler(Behavior behavior);

        [SerializeField] bool startWhenEnabled = true;
        [SerializeField] int group;
        [SerializeField] ExternalBehavior externalBehavior;
        [SerializeField] BehaviorSource mBehaviorSource = new BehaviorSource();

        bool mRunning, mStartRaised;
        int mRuns;
        TaskStatus mExecutionStatus = TaskStatus.Inactive;

        public event BehaviorHandler OnBehaviorStart;
        public event BehaviorHandler OnBehaviorEnd;

        public bool StartWhenEnabled { get => startWhenEnabled; set => startWhenEnabled = value; }
        public int Group { get => group; set => group = value; }
        public TaskStatus ExecutionStatus => mExecutionStatus;
        public ExternalBehavior ExternalBehavior { get => externalBehavior; set => externalBehavior = value; }

        public BehaviorSource GetBehaviorSource() => externalBehavior != null ? externalBehavior.GetBehaviorSource() : mBehaviorSource;
        public SharedVariable GetVariable(string name) => GetBehaviorSource().GetVariable(name);
        public void SetVariable(string name, SharedVariable item) => GetBehaviorSource().SetVariable(name, item);

        void Start()
        {
            if (startWhenEnabled && !mRunning) EnableBehavior();
        }

        /// <summary>Starts the tree from its root; it runs its first tick in the next Update.</summary>
        public void EnableBehavior()
        {
            if (mRunning) return;
            var source = GetBehaviorSource();
            Load(source);
            if (source.RootTask == null) return;
            mRunning = true;
            mStartRaised = false;
            mRuns++;
            mExecutionStatus = TaskStatus.Running;
        }

        /// <summary>Stops the tree: the running tasks end.</summary>
        public void DisableBehavior()
        {
            if (!mRunning) return;
            var root = GetBehaviorSource().RootTask;
            if (root != null && root.mRunning) End(root);
            mRunning = false;
            mExecutionStatus = TaskStatus.Inactive;
            if (mStartRaised) OnBehaviorEnd?.Invoke(this);
        }

        void Update()
        {
            if (!mRunning) return;
            if (!mStartRaised) { mStartRaised = true; OnBehaviorStart?.Invoke(this); }
            int run = mRuns;
            var status = Run(GetBehaviorSource().RootTask);
            // a task that restarted or stopped the tree (RestartBehaviorTree) leaves the new run alone
            if (status == TaskStatus.Running || run != mRuns || !mRunning) return;
            mRunning = false;
            mExecutionStatus = status;
            OnBehaviorEnd?.Invoke(this);
        }

        // ---- loading: references put in place, Shared* fields bound to the tree's variables, OnAwake once a task
        void Load(BehaviorSource source)
        {
            if (source.RootTask is BehaviorReference rootRef)
            {
                var roots = Expand(rootRef, source);
                source.RootTask = roots.Count > 0 ? roots[0] : null;
            }
            if (source.RootTask != null) Prepare(source.RootTask, source);
            source.mLoaded = true;
        }

        List<Task> Expand(BehaviorReference reference, BehaviorSource into)
        {
            var roots = new List<Task>();
            foreach (var external in reference.GetExternalBehaviors() ?? new ExternalBehavior[0])
            {
                if (external == null) continue;
                var sub = external.GetBehaviorSource();
                if (sub.Variables != null)
                    foreach (var v in sub.Variables)
                        if (v != null && into.GetVariable(v.Name) == null) into.Variables.Add(v);
                if (sub.RootTask != null) roots.Add(sub.RootTask);
            }
            return roots;
        }

        void Prepare(Task task, BehaviorSource source)
        {
            task.Owner = this;
            if (!source.mLoaded) BindVariables(task, source);
            if (task is ParentTask parent)
            {
                var children = parent.Children;
                for (int i = 0; i < children.Count; i++)
                {
                    if (!(children[i] is BehaviorReference reference)) continue;
                    var roots = Expand(reference, source);
                    children.RemoveAt(i);
                    children.InsertRange(i, roots);
                    i += roots.Count - 1;
                }
                foreach (var child in children) Prepare(child, source);
            }
            if (!task.mAwoken) { task.mAwoken = true; task.OnAwake(); }
        }

        static void BindVariables(Task task, BehaviorSource source)
        {
            for (var t = task.GetType(); t != typeof(Task); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (typeof(SharedVariable).IsAssignableFrom(f.FieldType))
                        f.SetValue(task, Bind((SharedVariable)f.GetValue(task), f.FieldType, source));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                             && typeof(SharedVariable).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        var list = (System.Collections.IList)f.GetValue(task);
                        if (list == null) f.SetValue(task, System.Activator.CreateInstance(f.FieldType));
                        else for (int i = 0; i < list.Count; i++) list[i] = Bind((SharedVariable)list[i], f.FieldType.GetGenericArguments()[0], source);
                    }
                }
        }

        static SharedVariable Bind(SharedVariable value, System.Type type, BehaviorSource source)
        {
            if (value == null) return type.IsAbstract ? null : (SharedVariable)System.Activator.CreateInstance(type);
            if (string.IsNullOrEmpty(value.Name)) return value;
            var shared = source.GetVariable(value.Name);
            if (shared == null) { source.Variables.Add(value); return value; }
            return type.IsInstanceOfType(shared) ? shared : value;
        }

        // ---- ticking
        TaskStatus Run(Task task)
        {
            if (!task.mRunning)
            {
                task.mRunning = true;
                task.Owner = this;
                if (task is ParentTask p)
                {
                    p.mExecuted = 0; p.mCurrent = -1; p.mActive.Clear(); p.mLastStatus = TaskStatus.Inactive;
                    if (p is Interrupt i) i.mInterruptStatus = TaskStatus.Inactive;
                }
                task.OnStart();
            }
            var status = task is ParentTask parent ? RunParent(parent) : task.OnUpdate();
            if (status != TaskStatus.Running) End(task);
            return status;
        }

        TaskStatus RunParent(ParentTask p)
        {
            if (p is Interrupt interrupt && interrupt.mInterruptStatus != TaskStatus.Inactive) return interrupt.mInterruptStatus;
            var children = p.Children;
            if (p.CanRunParallelChildren())
            {
                while (p.CanExecute())
                {
                    int next = p.CurrentChildIndex();
                    if (next < 0 || next >= children.Count || p.mActive.Contains(next)) break;
                    p.OnChildStarted(next);
                    p.mActive.Add(next);
                }
                foreach (int index in p.mActive.ToArray())
                {
                    if (!p.mActive.Contains(index)) continue;
                    var childStatus = Run(children[index]);
                    if (childStatus == TaskStatus.Running) continue;
                    p.mActive.Remove(index);
                    Executed(p, index, childStatus);
                }
                return p.OverrideStatus(p.mActive.Count > 0 ? TaskStatus.Running : Result(p));
            }
            // one child at a time; a child asked for again in the same tick waits for the next one
            var started = new HashSet<int>();
            while (true)
            {
                if (p.mCurrent >= 0)
                {
                    var childStatus = Run(children[p.mCurrent]);
                    if (childStatus == TaskStatus.Running) return p.OverrideStatus(TaskStatus.Running);
                    // the children were ended from inside (an interrupt, the tree stopped)
                    if (p.mCurrent < 0) return p is Interrupt i && i.mInterruptStatus != TaskStatus.Inactive ? i.mInterruptStatus : TaskStatus.Running;
                    int index = p.mCurrent;
                    p.mCurrent = -1;
                    Executed(p, index, childStatus);
                }
                if (!p.CanExecute()) break;
                int next = p.CurrentChildIndex();
                if (next < 0 || next >= children.Count) break;
                if (!started.Add(next)) return p.OverrideStatus(TaskStatus.Running);
                p.OnChildStarted(next);
                p.mCurrent = next;
            }
            return p.OverrideStatus(Result(p));
        }

        static void Executed(ParentTask p, int index, TaskStatus status)
        {
            p.mExecuted++;
            p.mLastStatus = status;
            p.OnChildExecuted(index, status);
        }

        /// <summary>A parent's result when no child runs any more: its last child's, Success when it had none.</summary>
        static TaskStatus Result(ParentTask p) => p.mLastStatus == TaskStatus.Inactive ? TaskStatus.Success : p.mLastStatus;

        void End(Task task)
        {
            if (!task.mRunning) return;
            if (task is ParentTask p) EndChildren(p);
            task.mRunning = false;
            task.OnEnd();
        }

        internal void EndChildren(ParentTask p)
        {
            foreach (var child in p.Children)
                if (child != null && child.mRunning) End(child);
            p.mCurrent = -1;
            p.mActive.Clear();
        }
    }

    public class BehaviorTree : Behavior { }
}
