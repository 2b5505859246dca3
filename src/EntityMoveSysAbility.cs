/*
 * Reports the character's movement to the server as walk or stand requests carrying position,
 * facing angle and state, filled into one static request shared by all instances. SetSynDir
 * reports direction updates and drops most repeats of an unchanged angle, while SendClientMove
 * reports client-driven motion throttled to C_SEND_INTERVAL unless forced. m_IsClientMove marks
 * client control: while it is set, stop directions passed to SetSynDir are ignored and the angle
 * sent is read from the character's current direction.
 */
using UnityEngine;
using JALDATIX;

public class EntityMoveSysAbility
{
    private CharacterEntity         	m_Character             = null;                     // 所属角色
    private float						mSynAngle				= -1;						// 待同步朝向，已经弧度值 如果-1表示停止
    private float						mOldAngle				= -1;						// 上次同步朝向
    private bool						m_IsClientMove			= false;					// 是否是客户端控制
    private float						mSendTime				= 0.0f;						// 距上次发消息的时间
    private const float 				C_SEND_INTERVAL			= 0.2f;						// 消息发送的时间间隔

    /// 玩家角色帧同步特殊处理参数
	private float						m_fram_frequency		= 5;
	public float fram_frequency
	{
		get { return m_fram_frequency; }
		set { m_fram_frequency = value; }
	}
	private float						m_fram					= 5;

    public void Init(CharacterEntity character)
    {
        m_Character = character;
        m_fram = fram_frequency;
    }

	/// <summary>
	/// Leaves m_IsClientMove and the m_fram countdown unchanged.
	/// </summary>
	public void Clear()
	{
		mSynAngle = -1;
		mOldAngle = -1;
		mSendTime = 0.0f;
	}

    /// <summary>
    /// Example: frequency 5 and an unchanged angle outside client control: m_fram counts 4, 3, 2,
    /// 1, 0 over five skipped calls and the sixth refills it and sends.
    /// </summary>
    public void SetSynDir(Vector3 synDir, bool sendMsg = true)
    {
        // 未被客户端占有，并且参数没有目标值的情况下，不影响同步角度值
        bool stopStatus = (synDir == Vector3.zero);
        if(m_IsClientMove && stopStatus)
            return;

        float synAngle = stopStatus ? -1 : MathUtils.Vector3ToAngle(synDir);

        // Records the angle as both current and last sent, so the next call compares against it.
        if(!sendMsg)
        {
            mSynAngle = synAngle;
            mOldAngle = synAngle;
            return;
        }

        mSynAngle = synAngle;

		if(!MathUtils.IfAngleChanged(mSynAngle, mOldAngle) && !m_IsClientMove)
		{
			// 玩家方向不变处理，由客户端主动发等效包
			if(m_fram == 0)
				m_fram = fram_frequency;
			else
			{
				m_fram --;
				return;
			}
		}
		else
		{
			m_fram = fram_frequency;
		}

        // A direction update takes reporting back from client control.
        m_IsClientMove = false;

        // A stop keeps the last sent angle; if none was ever sent it stays negative and
        // GetSynAngle reads the character's direction.
        if(MathUtils.floatEqual(mSynAngle, -1))
        {
            mSynAngle = mOldAngle;    
        }
        else
        {
            mOldAngle = synAngle;
        }

        if(stopStatus)
            SendStopProtocol();
        else
            SendMoveProtocol();
    }

    /// <summary>
    /// Example: at 0.15 s per call, the first call accumulates 0.15 and returns, and the second
    /// reaches 0.3 and sends.
    /// </summary>
    public void SendClientMove(bool move, bool forceSend)
    {
        m_IsClientMove = true;
        mSendTime += Time.deltaTime;

        // 间隔没有超过，且强制发送状态反馈为空时，不发送
		if(mSendTime < C_SEND_INTERVAL && !forceSend)
            return;

        mSendTime = 0.0f;

        if(!move)
        {
            SendStopProtocol();    
        }
        else
        {
            SendMoveProtocol();
        }
    }

    private float GetSynAngle()
    {
        if(m_IsClientMove || mSynAngle < 0)
        {
            if(m_Character != null)
                return MathUtils.Vector3ToAngle(m_Character.GetDirection());
        }
        return mSynAngle;
    }

    // 肯定是走路, 此函数还有移动机制对接
    private void SendMoveProtocol()
    {
        if(m_Character == null)
            return;

        SendWalkProtocolToServer();
    }

    // 肯定是站立, 此函数还有移动机制对接
    private void SendStopProtocol()
    {
        if(m_Character == null)
            return;

        SendStandProtocolToServer();
    }
    
    // 向服务器发送上报位置的走路协议
    private void SendWalkProtocolToServer()
    {
        if(m_Character == null)
            return;

        Vector3 pos = m_Character.GetPosition();
        PBEntityMovingRequest req = FillMoveRequest(pos, EBehaviorState.State_Walk);
        if(req != null)
            EntityMsgHandler.SendMoveProtocolToServer(req);
    }

    private void SendStandProtocolToServer()
    {
        if(m_Character == null)
            return;

        Vector3 pos = m_Character.GetPosition();
        PBEntityMovingRequest req = FillMoveRequest(pos, EBehaviorState.State_Stand);
        if(req != null)
        {
            EntityMsgHandler.SendMoveProtocolToServer(req);
        }
    }

    /// <summary>
    /// Returns the single static request, so each fill overwrites what an earlier call returned.
    /// </summary>
    private PBEntityMovingRequest FillMoveRequest(Vector3 pos, EBehaviorState moveType)
    {
        if(m_Character == null || mMoveRequest == null)
            return null;

        if(mMoveRequest.pos == null)
            mMoveRequest.pos = new PBPosition();

        mMoveRequest.pos.x = pos.x;
        mMoveRequest.pos.y = pos.y;
        mMoveRequest.pos.z = pos.z;
        mMoveRequest.angle = GetSynAngle();
        mMoveRequest.state = moveType;
        
        return mMoveRequest;
    }

    //发送移动协议数据结构
    private static PBEntityMovingRequest mMoveRequest = new PBEntityMovingRequest();
}
