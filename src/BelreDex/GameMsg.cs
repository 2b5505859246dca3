using JALDATIX;

namespace BelreDex
{
	// 网关系统消息: the gateway's own messages, numbered as in the server's message table
	public enum GameMsg
	{
		// 服务器认可连接 (sent by the gateway when a connection is accepted)
		SC_VERIFY_VERSION_CORRECT = (int)EMessageId.MSG_VerifyAccount_Response,
		CS_SYSTEM_PING = (int)EMessageId.MSG_Ping_Request,
		SC_SYSTEM_PING = (int)EMessageId.MSG_Ping_Response,
	}
}
