/*
 * Each frame, caps the two interactable sliders at their configured ceilings; the main and
 * transparent sliders are held as references but not changed here.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;

public class BarCalibrationVertical : MonoBehaviour
{
    public Slider SliderMain;
    public Slider SliderTransparent;
    public Slider SliderInteractableMax;
    public Slider SliderInteractableMin;

    public int SliderInteractableMaxMaxValue;
    public int SliderInteractableMinMaxValue;

    // Update is called once per frame
    void Update()
    {
        // Only upper bounds are enforced, and only after the fact: a value of 7 against a ceiling
        // of 5 is set back to 5.
        if(SliderInteractableMax.value > SliderInteractableMaxMaxValue)
        {
            SliderInteractableMax.value = SliderInteractableMaxMaxValue;
        }

        if(SliderInteractableMin.value > SliderInteractableMinMaxValue)
        {
            SliderInteractableMin.value = SliderInteractableMinMaxValue;
        }
    }
}
