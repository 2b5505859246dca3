/*
 * Initialises BuglyAgent in Awake with debug mode off and the Android app id, then enables its
 * exception handler.
 */
using UnityEngine;

public class BuglySDK : MonoBehaviour
{
    static string _BuglyiOSAppId = "YOUR_BUGLY_IOS_APP_ID";
    static string _BuglyAndroidAppId = "YOUR_BUGLY_ANDROID_APP_ID";

    void Awake()
    {

        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId(_BuglyAndroidAppId);
        BuglyAgent.EnableExceptionHandler();
        Debug.Log("init bugly!");
    }
}
