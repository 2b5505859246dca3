/*
 * Walks a character along waypoints toward a destination, here a two-point path from its current
 * position, and reports the result through a callback. OnUpdate advances only while auto-moving
 * and while the move manager has no active mode, so those modes take precedence. Reaching each
 * waypoint sets WALK, faces the next one and force-sends a client move, while frames in between
 * send throttled moves. OnMoveWay resets all state before invoking the callback and logs any
 * exception it throws.
 */
using UnityEngine;
using System;

public class EntityAutoMoveAbility
{
    public delegate void MoveCompleteDelegate(bool result);
    private MoveCompleteDelegate path_complete;

    private CharacterEntity             m_Entity         = null;
    private Vector3[]                   m_PathPoints     = null;

    /// <summary>
    /// Together with m_EndPos, lets CheckValidity ignore a request for the same map and target.
    /// </summary>
    private int                         m_MapId          = 0;
    private Vector3                     m_BeginPos       = Vector3.zero;
    private Vector3                     m_EndPos         = Vector3.zero;
    private bool                        m_AutoMoving        = false;

    /// <summary>
    /// Index of the waypoint being walked toward; index 0 is the start point, so walking begins at
    /// 1.
    /// </summary>
    private int                         m_PathIndex         = -1;
    private bool                        m_IsMoving          = false;
    private float                       m_TargetRange = 2f;

    public bool auto_moving
    {
        get { return m_AutoMoving; }
    }

    public bool is_moving
    {
        get { return m_IsMoving; }
    }
    public void Init(CharacterEntity entity)
    {
        m_Entity = entity;
    }

    public void OnUpdate(float deltaTime)
    {
        if(!m_AutoMoving)
            return;
        
        if(m_Entity != null && m_Entity.moveManager != null && m_Entity.moveManager.IsMoving())
            return;

        if(m_IsMoving)
            MoveUpdate(deltaTime);
    }

    public delegate void ModifyEndPosFunc(ref Vector3 pos);
    /// <summary>
    /// Returns with no callback when CheckValidity rejects the request as a repeat; the target's y
    /// is forced to 0 before use.
    /// </summary>
    public void AutoMove(int map_id, Vector3 pos, MoveCompleteDelegate fun, float targetRange = 2f, ModifyEndPosFunc endPosModifyFunc = null)
    {
        if(m_Entity == null)
        {
            OnMoveWay(false);
            return;
        }

        if(!CheckValidity(map_id, pos))
            return;

        m_AutoMoving = true;
        m_TargetRange = targetRange;

        m_MapId = map_id;
        path_complete = fun;
        
        m_BeginPos = m_Entity.GetPosition();
        m_EndPos = pos;
        m_EndPos.y = 0f;

        // Example: start (0,0,0), target (1.5,0,0), range 2: the distance 1.5 is under 2, so the
        // callback reports success without walking.
        if (CheckRange(ref m_BeginPos))
            OnMoveWay(true);
        else
            StartAutoMove(new Vector3[] { m_BeginPos, m_EndPos });
    }

    /// <summary>
    /// Ends the walk without calling the completion callback.
    /// </summary>
    public void StopAutoMove()
    {
        Reset();
    }

    /// <summary>
    /// A one-point path finishes at once with success, since index 1 is already past its end.
    /// </summary>
    private void StartAutoMove(Vector3[] pathPos)
    {
        if(m_Entity == null || pathPos == null || pathPos.Length < 1)
        {
            OnMoveWay(false);
            return;
        }
        m_PathPoints = pathPos;
        m_PathIndex = 1;
        
        MoveToTargetPos();
    }
    
    private void CheckPosition(float deltaTime)
    {
        Vector3 curPos = m_Entity.GetPosition();
        if(CheckRange(ref curPos))
        {   
            OnMoveWay(true);
        }
    }

    /// <summary>
    /// Running past the last waypoint counts as success.
    /// </summary>
    private void MoveToTargetPos()
    {
        if(m_Entity == null)
        {
            OnMoveWay(false);
            return;
        }

        if(m_PathPoints == null)
        {
            OnMoveWay(false);
            return;
        }

        // 无路可走,移动结束
        if(m_PathPoints.Length <= m_PathIndex)
        {   
            OnMoveWay(true);
            return;
        }

        m_IsMoving = true;

        m_Entity.ChangeCharacterState(CharacterState.ID.WALK);
        m_Entity.LookAtPos(m_PathPoints[m_PathIndex]);
        m_Entity.SendClientMove(true, true);
    }

    /// <summary>
    /// Example: speed 4, deltaTime 0.05 gives a 0.2 step; with 0.15 left the entity snaps to the
    /// waypoint and moves on, otherwise it steps 0.2 along its facing.
    /// </summary>
    private void MoveUpdate(float deltaTime)
    {
        if(m_PathPoints == null || m_PathIndex < 0 || m_PathIndex >= m_PathPoints.Length)
            return;

        Vector3 curPos = m_Entity.GetPosition();
        Vector3 targetPos = m_PathPoints[m_PathIndex];
        float moveMent = m_Entity.GetCurrentSpeed() * deltaTime;
        float totalDist = (targetPos-curPos).magnitude;
        
        // 接近目标点
        if(totalDist < 0.0001f || totalDist <= moveMent)
        {
            m_Entity.SetPosition(targetPos);
            // 走到下一个路标
            m_PathIndex ++;
            MoveToTargetPos();
            return;
        }

        m_Entity.LookAtPos(targetPos);

        // 朝目标点行进
        Vector3 direction = m_Entity.GetDirection();
        Vector3 newPos = curPos + direction * moveMent;
        Vector3 nextDir = targetPos - newPos;

		// A non-positive dot means the step passed the waypoint, so it snaps there instead of
		// overshooting.
		if(Vector3.Dot(direction, nextDir) <= 0)
		{
			m_Entity.SetPosition(targetPos);
            // 走到下一个路标
            m_PathIndex ++;
            MoveToTargetPos();
			return;
		}

        m_Entity.SetPosition(newPos);
        m_Entity.SendClientMove(true, false);
    }

    // 检查有效性
    private bool CheckValidity(int map_id, Vector3 pos)
    {
        if(m_MapId != map_id)
            return true;

        if(Math.Abs(pos.x - m_EndPos.x) > 0.1f || Math.Abs(pos.z - m_EndPos.z) > 0.1f)
            return true;
        
        return false;
    }

    // 检查目标点范围
    private bool CheckRange(ref Vector3 curPos)
    {
        return MathUtils.GetDistance(m_EndPos, curPos) < m_TargetRange;
    }

    /// <summary>
    /// Stop is sent and STAND set only if a walk had actually begun; m_PathIndex and the callback
    /// are left as they are.
    /// </summary>
    private void Reset()
    {
        m_MapId         = -1;
        m_BeginPos      = Vector3.zero;
        m_EndPos        = Vector3.zero;
        m_AutoMoving       = false;
        m_PathPoints    = null;

        if(m_IsMoving && m_Entity != null)
        {   
            m_Entity.SendClientMove(false, true);
            m_Entity.ChangeCharacterState(CharacterState.ID.STAND);
        }
        m_IsMoving = false;
    }

    private void OnMoveWay(bool result)
    {
        // Resetting first means a callback that starts a new AutoMove is not wiped out afterwards.
        Reset();

        if (path_complete == null)
            return;

        try
        {
            path_complete(result);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.ToString());
        }
    }
}
