/*
 * Draws a two-point world-space line that extends from a start point to an end point at a fixed
 * speed, holds, then scrolls its texture offset and fades its tint before deactivating the object
 * and invoking a completion callback. Initialize stores the endpoints and timing and flags a
 * rebuild. The next Update gets or adds a LineRenderer, collapses both points onto the start, and
 * then drives the eState machine once per frame. _pastTime is reset at each state change, so every
 * phase measures its own elapsed time.
 */
using UnityEngine;
using System;

public class ClawPath : MonoBehaviour
{
    public enum eState
    {
        Initialize,
        Fly,
        Stay,
        Fade,
        End,
    }

    /// <summary>
    /// Assigned to the line on rebuild; Fade also reads its texture offset as the base for the
    /// offset it writes.
    /// </summary>
    public Material Mat;

    [SerializeField]
    private Vector3 _beginPos = Vector3.zero;
    [SerializeField]
    private Vector3 _endPos = Vector3.zero;

    private LineRenderer _lineRender;
    private bool _needRebuild;

    private float _dist;
    private float _pastTime;
    [SerializeField]
    private float _width;
    [SerializeField]
    private float _flySpeed;
    [SerializeField]
    private float _stayDuration;
    [SerializeField]
    private float _fadeSpeed;

    private Vector3 _dir;
    private eState _state;
    private Action _handleCompleted;

    public void Initialize(Vector3 beginPos, Vector3 endPos, float width, float flySpeed, float stayDuration, float fadeSpeed, Action handleCompleted)
    {
        _beginPos = beginPos;
        _endPos = endPos;
        // If begin equals end, _dist is 0 and _dir stays zero after Normalize, so Fly jumps
        // straight to Stay and Fade ends on its first frame.
        _dist = (_endPos - _beginPos).magnitude;
        _pastTime = 0f;
        _width = width;
        _flySpeed = flySpeed;
        _stayDuration = stayDuration;
        _fadeSpeed = fadeSpeed;
        _dir = _endPos - _beginPos;
        _dir.Normalize();
        _state = eState.Fly;
        _handleCompleted = handleCompleted;
        // The rebuild is deferred to the next Update, which also forces the state back to Fly.
        _needRebuild = true;
    }

    private void Awake() {

    }

    private void OnEnable() {
    }

    /// <summary>
    /// The line stays hidden until a rebuild, which only Initialize requests, turns it back on.
    /// </summary>
    private void OnDisable() {
        if (_lineRender != null) {
            _lineRender.enabled = false;
        }
    }

    private void Update() {
        if (_needRebuild) {
            RebuildLineRender();
        }
        // Until Initialize has run, no rebuild has happened and _lineRender is null, so Update
        // does nothing.
        if (_lineRender == null) {
            return;
        }
        _pastTime += Time.deltaTime;
        switch (_state) {
            case eState.Initialize:
                break;
            case eState.Fly:
                {
                    // Example: with _flySpeed 10 and _dist 5, the tip reaches the end at 0.5 s; a
                    // frame at 0.6 s gives 6, which is clamped to 5 and switches to Stay.
                    float dist = _pastTime * _flySpeed;
                    if (dist > _dist) {
                        dist = _dist;
                        _state = eState.Stay;
                        // Time beyond the clamp is dropped, so Stay counts from zero.
                        _pastTime = 0f;
                    }
                    Vector3 newPos = _beginPos + _dir * dist;
                    _lineRender.SetPosition(1, newPos);
                }
                break;
            case eState.Stay:
                {
                    if (_pastTime > _stayDuration) {
                        _state = eState.Fade;
                        _pastTime = 0f;
                    }
                }
                break;
            case eState.Fade:
                {
                    // Alpha grows from 0 to 1 over _dist / _fadeSpeed seconds, for example 0.5 s
                    // for _dist 5 and _fadeSpeed 10, while the texture offset moves from 0 to -1.
                    float ratio = _pastTime * _fadeSpeed;
                    float alpha = ratio / _dist;
                    if(alpha > 1) {
                        alpha = 1;
                        _state = eState.End;
                    }
                    // This is the renderer's own material instance, so the edits below leave Mat
                    // unchanged.
                    Material material = _lineRender.material;
                    Vector2 uvOffset = Mat.mainTextureOffset;
                    uvOffset.x = -alpha;
                    material.mainTextureOffset = uvOffset;
                    // Materials without _TintColor only scroll; any original tint alpha is
                    // replaced by 1 - alpha.
                    if(material.HasProperty("_TintColor")) {
                        Color color = material.GetColor("_TintColor");
                        color.a = 1 - alpha;
                        material.SetColor("_TintColor", color);
                    }
                }
                break;
            case eState.End:
                {
                    // Deactivating first also runs OnDisable, which hides the line before the
                    // callback fires.
                    gameObject.SetActive(false);
                    if(_handleCompleted != null) {
                        _handleCompleted();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The first call caches the LineRenderer and adds one if it is missing; every call resets both
    /// points to the start, so the line has zero length until Fly moves point 1.
    /// </summary>
    private void RebuildLineRender() {
        _needRebuild = false;
        if (null == _lineRender) {
            _lineRender = GetComponent<LineRenderer>();
            if (null == _lineRender) {
                _lineRender = gameObject.AddComponent<LineRenderer>();
            }
        }
        _lineRender.useWorldSpace = true;
        _lineRender.enabled = true;
        _lineRender.positionCount = 2;
        _lineRender.SetPosition(0, _beginPos);
        _lineRender.SetPosition(1, _beginPos);
        _lineRender.startWidth = _width;
        _lineRender.endWidth = _width;
        _lineRender.material = Mat;
        _state = eState.Fly;
    }

}
