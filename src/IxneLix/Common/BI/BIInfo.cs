/*
 * Defines the common fields that every analytics event record carries: server, user and device
 * identity, network, client and resource versions, timestamps and an event name. Each event class
 * derives from it, sets Event in its constructor and adds its own details in a staData object.
 */
using UnityEngine;

namespace IxneLix.Common.BI
{
/// <summary>
/// Nothing here sets defaults, so strings stay null and numbers stay 0 until a caller fills them.
/// </summary>
public class BIBaseInfo
{
    /// <summary>
    /// 游戏服id，哪个服的玩家
    /// </summary>
    public string GameSvrId;
    /// <summary>
    /// 开始游戏时间，unix时间戳，精确到秒
    /// </summary>
    public long InstallTime;
    /// <summary>
    /// 平台用户id，如广告网络id。 
    /// </summary>
    public string Vopenid;
    /// <summary>
    /// 网络类型，如wifi
    /// </summary>
    public string Network;
    /// <summary>
    /// 玩家注册渠道，第一次使用的渠道，如google
    /// </summary>
    public string RegChannel;
    /// <summary>
    /// 设备唯一标识，
    /// </summary>
    public string DeviceId;
    /// <summary>
    /// 设备信息，如iPhone 6S
    /// </summary>
    public string SystemHardware;
    /// <summary>
    /// 版本信息，如iOS 9
    /// </summary>
    public string SystemSoftware;
    /// <summary>
    /// 日志记录时间：每次记录更新当前时间戳，unix时间戳，精确到秒
    /// </summary>
    public ulong DtEventTime;
    /// <summary>
    /// 客户端IP地址
    /// </summary>
    public string UserIp;
    /// <summary>
    /// 客户端版本号
    /// </summary>
    public string ClientVersion;
    /// <summary>
    /// 客户端资源版本号 
    /// </summary>
    public string ClientResourceVersion;
    /// <summary>
    /// 预留字段，每一位用于表示特殊情况:第0位表示是否离线数据。
    /// </summary>
    public int ReservedFlag;
    /// <summary>
    /// 消息类型
    /// </summary>
    public string Event;
}
}
