// Stand-in for the DOTween tweening library: the shortcuts on UI objects (Graphic - Image, Text -, Image, CanvasGroup).
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
            => ShortcutExtensions.Target(Tweens.ColorTo(() => target.color, x => target.color = x, endValue, duration), target);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.Target(Tweens.AlphaTo(() => target.color, x => target.color = x, endValue, duration), target);

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
            => ShortcutExtensions.Target(Tweens.FloatTo(() => target.alpha, x => target.alpha = x, endValue, duration), target);

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => ShortcutExtensions.Target(Tweens.FloatTo(() => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration), target);
    }
}
