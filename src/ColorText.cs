/*
 * Pairs one Text with a style; ApplyColor colours it, returning false when the text or theme is
 * missing.
 */
using UnityEngine.UI;

[System.Serializable]
public class ColorText
{
    public Text text;
    public ColorStyleNames colorStyleName;

    public void SetColorStyleName(ColorStyleNames styleName)
    {
        colorStyleName = styleName;
    }

    public bool ApplyColor()
    {
        return ColorStyleUtil.ApplyStyle(text, colorStyleName);
    }
}
