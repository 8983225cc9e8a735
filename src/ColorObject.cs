/// <summary>
/// The coloured parts of one UI object.
/// </summary>
[System.Serializable]
public class ColorObject
{
    public ColorImage[] images = new ColorImage[0];
    public ColorText[] texts = new ColorText[0];

    public void SetColors()
    {
        foreach (var image in images)
        {
            image.ApplyColor();
        }

        foreach (var text in texts)
        {
            text.ApplyColor();
        }
    }
}
