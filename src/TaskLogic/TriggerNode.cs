/*
 * Task node type with no extra behavior and an empty creation menu path.
 */
namespace TaskLogic
{
	[XNode.Node.NodeTint("#F193FD"), XNode.Node.NodeWidth(340), XNode.Node.CreateNodeMenu("")]
	public class TriggerNode : TaskNode
	{
	}
}
