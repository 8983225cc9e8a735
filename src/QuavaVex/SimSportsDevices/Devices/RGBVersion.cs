/*
 * LED support levels; NonRGB is 0, the default when unset.
 */
namespace QuavaVex.SimSportsDevices.Devices
{
    public enum RGBVersion
    {
        NonRGB,
        RGB1
    }
}
