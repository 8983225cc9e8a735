// Stand-in for Unity's UnityEngine.RectTransform: every stand-in GameObject has one, with its
// pivot and its rectangle.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect { get; set; }
    }
}
