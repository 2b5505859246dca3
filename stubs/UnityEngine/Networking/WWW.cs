// Stand-in for the Unity engine: WWW and WWWForm. A request runs for real on a background thread (HttpWebRequest for
// http/https, the file system for file:// and plain paths) and the coroutine that yields it resumes on the first frame
// after it finished. Host names are mapped through EngineHost.Hosts before connecting (a value may carry ":port" and
// a scheme).
// A downloaded asset bundle is a zip archive of a folder laid out like Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        long m_Expected = -1, m_Received;
        HttpWebRequest m_Request;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            var t = new Thread(() => Run(postData, headers)) { IsBackground = true, Name = "WWW " + url };
            t.Start();
        }

        public string url => m_Url;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : m_Expected > 0 ? Mathf.Clamp01((float)m_Received / m_Expected) : 0f;
        public string error => m_Done ? m_Error : null;
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        /// <summary>
        /// Makes a clip with AudioClip.Create from the url's file name (44100 samples, one channel,
        /// 44100 Hz) and never reads the downloaded bytes, while Unity builds the clip from the
        /// download.
        /// </summary>
        public AudioClip GetAudioClip() => AudioClip.Create(Path.GetFileNameWithoutExtension(m_Url), 44100, 1, 44100, false);

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle != null || !m_Done || m_Error != null) return m_Bundle;
                var b = m_Bytes;
                if (b.Length >= 4 && b[0] == 'P' && b[1] == 'K' && b[2] == 3 && b[3] == 4)
                {
                    var dir = Path.Combine(Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N"));
                    using (var zip = new ZipArchive(new MemoryStream(b)))
                        foreach (var e in zip.Entries)
                        {
                            var dest = Path.Combine(dir, e.FullName);
                            if (e.FullName.EndsWith("/")) { Directory.CreateDirectory(dest); continue; }
                            Directory.CreateDirectory(Path.GetDirectoryName(dest));
                            using (var s = e.Open()) using (var f = File.Create(dest)) s.CopyTo(f);
                        }
                    m_Bundle = AssetBundle.LoadFromFile(dir);
                }
                else if (LocalPath(m_Url) is string path) m_Bundle = AssetBundle.LoadFromFile(path);
                return m_Bundle;
            }
        }

        public override bool keepWaiting => !m_Done;

        public void Dispose()
        {
            try { m_Request?.Abort(); } catch (Exception) { }
        }

        /// <summary>The file a file:// url or a plain path names (null for network urls).</summary>
        static string LocalPath(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            return url.Contains("://") ? null : url;
        }

        void Run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var path = LocalPath(m_Url);
                if (path != null)
                {
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                    return;
                }
                m_Request = (HttpWebRequest)WebRequest.Create(HostMap.Map(new Uri(m_Url)));
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) m_Request.ContentType = h.Value;
                        else m_Request.Headers[h.Key] = h.Value;
                    }
                if (postData != null)
                {
                    m_Request.Method = "POST";
                    if (m_Request.ContentType == null) m_Request.ContentType = "application/x-www-form-urlencoded";
                    m_Request.ContentLength = postData.Length;
                    using (var s = m_Request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse response;
                try { response = (HttpWebResponse)m_Request.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse r)
                {
                    response = r;
                    m_Error = (int)r.StatusCode + " " + r.StatusDescription;
                }
                using (response)
                using (var s = response.GetResponseStream())
                {
                    m_Expected = response.ContentLength;
                    var ms = new MemoryStream();
                    var buf = new byte[16384];
                    int n;
                    while ((n = s.Read(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); m_Received += n; }
                    m_Bytes = ms.ToArray();
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally { m_Done = true; }
        }

        internal static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }

    /// <summary>Form data for a WWW post: url-encoded, or multipart once binary data is added (as the engine does).</summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string file, string mime)> m_Parts = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        /// <summary>
        /// Only this two-argument form exists here, with a fixed file name and mime type, while
        /// Unity's AddBinaryData also takes a file name and a mime type.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) => m_Parts.Add((fieldName, contents, "file.dat", "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Parts.Count > 0 ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void Write(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                if (m_Parts.Count == 0)
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                        Write((i > 0 ? "&" : "") + WWW.EscapeURL(m_Fields[i].Key) + "=" + WWW.EscapeURL(m_Fields[i].Value));
                    return ms.ToArray();
                }
                foreach (var f in m_Fields)
                    Write("--" + m_Boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var p in m_Parts)
                {
                    Write("--" + m_Boundary + "\r\nContent-Type: " + p.mime + "\r\nContent-disposition: form-data; name=\"" + p.name + "\"; filename=\"" + p.file + "\"\r\n\r\n");
                    ms.Write(p.data, 0, p.data.Length);
                    Write("\r\n");
                }
                Write("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    /// <summary>Maps a url's host through EngineHost.Hosts (a value "address", "address:port" or "scheme://address:port",
    /// the last e.g. for an https address served as plain http on this machine).</summary>
    internal static class HostMap
    {
        internal static Uri Map(Uri uri)
        {
            string to;
            lock (EngineHost.Hosts)
                if (!EngineHost.Hosts.TryGetValue(uri.Host, out to)) return uri;
            var b = new UriBuilder(uri);
            int colon = to.LastIndexOf(':');
            if (to.Contains("://")) { var t = new Uri(to); b.Scheme = t.Scheme; b.Host = t.Host; b.Port = t.Port; }
            else if (colon > 0 && int.TryParse(to.Substring(colon + 1), out int port)) { b.Host = to.Substring(0, colon); b.Port = port; }
            else b.Host = to;
            return b.Uri;
        }
    }
}
