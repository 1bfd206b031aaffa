// Stand-in for DOTween (DG.Tweening), a tweening library that no registry serves: the tweens that
// src/ starts, advanced by the engine stand-in once a frame.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InQuad, InOutQuad }

    /// <summary>
    /// Only SetEase and OnComplete exist here, with three eases; DOTween's tweens also take delays,
    /// loops and many more eases.
    /// </summary>
    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Ease ease;
        internal Action onComplete;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal float Eased(float k) => ease == Ease.InQuad ? k * k
            : ease == Ease.InOutQuad ? (k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k))
            : 1 - (1 - k) * (1 - k);
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Returns nothing and never completes the killed tweens; DOTween's Kill returns the count
        /// killed and can complete them first.
        /// </summary>
        public static void Kill(object target) => tweens.RemoveAll(t => ReferenceEquals(t.target, target));

        internal static Tween To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach(var t in tweens.ToArray())
            {
                if(!tweens.Contains(t)) continue;
                if(!t.target)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += dt;
                float k = Math.Min(t.elapsed / t.duration, 1);
                t.apply(t.Eased(k));
                if(k < 1) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            var start = t.localScale;
            return DOTween.To(t, duration, k => t.localScale = start + (end - start) * k);
        }

        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            var start = t.position;
            return DOTween.To(t, duration, k => t.position = start + (end - start) * k);
        }

        // A punch swings vibrato times around the start, dying out, and ends where it began.
        static float Swing(float k, int vibrato) => Mathf.Sin(k * vibrato * 2 * Mathf.PI) * (1 - k);

        /// <summary>
        /// Vibrato must be passed and there is no elasticity argument; DOTween defaults vibrato to
        /// 10 and takes an elasticity.
        /// </summary>
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato)
        {
            var start = t.localScale;
            return DOTween.To(t, duration, k => t.localScale = start + punch * Swing(k, vibrato));
        }

        public static Tween DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato)
        {
            var start = t.localPosition;
            return DOTween.To(t, duration, k => t.localPosition = start + punch * Swing(k, vibrato));
        }

        public static Tween DOColor(this SpriteRenderer sprite, Color end, float duration)
        {
            var start = sprite.color;
            return DOTween.To(sprite, duration, k => sprite.color = Color.Lerp(start, end, k));
        }

        public static Tween DOColor(this TextMeshPro text, Color end, float duration)
        {
            var start = text.color;
            return DOTween.To(text, duration, k => text.color = Color.Lerp(start, end, k));
        }

        public static Tween DOIntensity(this Light light, float end, float duration)
        {
            var start = light.intensity;
            return DOTween.To(light, duration, k => light.intensity = start + (end - start) * k);
        }
    }
}
