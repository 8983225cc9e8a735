/*
 * Loads the scene named in sceneToLoad when either keypad Enter or the main Return key is
 * released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoSceneSwitcher : MonoBehaviour
{
    public string sceneToLoad;

    void Update ()
    {
        if (Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Return))            
            SceneManager.LoadScene(sceneToLoad);
    }
}
