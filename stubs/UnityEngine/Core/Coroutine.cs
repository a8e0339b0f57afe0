// Stand-in for Unity's coroutines and yield instructions, written from the game's calls.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Other }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal float resumeAt;
        internal Coroutine child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; this.routine = routine;
        }

        internal void Stop() { done = true; }

        /// <summary>Whether the thing this coroutine yielded has come, in the given phase.</summary>
        internal bool Ready(Wait phase)
        {
            if (done) return false;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            switch (wait)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount > waitFrame;
                case Wait.Seconds: return phase == Wait.Frame && Time.time >= resumeAt;
                case Wait.Other: return phase == Wait.Frame && child.done;
                default: return phase == wait;
            }
        }

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { done = true; Debug.LogError(e); return; }
            if (done) return;
            if (!more) { done = true; return; }
            object current = routine.Current;
            waitFrame = Time.frameCount;
            if (current is WaitForSeconds w) { wait = Wait.Seconds; resumeAt = Time.time + w.seconds; }
            else if (current is WaitForEndOfFrame) wait = Wait.EndOfFrame;
            else if (current is WaitForFixedUpdate) wait = Wait.FixedUpdate;
            else if (current is Coroutine c) { wait = Wait.Other; child = c; }
            else if (current is IEnumerator nested)
            {
                child = owner.StartCoroutine(nested);
                wait = child == null ? Wait.Frame : Wait.Other;
            }
            else wait = Wait.Frame;
        }
    }
}
