/*
 * Runs one HTTP request at a time through Unity's WWW class and passes the outcome to a single
 * callback. StartRequestGet stores the URL, optional form, timeout and retry flag. It then starts
 * a coroutine that creates the WWW handle, using POST when a form is given and GET otherwise.
 * Update polls that handle every frame and reports a timeout, an error or the response text
 * through CallbackEvent, or restarts the request once when a retry was asked for. mDownloading
 * marks the busy period: it blocks a second request for the same base URL and drives HttpEnd.
 */
using UnityEngine;
using System.Collections;

//分离以后的http处理类
public class HttpAccessor : MonoBehaviour{

    public class THTTPCode
    {
        public const int SUCCESS = 1;
        public const int err_CreateHandle = -301;
        public const int err_TimeOut = -302;
        public const int err_Other = -399;
    }

    public delegate void ResponseDelegate(string response);

    private ResponseDelegate mCurrentCallback = null;
    private string mLastError = "";
    private string mUrl = "";
    private WWW mHttpHandler = null;
    private bool mDownloading = false;
    private bool mRetryOnce = false;
    /// <summary>
    /// Timeout in milliseconds, measured from mStartTime; zero or a negative value disables it.
    /// </summary>
    private int mTimeout = 0;
    /// <summary>
    /// Reset by every attempt, including the retry, so each attempt gets the full timeout.
    /// </summary>
    private System.DateTime mStartTime;

    private WWWForm m_PostForm = null;

    //整个的请求以及处理过程是否结束
    public bool HttpEnd
    {
        get { return !mDownloading; }
    }

    //判断该类型的请求现在是否已经存在
    public bool IsLoading(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            // An empty URL is reported as busy.
            return true;
        }

        if (mDownloading == true)
        {
            // Only the part before '?' is compared, so "a/b?x=1" counts as loading while mUrl is
            // "a/b?y=2". A '?' at index 0 is not stripped.
            int index = url.IndexOf('?');
            string newUrl = url;
            if (index > 0)
            {
                newUrl = url.Substring(0, index);
            }

            if (mUrl.Contains(newUrl))
            {
                return true;
            }
        }

        return false;
    }

    public bool StartRequestGet(string url, ResponseDelegate callback, int timeout, bool retryOnce = false, WWWForm postForm = null)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }

        if (IsLoading(url) == true)
        {
            return false;
        }

        mUrl = url;
        mLastError = "";
        mDownloading = true;
        m_PostForm = postForm;
        mRetryOnce = retryOnce;
        mTimeout = timeout;

        mCurrentCallback = callback;
        // The callback is stored before the request starts; Update invokes it and releases it.
        NewHttpRequst();
        return true;
    }

    //新建一个Http的请求
    void NewHttpRequst()
    {
        mStartTime = System.DateTime.Now;
        StartCoroutine(NewHttpRequstThroughWWW());
    }

    IEnumerator NewHttpRequstThroughWWW()
    {
        string httpUrl = mUrl;

        if (m_PostForm != null)
        {
            mHttpHandler = new WWW(httpUrl, m_PostForm);
        }
        else
        {
            mHttpHandler = new WWW(httpUrl);
        }
        // Waits until the handle finishes; Update reads the result, not this coroutine.
        yield return mHttpHandler;

        //下载文件过程中的错误可能和设备相关
        if (!string.IsNullOrEmpty(mHttpHandler.error))
        {
            Debug.LogError(mHttpHandler.error);
        }
    }

    private string AddRequestTime(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return string.Empty;
        }

        System.DateTime time = System.DateTime.Now;
        string timeStr = string.Format("{0:yyyyMMddHHmmssffff}", time);
        string newUrl = url;
        if (url.Contains("?"))
        {
            newUrl = string.Format("{0}&check_t3={1}", url, timeStr);
        }
        else
        {
            newUrl = string.Format("{0}?check_t3={1}", url, timeStr);
        }
        return newUrl;
    }

    void StartRetryOnce()
    {
        if (string.IsNullOrEmpty(mUrl))
        {
            return;
        }

        // Clearing the flag first means a second failure is reported instead of retried again.
        mRetryOnce = false;
        mDownloading = true;

        NewHttpRequst();
    }

    void CallbackEvent(string param)
    {
        if (mCurrentCallback == null)
            return;

        // The stored callback is cleared before it is invoked, so each callback runs at most once.
        ResponseDelegate callback = mCurrentCallback;
        mCurrentCallback = null;

        callback(param);

        callback = null;
    }

    void Update()
    {
        if (mDownloading == false)
            return;

        if (mHttpHandler == null)
            return;

        if (mHttpHandler.isDone == false)
        {
            // Example: with mTimeout 5000 and the request still open 5.2 s after mStartTime, the
            // callback receives "[error] -302".
            if (mTimeout > 0 && (System.DateTime.Now - mStartTime).TotalMilliseconds > mTimeout)
            {
                mLastError = "[error] " + THTTPCode.err_TimeOut;
                CallbackEvent(mLastError);
                mRetryOnce = false;
                mDownloading = false;
            }
            return;
        }

        if (!string.IsNullOrEmpty(mHttpHandler.error))
        {
            if (mCurrentCallback != null)
            {
                // A retry happens only while a callback is still waiting, and the first failure is
                // then not reported.
                if (mRetryOnce)
                {
                    StartRetryOnce();
                    return;
                }

                mLastError = "[error] " + mHttpHandler.error;

                CallbackEvent(mLastError);
            }
            mRetryOnce = false;
            mDownloading = false;
            return;
        }

        mRetryOnce = false;
        if (mCurrentCallback != null)
        {
            CallbackEvent(mHttpHandler.text);
        }
        mDownloading = false;
    }

    public void Reset()
    {
        // Returns to idle without touching mLastError, so LastError still gives the last failure.
        mUrl = "";
        mDownloading = false;
        mCurrentCallback = null;
        mRetryOnce = false;
        mHttpHandler = null;
    }

    public string LastError()
    {
        return mLastError;
    }
}
