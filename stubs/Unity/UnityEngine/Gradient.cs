// Stand-in for Unity's UnityEngine.Gradient: two colour keys, white to white, until set.
namespace UnityEngine
{
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
    }
}
