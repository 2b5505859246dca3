/*
 * Runs a single map character: movement along grid paths, model facing, speech bubbles, idle AI,
 * and depth layering against scenery. Update drives it each frame in a fixed order. DoMove steps
 * along navPath, DoTurn eases the model toward _dir, DoAutoAction lets AIManager choose a new
 * behaviour once the character has been visible and idle long enough, and SetLayer moves the
 * model's depth past overlapping colliders. Bubbles are shared:
 * CharacterManager.CurrentBubbleCharacter records the one character allowed to show a bubble, and
 * a camera move callback keeps the bubble panel over BubblePos. RegisterAIConfig must run before
 * any free or tapped behaviour, and Greet needs it to have been called already.
 */
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using UnityEngine;
using System;
using IxneLix.Common.ClientEvents;
using TaskLogic;

public abstract class CharacterBase : MonoBehaviour
{
    /// <summary>
    /// True while a path is being followed; it is set in Move and cleared when the path ends or the
    /// object is disabled.
    /// </summary>
    private bool navgation;

    /// <summary>
    /// True while this character's bubble is open; it blocks free actions in DoAutoAction.
    /// </summary>
    private bool bubble;

    private bool isRendering;

    private ECharacterState state;

    public int Id;

    public float MoveSpeed = 1f;

    //角色层级最大的偏移量
    private const int MaxPosZ = -2000;

    public string Name;
    /// <summary>
    /// Seconds accumulated while the character is visible and idle; compared with
    /// AIManager.waitTime and reset when the character becomes invisible or the camera is locked.
    /// </summary>
    private float renderingTime;

    private PBCharacterData data;
    private Renderer renderer;
    private BoxCollider2D boxCollider;
    private AnimationController animController;
    private AIManager aiMgr;

    private Transform layer;
    /// <summary>
    /// The first child of Layer; this is the transform that Turn and DoTurn rotate.
    /// </summary>
    private Transform model;
    /// <summary>
    /// Facing direction on the map plane, set from movement or from Turn with z zeroed; DoTurn
    /// turns the model toward it.
    /// </summary>
    private Vector3 _dir;
    /// <summary>
    /// A -25 degree tilt about x that is applied on top of every facing rotation.
    /// </summary>
    private Quaternion _pitchQuat;

    private Transform bubblePos;

    /// <summary>
    /// The node of navPath currently being walked to; null means the path has finished or been
    /// stopped.
    /// </summary>
    private LinkedListNode<GridElement> currentNavNode;
    private LinkedList<GridElement> navPath;

    public bool IsNavgation
    {
        get { return navgation; }
    }

    public bool IsBubble
    {
        get { return bubble; }
    }

    public bool IsRendering
    {
        get { return isRendering; }
    }

    public ECharacterState State
    {
        get { return state; }
    }

    void Awake()
    {
        // The AnimationController is added here rather than taken from the prefab, so
        // animController is set once Awake has run.
        animController = gameObject.AddComponent<AnimationController>();
        renderer = GetComponentInChildren<Renderer>();
		boxCollider = GetComponentInChildren<BoxCollider2D>();
        // Requires an active SkinnedMeshRenderer in the children; its visibility events drive
        // isRendering, which gates the idle AI.
        var skinRenderer = GetComponentInChildren<SkinnedMeshRenderer>(false).gameObject;
        skinRenderer.AddComponent<CharacterRendererCtrl>().RegisterCallback(OnVisible, OnInvisible);
        _dir = transform.forward;
        navgation = false;
        currentNavNode = null;
        navPath = null;
        bubblePos = transform.Find("BubblePos");
        layer = transform.Find("Layer");
        // Layer must exist and have at least one child, which becomes the model; SetLayer adjusts
        // Layer's local z.
        model = layer.GetChild(0);
        _pitchQuat = Quaternion.Euler(-25, 0f, 0f);
        InitInputEvent();
    }

    void OnDestroy()
    {
        CameraController.UnregisterMoveCallback(SetBubblePos);
    }

