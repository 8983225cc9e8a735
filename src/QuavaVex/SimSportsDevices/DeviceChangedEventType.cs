/*
 * Kind of device change: PedalDeviceHolder selects on Added, drops on Removed.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum DeviceChangedEventType
    {
        Added,
        Removed
    }
}
