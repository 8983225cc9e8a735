/// <summary>
/// The colour styles of the app's theme; ColorStyleUtil holds a colour for each.
/// </summary>
public enum ColorStyleNames
{
    Primary,
    Secondary,
    Accent,
    Background,
    Border,
    Text
}
