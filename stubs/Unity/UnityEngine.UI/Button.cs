// Stand-in for Unity's UnityEngine.UI.Button: a click invokes onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }
}
