/*
 * Compatibility outcomes; isCompatible is 0, the default when unset.
 */
namespace QuavaVex.SimSportsDevices.Devices
{
    public enum Compatible
    {
        isCompatible,
        NeedFirmwareUpdate,
        NeedSoftwareUpdate,
        Incompatible
    }
}
