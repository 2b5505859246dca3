/*
 * Drives an orthographic camera over a grid map from touch input: one finger pans, two fingers
 * pinch-zoom, and lifting a panning finger starts an inertial throw. Start caches the camera and
 * registers the lock event. After that, Update clamps the size, fires the shared move callback and
 * passes input to RealControl unless the camera is locked or the press landed on a selected UI
 * element. Positions are clamped in the grid's own coordinates by MoveLimit, and a band
 * springRange wide inside those limits makes throws decay faster; after release, SpringMove eases
 * the camera out of that band. Zoom works the same way, with ScaleLimit setting the hard bounds
 * and SpringScale pulling back to minScale and maxScale.
 */
using System.Collections;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Signature for listeners that the view may have changed; Update and ThrowCamera call it with no
/// arguments.
/// </summary>
public delegate void CallbackOnCameraMove();

/// <summary>
/// Camera控制类
/// </summary>
public class CameraController : MonoBehaviourSingle<CameraController>
  {
    public Text touchCount;
    private MapManager map;
    /// <summary>
    /// Static and only set in Start, so CameraSize and everything that reads it fail if used before
    /// Start has run.
    /// </summary>
    public static Camera camera;

    /// <summary>
    /// 弹性边界
    /// </summary>
    public float springRange = 1f;
    public float limitRange = 0;
    /// <summary>
    /// Margins in grid coordinates: BottomLeft is the lowest allowed x, BottomRight the lowest y,
    /// and TopRight and TopLeft are subtracted from the grid's Max_X and Max_Y to give the highest
    /// x and y.
    /// </summary>
    public float limitRange_BottomLeft = 15;
    public float limitRange_BottomRight = 15;
    public float limitRange_TopLeft = 0;
    public float limitRange_TopRight = 0;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed = 1;
    /// <summary>
    /// 滑动速度
    /// </summary>
    public float throwSpeed = 1;
    /// <summary>
    /// 缩放速度
    /// </summary>
    public float scaleSpeed = 3f;
    /// <summary>
    /// 最小镜头大小
    /// </summary>
    public float minScale = 3.0f;
    /// <summary>
    /// 最大镜头大小
    /// </summary>
    public float maxScale = 5.0f;
    /// <summary>
    /// How far ScaleLimit lets a pinch push the size past minScale and maxScale; with the defaults
    /// the hard range is 2.5 to 5.5, and SpringScale pulls back into 3 to 5.
    /// </summary>
    public float scaleSpringRange = 0.5f;

    private float tangent;
    private float throwSpeed_x;
    private float throwSpeed_y;
    /// <summary>
    /// Static, so it is shared by every instance and read through IsLock; while true, Update skips
    /// input but still fires move callbacks.
    /// </summary>
    private static bool locking = false;

    public static bool IsLock { get { return locking; } }

    /// <summary>
    /// Touch相关变量
    /// </summary>
    Touch touch1;
    Touch touch2;
    Vector3 mouseDownPos;
    Vector3 mouseUpPos;
    /// <summary>
    /// Vector3.zero means "no previous sample", so the first Moved frame of a drag only records a
    /// position; a sample that lands exactly on the world origin is treated the same way.
    /// </summary>
    Vector3 mouseLastPos;
    /// <summary>
    /// World-space step of the last drag frame; on release it seeds the throw velocity.
    /// </summary>
    Vector3 deltaPos;
    /// <summary>
    /// Finger gap in pixels from the previous pinch frame; 0 means no previous frame yet.
    /// </summary>
    float lastDistance;
    public enum TouchType
    {
        None, Single, Double,
    }
    private TouchType touchMode = TouchType.None;

    public float CameraSize
    {
        get
        {
            return camera.orthographicSize;
        }
        set
        {
            camera.orthographicSize = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
    }
    /// <summary>
    /// The handle is kept so that a new touch can stop the running throw, and MoveToPos likewise
    /// replaces moveCamera.
    /// </summary>
    IEnumerator throwCamera;//滑动相机惯性的协程
    IEnumerator scaleCamera;//缩放相机惯性的协程
    IEnumerator moveCamera;//移动相机惯性的协程

    /// <summary>
    /// Set on release. While set, SpringMove runs every frame and recomputes it until the camera
    /// has left the spring band.
    /// </summary>
    bool beginJudgeMoveSpring = false;//移动是否进入弹性判定
    bool beginJudgeScaleSpring = false; //缩放是否进入弹性判定
    /// <summary>
    /// True while MoveCamera runs with move=true, which stops Update from firing its per-frame
    /// callback.
    /// </summary>
    bool autoMove=false;//是否是自动移动

	/// <summary>
	/// Cleared by a press that lands on a selected UI object and set again on mouse-button release,
	/// so that drag never reaches RealControl.
	/// </summary>
	bool CouldMove = true;

    /// <summary>
    /// A static event, so one callback list is shared by all instances; RegisterMoveCallback and
    /// UnregisterMoveCallback add to it and remove from it.
    /// </summary>
    private static event CallbackOnCameraMove moveCallBack;//move回调
   
    void Start()
    {
        map = FindObjectOfType<MapManager>();
        camera= GetComponent<Camera>();
        tangent = Mathf.Tan(MapEditor.tileRad);
        // The event's first parameter must be a bool; it becomes the lock state.
        ClientEventManager.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.LockCamera, LockCamera);
    }
    private void Update()
    {
        // A second, coarser clamp that runs every frame even when locked: below 2 the size snaps
        // to 2.5, above 6 it snaps to 5.5. ScaleLimit's default range never leaves 2–6, so this
        // only catches sizes set by other paths.
        if (CameraSize < 2f)
        {
            CameraSize = 2.5f;
        }
        else if (CameraSize > 6f)
        {
            CameraSize = 5.5f;
        }
        // Runs before the lock check, so listeners are notified every frame even while the camera
        // is locked.
        if (moveCallBack != null&& !autoMove)
        {
            moveCallBack();
        }
        if (locking) { return; }

		// The early return means the touch that pressed a UI element is never treated as a pan or
		// pinch.
		if(Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject != null)
		{
			CouldMove = false;
			return;
		}

		if (CouldMove)
		{
			RealControl();
		}

		// Re-enables input on release; the press frame returned early above, so the release is
		// seen on a later frame.
		if (Input.GetMouseButtonUp(0))
		{
			CouldMove = true;
		}
    }

    public void LockCamera(bool state){
      locking = state;
    }

    public void LockCamera(ClientEvent evt){
      locking = evt.GetParameter<bool>(0);
    }

    public static void RegisterMoveCallback(CallbackOnCameraMove callback){
        moveCallBack += callback;
    }

    public static void UnregisterMoveCallback(CallbackOnCameraMove callback)
    {
        moveCallBack -= callback;
    }
    #region Control
    void EditorControl()
    {
        ////相机缩放操作
        float deltaOrth = Input.GetAxis("Mouse ScrollWheel");
        float newOrth = ScaleLimit(camera.orthographicSize - deltaOrth);
        camera.orthographicSize = newOrth;
        if (Input.GetMouseButtonDown(0))
        {
            beginJudgeMoveSpring = false;
            if (throwCamera != null) { StopCoroutine(throwCamera); }
            mouseDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            throwCamera = ThrowCamera(deltaPos / 2 * throwSpeed);
            StartCoroutine(throwCamera);
            mouseLastPos = Vector3.zero;
            beginJudgeMoveSpring = true;
        }
        if (Input.GetMouseButton(0))
        {
            if (mouseLastPos != Vector3.zero)
            {
                float speed = JudgeMoveSpring(this.springRange) ? moveSpeed / 3 : moveSpeed;
                deltaPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - mouseLastPos;
                Vector3 pos = MoveLimit(transform.position - deltaPos * speed);
                transform.position = pos;
            }
            mouseLastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (beginJudgeMoveSpring)
        {
            SpringMove();
        }
    }

    /// <summary>
    /// Updates touchMode from the finger count, runs any pending spring steps, then applies a
    /// one-finger pan or a two-finger pinch.
    /// </summary>
    void RealControl()
    {
        switch (touchMode)
        {
            case TouchType.None:
            case TouchType.Single:
                // With three or more touches the mode stays as it was.
                if (Input.touchCount == 1)
                {
                    touchMode = TouchType.Single;
                }
                else if (Input.touchCount == 2)
                {
                    touchMode = TouchType.Double;
                }
                else if (Input.touchCount == 0)
                {
                    // All drag samples go back to the zero sentinel once every finger has lifted.
                    mouseDownPos = Vector3.zero;
                    mouseUpPos = Vector3.zero;
                    mouseLastPos = Vector3.zero;
                    deltaPos = Vector3.zero;
                    touchMode = TouchType.None;
                }
                break;

            case TouchType.Double:
                // Any count of two or more keeps Double mode; dropping to one finger switches back
                // to panning.
                if (Input.touchCount == 0)
                {
                    mouseDownPos = Vector3.zero;
                    mouseUpPos = Vector3.zero;
                    mouseLastPos = Vector3.zero;
                    deltaPos = Vector3.zero;
                    touchMode = TouchType.None;
                }
                else if (Input.touchCount == 1)
                {
                    touchMode = TouchType.Single;
                }
                break;
        }
        // These run on every frame their flag is set, including during a new drag, because a touch
        // Began does not clear beginJudgeMoveSpring.
        if (beginJudgeMoveSpring)
        {
            SpringMove();
        }
        if (beginJudgeScaleSpring)
        {
            SpringScale();
        }
        if (touchMode == TouchType.Single)
        {
            touch1 = Input.GetTouch(0);
            // A new touch stops any throw, so the finger catches the camera.
            if (touch1.phase == TouchPhase.Began)
            {
                if (throwCamera != null) { StopCoroutine(throwCamera); }
                mouseDownPos = TransPos(touch1.position);
            }
            if (touch1.phase == TouchPhase.Ended)
            {
                // Example: a last step of (0.4, 0.2) with throwSpeed 1 starts the throw at (0.2,
                // 0.1) per frame.
                throwCamera = ThrowCamera(deltaPos / 2 * throwSpeed);
                StartCoroutine(throwCamera);
                mouseLastPos = Vector3.zero;
                beginJudgeMoveSpring = true;
            }
            if (touch1.phase == TouchPhase.Moved)
            {
                if (mouseLastPos != Vector3.zero)
                {
                    // The camera moves by minus the world delta, so the touched map point stays
                    // under the finger; MoveLimit then clamps the result.
                    deltaPos = TransPos(touch1.position) - mouseLastPos;
                    Vector3 pos = MoveLimit(transform.position - deltaPos * moveSpeed);
                    transform.position = pos;
                }
                mouseLastPos = TransPos(touch1.position);
            }
        }
        else if (touchMode == TouchType.Double)
        {
            touch1 = Input.GetTouch(0);
            touch2 = Input.GetTouch(1);
            // A second finger landing cancels the zoom spring so the pinch is not fought.
            if (touch2.phase == TouchPhase.Began)
            {
                beginJudgeScaleSpring = false;
                if (scaleCamera != null) { StopCoroutine(scaleCamera); }
            }
            if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended)
            {
                // Resetting to 0 makes the next pinch start by sampling the distance rather than
                // jumping.
                lastDistance = 0;
                beginJudgeScaleSpring = true;
            }
            // Zoom applies only on frames where both fingers moved; a resting finger pauses it.
            if (touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved)
            {
                float distance = Vector3.Distance(touch1.position, touch2.position);
                if (lastDistance != 0)
                {
                    float speed = JudgeMoveSpring(this.springRange) ? moveSpeed / 3 : moveSpeed;
                    // Spreading the fingers shrinks the size, which zooms in. Example: the gap
                    // grows from 300 to 340 px with speed 1, so the size drops by 40 × 0.001 =
                    // 0.04. Inside the spring band speed is a third, giving about 0.013.
                    var nextSize = CameraSize - (distance - lastDistance) * 0.001f * speed;
                    var newSize = ScaleLimit(nextSize);
                    CameraSize = newSize;
                }
                lastDistance = distance;
            }
        }
    }
    #endregion
    #region public methods
    /// <summary>
    /// 响应镜头自动缩放
    /// </summary>
    public void AutoScale()
    {
        StartCoroutine(AutoScaleCoroutine());
    }
    /// <summary>
    /// Shrinks the size with growing steps until it reaches 3.1 or less. At 60 fps each frame adds
    /// about 0.00083 to the step, so going from 5 to 3.1 takes roughly 68 frames. The last step can
    /// overshoot slightly below 3.1.
    /// </summary>
    public IEnumerator AutoScaleCoroutine()
    {
        float aSpeed = 0f;
        while (CameraSize > 3.1f)
        {
            aSpeed += Time.deltaTime / 20;
            CameraSize -= aSpeed;
            yield return null;
        }
    }
    /// <summary>
    /// 设置相机位置
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        this.transform.position = pos;
    }
   
    public void MoveToPos(Vector3 pos,bool move=true)
    {
        // Only one move runs at a time; a new target cancels the previous one.
        if (moveCamera != null) { StopCoroutine(moveCamera); }
        moveCamera = MoveCamera(pos, move);
        StartCoroutine(moveCamera);
    }
    #endregion
    #region Coroutine
    IEnumerator MoveCamera(Vector3 pos, bool move=true)
    {
        autoMove = move;
        // Only x and y are compared. Each frame covers 10% of the remaining gap, so a 5-unit move
        // stops after about 38 frames, within 0.1 of pos, without snapping onto it.
        while (Vector2.Distance(this.transform.position, pos) > 0.1f)
        {
            this.transform.position = Vector2.Lerp(this.transform.position, pos, 0.1f);
            yield return null;
        }
        autoMove = false;
    }
    IEnumerator ScaleSpring()
    {
        while (JudgeScaleSpring())
        {
            if (camera.orthographicSize < 3f)
            {
                camera.orthographicSize += 0.1f;
            }
            else if (camera.orthographicSize > 5f)
            {
                camera.orthographicSize -= 0.1f;
            }
            yield return null;
        }
    }
    /// <summary>
    /// 滑动相机
    /// </summary>
    IEnumerator ThrowCamera(Vector3 speed)
    {
        // Each frame the speed loses 10%, or 20% inside the spring band. Example: 0.2 at 10% falls
        // to 0.01 or less after about 29 frames.
        while (Mathf.Abs(speed.x) > 0.01f || Mathf.Abs(speed.y) > 0.01f)
        {
            transform.Translate(-speed);
            speed -= speed * 0.1f * (JudgeMoveSpring(this.springRange) ? 2 : 1);
            transform.position = MoveLimit(transform.position);
            // This fires in addition to Update's call, so listeners can hear twice in one frame
            // during a throw.
            if (moveCallBack != null) { moveCallBack(); }
            yield return null;
        }
    }
    #endregion
    //缩放限制
    float ScaleLimit(float scale)
    {
        float tempScale = scale;
        // Clamps to [minScale − scaleSpringRange, maxScale + scaleSpringRange]; the soft bounds
        // inside that range are left to SpringScale.
        if (tempScale < (minScale - scaleSpringRange))
        {
            tempScale = minScale - scaleSpringRange;
        }
        else if (tempScale > (maxScale + scaleSpringRange))
        {
            tempScale = maxScale + scaleSpringRange;
        }
        return tempScale;
    }
    //最终位置转换
    Vector3 TransPos(Vector3 pos)
    {
		 // Uses Camera.main rather than the cached camera field.
		 Vector3 newPos = Camera.main.ScreenToWorldPoint(pos);
        return newPos;
    }
    //移动限制
    Vector3 MoveLimit(Vector3 pos)
    {
        if (MapManager.gridContainer == null)
        {
            // With no grid container, the position returned is the origin and every caller moves
            // the camera there.
            return Vector3.zero;
        }
        // The world position is converted into grid coordinates, clamped per axis and converted
        // back. Example with the defaults and Max_X 100: x = 10 becomes 15 and x = 120 becomes
        // 100.
        var referencePos = MapManager.gridContainer.TransCoordinate(pos);
        #region 添加菱形边界判定
        //左下角
        if (referencePos.x < (limitRange_BottomLeft))
        {
            referencePos.x = limitRange_BottomLeft;
        }
        //右下角
        if (referencePos.y < (limitRange_BottomRight))
        {
            referencePos.y = limitRange_BottomRight;
        }
        //右上角
        if (referencePos.x > MapManager.gridContainer.Max_X - limitRange_TopRight)
        {
            referencePos.x = MapManager.gridContainer.Max_X - limitRange_TopRight;
        }
        //左上角
        if (referencePos.y > MapManager.gridContainer.Max_Y - limitRange_TopLeft)
        {
            referencePos.y = MapManager.gridContainer.Max_Y - limitRange_TopLeft;
        }
        var fixedPos = MapManager.gridContainer.DeTransCoordinate(referencePos);
        #endregion
        return fixedPos;
    }
    /// <summary>
    /// 缩放弹性边界
    /// </summary>
    /// <returns></returns>
    bool JudgeScaleSpring()
    {
        // True while the size is outside [minScale, maxScale], i.e. in the soft zone that
        // ScaleLimit allows.
        return (CameraSize < minScale) || (CameraSize > maxScale);
    }
    /// <summary>
    /// 菱形判断
    /// </summary>
    /// <returns></returns>
    bool JudgeMoveSpring(float Range)
    {
        if (MapManager.gridContainer == null)
        {
            return false;
        }
        var referencePos = MapManager.gridContainer.TransCoordinate(transform.position);
        // True when the camera's grid position lies within Range of any of the four clamp edges.
        // Since MoveLimit never goes past the edges, this means the camera is inside the spring
        // band.
        return (referencePos.x < (Range + limitRange_BottomLeft)) ||
        (referencePos.y < (Range + limitRange_BottomRight)) ||
           (referencePos.x > MapManager.gridContainer.Max_X - Range - limitRange_TopRight) ||
               (referencePos.y > MapManager.gridContainer.Max_Y - Range - limitRange_TopLeft);
    }
    /// <summary>
    /// 获取弹性边界中离边界最近的距离
    /// </summary>
    float GetRectDistance()
    {
        if (MapManager.gridContainer == null)
        {
            return 0;
        }
        var referencePos = MapManager.gridContainer.TransCoordinate(transform.position);
        #region 添加菱形边界判定
        //左下角
        if (referencePos.x < (limitRange_BottomLeft + springRange))
        {
            return referencePos.x;
        }
        //右下角
        if (referencePos.y < (limitRange_BottomRight + springRange))
        {
            return referencePos.y;
        }
        //右上角
        if (referencePos.x > MapManager.gridContainer.Max_X - limitRange_TopRight + springRange)
        {
            return MapManager.gridContainer.Max_X - referencePos.x;
        }
        //左上角
        if (referencePos.y > MapManager.gridContainer.Max_Y - limitRange_TopLeft + springRange)
        {
            return MapManager.gridContainer.Max_Y - referencePos.x;
        }
        #endregion
        return 0;
    }
    /// <summary>
    ///  规格化菱形位置值（修正越界值）
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    Vector3 FormatRhombusPos(Vector3 pos)
    {
        // Expects grid coordinates and clamps them to the limits pulled in by springRange on each
        // side, which is the inner edge of the spring band.
        if (MapManager.gridContainer == null)
        {
            return Vector3.zero;
        }
        //左下角
        if (pos.x < (limitRange_BottomLeft+springRange))
        {
            pos.x = limitRange_BottomLeft + springRange;
        }
        //右下角
        if (pos.y < (limitRange_BottomRight + springRange))
        {
            pos.y = limitRange_BottomRight + springRange;
        }
        //右上角
        if (pos.x > MapManager.gridContainer.Max_X - limitRange_TopRight - springRange)
        {
            pos.x = MapManager.gridContainer.Max_X - limitRange_TopRight - springRange;
        }
        //左上角
        if (pos.y > MapManager.gridContainer.Max_Y - limitRange_TopLeft - springRange)
        {
            pos.y = MapManager.gridContainer.Max_Y - limitRange_TopLeft - springRange;
        }
        return pos;
    }
    /// <summary>
    /// 转回弹性边界
    /// </summary>
    void SpringMove()
    {
        if (MapManager.gridContainer == null)
        {
            return;
        }
        // Range is reduced by 0.1 so that the asymptotic lerp can end. Example: limit 15 and
        // springRange 1, released at x = 15: the target is 16, and the flag clears once x reaches
        // 15.9, after about 22 frames.
        beginJudgeMoveSpring=JudgeMoveSpring(this.springRange - 0.1f);//缩减判定范围，让移动结束后可以正确判断出位置
        var referencePos1 = MapManager.gridContainer.TransCoordinate(transform.position);
        var referencePos2 = FormatRhombusPos(referencePos1);
        // Moves 10% of the way toward the inner edge each frame, in grid space.
        var referencePos3 = Vector3.Lerp(referencePos1, referencePos2, 0.1f);
        var realPos = MapManager.gridContainer.DeTransCoordinate(referencePos3);
        transform.position = realPos;
    }
    void SpringScale()
    {
        // The flag is computed before this frame's step, so one step still runs after the size has
        // re-entered range. Example: size 2.6 with scaleSpeed 3 rises 0.03 per frame and reaches 3
        // in about 14 frames.
        beginJudgeScaleSpring = JudgeScaleSpring();
        if (CameraSize < minScale) { CameraSize += 0.01f * this.scaleSpeed; }
        if (CameraSize > maxScale) { CameraSize -= 0.01f * this.scaleSpeed; }
    }
  }
