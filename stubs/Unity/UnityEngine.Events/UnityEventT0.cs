// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0>: listeners called in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
