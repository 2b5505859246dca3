// Stand-in for the Adjust attribution SDK (com.adjust.sdk): there is no attribution server; the SDK keeps the config it
// was started with and the events tracked since, and logs each.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }

    public class AdjustConfig
    {
        internal readonly string appToken;
        internal readonly AdjustEnvironment environment;
        public AdjustConfig(string appToken, AdjustEnvironment environment) { this.appToken = appToken; this.environment = environment; }
    }

    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal readonly Dictionary<string, string> callbackParameters = new Dictionary<string, string>();
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
        public void addCallbackParameter(string key, string value) { callbackParameters[key] = value; }
    }

    public static class Adjust
    {
        static AdjustConfig s_Config;
        static readonly List<AdjustEvent> s_Tracked = new List<AdjustEvent>();

        public static void start(AdjustConfig adjustConfig)
        {
            // In this stub, start only keeps the config and logs it. The Adjust SDK also starts
            // tracking sessions with Adjust's servers.
            s_Config = adjustConfig;
            Debug.Log("Adjust started (" + adjustConfig.environment + ")");
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (s_Config == null) { Debug.LogWarning("Adjust not started: event " + adjustEvent.eventToken + " dropped"); return; }
            // In this stub, an event is only kept in a list and logged. The Adjust SDK sends it to
            // Adjust's servers.
            s_Tracked.Add(adjustEvent);
            Debug.Log("Adjust event " + adjustEvent.eventToken + " (" + adjustEvent.callbackParameters.Count + " parameters)");
        }
    }
}
