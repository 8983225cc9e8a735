// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }
}
