// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy)
                {
                    behaviour.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }
}
