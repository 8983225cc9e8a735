/*
 * Applies a showroom visibility request, made through a static setter, on the next LateUpdate;
 * turning the showroom off hides its button and clicks the calibration button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowroomHandler : MonoBehaviour
{
    static bool showroomEnabled = true;
    /// <summary>
    /// The flag is shared, so the first instance to reach LateUpdate applies the change once and
    /// clears it.
    /// </summary>
    static bool stateChanged = false;

    public Button calibrationButton;
    public GameObject showroomButton;

    void LateUpdate()
    {
        if (stateChanged)
        {
            ShowroomStateCheck();
        }
    }
    void ShowroomStateCheck()
    {
        if (showroomEnabled)
        {
            showroomButton.SetActive(true);
        }
        else
        {
            showroomButton.SetActive(false);
            calibrationButton.onClick.Invoke();
        }

        stateChanged = false;
    }

    public static void SetShowroomState(bool state)
    {
        showroomEnabled = state;
        stateChanged = true;
    }
}
