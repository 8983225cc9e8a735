// Stand-in for Unity's UnityEngine.Texture2D: a blank image.
namespace UnityEngine
{
    public class Texture2D : Object
    {
    }
}
