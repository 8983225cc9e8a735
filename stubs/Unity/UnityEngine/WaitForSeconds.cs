// Stand-in for Unity's UnityEngine.WaitForSeconds: a coroutine yields it to wait on Time.time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
