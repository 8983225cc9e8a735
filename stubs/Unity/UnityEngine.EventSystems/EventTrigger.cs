// Stand-in for Unity's UnityEngine.EventSystems.EventTrigger: its pointer and drag handlers run
// the entries of the matching kind.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);

        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

        public void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);

        public void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                {
                    // An entry whose callback is null throws here, unlike Unity, which skips such
                    // entries.
                    entry.callback.Invoke(eventData);
                }
            }
        }

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}
