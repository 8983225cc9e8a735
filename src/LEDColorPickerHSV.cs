using UnityEngine;

/// <summary>
/// Hue and saturation picker: the handle's place in the picker area shows hue across and saturation
/// up; colorRGB is the picked colour.
/// </summary>
public class LEDColorPickerHSV : MonoBehaviour
{
    public GameObject pickerObj;
    public RectTransform pickerArea;
    public RectTransform pickerHandle;
    public Color defaultColor = Color.white;
    public Color colorRGB;

    /// <summary>
    /// hsv holds hue, saturation and value in its r, g and b.
    /// </summary>
    public void SetColorAndPickerPositionFromHSV(Color hsv)
    {
        colorRGB = Color.HSVToRGB(hsv.r, hsv.g, hsv.b);
        var area = pickerArea.rect;
        pickerHandle.position = new Vector3(
            pickerArea.position.x + (hsv.r - 0.5f) * area.width,
            pickerArea.position.y + (hsv.g - 0.5f) * area.height,
            pickerArea.position.z);
    }

    public void SetDefaultColor()
    {
        Color.RGBToHSV(defaultColor, out var h, out var s, out var v);
        SetColorAndPickerPositionFromHSV(new Color(h, s, v));
    }
}
