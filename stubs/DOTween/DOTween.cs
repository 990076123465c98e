// A small working replacement of the DOTween plug-in (DG.Tweening, DG.Tweening.Core): tweens run on
// the engine's frames in a hidden, persistent runner, go from the value they find when they start
// to the end value with the given ease (OutQuad unless set), loop, and call OnComplete at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these ten of DOTween's ease types exist here; curves such as InOutSine and OutBack are
    /// missing.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InQuad, OutQuad, InQuart, OutQuint, InExpo, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal int completedLoops;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool killed;
        internal Sequence owner;

        internal abstract void Begin();
        internal abstract void Apply(float position);

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                Goto(duration);
                onComplete?.Invoke();
            }
            killed = true;
            OnKill();
        }

        internal virtual void OnKill() { }

        // Puts the tween at a time of its current loop.
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            float frac = duration <= 0 ? 1 : Mathf.Clamp01(time / duration);
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) frac = 1 - frac;
            Apply(Evaluate(ease, frac));
        }

        // Runs the tween on by dt; true when it has finished every loop.
        internal bool Advance(float dt)
        {
            if (!started) Goto(0);
            elapsed += dt;
            while (elapsed >= duration)
            {
                Goto(duration);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) return true;
                if (duration <= 0) return false;
                elapsed -= duration;
                if (loopType == LoopType.Restart) Goto(0);
            }
            Goto(elapsed);
            return false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTweenComponent.Add(this);
        }

        internal override void Begin() { begin(); }
        internal override void Apply(float position) { apply(position); }

        // A tween from the value found at its start to the end value.
        internal static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            return new Tweener(target, duration, () => start = get(), p => set(lerp(start, end, p)));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        readonly HashSet<int> fired = new HashSet<int>();
        float last = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTweenComponent.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTweenComponent.Remove(t);
            t.owner = this;
            items.Add((duration, t, null));
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override void Begin() { }

        internal override void Apply(float position)
        {
            float time = position * duration;
            if (time < last) fired.Clear();
            last = time;
            for (int i = 0; i < items.Count && !killed; i++)
            {
                (float at, Tween tween, TweenCallback callback) = items[i];
                if (time < at || fired.Contains(i)) continue;
                if (tween == null)
                {
                    fired.Add(i);
                    callback();
                    continue;
                }
                tween.Goto(time - at);
                if (time - at >= tween.duration)
                {
                    fired.Add(i);
                    tween.onComplete?.Invoke();
                }
            }
        }

        internal override void OnKill()
        {
            foreach ((float at, Tween tween, TweenCallback callback) in items) tween?.Kill();
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        public static int Kill(object targetOrId, bool complete = false) { return DOTweenComponent.KillTarget(targetOrId, complete); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        /// <summary>
        /// The snapping argument here and in the other move shortcuts is ignored; in DOTween, true
        /// rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, duration, () => target.position, v => target.position = v, endValue, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, duration, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, duration, () => target.localScale, v => target.localScale = v, endValue, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero, change = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                start = target.localEulerAngles;
                change = endValue - start;
                if (mode == RotateMode.Fast) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }, p => target.localEulerAngles = start + change * p);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Tweener.To(target, duration, () => target.rotation, q => target.rotation = q, endValue, (a, b, p) => Quaternion.Slerp(a, b, p));
        }

        // Shakes about the z axis, vibrato times a second, dying out back to where it began.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10)
        {
            // DOTween's own shake turns in random directions across all three axes and takes a
            // randomness argument; here it is a fixed, fading sine on z only.
            Vector3 start = Vector3.zero;
            Tweener t = new Tweener(target, duration, () => start = target.localEulerAngles,
                p => target.localEulerAngles = start + new Vector3(0, 0, strength * (1 - p) * Mathf.Sin(p * duration * vibrato * 2 * Mathf.PI)));
            return t.SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tweener.To(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.To(target, duration, () => target.alpha, a => target.alpha = a, endValue, Lerp);
        }

        internal static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        internal static Color WithAlpha(Color c, float a) { return new Color(c.r, c.g, c.b, a); }

        static float Shortest(float d)
        {
            d %= 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return d;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Tweener.To(target, duration, () => target.color.a, a => target.color = ShortcutExtensions.WithAlpha(target.color, a), endValue, ShortcutExtensions.Lerp);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, duration, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, ShortcutExtensions.Lerp);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, duration, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, ShortcutExtensions.Lerp);
        }
    }
}

namespace DG.Tweening.Core
{
    // The hidden, persistent runner that advances the tweens on the engine's frames.
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        static DOTweenComponent Runner
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenComponent>();
                }
                return instance;
            }
        }

        internal static void Add(Tween t) { Runner.tweens.Add(t); }
        internal static void Remove(Tween t) { Runner.tweens.Remove(t); }

        internal static int KillTarget(object target, bool complete)
        {
            List<Tween> hit = Runner.tweens.Where(t => !t.killed && Equals(t.target, target)).ToList();
            foreach (Tween t in hit) t.Kill(complete);
            return hit.Count;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.killed || (t.target is UnityEngine.Object o && o == null))
                {
                    t.killed = true;
                    tweens.Remove(t);
                    continue;
                }
                bool done;
                try
                {
                    done = t.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                }
                if (!done || t.killed) continue;
                tweens.Remove(t);
                t.killed = true;
                try
                {
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
