/*
 * Colors a button from its ColorButton setup each time it is enabled, using the Button on the same
 * object when none is set. A failure on the first enable gets one retry in Start.
 */
using UnityEngine;
using Michsky.UI.ModernUIPack;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIColorObjectSetGenericButtonSingle : MonoBehaviour
{
    public ColorButton colorButton;
    bool success;

    void OnEnable()
    {
        if (colorButton.button == null)
        {
            colorButton.SetResource(GetComponent<Button>());
        }

        // This is checked again after the lookup, so a warning appears only when neither the field
        // nor this object supplies a Button.
        if (colorButton.button == null)
        {
            Debug.LogWarning("Color button can't find a button. Did you forget to set it?");
        }

        success = colorButton.ApplyColor();


    }

    void Start()
    {
        if (!success)
        {
            colorButton.ApplyColor();
        }
    }
}
