// Stand-in for the Spine runtime (namespace Spine): skeleton data, skeletons and the animation state, with the members
// the game calls. Nothing is posed or drawn: an animation is a name, a duration and its event keys, and AnimationState
// times its tracks. Update(delta) moves each track on; an entry waits out its Delay, raises the events keyed in its
// animation as its time passes them, raises Complete when it reaches the animation's end (a looping entry at the end
// of each loop; a non-looping one then holds there, IsComplete), and gives way to the entry queued after it once that
// one's Delay (counted from the start of the entry before it) has passed. Start/End are raised as entries become and
// stop being current. The data comes from a SkeletonDataAsset (stubs/Spine/Unity.cs).
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>A list whose backing array is exposed as Items (here exactly Count long).</summary>
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;

        public void Add(T item)
        {
            Array.Resize(ref Items, Count + 1);
            Items[Count++] = item;
        }

        public void Clear()
        {
            Items = new T[0];
            Count = 0;
        }

        /// <summary>Grows the list with default items so that index is inside it.</summary>
        public void EnsureIndex(int index)
        {
            if (index < Count) return;
            Array.Resize(ref Items, index + 1);
            Count = index + 1;
        }
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
        public string Name => name;
        public override string ToString() => name;
    }

    /// <summary>An event key of an animation, as it fires.</summary>
    public class Event
    {
        public EventData data;
        public float time;
        public Event(float time, EventData data) { this.time = time; this.data = data; }
        public EventData Data => data;
        public float Time => time;
        public override string ToString() => data.name;
    }

    public class Animation
    {
        public string name;
        public float duration;
        /// <summary>The event keys, by time.</summary>
        public readonly List<Event> events = new List<Event>();
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
        public string Name => name;
        public float Duration { get => duration; set => duration = value; }
        public override string ToString() => name;
    }

    public class BoneData
    {
        public string name;
        public BoneData(string name) { this.name = name; }
        public string Name => name;
        public override string ToString() => name;
    }

    public class Bone
    {
        public BoneData data;
        public Skeleton skeleton;
        public Bone(BoneData data, Skeleton skeleton) { this.data = data; this.skeleton = skeleton; }
        public BoneData Data => data;
        public Skeleton Skeleton => skeleton;
        public override string ToString() => data.name;
    }

    public class SkeletonData
    {
        public string name;
        public ExposedList<Animation> animations = new ExposedList<Animation>();
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public string Name => name;
        public ExposedList<Animation> Animations => animations;
        public ExposedList<BoneData> Bones => bones;

        /// <summary>The animation of that name, or null.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            for (int i = 0; i < animations.Count; i++)
                if (animations.Items[i].name == animationName) return animations.Items[i];
            return null;
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public ExposedList<Bone> bones = new ExposedList<Bone>();

        public Skeleton(SkeletonData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
            for (int i = 0; i < data.bones.Count; i++) bones.Add(new Bone(data.bones.Items[i], this));
        }

        public SkeletonData Data => data;
        public ExposedList<Bone> Bones => bones;

        /// <summary>The bone of that name, or null.</summary>
        public Bone FindBone(string boneName)
        {
            if (boneName == null) throw new ArgumentNullException(nameof(boneName));
            for (int i = 0; i < bones.Count; i++)
                if (bones.Items[i].data.name == boneName) return bones.Items[i];
            return null;
        }

        /// <summary>Back to the setup pose: no pose is kept, so nothing changes.</summary>
        public void SetToSetupPose() { }
    }

    public class TrackEntry
    {
        internal AnimationState state;
        internal TrackEntry next;
        internal bool completed;
        public int trackIndex;
        public Animation animation;
        public bool loop;
        public float delay, trackTime, timeScale = 1, mixDuration;
        internal float animationEnd;

        internal TrackEntry(AnimationState state, int trackIndex, Animation animation, bool loop)
        {
            this.state = state;
            this.trackIndex = trackIndex;
            this.animation = animation;
            this.loop = loop;
            animationEnd = animation.duration;
        }

        public event AnimationState.TrackEntryDelegate Start, End, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        public int TrackIndex => trackIndex;
        public Animation Animation => animation;
        public bool Loop { get => loop; set => loop = value; }
        /// <summary>Seconds before this entry plays: for a queued entry, counted from the start of the entry before it.</summary>
        public float Delay { get => delay; set => delay = value; }
        public float TrackTime { get => trackTime; set => trackTime = value; }
        public float TimeScale { get => timeScale; set => timeScale = value; }
        public float MixDuration { get => mixDuration; set => mixDuration = value; }
        public float AnimationStart => 0;
        public float AnimationEnd { get => animationEnd; set => animationEnd = value; }
        /// <summary>Where in the animation this entry is: wraps when looping, holds at the end otherwise.</summary>
        public float AnimationTime => loop ? (animationEnd > 0 ? trackTime % animationEnd : 0) : Math.Min(trackTime, animationEnd);
        /// <summary>True once the animation has played to its end (for a looping entry: once the first loop is done).</summary>
        public bool IsComplete => trackTime >= animationEnd;
        public TrackEntry Next => next;

        internal void OnStart() { Start?.Invoke(this); state.OnStart(this); }
        internal void OnEnd() { End?.Invoke(this); state.OnEnd(this); }
        internal void OnComplete() { Complete?.Invoke(this); state.OnComplete(this); }
        internal void OnEvent(Event e) { Event?.Invoke(this, e); state.OnEvent(this, e); }

        public override string ToString() => animation.name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        static readonly Animation EmptyAnimation = new Animation("<empty>", 0);

        readonly SkeletonData data;
        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
        float timeScale = 1;

        public AnimationState(SkeletonData data) { this.data = data ?? throw new ArgumentNullException(nameof(data)); }

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        internal void OnStart(TrackEntry e) => Start?.Invoke(e);
        internal void OnEnd(TrackEntry e) => End?.Invoke(e);
        internal void OnComplete(TrackEntry e) => Complete?.Invoke(e);
        internal void OnEvent(TrackEntry entry, Event e) => Event?.Invoke(entry, e);

        public SkeletonData Data => data;
        public ExposedList<TrackEntry> Tracks => tracks;
        public float TimeScale { get => timeScale; set => timeScale = value; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks.Items[trackIndex] : null;

        Animation Find(string animationName)
        {
            var animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return animation;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Find(animationName), loop);

        /// <summary>Plays the animation on the track now, ending the entry there and dropping what was queued after it.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex));
            tracks.EnsureIndex(trackIndex);
            var old = tracks.Items[trackIndex];
            var entry = new TrackEntry(this, trackIndex, animation, loop);
            tracks.Items[trackIndex] = entry;
            if (old != null) { old.next = null; old.OnEnd(); }
            entry.OnStart();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Find(animationName), loop, delay);

        /// <summary>Queues the animation after the last entry of the track. A delay of 0 or less counts from the end
        /// of that entry (of its current loop, if it loops); on an empty track the entry plays after the delay.</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex));
            tracks.EnsureIndex(trackIndex);
            var entry = new TrackEntry(this, trackIndex, animation, loop);
            var last = tracks.Items[trackIndex];
            if (last == null)
            {
                entry.delay = Math.Max(0, delay);
                tracks.Items[trackIndex] = entry;
                entry.OnStart();
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float d = last.animationEnd;
                bool current = last == tracks.Items[trackIndex];
                delay += last.loop && current && d > 0 ? d * (1 + (int)(last.trackTime / d)) : d;
                if (delay < 0) delay = 0;
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            var entry = SetAnimation(trackIndex, EmptyAnimation, false);
            entry.mixDuration = mixDuration;
            return entry;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            var entry = AddAnimation(trackIndex, EmptyAnimation, false, delay);
            entry.mixDuration = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var entry = GetCurrent(trackIndex);
            if (entry == null) return;
            tracks.Items[trackIndex] = null;
            entry.next = null;
            entry.OnEnd();
        }

        public void ClearTracks()
        {
            var ended = (TrackEntry[])tracks.Items.Clone();
            tracks.Clear();
            foreach (var entry in ended)
                if (entry != null) { entry.next = null; entry.OnEnd(); }
        }

        /// <summary>Moves every track on by delta seconds (times the state's and each entry's TimeScale).</summary>
        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks.Items[i];
                if (entry != null) Advance(i, entry, delta * entry.timeScale);
            }
        }

        void Advance(int index, TrackEntry entry, float delta)
        {
            while (entry != null)
            {
                if (entry.delay > 0)
                {
                    entry.delay -= delta;
                    if (entry.delay > 0) return;
                    delta = -entry.delay;
                    entry.delay = 0;
                }
                float before = entry.trackTime, after = before + delta;
                var next = entry.next;
                // a queued entry takes over once its delay, counted from this entry's start, has passed
                bool handOver = next != null && after >= next.delay;
                if (handOver) after = Math.Max(before, next.delay);
                entry.trackTime = after;
                Fire(entry, before, after);
                if (index >= tracks.Count || tracks.Items[index] != entry || entry.next != next || !handOver) return;
                float rest = before + delta - after;
                tracks.Items[index] = next;
                entry.next = null;
                next.delay = 0;
                entry.OnEnd();
                if (index >= tracks.Count || tracks.Items[index] != next) return;
                next.OnStart();
                if (index >= tracks.Count || tracks.Items[index] != next) return;
                delta = entry.timeScale > 0 ? rest / entry.timeScale * next.timeScale : 0;
                entry = next;
            }
        }

        /// <summary>Raises the events keyed between the two track times, then Complete for each end reached.</summary>
        static void Fire(TrackEntry entry, float before, float after)
        {
            float d = entry.animationEnd;
            var keys = entry.animation.events;
            if (entry.loop && d > 0)
            {
                for (int n = (int)(before / d), last = (int)(after / d); n <= last; n++)
                    foreach (var key in keys.ToArray())
                    {
                        float t = n * d + key.time;
                        if (t >= before && t < after) entry.OnEvent(key);
                    }
                for (int n = (int)(before / d) + 1, last = (int)(after / d); n <= last; n++) entry.OnComplete();
                return;
            }
            if (entry.completed) return;
            float upper = after >= d ? float.PositiveInfinity : after;
            foreach (var key in keys.ToArray())
                if (key.time >= before && key.time < upper) entry.OnEvent(key);
            if (after >= d)
            {
                entry.completed = true;
                entry.OnComplete();
            }
        }
    }
}
