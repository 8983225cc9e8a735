/// <summary>
/// How a tooltip follows the pointer: Default shows it after the pointer rests and hides it on
/// movement; None never shows it.
/// </summary>
public enum ToolTipBehavior
{
    Default,
    None
}