    void Start()
    {
        SetLayer();
        // GetWalkSpeed returns 1, so MoveSpeed keeps its inspector value.
        MoveSpeed *= animController.GetWalkSpeed();
    }

    public void RegisterAIConfig(CharacterNode node)
    {
        aiMgr = new AIManager(node, this);
    }

    /// <summary>
    /// Places the character on a weighted nav point from the AI tables. It stays where it is when
    /// no point qualifies or when no AI config has been registered.
    /// </summary>
    public void SetRandomPos()
    {
        if(aiMgr == null)
        {
            return;
        }
        Vector3 pos = aiMgr.GetNavPoint();
        SetPosition(pos);
    }

    public void InitInputEvent()
    {
        CharacterTrigger trigger= GetComponentInChildren<CharacterTrigger>();
        if(trigger)
        {
            trigger.RegisterCallback(TappedAction);
        }
    }

    public void Greet()
    {
        var word = aiMgr.GetGreet();
        ShowBubble(0, word, "1",false);
        StartCoroutine(CloseGreetBubble());
    }

    private IEnumerator CloseGreetBubble()
    {
        yield return new WaitForSeconds(3f);
        // Closes the bubble only if this character still owns it after three seconds, so a bubble
        // that another character opened in the meantime is left alone.
        if (AppFacade.Instance.CharacterManager.CurrentBubbleCharacter == this)
        {
            CloseBubble();
        }
    }

    public void ShowBubble(int type, string content, string bgName, bool TalkAnim)
    {
        // Only one bubble can be open across all characters, so a request from a different
        // character is dropped while another character owns the bubble.
        if (AppFacade.Instance.CharacterManager.CurrentBubbleCharacter != null && AppFacade.Instance.CharacterManager.CurrentBubbleCharacter != this)
        {
            return;
        }
        bubble = true;
        AppFacade.Instance.CharacterManager.CurrentBubbleCharacter = this;
        if (TalkAnim && !navgation)
        {
            animController.PlayTalkAnim();
        }
        MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIBubble>("p_bubblePanel")
            .ShowBubble((UIBubble.BubbleType) type, content, "1");
        // A coroutine cannot start on an inactive object, so in that case the CharacterManager
        // runs it instead.
        if (gameObject != null && gameObject.activeSelf)
        {
            StartCoroutine(BubbleMoveCoroutine());

        }
        else
        {
            AppFacade.Instance.CharacterManager.StartCoroutine(BubbleMoveCoroutine());
        }
    }

    public void CloseBubble()
    {
        bubble = false;
        animController.EndTalkAnim();
        AppFacade.Instance.CharacterManager.CurrentBubbleCharacter = null;

        if (gameObject != null && gameObject.activeSelf)
        {
            StartCoroutine(BubbleMoveCoroutine(true));

        }
        else
        {
            AppFacade.Instance.CharacterManager.StartCoroutine(BubbleMoveCoroutine(true));
        }
        
        MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIBubble>("p_bubblePanel")
            .CloseBubble();
    }

    private IEnumerator BubbleMoveCoroutine(bool unregister=false)
    {
        // The 0.1 second delay defers the change to the camera callback; SetBubblePos is
        // registered when a bubble opens and unregistered when it closes.
        yield return new WaitForSeconds(0.1f);

        if (unregister)
        {
            CameraController.UnregisterMoveCallback(SetBubblePos);
        }
        else
        {
            CameraController.RegisterMoveCallback(SetBubblePos);
        }
    }

    private void SetBubblePos()
    {
        // If BubblePos is missing, the bubble closes itself, which also unregisters this callback.
        if (bubblePos == null)
        {
            CloseBubble();
            return;
        }
        // Converts the anchor's world position to screen pixels for the UI panel.
        var pos = CameraController.camera.WorldToScreenPoint(bubblePos.position);
        MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIBubble>("p_bubblePanel")
            .SetBubblePos(pos);
    }

