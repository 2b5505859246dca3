// Stand-in for Spine-Unity (namespace Spine.Unity): the skeleton data asset, the SkeletonAnimation and SkeletonGraphic
// components, the skeleton utility bones and the coroutine wait, with the members the game calls. Nothing is drawn; a
// SkeletonAnimation builds its Skeleton and AnimationState from its SkeletonDataAsset when it awakes (or on
// Initialize) and moves the state on by Time.deltaTime * timeScale each Update (see stubs/Spine/Runtime.cs).
//
// Data form. A SkeletonDataAsset is an XML ".asset" file under Assets/Resources (read by Resources.Load as a
// ScriptableObject; format at the top of stubs/UnityEngine/Views.cs): the animations with their durations in seconds
// and event keys, and the bone names the code finds:
//   <SkeletonDataAsset bones="root;bone;bone3">
//     <field name="animations">
//       <item name="idle" duration="1" />
//       <item name="fire" duration="1.5"><field name="events"><item name="fire" time="0.5" /></field></item>
//     </field>
//   </SkeletonDataAsset>
// A spine prefab (a view file) carries a SkeletonAnimation that names it (the MeshRenderer and MeshFilter come with
// the component), optionally with the animation it starts with:
//   <GameObject name="chip_1">
//     <Component type="Spine.Unity.SkeletonAnimation" skeletonDataAsset="res:spine/chip_1" _animationName="idle" loop="true" />
//   </GameObject>
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class EventKey
        {
            public string name;
            public float time;
        }

        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration;
            public List<EventKey> events = new List<EventKey>();
        }

        public List<AnimationInfo> animations = new List<AnimationInfo>();
        public string[] bones = new string[0];

        SkeletonData m_Data;

        /// <summary>A skeleton and its animation state from the asset (none without one), playing the starting animation.</summary>
        internal static bool Build(SkeletonDataAsset asset, string startingAnimation, bool loop, out Skeleton skeleton, out AnimationState state)
        {
            skeleton = null;
            state = null;
            if (asset == null) return false;
            var data = asset.GetSkeletonData(false);
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, loop);
            return true;
        }

        /// <summary>The skeleton data this asset describes, built once.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (m_Data != null) return m_Data;
            var data = new SkeletonData { name = name };
            var eventData = new Dictionary<string, EventData>();
            foreach (var a in animations)
            {
                var animation = new Animation(a.name, a.duration);
                foreach (var k in a.events)
                {
                    if (!eventData.TryGetValue(k.name, out var ed)) eventData[k.name] = ed = new EventData(k.name);
                    animation.events.Add(new Event(k.time, ed));
                }
                animation.events.Sort((x, y) => x.time.CompareTo(y.time));
                data.animations.Add(animation);
            }
            foreach (var b in bones) data.bones.Add(new BoneData(b));
            return m_Data = data;
        }

        /// <summary>Forgets the built data, so that the next GetSkeletonData reads the fields again.</summary>
        public void Clear() { m_Data = null; }
    }

    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1;
        [NonSerialized] public bool valid;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public AnimationState state;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        /// <summary>The animation on track 0; setting it plays that animation there (with loop), an empty name clears it.</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                return state.GetCurrent(0)?.Animation.Name;
            }
            set
            {
                if (!valid) { _animationName = value; return; }
                if (_animationName == value && state.GetCurrent(0)?.Animation.Name == value) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        /// <summary>Builds the skeleton and the animation state from the data asset (again, if overwrite).</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = SkeletonDataAsset.Build(skeletonDataAsset, _animationName, loop, out skeleton, out state);
        }

        public virtual void Awake() { Initialize(false); }

        protected virtual void Update()
        {
            if (valid) state.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>A skeleton shown on a UI canvas: like SkeletonAnimation, starting with startingAnimation.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public AnimationState state;
        [NonSerialized] bool valid;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public SkeletonData SkeletonData => Skeleton?.Data;
        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public bool IsValid => skeleton != null;

        /// <summary>Builds the skeleton and the animation state from the data asset (again, if overwrite).</summary>
        public void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = SkeletonDataAsset.Build(skeletonDataAsset, startingAnimation, startingLoop, out skeleton, out state);
        }

        protected virtual void Awake() { Initialize(false); }

        protected virtual void Update()
        {
            if (valid) state.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>Spawns GameObjects that stand for the skeleton's bones.</summary>
    public class SkeletonUtility : MonoBehaviour
    {
        /// <summary>A GameObject named after the bone under parent, with a SkeletonUtilityBone for it.</summary>
        public GameObject SpawnBone(Bone bone, Transform parent, SkeletonUtilityBone.Mode mode, bool pos, bool rot, bool sca)
        {
            var go = new GameObject(bone.Data.Name);
            go.transform.SetParent(parent, false);
            var b = go.AddComponent<SkeletonUtilityBone>();
            b.skeletonUtility = this;
            b.boneName = bone.Data.Name;
            b.bone = bone;
            b.mode = mode;
            b.position = pos;
            b.rotation = rot;
            b.scale = sca;
            return go;
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }

        public string boneName;
        public Mode mode;
        public bool position, rotation, scale;
        [NonSerialized] public Bone bone;
        [NonSerialized] public SkeletonUtility skeletonUtility;
    }

    /// <summary>Waits in a coroutine until the track entry raises Complete.</summary>
    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        bool m_Done;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            if (trackEntry == null) { Debug.LogError("WaitForSpineAnimationComplete: no TrackEntry"); m_Done = true; return; }
            trackEntry.Complete += e => m_Done = true;
        }

        public override bool keepWaiting => !m_Done;
    }
}
