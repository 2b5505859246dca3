// Stand-in for the system's web browser, which Application.OpenURL hands an address to. It opens the page once the
// engine's current frame is over (the program goes on meanwhile) and follows the page's redirects, each host mapped
// through EngineHost.Hosts as for WWW. It loads only pages on this machine or on a host that EngineHost.Hosts maps;
// any other address is only logged. Pages are not shown: what a page asks of its user stays undone.
using System;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    internal static class Browser
    {
        internal static void Open(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return;
            int frame = Time.frameCount;
            new Thread(() =>
            {
                while (Time.frameCount == frame) Thread.Sleep(10);
                Load(uri);
            }) { IsBackground = true, Name = "Browser " + url }.Start();
        }

        static bool OnThisMachine(Uri uri)
        {
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return false;
            if (uri.IsLoopback) return true;
            lock (EngineHost.Hosts) return EngineHost.Hosts.ContainsKey(uri.Host);
        }

        static void Load(Uri uri)
        {
            for (int hops = 0; uri != null && hops < 10; hops++)
            {
                if (!OnThisMachine(uri))
                {
                    Debug.Log("Browser: not opened (not on this machine): " + uri.AbsoluteUri);
                    return;
                }
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(HostMap.Map(uri));
                    request.AllowAutoRedirect = false;
                    HttpWebResponse response;
                    try { response = (HttpWebResponse)request.GetResponse(); }
                    catch (WebException e) when (e.Response is HttpWebResponse r) { response = r; }
                    using (response)
                    {
                        int status = (int)response.StatusCode;
                        Debug.Log("Browser: " + uri.AbsoluteUri + " -> " + status);
                        string location = response.Headers[HttpResponseHeader.Location];
                        uri = status / 100 == 3 && location != null ? new Uri(uri, location) : null;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("Browser: " + uri.AbsoluteUri + ": " + e.Message);
                    return;
                }
            }
        }
    }
}
