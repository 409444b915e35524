// Stand-in for DOTween's internal update loop: the engine stand-in ticks it once a frame.
using System;
using System.Collections.Generic;

namespace DG.Tweening.Core
{
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        /// <summary>Takes a tween off the loop (a Sequence runs it from then on).</summary>
        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>Advances every running tween by the frame's scaled time.</summary>
        internal static void Update(float deltaTime)
        {
            // Tweens made during this pass (by callbacks) start on the next frame.
            foreach (Tween t in tweens.ToArray())
            {
                Step(t, () => t.Advance(deltaTime));
            }
            tweens.RemoveAll(t => t.done);
        }

        /// <summary>Completes the running tweens that match (DOComplete, CompleteAll).</summary>
        internal static void CompleteWhere(Predicate<Tween> match)
        {
            foreach (Tween t in tweens.FindAll(match))
            {
                Step(t, t.Complete);
            }
            tweens.RemoveAll(t => t.done);
        }

        internal static void KillWhere(Predicate<Tween> match)
        {
            tweens.RemoveAll(match);
        }

        /// <summary>A tween that throws (e.g. its setter) is logged and dropped; the rest go on.</summary>
        static void Step(Tween t, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                t.done = true;
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>Drops every tween (the engine's Reset).</summary>
        internal static void Clear()
        {
            tweens.Clear();
        }
    }
}
