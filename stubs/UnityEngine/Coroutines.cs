// Stands in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds (scaled time),
// WaitForEndOfFrame and WaitForFixedUpdate (both: next frame), nested IEnumerator yields, and the
// scheduler the frame loop ticks.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Here the wait lasts until the next frame's coroutine phase, unlike Unity, which resumes it
    /// at the end of the same frame after rendering.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Here this is simply the next frame, unlike Unity, which resumes it after the next physics
    /// step, a step that may run several times or not at all in one frame.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A running coroutine; it ends when its object is deactivated or destroyed.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int yieldFrame;
        double resumeAt;
        object waitFor;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Engine.Log(LogType.Warning, "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine, method = method };
            co.stack.Push(routine);
            running.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running)
            {
                if (match(co))
                {
                    co.done = true;
                }
            }
        }

        /// <summary>The frame loop's coroutine phase: resumes every coroutine whose wait is over.</summary>
        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
                {
                    co.done = true;
                }
                if (!co.done && co.Ready())
                {
                    co.Advance();
                }
            }
            running.RemoveAll(c => c.done);
        }

        bool Ready()
        {
            if (Time.frameCount <= yieldFrame || Time.now < resumeAt - Engine.Epsilon)
            {
                return false;
            }
            if (waitFor is Coroutine other)
            {
                return other.done;
            }
            return !(waitFor is AsyncOperation op) || op.isDone;
        }

        /// <summary>Runs the coroutine up to its next yield (entering nested IEnumerators).</summary>
        void Advance()
        {
            waitFor = null;
            resumeAt = 0;
            yieldFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    resumeAt = Time.now + wait.seconds;
                }
                waitFor = current;
                return;
            }
        }
    }
}
