/*
 * Inherits all its work from BehaviorReference; the attributes only give it an editor description,
 * help page and icon.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Behavior Tree Reference allows you to run another behavior tree within the current behavior tree.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53")]
    [TaskIcon("BehaviorTreeReferenceIcon.png")]

    public class BehaviorTreeReference : BehaviorReference
    {
    }
}
