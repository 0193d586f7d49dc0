// Stand-in for DOTween (DG.Tweening): each tween moves its value from where it is when it starts to its end
// over its duration on the engine's player loop, with delay, ease, loops (restart or yoyo), OnUpdate and
// OnComplete; Kill/DOKill stop it, Rewind goes back to the start. Punches and jumps come back to their start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, autoKill = true, killed, complete, started, eased = true;
        internal TweenCallback onComplete, onUpdate;
        internal Action startup;
        internal Action<float> apply;

        internal void Goto(float p) { apply(eased ? DOTween.Evaluate(ease, p) : p); }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener(), null, duration, () => from = getter(), p => setter(from + (endValue - from) * p));
        }

        internal static Tweener Add(Tweener t, object target, float duration, Action startup, Action<float> apply)
        {
            t.target = target; t.duration = duration; t.startup = startup; t.apply = apply;
            tweens.Add(t);
            return t;
        }

        internal static void KillAll() { tweens.Clear(); }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.Where(x => ReferenceEquals(x.target, target) && !x.killed).ToArray())
            {
                if (complete) Finish(t);
                t.killed = true;
                n++;
            }
            tweens.RemoveAll(x => x.killed);
            return n;
        }

        /// <summary>Called once a frame by the engine.</summary>
        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.playing || t.complete) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
                float step = dt;
                if (t.delay > 0) { float used = Math.Min(t.delay, step); t.delay -= used; step -= used; if (t.delay > 0) continue; }
                Engine.Guard(() =>
                {
                    if (!t.started) { t.started = true; t.startup?.Invoke(); }
                    t.elapsed += step;
                    while (t.duration > 0 && t.elapsed >= t.duration && (t.loops < 0 || t.completedLoops < t.loops - 1))
                    {
                        t.elapsed -= t.duration;
                        t.completedLoops++;
                    }
                    if (t.duration <= 0 || (t.loops >= 0 && t.elapsed >= t.duration)) Finish(t);
                    else
                    {
                        float p = t.elapsed / t.duration;
                        // LoopType.Incremental plays like Restart here: each loop starts again
                        // from the value captured at startup, unlike DOTween, which adds the whole
                        // change again on every incremental loop.
                        t.Goto(t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1 ? 1 - p : p);
                        t.onUpdate?.Invoke();
                    }
                });
            }
            tweens.RemoveAll(x => x.killed);
        }

        private static void Finish(Tween t)
        {
            if (!t.started) { t.started = true; t.startup?.Invoke(); }
            int last = Math.Max(t.loops, 1) - 1;
            t.completedLoops = last;
            t.elapsed = t.duration;
            t.Goto(t.loopType == LoopType.Yoyo && last % 2 == 1 ? 0 : 1);
            t.complete = true;
            t.onUpdate?.Invoke();
            if (t.autoKill) t.killed = true; else t.playing = false;
            t.onComplete?.Invoke();
        }

        internal static float Evaluate(Ease ease, float p)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2 - p);
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : -1 + (4 - 2 * p) * p;
                case Ease.InBack: return p * p * ((s + 1) * p - s);
                case Ease.OutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
                case Ease.InOutBack:
                    p *= 2;
                    if (p < 1) return 0.5f * (p * p * ((s2 + 1) * p - s2));
                    p -= 2; return 0.5f * (p * p * ((s2 + 1) * p + s2) + 2);
                default: return p;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) { return t.playing && !t.killed && !t.complete; }
        public static T Play<T>(this T t) where T : Tween { if (!t.complete) t.playing = true; return t; }
        public static void PlayForward(this Tween t) { if (!t.complete) t.playing = true; }

        /// <summary>
        /// includeDelay is ignored, and the delay that Update has already used up is never given
        /// back, so a rewound tween replays without its delay; DOTween restores the delay when
        /// includeDelay is true.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t.started) t.Goto(0);
            t.elapsed = 0; t.completedLoops = 0; t.complete = false; t.playing = false;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        private static Tweener V3(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return DOTween.Add(new Tweener(), t, duration, () => { from = get(); to = end(from); }, p => set(Vector3.Lerp(from, to, p)));
        }

        /// <summary>
        /// snapping is ignored by every shortcut in this stub, while DOTween rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return V3(t, duration, () => t.position, v => t.position = v, f => endValue); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return V3(t, duration, () => t.localPosition, v => t.localPosition = v, f => endValue); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) { return V3(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(endValue, f.y, f.z)); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) { return V3(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, endValue, f.z)); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return V3(t, duration, () => t.localScale, v => t.localScale = v, f => endValue); }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }
        /// <summary>
        /// The mode is ignored, and the Euler angles are lerped component by component. A turn from
        /// 350 to 10 degrees therefore sweeps 340 degrees the long way round, whereas DOTween's
        /// Fast mode takes the shortest rotation.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return V3(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, f => endValue); }

        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            Tweener tw = DOTween.Add(new Tweener(), t, duration, () => from = t.localPosition,
                p => t.localPosition = Vector3.Lerp(from, endValue, p) + Vector3.up * (jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * p))));
            tw.eased = false;
            return tw;
        }

        /// <summary>
        /// elasticity is ignored here: the offset is a sine of vibrato half-waves, damped linearly
        /// to zero, with no ease. In DOTween, elasticity sets how far the punch swings back past
        /// its start.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Punch(DOTween.Add(new Tweener(), t, duration, () => from = t.localPosition, null), vibrato, p => t.localPosition = from + punch * p);
        }

        internal static Tweener Punch(Tweener tw, int vibrato, Action<float> offset)
        {
            tw.eased = false;
            tw.apply = p => offset((float)Math.Sin(Math.PI * Math.Max(vibrato, 1) * p) * (1 - p));
            return tw;
        }
    }

    public static class DOTweenModuleUI
    {
        private static Tweener Anchor(RectTransform t, float duration, Func<Vector2, Vector2> end)
        {
            Vector2 from = Vector2.zero, to = Vector2.zero;
            return DOTween.Add(new Tweener(), t, duration, () => { from = t.anchoredPosition; to = end(from); },
                p => t.anchoredPosition = Vector3.Lerp(from, to, p));
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) { return Anchor(t, duration, f => endValue); }
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) { return Anchor(t, duration, f => new Vector2(endValue, f.y)); }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) { return Anchor(t, duration, f => new Vector2(f.x, endValue)); }

        public static Tweener DOPunchAnchorPos(this RectTransform t, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            Vector2 from = Vector2.zero;
            return ShortcutExtensions.Punch(DOTween.Add(new Tweener(), t, duration, () => from = t.anchoredPosition, null), vibrato,
                p => t.anchoredPosition = new Vector2(from.x + punch.x * p, from.y + punch.y * p));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new Tweener(), target, duration, () => from = target.color.a,
                p => { Color c = target.color; c.a = from + (endValue - from) * p; target.color = c; });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new Tweener(), target, duration, () => from = target.fillAmount, p => target.fillAmount = from + (endValue - from) * p);
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>UIIconBox imports this namespace; nothing from it is used.</summary>
    internal static class PluginsNamespace { }
}
