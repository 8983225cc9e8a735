// Stand-in for Unity's UnityEngine.TextMesh: 3D text.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
