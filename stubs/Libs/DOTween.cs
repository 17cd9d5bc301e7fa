// Stands in for DOTween (DG.Tweening tween library): DOScale and DOColor run linearly over the frames, then OnComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LogBehaviour
    {
        Default
    }

    public class Tween
    {
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        /// <summary>
        /// This only prints its arguments, where DOTween.Init applies the recycling, safe-mode and
        /// logging settings and returns an IDOTweenInit for further setup.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            Debug.Log("DOTween: initialized (recycle " + recycleAllByDefault + ", safe mode " + useSafeMode + ", log " + logBehaviour + ")");
        }

        // Calls apply(0..1) once each frame for `duration` seconds of virtual time, then the OnComplete
        // callback. As in safe mode, a tween whose target has been destroyed stops.
        internal static Tweener Run(UnityEngine.Object target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener();
            float elapsed = 0;
            EngineHost.EveryFrame(() =>
            {
                if (target == null)
                {
                    return false;
                }
                elapsed += EngineHost.FrameStep;
                float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1f);
                apply(t);
                if (t < 1)
                {
                    return true;
                }
                if (tween.onComplete != null)
                {
                    tween.onComplete();
                }
                return false;
            });
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale;
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return DOTween.Run(target, duration, t => target.localScale = Vector3.Lerp(start, end, t));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = target.color;
            return DOTween.Run(target, duration, t => target.color = new Color(
                start.r + (endValue.r - start.r) * t,
                start.g + (endValue.g - start.g) * t,
                start.b + (endValue.b - start.b) * t,
                start.a + (endValue.a - start.a) * t));
        }
    }
}
