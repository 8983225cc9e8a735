// Stand-in for Unity's UnityEngine.Application: opening an address prints it.
namespace UnityEngine
{
    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("Opening URL " + url);
    }
}