    /// <summary>
    /// 面朝某个导航点
    /// </summary>
    public void Turn(int pointId, bool immediately = false)
    {
        var trans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(pointId);
        if (trans != null)
        {
            Turn(trans.position, immediately);
        }
    }

    public void Turn(Vector3 point, bool immediately = false)
    {
        // The 2D direction is kept in x and y, and z is dropped so that depth differences do not
        // tilt the facing.
        _dir= point - transform.position;
        _dir.z = 0;
        _dir.Normalize();
        if (immediately)
        {
            Vector3 val = _dir;
            // Map y becomes the model's forward z; for example, a direction of (0, 1) gives
            // LookRotation on (0, 0, 1).
            val.z = val.y;
            val.y = 0f;
            Quaternion quaternion = Quaternion.LookRotation(val, Vector3.up);
            // Without immediately, only _dir changes, and DoTurn eases the model toward it over
            // the following frames.
            model.rotation = _pitchQuat * quaternion;
        }
    }

    public void StopMove()
    {
        if (navgation)
        {
            // Clearing the node makes the next DoMove treat the path as finished, so it plays Idle
            // and resets the navigation state.
            currentNavNode = null;
        }
    }

    public void Move(int pointId, bool playWalk)
    {
        var trans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(pointId);
        if (trans != null)
        {
            Move(trans.position, playWalk);
        }
    }

    public void Move(Vector3 targetPos, bool playWalk)
    {
        Move(transform.position, targetPos, playWalk);
    }

    public void Move(Vector3 startPos, Vector3 endPos, bool playWalk)
    {
        // Pathfinding runs on MapManager.gridContainer; a null path means there is no route, and
        // the character idles instead of walking.
        PathFindingTool pfTool = new PathFindingTool(startPos, endPos, MapManager.gridContainer);
        navPath = pfTool.GetPath();
        if (navPath != null)
        {
            navgation = true;
            // Walk plays only when the path has at least one node and playWalk is set.
            currentNavNode = navPath.First;
            if (currentNavNode!=null&&animController != null&&playWalk)
            {
                animController.PlayAnim("Walk");
            }
        } else if (animController != null)
        {
            animController.PlayAnim("Idle");
        }
    }

    public void PlayAnim(string name, Action callback=null)
    {
        animController.PlayAnim(name,callback);
    }

