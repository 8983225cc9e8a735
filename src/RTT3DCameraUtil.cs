using System.Collections;
using UnityEngine;

/// <summary>
/// The render-to-texture camera of the 3D models renders only for the frame after a change.
/// </summary>
public class RTT3DCameraUtil : MonoBehaviour
{
    public static RTT3DCameraUtil instance;

    public Camera renderCamera;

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
        instance.renderCamera.enabled = true;
        yield return null;
        instance.renderCamera.enabled = false;
    }
}
