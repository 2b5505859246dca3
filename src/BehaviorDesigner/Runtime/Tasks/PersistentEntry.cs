/*
 * Single-child parent that forms the persistent top of a quest tree. It passes save, load and
 * export calls down to its child when that child is an IPersistentNode.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    public class PersistentEntry : ParentTask, IPersistentNode
    {
        public int TaskId
        {
            get;
            set;
        }

        public int ActionId
        {
            get;
            set;
        }
        /// <summary>
        /// Capped at one child, so each loop below visits at most one node.
        /// </summary>
        public override int MaxChildren()
        {
            return 1;
        }

        public virtual void DeSerialize(IxneLix.Common.Config.PBTaskEventRecord record)
        {
            // Children are visited in index order, matching Serialize, so each node reads back the
            // value it wrote.
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.DeSerialize(record);
                }
            }
        }

        public virtual void Serialize(IxneLix.Common.Config.PBTaskEventRecord record)
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.Serialize(record);
                }
            }
        }

        public void PreExport()
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                IPersistentNode node = Children[i] as IPersistentNode;
                if (node != null)
                {
                    node.PreExport();
                }
            }
        }

        public void NotifyEvent(IxneLix.Common.ClientEvents.ClientEvent evt)
        {
            
        }
        
        public void PreImport()
        {
        }
    }
}