    private void DoMove()
    {
        if (navgation && navPath != null)
        {
            if (currentNavNode != null)
            {
                // Moves at MoveSpeed units per second toward the node pivot; with MoveSpeed 1 at
                // 60 fps that is about 0.017 units per frame. Once within 0.01 units, the
                // character advances to the next node on the same call.
                if (Vector3.Distance(transform.position, currentNavNode.Value.pivot) >0.01f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, currentNavNode.Value.pivot, MoveSpeed * Time.deltaTime);
                    // _dir is recomputed after each step so that DoTurn faces the remaining way to
                    // the pivot.
                    _dir = currentNavNode.Value.pivot - transform.position;
                    _dir.z = 0;
                    _dir.Normalize();
                }
                else
                {
                    currentNavNode = currentNavNode.Next;
                }
            }
            else
            {
                // The path is exhausted, so the character idles and the state is cleared, which
                // lets DoAutoAction run again.
                if (animController != null)
                {
                    PlayAnim("Idle");
                }
                navgation = false;
                navPath = null;
            }
        }
    }

    private void DoTurn()
    {
        if (Vector3.zero != _dir)
        {
            Vector3 val = _dir;
            val.z = val.y;
            val.y = 0f;
            if (val != Vector3.zero)
            {
                Quaternion quaternion = Quaternion.LookRotation(val, Vector3.up);
                // A lerp factor of 5 × deltaTime covers about a twelfth of the remaining angle per
                // frame at 60 fps, giving an eased turn instead of a snap.
                model.rotation = Quaternion.Lerp(model.rotation, _pitchQuat * quaternion, Time.deltaTime * 5f);
            }
        }
    }

    void Update()
    {
        DoMove();
        DoTurn();
        DoAutoAction();
        // Re-layers the character every frame, but only while a camera is set.
        if(CameraController.camera)
        SetLayer();
    }

    private void OnDisable()
    {
        // A disabled character no longer counts as navigating.
        navgation = false;
    }

    private void OnVisible()
    {
        isRendering = true;
    }

    private void OnInvisible()
    {
        isRendering = false;
        // Resetting the timer here means the character must stay on screen for the full waitTime
        // again before its next free action.
        renderingTime = 0;
    }

    private void DoAutoAction()
    {
        if (aiMgr == null)//不能自由行动
        {
            return;
        }
        if (!isRendering || navgation || bubble)//在屏幕外或正在导航,或正在说话
        {
            return;
        }
        // A locked camera holds the timer at zero, so no free action starts while the lock lasts.
        if (CameraController.IsLock)
        {
            renderingTime = 0;
            return;
        }
        renderingTime += Time.deltaTime;
        if(renderingTime >= aiMgr.waitTime)
        {
            renderingTime = 0;
            // Example: with a waitTime of 5, about 5 visible idle seconds pass, then one weighted
            // action is drawn and the timer restarts; Static and any other unlisted type do
            // nothing.
            var action = aiMgr.GetFreeAction();
            switch (action)
            {
                case ActionType.Animation:
                    var anim = aiMgr.GetAnimation();
                    PlayAnim(anim);
                    break;
                case ActionType.Dialogue:
                    var greet = aiMgr.GetGreet();
                    ShowBubble(0,greet, string.Empty,true);
                    break;
                case ActionType.Navigation:
                    var navPoint = aiMgr.GetNavPoint();
                    // GetNavPoint returns the current position when no point qualifies, so a
                    // target less than 0.1 units away is ignored and no empty move starts.
                    if (Vector2.Distance(navPoint, transform.position) < 0.1f)//避免偏离在世界边框上
                    {
                        return;
                    }
                    Move(navPoint, true);
                    break;
            }
        }
    }

    private void TappedAction()
    {
        if (aiMgr == null)//不能自由行动
        {
            return;
        }
        var action = aiMgr.GetTappedAction();
        if (action != null)
        {
            // A tapped entry may carry an animation, a dialogue or both; when it has both,
            // PlayAnim is called twice in a row, with Hello last.
            if (!string.IsNullOrEmpty(action.m_AnimName))
            {
                PlayAnim(action.m_AnimName);
            }
            if (!string.IsNullOrEmpty(action.m_Dialogue))
            {
                PlayAnim("Hello");
                ShowBubble(0, action.m_Dialogue, string.Empty,false);
            }
        }
    }
    /// <summary>
    /// Takes a Vector2, so the assigned position always has a z of 0.
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        transform.position = pos;
    }
    private Collider2D[] colliders;
    /// <summary>
    /// Layer starts at a local z of -2000. For every overlapping non-box collider whose world z is
    /// not below Layer's current z, Layer moves to that z plus 2. For example, colliders at -10 and
    /// -30 leave Layer at -8 in either order.
    /// </summary>
    public void SetLayer()
    {
        
        // A fresh five-slot buffer on each call caps the examined overlaps at five; slots past the
        // hit count stay null and are skipped.
        colliders = new Collider2D[5];
        ContactFilter2D filter = new ContactFilter2D();
        layer.localPosition = new Vector3(0f, 0f, MaxPosZ);

        if (boxCollider.OverlapCollider(filter, colliders)!=0)
        {
            foreach (var item in colliders)
            {
                if(item!= null)
                {
                    // BoxCollider2D hits are ignored, so only other collider types affect the
                    // depth.
                    var collider = item as BoxCollider2D;
                    if (collider != null)
                    {
                        continue;
                    }
                   
                    if (layer.localPosition.z <= item.transform.position.z)
                    {
                        layer.localPosition = new Vector3(0f, 0f, item.transform.position.z+2);
                    }
                }
            }
        }
        colliders = null;

    }
}
