// Stand-in for the game's servers, on one process: an HTTP port (login/save at /login, the analytics upload at /bi,
// the level server at /, files for the resource update from a folder, the editor's sign-in) and the socket gateway.
// What it is sent it keeps in memory, and it answers from that. The sign-in grants one local account at each step: the
// provider's page sends the browser back with a new code, its token endpoint trades a code it gave for an access token,
// and the level server's /getGoogleDriveAPIBack trades an access token it gave for the account's device token, time
// and user id; an unknown code or token is refused (invalid_grant, {"code":401}).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        public string Address = "127.0.0.1";
        /// <summary>Ports to listen on; 0 takes a free one (read back after Start).</summary>
        public int HttpPort = 13001;
        public int SocketPort = 13002;
        /// <summary>Folder served to GET requests (the update control and the resource files); none if null.</summary>
        public string FilesRoot;

        public readonly LoginService Login = new LoginService();
        public readonly LevelService Levels = new LevelService();
        /// <summary>Analytics files received: name and content, in order.</summary>
        public readonly List<KeyValuePair<string, byte[]>> Analytics = new List<KeyValuePair<string, byte[]>>();
        /// <summary>The user id of the local account the sign-in grants.</summary>
        public const int LocalUserId = 1;
        public Gateway Gateway { get; private set; }

        HttpListener m_Http;
        Thread m_HttpThread;
        readonly HashSet<string> m_Codes = new HashSet<string>(), m_Tokens = new HashSet<string>();

        public void Start()
        {
            if (HttpPort == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Parse(Address), 0);
                probe.Start();
                HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_Http = new HttpListener();
            m_Http.Prefixes.Add(string.Format("http://{0}:{1}/", Address, HttpPort));
            m_Http.Start();
            m_HttpThread = new Thread(Serve) { IsBackground = true, Name = "GameServer http" };
            m_HttpThread.Start();
            Gateway = new Gateway(IPAddress.Parse(Address), SocketPort);
            SocketPort = Gateway.Port;
        }

        public void Dispose()
        {
            try { m_Http?.Close(); } catch (ObjectDisposedException) { }
            Gateway?.Dispose();
        }

        void Serve()
        {
            while (m_Http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_Http.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            int status = 200;
            byte[] reply;
            string type = "application/octet-stream", location = null;
            try
            {
                byte[] body;
                using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
                string path = req.Url.AbsolutePath;
                if (req.HttpMethod == "GET" && req.QueryString["redirect_uri"] != null)
                {
                    // the sign-in provider's page: the local account signs in; back to the client's redirect_uri with a code
                    string back = req.QueryString["redirect_uri"], state = req.QueryString["state"], code = NewSecret(m_Codes);
                    location = back + (back.Contains("?") ? "&" : "?") + "code=" + code + (state == null ? "" : "&state=" + Uri.EscapeDataString(state));
                    status = 302;
                    reply = new byte[0];
                }
                else if (req.HttpMethod == "POST" && (req.ContentType ?? "").StartsWith("application/x-www-form-urlencoded")
                    && Array.Exists(Encoding.UTF8.GetString(body).Split('&'), p => p.StartsWith("grant_type=")))
                {
                    // the sign-in provider's token endpoint: a code it gave, once, for an access token
                    type = "application/json";
                    string code = Uri.UnescapeDataString(Array.Find(Encoding.UTF8.GetString(body).Split('&'), p => p.StartsWith("code=")) ?? "code=").Substring(5);
                    bool known;
                    lock (m_Codes) known = m_Codes.Remove(code);
                    if (known)
                        reply = Encoding.UTF8.GetBytes("{\"access_token\":\"" + NewSecret(m_Tokens) + "\",\"token_type\":\"Bearer\",\"expires_in\":3600}");
                    else
                    {
                        status = 400;
                        reply = Encoding.UTF8.GetBytes("{\"error\":\"invalid_grant\"}");
                    }
                }
                else if (req.HttpMethod == "POST" && path == "/getGoogleDriveAPIBack")
                {
                    // the level server's sign-in: an access token the provider gave, for the local account's device token
                    type = "application/json";
                    var token = LitJson.JsonMapper.ToObject(Encoding.UTF8.GetString(body));
                    string access = token.ContainsKey("access_token") ? (string)token["access_token"] : null;
                    bool known;
                    lock (m_Tokens) known = access != null && m_Tokens.Contains(access);
                    reply = Encoding.UTF8.GetBytes(!known ? "{\"code\":401}" : string.Format(
                        "{{\"code\":200,\"md5Token\":\"{0}\",\"timestamp\":{1},\"user\":{{\"id\":{2}}}}}",
                        Md5(access + (token.ContainsKey("device_id") ? (string)token["device_id"] : "")), DateTimeOffset.UtcNow.ToUnixTimeSeconds(), LocalUserId));
                }
                else if (req.HttpMethod == "POST" && path == "/login")
                    reply = Login.Handle(body);
                else if (req.HttpMethod == "POST" && path == "/bi")
                {
                    type = "application/json";
                    var file = Multipart.Parse(req.ContentType, body, "file");
                    if (file.Value == null) reply = Encoding.UTF8.GetBytes("{\"code\":400}");
                    else
                    {
                        lock (Analytics) Analytics.Add(file);
                        reply = Encoding.UTF8.GetBytes("{\"code\":200}");
                    }
                }
                else if (req.HttpMethod == "POST")
                {
                    var head = Multipart.Parse(req.ContentType, body, "head");
                    if (head.Value == null) { status = 400; reply = new byte[0]; }
                    else reply = Levels.Handle(head.Value);
                }
                else
                {
                    string file = FilesRoot == null ? null : Path.GetFullPath(Path.Combine(FilesRoot, Uri.UnescapeDataString(path).TrimStart('/')));
                    if (file != null && file.StartsWith(Path.GetFullPath(FilesRoot), StringComparison.Ordinal) && File.Exists(file))
                        reply = File.ReadAllBytes(file);
                    else { status = 404; reply = Encoding.UTF8.GetBytes("not found"); }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + req.Url + ": " + e);
                status = 500;
                reply = Encoding.UTF8.GetBytes(e.Message);
            }
            Console.WriteLine("{0} {1} -> {2}", req.HttpMethod, req.Url.AbsolutePath, status);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                if (location != null) ctx.Response.RedirectLocation = location;
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        /// <summary>A new random secret, kept in the set it is issued from.</summary>
        static string NewSecret(HashSet<string> issued)
        {
            string secret = Guid.NewGuid().ToString("N");
            lock (issued) issued.Add(secret);
            return secret;
        }

        static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }
    }

    /// <summary>Reads one part of a multipart/form-data body.</summary>
    static class Multipart
    {
        /// <summary>The named part: its file name (or the name) and content; a null content if there is none.</summary>
        public static KeyValuePair<string, byte[]> Parse(string contentType, byte[] body, string name)
        {
            int b = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0) return default(KeyValuePair<string, byte[]>);
            string boundary = contentType.Substring(b + 9).Split(';')[0].Trim().Trim('"');
            byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
            int pos = IndexOf(body, delim, 0);
            while (pos >= 0)
            {
                int start = pos + delim.Length;
                if (start + 2 <= body.Length && body[start] == '-' && body[start + 1] == '-') break;
                int next = IndexOf(body, delim, start);
                if (next < 0) break;
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headEnd < 0 || headEnd > next) break;
                string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                int end = next;
                if (end >= 2 && body[end - 2] == '\r' && body[end - 1] == '\n') end -= 2;
                if (Param(head, "name") == name)
                {
                    var data = new byte[end - headEnd - 4];
                    Array.Copy(body, headEnd + 4, data, 0, data.Length);
                    return new KeyValuePair<string, byte[]>(Param(head, "filename") ?? name, data);
                }
                pos = next;
            }
            return default(KeyValuePair<string, byte[]>);
        }

        static string Param(string head, string key)
        {
            foreach (var piece in head.Split(';', '\r', '\n'))
            {
                var p = piece.Trim();
                if (p.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase)) return p.Substring(key.Length + 1).Trim('"');
            }
            return null;
        }

        static int IndexOf(byte[] data, byte[] what, int from)
        {
            for (int i = from; i <= data.Length - what.Length; i++)
            {
                int j = 0;
                while (j < what.Length && data[i + j] == what[j]) j++;
                if (j == what.Length) return i;
            }
            return -1;
        }
    }
}
