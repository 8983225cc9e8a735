// Stand-in for Unity's UnityEngine.UI.Toggle: a change of isOn invokes onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        private bool on = true;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    // Unlike Unity, no checkmark graphic is faded here.
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
