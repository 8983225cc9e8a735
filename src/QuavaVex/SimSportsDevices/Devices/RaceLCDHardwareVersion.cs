/*
 * Display hardware variants, numbered 0 to 5 in declaration order.
 */
namespace QuavaVex.SimSportsDevices.Devices
{
    public enum RaceLCDHardwareVersion
    {
        RaceLCDv1,
        RaceLCDv2,
        RaceLCDv2RGB,
        CSX1,
        CSX2,
        GTX
    }
}
