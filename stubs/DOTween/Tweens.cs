// Stand-in for DOTween (DG.Tweening): tweens and sequences, run on the stand-in engine's frame loop (StubHost.Loop.Tick).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InOutSine, OutSine, OutQuad, InOutCubic, OutQuint, OutElastic, OutBack, InOutBack, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast }
    public enum LogBehaviour { ErrorsOnly }

    public abstract class Tween
    {
        internal object target;
        internal float duration, amplitude = 1.70158f, period, position;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, started, complete, independentUpdate;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal float Total => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal virtual void Startup() { }
        // e: the eased fraction of loop number `loop`.
        internal abstract void Apply(int loop, float e);

        void Step(int loop, float f)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            Apply(loop, Eases.Eval(ease, f, amplitude, period));
        }

        // Moves the tween to `to` seconds on its own timeline (all loops), applying values and firing callbacks.
        internal void Goto(float to)
        {
            if (!active) return;
            // A tween whose target is gone is killed; inside a sequence it is skipped and the sequence goes on.
            if (DOTween.Dead(target)) { if (parent == null) DoKill(); return; }
            if (!started) { started = true; Startup(); }
            float total = Total;
            if (to < 0) to = 0;
            bool done = to >= total;
            if (done) to = total;
            int loop = done ? Math.Max(loops - 1, 0) : duration > 0 ? (int)(to / duration) : 0;
            while (doneLoops < loop) { Step(doneLoops++, 1); if (!active) return; }
            doneLoops = loop;
            position = to;
            Step(loop, done || duration <= 0 ? 1 : (to - loop * duration) / duration);
            if (!active) return;
            if (!done) complete = false;
            else if (!complete)
            {
                complete = true;
                try { onComplete?.Invoke(); }
                finally { if (parent == null) DoKill(); }
            }
        }

        // Back to the start values (used when a sequence restarts a loop or runs backwards).
        internal void Rewind()
        {
            if (!started || !active) return;
            position = 0; doneLoops = 0; complete = false;
            Step(0, 0);
        }

        internal virtual void DoKill()
        {
            active = false;
            DOTween.tweens.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SetFrom(bool relative);
    }

    internal sealed class TweenerOf<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly bool snap;
        T from, to;
        bool fromSet;
        internal Func<T, T, T> fix;      // adjusts the end value from the start value (shortest rotation)
        internal Func<T, float, T> shape; // value from start and eased time (punch, shake)

        internal TweenerOf(object target, Func<T> get, Action<T> set, T to, float duration, bool snap = false)
        {
            this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration; this.snap = snap;
            DOTween.tweens.Add(this);
            DOTween.Hook();
        }

        internal override void Startup()
        {
            if (!fromSet) from = get();
            if (fix != null) to = fix(from, to);
        }

        internal override void SetFrom(bool relative)
        {
            T current = get();
            from = relative ? (T)Ops.Add(current, to) : to;
            to = current;
            fromSet = true;
            set(from);
        }

        internal override void Apply(int loop, float e)
        {
            if (loopType == LoopType.Incremental) e += loop;
            set(shape != null ? shape(from, e) : e == 1 ? to : (T)Ops.Lerp(from, to, e, snap));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();
        float last;
        int curLoop;
        internal float lastAt; // where the last tween went in: Join puts the next one there

        internal Sequence() { target = DOTween.NoTarget; ease = Ease.Linear; DOTween.tweens.Add(this); DOTween.Hook(); }

        internal Sequence Add(float at, Tween t, TweenCallback callback)
        {
            if (started || !active) return this;
            if (t != null)
            {
                if (!t.active || t.parent != null || t == this) return this;
                t.parent = this;
                DOTween.tweens.Remove(t);
                if (t.loops < 0) t.loops = 1;
                lastAt = at;
            }
            items.Add(new Item { at = at, tween = t, callback = callback });
            duration = Math.Max(duration, at + (t == null ? 0 : t.Total));
            return this;
        }

        internal Sequence Shift(float by)
        {
            if (started || !active) return this;
            foreach (var it in items) it.at += by;
            duration += by;
            return this;
        }

        internal override void Apply(int loop, float e)
        {
            if (loop != curLoop)
            {
                curLoop = loop;
                if (loopType != LoopType.Yoyo) Move(-1);
            }
            Move(e * duration);
        }

        void Move(float to)
        {
            if (to >= last)
            {
                foreach (var it in items.ToArray())
                {
                    if (to < it.at) continue;
                    if (it.callback != null)
                    {
                        if (it.fired) continue;
                        it.fired = true;
                        if (!DOTween.muteCallbacks) it.callback();
                    }
                    else if (!it.tween.complete) it.tween.Goto(to - it.at);
                    if (!active) return;
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var it = items[i];
                    if (to < it.at) it.fired = false;
                    float local = to - it.at;
                    if (it.tween != null && it.tween.started && (local < it.tween.position || local <= 0 && it.tween.complete))
                    {
                        if (local <= 0) it.tween.Rewind(); else it.tween.Goto(local);
                    }
                    if (!active) return;
                }
            }
            last = Math.Max(to, 0);
        }

        internal override void DoKill()
        {
            base.DoKill();
            foreach (var it in items) if (it.tween != null && it.tween.active) it.tween.DoKill();
        }
    }

    static class Ops
    {
        internal static object Lerp(object a, object b, float t, bool snap)
        {
            switch (a)
            {
                case float x: return R(x + ((float)b - x) * t, snap);
                case Vector2 v: { var w = (Vector2)b; return new Vector2(R(v.x + (w.x - v.x) * t, snap), R(v.y + (w.y - v.y) * t, snap)); }
                case Vector3 v: { var w = (Vector3)b; return new Vector3(R(v.x + (w.x - v.x) * t, snap), R(v.y + (w.y - v.y) * t, snap), R(v.z + (w.z - v.z) * t, snap)); }
                case Color c: { var d = (Color)b; return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t); }
                default: return t < 1 ? a : b;
            }
        }

        internal static object Add(object a, object b)
        {
            switch (a)
            {
                case float x: return x + (float)b;
                case Vector2 v: { var w = (Vector2)b; return new Vector2(v.x + w.x, v.y + w.y); }
                case Vector3 v: { var w = (Vector3)b; return new Vector3(v.x + w.x, v.y + w.y, v.z + w.z); }
                case Color c: { var d = (Color)b; return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
                default: return b;
            }
        }

        static float R(float x, bool snap) => snap ? (float)Math.Round(x) : x;
    }

    static class Eases
    {
        internal static float Eval(Ease e, float p, float a, float period)
        {
            switch (e)
            {
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * p) - 1) / 2);
                case Ease.OutQuad: return 1 - (1 - p) * (1 - p);
                case Ease.InOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(2 - 2 * p, 3) / 2;
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - p, 5);
                case Ease.OutElastic:
                    // OutElastic ignores the amplitude and period here, unlike DOTween, which
                    // shapes the elastic swing with them.
                    return p <= 0 ? 0 : p >= 1 ? 1 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.OutBack: return (float)(1 + (a + 1) * Math.Pow(p - 1, 3) + a * Math.Pow(p - 1, 2));
                case Ease.InOutBack:
                {
                    double c = a * 1.525;
                    return p < 0.5f ? (float)(Math.Pow(2 * p, 2) * ((c + 1) * 2 * p - c) / 2)
                                    : (float)((Math.Pow(2 * p - 2, 2) * ((c + 1) * (2 * p - 2) + c) + 2) / 2);
                }
                case Ease.InOutFlash:
                {
                    // `a` flashes between start and end, each eased in and out (period is not modelled): an even count ends on the start value.
                    int n = Math.Max(1, (int)Math.Round(a));
                    float s = p * n;
                    int k = Math.Min((int)s, n);
                    float f = s - k;
                    f = f * f * (3 - 2 * f);
                    return k % 2 == 0 ? f : 1 - f;
                }
                default: return p;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static bool muteCallbacks;
        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            StubHost.Loop.Tick += Update;
        }

        // One frame: every running tween that is not inside a sequence moves on by dt (scaled unless SetUpdate(true)).
        // An exception from game code in a callback is logged as the loop logs it, and the tweens go on.
        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                try { t.Goto(t.position + (t.independentUpdate ? dt : dt * Time.timeScale)); }
                catch (Exception ex)
                {
                    if (StubHost.Loop.Rethrow) throw;
                    StubHost.Loop.Errors.Add(ex);
                    Debug.LogException(ex);
                }
            }
        }

        // DOTween.To's tweens have no target; a shortcut called on a missing target is killed, as in safe mode.
        internal static readonly object NoTarget = new object();
        internal static bool Dead(object target) => target == null || target is UnityEngine.Object o && o == null;

        /// <summary>
        /// All three arguments are ignored here and nothing is returned, unlike DOTween's Init,
        /// which applies recycling, safe mode and log behaviour and returns an object for further
        /// settings.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => Hook();

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerOf<float>(NoTarget, () => getter(), x => setter(x), endValue, duration);

        // Kills the running tweens whose target is targetOrId (no tween here is given an id).
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (targetOrId != null && Equals(t.target, targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            return all.Length;
        }
    }
}
