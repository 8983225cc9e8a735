// Stand-in for Unity's UnityEngine.Mathf.
namespace UnityEngine
{
    public static class Mathf
    {
        public static float Floor(float f) => (float)System.Math.Floor(f);
    }
}
