/*
 * Sends protobuf requests to a game server over HTTP POST and routes each reply to a callback
 * registered under its response message id. RequestForCalling makes sure a user id is present,
 * registers a typed callback under the request id plus 4096, and then sends. SendHttpRequest wraps
 * the serialized body in a PBHttpMessage and posts it with the login fields. RoutineHttpRequest
 * decodes the reply header and calls the callback stored for its msg_id. Login state set by
 * SetLoginToken is shared by every request and persisted across runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using LitJson;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Login;
using IxneLix.Common.Config;
using IxneLix.Match3;
using MatchGame.MatchEditor;

namespace IxneLix.Common.Match3
{
    /// <summary>
    /// http请求:客户端相对服务端
    /// </summary>
    public class HttpMessageClient : MonoBehaviourSingleton<HttpMessageClient>
    {
        /// <summary>
        /// Raw callback form stored in m_MsgCallbacks; it receives the decoded reply header, whose
        /// body is still serialized.
        /// </summary>
        public delegate void MemoryStreamDelegate(PBHttpMessage msg);
        public delegate void ProtoBufDelegate<T>(PBHttpMessage msgHeader, T pb);


        private const string m_Url = "http://dev.game-server.example:13001";

        int m_UserId;
        int m_Timestamp;

        string m_DeviceToken;
        int m_SessionSeq;
        string m_AppId = "1001";
        string m_ChannelId = "2001";
        /// <summary>
        /// Holds one callback per message id; a later Register for the same id replaces the earlier
        /// one, and entries stay after they fire.
        /// </summary>
        private Dictionary<int, MemoryStreamDelegate> m_MsgCallbacks = new Dictionary<int, MemoryStreamDelegate>();
       
        /// <summary>
        /// Every send reuses these objects; SendHttpRequest clears the streams first and copies
        /// their bytes out with ToArray, so a reply still in flight is unaffected by the next send.
        /// </summary>
        private MemoryStream m_DataHeader = new MemoryStream();
        private MemoryStream m_DataBody = new MemoryStream();
        private PBHttpMessage m_HttpMessage = new PBHttpMessage();
        private PBMessageEmpty m_Empty = new PBMessageEmpty();

        public void SetLoginToken(M3LoginToken token)
        {
            // A null token clears only the user id, which alone makes HasToken false; the
            // timestamp and device token keep their old values.
            if (token == null)
            {
                m_UserId = 0;
                return;
            }
            m_UserId = token.user.id;

            m_Timestamp =token.timestamp;

            m_DeviceToken = token.device_token;

            // Only a nonzero user id is persisted, under the keys token, token1 and token2 that
            // GetTokenNow reads back.
            if(m_UserId !=0)
            {
                PlayerPrefs.SetInt("token", m_UserId);
                PlayerPrefs.SetInt("token1", m_Timestamp);
                PlayerPrefs.SetString("token2", m_DeviceToken);
                PlayerPrefs.Save();
            }
        }

        private bool HasToken()
        {
            return m_UserId != 0;
        }

        private bool GetTokenNow()
        {
            // Falls back to the values saved by SetLoginToken; if none were saved or the saved id
            // is zero, Google login starts and the caller's request is dropped rather than queued.
            if(PlayerPrefs.HasKey("token"))
            {
                m_UserId = PlayerPrefs.GetInt("token");

                m_Timestamp = PlayerPrefs.GetInt("token1");

                m_DeviceToken = PlayerPrefs.GetString("token2");
            }

            if (m_UserId == 0)
            {
                LoginManager.GetInstance().StartLoginGoogle();
                return false;
            }

            return true;
        }

        MemoryStream GetMemoryStream(byte[] data)
        {
            return new MemoryStream(data);
        }

        public void Register<T>(EMessageId msgId, ProtoBufDelegate<T> callback) where T : class
        {
            if (callback == null)
                return;

            // Wraps the typed callback: the body bytes are deserialized as T first, a decode
            // failure is logged and skips the callback, and an exception from the callback is
            // logged instead of reaching the coroutine.
            Register(msgId, delegate (PBHttpMessage msg)
            {
                T pb;

                var body = GetMemoryStream(msg.body);

                try
                {
                    pb = Serializer.Deserialize<T>(body);
                }
                catch (Exception ex)
                {
                    Debug.LogWarningFormat("MSG[{0}] deserialize error. {1}", msgId, ex);
                    return;
                }

                try
                {
                    callback(msg, pb);
                }
                catch (Exception e)
                {
                    Debug.LogWarningFormat("MSG[{0}] callback error. {1}", msgId, e);
                }
            });
        }

        void Register(EMessageId msgId, MemoryStreamDelegate callback)
        {
            if (callback == null)
            {
                return;
            }

            if (m_MsgCallbacks.ContainsKey((int)msgId))
            {
                Debug.LogFormat("Repeated register for [{0}]", msgId);
            }
            m_MsgCallbacks[(int)msgId] = callback;
        }

        public void RequestForCalling<TSend, TRecv>(ProtoBufDelegate<TRecv> callback, EMessageId sendId, TSend request = null) where TSend : class where TRecv : class
        {
            if (!HasToken())
            {
                Debug.Log("Token invalid, try login");
                if (!GetTokenNow())
                {
                    return;
                }
            }

            // Response ids are request ids offset by 4096, so a request id of 5 is answered under
            // 4101, and RoutineHttpRequest looks the callback up by the reply's msg_id.
            var resMsgId = sendId + 4096;
            Register(resMsgId, callback);
            SendHttpRequest(sendId, request);
        }

        /// <summary>
        /// Same steps as the overload above with the parameters reordered; here the request has no
        /// default.
        /// </summary>
        public void RequestForCalling<TSend, TRecv>(EMessageId sendId, TSend request, ProtoBufDelegate<TRecv> callback) where TSend : class where TRecv : class
        {
            if (!HasToken())
            {
                Debug.Log("Token invalid, try login");
                if (!GetTokenNow())
                {
                    return;
                }
            }

            var resMsgId = sendId + 4096;
            Register(resMsgId, callback);
            SendHttpRequest(sendId, request);
        }

        public void SendHttpRequest(EMessageId msgId)
        {
            SendHttpRequest(msgId, m_Empty);
        }

        public void SendHttpRequest<T>(EMessageId msgId, T data) where T : class
        {
            m_DataBody.Seek(0, SeekOrigin.Begin);
            m_DataBody.SetLength(0);

            Serializer.Serialize<T>(m_DataBody, data);

            m_HttpMessage.msg_id = (int)msgId;
            // Session ids count up from 0, one per send, for the lifetime of this component.
            m_HttpMessage.session_id = m_SessionSeq++;
            m_HttpMessage.user_id = m_UserId;
            m_HttpMessage.body = m_DataBody.ToArray();

            m_DataHeader.Seek(0, SeekOrigin.Begin);
            m_DataHeader.SetLength(0);

            Serializer.Serialize<PBHttpMessage>(m_DataHeader, m_HttpMessage);

            // The server receives the login values as plain form fields and the whole serialized
            // message as the binary field head.
            var postForm = new WWWForm();
            postForm.AddField("appID", m_AppId);
            postForm.AddField("userID", m_UserId);
            postForm.AddField("channelID", m_ChannelId);
            postForm.AddField("deviceID", SystemInfo.deviceUniqueIdentifier);
            postForm.AddField("timestamp", m_Timestamp);
            postForm.AddField("deviceToken", m_DeviceToken);
            postForm.AddBinaryData("head", m_DataHeader.ToArray());

            StartCoroutine(RoutineHttpRequest(postForm));
        }

        IEnumerator RoutineHttpRequest(WWWForm postForm)
        {

            using (var w = new WWW(m_Url, postForm))
            {
            

            yield return w;

            PBHttpMessage header;
            try
            {
                header = Serializer.Deserialize<PBHttpMessage>(new MemoryStream(w.bytes));

                Debug.Log(JsonMapper.ToJson(header));
            }
            catch (Exception ex)
            {
                Debug.LogWarningFormat("MSG[{0}] callback error. {1}", w.url, ex.ToString());
                yield break;
            }

            // A nonzero return code is shown as a tip with the id and code in hex, so code 255
            // appears as ff, and no callback runs.
            if (header.ret_code != 0)
            {
                EditorUIMgr.GetInstance().ShowTip(string.Format("[{0}] request failed code {1}", Convert.ToString(header.msg_id, 16), Convert.ToString(header.ret_code, 16)), true);

                yield break;
            }


            MemoryStreamDelegate callback;
            // Replies with no registered callback are ignored.
            if (!m_MsgCallbacks.TryGetValue(header.msg_id, out callback))
            {
                yield break;
            }

            if (callback == null)
            {
                yield break;
            }

            callback(header);
            }
        }

        private void OnDestroy()
        {
            // Stops pending requests so that no reply is dispatched after the component is
            // destroyed.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Login result passed to SetLoginToken, which reads only user.id, timestamp and device_token.
    /// </summary>
    public class M3LoginToken
    {
        public string msg;
        public int code;
        
        public string device_token;
        public int timestamp;
        public User user;

        public class User
        {
            public string name;
            public int id;
            public string username;
        }
    }

}
