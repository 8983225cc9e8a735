// Stand-in for Unity's UnityEngine.Coroutine: an iterator stepped once a frame, waiting on
// WaitForSeconds by Time.time.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        private readonly IEnumerator routine;
        private float resumeTime;
        private int steppedFrame = PlayerLoop.frameCount;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>
        /// Runs the routine to its next yield, unless it still waits or has run this frame; false
        /// once it has ended.
        /// </summary>
        internal bool Step()
        {
            if (Time.time < resumeTime || steppedFrame == PlayerLoop.frameCount)
            {
                return true;
            }

            steppedFrame = PlayerLoop.frameCount;
            return routine.MoveNext() && Wait(routine.Current);
        }

        internal bool Wait(object instruction)
        {
            if (instruction is WaitForSeconds wait)
            {
                resumeTime = Time.time + wait.seconds;
            }

            return true;
        }
    }
}
