/*
 * Defines the task records read from protobuf or XML. PBTaskSheet holds one task's ids, type,
 * texts, trigger event, reward type and links to other tasks, and owns a list of PBTaskStep
 * entries, each with its own event, count, sub-task and reward. GetStepSpendType combines a step's
 * event_code with the task's to pick a currency, and two field-less request types close the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// One task of all_task (milestone, quest, story or achievement) and its steps.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PBTaskSheet")]
    [XmlType(TypeName = @"PBTaskSheet")]
	public class PBTaskSheet
	{

        /// <summary>
        /// task_id and parent_task_id are plain ints with a 0 default that is not written, so a
        /// stored 0 and a missing value read back alike.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlAttribute("task_id")]
        public int task_id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"parent_task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlAttribute("parent_task_id")]
        public int parent_task_id;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"task_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ETaskType.Task_None)]
        [XmlAttribute("task_type")]
        public ETaskType task_type;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"task_title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        [XmlAttribute("task_title")]
        public string task_title;

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"task_icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        [XmlAttribute("task_icon")]
        public string task_icon;

        // what the steps count (and spend); a step's own event_code overrides it
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"event_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ETriggerEvent.Event_None)]
        [XmlAttribute("event_code")]
        public ETriggerEvent event_code;

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"reward_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(EItemType.Item_None)]
        [XmlAttribute("reward_type")]
        public EItemType reward_type;

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"auto_run", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(false)]
        [XmlAttribute("auto_run")]
        public bool auto_run;

        // how many activations the task waits for before it starts
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"active_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlAttribute("active_num")]
        public int active_num;

        /// <summary>
        /// open_task_id and next_task_id are written as one varint entry per id and read by
        /// appending to the lists made here, so a record without them keeps empty lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name = @"open_task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("open_task_id", Order = 10)]
        public List<int> open_task_id = new List<int>();

        [global::ProtoBuf.ProtoMember(11, Name = @"next_task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("next_task_id", Order = 11)]
        public List<int> next_task_id = new List<int>();

        /// <summary>
        /// Steps are addressed by their position in this list, which is the stepIndex that
        /// GetStepSpendType takes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, Name = @"sub_steps", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("sub_steps", Order = 12)]
        public List<PBTaskStep> sub_steps = new List<PBTaskStep>();

        /// <summary>
        /// The currency a step spends: its own event_code, else the task's; only Event_SpendStar spends (stars).
        /// </summary>
        public ECurrencyXType GetStepSpendType(int stepIndex)
        {
            // Starts from the task-wide code; for example, a task with Event_SpendStar and a step
            // whose event_code is Event_None resolves to Event_SpendStar and returns
            // Currency_Star.
            ETriggerEvent code = event_code;
            // The bounds check makes a negative or too large stepIndex, or an empty step list,
            // fall back to the task code instead of throwing.
            if (stepIndex >= 0 && stepIndex < sub_steps.Count && sub_steps[stepIndex].event_code != ETriggerEvent.Event_None)
            {
                code = sub_steps[stepIndex].event_code;
            }
            // Any other code, including Event_None, yields Currency_None, so a step with its own
            // non-spending event spends nothing even when the task's event is Event_SpendStar.
            return code == ETriggerEvent.Event_SpendStar ? ECurrencyXType.Currency_Star : ECurrencyXType.Currency_None;
        }

        /// <summary>
        /// Returns the stored title as is, which is null when the data had none.
        /// </summary>
        public string GetTaskTitle()
        {
            return task_title;
        }
	}

    /// <summary>
    /// Has only the implicit public parameterless constructor, which XmlSerializer and protobuf-net
    /// need to create it.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PBTaskStep")]
    [XmlType(TypeName = @"PBTaskStep")]
	public class PBTaskStep
	{

        // name of the task node's output port of this step
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"step_title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        [XmlAttribute("step_title")]
        public string step_title;

        // Event_None: the task's event_code
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"event_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ETriggerEvent.Event_None)]
        [XmlAttribute("event_code")]
        public ETriggerEvent event_code;

        /// <summary>
        /// event_num, sub_task_id and reward_num are ints with a 0 default; 0 is not written and
        /// absent values read back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"event_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlAttribute("event_num")]
        public int event_num;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"sub_task_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlAttribute("sub_task_id")]
        public int sub_task_id;

        /// <summary>
        /// Tags 6 and 7 are declared before tag 5; protobuf-net places fields by tag number, so
        /// declaration order has no effect on the binary format.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"reward_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(EItemType.Item_None)]
        [XmlAttribute("reward_type")]
        public EItemType reward_type;

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"reward_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlAttribute("reward_num")]
        public int reward_num;

        // item_type and unit_num fall back to reward_type and reward_num
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("reward", Order = 5)]
        public PBPackedItem reward = new PBPackedItem();
	}

    /// <summary>
    /// Holds no fields, so its protobuf encoding is zero bytes long.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PBQuestListRequest")]
    [XmlType(TypeName = @"PBQuestListRequest")]
	public class PBQuestListRequest
	{
	}

    /// <summary>
    /// Like the request above, it carries no data of its own.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PBGUIDCreateRequest")]
    [XmlType(TypeName = @"PBGUIDCreateRequest")]
	public class PBGUIDCreateRequest
	{
	}
}
