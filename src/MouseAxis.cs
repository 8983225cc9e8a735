/// <summary>
/// Axis choices with default values: x 0, y 1, scrollWheel 2.
/// </summary>
public enum MouseAxis
{
    x,
    y,
    scrollWheel
}
