/*
 * Base class for UI panels. It tracks a panel's state, runs its open and close animations and
 * offers helpers for tweens, clip playback, object pools and button press effects. Init must run
 * first: it hides the object, caches the RectTransform and creates the two reusable yield objects
 * before calling the subclass's OnInit. OpenAnim and CloseAnim start coroutines on the UIManager
 * singleton and return an instruction that keeps waiting until the subclass's PlayOpenAnim or
 * PlayCloseAnim enumerator has finished. Update forwards to OnUpdate only while State is Opened.
 */
using DG.Tweening;
using IxneLix.Common.Utility;
using LuaFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
    public abstract class UIBase : MonoBehaviour
    {
        public int Layer;

        private RectTransform _transform;

        private eUIState _state;

        /// <summary>
        /// The open and close yield objects are created once in Init and reused. Each OpenAnim or
        /// CloseAnim call re-arms them by setting _keepWating back to true.
        /// </summary>
        private PlayAnimYield _openAnimYield;

        private PlayAnimYield _closeAnimYield;

        public abstract void OnInit();

        public abstract void OnShow(params object[] param);

        public abstract void OnShowAnimFinished();

        public abstract void OnClose();

        public int Canvas = 2;


        public eUIState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public string UIName { get; set; }

        public void Init()
        {
            _state = eUIState.None;
            gameObject.SetActive(false);
            _transform = GetComponent<RectTransform>();
            _openAnimYield = new PlayAnimYield();
            _closeAnimYield = new PlayAnimYield();
            OnInit();
        }

        public void SetupLayer()
        {
            // Layer is used directly as the sibling index under the parent. A higher value draws
            // later, which in Unity UI means on top of earlier siblings.
            _transform.SetSiblingIndex(Layer);
        }

        public void ClearState()
        {
            // This stops only coroutines running on this component. The open and close animation
            // coroutines run on UIManager and are not stopped here.
            StopAllCoroutines();
        }

        public virtual void GetOpenAnim(Animation anim, string animName)
        {
        }

        public PlayAnimYield OpenAnim()
        {
            _openAnimYield._keepWating = true;
            // The coroutine runs on UIManager, so it can run even while this panel's own
            // GameObject is inactive.
            MonoBehaviourSingle<UIManager>.instance.StartCoroutine(PlayAnim_Open());
            return _openAnimYield;
        }

        public PlayAnimYield CloseAnim()
        {
            _closeAnimYield._keepWating = true;
            MonoBehaviourSingle<UIManager>.instance.StartCoroutine(PlayAnim_Close());
            return _closeAnimYield;
        }

        private IEnumerator PlayAnim_Open()
        {
            yield return PlayOpenAnim();
            _openAnimYield._keepWating = false;
        }

        private IEnumerator PlayAnim_Close()
        {
            yield return PlayCloseAnim();
            _closeAnimYield._keepWating = false;
        }

        public virtual IEnumerator PlayOpenAnim()
        {
            yield return null;
        }
        public virtual IEnumerator PlayCloseAnim()
        {
            yield return null;
        }
        
        /// <summary>
        /// OnUpdate is skipped in every state except Opened, so subclasses get per-frame calls only
        /// while the panel is fully open.
        /// </summary>
        private void Update()
        {
            if(State == eUIState.Opened) {
                OnUpdate(Time.deltaTime);
            }
        }

        protected GameObjectPool GetPool(string poolName, GameObject poolObjectPrefab, int initCount, int maxSize)
        {
            // The pool is given this panel's transform, so pooled objects are tied to the panel.
            return new GameObjectPool(poolName, poolObjectPrefab, initCount, maxSize, transform);
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public PlayAnimYield YieldTween(Tween tween)
        {
            PlayAnimYield @yield = new PlayAnimYield();
            // This replaces any onComplete callback already set on the tween. The returned
            // instruction keeps waiting until the tween completes.
            tween.onComplete = delegate
            {
                @yield._keepWating = false;
            };
            return @yield;
        }

        public void PlayAnimation(Animation anim, string animName)
        {

            anim.Play(animName);

        }
        public PlayAnimClipYield YieldPlayAnimation(Animation anim, string animName)
        {
            PlayAnimClipYield @yield = new PlayAnimClipYield(anim, animName);
            // StopAll stops every other clip on the Animation before this one plays. The returned
            // instruction keeps waiting while the named clip is still playing.
            anim.Play(animName, PlayMode.StopAll);
            return @yield;
        }

        /// <summary>
        /// 根据传入对象添加按钮点击动画
        /// </summary>
        public void AddAnimationButton(Button button, UnityAction onclick)
        {
            if(null == button)
            return;
            EventTrigger trigger = button.GetComponent<EventTrigger>();
            if (null == trigger)
            {
                trigger = button.gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) => {
                button.transform.DOScale(0.85f, 0.2f);
            });
            // A PointerDown entry is added only if the trigger has none yet, so calling this again
            // on the same button does not stack animations. The onclick listener, however, is
            // added on every call.
            bool inList = false;
            foreach (EventTrigger.Entry ee in trigger.triggers)
            {
                if (ee.eventID == entry.eventID)
                {
                    inList = true;
                    break;
                }
            }
            if (!inList)
            {
                trigger.triggers.Add(entry);
            }

            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerUp;
            entry.callback.AddListener((data) => {
                // On release the button grows to 1.2 in 0.1s and then settles back to 1 in 0.2s,
                // following the 0.85 press-down scale.
                Sequence seq = DOTween.Sequence();
                seq.Append(button.transform.DOScale(1.2f, 0.1f));
                seq.Append(button.transform.DOScale(1f, 0.2f));
            });
            inList = false;
            foreach (EventTrigger.Entry ee in trigger.triggers)
            {
                if (ee.eventID == entry.eventID)
                {
                    inList = true;
                    break;
                }
            }
            if (!inList)
            {
                trigger.triggers.Add(entry);
            }

            if (onclick != null)
            {
                button.onClick.AddListener(onclick);
            }
        }

        /// <summary>
        /// Waits while _keepWating is true. The open and close coroutines and YieldTween set it to
        /// false to release the caller.
        /// </summary>
        public class PlayAnimYield : CustomYieldInstruction
        {
            public bool _keepWating = true;

            public override bool keepWaiting
            {
                get
                {
                    return _keepWating;
                }
            }
        }

        public class PlayAnimClipYield : CustomYieldInstruction
        {
            private Animation _anim;

            private string _animName;

            public PlayAnimClipYield(Animation anim, string animName)
            {
                _anim = anim;
                _animName = animName;
            }

            public override bool keepWaiting
            {
                get
                {
                    return _anim.IsPlaying(_animName);
                }
            }
        }
    }
}
