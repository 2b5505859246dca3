namespace IxneLix.Common.Config
{
    using global::System;
    using ProtoBuf;
    using System.Xml.Serialization;
}
