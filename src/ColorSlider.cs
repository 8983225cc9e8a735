/*
 * Pairs a slider with a style; ApplyColor colours the slider's image, returning false without a
 * slider, image or theme.
 */
using UnityEngine.UI;

/// <summary>
/// Colours the slider's image.
/// </summary>
[System.Serializable]
public class ColorSlider
{
    public Slider slider;
    public ColorStyleNames colorStyleName;

    public void SetResource(Slider resource)
    {
        slider = resource;
    }

    public bool ApplyColor()
    {
        return ColorStyleUtil.ApplyStyle(slider?.image, colorStyleName);
    }
}
