// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: loading a scene prints its name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Debug.Log("Loading scene " + sceneName);
    }
}
