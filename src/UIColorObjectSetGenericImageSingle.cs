/*
 * Colors the Image on this object with a chosen named style each time it is enabled. The
 * ColorImage wrapper is built once, on the first enable, and keeps its image from then on. A
 * failure on the first enable gets one retry in Start.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIColorObjectSetGenericImageSingle : MonoBehaviour
{
    bool firstRun = true;
    ColorImage colorImage;
    bool success;

    public ColorStyleNames colorToSet;

    void OnEnable()
    {
        if (firstRun)
        {
            colorImage = new ColorImage();
            firstRun = false;
        }


        if (colorImage.image == null)
        {
            colorImage.image = GetComponent<Image>();
        }

        // The style is read again on every enable, so a changed colorToSet takes effect the next
        // time the object is enabled.
        AdaptColor();
        success = colorImage.ApplyColor();


    }

    void Start()
    {
        if (!success)
        {
            colorImage.ApplyColor();
        }
    }


    
    void AdaptColor()
    {
        colorImage.SetColorStyleName(colorToSet);
    }
}
