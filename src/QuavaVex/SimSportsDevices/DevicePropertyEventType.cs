/*
 * Kind of property event; PedalDeviceHolder reacts only to ClutchConnection.
 */
namespace QuavaVex.SimSportsDevices
{
    public enum DevicePropertyEventType
    {
        RGB,
        ClutchConnection,
        AnalogInput
    }
}
