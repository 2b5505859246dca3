/*
 * TCP client that exchanges length-prefixed messages on a worker thread while another thread
 * consumes what arrives. ConnectServer recycles queued messages, closes any previous socket,
 * configures a new one and starts LoopWork, which connects, switches to non-blocking mode and
 * alternates SendData and RecvData. Incoming frames are a 4-byte network-order length followed by
 * that many bytes, and each completed body goes into m_RecvQueue, which ProcessNewMessages drains
 * through OnNewMessage. BitMemStream objects are pooled in the Tmp queues, and connection failures
 * reach the consumer as notice messages in the same receive queue.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using UnityEngine;

namespace BelreDex
{
	// 客户端SocketTCP
	public class SocketClient
	{
		// 预留发送消息包队列的大小
		private const int SEND_QUEUE_SIZE = 20;

		// 预留接收消息包队列的大小
		private const int RECV_QUEUE_SIZE = 200;

		// 1个包的最大包数据限制
		private const int MAX_RECV_MSG_SIZE = 10240;

		// 连接超时限制
		private const int SOCK_TIMEOUT = 3000;

		#region SafeQueue
		// 收到的消息队列
		private readonly SafeQueue m_RecvQueue;

		// 用于缓存，减少内存垃圾
		private readonly SafeQueue m_TmpRecvQueue;

		// 发送消息队列
		private readonly SafeQueue m_SendQueue;

		// 用于缓存，减少内存垃圾
		private readonly SafeQueue m_TmpSendQueue;
		#endregion SafeQueue

		#region Debuging
		protected int m_TotalSendLength;

		protected int m_TotalRecvLength;
		#endregion

		protected Socket m_Socket;

		protected Thread m_WorkingThread;

		private int m_RecvBufferPos;

		public byte[] m_RecvBuffer = new byte[MAX_RECV_MSG_SIZE];

		/// <summary>
		/// Bytes still needed for the current phase; 4 while waiting for a frame's length header.
		/// </summary>
		private int m_RecvBytesLeft = 4;

		private bool m_IsReadingSize = true;

		public byte[] m_SendBuffer;

		private BitMemStream m_SendingBMS;

		private int m_SendBufferPos;

		private int m_SendBytesLeft;

		private bool m_IsSendingData;

		private string m_Host;

		private int m_Port;

		public SocketClient()
		{
			m_RecvQueue = new SafeQueue(RECV_QUEUE_SIZE);
			m_TmpRecvQueue = new SafeQueue(RECV_QUEUE_SIZE);
			m_SendQueue = new SafeQueue(SEND_QUEUE_SIZE);
			m_TmpSendQueue = new SafeQueue(SEND_QUEUE_SIZE);
			m_RecvBuffer.Initialize();
		}

		~SocketClient()
		{
			if (m_WorkingThread != null)
			{
				m_WorkingThread.Abort();
				m_WorkingThread = null;
			}
		}

		public void InitConnection()
		{
			m_RecvBufferPos = 0;
			m_RecvBytesLeft = 4;
			m_TotalSendLength = 0;
			m_TotalRecvLength = 0;
			m_IsReadingSize = true;
			m_IsSendingData = false;
		}

		// 用于Debug
		public int GetTotalRecvLength()
		{
			return m_TotalRecvLength;
		}

		public int GetTotalSendLength()
		{
			return m_TotalSendLength;
		}

		/// <summary>
		/// Hook for subclasses, called once per dequeued message; the base ignores it and
		/// ProcessNewMessages discards the return value.
		/// </summary>
		protected virtual int OnNewMessage(ref BitMemStream msgin)
		{
			return 0;
		}

		// 连接服务器
		public bool ConnectServer(string hostname, int port)
		{
			SetServerAddress(hostname, port);
			ResetCacheQueue();

			DisconnectServer();

			// create the socket
			try
			{
				m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				if (m_Socket == null)
				{
					Debug.LogError("Create soket error");
					return false;
				}
				m_Socket.SendTimeout = SOCK_TIMEOUT;
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Socket create error " + ex);
				return false;
			}

			try
			{
				m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
			}
			catch (Exception ex)
			{
				Debug.LogWarning("SetSocketOption KeepAlive error " + ex.Message + ex);
				return false;
			}

			try
			{
				m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, SOCK_TIMEOUT);
			}
			catch (Exception ex)
			{
				Debug.LogWarning("SetSocketOption SendTimeout error " + ex.Message + ex);
				return false;
			}

			try
			{
				m_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, SOCK_TIMEOUT);
			}
			catch (Exception ex)
			{
				Debug.LogWarning("SetSocketOption ReceiveTimeout error " + ex.Message + ex);
				return false;
			}

			// connect to server in other thread
			m_WorkingThread = new Thread(LoopWork);
			m_WorkingThread.Start();
			return true;
		}

		private void SetServerAddress(string host, int port)
		{
			m_Host = host;
			m_Port = port;
		}

		public void DisconnectServer()
		{
			if (m_Socket == null)
			{
				return;
			}

			if (m_WorkingThread != null)
			{
				m_WorkingThread.Abort();
				m_WorkingThread = null;
			}

			if (m_Socket.Connected)
			{
				try
				{
					m_Socket.Shutdown(SocketShutdown.Both);
				}
				catch (Exception ex)
				{
					Debug.LogWarning("Socket Shutdown Exception: " + ex);
				}
			}
			try
			{
				m_Socket.Close();
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Socket Close Exception: " + ex);
			}
		}

		protected void SendSockMsg(BitMemStream bms)
		{
			m_SendQueue.Push(bms);
		}

		// 会在外部线程调用
		protected int ProcessNewMessages()
		{
			int num = 0;
			BitMemStream msgin = null;
			// process new messages
			while (m_RecvQueue.Pop(ref msgin))
			{
				// After the handler runs, the message goes back to m_TmpRecvQueue for reuse by
				// GetIdleRecvMsg, so a handler that keeps msgin may later see it overwritten by
				// another message.
				OnNewMessage(ref msgin);
				m_TmpRecvQueue.Push(msgin);
				num++;
			}
			return num;
		}

		private void LoopWork()
		{
			try
			{
				m_Socket.Connect(m_Host, m_Port);
				// If you set the associated socket to be in blocking mode, its synchronous method calls will block until the requested operation is successful or an error is thrown.
				m_Socket.Blocking = false;
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Socket connect server fail -> " + ex);

				PushNotice(JALDATIX.EMessageId.MSG_NetConnectFail_Notice);
				return;
			}

			while (true)
			{
				// The loop sleeps 10 ms only when this pass neither received data nor has a send
				// in progress, so active transfers run back to back.
				bool sleep = true;
				try
				{
					if (!SendData())
					{
						PushNotice(JALDATIX.EMessageId.MSG_NetDisconnected_Notice);
						break;
					}
					if (m_IsSendingData)
						sleep = false;

					// 接收数据包
					// If using a non-blocking Socket you can use the Poll method to check the status of the Socket. 
					if (m_Socket.Poll(0, SelectMode.SelectRead))
					{
						// A readable poll also signals a closed connection, in which case Receive
						// returns 0 and RecvData reports failure.
						if (!RecvData())
						{
							PushNotice(JALDATIX.EMessageId.MSG_NetDisconnected_Notice);
							break;
						}
						sleep = false;
					}
				}
				catch (Exception ex)
				{
					Debug.LogWarning("Socket Error " + ex);
					PushNotice(JALDATIX.EMessageId.MSG_NetDisconnected_Notice);
					break;
				}
				if (sleep)
					Thread.Sleep(10);
			}
		}

		// 发送SOCKET消息
		protected bool SendData()
		{
			// Only one message is in flight at a time; a partially sent buffer resumes from
			// m_SendBufferPos once the socket is writable again.
			if (m_IsSendingData)
			{
				if (!m_Socket.Poll(0, SelectMode.SelectWrite))   // 可写
					return true;

				int ret = m_Socket.Send(m_SendBuffer, m_SendBufferPos, m_SendBytesLeft, SocketFlags.None);
				if (ret <= 0)
				{
					Debug.LogWarning("send ERROR sendLength = ");
					return false;
				}
				m_SendBufferPos += ret;
				m_SendBytesLeft -= ret;
				m_TotalSendLength += ret + 4 * 10; // Tcp/ip总计40个字节的数据头

				if (m_SendBytesLeft == 0)
					m_IsSendingData = false;
				else
					return true;
			}

			// 取出1个数据包发送
			if (m_SendQueue.Pop(ref m_SendingBMS))
			{
				m_SendingBMS.FixMsg();
				m_SendBuffer = m_SendingBMS.Buffer();
				// Example: a 100-byte message yields 104 bytes to send, matching the 4-byte length
				// prefix RecvData reads; if Send takes 60, the next call sends the remaining 44
				// from offset 60.
				m_SendBytesLeft = (int)m_SendingBMS.Length() + 4;
				m_SendBufferPos = 0;
				m_IsSendingData = true;
			}
			return true;
		}

		protected bool RecvData()
		{
			int ret = m_Socket.Receive(m_RecvBuffer, m_RecvBufferPos, m_RecvBytesLeft, SocketFlags.None);
			if (ret <= 0)
			{
				return false;
			}

			// 统计
			m_RecvBufferPos += ret;
			m_RecvBytesLeft -= ret;
			m_TotalRecvLength += ret + 4 * 10;

			if (m_RecvBytesLeft > 0)
				return true;

			// 读取包头
			if (m_IsReadingSize)
			{
				// Header complete: bytes 00 00 01 00 give 256 after NetworkToHostOrder, and the
				// following reads fill a 256-byte body starting at offset 0.
				m_RecvBytesLeft = BitConverter.ToInt32(m_RecvBuffer, 0);
				m_RecvBytesLeft = IPAddress.NetworkToHostOrder(m_RecvBytesLeft);
				m_RecvBufferPos = 0;
				m_IsReadingSize = false;
				// The buffer only grows: a larger frame replaces it, and later smaller frames keep
				// using the larger array.
				if (m_RecvBytesLeft > m_RecvBuffer.Length)
				{
					m_RecvBuffer = new byte[m_RecvBytesLeft + 4];
				}
			}
			else
			{
				// 读取1个数据包
				BitMemStream msgin = GetIdleRecvMsg();
				// 将接到的数据写入
				msgin.LoadBytes(m_RecvBuffer, 0, m_RecvBufferPos);
				// 写入消息队列，让逻辑线程处理
				m_RecvQueue.Push(msgin);
				m_IsReadingSize = true;
				m_RecvBytesLeft = 4;
				m_RecvBufferPos = 0;
			}
			return true;
		}

		/// <summary>
		/// Fakes an incoming message so the consumer thread learns of connection events through
		/// ProcessNewMessages: the id and two zero values are written in write mode, then the
		/// stream is inverted back to read mode before queueing.
		/// </summary>
		private void PushNotice(JALDATIX.EMessageId messageId)
		{
			BitMemStream bms = GetIdleRecvMsg();
			if (bms.IsReading)
			{
				bms.Invert();
			}

			bms.Reset();
			uint value = (uint)messageId;
			uint value2 = 0u;
			((IStream)bms).Serial(ref value);
			((IStream)bms).Serial(ref value2);
			((IStream)bms).Serial(ref value2);
			bms.Invert();
			m_RecvQueue.Push(bms);
		}

		/// <summary>
		/// Moves messages left from a previous connection into the pools so they are reused instead
		/// of being handled or sent after reconnecting.
		/// </summary>
		private void ResetCacheQueue()
		{
			BitMemStream msgin = null;
			while (m_RecvQueue.Pop(ref msgin))
				m_TmpRecvQueue.Push(msgin);
			while (m_SendQueue.Pop(ref msgin))
				m_TmpSendQueue.Push(msgin);
		}

		/// <summary>
		/// Reuses a pooled stream switched to write mode and reset, or creates a new one when the
		/// pool is empty.
		/// </summary>
		protected BitMemStream GetIdleSendMsg()
		{
			BitMemStream msgout = null;
			if (m_TmpSendQueue.Pop(ref msgout))
			{
				if (msgout.IsReading)
					msgout.Invert();
				msgout.Reset();
			}
			else
				msgout = new BitMemStream(false);
			return msgout;
		}

		private BitMemStream GetIdleRecvMsg()
		{
			BitMemStream msgin = null;
			if (m_TmpRecvQueue.Pop(ref msgin))
			{
				msgin.Reset();
				if (!msgin.IsReading)
					msgin.Invert();
			}
			else
				msgin = new BitMemStream(true);
			return msgin;
		}
	}
}
