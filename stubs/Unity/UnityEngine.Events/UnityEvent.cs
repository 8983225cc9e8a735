// Stand-in for Unity's UnityEngine.Events.UnityEvent: listeners called in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}
