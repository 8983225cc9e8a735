/// <summary>
/// Returns Unity's "Mouse X" or "Mouse Y" input axis for the given MouseAxis, or 0 for any other
/// value.
/// </summary>
public static class Helper
{
    public static float GetMouseAxis (MouseAxis axis)
    {
        float f = 0;
        if (axis == MouseAxis.x) f = UnityEngine.Input.GetAxis("Mouse X");
        else if (axis == MouseAxis.y) f = UnityEngine.Input.GetAxis("Mouse Y");

        return f;
    }
}
