// Stand-in for Unity's UnityEngine.UI.Slider: value is clamped to minValue..maxValue and a change
// invokes onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float current;

        /// <summary>
        /// Changing these limits leaves value unclamped here, unlike Unity, which clamps it again.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (current != clamped)
                {
                    current = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}
