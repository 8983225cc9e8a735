// Stand-in for Unity's UnityEngine.Input: the host's keyboard and mouse. The host sets key releases,
// buttons and axes for the next frame, and the mouse position and buttons until it changes them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly HashSet<string> buttonsDown = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<int> mouseButtons = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        public static bool GetMouseButton(int button) => mouseButtons.Contains(button);

        /// <summary>
        /// An axis not set this frame gives 0 here, unlike Unity, which throws for a name not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;

        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        public static void PressButton(string buttonName) => buttonsDown.Add(buttonName);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                mouseButtons.Add(button);
            }
            else
            {
                mouseButtons.Remove(button);
            }
        }

        internal static void EndFrame()
        {
            keysUp.Clear();
            buttonsDown.Clear();
            axes.Clear();
        }
    }
}
