/*
 * One device change, fixed at construction: its kind, the device type, and the hash id that
 * PedalDeviceHolder looks up in GlobalDeviceManager.connectedSimSportsDevices and compares with
 * GetDeviceHashId.
 */
namespace QuavaVex.SimSportsDevices
{
    using System;

    public class DeviceChangedEventArgs : EventArgs
    {
        public readonly DeviceChangedEventType eventType;
        public readonly SimDeviceType deviceType;
        public readonly int hashId;

        public DeviceChangedEventArgs(DeviceChangedEventType eventType, SimDeviceType deviceType, int hashId)
        {
            this.eventType = eventType;
            this.deviceType = deviceType;
            this.hashId = hashId;
        }
    }
}
