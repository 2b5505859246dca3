/*
 * Connects to the game gateway, frames outgoing protobuf messages with an id and a per-connection
 * sequence number, and dispatches incoming messages by id. After the server sends
 * SC_VERIFY_VERSION_CORRECT, UpdateNetwork sends a ping every 15 seconds, and ping replies update
 * PingValue instead of reaching any handler. Handlers live in three tables. Native handlers are
 * checked first and Lua handlers second, both keyed by int, while the string-keyed table is served
 * only by CsToLuaDisposeMessage. Send and SendBuffer share one payload buffer and the sequence
 * counter, which ConnectGameServerGateway resets to zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using ProtoBuf;
using JALDATIX;

namespace BelreDex
{
    public class NetManager : SocketClient
    {
        public delegate void MsgCallbackDelegate(string msgId, BitMemStream stream);                      //字符型的接口
    	public delegate void MsgPBCallbackDelegate<T>(int msgId, T data);
        public delegate void MsgStreamCallbackDelegate(int msgId, BitMemStream stream);

        //注册的回调
        private Dictionary<int, MsgStreamCallbackDelegate> _MsgCallbacks = new Dictionary<int, MsgStreamCallbackDelegate>();
        /// <summary>
        /// Lua handlers by id; consulted only when _MsgCallbacks has no entry for the id.
        /// </summary>
        private Dictionary<int, MsgStreamCallbackDelegate> _LuaMsgCallbacks = new Dictionary<int, MsgStreamCallbackDelegate>();
        /// <summary>
        /// String-keyed handlers, reached only through CsToLuaDisposeMessage and never from
        /// OnNewMessage.
        /// </summary>
        private Dictionary<string, MsgCallbackDelegate> _CsToLuaMsgCallbacks = new Dictionary<string, MsgCallbackDelegate>();

        //验证包是否发送
        bool m_VerifyPassed;

        /// <summary>
        /// realtimeSinceStartup of the last ping sent. ConnectGameServerGateway does not reset it,
        /// so the first check after a new verification compares against the previous connection's
        /// last ping, or against 0.
        /// </summary>
        protected float m_LastPingTime;

        //静态Inst
        static NetManager m_Inst = null;

        public NetManager()
        {
        }
        //静态发送buffer
        static PBMsgEmpty m_empty_pb = new PBMsgEmpty();
        MemoryStream m_DataBox = new MemoryStream();

        /// <summary>
        /// Lazily creates the single shared instance that MsgHandlerBase.SendToServer uses; later
        /// calls return the same object.
        /// </summary>
        public static NetManager GetInstance()
        {
            if (m_Inst == null)
            {
                m_Inst = new NetManager();
            }
            return m_Inst;
        }
        ushort m_MsgCount;
        /// <summary>
        /// Post-increments on each read, so the first message after connecting is numbered 0 and
        /// the next 1; as a ushort it wraps from 65535 back to 0.
        /// </summary>
        ushort MsgCount { get { return m_MsgCount++; } }

        /// <summary>
        /// Clears verification and numbering before connecting, so pings stop until the server
        /// verifies this new connection.
        /// </summary>
        public bool ConnectGameServerGateway(string host, int port)
        {
            m_VerifyPassed = false;
            m_MsgCount = 0;

      		return ConnectServer(host, port);
        }
        public bool UpdateNetwork(float deltaTime)
        {   
            if( m_VerifyPassed )
            {
                float curTime = Time.realtimeSinceStartup;
                // Pings only after verification and at most once per 15 seconds of real time; for
                // example, a last ping at 100.0 s and curTime of 115.2 s gives 15.2 > 15, so a
                // ping goes out.
                if( curTime - m_LastPingTime > 15)
                {
                    PBPingMessage ping = new PBPingMessage();
                    // Send time in whole milliseconds; UpdatePing later subtracts the send_time
                    // carried in the reply.
                    ping.send_time = (int)(curTime*1000);
                    m_LastPingTime = curTime ;
                    Send(Convert.ToInt32(GameMsg.CS_SYSTEM_PING), ping);
                }
            }
            // Incoming messages are processed on every call, whether or not the connection is
            // verified.
            ProcessNewMessages();
            return true;
        }
        public int PingValue = 0 ;
        /// <summary>
        /// PingValue is half the round trip in milliseconds, using integer division: sent at 120000
        /// and received at 120081 gives 81, so PingValue is 40.
        /// </summary>
        protected void UpdatePing(PBPingMessage pingMsg)
        {
            pingMsg.recv_time = (int)(Time.realtimeSinceStartup*1000) ;
            var rtd = pingMsg.recv_time - pingMsg.send_time;
            PingValue = rtd / 2 ;
        }
        /// <summary>
        /// Reads the id and version header. It then marks the connection verified, consumes a ping
        /// reply, or hands the rest of the stream to DisposeMessage.
        /// </summary>
        protected override int OnNewMessage(ref BitMemStream msgin)
        {
            int msgId = 0;
            msgin.Serial(ref msgId);
          
            int version = 0 ;
            msgin.Serial(ref version);

            // There is no return here, so the verification message also reaches any handler
            // registered for its id.
            if (msgId == (int)GameMsg.SC_VERIFY_VERSION_CORRECT)//服务器认可连接
            {
                m_VerifyPassed = true;
            }     
            else if (msgId == (int) GameMsg.SC_SYSTEM_PING) //更新ping值
            {
                PBPingMessage PingRes = null;
                try
                {
                    // Ping replies are decoded here and never passed to registered handlers.
                    PingRes = msgin.ReadPB<PBPingMessage>();
                    UpdatePing(PingRes);
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, Deserialize error = {1}", msgId, e.ToString()));
                    // A failed ping decode is logged and reported as 1; every other path returns
                    // 0.
                    return 1;
                }

                return 0 ;
            }

            DisposeMessage(msgId, msgin);
            return 0;
        }

        ///////////////////////////////////////////////////////////////////
        //注册消息处理
        ///////////////////////////////////////////////////////////////////
        public void RegisterCsToLua(string msgId, LuaFunction callback)
        {
            // A null Lua function registers nothing and leaves any existing handler for the id in
            // place.
            if (callback == null)
            {
                return;
            }
            CsToLuaRegister(msgId, delegate(string mId, BitMemStream bitStream)
            {
                LuaByteBuffer buffer;

                try
                {
                    MemoryStream stream = new MemoryStream();
                    // The payload is copied out of the bit stream into a byte array wrapped for
                    // Lua, so the Lua side receives raw bytes to decode itself.
                    bitStream.Serial(ref stream);
                    buffer = new LuaByteBuffer(stream.ToArray());
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, Deserialize error = {1}", msgId, e.ToString()));
                    return;
                }

                try
                {
                    // Copy errors and call errors are caught separately and only logged, so a
                    // failing Lua handler does not stop message processing.
                    callback.Call(mId, buffer);
                }
                catch(Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, callback error = {1}", msgId, e.ToString()));
                }
            });
        }

        public void Register(int msgId, LuaFunction callback)
        {
            if (callback == null)
            {
                return;
            }
            // Goes into the Lua table, so a native handler for the same id takes precedence over
            // it.
            LuaRegister(msgId, delegate(int mId, BitMemStream bitStream)
            {
                LuaByteBuffer buffer;

                try
                {
                    MemoryStream stream = new MemoryStream();
                    bitStream.Serial(ref stream);
                    buffer = new LuaByteBuffer(stream.ToArray());
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, Deserialize error = {1}", msgId, e.ToString()));
                    return;
                }

                try
                {
                    callback.Call(mId, buffer);
                }
                catch(Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, callback error = {1}", msgId, e.ToString()));
                }
            });
        }
        /// <summary>
        /// Decodes the payload as T before calling back; a decode failure is logged and the
        /// callback is skipped.
        /// </summary>
        public void Register<T>(int msgId, MsgPBCallbackDelegate<T> callback) where T : class
        {
            if (callback == null)
            {
                return;
            }
            // Lands in the native table and replaces any earlier native handler for the id.
            Register(msgId, new MsgStreamCallbackDelegate(delegate(int mId, BitMemStream bitStream)
            {
                T pb;

                try
                {
                    pb = bitStream.ReadPB<T>();
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, Deserialize error = {1}", msgId, e.ToString()));
                    return;
                }

                try
                {
                    callback(mId, pb);
                }
                catch(Exception e)
                {
                    Debug.LogError(string.Format("msgId = {0}, callback error = {1}", msgId, e.ToString()));
                }
            }));
        }
        public void Register(int msgId, MsgStreamCallbackDelegate callback)
        {
            if (callback == null)
            {
                return;
            }
            // Indexer assignment, so registering an id again overwrites the earlier handler rather
            // than throwing.
            _MsgCallbacks[msgId] = callback;
        }
        public void LuaRegister(int msgId, MsgStreamCallbackDelegate callback)
        {
            if (callback == null)
            {
                return;
            }
            _LuaMsgCallbacks[msgId] = callback;
        }
        public void CsToLuaRegister(string msgId, MsgCallbackDelegate callback)
        {
            if (callback == null)
            {
                return;
            }
            _CsToLuaMsgCallbacks[msgId] = callback;
        }
        
        /// <summary>
        /// Sends an empty protobuf body for messages that carry only an id.
        /// </summary>
        public void Send(int msgId)
        {
            Send(msgId, m_empty_pb);
        }
        public void Send<T>(int msgId, T data)
        {
            // The shared buffer is truncated first so that bytes from the previous message are not
            // sent again.
            m_DataBox.SetLength(0);
            Serializer.Serialize(m_DataBox, data);

            // Every message takes the next sequence number, pings included.
            uint num = this.MsgCount;

            BitMemStream stream = GetIdleSendMsg();
            stream.Serial(ref msgId);
            stream.Serial(ref num); //编号
            // Outgoing frame order is id, sequence number, then payload, whereas OnNewMessage
            // reads incoming frames as id then version.
            stream.Serial(ref m_DataBox);

            SendSockMsg(stream);
        }
        /// <summary>
        /// Uses the same framing as Send, but the caller supplies bytes that are already encoded,
        /// and these are copied into the shared buffer.
        /// </summary>
        public void SendBuffer(int msgId, byte[] buf)
        {
            m_DataBox.SetLength(0);
            m_DataBox.Write(buf, 0, buf.Length);

            uint num = this.MsgCount;

            BitMemStream stream = GetIdleSendMsg();
            stream.Serial(ref msgId);
            stream.Serial(ref num); //编号
            stream.Serial(ref m_DataBox);

            SendSockMsg(stream);
        }

        //处理消息
        public void CsToLuaDisposeMessage(string msgId, BitMemStream bitStream)
        {
            MsgCallbackDelegate callback = null;
            if (_CsToLuaMsgCallbacks.TryGetValue(msgId, out callback))
            {
                if (callback != null)
                {
                    callback(msgId, bitStream);
                }
            }
        }

        /// <summary>
        /// Native handlers win: if the id is in _MsgCallbacks, the Lua table is never checked. Ids
        /// found in neither table are dropped without any log.
        /// </summary>
        protected void DisposeMessage(int msgId, BitMemStream bitStream)
        {
            MsgStreamCallbackDelegate callback = null;
            if (_MsgCallbacks.TryGetValue(msgId, out callback))
            {
                if (callback != null)
                {
                    callback(msgId, bitStream);
                }
                return;
            }

            if (_LuaMsgCallbacks.TryGetValue(msgId, out callback))
            {
                if (callback != null)
                {
                    callback(msgId, bitStream);
                }
                return;
            }
        }
        public void SendLocalMsgCode(int code)
        {

        }

        /// <summary>
        /// 发送本地协议，直接调用处理函数
        /// </summary>
        public void SendLocalMsg<T>(int msgId, T pb) where T : class
        {
            // Dispatches pb to the registered handlers as if it had come from the server. Nothing
            // goes over the socket and no sequence number is taken.
            BitMemStream outStream = new BitMemStream(false);
            outStream.WirtePB<T>(pb);
            // The stream is inverted between writing and dispatch, because handlers read from the
            // stream they receive.
            outStream.Invert();

            DisposeMessage(msgId, outStream);
        }

    }
}
