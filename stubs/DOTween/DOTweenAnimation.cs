// Stand-in for the DOTween tweening library: DOTweenAnimation, the component a view sets up with one tween of its own
// object (move, rotate, scale, or fade of a CanvasGroup, UI graphic or sprite), played on start or when the code asks.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isFrom;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public bool hasOnComplete, hasOnPlay;
        public UnityEvent onComplete, onPlay;
        public Tween tween;

        void Start()
        {
            if (tween == null) CreateTween();
        }

        void OnDestroy() => tween?.Kill(false);

        /// <summary>Makes the tween from the current settings (a tween made before is killed).</summary>
        public void CreateTween()
        {
            tween?.Kill(false);
            tween = Build();
            if (tween == null) return;
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
            tween.autoKill = autoKill;
            // Here onPlay and onComplete are hooked up whatever hasOnPlay and hasOnComplete say,
            // whereas DOTween's DOTweenAnimation only adds these events to the tween when the
            // matching has flag is true.
            tween.onPlayInternal = () => onPlay?.Invoke();
            tween.onComplete = () => onComplete?.Invoke();
            if (!autoPlay) tween.isPlaying = false;
        }

        public void DOPlay() => tween?.Play(null);
        public void DOPlayForward() => tween?.Play(false);
        public void DOPlayBackwards() => tween?.Play(true);
        public void DORewind() => tween?.Rewind(true);
        /// <summary>
        /// fromHere is ignored in this stub, so the tween always restarts from the values it was
        /// built with; in DOTween, true makes the component work out the tween's start and end
        /// values again from the object's current position.
        /// </summary>
        public void DORestart(bool fromHere = false) => tween?.Restart();

        Tween Build()
        {
            var t = transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (t is RectTransform rt) return V3(() => rt.anchoredPosition3D, x => rt.anchoredPosition3D = x,
                        to => ShortcutExtensions.Target(Tweens.VectorTo(() => rt.anchoredPosition3D, x => rt.anchoredPosition3D = x, to, duration), rt));
                    return V3(() => t.position, x => t.position = x, to => t.DOMove(to, duration));
                case DOTweenAnimationType.LocalMove:
                    return V3(() => t.localPosition, x => t.localPosition = x,
                        to => ShortcutExtensions.Target(Tweens.VectorTo(() => t.localPosition, x => t.localPosition = x, to, duration), t));
                case DOTweenAnimationType.Rotate:
                    return V3(() => t.eulerAngles, x => t.eulerAngles = x, to => t.DORotate(to, duration));
                case DOTweenAnimationType.LocalRotate:
                    return V3(() => t.localEulerAngles, x => t.localEulerAngles = x, to => t.DOLocalRotate(to, duration));
                case DOTweenAnimationType.Scale:
                    return V3(() => t.localScale, x => t.localScale = x, to => t.DOScale(to, duration));
                case DOTweenAnimationType.Fade:
                    var group = GetComponent<CanvasGroup>();
                    if (group != null) return Fade(() => new Color(0f, 0f, 0f, group.alpha), x => group.alpha = x.a, group);
                    var graphic = GetComponent<Graphic>();
                    if (graphic != null) return Fade(() => graphic.color, x => graphic.color = x, graphic);
                    var sprite = GetComponent<SpriteRenderer>();
                    if (sprite != null) return Fade(() => sprite.color, x => sprite.color = x, sprite);
                    var renderer = GetComponent<Renderer>();
                    if (renderer != null) return Fade(() => renderer.material.color, x => renderer.material.color = x, renderer.material);
                    break;
            }
            Debug.LogWarning($"DOTweenAnimation on {name}: no {animationType} tween for this object");
            return null;
        }

        /// <summary>To the end value, or (isFrom) from it: the object jumps there and tweens back to where it was.</summary>
        Tween V3(Func<Vector3> get, Action<Vector3> set, Func<Vector3, Tween> make)
        {
            if (!isFrom) return make(endValueV3);
            Vector3 current = get();
            set(endValueV3);
            return make(current);
        }

        internal Tween Fade(DOGetter<Color> get, DOSetter<Color> set, object target)
        {
            float to = endValueFloat;
            if (isFrom)
            {
                Color c = get();
                to = c.a;
                c.a = endValueFloat;
                set(c);
            }
            return ShortcutExtensions.Target(Tweens.AlphaTo(get, set, to, duration), target);
        }
    }
}
