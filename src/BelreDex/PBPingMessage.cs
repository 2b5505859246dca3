namespace BelreDex
{
    using System;
    using System.ComponentModel;
    using ProtoBuf;

    // ping 往返: the client's send time, echoed by the gateway; recv_time is filled in by the client
    [ProtoContract(Name="PBPingMessage"), Serializable]
    public class PBPingMessage
    {
        [ProtoMember(1, IsRequired=false, Name="send_time", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int send_time;

        [ProtoMember(2, IsRequired=false, Name="recv_time", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int recv_time;
    }
}
