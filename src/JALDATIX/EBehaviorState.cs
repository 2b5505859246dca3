/*
 * Behaviour states serialized with protobuf-net. Each member's ProtoEnum value equals its C#
 * value, so stored data decodes only while these numbers stay unchanged.
 */
using ProtoBuf;

namespace JALDATIX {
    [ProtoContract(Name = @"EBehaviorState")]
    public enum EBehaviorState
    {
            
        [global::ProtoBuf.ProtoEnum(Name = @"State_None", Value = 0)]
        State_None = 0,
            
        [global::ProtoBuf.ProtoEnum(Name = @"State_Stand", Value = 1)]
        State_Stand = 1,
            
        [global::ProtoBuf.ProtoEnum(Name = @"State_Sit", Value = 2)]
        State_Sit = 2,
            
        [global::ProtoBuf.ProtoEnum(Name = @"State_Walk", Value = 3)]
        State_Walk = 3,
            
        [global::ProtoBuf.ProtoEnum(Name = @"State_Stop", Value = 4)]
        State_Stop = 4
    }
}
