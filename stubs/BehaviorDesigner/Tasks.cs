// Stand-in for the Behavior Designer runtime: the task base classes and their attributes. A task is ticked by its
// Behavior (see Behavior.cs): OnStart when it begins, OnUpdate every tick until it reports Success or Failure, then
// OnEnd. A parent task chooses its children through CanExecute/CurrentChildIndex and hears of them through
// OnChildStarted/OnChildExecuted; its own result goes through OverrideStatus.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        // run state kept by the Behavior that ticks the task
        internal bool mRunning;
        internal bool mAwoken;

        public Behavior Owner { get; set; }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnReset() { }

        /// <summary>The given object, or the one the behaviour sits on when none is given.</summary>
        protected GameObject GetDefaultGameObject(GameObject go) => go == null ? Owner.gameObject : go;
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    public abstract class ParentTask : Task
    {
        [SerializeField] protected List<Task> children = new List<Task>();

        // run state kept by the Behavior: children finished so far, the child running now (-1: none), the children
        // running side by side, the last child result
        internal int mExecuted;
        internal int mCurrent = -1;
        internal readonly List<int> mActive = new List<int>();
        internal TaskStatus mLastStatus;

        public List<Task> Children { get => children; set => children = value; }

        public virtual int MaxChildren() => int.MaxValue;
        public virtual bool CanRunParallelChildren() => false;
        /// <summary>By default the children run once each, in order.</summary>
        public virtual int CurrentChildIndex() => mExecuted;
        public virtual bool CanExecute() => mExecuted < Math.Min(children.Count, MaxChildren());
        public virtual void OnChildStarted(int childIndex) { }
        public virtual void OnChildExecuted(TaskStatus childStatus) { }
        public virtual void OnChildExecuted(int childIndex, TaskStatus childStatus) { OnChildExecuted(childStatus); }
        public virtual TaskStatus OverrideStatus(TaskStatus status) => status;
        public virtual void OnConditionalAbort(int childIndex) { }
    }

    public abstract class Composite : ParentTask { }

    /// <summary>Runs its one child until DoInterrupt stops it; it then reports the status it was given.</summary>
    public class Interrupt : ParentTask
    {
        internal TaskStatus mInterruptStatus = TaskStatus.Inactive;

        public override int MaxChildren() => 1;

        public void DoInterrupt(TaskStatus status)
        {
            if (!mRunning) return;
            mInterruptStatus = status;
            Owner.EndChildren(this);
        }
    }

    /// <summary>Stands for the trees it names: the behaviour puts their root tasks in its place when it loads the tree.</summary>
    public abstract class BehaviorReference : Action
    {
        public ExternalBehavior[] externalBehaviors;

        public virtual ExternalBehavior[] GetExternalBehaviors() => externalBehaviors;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string mCategory;
        public TaskCategoryAttribute(string category) { mCategory = category; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string mDescription;
        public TaskDescriptionAttribute(string description) { mDescription = description; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskIconAttribute : Attribute
    {
        public readonly string mIconPath;
        public TaskIconAttribute(string iconPath) { mIconPath = iconPath; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HelpURLAttribute : Attribute
    {
        public readonly string mURL;
        public HelpURLAttribute(string url) { mURL = url; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string mTooltip;
        public TooltipAttribute(string tooltip) { mTooltip = tooltip; }
    }
}
