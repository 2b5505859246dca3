/*
 * Declares the tween types in the DOTween namespaces. Enums pick loop, path, rotation, scramble
 * and update behaviour, delegates carry callbacks and getter/setter access to a tweened value, and
 * structs hold the options stored with each tween. Nothing here has behaviour of its own. The
 * option structs are plain value containers whose internal fields can only be assigned from inside
 * the same assembly. AxisConstraint is used by several option structs but is declared elsewhere.
 */
using UnityEngine;

namespace DG.Tweening
{
    public enum HandlesType
    {
        Free,
        Full
    }

    public interface IDOTweenInit
    {
        /// <summary>
        /// Returns the init interface itself so capacity setup can be chained, and sizes tweeners
        /// and sequences separately.
        /// </summary>
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public enum ScrambleMode
    {
        None,
        All,
        Uppercase,
        Lowercase,
        Numerals,
        Custom
    }

    public enum SpiralMode
    {
        Expand,
        ExpandThenContract
    }

    public delegate void TweenCallback();

    /// <summary>
    /// The in modifier makes the callback contravariant, so a TweenCallback&lt;object&gt; can be
    /// passed where a TweenCallback&lt;string&gt; is expected.
    /// </summary>
    public delegate void TweenCallback<in T>(T value);

    public enum TweenType
    {
        Tweener,
        Sequence,
        Callback
    }

    public enum UpdateType
    {
        Normal,
        Late,
        Fixed
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// Covariant getter and contravariant setter form the read/write pair through which a tween
    /// reads a value and writes the interpolated result back.
    /// </summary>
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Color,
        Fade,
        Text,
        PunchPosition,
        PunchRotation,
        PunchScale,
        ShakePosition,
        ShakeRotation,
        ShakeScale,
        CameraAspect,
        CameraBackgroundColor,
        CameraFieldOfView,
        CameraOrthoSize,
        CameraPixelRect,
        CameraRect,
        UIWidthHeight
    }

    public enum OnDisableBehaviour
    {
        None,
        Pause,
        Rewind,
        Kill,
        KillAndComplete,
        DestroyGameObject
    }

    public enum OnEnableBehaviour
    {
        None,
        Play,
        Restart,
        RestartFromSpawnPoint
    }

    public enum TargetType
    {
        Unset,
        Camera,
        CanvasGroup,
        Image,
        Light,
        RectTransform,
        Renderer,
        SpriteRenderer,
        Rigidbody,
        Rigidbody2D,
        Text,
        Transform,
        tk2dBaseSprite,
        tk2dTextMesh,
        TextMeshPro,
        TextMeshProUGUI,
        RawImage
    }

    public enum VisualManagerPreset
    {
        Custom,
        PoolingSystem
    }
}

namespace DG.Tweening.Core.Enums
{
    public enum FilterType
    {
        All,
        TargetOrId,
        TargetAndId,
        AllExceptTargetsOrIds,
        DOGetter
    }

    public enum OperationType
    {
        Complete,
        Despawn,
        Flip,
        Goto,
        Pause,
        Play,
        PlayForward,
        PlayBackwards,
        Rewind,
        SmoothRewind,
        Restart,
        TogglePause,
        IsTweening
    }

    public enum SpecialStartupMode
    {
        None,
        SetLookAt,
        SetShake,
        SetPunch,
        SetCameraShakePosition
    }

    public enum UpdateMode
    {
        Update,
        Goto,
        IgnoreOnUpdate
    }

    public enum UpdateNotice
    {
        None,
        RewindStep
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// Callers set the public fields; unit and axisQ are internal, so only code in the same
    /// assembly fills them in.
    /// </summary>
    public struct SpiralOptions
    {
        public float depth;
        public float frequency;
        public float speed;
        public SpiralMode mode;
        public bool snapping;
        internal float unit;
        internal Quaternion axisQ;
    }
}

namespace DG.Tweening.Plugins.Core
{
    using DG.Tweening.Core;

    /// <summary>
    /// T2 and TPlugOptions are only returned, so they can be out; T1 stays invariant because it is
    /// returned both inside a covariant DOGetter and inside a contravariant DOSetter.
    /// </summary>
    public interface IPlugSetter<T1, out T2, TPlugin, out TPlugOptions>
    {
        T2 EndValue();
        TPlugOptions GetOptions();
        DOGetter<T1> Getter();
        DOSetter<T1> Setter();
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct ColorOptions
    {
        public bool alphaOnly;
    }

    public struct FloatOptions
    {
        public bool snapping;
    }

    /// <summary>
    /// LookAtTransform and LookAtPosition pair with the lookAtTransform and lookAtPosition fields
    /// of PathOptions, and only one of those fields applies per choice.
    /// </summary>
    public enum OrientType
    {
        None,
        ToPath,
        LookAtTransform,
        LookAtPosition
    }

    /// <summary>
    /// forward holds meaning only when hasCustomForwardDirection is set, and parent goes together
    /// with useLocalPosition. startupRot and startupZRot are internal state, not caller settings.
    /// </summary>
    public struct PathOptions
    {
        public PathMode mode;
        public OrientType orientType;
        public AxisConstraint lockPositionAxis;
        public AxisConstraint lockRotationAxis;
        public bool isClosedPath;
        public Vector3 lookAtPosition;
        public Transform lookAtTransform;
        public float lookAhead;
        public bool hasCustomForwardDirection;
        public Quaternion forward;
        public bool useLocalPosition;
        public Transform parent;
        internal Quaternion startupRot;
        internal float startupZRot;
    }

    /// <summary>
    /// Every field is internal, so code outside the assembly cannot set rotation mode, axis lock or
    /// up vector on this struct directly.
    /// </summary>
    public struct QuaternionOptions
    {
        internal RotateMode rotateMode;
        internal AxisConstraint axisConstraint;
        internal Vector3 up;
    }

    public struct RectOptions
    {
        public bool snapping;
    }

    /// <summary>
    /// scrambledChars is an array reference, so copies of this struct share one array, and changing
    /// its contents affects every copy.
    /// </summary>
    public struct StringOptions
    {
        public bool richTextEnabled;
        public ScrambleMode scrambleMode;
        public char[] scrambledChars;
        internal int startValueStrippedLength;
        internal int changeValueStrippedLength;
    }

    /// <summary>
    /// durations is an array reference that is shared by copies of the struct, just like
    /// scrambledChars in StringOptions.
    /// </summary>
    public struct Vector3ArrayOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
        internal float[] durations;
    }

    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }
}
