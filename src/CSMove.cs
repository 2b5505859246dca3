/*
 * Moves a character by one of several interchangeable movement modes, three of which are defined
 * here: a base mode and two that chase positions supplied from outside. The base CSMove holds the
 * owning CSMoveManager, set by Init, and its ID. OnEnter and OnExit both run Clear, so a cached
 * mode instance starts and leaves with reset data. CSMoveElseEntity steps along a direction at the
 * entity's current speed each frame and snaps onto an anchor once it is within a step or behind.
 * CSMoveElseEntityThenStop walks along a fixed direction until it reaches or would pass a stop
 * point, then asks the manager to stop, which switches the mode off.
 */
using UnityEngine;

public class CSMove 
{
	/// <summary>
	/// Indexes the manager's array of mode instances; NUM is both that array's length and the value
	/// meaning no mode is active.
	/// </summary>
	public enum ID
	{
		USER = 0,
		ELSE_ENTITY = 1,
		ELSE_ENTITY_THEN_STOP = 2,
		PASSIVE = 3,
		NUM = 4,
	}
	
	protected CSMoveManager                               mMoveManager = null;
	protected ID                                          mID      = ID.NUM;

	public CSMove(ID id)
	{
			mID = id;
	}
	
	/// <summary>
	/// Until this runs, GetCharacterEntity and GetCharacterState return null, so derived Update
	/// methods return early.
	/// </summary>
	public virtual void Init(CSMoveManager manager)
	{
		mMoveManager = manager;
	}
	
	public virtual void Clear()
	{
	}
	
	public virtual void Update()
	{
        UpdateDynamicBlock();
	}

    private void UpdateDynamicBlock()
    {
    }
	
	/// <summary>
	/// The manager reuses one instance per ID, so clearing here keeps the previous run's data from
	/// leaking into the next.
	/// </summary>
	public virtual void OnEnter()
	{
        Clear();
        UpdateDynamicBlock();
	}
	
	public virtual void OnExit()
	{
        Clear();
        UpdateDynamicBlock();
	}

    /// <summary>
    /// Does nothing in the base; CSMoveElseEntity overrides it to retarget its anchor.
    /// </summary>
    public virtual void SetAdjustPostion(Vector3 pos)
	{
	}
	
	protected CharacterEntity GetCharacterEntity()
	{
		return (mMoveManager == null) ? (null) : (mMoveManager.GetCharacterEntity());
	}
	
	protected CharacterState GetCharacterState()
	{
		return (mMoveManager != null) ? (mMoveManager.GetCharacterState()) : (null);
	}
	
	/// <summary>
	/// Returns false when there is no manager or no entity.
	/// </summary>
	protected bool IsUser()
	{
		CharacterEntity entity = GetCharacterEntity();
		if(entity == null)
			return false;
		return entity.IsUser();
	}
}

public class CSMoveElseEntity : CSMove
{
	/// <summary>
	/// True while the entity is converging on the anchor; once it snaps onto it this turns false
	/// and Update falls through to plain extrapolation.
	/// </summary>
	protected bool                                        mMoveWithAnchor = false;                ///<是否需要结合锚点一同移动>
    /// <summary>
    /// When true, the anchor itself also advances each frame, and after the anchor is reached the
    /// entity is not moved further.
    /// </summary>
    protected bool                                        mServerBlockStatus = false;             ///<是否之后跟着锚点持续前行，防止之前穿墙>
    protected Vector3                                     mAnchorCurrentPosition = Vector3.zero;
    protected Vector3                                     mAhchorCurrentDirection = Vector3.zero;

    public CSMoveElseEntity(ID id) : base(id)
    {
    }

    /// <summary>
    /// Leaves mAhchorCurrentDirection and mServerBlockStatus unchanged; Move and MoveBlock
    /// overwrite them right after.
    /// </summary>
    public override void Clear()
    {   
        mAnchorCurrentPosition = Vector3.zero;
        mMoveWithAnchor = false;
        
        base.Clear();
    }

    /// <summary>
    /// Example: speed 5, deltaTime 0.02, so the step is 0.1; entity at (0,0,0), direction (1,0,0),
    /// anchor (1,0,0). The estimate is (0.1,0,0), 0.9 remains, the dot product is positive, so the
    /// entity moves a further 0.1 toward the anchor and lands at (0.2,0,0), covering up to two
    /// steps per frame while converging.
    /// </summary>
    public override void Update()
    {
        base.Update();
        
        CharacterEntity entity = GetCharacterEntity();
        if(entity == null)
            return;
        
        Vector3 curEntityPos = entity.GetPosition();

        float distMoveThisFrame = entity.GetCurrentSpeed() * Time.deltaTime;
        Vector3 estimatedEntityPos = curEntityPos + mAhchorCurrentDirection * distMoveThisFrame;

        if(mMoveWithAnchor)
        {   
            Vector3 estimatedAnchorPos = mAnchorCurrentPosition + mAhchorCurrentDirection * distMoveThisFrame;
            
            // In blocked mode the anchor moves with the entity, so the entity only catches it by
            // the extra step toward the anchor.
            if(mServerBlockStatus)
                mAnchorCurrentPosition = estimatedAnchorPos;

            Vector3 estimatedLeftToAnchor = mAnchorCurrentPosition - estimatedEntityPos;
            float leftToAnchorDist = estimatedLeftToAnchor.magnitude;

            // 已经非常接近停止点，就直接修改坐标
            if(leftToAnchorDist <0.0001f || leftToAnchorDist <= distMoveThisFrame)
            {
                entity.SetPosition(mAnchorCurrentPosition);
                mMoveWithAnchor = false;
            }
            else
            {
                Vector3 dirStopOften = mAnchorCurrentPosition - estimatedEntityPos;
                // A non-positive dot means the anchor is level with or behind the predicted
                // position along the travel direction, so the entity snaps rather than walking
                // back.
                if(Vector3.Dot(mAhchorCurrentDirection, dirStopOften) <= 0)
                {
                	entity.SetPosition(mAnchorCurrentPosition);
                    mMoveWithAnchor = false;
                }
                else
                {
                    // Scales the remaining vector down to exactly one step's length.
                    estimatedEntityPos += estimatedLeftToAnchor * (distMoveThisFrame / leftToAnchorDist);
                    entity.SetPosition(estimatedEntityPos);
                }
            }
        }
        else if(!mServerBlockStatus)
        {
            entity.SetPosition(estimatedEntityPos);
        }
    }
    
