/*
 * Pairs a button with a style; ApplyColor colours the button's image, returning false without a
 * button, image or theme.
 */
using UnityEngine.UI;

/// <summary>
/// Colours the button's image.
/// </summary>
[System.Serializable]
public class ColorButton
{
    public Button button;
    public ColorStyleNames colorStyleName;

    public void SetResource(Button resource)
    {
        button = resource;
    }

    public bool ApplyColor()
    {
        return ColorStyleUtil.ApplyStyle(button?.image, colorStyleName);
    }
}
