using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the theme's colours, colors[i] being the colour of style i of ColorStyleNames.
/// </summary>
public class ColorStyleUtil : MonoBehaviour
{
    public static ColorStyleUtil instance;

    public Color[] colors;

    void Awake()
    {
        instance = this;
    }

    public Color GetColorFromStyle(ColorStyleNames styleName)
    {
        return colors[(int)styleName];
    }

    /// <summary>
    /// Colours target with the style; false when there is no target or no theme yet.
    /// </summary>
    public static bool ApplyStyle(Graphic target, ColorStyleNames styleName)
    {
        if (instance == null || target == null)
        {
            return false;
        }

        target.color = instance.GetColorFromStyle(styleName);
        return true;
    }
}
