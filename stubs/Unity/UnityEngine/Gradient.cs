// Stand-in for Unity's UnityEngine.Gradient: two colour keys, white to white, until set. As in
// Unity, colorKeys hands out a copy and is changed only by setting a whole array.
namespace UnityEngine
{
    public class Gradient
    {
        private GradientColorKey[] keys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])keys.Clone();
            set => keys = (GradientColorKey[])value.Clone();
        }
    }
}
