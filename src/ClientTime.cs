using System;

/// <summary>
/// The client's clock: times in seconds since 1970 (UTC) and their local date/time.
/// </summary>
public class ClientTime : SingletonBase<ClientTime>
{
    private static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public uint TickTime
    {
        get { return (uint)(DateTime.UtcNow - s_Epoch).TotalSeconds; }
    }

    public static DateTime GetCurDataTime()
    {
        return DateTime.Now;
    }

    public static DateTime GetDataTime(uint seconds)
    {
        return s_Epoch.AddSeconds(seconds).ToLocalTime();
    }
}
