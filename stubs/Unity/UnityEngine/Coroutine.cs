// Stand-in for Unity's UnityEngine.Coroutine: an iterator stepped once a frame, waiting on
// WaitForSeconds by Time.time.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        private readonly IEnumerator routine;
        private float resumeTime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>
        /// Runs the routine to its next yield, unless it still waits; false once it has ended.
        /// </summary>
        internal bool Step()
        {
            if (Time.time < resumeTime)
            {
                return true;
            }

            if (!routine.MoveNext())
            {
                return false;
            }

            if (routine.Current is WaitForSeconds wait)
            {
                resumeTime = Time.time + wait.seconds;
            }

            return true;
        }
    }
}
