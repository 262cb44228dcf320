// Stand-in for DOTween (DG.Tweening): settings, controls and shortcut tweens on engine and UI components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t.SetEase(ease, 1.70158f, 0);

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;   // settings on a null tween or sequence do nothing, as in DOTween
            t.ease = ease; t.amplitude = amplitude; t.period = period;
            return t;
        }

        /// <summary>
        /// There is no null check here, so SetLoops on a null tween throws NullReferenceException
        /// in this stub, whereas DOTween returns the null unchanged.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        // Tweens run on game time (the frame delta times Time.timeScale); independent ones on the frame delta alone.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            // SetUpdate on a null tween throws NullReferenceException in this stub, whereas
            // DOTween returns the null unchanged.
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        // Runs from the given value to the current one, which is set at once.
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t.active && !t.started) t.SetFrom(isRelative);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null) return t;
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s == null ? s : s.Add(s.duration, t, null);
        /// <summary>
        /// Join has no null check on the sequence, so it throws NullReferenceException in this
        /// stub, whereas DOTween returns the null unchanged.
        /// </summary>
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastAt, t, null);
        /// <summary>
        /// Insert has no null check on the sequence, so it throws NullReferenceException in this
        /// stub, whereas DOTween returns the null unchanged.
        /// </summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => callback == null ? s : s.Add(s.duration, null, callback);
        /// <summary>
        /// AppendInterval on a null sequence throws NullReferenceException in this stub, whereas
        /// DOTween returns the null unchanged.
        /// </summary>
        public static Sequence AppendInterval(this Sequence s, float interval) { if (!s.started && s.active) s.duration += interval; return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) => s.Shift(interval);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (complete) t.Complete();
            if (t.active) t.DoKill();
        }

        // Sends the tween to its end (OnComplete is called); a sequence's own callbacks only withCallbacks.
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active || t.parent != null || t.loops < 0) return;
            bool mute = DOTween.muteCallbacks;
            DOTween.muteCallbacks = !withCallbacks;
            try { t.Goto(t.Total); }
            finally { DOTween.muteCallbacks = mute; }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To<T>(object target, Func<T> get, Action<T> set, T to, float duration, bool snap = false)
            => new TweenerOf<T>(target, get, set, to, duration, snap);

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 With(Vector3 v, int i, float x) { if (i == 0) v.x = x; else if (i == 1) v.y = x; else v.z = x; return v; }
        static Tweener ToAxis(object target, Func<Vector3> get, Action<Vector3> set, int i, float to, float duration, bool snap = false)
            => To(target, () => Axis(get(), i), x => set(With(get(), i, x)), to, duration, snap);

        static float DeltaAngle(float from, float to) { float d = (to - from) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }
        static Tweener Rotate(object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            var t = new TweenerOf<Vector3>(target, get, set, to, duration);
            t.fix = (a, b) => new Vector3(a.x + DeltaAngle(a.x, b.x), a.y + DeltaAngle(a.y, b.y), a.z + DeltaAngle(a.z, b.z));
            return t;
        }

        // A push by `punch` that swings back and forth `vibrato` times and settles at the start value.
        static Tweener Punch<T>(object target, Func<T> get, Action<T> set, T punch, float duration, int vibrato, float elasticity)
        {
            var t = new TweenerOf<T>(target, get, set, punch, duration);
            t.shape = (start, p) =>
            {
                float o = p >= 1 ? 0 : (float)Math.Sin(p * Math.PI * Math.Max(vibrato, 1)) * (1 - p);
                return (T)Ops.Lerp(start, Ops.Add(start, punch), o < 0 ? o * elasticity : o, false);
            };
            return t;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => ToAxis(t, () => t.position, v => t.position = v, 0, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => ToAxis(t, () => t.position, v => t.position = v, 1, endValue, duration, snapping);
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
            => ToAxis(t, () => t.position, v => t.position = v, 2, endValue, duration, snapping);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => ToAxis(t, () => t.localPosition, v => t.localPosition = v, 0, endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => ToAxis(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration, snapping);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => ToAxis(t, () => t.localScale, v => t.localScale = v, 0, endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => ToAxis(t, () => t.localScale, v => t.localScale = v, 1, endValue, duration);

        // RotateMode.Fast: each angle takes the shorter way round.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Punch(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Punch(t, () => t.localEulerAngles, v => t.localEulerAngles = v, punch, duration, vibrato, elasticity);

        // Random jolts of up to `strength`, `vibrato` a second, dying out if fadeOut; ends at the start position.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // The randomness argument is ignored here, so each jolt takes a fully random
            // direction, unlike DOTween, where it sets how random the shake is (0 to 180).
            var tw = new TweenerOf<Vector3>(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, snapping);
            var rnd = new System.Random();
            int step = -1;
            Vector3 dir = Vector3.zero;
            tw.shape = (start, p) =>
            {
                if (p >= 1) return start;
                int k = (int)(p * Math.Max(1, vibrato * duration));
                if (k != step) { step = k; dir = new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1); }
                float s = strength * (fadeOut ? 1 - p : 1);
                var v = new Vector3(start.x + dir.x * s, start.y + dir.y * s, start.z + dir.z * s);
                return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            };
            return tw;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
            => To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping);
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
            => To(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), endValue, duration, snapping);
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
            => To(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration, snapping);
        /// <summary>
        /// The snapping argument is dropped in this stub, unlike DOTween, which rounds the values
        /// to whole numbers when it is set.
        /// </summary>
        public static Tweener DOPunchAnchorPos(this RectTransform t, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
            => Punch(t, () => t.anchoredPosition, v => t.anchoredPosition = v, punch, duration, vibrato, elasticity);

        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => To(g, () => g.color.a, a => g.color = Alpha(g.color, a), endValue, duration);
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
            => To(g, () => g.color, c => g.color = c, endValue, duration);
        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
            => To(i, () => i.fillAmount, x => i.fillAmount = x, Math.Max(0, Math.Min(1, endValue)), duration);
        public static Tweener DOColor(this Material m, Color endValue, float duration)
            => To(m, () => m.color, c => m.color = c, endValue, duration);

        public static Tweener DONormalizedPos(this ScrollRect s, Vector2 endValue, float duration, bool snapping = false)
            => To(s, () => s.normalizedPosition, v => s.normalizedPosition = v, endValue, duration, snapping);
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false)
            => To(s, () => s.horizontalNormalizedPosition, x => s.horizontalNormalizedPosition = x, endValue, duration, snapping);
    }
}
