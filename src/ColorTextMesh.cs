/*
 * Pairs one TextMeshProUGUI with a style; ApplyColor colours it, returning false without text or
 * theme.
 */
using TMPro;

[System.Serializable]
public class ColorTextMesh
{
    public TextMeshProUGUI text;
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
