/*
 * Colors a slider through its ColorSlider setup on every enable, using the Slider on this object
 * if none is set; a failure on the first enable gets one retry in Start.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIColorObjectSetGenericSliderSingle : MonoBehaviour
{
    public ColorSlider ColorSlider;
    bool success;

    void OnEnable()
    {
        if (ColorSlider.slider == null)
        {
            ColorSlider.SetResource(GetComponent<Slider>());
        }


        success = ColorSlider.ApplyColor();


    }

    void Start()
    {
        if (!success)
        {
            ColorSlider.ApplyColor();
        }
    }
}
