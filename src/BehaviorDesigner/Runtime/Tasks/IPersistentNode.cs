/*
 * Contract for behaviour-tree nodes that carry task and action ids, save and restore their state
 * through a PBTaskEventRecord, and receive client events.
 */
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;

namespace BehaviorDesigner.Runtime.Tasks
{
    public interface IPersistentNode
    {

        int TaskId { get; set; }
        int ActionId { get; set; }
        //数据序列化前
        void PreImport();
        //数据序列化后
        void PreExport();
        //反序列化
        void DeSerialize(PBTaskEventRecord record);
        //序列化
        void Serialize(PBTaskEventRecord record);

        //用于触发节点的事件系统
        void NotifyEvent(ClientEvent evt);

    }
}
