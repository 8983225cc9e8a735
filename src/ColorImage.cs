/*
 * Pairs one Image with a style; ApplyColor colours it, returning false when the image or theme is
 * missing.
 */
using UnityEngine.UI;

[System.Serializable]
public class ColorImage
{
    public Image image;
    public ColorStyleNames colorStyleName;

    public void SetColorStyleName(ColorStyleNames styleName)
    {
        colorStyleName = styleName;
    }

    public bool ApplyColor()
    {
        return ColorStyleUtil.ApplyStyle(image, colorStyleName);
    }
}
