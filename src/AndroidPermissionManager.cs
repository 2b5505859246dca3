/*
 * Walks a fixed list of Android storage permissions one at a time, then loads the "LaunchGame"
 * scene. Awake fills a queue and calls RequestNextOrLaunch, which dequeues one permission and
 * starts a coroutine that either skips a granted permission or asks the plugin class for it. The
 * result handlers take it from there: allowing resumes the queue, a denial shows a tip with a
 * retry button, and a permanent denial or an error leads to the app settings screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Implement permission requests. At now, only read and write external storage strategy is implemented.
/// AndroidPermissionManager use a queue to hold permission requests, it performs one by one.
/// </summary>
public class AndroidPermissionManager : MonoBehaviour
{
    public Text TipText;
    public Button ContinueBtn;
    private const string PackageName = "com.ixnelix.match3game.libandroidplugin.PermissionManager";

    /// <summary>
    /// Static, so one set of callbacks is shared; each RequestPermission call overwrites the
    /// previous set, and every result handler clears them after invoking its own.
    /// </summary>
    private static Action onAllowCallback;
    private static Action onDenyCallback;
    private static Action onDenyAndNeverAskAgainCallback;
    private static Action onErrorCallback;

    private AndroidPermission[] _necessaryPermissionList = new AndroidPermission[]
    {
        AndroidPermission.READ_EXTERNAL_STORAGE,
        AndroidPermission.WRITE_EXTERNAL_STORAGE,
    };

    private Queue<AndroidPermission> _permissions = new Queue<AndroidPermission>();

    void Awake()
    {
      
        // Keeps this object, with its queue and handlers, alive when RequestNextOrLaunch loads the
        // next scene.
        DontDestroyOnLoad(gameObject);

        for (int i = 0; i < _necessaryPermissionList.Length; i++)
        {
            _permissions.Enqueue(_necessaryPermissionList[i]);
        }

        RequestNextOrLaunch();
    }

    /// <summary>
    /// Each call consumes one queued permission, and the queue only shrinks, so once every entry is
    /// granted or skipped the launch scene loads. A denied permission is not re-enqueued; it is
    /// retried through the button set up in OnDeny.
    /// </summary>
    private void RequestNextOrLaunch()
    {
        if (_permissions.Count > 0)
        {
            var permissionStr = GetPermissionStr(_permissions.Dequeue());
            StartCoroutine(RequestPermissionAsync(permissionStr));
        }
        else
        {
            SceneManager.LoadScene("LaunchGame");
        }
    }

    private IEnumerator RequestPermissionAsync(string permissionStr)
    {
        yield return null;

        // A granted permission produces no prompt and moves straight to the next entry; otherwise
        // the queue waits until a result handler calls RequestNextOrLaunch.
        if (!IsPermitted(permissionStr))
        {
            RequestPermission(permissionStr);
        }
        else
        {
            RequestNextOrLaunch();
        }
    }

    private IEnumerator OpenPermissionSettingAsync()
    {
        yield return null;
        OpenPermissionSetting();
    }

    public static bool IsPermitted(string permissionStr)
    {
        using (var permissionClass = new AndroidJavaClass(PackageName))
        {
            return permissionClass.CallStatic<bool>("hasPermission", permissionStr);
        }
    }

    /// <summary>
    /// Callbacks are stored after the plugin call returns and default to null, so the queued flow
    /// in this class runs with no extra actions.
    /// </summary>
    public static void RequestPermission(string permissionStr, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null, Action onError = null)
    {
        using (var permissionClass = new AndroidJavaClass(PackageName))
        {
            permissionClass.CallStatic("requestPermission", permissionStr);
            onAllowCallback = onAllow;
            onDenyCallback = onDeny;
            onDenyAndNeverAskAgainCallback = onDenyAndNeverAskAgain;
            onErrorCallback = onError;
        }
    }

    /// <summary>
    /// Builds an Intent for the system application details screen of the current package through
    /// JNI calls and starts it; any exception is logged rather than thrown, so callers never see a
    /// failure.
    /// </summary>
    public static void OpenPermissionSetting()
    {
        try
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string packageName = activity.Call<string>("getPackageName");
                Debug.LogError("getPackageName " + packageName);

                using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                {
                    Debug.LogError("android.net.Uri ");
                    using (var uri = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null))
                    {
                        Debug.LogError("fromParts");
                        using (var intent = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uri))
                        {
                            intent.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
                            // FLAG_ACTIVITY_NEW_TASK
                            intent.Call<AndroidJavaObject>("setFlags", 0x10000000);
                            activity.Call("startActivity", intent);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Uses the enum member name, e.g. READ_EXTERNAL_STORAGE gives
    /// "android.permission.READ_EXTERNAL_STORAGE", so members must match the platform names
    /// exactly.
    /// </summary>
    private static string GetPermissionStr(AndroidPermission permission)
    {
        return "android.permission." + permission.ToString();
    }

    private void OnAllow(string permissionStr)
    {
        onAllowCallback?.Invoke();
        ResetAllCallBacks();

        // Hides any tip or button left over from an earlier denial before moving on.
        TipText.gameObject.SetActive(false);
        ContinueBtn.gameObject.SetActive(false);

        RequestNextOrLaunch();
    }

    private void OnDeny(string permissionStr)
    {
        onDenyCallback?.Invoke();
        ResetAllCallBacks();

        TipText.gameObject.SetActive(true);
        TipText.text = "In order to keep game running. Please make sure allow the following permission requests.";
        ContinueBtn.gameObject.SetActive(true);
        // Removing old listeners keeps repeated denials from stacking retry handlers; the retry
        // re-requests this same permission, which is no longer in the queue.
        ContinueBtn.onClick.RemoveAllListeners();
        ContinueBtn.onClick.AddListener(() => StartCoroutine(RequestPermissionAsync(permissionStr)));
    }

    private void OnDenyAndNeverAskAgain(string permissionStr)
    {
        onDenyAndNeverAskAgainCallback?.Invoke();
        ResetAllCallBacks();

        TipText.gameObject.SetActive(true);
        TipText.text = "Because you denied the permission request. The application will quit without necessary persmissions. But you also can allow the permission from setting UI, you should reboot the application after you allow the permissions.";
        ContinueBtn.gameObject.SetActive(true);
        ContinueBtn.onClick.RemoveAllListeners();
        // The button only opens settings and the queue does not resume, hence the tip asks for a
        // restart after granting.
        ContinueBtn.onClick.AddListener(() => StartCoroutine(OpenPermissionSettingAsync()));
    }

    private void OnError(string permissionStr)
    {
        onErrorCallback?.Invoke();
        ResetAllCallBacks();

        // An error skips the tip and goes straight to the settings screen; the queue does not
        // advance.
        StartCoroutine(OpenPermissionSettingAsync());
    }

    private void ResetAllCallBacks()
    {
        onAllowCallback = null;
        onDenyCallback = null;
        onDenyAndNeverAskAgainCallback = null;
        onErrorCallback = null;
    }
}
