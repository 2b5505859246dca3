/*
 * Runs an OAuth authorization-code login through the system browser and turns the result into an
 * M3LoginToken handed to HttpMessageClient. StartLoginGoogle stops earlier coroutines and starts
 * BeginAuthCode, which opens the consent page, waits on a LoopbackServer for the redirect, checks
 * the returned state and then runs BeginAuthToken as a nested coroutine. BeginAuthToken swaps the
 * code for tokens at the token endpoint, adds the device id, posts the token JSON to a separate
 * server and, on a code of 200, builds the login token from the md5Token, timestamp and user id in
 * the reply. The checked failures end the run after at most a log line, leaving the previous
 * m_M3LoginToken in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Text;
using System.Security.Cryptography;
using IxneLix.Common.Utility;
using LitJson;
using IxneLix.Match3;
using IxneLix.Common.Match3;

namespace IxneLix.Login
{
    public class LoginManager : MonoBehaviourSingle<LoginManager>
    {
        /// <summary>
        /// Placeholders are filled by position, not by their order in the text: {0} is the escaped
        /// scope, {1} the redirect URL, {2} the client id and {3} the state, matching the argument
        /// order in BeginAuthCode.
        /// </summary>
        static string m_AuthCodeAddr = "https://accounts.google.com/o/oauth2/v2/auth?" +
            "scope={0}&response_type=code&state={3}&redirect_uri={1}&client_id={2}";
        static string m_AuthTokenAddr = "https://www.googleapis.com/oauth2/v4/token";
        static string m_ManagerAddr = "http://levels.example:13001/getGoogleDriveAPIBack";
        string m_ClietnId = "YOUR_GOOGLE_CLIENT_ID";
        string m_ClientSecret = "YOUR_GOOGLE_CLIENT_SECRET";
        string m_Scope = "https://www.googleapis.com/auth/drive email openid profile";
        /// <summary>
        /// Used three ways: as redirect_uri in the consent URL, as the LoopbackServer prefix, and
        /// as redirect_uri in the token request, which OAuth requires to match the one sent with
        /// the consent request.
        /// </summary>
        string m_RedirectUrl = "http://localhost:25667/";
        int m_loopBackPort = 25667;
        /// <summary>
        /// Mirrors the token endpoint's JSON reply, which LitJson fills by matching member names;
        /// device_id is not part of that reply but is set afterwards so the whole object can be
        /// forwarded as one JSON body.
        /// </summary>
        class GoogleToken
        {
            public string access_token;
            public string token_type;
            public int expires_in;
            public string refresh_token;
            public string id_token;
            public string device_id;
        }
        GoogleToken m_GoogleToken;
        /// <summary>
        /// Returns the token from the most recent successful run; a failed or unfinished login
        /// leaves the earlier value, or null if no run has succeeded.
        /// </summary>
        public M3LoginToken M3LoginToken { get { return m_M3LoginToken; } }

        /// <summary>
        /// Hands null to the message client first, then stops every coroutine on this component so
        /// an earlier login waiting on its own listener does not continue alongside the fresh
        /// BeginAuthCode.
        /// </summary>
        public void StartLoginGoogle()
        {
            var instance = HttpMessageClient.GetInstance();
            instance.SetLoginToken(null);
            this.StopAllCoroutines();
            this.StartCoroutine(this.BeginAuthCode());
        }

        public IEnumerator BeginAuthCode()
        {
            int loopBackPort = this.m_loopBackPort++;
            string state = NewState();
            string authUrl = string.Format( m_AuthCodeAddr, System.Uri.EscapeUriString( m_Scope ), m_RedirectUrl, m_ClietnId, state );
            Application.OpenURL( authUrl );

            string[] prefixes = { m_RedirectUrl };
            LoopbackServer lb = new LoopbackServer( prefixes );
            yield return lb;//等待服务器监听完成

            string code = lb.GetAuthCode();//从监听回调中拿到code
            // The state from the redirect must equal the one generated for this request, compared
            // ordinally; a missing state reads as null and also fails, ending the coroutine before
            // the code is used.
            if ( !string.Equals( lb.GetState(), state, StringComparison.Ordinal ) )
            {
                Debug.Log( "OAuth state mismatch" );
                yield break;
            }
            // Yielding the IEnumerator runs BeginAuthToken as a nested coroutine, so this
            // coroutine resumes only after the token exchange and the server post have finished.
            yield return this.BeginAuthToken( code );
        }

        /// <summary>
        /// Makes a 32-character uppercase hex string from 16 random bytes; for example bytes 0A FF
        /// ... become "0A-FF-..." from BitConverter and "0AFF..." once the dashes are removed.
        /// </summary>
        private static string NewState()
        {
            byte[] bytes = new byte[16];
            RandomNumberGenerator.Create().GetBytes( bytes );
            return BitConverter.ToString( bytes ).Replace( "-", "" );
        }

        /// <summary>
        /// Performs two requests in sequence; the first WWW is disposed on both its failure path
        /// and its success path before the method waits on the second.
        /// </summary>
        public IEnumerator BeginAuthToken( string code )
        {
            string redirectUri = System.Uri.EscapeUriString( m_RedirectUrl );
            WWWForm form = new WWWForm();
            form.AddField( "code", code );
            form.AddField( "client_id", m_ClietnId );
            form.AddField( "grant_type", "authorization_code" );
            form.AddField( "redirect_uri", redirectUri );
            form.AddField( "client_secret", m_ClientSecret );

            m_HttpHandle = new WWW( m_AuthTokenAddr, form );
            yield return m_HttpHandle;//等待post返回

            // Cleared before parsing so that a failed parse, which only logs its exception, leaves
            // null and stops the run instead of reusing a token from an earlier run.
            m_GoogleToken = null;
            try
            {
                m_GoogleToken = JsonMapper.ToObject<GoogleToken>( this.m_HttpHandle.text );//格式化post的Response
            }
            catch ( Exception e )
            {
                Debug.Log( e );
            }
            if ( m_GoogleToken == null )
            {
                m_HttpHandle.Dispose();
                yield break;
            }
            // The device identifier is added before serializing, so the forwarded JSON carries the
            // token fields plus device_id; passing a byte array makes WWW send a POST.
            m_GoogleToken.device_id = SystemInfo.deviceUniqueIdentifier;
            WWW m_ManagerPostHandle = new WWW( m_ManagerAddr, Encoding.UTF8.GetBytes( JsonMapper.ToJson( m_GoogleToken ) ) );
            m_HttpHandle.Dispose();

            yield return m_ManagerPostHandle;//等待服务器识别完成
            // A missing key, non-numeric value or non-dictionary reply throws inside this try and
            // is only written to the console; because this is an iterator, the finally block also
            // runs when the code check below exits with yield break, so the second request is
            // disposed on every path that reaches this try.
            try
            {
                Dictionary<string, object> rsDic = MiniJSON.Json.Deserialize( m_ManagerPostHandle.text ) as Dictionary<string, object>;
                // MiniJSON returns numbers as long or double, so the value passes through ToString
                // and int.Parse: 200 becomes "200" and then 200, while a fractional value such as
                // 200.5 or a number beyond int range throws and lands in the catch.
                int retCode = int.Parse( rsDic["code"].ToString() );
                if ( retCode != 200 )
                {
                    yield break;
                }
                // The login token is built only after the 200 check and is handed to
                // HttpMessageClient only after the md5Token, timestamp and user id have all
                // parsed.
                m_M3LoginToken = new M3LoginToken();
                m_M3LoginToken.device_token = rsDic["md5Token"].ToString();
                m_M3LoginToken.timestamp = int.Parse( rsDic["timestamp"].ToString() );
                Dictionary<string, object> user = rsDic["user"] as Dictionary<string, object>;
                m_M3LoginToken.user = new M3LoginToken.User();
                m_M3LoginToken.user.id = int.Parse( user["id"].ToString() );
                var instance = HttpMessageClient.GetInstance();
                instance.SetLoginToken(m_M3LoginToken);
            }
            catch ( Exception e )
            {
                Console.WriteLine( e );
            }
            finally
            {
                m_ManagerPostHandle.Dispose();
            }
        }
        /// <summary>
        /// 认证秘钥
        /// </summary>
        M3LoginToken m_M3LoginToken;
        /// <summary>
        /// 获取谷歌code与token Web请求
        /// </summary>
        WWW m_HttpHandle;
    }
}
