/*
 * Colors the TextMeshPro text on this object with a named style on every enable. The public
 * ColorTextMesh is replaced with a new one on the first enable, so values set in it in the
 * inspector are not used. A failure on that first enable gets one retry in Start.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class UIColorObjectSetGenericTextMeshSingle : MonoBehaviour
{
    bool firstRun = true;
    public ColorTextMesh colorText;
    bool success;

    public ColorStyleNames colorToSet;

    void OnEnable()
    {
        if (firstRun)
        {
            colorText = new ColorTextMesh();
            firstRun = false;
        }


        if (colorText.text == null)
        {
            colorText.text = GetComponent<TextMeshProUGUI>();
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
