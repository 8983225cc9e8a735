// Stand-in for Unity's UnityEngine.EventSystems.EventTriggerType: the kinds the scripts use.
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3,
        Drag = 5,
        EndDrag = 14
    }
}
