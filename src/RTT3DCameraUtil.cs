using System.Collections;
using UnityEngine;

/// <summary>
/// The render-to-texture camera of the 3D models renders only in the frames of changes, and is
/// switched off once a frame has passed since the latest.
/// </summary>
public class RTT3DCameraUtil : MonoBehaviour
{
    public static RTT3DCameraUtil instance;

    public Camera renderCamera;

    private static int renderRequests;

    void Awake()
    {
        instance = this;
        renderCamera.enabled = false;
    }

    public void HandleRender1Frame()
    {
        StartCoroutine(Render1Frame());
    }

    public static IEnumerator Render1Frame()
    {
        var request = ++renderRequests;
        instance.renderCamera.enabled = true;
        yield return null;
        if (request == renderRequests)
        {
            instance.renderCamera.enabled = false;
        }
    }
}
