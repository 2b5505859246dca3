/*
 * Dispatches messages within the process by message id, keeping one callback per id as an untyped
 * delegate. RegisterHandler wraps a typed callback so the payload is cast to T with as, and any
 * exception is logged as a warning instead of propagating. SendMessage invokes the callback for an
 * id synchronously. SendRequestFor pairs a request id with a reply id that is 4096 higher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using IxneLix.Common.Config;

namespace IxneLix.Match3
{
	public class GameMessageManager : MonoBehaviourSingleton<GameMessageManager> 
	{
		public delegate void GameMessageDelegate(object pb, EMessageCode code);
		public delegate void ProtobufMessageDelegate<T>(T pb, EMessageCode code);
		private Dictionary<int, GameMessageDelegate> m_MsgCallbacks = new Dictionary<int, GameMessageDelegate>();
		private PBMessageEmpty m_Empty = new PBMessageEmpty();

		public void RegisterHandler<T>(EMessageId msgId, ProtobufMessageDelegate<T> callback) where T : class
		{
			if (callback == null)
			{
				return;
			}
			// A payload of another type reaches the callback as null, because of the as cast.
			Register (msgId, (pb, code) => {
				try { 
					callback(pb as T, code);
				}
				catch (Exception e) {
					Debug.LogWarningFormat ("MSG[{0}] callback error. {1}", msgId, e);
				} 
			});
		}

		void Register(EMessageId msgId, GameMessageDelegate func)
		{
			if (func == null )
			{
				return;
			}
			// A second registration for the same id replaces the first; only a log line records
			// it.
			if (m_MsgCallbacks.ContainsKey ((int)msgId)) {
				Debug.LogFormat ("Repeated register for [{0}]", msgId);
			}
			m_MsgCallbacks [(int)msgId] = func;
		}
		public void SendMessage<T>(EMessageId msgId, T pb, EMessageCode code = EMessageCode.CODE_Success)
			where T : class
		{
			GameMessageDelegate func;
			if (!m_MsgCallbacks.TryGetValue((int)msgId, out func))
			{
				Debug.LogWarningFormat("Unregistered message for {0}", msgId);
				return;
			}
			if (func == null)
			{
				Debug.LogWarningFormat("null callback for {0}", msgId);
				return;
			}
			// Runs synchronously; exceptions are caught only for handlers added through
			// RegisterHandler.
			func(pb, code);
		}


		public void  SendRequestFor<TSend, TRecv>(EMessageId sendId, TSend request, ProtobufMessageDelegate<TRecv> callback) where TSend: class where TRecv: class{
			// A send id of 10 registers the reply handler under 4106. The handler is registered
			// before sending, so a reply dispatched during SendMessage already finds it.
			var recevId = (EMessageId)((int) sendId + 4096);
			this.RegisterHandler(recevId, callback);
			this.SendMessage(sendId, request);
        }
	}
}