    /// <summary>
    /// Retargets only the anchor; direction and block status are kept.
    /// </summary>
    public override void SetAdjustPostion(Vector3 pos)
    {
        mAnchorCurrentPosition = pos;
        mMoveWithAnchor = true;
    }

    /// <summary>
    /// Returns false and changes nothing when there is no entity; otherwise starts an unblocked
    /// chase.
    /// </summary>
    public bool Move(Vector3 anchorPos, Vector3 anchorDir)
    {
        CharacterEntity entity = GetCharacterEntity();
        if(entity == null)
            return false;

        // 模式切换清数据
        Clear();
        
        mAnchorCurrentPosition = anchorPos;
        mAhchorCurrentDirection = anchorDir;
        mMoveWithAnchor = true;
        mServerBlockStatus = false;
        
		return true;
    }

    /// <summary>
    /// Unlike Move, this skips Clear and the entity check and turns on blocked mode.
    /// </summary>
    public void MoveBlock(Vector3 anchorPos, Vector3 anchorDir)
    {
        mAnchorCurrentPosition = anchorPos;
        mAhchorCurrentDirection = anchorDir;
        mMoveWithAnchor = true;
        mServerBlockStatus = true;
    }
}

// 借用服务器的锚点

public class CSMoveElseEntityThenStop : CSMove
{
    /// <summary>
    /// Set by StopAt; only OnExit reads it, to decide whether to place the entity on mStopAtPos.
    /// </summary>
    private bool                                        mIsMoving = false;                      ///<是否追逐者>
    private Vector3                                     mStopAtPos = Vector3.zero;              ///< 追到的位置, 就是服务器已经行动到的位置

    private Vector3                                     mStopAtDir = Vector3.forward;           ///< 朝向


	public CSMoveElseEntityThenStop(ID id) : base(id)
    {
	}

    public override void Clear()
    {   
        mIsMoving = false;

        base.Clear();
    }

    /// <summary>
    /// Update never clears mIsMoving, so every exit after a successful StopAt, including the Stop
    /// calls from Update, leaves the entity exactly on mStopAtPos.
    /// </summary>
    public override void OnExit()
    {
        if(mIsMoving)
        {
            CharacterEntity entity = GetCharacterEntity();
            if(entity != null)
            {
                entity.SetPosition(mStopAtPos);
            }
            mIsMoving = false;    
        }

        base.OnExit();
    }

    /// <summary>
    /// Example: from (0,0,0) toward (1,0,0) with direction (1,0,0), speed 5, deltaTime 0.1: the
    /// first frame moves to (0.5,0,0); the next predicts (1,0,0), the dot is 0, so it stops and
    /// OnExit snaps to the target.
    /// </summary>
    public override void Update()
    {
        base.Update();

        CharacterEntity entity = GetCharacterEntity();
        if(entity == null)
            return;

        Vector3 curPos = entity.GetPosition();

        if(MathUtils.IsXZEqual(mStopAtPos, curPos))
        {
            // Stop switches the manager to NUM, which calls this mode's OnExit.
            mMoveManager.Stop();
            return;
        }

        // 1.速度, 0速度, 停
        float moveSpeed = entity.GetCurrentSpeed();
        if(moveSpeed == 0)
        {
            mMoveManager.Stop();
            return;
        }

        // 2.前进一步的方向
        Vector3 dirStopAt = mStopAtDir;

        // 3.前进一步后的坐标
        Vector3 endPos = curPos + dirStopAt * moveSpeed * Time.deltaTime;

        // 4.看前进一步方向和到目的地的方向是否反向, 就是是否会超过目的地, 多余的一段就不要移动
        Vector3 endDir = mStopAtPos - endPos;

		if(Vector3.Dot(dirStopAt, endDir) <= 0)
        {
			mMoveManager.Stop();
			return;
		}

        entity.SetPosition(endPos);
    }

    // 开始follow
    public bool StopAt(Vector3 targetPos, Vector3 targetDir)
    {
        CharacterEntity entity = GetCharacterEntity();
        if(entity == null)
            return false;

        // 模式切换清数据
        Clear();

        // 已经很接近目标点, 瞬移, 进入IF
		if(MathUtils.IsXZEqual(targetPos, entity.GetPosition()))
        {
            entity.SetPosition(targetPos);
            entity.SetDirection(targetDir);
            mMoveManager.Stop();
            
            return false;
        }

        // 记录需要追逐的目标
        mStopAtPos = targetPos;
        // Used unscaled in Update, so the step length per frame scales with this vector's
        // magnitude.
        mStopAtDir = targetDir;

        // 追逐一次
        mIsMoving = true;

        return true;
    }
}
