// Stand-in for DOTween's tween types (Tween, Tweener, Sequence) and their setting calls (SetDelay,
// SetEase, SetLoops, SetRelative, OnComplete, Append, Join), written from the game's calls.
// Every ease runs linear; tweens are stepped by DG.Tweening.Core.TweenRunner on the engine loop.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, InSine, InBack, OutBack, Flash }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float delay, duration, at, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started, done;
        internal TweenCallback onComplete;

        /// <summary>True when the tween's target has been destroyed.</summary>
        internal virtual bool Dead
        {
            get { return (object)target != null && target == null; }
        }

        /// <summary>Runs the tween dt seconds further; true once it has finished.</summary>
        internal bool Advance(float dt)
        {
            if (done || Dead)
            {
                return done = true;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            if (Run(elapsed - delay))
            {
                End();
            }
            return done;
        }

        /// <summary>Jumps to the end at once and fires OnComplete (a dead tween is just dropped).</summary>
        internal void Complete()
        {
            if (done || Dead)
            {
                done = true;
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            Finish();
            End();
        }

        void End()
        {
            done = true;
            if (onComplete == null)
            {
                return;
            }
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>Called once the delay has passed: captures the start value.</summary>
        internal abstract void Begin();

        /// <summary>Shows the state t seconds after the start; true when past the end.</summary>
        internal abstract bool Run(float t);

        /// <summary>Puts the end state in place.</summary>
        internal abstract void Finish();
    }

    /// <summary>A tween of one value of a target, from its value at the start to an end value.</summary>
    public sealed class Tweener : Tween
    {
        Action begin;
        Action<float> apply;

        /// <summary>
        /// Tweens get/set towards value; lerp must give from at 0, add gives the end of a relative
        /// tween. The end values are set exactly.
        /// </summary>
        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T value, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            Tweener tw = new Tweener { target = target, duration = duration };
            T from = value, to = value;
            tw.begin = () =>
            {
                from = get();
                to = tw.relative ? add(from, value) : value;
            };
            tw.apply = p => set(p >= 1 ? to : p <= 0 ? from : lerp(from, to, p));
            TweenRunner.Add(tw);
            return tw;
        }

        internal override void Begin()
        {
            begin();
        }

        internal override bool Run(float t)
        {
            if (duration <= 0 || (loops >= 0 && t >= duration * loops))
            {
                Finish();
                return true;
            }
            int loop = (int)(t / duration);
            float p = t / duration - loop;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
            return false;
        }

        internal override void Finish()
        {
            apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
        }
    }

    /// <summary>Tweens played on one timeline: appended ones in turn, joined ones together.</summary>
    public sealed class Sequence : Tween
    {
        readonly System.Collections.Generic.List<Tween> tweens = new System.Collections.Generic.List<Tween>();
        float lastStart;

        internal Sequence()
        {
            TweenRunner.Add(this);
        }

        internal override bool Dead
        {
            get { return tweens.Exists(t => t.Dead); }
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Insert(lastStart, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        Sequence Insert(float time, Tween t)
        {
            TweenRunner.Remove(t);
            t.at = time;
            tweens.Add(t);
            duration = Math.Max(duration, time + t.delay + t.duration * Math.Max(t.loops, 1));
            return this;
        }

        internal override void Begin()
        {
        }

        internal override bool Run(float t)
        {
            bool all = true;
            foreach (Tween tw in tweens)
            {
                if (t >= tw.at)
                {
                    tw.Advance(t - tw.at - tw.elapsed);
                }
                all &= tw.done;
            }
            return all;
        }

        internal override void Finish()
        {
            foreach (Tween tw in tweens)
            {
                tw.Complete();
            }
        }
    }

    /// <summary>Settings chained on a new tween; each returns the tween itself.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>End = start + value. On a Sequence it does nothing: the tweens in it keep their own.</summary>
        public static T SetRelative<T>(this T t, bool relative = true) where T : Tween
        {
            t.relative = relative;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
