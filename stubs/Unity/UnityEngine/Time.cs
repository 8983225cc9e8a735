// Stand-in for Unity's UnityEngine.Time, advanced by PlayerLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }
}
