/*
 * Plays a named Spine animation on a child SkeletonAnimation when the client event
 * LUA_SKIN_PLAY_ANIM fires. Awake subscribes and OnDestroy unsubscribes, so every live instance
 * reacts to each such event.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;

using Spine.Unity;

using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework
{
    public class ResidentAnimToLua : MonoBehaviour
    {
        private SkeletonAnimation animation;
        public RawImage head;
        public RawImage bg;
        public Text title;

        public Text name;
        public Text intro;
        public Text skilIntro;

        void Awake()
        {
            // GetComponentInChildren also checks this GameObject itself. If nothing is found,
            // animation stays null and PlayAnim does nothing.
            animation = GetComponentInChildren<SkeletonAnimation>();
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)ClientEventId.LUA_SKIN_PLAY_ANIM, HandlePlayEvent);
        }

        private void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)ClientEventId.LUA_SKIN_PLAY_ANIM, HandlePlayEvent, true);
        }

        public void PlayAnim(string anim)
        {
            if (animation != null)
            {
                // Track 0 without looping replaces whatever is playing on that track; the name is
                // not checked against the skeleton's animations here.
                animation.state.SetAnimation(0, anim, false);
            }
        }

        public void HandlePlayEvent(ClientEvent evt)
        {
            // Reads the first event parameter as the animation name, and skips null or empty names
            // before calling PlayAnim.
            string anim = evt.GetParameter<string>(0);
            if(!string.IsNullOrEmpty(anim))
            {
                PlayAnim(anim);
            }
        }
    }
}
