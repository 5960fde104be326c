// Stand-in for the Unity engine: coroutines and what they wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal string methodName;
        internal bool done;
        float resumeAt;
        bool atEndOfFrame;
        Coroutine waitingOn;
        int steppedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>True when this coroutine may run now (endOfFrame: the pass after the frame's drawing).</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (steppedFrame == Time.frameCount && !(atEndOfFrame && endOfFrame)) return false;
            if (atEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waitingOn != null) return waitingOn.done;
            return Time.time >= resumeAt;
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            atEndOfFrame = false;
            waitingOn = null;
            resumeAt = 0;
            while (!done)
            {
                if (owner.destroyed || !owner.gameObject || !owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                    return;
                }
                if (current is WaitForEndOfFrame)
                {
                    atEndOfFrame = true;
                    return;
                }
                if (current is Coroutine c)
                {
                    if (!c.done) waitingOn = c;
                    if (waitingOn != null) return;
                    continue;
                }
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Any other yielded value, such as an AsyncOperation, only waits for the next
                // frame; Unity waits until such an operation is done.
                return;
            }
        }
    }
}
