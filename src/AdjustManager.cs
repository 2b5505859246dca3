/*
 * The game's wrapper of the Adjust SDK: init starts the SDK once, TrackEvent sends one event with its callback
 * parameters.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

public class AdjustManager
{
    const string AppToken = "YOUR_ADJUST_APP_TOKEN";

    static AdjustManager mInst = null;

    bool mStarted = false;

    /// <summary>
    /// Created on first access and kept in mInst, so every caller shares one instance and its
    /// mStarted flag.
    /// </summary>
    public static AdjustManager instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new AdjustManager();
            }
            return mInst;
        }
    }

    public void init()
    {
        if (mStarted)
        {
            return;
        }
        // The flag makes later calls return at once, so the SDK is started at most once per
        // instance.
        mStarted = true;
        // Debug builds report to the sandbox environment and release builds to production.
        Adjust.start(new AdjustConfig(AppToken, Debug.isDebugBuild ? AdjustEnvironment.Sandbox : AdjustEnvironment.Production));
    }

    public void TrackEvent(string token, Dictionary<string, string> callbackParams)
    {
        AdjustEvent adjustEvent = new AdjustEvent(token);
        // A null dictionary sends the event with no callback parameters.
        if (callbackParams != null)
        {
            foreach (var param in callbackParams)
            {
                adjustEvent.addCallbackParameter(param.Key, param.Value);
            }
        }
        Adjust.trackEvent(adjustEvent);
    }
}
