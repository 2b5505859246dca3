/*
 * The game's wrapper of the platform SDK (sign-in, payment, share). Each call goes to the SDK, and the SDK's JSON
 * answer ({"state":0,...} on success) is handed to the delegate the caller set for it.
 */
using PlatformSDK;

public class SDKManager
{
    public delegate void InitFinished(string json);
    public delegate void LoginFinished(string json);
    public delegate void LogoutFinished(string json);
    public delegate void PayFinished(string json);
    public delegate void ShareFinished(string json);

    /// <summary>
    /// Created on first access. Every caller shares this one instance and therefore the handlers
    /// set on it.
    /// </summary>
    static SDKManager mInst = null;

    public static SDKManager instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new SDKManager();
            }
            return mInst;
        }
    }

    /// <summary>
    /// Init, login and logout handlers are set and cleared through the methods below. Pay and share
    /// handlers are public fields that callers assign directly.
    /// </summary>
    private InitFinished m_OnInitFinished;
    private LoginFinished m_OnLoginFinished;
    private LogoutFinished m_OnLogoutFinished;
    public PayFinished OnPayFinished;
    public ShareFinished OnShareFinished;

    public void SetInitFinishDelegate(InitFinished callback)
    {
        // Replaces any earlier handler; only one is kept per event.
        m_OnInitFinished = callback;
    }

    public void SetLoginFinishDelegate(LoginFinished callback)
    {
        m_OnLoginFinished = callback;
    }

    public void RemoveLoginFinishDelegate()
    {
        m_OnLoginFinished = null;
    }

    public void SetLogoutDelegate(LogoutFinished callback)
    {
        m_OnLogoutFinished = callback;
    }

    public void RemoveLogoutDelegate()
    {
        m_OnLogoutFinished = null;
    }

    public void Init(string loginAddr)
    {
        // The lambda reads the field when the SDK answers, not when Init is called, so a handler
        // set or removed in between is the one used; with none set, the answer is dropped.
        SDK.Init(loginAddr, json => { if (m_OnInitFinished != null) m_OnInitFinished(json); });
    }

    public void SDKLogin(string loginType = "")
    {
        SDK.Login(loginType, json => { if (m_OnLoginFinished != null) m_OnLoginFinished(json); });
    }

    public void SDKLogout()
    {
        SDK.Logout(json => { if (m_OnLogoutFinished != null) m_OnLogoutFinished(json); });
    }

    public void SDKPay(string payInfo)
    {
        // Same late lookup as Init, on the public field OnPayFinished.
        SDK.Pay(payInfo, json => { if (OnPayFinished != null) OnPayFinished(json); });
    }

    public void SDKShare(string platform, int shareType, string title, string titleUrl, string content, string url,
        string imgPath, string imgUrl, string sourceName, string sourceUrl)
    {
        SDK.Share(platform, shareType, title, titleUrl, content, url, imgPath, imgUrl, sourceName, sourceUrl,
            json => { if (OnShareFinished != null) OnShareFinished(json); });
    }

    /// <summary>
    /// Returns the SDK's answer directly, with no callback.
    /// </summary>
    public string SDKUrlScheme()
    {
        return SDK.UrlScheme();
    }
}
