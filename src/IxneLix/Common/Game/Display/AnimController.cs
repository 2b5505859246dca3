/*
 * Drives a Spine animation on a GameObject and forwards its events to a handler given per play. If
 * the SpineInstance has no animation data yet, DoAnim only records the request, and the loaded
 * callback replays the last recorded one; after loading, requests play at once. HandleEvent is
 * attached to the AnimationState's Event at construction or on load, and detached in Destroy.
 */
using System;
using Spine;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class AnimController
    {
        private SpineInstance _spineInstance;
        private Action<string> _evtHandle;
        bool _loaded;
        private string _animName;

        struct Cached
        {
            public string AnimName;
            public bool Loop;
            public Action<string> EvtHandle;
            public bool Valid;
        }
        /// <summary>
        /// Only the most recent request made before loading is kept, because each DoAnim overwrites
        /// it.
        /// </summary>
        Cached _cached = new Cached() { Valid = false };

        public AnimController(GameObject obj)
        {
            _evtHandle = null;
            _loaded = false;
            _spineInstance = obj.GetComponent<SpineInstance>();
            if (_spineInstance.AnimaData == null)
            {
                _spineInstance.AddLoadedCallBack((SpineInstance pi) =>
                {
                    _loaded = true;
                    Spine.AnimationState loadedState = pi.AnimaState;
                    if (loadedState != null)
                    {
                        // Removing before adding keeps HandleEvent attached only once, even if
                        // this runs more than once.
                        loadedState.Event -= HandleEvent;
                        loadedState.Event += HandleEvent;
                    }

                    if (_cached.Valid)
                    {
                        pi.Stop();
                        if (!string.IsNullOrEmpty(_cached.AnimName))
                        {
                            _evtHandle = _cached.EvtHandle;
                            Spine.AnimationState state = pi.AnimaState;
                            if (state != null)
                            {
                                state.Event -= HandleEvent;
                                state.Event += HandleEvent;
                            }
                            pi.Play(_cached.AnimName, _cached.Loop);
                        }
                        _cached.Valid = false;
                    }
                });
            }
            else
            {
                Spine.AnimationState state = _spineInstance.AnimaState;
                if (state != null)
                {
                    state.Event -= HandleEvent;
                    state.Event += HandleEvent;
                }
                _loaded = true;
            }
        }

        public string AnimName { get { return _animName; } }


        public bool Finished
        {
            get
            {
                if (_spineInstance == null)
                    return false;
                // Reports unfinished until loaded, but finished when there is no animation state
                // at all.
                if (_loaded == false)
                    return false;
                var state = _spineInstance.AnimaState;
                if (state == null) return true;

                if (state.Tracks.Count > 0)
                {
                    for (int i = 0, c = state.Tracks.Count; i < c; ++i)
                    {
                        var track = state.GetCurrent(i);
                        if (!track.IsComplete)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        public void DoAnim(string animName, bool loop, Action<string> evtHandle = null)
        {
            if (_spineInstance == null)
                return;
            // Asking again for the current name is ignored, so repeating the call does not restart
            // a finished non-looping animation; a different name or null must come in between.
            if (animName != null && animName.Equals(_animName))
            {
                return;
            }
            _animName = animName;
            // Before loading, the name is still stored in _animName, so a repeat request before
            // load is ignored too.
            if (_spineInstance.AnimaData == null)
            {
                _cached.Valid = true;
                _cached.AnimName = animName;
                _cached.Loop = loop;
                _cached.EvtHandle = evtHandle;
            }
            else
            {
                _spineInstance.Stop();
                // A null or empty name only stops the current animation.
                if (!string.IsNullOrEmpty(animName))
                {
                    // The handler is swapped only when something new plays, so a plain stop keeps
                    // the old one.
                    _evtHandle = evtHandle;
                    _spineInstance.Play(animName, loop);
                }
            }

        }

        private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            if (_evtHandle != null)
            {
                // Only the event's name reaches the handler.
                _evtHandle(e.data.name);
            }
        }

        public void Destroy()
        {
            if (_spineInstance != null)
            {
                Spine.AnimationState state = _spineInstance.AnimaState;
                if (state != null)
                {
                    state.Event -= HandleEvent;
                }
            }
        }
    }
}
