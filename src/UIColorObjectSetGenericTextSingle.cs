/*
 * Colors the legacy Text on this object with a named style on every enable. The ColorText wrapper
 * is created once, on the first enable, and keeps the text it finds, while the style is read again
 * each time. A failure on the first enable gets one retry in Start.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIColorObjectSetGenericTextSingle : MonoBehaviour
{
    bool firstRun = true;
    ColorText colorText;
    bool success;

    public ColorStyleNames colorToSet;

    void OnEnable()
    {
        if (firstRun)
        {
            colorText = new ColorText();
            firstRun = false;
        }


        if (colorText.text == null)
        {
            colorText.text = GetComponent<Text>();
        }

        AdaptColor();
        success = colorText.ApplyColor();


    }

    void Start()
    {
        if (!success)
        {
            colorText.ApplyColor();
        }
    }



    void AdaptColor()
    {
        colorText.SetColorStyleName(colorToSet);
    }



}
